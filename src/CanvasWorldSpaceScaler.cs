/*
 * Keeps each listed canvas matched to this RectTransform's x/y scale, width, height and x/y
 * position, and activates it. It re-syncs only when the transform's hasChanged flag is set, then
 * clears that flag.
 */
using UnityEngine;

public class CanvasWorldSpaceScaler : MonoBehaviour {
    public Canvas[] canvas;

    private RectTransform rectTransform;
    private RectTransform[] canvasRectTransform;

	void Start () {
        if (canvas == null) return;

        rectTransform = transform.GetComponent<RectTransform>();
        // The canvas RectTransforms are cached once, so canvases added to the array after Start
        // are not synced.
        canvasRectTransform = new RectTransform[canvas.Length];

        for (int i = 0; i < canvasRectTransform.Length; i++)
        {
            canvasRectTransform[i] = canvas[i].GetComponent<RectTransform>();
        }
    }
	
	void Update () {
        
        if (canvas == null) return;

        if (transform.hasChanged)
        {
            foreach (RectTransform t in canvasRectTransform)
            {
                updateDimension(t);
            }

            // Clearing the flag after all canvases are updated means only a later change triggers
            // another sync.
            transform.hasChanged = false;
        }
    }


    private void updateDimension(RectTransform canvasRectTransform)
    {
        if (!isEqual(canvasRectTransform.localScale, rectTransform.localScale))
        {
            canvasRectTransform.localScale = rectTransform.localScale;
        }

        if (rectTransform.rect.width != canvasRectTransform.rect.width)
        {
            canvasRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.rect.width);
        }

        if (canvasRectTransform.rect.height != rectTransform.rect.height)
        {
            canvasRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTransform.rect.height);
        }
        if (!isEqual(canvasRectTransform.position, transform.position))
        {
            // The canvas keeps its own z, and only x and y follow this object.
            canvasRectTransform.position = new Vector3(transform.position.x, transform.position.y, canvasRectTransform.position.z);
        }
        if (!canvasRectTransform.gameObject.activeSelf)
        {
            canvasRectTransform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// An exact comparison of x and y only, so a change in z alone never triggers a copy.
    /// </summary>
    private bool isEqual(Vector3 vec1, Vector3 vec2)
    {
        return (vec1.x == vec2.x && vec1.y == vec2.y);
    }
}
