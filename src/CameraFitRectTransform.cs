/*
 * Fits a camera's viewport rectangle, orthographic size and position to a RectTransform's
 * world-space area. It fits once at Start, then again whenever this object moves more than one
 * world unit from the last fitted position. The screen's world size is measured with the main
 * camera at the rect's depth.
 */
using UnityEngine;

public class CameraFitRectTransform : MonoBehaviour {
    public RectTransform RectTransform;
    public Camera Camera;

    public bool Validate;

    Vector3 LastPosition = Vector3.zero;

    void Start()
    {
        UpdateRect();
    }

    void OnValidate()
    {
    }

    void Update()
    {
        // LastPosition starts at the origin and Start does not update it, so an object placed far
        // from the origin is fitted a second time on its first Update.
        if ((transform.position - LastPosition).magnitude > 1.0f)
        {
            UpdateRect();
            LastPosition = transform.position;
        }
    }

    private void UpdateRect()
    {
        var rect = Camera.rect;
        var size = RectTransform.TransformVector(RectTransform.rect.size);

        Vector2 min = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, RectTransform.position.z));
        Vector2 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, RectTransform.position.z));
        var worldSize = max - min;
        var worldPosition = RectTransform.TransformPoint(RectTransform.rect.min);

        // The viewport is the rect's world size divided by the screen's world size: a rect 5 wide
        // on a screen 20 wide gives 0.25. For the position, with a screen 20 wide, a rect whose
        // left edge is at x = 0 gives (0 + 10) / 20 = 0.5.
        rect.size = new Vector2 (size.x / worldSize.x, size.y /worldSize.y);
        rect.position = new Vector2( (worldPosition.x + worldSize.x / 2)/ worldSize.x,(worldPosition.y + worldSize.y / 2) / worldSize.y);
        // Half the rect's world height, so the camera shows exactly the rect's height.
        Camera.orthographicSize = size.y /2;
        Camera.rect = rect;

        var camPosition = RectTransform.TransformPoint(RectTransform.rect.center);
        camPosition.z = Camera.transform.position.z;
        Camera.transform.position = camPosition;
    }

}
