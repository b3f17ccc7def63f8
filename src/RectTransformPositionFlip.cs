/*
 * Mirrors UI elements horizontally. The anchors and pivot are flipped on x, the old size is put
 * back under the new anchors, and the x position is negated. For example, anchors at (0, 0.5) with
 * pivot x 0 and anchored x 50 become anchors (1, 0.5) with pivot x 1 and x -50. An element 50
 * units in from the left edge then sits 50 units in from the right.
 */
using UnityEngine;

//targetMirrorPosition to another sideoffscreen position
public class RectTransformPositionFlip : MonoBehaviour
{
    public RectTransform[] rectTransforms;

    void Awake()
    {
    }

    public void flipAllRectTransforms()
    {
        foreach (RectTransform rect in rectTransforms)
            flipPosition(rect);
    }

    public void flipPosition(RectTransform rectTransform)
    {
        Vector2 old_anchorMin = rectTransform.anchorMin;
        Vector2 old_anchorMax = rectTransform.anchorMax;
        Vector2 old_pivot = rectTransform.pivot;

        Vector2 old_anchoredPosition = rectTransform.anchoredPosition;
        Vector2 old_size = rectTransform.rect.size;

        rectTransform.anchorMin = new Vector2(1 - old_anchorMin.x, old_anchorMin.y);
        rectTransform.anchorMax = new Vector2(1 - old_anchorMax.x, old_anchorMax.y);
        rectTransform.pivot = new Vector2(1 - old_pivot.x, old_pivot.y);

        // Puts back the width and height from before the anchor change, because moving anchors can
        // alter the rect size.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, old_size.x);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, old_size.y);

        // When the parent has no RectTransform, the local x position is negated instead of the
        // anchored position.
        RectTransform parentRect = rectTransform.parent.GetComponent<RectTransform>();
        if (parentRect != null)
        {
            rectTransform.anchoredPosition = new Vector2(-old_anchoredPosition.x, old_anchoredPosition.y);
        }
        else
        {
            rectTransform.localPosition = new Vector3(-rectTransform.localPosition.x, rectTransform.localPosition.y, rectTransform.localPosition.z);
        }
    }
}
