/*
 * Shows a reward's coin count in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardCoinContentController : MonoBehaviour
{
	public Text coin;
	void Start()
	{

	}

	public void setValue(int number)
	{
		coin.text = number.ToString();
	}
}
