/*
 * Contract for Spine Unity objects that expose a SkeletonDataAsset.
 */
namespace Spine.Unity {
    public interface IHasSkeletonDataAsset {
        SkeletonDataAsset SkeletonDataAsset { get; }
    }
}
