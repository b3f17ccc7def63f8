/*
 * Shows either the OnlineEnable or the OnlineDisabled object, depending on the online mode value.
 * The view is refreshed on every enable and whenever the mode changes.
 */
using UnityEngine;

public class OnlineButtonEnableController : MonoBehaviour {

    public Transform OnlineEnable;
    public Transform OnlineDisabled;

    bool Initialized;

    void Start () {
	}

    private void OnEnable()
    {
        UpdateStatus();

        // Subscribes only once, even though OnEnable runs each time the object is enabled. The
        // handler is never removed, so the this != null check skips it once this object is
        // destroyed.
        if (!Initialized)
        {
            Initialized = true;
            OnlineModePref.OnModeChange += () => {
                if(this != null)
                {
                    UpdateStatus();
                }
            };
        }



    }

    private void UpdateStatus()
    {
        if (OnlineModePref.isOnlineMode.getValue())
        {
            OnlineEnable.gameObject.SetActive(true);
            OnlineDisabled.gameObject.SetActive(false);
        }
        else
        {
            OnlineEnable.gameObject.SetActive(false);
            OnlineDisabled.gameObject.SetActive(true);
        }
    }
}
