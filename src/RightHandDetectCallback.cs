/*
 * Fires onRightHand once in Awake when the player is not set to left-handed, then removes this
 * component.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class RightHandDetectCallback : MonoBehaviour
{
    public UnityEvent onRightHand;

    private void Awake()
    {
        if (!GamePref.isLeftHand())
            onRightHand.Invoke();
        Destroy(this);
    }

    /// <summary>
    /// Hides Object.Destroy inside this class and forwards to the static method.
    /// </summary>
    public void Destroy(UnityEngine.Object gameObject)
    {
        UnityEngine.Object.Destroy(gameObject);
    }
}
