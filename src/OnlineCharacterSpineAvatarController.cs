/*
 * Loops the idle animation on track 0 and, after a random delay, plays the skill animation once.
 * It then returns to idle and schedules the next skill.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineCharacterSpineAvatarController : MonoBehaviour
{
    public SkeletonGraphic SkeletonGraphic;
    public Vector2 SkillDelayTime = new Vector2(2, 7);
    public float SkillTime;
    public string IdleKey = "iddle";
    public string SkillKey = "skill";

    private void Start()
    {
        SkeletonGraphic.AnimationState.SetAnimation(0, IdleKey, true);
        // The delay is a random float from SkillDelayTime.x to SkillDelayTime.y, which is 2 to 7
        // seconds by default.
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }

    private IEnumerator PlaySkill(float delay)
    {
        yield return new WaitForSeconds(delay);
        SkeletonGraphic.AnimationState.SetAnimation(0, SkillKey, false);

        // Waits SkillTime if it is positive, or the skill animation's own duration otherwise. The
        // skill name must exist in the skeleton data.
        yield return new WaitForSeconds(SkillTime > 0 ? SkillTime : SkeletonGraphic.Skeleton.data.FindAnimation(SkillKey).duration);
        SkeletonGraphic.AnimationState.SetAnimation(0, IdleKey, true);
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }
}
