/*
 * Each frame copies the destination's world position and rect size onto this RectTransform. It
 * does nothing while either one is missing.
 */
using UnityEngine;

public class RectransformFollowRectTransform : MonoBehaviour
{

	public RectTransform destination;
	private RectTransform rectTransform;

	void Start () 
	{
		rectTransform = GetComponent<RectTransform>();	
	}
		
	void Update () 
	{
		if (destination != null && rectTransform != null) 
		{
			rectTransform.position = destination.position;
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, destination.rect.width);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, destination.rect.height);
		}

	}


}
