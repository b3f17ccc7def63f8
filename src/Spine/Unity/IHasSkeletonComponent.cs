namespace Spine.Unity {

	/// <summary>
	/// Provides access to a SkeletonRenderer and/or its derived component.</summary>
	public interface IHasSkeletonComponent {
		/// <summary>
		/// Lets callers reach the skeleton component without knowing its concrete type.
		/// </summary>
		ISkeletonComponent SkeletonComponent { get; }
	}
}
