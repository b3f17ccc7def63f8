/*
 * Fills an Image from 0 to 1 by tweening its fillAmount, with a duration argument of 30 and
 * ignoreTimeScale(true) set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour {
    public Image Image;
    TweenAction tweenAction;

    private void Start()
    {
        ResetCount();
    }

    /// <summary>
    /// Destroys any running tween first, so only one tween drives the fill and the count starts
    /// again from 0.
    /// </summary>
    public void ResetCount()
    {
        if(tweenAction!=null)
        {
            Destroy(tweenAction);
        }
        tweenAction = TweenAction.addTweenAction(gameObject,(value) =>
        {
            SetValue(value);
        },new Vector2(0,1),30,null).ignoreTimeScale(true);
        tweenAction.onFinish += () =>
        {
        };
    }

    private void SetValue(float normalizedTime)
    {
        Image.fillAmount = normalizedTime;
    }
}
