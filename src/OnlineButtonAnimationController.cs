/*
 * A template that plays a Spine button animation. Play clones the template at its position, facing
 * left or right, activates the clone and returns duration so the caller knows how long to wait.
 * The clone mirrors its x scale in Start and clears its trails.
 */
using Spine.Unity;
using UnityEngine;

public class OnlineButtonAnimationController : MonoBehaviour {

    public Transform FlipTransform;
    SkeletonAnimation _SkeletonAnimation;

    public float duration = 1;
    [System.NonSerialized]
    public bool Left = true;

    /// <summary>
    /// Finds the SkeletonAnimation on first use, searching inactive children too, and caches it.
    /// </summary>
    SkeletonAnimation SkeletonAnimation
    {
        get
        {
            if(_SkeletonAnimation == null)
            {
                _SkeletonAnimation = GetComponentInChildren<SkeletonAnimation>(true);
            }
            return _SkeletonAnimation;
        }
    }

    private void Start()
    {
        // Keeps the size of the x scale and sets its sign, positive for Left and negative
        // otherwise.
        transform.localScale = new Vector3((Left ? 1 : -1) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        ClearTrail();
    }

    /// <summary>
    /// Left is not serialized, so the clone starts with the default value, true. It is set here
    /// before the clone's Start runs, so the mirroring uses the passed value.
    /// </summary>
    public float Play(bool Left)
    {
        OnlineButtonAnimationController onlineButtonAnimation = Instantiate(this, transform.parent, false);
        onlineButtonAnimation.transform.position = transform.position;
        onlineButtonAnimation.Left = Left;
        onlineButtonAnimation.gameObject.SetActive(true);
        return duration;
    }

    public void ClearTrail()
    {
        foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>(true))
        {
            trail.Clear();
        }
    }

    public void StopAnimation()
    {
        SkeletonAnimation.timeScale = 0;
    }

    public void ResumeAnimation()
    {
        SkeletonAnimation.timeScale = 1;
    }

    /// <summary>
    /// The one-argument call inside resolves to Object.Destroy, not to this method.
    /// </summary>
    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
