using UnityEngine;

/// <summary>
/// Puts a copy of itemPrefab (a shootable video reward: its name holds "video") at a random spot
/// inside this rect.
/// </summary>
public class ItemSpawnController : MonoBehaviour
{
	public Transform itemPrefab;

	public void genNewItem()
	{
		Rect area = GetComponent<RectTransform>().rect;
		Transform item = Instantiate(itemPrefab, transform, false);
		item.localPosition = new Vector2(Random.Range(area.min.x, area.max.x), Random.Range(area.min.y, area.max.y));
	}
}
