/*
 * Keeps the vibration setting in PlayerPrefs as 1 or 0; an unset value counts as on.
 */
using UnityEngine;

public static class VibratePref
{
	static string VibrateKey = "Vibrate";

	public static bool IsVibrate()
	{
		return PlayerPrefs.GetInt(VibrateKey, 1) == 1;
	}

	public static void SetVibrate(bool Vibrate)
	{
		PlayerPrefs.SetInt(VibrateKey, Vibrate ? 1 : 0);
	}
}
