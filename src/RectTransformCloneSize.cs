/*
 * Keeps this RectTransform sized to another one and optionally aligned with it. Awake attaches a
 * RectTransformDimensionsCallback to follow, so follow must already be set. Each size change of
 * follow then either copies its size (smaller) or only grows this rect to match, on the axes
 * chosen by FitWidth and FitHeight. After resizing, the position moves to follow's position on
 * each axis that changed.
 */
using UnityEngine;

public class RectTransformCloneSize : MonoBehaviour
{
    public bool smaller;
    public bool applyPositon = true;
    public RectTransform follow;
    private RectTransform _rectTransform;
    public RectTransform rectTransform
    {
        get
        {
            // Cached on first use, so the callback can run before any Start.
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
    }
    public bool alwaysFocusPosition;
    public bool FitWidth = true;
    public bool FitHeight = true;
    void Awake()
    {
        // Adds a size listener to the follow object at Awake, so follow must be assigned in the
        // Inspector.
        follow.gameObject.AddComponent<RectTransformDimensionsCallback>().onDimensionChanged = (followRect) =>
        {
            bool changedWidth = false, changedHeight = false;
            if (smaller)
            {
                if (FitWidth)
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, followRect.rect.width);
                if(FitHeight)
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, followRect.rect.height);
                // In smaller mode both flags are set even when a Fit flag is off, and the position
                // step below still checks FitWidth and FitHeight.
                changedWidth = true;
                changedHeight = true;
            }
            else
            {
                if (FitWidth)
                {
                    // Only grows the rect. With its own width 300 and follow's 400, the width
                    // becomes 400. With 500 and 400, the width stays 500 and x is not moved.
                    if (rectTransform.rect.width < followRect.rect.width)
                    {
                        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Max(rectTransform.rect.width, followRect.rect.width));
                        changedWidth = true;
                    }
                }
                if (FitHeight)
                {
                    if (rectTransform.rect.height < followRect.rect.height)
                    {
                        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(rectTransform.rect.height, followRect.rect.height));
                        changedHeight = true;
                    }
                }
            }

            if (applyPositon)
            {
                Vector3 newPosition = new Vector3(rectTransform.position.x, rectTransform.position.y, rectTransform.position.z);
                if (FitWidth && changedWidth)
                    newPosition.x = followRect.position.x;

                if (FitHeight && changedHeight)
                    newPosition.y = followRect.position.y;

                rectTransform.position = newPosition;
            }
        };
    }
    void Update()
    {
        // Copies follow's whole position every frame, overriding the per-axis choice that the
        // callback made.
        if (applyPositon && alwaysFocusPosition)
            rectTransform.position = follow.position;
    }
}
