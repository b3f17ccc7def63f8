using UnityEngine;

/// <summary>
/// Keeps a CircleCollider2D sized to the RectTransform, using the shorter side as the diameter.
/// </summary>
public class CircleColliderFitter: MonoBehaviour {
    CircleCollider2D boxCollider;
    RectTransform rectTransform;
    void Awake() {
        boxCollider = GetComponent<CircleCollider2D>();
        if (boxCollider == null) {
            boxCollider = gameObject.AddComponent<CircleCollider2D>();
        }
        rectTransform = GetComponent<RectTransform>();
        updateSize();
    }

    void OnRectTransformDimensionsChange() {
        updateSize();
    }

    void updateSize() {
        // The resize callback can fire before Awake has cached the components.
        if (boxCollider == null || rectTransform == null) {
            return;
        }
        boxCollider.offset = rectTransform.rect.center;
        // A 200x100 rect gives radius 50.
        boxCollider.radius = Mathf.Min(rectTransform.rect.width, rectTransform.rect.height) / 2;
    }
}
