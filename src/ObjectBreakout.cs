/*
 * On Start, makes the object break off and fly away, then fires onBreakOut. With updatePrefab set,
 * a copy is spawned in the parent Canvas and pushed away, and this object is destroyed at once.
 * Without it, this object is freed into the Canvas and pushed itself. Either way the flying object
 * is destroyed after destroytime. A Canvas ancestor is required.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectBreakout : MonoBehaviour {

    public float destroytime;

    public Vector2 breakForceMin;
    public Vector2 breakForceMax;

    public RectTransform updatePrefab;

    public UnityEvent onBreakOut = new UnityEvent();

    void Start()
    {
        if (updatePrefab != null)
        {
            RectTransform current = GetComponent<RectTransform>();
            RectTransform newrect = Instantiate(updatePrefab.transform, GetComponentInParent<Canvas>().transform, false).GetComponent<RectTransform>();
            newrect.rotation = transform.rotation;
            // Places the copy so that the centre of its rect lands on the centre of this rect in
            // world space. Pivots can differ between the two rects.
            newrect.position = current.TransformPoint(current.rect.center) - newrect.TransformVector(newrect.rect.center);
            TrailRenderer[] trails = newrect.GetComponentsInChildren<TrailRenderer>(true);
            foreach (TrailRenderer trail in trails)
            {
                // Clears the trails so they do not draw a streak from where the copy was created.
                trail.Clear();
            }
            Rigidbody2D rigidbody = newrect.GetComponent<Rigidbody2D>();
            if (rigidbody != null)
            {
                rigidbody.constraints = RigidbodyConstraints2D.None;
                rigidbody.simulated = true;
                rigidbody.bodyType = RigidbodyType2D.Dynamic;
                // The copy gets a world-space impulse, while the branch without a prefab uses
                // AddRelativeForce in local space.
                rigidbody.AddForce(getForce(), ForceMode2D.Impulse);
                Destroy(newrect.gameObject, destroytime);
            }
            else
            {
                Destroy(newrect.gameObject, destroytime);
            }
            // Destroy takes effect at the end of the frame, so onBreakOut is still invoked.
            Destroy(gameObject);
            onBreakOut.Invoke();
        }
        else
        {
            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
            if (rigidbody != null)
            {
                // SetParent keeps the world position, so the object is freed without jumping.
                transform.SetParent(GetComponentInParent<Canvas>().transform);
                rigidbody.constraints = RigidbodyConstraints2D.None;
                rigidbody.simulated = true;
                rigidbody.bodyType = RigidbodyType2D.Dynamic;
                rigidbody.AddRelativeForce(getForce(), ForceMode2D.Impulse);
            }
            Destroy(gameObject, destroytime);
            onBreakOut.Invoke();
        }
    }

    /// <summary>
    /// Takes a random point on the segment from breakForceMin to breakForceMax, and mirrors x when
    /// the object is flipped. For example, min (2,5) and max (4,9) at t 0.5 give (3,7), or (-3,7)
    /// when flipped.
    /// </summary>
    Vector2 getForce()
    {
        if(transform.lossyScale.x < 0)
        {
            return Vector2.Lerp(new Vector2(-breakForceMin.x, breakForceMin.y), new Vector2(-breakForceMax.x, breakForceMax.y), Random.Range(0f, 1f));
        }
        else
        {
            return Vector2.Lerp(breakForceMin, breakForceMax, Random.Range(0f, 1f));
        }
    }
}
