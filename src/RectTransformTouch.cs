/*
 * Raises UnityEvents for left mouse button presses and releases that fall inside this
 * RectTransform. The pointer is projected through Camera.main at depth 10 into world space, then
 * into local space for the rect test.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RectTransformTouch : MonoBehaviour
{
    public UnityEvent onTouchDown;
    public UnityEvent onClicked;

    private RectTransform rectTransform;
    private bool inTouchDown;

    void Start()
    {
        // Removes only this component, not the GameObject, when no RectTransform is present.
        rectTransform = GetComponent<RectTransform>();
        if (rectTransform == null)
            Destroy(this);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mouse = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            if (rectTransform.rect.Contains(transform.InverseTransformPoint(mouse)))
                onTouchDown.Invoke();
            inTouchDown = true;
        }

        if (Input.GetMouseButtonUp(0) && inTouchDown)
        {
            Vector2 mouse = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            if (rectTransform.rect.Contains(transform.InverseTransformPoint(mouse)))
                onClicked.Invoke();
            inTouchDown = false;
        }
    }
}
