/*
 * Shows one reward item's amount and icon, set by the reward popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardItemContentController : MonoBehaviour
{
	public Text number;
	public Image icon;
	void Start()
	{

	}

	public void setValue(int number, Sprite sprite)
	{
		this.number.text = number.ToString();
		this.icon.sprite = sprite;
	}
}
