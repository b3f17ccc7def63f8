/*
 * Scales the EventSystem drag threshold with screen density on Start and whenever this rect
 * changes size; it needs a CanvasScaler on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UpdateDragThreshold : MonoBehaviour
{

	[SerializeField]
	private float referencePixelDrag = 8f;

	void Start()
	{
		OnRectTransformDimensionsChange();
	}

	void OnRectTransformDimensionsChange()
	{
		CanvasScaler canvasScaler = GetComponent<CanvasScaler>();

		if ((EventSystem.current != null) && (canvasScaler != null))
		{
			// For example, dpi 326 with 100 pixels per unit and a drag of 8 rounds 26.08 to 26
			// pixels.
			EventSystem.current.pixelDragThreshold = Mathf.RoundToInt((Screen.dpi / canvasScaler.referencePixelsPerUnit) * referencePixelDrag);
		}
	}
}
