using UnityEngine;

/// <summary>
/// The button that opens the item panel.
/// </summary>
public class ItemPanelButton : MonoBehaviour
{
	public Transform panel;

	public void showPanel()
	{
		panel.gameObject.SetActive(true);
	}
}
