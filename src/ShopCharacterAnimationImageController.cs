/*
 * Animates a shop card's Spine character. While enabled, it waits a random delay within
 * SkillDelayTime, plays the skill clip once, returns to the looping idle clip and repeats. It also
 * hides the graphic whenever the card is 500 or more units from x = 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class ShopCharacterAnimationImageController : MonoBehaviour
{
    public Transform MainGrapic;
    public SkeletonGraphic SkeletonGraphic;
    public Vector2 SkillDelayTime = new Vector2(2,7);
    public float SkillTime;
    public string IdleKey = "iddle";
    public string SkillKey = "skill";

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        // Each enable starts a fresh cycle; deactivating the object stops the running one.
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }

    // Update is called once per frame
    void Update()
    {
        MainGrapic.gameObject.SetActive(Mathf.Abs(transform.position.x) < 500);
    }

    IEnumerator PlaySkill(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        var SkillTrack = SkeletonGraphic.AnimationState.SetAnimation(0, SkillKey, false);
        // Waits SkillTime if it is positive, otherwise the skill clip's length.
        yield return new WaitForSecondsRealtime(SkillTime > 0 ? SkillTime : SkeletonGraphic.Skeleton.data.FindAnimation(SkillKey).duration);
        var IdleTrack = SkeletonGraphic.AnimationState.SetAnimation(0, IdleKey, true);
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }
}
