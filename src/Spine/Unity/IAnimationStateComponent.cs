/*
 * Contract for Spine Unity components that expose their AnimationState instance.
 */
namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
