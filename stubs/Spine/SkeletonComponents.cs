// Stand-in for Spine for Unity: the skeleton components, which run their animation state each frame;
// nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>The asset a skeleton is built from.</summary>
	public class SkeletonDataAsset : ScriptableObject { }

	/// <summary>Builds the skeleton's mesh.</summary>
	public class MeshGenerator { }

	/// <summary>Draws a skeleton in the scene.</summary>
	public class SkeletonRenderer : MonoBehaviour { }

	/// <summary>A skeleton in the scene whose animation state runs on the frame's time times timeScale.</summary>
	public class SkeletonAnimation : SkeletonRenderer
	{
		public float timeScale = 1f;
		/// <summary>False runs the animations on unscaled time.</summary>
		public bool UseTimeScale = true;

		public AnimationState AnimationState { get; } = new AnimationState();

		void Update()
		{
			AnimationState.Update((UseTimeScale ? Time.deltaTime : Time.unscaledDeltaTime) * timeScale);
		}
	}

	/// <summary>A skeleton on a UI canvas whose animation state runs on the frame's time.</summary>
	public class SkeletonGraphic : MonoBehaviour
	{
		public AnimationState AnimationState { get; } = new AnimationState();
		public Skeleton Skeleton { get; } = new Skeleton();

		void Update()
		{
			AnimationState.Update(Time.deltaTime);
		}
	}
}
