namespace Spine.Unity {
    /// <summary>
    /// Within one update the events fire in this order: UpdateLocal, then UpdateWorld, then
    /// UpdateComplete. Each summary below states its point in the order.
    /// </summary>
    public interface ISkeletonAnimation {

        /// <summary>Occurs after the animations are applied and before world space values are resolved.
        /// Use this callback when you want to change the skeleton state before it is transformed based on the <code>SkeletonComponent</code> (e.g. <code>SkeletonAnimation</code> or <code>SkeletonAnimator</code>).</summary>
        // Note: this is manually implemented in each derived class instead of here because Unity serialization cannot serialize delegate fields of an interface.
        event UpdateBonesDelegate UpdateLocal;

        /// <summary>Occurs after the Skeleton's <code>WorldTransform</code> is computed by the <code>SkeletonComponent</code>(e.g. <code>SkeletonAnimation</code> or <code>SkeletonAnimator</code>).
        /// Using this callback will cause the world transform to be computed an additional time.</summary>
        // Note: this is manually implemented in each derived class instead of here because Unity serialization cannot serialize delegate fields of an interface.
        event UpdateBonesDelegate UpdateWorld;

        /// <summary>Occurs after the Skeleton's world space values are resolved (including deforms that act on world space).</summary>
        // Note: this is manually implemented in each derived class instead of here because Unity serialization cannot serialize delegate fields of an interface.
        event UpdateBonesDelegate UpdateComplete;
        /// <summary>
        /// The skeleton these events work on.
        /// </summary>
        Skeleton Skeleton { get; }
    }
}
