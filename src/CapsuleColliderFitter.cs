/*
 * Keeps a 2D capsule collider covering this RectTransform, adding the collider if none exists. It
 * refits on Awake and whenever the rect's dimensions change.
 */
using UnityEngine;

public class CapsuleColliderFitter : MonoBehaviour {
    CapsuleCollider2D capsuleCollider;
    RectTransform rectTransform;

    void Awake () {
        capsuleCollider = GetComponent<CapsuleCollider2D>();
        if (capsuleCollider == null) {
            capsuleCollider = gameObject.AddComponent<CapsuleCollider2D>();
        }
            rectTransform = GetComponent<RectTransform>();
        updateSize();
	}

    void OnRectTransformDimensionsChange()
    {
        updateSize();
    }

    private void updateSize()
    {
        
        // Guards against dimension callbacks that arrive before Awake has cached the components.
        if (capsuleCollider == null || rectTransform == null)
            return;

        // The longer side sets the direction, and equal width and height give Vertical.
        if (rectTransform.rect.width > rectTransform.rect.height)
        {
                capsuleCollider.direction = CapsuleDirection2D.Horizontal;
        }else
        {
            capsuleCollider.direction = CapsuleDirection2D.Vertical;
        }
        // The offset is the rect's center in local space, so the collider still covers a rect
        // whose pivot is off center.
        capsuleCollider.offset = rectTransform.rect.center;
        capsuleCollider.size = rectTransform.rect.size;
    }
}
