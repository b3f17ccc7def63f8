using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A button that lurches (shrinks a little) while pressed and calls onClicked on a click.
/// </summary>
public class ButtonLurchController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public UnityEvent onClicked = new UnityEvent();
    const float pressedScale = 0.9f;

    Vector3 restScale;

    public void OnPointerDown(PointerEventData eventData)
    {
        restScale = transform.localScale;
        transform.localScale = restScale * pressedScale;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = restScale;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClicked.Invoke();
    }
}
