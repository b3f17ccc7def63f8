namespace Spine.Unity {

	/// <summary>
	/// Provides access to a SkeletonRenderer and/or its derived component.</summary>
	public interface IHasSkeletonRenderer {
		/// <summary>
		/// Lets callers reach the renderer without knowing its concrete type.
		/// </summary>
		SkeletonRenderer SkeletonRenderer { get; }
	}
}
