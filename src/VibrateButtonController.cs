/*
 * Shows the "ON" or "OFF" child to match the stored vibration setting and refreshes it on toggle.
 * It vibrates the device only while the setting is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrateButtonController : MonoBehaviour
{
	void Start()
	{

	}

	void OnEnable()
	{
		UpdateUI();
	}

	public void SetVibrate(bool Vibrate)
	{
		VibratePref.SetVibrate(Vibrate);
		UpdateUI();
	}

	public void UpdateUI()
	{
		Transform ON = transform.Find("ON");
		Transform OFF = transform.Find("OFF");
		bool isShowOn = VibratePref.IsVibrate();
		ON.gameObject.SetActive(isShowOn);
		OFF.gameObject.SetActive(!isShowOn);

	}

	public static void Vibrate()
	{
		if (VibratePref.IsVibrate())
		{
			Handheld.Vibrate();
		}
	}
}
