/*
 * Hides the online camera button while this object is enabled and shows it again when the object
 * is disabled.
 */
using UnityEngine;

public class ShowHideOnlineButtonCamera : MonoBehaviour {
    void Start() {

    }

    void OnEnable() {
        OnlineButtonCameraController.Show(false);
    }

    void OnDisable() {
        OnlineButtonCameraController.Show(true);
    }
}
