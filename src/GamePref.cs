using UnityEngine;
using System;
using UnityEngine.UI;

public static class GamePref
{
	#region vip
	/// <summary>
	/// Update Vip Member Status. Use it carefully, any change will be serialized local!
	/// </summary>
	/// <param name="isVIP">If set to <c>true</c> is VIP.</param>
	public static void UpdateVipMemberStatus(bool isVIP)
	{
		Boolean oldValue = isVipMember.getValue ();
		if(oldValue != isVIP)
		{
			isVipMember.setValue (isVIP);
			OnVipMemberStatusChanged.Invoke ();
			if(isVIP)
			{
				RemoveAdsPref.OnRemoveAd.Invoke ();
			}
		}
	}
	#endregion

	#region highscore
	/// <summary>
	/// Updates the score.
	/// </summary>
	/// <param name="score">Score.</param>
	public static void updateScore(int score)
    {
        // Only a higher score is stored, so the key always holds the best score.
        if (score > getScore())
        {
            PlayerPrefs.SetInt(scoreKey, score);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Gets the score.
    /// </summary>
    /// <returns>score</returns>
    public static int getScore()
    {
        return (PlayerPrefs.GetInt(scoreKey, 0));
    }
	#endregion

	#region coin
	/// <summary>
	/// Adds the coin.
	/// </summary>
	/// <param name="number">Number.</param>
	public static void addCoin(long number)
	{
		// Stored encrypted; the total is clamped at 0, so a large negative number empties the
		// balance rather than making it negative.
		PlayerPrefs.SetString (coinKey, EncryptString.SimpleEncrypt(UniversalFunc.Max(0, getCoin () + number).ToString()));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gets the coin.
	/// </summary>
	/// <returns>The coin.</returns>
	public static long getCoin()
	{
		// A new player with neither key starts with 500 coins.
		if (PlayerPrefs.HasKey (coinKey) == false && PlayerPrefs.HasKey (oldCoinKey) == false)
		{
			return 500;
		}
		string coinEncrypt = PlayerPrefs.GetString (coinKey);
		long coin = EncryptString.parseLong (EncryptString.SimpleDecrypt (coinEncrypt));
		// Without the current key the balance comes from the old plain-text key; a balance spent
		// down to 0 stays 0.
		if (PlayerPrefs.HasKey (coinKey) == false)
		{
			coin = EncryptString.parseLong(PlayerPrefs.GetString (oldCoinKey, string.Empty));		
		}
		return coin;
	}
	#endregion

	#region Diamond
	/// <summary>
	/// Adds the diamond.
	/// </summary>
	/// <param name="number">Number.</param>
	public static void addDiamond(int number)
	{
		// Like coins, kept encrypted and clamped at 0; with no key the count is 0.
		PlayerPrefs.SetString (diamondKey, EncryptString.SimpleEncrypt (Mathf.Max(0, getDiamond () + number).ToString()));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gets the diamond.
	/// </summary>
	/// <returns>The diamond.</returns>
	public static int getDiamond()
	{
		if (PlayerPrefs.HasKey (diamondKey) == false) {
			return 0;
		}
		return EncryptString.parseInteger (EncryptString.SimpleDecrypt (PlayerPrefs.GetString (diamondKey)));
	}
	#endregion

	#region Item
	/// <summary>
	/// Gets the shield.
	/// </summary>
	/// <returns>The shield.</returns>
	public static int getShield()
    {
        return (PlayerPrefs.GetInt(shieldKey, 0));
    }

	/// <summary>
	/// Adds the shield.
	/// </summary>
	/// <param name="number">Number.</param>
	public static void addShield(int number)
    {
        PlayerPrefs.SetInt(shieldKey, Mathf.Max(0, getShield() + number));
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Gets the health.
	/// </summary>
	/// <returns>The health.</returns>
	public static int getHealth()
    {
        return (PlayerPrefs.GetInt(healthKey, 0));
    }

	/// <summary>
	/// Adds the health.
	/// </summary>
	/// <param name="number">Number.</param>
	public static void addHealth(int number)
    {
        PlayerPrefs.SetInt(healthKey, Mathf.Max(0, getHealth() +number));
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Gets the freeze.
	/// </summary>
	/// <returns>The freeze.</returns>
	public static int getFreeze()
    {
        return (PlayerPrefs.GetInt(freezeKey, 0));
    }

	/// <summary>
	/// Adds the freeze.
	/// </summary>
	/// <param name="number">Number.</param>
	public static void addFreeze(int number)
    {
        PlayerPrefs.SetInt(freezeKey, Mathf.Max(0, getFreeze() +number));
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Gets the SuperArrows.
	/// </summary>
	/// <returns>The SuperArrows.</returns>
	public static int getSA()
	{
		return (PlayerPrefs.GetInt(saKey, 0));
	}

	/// <summary>
	/// Adds the SuperArrows.
	/// </summary>
	/// <param name="number">Number.</param>
	public static void addSA(int number)
	{
		PlayerPrefs.SetInt(saKey, UnityEngine.Mathf.Max(0, getSA() + number));
		PlayerPrefs.Save();
	}
	#endregion

	#region Control
	/// <summary>
	/// Gets the hand.
	/// </summary>
	/// <returns>The hand.</returns>
	public static bool isLeftHand()
	{
		// 2 means left hand and 1 means right; with no key stored the default is left.
		return (PlayerPrefs.GetInt (handControlKey, 2) == 2);
	}

	/// <summary>
	/// Sets the hand.
	/// </summary>
	/// <param name="leftHand">Left hand.</param>
	public static void setLeftHand(bool leftHand)
	{
		PlayerPrefs.SetInt (handControlKey, leftHand ? 2 : 1);
		PlayerPrefs.Save();
	}
	#endregion

	#region Define_Member

	public static Action OnVipMemberStatusChanged = () => {};

    public static GameBooleanPreference isVipMember = new GameBooleanPreference("VIP", false);
    public static string scoreKey = "score";
    #region Coin
    public static string coinKey = "temphanddata";
	public static string oldCoinKey = "Coin";
	#endregion

    #region Diamond
    public static string diamondKey = "diamond";
	#endregion

	#region Items
	public static string shieldKey = "shield";
	public static string healthKey = "health";
	public static string freezeKey = "freeze";
	public static string saKey = "superArrow";
	#endregion

	#region Control
	public static string handControlKey = "Hand";
	#endregion
	#endregion
}
/// <summary>
/// Wraps one PlayerPrefs string key; every set saves at once.
/// </summary>
public class GameStringPreference
{
	string key;
	string defaultValue;
	public GameStringPreference(string key, string defaultValue = null)
	{
		this.key = key;
		this.defaultValue = defaultValue;
	}
	public string getValue()
	{
		return PlayerPrefs.GetString (key, defaultValue);
	}
	public void setValue(string value)
	{
		PlayerPrefs.SetString (key, value);
		PlayerPrefs.Save ();
	}
}
