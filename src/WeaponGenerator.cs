/*
 * Holds an angle offset, an arrow prefab, a lazily cached RectTransform and a runtime-only
 * Destroyed flag.
 */
using UnityEngine;

public class WeaponGenerator : MonoBehaviour
{
	public float angleOffset;
	public RectTransform arrowPrefab;
	private RectTransform _rectTransform;
	public RectTransform rectTransform
	{
		get
		{
			if (_rectTransform == null)
			{
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	[System.NonSerialized]
	public bool Destroyed;
}
