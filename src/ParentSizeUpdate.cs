/*
 * Whenever this RectTransform changes size, sets the parent's size along the chosen axes to zero
 * relative to its anchors, so the parent spans exactly its anchor area there.
 */
using UnityEngine;

public class ParentSizeUpdate : MonoBehaviour {
	RectTransform parentRectTransform;
	public bool horizontal = true;
	public bool vertical = true;
	// Use this for initialization
	void Start () {
		parentRectTransform = transform.parent.GetComponent<RectTransform>();
	}

	void OnRectTransformDimensionsChange(){
		// Size changes that happen before Start has cached the parent are ignored.
		if(parentRectTransform == null){
			return;
		}
		if(horizontal){
			parentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,0);
		}
		if(vertical){
			parentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,0);
		}
	}
}
