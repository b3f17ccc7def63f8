/*
 * Draws two UI lines from point1 and point2 to center, using the first two children as stretched
 * RectTransforms. After reset() is called, center is moved to the midpoint of the two points each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineDrawer : MonoBehaviour
{
    public Transform point1;
    public Transform point2;
    public Transform center;

    RectTransform line1;
    RectTransform line2;

    public Color LineColor;

    bool released;

    void Start()
    {
        line1 = transform.GetChild(0).GetComponent<RectTransform> ();
        line2 = transform.GetChild(1).GetComponent<RectTransform>();
        foreach (Image image in GetComponentsInChildren<Image>(true))
        {
            image.color = LineColor;
        }
    }

    /// <summary>
    /// Runs in LateUpdate, so it uses the positions that were moved during Update in the same
    /// frame.
    /// </summary>
    void LateUpdate ()
    {
        if(released)
        {
            center.position = (point1.position + point2.position) / 2;
        }

        setLine (line1, point1.position, center.position);
        setLine(line2, point2.position, center.position);
    }


	/// <summary>
	/// Converts both points into this transform's local space and places the line at the start. It
	/// then rotates the line along the direction and sets its horizontal size to the distance
	/// between the points.
	/// </summary>
	void setLine(RectTransform line, Vector2 _from, Vector2 _to) {
		Vector2 localStartCoord = transform.InverseTransformPoint(_from);
		Vector2 localEndCoord   = transform.InverseTransformPoint(_to);
		var dir             = localEndCoord - localStartCoord;

		line.anchoredPosition = localStartCoord;
		line.localRotation = UniversalFunc.vector2toQuaternion(dir, 0);
		line.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, dir.magnitude);
	}

    public void reset()
    {
        released = true;
    }
}
