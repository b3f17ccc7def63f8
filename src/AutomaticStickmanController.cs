/*
 * Drives one AI archer. Start finds the bow hand, picks the nearest-by-search rival on another
 * layer and repeatedly calls orderShot on a timer derived from the arrow loading time. Freeze and
 * unfreeze events stop and restart that timer. Each shot randomizes force and bow angle, then runs
 * timed bow, pull and release coroutines; the release aims at a point on or off the rival, and
 * every few shots one lands on it. Death raises onDie and removes this component. Static helpers
 * compute aim points and launch velocities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.Serialization;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.SceneManagement;

public class AutomaticStickmanController : MonoBehaviour
{
    public StickmanUpdater stickmanUpdater;

    /// <summary>
    /// Taken from stickmanUpdater in Start; every other method uses it.
    /// </summary>
    [NonSerialized]
    public StickmanArcherCharacter archer;


    public float minForce = 200;

    public float maxForce = 400;

    public float minNAngle = 0.3f;

    public float maxNAngle = 1f;

    public float minimumAngle = -50.1f;

    public float maximumAngle = 49.9f;



    /// <summary>
    /// Rivals are found by layer in updateRival.
    /// </summary>
    public string[] rivalsTag;

    private StickmanArcherCharacter rival;

    private Transform bowAxis;

    private int shotCount;

    private int rivalPerfectShotCount = 3;

    private int currentRivalPerfaceShotCount = 1;

    /// <summary>
    /// Static, so the perfect-shot range is shared by every AI archer. Random.Range with ints
    /// excludes the upper bound, giving 3 to 5.
    /// </summary>
    public static int perfectShotCountMin = 3;
    public static int perfectShotCountMax = 6;

    [NonSerialized]
    public UnityEvent onDie = new UnityEvent();

    private void Start()
    {
        archer = stickmanUpdater.stickman;

        // Requires at least one child named exactly Hand_HHHAND in the generator's list; otherwise
        // indexing [0] throws.
        bowAxis = getAllChildByName(archer.archer.GetComponent<StickmanStartGenerator>().childs, "Hand_HHHAND", true)[0].transform;

        archer.onDie.AddListener(onStickmanArcherDie);
        updateRival();
        rivalPerfectShotCount = UnityEngine.Random.Range(3, 6);

        orderShootable();

        archer.onFreeze.AddListener(orderFreeze);
        archer.onUnfreeze.AddListener(orderShootable);

    }

    /// <summary>
    /// Static base interval for every AI archer, in seconds.
    /// </summary>
    public static float shootDelay = 4.5f;

    /// <summary>
    /// Cancels first so that repeated unfreeze events don't stack timers. The interval scales with
    /// loading time; for example, 0.2 gives 4.5 s and 0.4 gives 9 s, with the first shot after 0.5
    /// s.
    /// </summary>
    private void orderShootable()
    {
        orderFreeze();
        InvokeRepeating("orderShot", 0.5f, shootDelay * (stickmanUpdater.stickman.archer.arrowLoadingTime / 0.2f));
    }

    /// <summary>
    /// Also stops any pending bow, pull or shot coroutine of this component.
    /// </summary>
    private void orderFreeze()
    {
        StopAllCoroutines();
        CancelInvoke();
    }

    /// <summary>
    /// Removes only this controller, not the archer's GameObject.
    /// </summary>
    private void onStickmanArcherDie()
    {
        onDie.Invoke();
        Destroy(this);
    }

    private void updateRival()
    {
        // First character found on a different layer, or null when none exists; it is re-queried
        // before every shot.
        rival = GameObject.FindObjectsOfType<StickmanArcherCharacter>().Where((rivalArcher) => rivalArcher.gameObject.layer != archer.gameObject.layer).FirstOrDefault();
    }

    private void orderShot()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // Skips shots while the playing scene or the online loading scene isn't in play.
        if (((sceneName.Contains("PlayingScene") && !PlayingSceneController.playing) || ((sceneName.Contains("Loading") && OnlineLoadingSceneController.instance != null && !OnlineLoadingSceneController.playing))))
        {
            return;
        }

        updateRival();
        if (rival == null) return;


        float normalizedForceOrigin = UnityEngine.Random.Range(0f, 1f);
        // Gives a force between minForce and minForce + maxForce, for example 200 to 600 with the
        // defaults.
        float force = minForce + normalizedForceOrigin * maxForce;
        float normalizedAngle = UnityEngine.Random.Range(minNAngle, maxNAngle);


        // A rival that is at most 100 units lower, or that is moving, gets a middle angle of 0.5.
        if (rival.archer.transform.position.y >= archer.transform.position.y - 100 || rival.GetComponentInParent<MovableObject>() != null)
        {
            normalizedAngle = 0.5f;
        }

        // A stationary archer placed above local y 100 re-randomizes the angle, overriding the
        // line above.
        if (archer.GetComponentInParent<MovableObject>() == null)
        {
            if (archer.transform.localPosition.y > 100)
            {
                normalizedAngle = UnityEngine.Random.Range(minNAngle, maxNAngle);
            }

        }


        shotCount += 1;

        float randomHitAngle;
        // When the counter reaches a fresh random 3 to 5, this shot gets randomHit 1 (on target)
        // and the counter restarts. Other shots get -1 (off target).
        if (currentRivalPerfaceShotCount >= UnityEngine.Random.Range(perfectShotCountMin, perfectShotCountMax))
        {
            currentRivalPerfaceShotCount = 0;
            rivalPerfectShotCount = UnityEngine.Random.Range(3, 6);
            randomHitAngle = 1;
        }
        else
        {
            randomHitAngle = -1f;
        }

        currentRivalPerfaceShotCount += 1;

        // Archers whose name contains Knife always use a low angle between 0.12 and 0.35.
        if (archer.name.Contains("Knife"))
        {
            normalizedAngle = UnityEngine.Random.Range(0.12f, 0.35f);
        }


        StartCoroutine(orderShot(normalizedAngle, force, 1f, 1f, rival.archer.transform, randomHitAngle));
    }

    /// <summary>
    /// For a stationary target, t is sampled along the rect's min-to-max diagonal and x is then
    /// replaced with the target's x. randomHit 1 gives t in 0..1, which is inside the rect.
    /// Negative values give t below 0 or from 1 upward; for example, r = -0.4 gives t = -0.4, below
    /// the rect, and r = 0.3 gives t = 1.3, above it.
    /// </summary>
    public static Vector2 getRandomPosition(RectTransform rectTransform, float randomHit)
    {
        var movable = rectTransform.GetComponentInParent<MovableObject>();
        if (movable == null)
        {
            Vector2 result;
            if (randomHit >= 0)
            {
                result = rectTransform.TransformPoint(Vector2.LerpUnclamped(rectTransform.rect.min, rectTransform.rect.max, UnityEngine.Random.Range(0.5f - randomHit * 0.5f, 0.5f + randomHit * 0.5f)));
            }

            else
            {
                var r = UnityEngine.Random.Range(randomHit, -randomHit);
                result = rectTransform.TransformPoint(Vector2.LerpUnclamped(rectTransform.rect.min, rectTransform.rect.max, r < 0 ? r : 1 + r));
            }
            result.x = rectTransform.position.x;
            return result;
        }
        else
        {
            // For a moving target, randomHit has no effect: the point is picked between the first
            // two children of StickmanMovePoint, ordered by height and raised by half the target's
            // height.
            var allPoint = movable.transform.parent.Find("StickmanMovePoint");


            Vector2 archerSize = rectTransform.TransformVector(rectTransform.rect.size / 2);

            Vector2 pointMin = allPoint.GetChild(0).position;
            Vector2 pointMax = allPoint.GetChild(1).position;

            if (pointMax.y < pointMin.y)
            {
                var t = pointMin;
                pointMin = pointMax;
                pointMax = t;
            }

            pointMin = pointMin + new Vector2(0, archerSize.y);
            pointMax = pointMax + new Vector2(0, archerSize.y);

            return Vector2.Lerp(pointMin, pointMax, UnityEngine.Random.Range(0f, 1f));
        }
    }

    /// <summary>
    /// Timeline after the initial delay: bowing lasts normalizedAngle × 0.5 s, pulling then lasts
    /// 0.3 s, and release follows shotDelay later. For example, angle 0.5 with both delays at 1
    /// fires 2.55 s after the call.
    /// </summary>
    private IEnumerator orderShot(float normalizedAngle, float force, float shotDelay, float delay, Transform destination, float randomHit)
    {
        yield return new WaitForSeconds(delay);


        float bowDuration = normalizedAngle * 0.5f;
        float pullDuration = 0.3f;

        StartCoroutine(bow(normalizedAngle, bowDuration, 0));

        StartCoroutine(pull(1f, pullDuration, bowDuration));

        StartCoroutine(shot(force, normalizedToAngle(normalizedAngle), destination, randomHit, bowDuration + pullDuration + shotDelay));
    }

    /// <summary>
    /// A mirrored archer (negative x scale) flips the range to 180 minus each bound. With the
    /// defaults, 0.5 maps to -0.1° normally and to 180.1° when mirrored.
    /// </summary>
    private float normalizedToAngle(float normalizedAngle)
    {
        if (archer.archer.transform.lossyScale.x < 0)
        {
            var min = 180 - minimumAngle;
            var max = 180 - maximumAngle;
            return Mathf.Lerp(min, max, normalizedAngle);
        }
        return Mathf.Lerp(minimumAngle, maximumAngle, normalizedAngle);
    }

    /// <summary>
    /// iTween calls bowingUpdate on this GameObject by name each frame, so the method name must
    /// match the string.
    /// </summary>
    private IEnumerator bow(float normalizedAngle, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        Hashtable ht = new Hashtable();

        ht.Add("from", archer.automaticStickmanStartBowing);
        ht.Add("to", normalizedAngle);
        ht.Add("time", duration);
        ht.Add("easeType", "linear");
        ht.Add("onupdate", "bowingUpdate");

        iTween.ValueTo(gameObject, ht);
    }

    /// <summary>
    /// The pull slot is given -1 while bowing, and pullingUpdate gives -1 in the angle slot.
    /// </summary>
    private void bowingUpdate(float value)
    {
        archer.archer.bowling(-1, value);
    }

    private IEnumerator pull(float normalizedForce, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        Hashtable ht = new Hashtable();

        ht.Add("from", 0);
        ht.Add("to", normalizedForce);
        ht.Add("time", duration);
        ht.Add("easeType", "linear");
        ht.Add("onupdate", "pullingUpdate");

        iTween.ValueTo(gameObject, ht);
    }

    private void pullingUpdate(float value)
    {
        archer.archer.bowling(value, -1);
    }

    /// <summary>
    /// The target point stays NaN if the destination transform is missing or destroyed by release
    /// time.
    /// </summary>
    private IEnumerator shot(float force, float angle, Transform destination, float randomHit, float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector2 destPos = new Vector2(float.NaN, float.NaN);
        if (destination != null)
        {
            destPos = getRandomPosition(destination.GetComponent<RectTransform>(), randomHit);
        }

        archer.archer.shot(force, angle, destPos);
    }

    /// <summary>
    /// Solves constant-acceleration motion for the launch velocity whose x:y ratio equals
    /// forceVector's that reaches offset dest. From x = vx t + a t²/2 and y = vy t + g t²/2 with vx
    /// = O·vy, it follows that t² = -2(S − H·O)/(g·O − a). If the root's argument is negative, no
    /// such flight exists and the result is NaN.
    /// </summary>
    public static Vector2 getForceByVector(Vector2 forceVector, Vector2 dest, Vector2 accleration)
    {
        float S = dest.x;
        float H = dest.y;
        float O = forceVector.x / forceVector.y;

        float a = accleration.x;
        float g = accleration.y;
        float t = Mathf.Sqrt((-2 * (S - H * O)) / (g * O - a));
        float forceX = (H / t - (g * t) / 2) * O;
        float forceY = forceX / O;
        return new Vector2(forceX, forceY);
    }

    private GameObject[] getAllChildByName(GameObject[] list, string name, bool allCorrect = true)
    {
        var result = new List<GameObject>();
        foreach (GameObject child in list)
        {
            // allCorrect needs an exact, case-sensitive name; otherwise a case-insensitive
            // substring match is used.
            bool match = allCorrect ? child.name.Equals(name) : child.name.ToLower().Contains(name.ToLower());
            if (match)
            {
                result.Add(child);
            }
        }
        return result.ToArray();
    }
}
