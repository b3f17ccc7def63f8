/*
 * Keeps a 2D circle collider matched to this RectTransform and adds the collider if it is missing.
 * The circle is centred on the rect, and its radius is half the shorter side, so a 200 by 120 rect
 * gives a radius of 60. The collider is refitted whenever the rect's size changes.
 */
using UnityEngine;

public class CircleColliderFitter: MonoBehaviour {
    CircleCollider2D circleCollider;
    RectTransform rectTransform;
    void Awake() {
        circleCollider = GetComponent<CircleCollider2D>();
        if (circleCollider == null) {
            circleCollider = gameObject.AddComponent<CircleCollider2D>();
        }
        rectTransform = GetComponent<RectTransform>();
        updateSize();
    }

    void OnRectTransformDimensionsChange() {
        updateSize();
    }

    void updateSize() {
        // Guards against a size-change callback that arrives before Awake has cached both
        // components.
        if (circleCollider == null || rectTransform == null) {
            return;
        }
        circleCollider.offset = rectTransform.rect.center;
        circleCollider.radius = Mathf.Min(rectTransform.rect.width, rectTransform.rect.height) / 2;
    }
}
