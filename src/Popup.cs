/*
 * Shows and hides a panel through the Animator's "show" bool, raising serialized events before and
 * after each change. hide only clears the bool; fullyHide deactivates the object and
 * DestroyGameObject removes it.
 */
using System;
using UnityEngine;

public class Popup : MonoBehaviour {
    private Animator _anim;
    public Animator anim
    {
        get
        {
            // The Animator is fetched on first use and cached.
            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    public Event popupEvent;

    public bool ShowAD;

    public void show()
    {
        popupEvent.onPotentialShow.Invoke();
        // Activated before the bool is set, since an inactive object's Animator does not run.
        this.gameObject.SetActive(true);
        anim.SetBool("show", true);
        popupEvent.onShow.Invoke();

    }

    public void hide()
    {
        // With ShowAD set, an ad is requested before the hide events fire.
        if (ShowAD)
        {
            SDKManager.GetInstance().AdShowRequest_Unity(2, 2, "");
        }
        popupEvent.onPotentialHide.Invoke();

        anim.SetBool("show", false);
        popupEvent.onHide.Invoke();
    }

    public void fullyHide()
    {
        this.gameObject.SetActive(false);
    }

    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    [Serializable]
    public class Event
    {
        public UnityEngine.Events.UnityEvent onPotentialShow;
        public UnityEngine.Events.UnityEvent onShow;
        public UnityEngine.Events.UnityEvent onPotentialHide;
        public UnityEngine.Events.UnityEvent onHide;
    }
}
