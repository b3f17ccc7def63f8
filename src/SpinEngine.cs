/*
 * Spins this object about its z axis along a chain of animation curves so that it stops on a
 * chosen wheel segment, then shows a marker there. spinIndex turns a segment index into a signed
 * angle offset from the current rotation. spinAngle stretches a fresh copy of the original curves
 * so their total distance covers that offset, and returns the spin duration. Update advances time,
 * applies the curve distance each frame, and runs the pending completion action once the spin
 * ends. While a spin is running, new spin requests return 0 and isSpinAvailable is false.
 */
using System.Linq;
using UnityEngine;

public class SpinEngine : MonoBehaviour
{
    private float totalDistance;

    public SequenceCurve curve;

    public int divideNumber = 10;

    public Transform mark;

    public Animator lightAnim;

    private SequenceCurve backupCurve;

    private float angleOffset;

    /// <summary>
    /// time starts above duration (1 against 0), so the engine counts as idle before any spin.
    /// </summary>
    private float time = 1f;

    private float duration;

    /// <summary>
    /// Weights for getRandomIndex, one per segment, summing to 100; for example, segment 0 is drawn
    /// with chance 20/100.
    /// </summary>
    private float[] divideRatio = new float[]
    {
        20,
        20,
        17,
        10,
        8,
        8,
        6,
        4,
        2,
        5
    };

    [System.Serializable]
    public class SequenceCurve
    {
        public Curve[] curves;

        /// <summary>
        /// Walks the curves while adding up their durations and distances. When time falls inside a
        /// curve, it returns the finished distance plus that curve's partial distance. With curves
        /// (1 s, 100) and (2 s, 200), time 1.5 gives 100 + 200 * Evaluate(0.25). Past the end it
        /// returns the full sum.
        /// </summary>
        public float getDistance(float time)
        {
            float totalTime = 0f;
            float totalDistance = 0f;
            for (int i = 0; i < curves.Length; i++)
            {
                float tempTotalTime = totalTime + curves[i].duration;
                float tempTotalDistance = totalDistance + curves[i].distance;
                if (tempTotalTime > time)
                {
                    float curTime = time - totalTime;
                    return totalDistance + curves[i].getDistance(curTime);
                }
                totalTime = tempTotalTime;
                totalDistance = tempTotalDistance;
            }
            return totalDistance;
        }

        /// <summary>
        /// Builds new Curve objects so that Scale does not change the backup; the AnimationCurve
        /// reference itself is shared.
        /// </summary>
        public SequenceCurve copy()
        {
            return new SequenceCurve()
            {
                curves = curves.Select(curve => curve.copy()).ToArray()
            };
        }
    }

    [System.Serializable]
    public class Curve
    {
        public float duration;
        public float distance;
        public AnimationCurve curve;

        public float getDistance(float time)
        {
            // Samples the curve at normalized time (time / duration) and uses the result as a
            // fraction of distance.
            return distance * curve.Evaluate(time / duration);
        }

        public Curve copy()
        {
            return new Curve()
            {
                duration = duration,
                distance = distance,
                curve = curve
            };
        }
    }

    private System.Action onCompleted = () =>
    {
    };

    void Awake()
    {
        // The sum of the unscaled distances, which is the base number of degrees in one spin.
        totalDistance = curve.curves.Aggregate(0f, (result, value) => result + value.distance);
        backupCurve = curve.copy();
        angleOffset = transform.localRotation.eulerAngles.z;
    }

    void Start()
    {
    }

    public int getRandomIndex()
    {
        return getRandomIndex(divideRatio);
    }

    public float spinIndex(int index)
    {
        if (time <= duration)
            return 0;
        mark.gameObject.SetActive(false);
        // percent keeps the landing point inside the segment. With 10 segments, tileAngle is 36;
        // index 2 with percent 0.5 gives 36 * 2.5 - 18 = 72.
        float percent = UnityEngine.Random.Range(0.3f, 0.7f);
        float tileAngle = 360f / divideNumber;
        float angle = tileAngle * (index + percent) - tileAngle / 2;
        float offset = angle - transform.localRotation.eulerAngles.z;
        // Wraps the offset into -180..180 because eulerAngles.z lies in 0..360. A target of 72
        // from 300 gives -228, which becomes 132.
        if (offset > 180f)
            offset -= 360f;
        else if (offset < -180f)
            offset += 360f;
        float output = spinAngle(offset);
        onCompleted = () =>
        {
            // Turns the marker to the segment's nominal angle once the spin has finished.
            mark.localRotation = Quaternion.Euler(0f, 0f, -tileAngle * index);
            mark.gameObject.SetActive(true);
        };
        return output;
    }

    private float spinAngle(float offsetAngle)
    {
        if (time <= duration)
            return 0;
        float finalAngle = totalDistance + offsetAngle;
        // Scales time and distance by the same factor so the speed profile is kept. With
        // totalDistance 1800 and offset 132, scale is about 1.073.
        float scale = finalAngle / totalDistance;
        // Restores the curves from the backup so scales do not build up across spins.
        curve = backupCurve.copy();
        Scale(curve, scale, scale);
        time = 0;
        angleOffset = transform.localRotation.eulerAngles.z;
        // Returned to callers so they can schedule work for when the spin ends.
        duration = curve.curves.Aggregate(0f, (result, value) => result + value.duration);
        return duration;
    }

    public bool isSpinAvailable()
    {
        return time > duration;
    }

    private void Scale(SequenceCurve sequenceCurve, float timeScale, float distanceScale)
    {
        foreach (var c in sequenceCurve.curves)
        {
            c.duration *= timeScale;
            c.distance *= distanceScale;
        }
    }

    /// <summary>
    /// Weighted pick over ratio. With total 100 and a draw of 45, the ranges 0–20 and 20–40 miss
    /// and 40–57 hits, so the result is 2. If no range matches, the last index is returned.
    /// </summary>
    private int getRandomIndex(float[] ratio)
    {
        float total = ratio.Aggregate(0f, (result, value) => result + value);
        float randomValue = UnityEngine.Random.Range(0f, total);
        float pointer = 0f;
        for (int i = 0; i < ratio.Length; i++)
        {
            float next = ratio[i] + pointer;
            if (UniversalFunc.isBeetween(randomValue, pointer, next))
                return i;
            pointer = next;
        }
        return ratio.Length - 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (time <= duration)
        {
            // On the last frame time may pass duration, and getDistance then returns the full
            // distance.
            time += Time.deltaTime;
            transform.localRotation = Quaternion.Euler(0f, 0f, angleOffset + curve.getDistance(time));
        }
        else if (onCompleted != null)
        {
            // Runs the completion action once and clears it. The initial no-op runs on the first
            // idle frame.
            onCompleted();
            onCompleted = null;
        }
    }
}
