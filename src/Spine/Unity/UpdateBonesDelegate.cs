/*
 * Callback type for bone-update hooks, receiving the ISkeletonAnimation whose events raise it.
 */
namespace Spine.Unity {
    public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
