/*
 * Runs a rate-the-game popup and stores the player's answer in PlayerPrefs. rate() and never()
 * both mark the game as rated. Only rate() also grants coinForRate coins and refreshes every
 * CoinController display. later() only hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateMeController : MonoBehaviour
{
    private static string rateMeKey = "rate me";
    private static string rateMeCountKey = "rate me count";

    private static int coinForRate = 500;
    private static int rateMeClamp = 4;
   
    /// <summary>
    /// Filled in Awake from the same GameObject, so it is not saved with the scene.
    /// </summary>
    [NonSerialized] public Popup popup;
    public Text Description;

    void Awake()
    {
        popup = GetComponent<Popup>();
    }

    void Start()
    {
        // Shows the coins that rate() pays.
        Description.text = string.Format(GameLanguage.getText("RateMeDescription"), coinForRate);
    }

    public void rate()
    {
        GlobalFunction.rateButton();
        setRated();
        popup.hide();

        GamePref.addCoin(coinForRate);

        foreach (CoinController coin in FindObjectsOfType<CoinController>())
        {
            coin.updateUI(0, 0.6f);
        }
    }

    public void later()
    {
        popup.hide();
    }

    public void never()
    {
        setRated();
        popup.hide();
    }

    public static bool showRateMe()
    {
        return false;
    }

    public static bool isRated()
    {
        // Any stored value counts as rated, because only the presence of the key is checked.
        return PlayerPrefs.HasKey(rateMeKey);
    }

    public static void setRated()
    {
        PlayerPrefs.SetString(rateMeKey, "rated");
        PlayerPrefs.Save();
    }

    public static int getRateMeCount()
    {
        return PlayerPrefs.GetInt(rateMeCountKey, 0);
    }

    public static void addRateMeCount(int add)
    {
        // Adds to the saved count, starting from 0 when none is saved. A negative add lowers the
        // count.
        PlayerPrefs.SetInt(rateMeCountKey, getRateMeCount() + add);
        PlayerPrefs.Save();
    }
}
