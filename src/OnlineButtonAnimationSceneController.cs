/*
 * Plays button animations one after another, forever. Each StartAnimation entry plays twice, first
 * facing left and then facing right. After that, entries are picked at random from
 * RandomAnimation, and the facing keeps alternating. RandomAnimation must not be empty once the
 * start entries run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineButtonAnimationSceneController : MonoBehaviour {

    public OnlineButtonAnimationController[] StartAnimation;
    public OnlineButtonAnimationController[] RandomAnimation;

    int count;

    void Start()
    {
        StartCoroutine(AnimationCoroutine());
    }

    private IEnumerator AnimationCoroutine()
    {
        // An odd count plays facing right, and each pair of counts maps to one start entry. For
        // example, count 5 gives index 2 facing right.
        bool Flip = count % 2 == 1;
        int index = Mathf.FloorToInt(count / 2f);
        OnlineButtonAnimationController Animation = null;
        if(index < StartAnimation.Length)
        {
            Animation = StartAnimation[index];
        }
        else
        {
            Animation = RandomAnimation[Random.Range(0, RandomAnimation.Length)];
        }
        float duration = Animation.Play(!Flip);
        count++;
        yield return new WaitForSeconds(duration);
        // Waits for the animation's duration and then starts a new coroutine for the next step.
        StartCoroutine(AnimationCoroutine());
    }
}
