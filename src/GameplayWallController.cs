/*
 * Keeps this RectTransform's top offset at 30 while the parent RectTransformResizeByAds reports
 * ads showing and at 0 otherwise, reapplying it on each dimension change.
 */
using UnityEngine;

public class GameplayWallController : MonoBehaviour
{
	RectTransform _rectTransform;
	/// <summary>
	/// Looked up on first use and then cached.
	/// </summary>
	RectTransform rectTransform
	{
		get
		{
			if (_rectTransform == null) {
				_rectTransform = GetComponent<RectTransform> ();
			}
			return _rectTransform;
		}
	}
    void Start()
    {
		RectTransformResizeByAds ParentAdsResize = GetComponentInParent <RectTransformResizeByAds> ();
		if (ParentAdsResize != null)
		{
			rectTransform.offsetMax = new Vector2 (rectTransform.offsetMax.x, ParentAdsResize.isAdsShowing ? 30 : 0);
			ParentAdsResize.OnDimensionChange.AddListener (() =>
				{
					rectTransform.offsetMax = new Vector2 (rectTransform.offsetMax.x, ParentAdsResize.isAdsShowing ? 30 : 0);
				});
		}
    }
}
