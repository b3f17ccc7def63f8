using UnityEngine;
using Spine.Unity;
using Spine;

public class StartScreenLogoAnimationController : MonoBehaviour
{
    public string StartKey;
    public string LoopKey;

    public SkeletonGraphic anim;
    // Start is called before the first frame update
    void Start()
    {
        // The intro loops until the loop animation is queued after it; a delay of 0 starts it at
        // the end of the intro's current cycle.
        anim.AnimationState.SetAnimation(0, StartKey, true);
        anim.AnimationState.AddAnimation(0, LoopKey, true, 0f);
    }
}
