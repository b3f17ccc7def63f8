/*
 * Contract for Spine Unity components exposing both their SkeletonDataAsset and Skeleton.
 */
namespace Spine.Unity {
    public interface ISkeletonComponent {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }
}
