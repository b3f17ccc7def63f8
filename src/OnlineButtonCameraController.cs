/*
 * A shared counter decides whether the camera found under this object is shown. The camera is
 * active only while the counter is zero.
 */
using Spine.Unity;
using UnityEngine;

public class OnlineButtonCameraController : MonoBehaviour {

    static int count;
    public static Camera camera;

    private void Awake()
    {
        camera = GetComponentInChildren<Camera>();
        camera.gameObject.SetActive(count == 0);
    }

    public static void Show(bool show)
    {
        // Each Show(true) must be matched by a Show(false). After two true calls and one false
        // call the count is 1, so the camera stays off.
        count += show ? 1 : -1;
        if(camera != null)
        {
            camera.gameObject.SetActive(count == 0);
        }
    }
}
