/*
 * Relays Unity's OnRectTransformDimensionsChange message to a single assigned delegate, passing
 * this object's RectTransform. It does nothing while no delegate is set.
 */
using System;
using UnityEngine;

public class RectTransformDimensionsCallback : MonoBehaviour 
{
    /// <summary>
    /// A plain field, not an event, so assigning it replaces any earlier listener.
    /// </summary>
    public Action<RectTransform> onDimensionChanged;

    private RectTransform _rectTransform;
    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
    }

    void OnRectTransformDimensionsChange()
    {
        if (onDimensionChanged != null)
            onDimensionChanged(rectTransform);
    }
}
