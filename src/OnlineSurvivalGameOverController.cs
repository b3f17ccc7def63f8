/*
 * Runs the survival game over screen. Start shows an interstitial ad unless ads are removed,
 * silences archer audio, records the result in FOnUserPref, then fills the result texts. Both
 * steps read the static OnlineSurvivalSceneController.gameOverInfo and the scene's information and
 * count-up view, and both skip an unavailable result. The buttons replay with the same kind of
 * bet, go back to mode selection, or share a screenshot.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineSurvivalGameOverController : MonoBehaviour
{
    public Text notiticationText;
    public Text title;
    public Text time;
    public Text playerName;
    public Text playerScore;
    public Text playerHeadshot;
    public Text competitorName;
    public Text competitorScore;
    public Text competitorHeadshot;
    public Text betCoin;
    public Transform betCoinGameObject;

    public static float totalCoin;

    // Start is called before the first frame update
    void Start()
    {

        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showInterstitialAds();
        }
        // Disables every AudioSource under each archer in the scene, inactive children included.
        StopAllSound();

        updatePrefValue();

        setValue();

    }

    public void setValue()
    {
        FOnSurvival.SurvivalFinishInformation gameOverInfo = OnlineSurvivalSceneController.gameOverInfo;
        OnlineSurvivalInfomation info = OnlineSurvivalSceneController.instance.information;

        // For an unavailable result, every text keeps the value it had in the scene.
        if (gameOverInfo.gameOverType.Type != OnlineCommunicateGameplayController.GameOverType.unavailabe)
        {
            long coin = 0;
            if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
            {
                notiticationText.text = GameLanguage.getText("OnlineSurvivalFinishNotificationWin");
                title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationWin");
                // A win shows the taxed double stake: a 1000 bet shows taxedCoin(2000). A draw
                // shows taxedCoin of the stake, and a loss shows 0.
                coin = OnlineLoadingCommunicate.taxedCoin(OnlineLoadingCommunicate.betCoin * 2);
            }
            else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw)
            {
                notiticationText.text = GameLanguage.getText("OnlineSurvivalFinishNotificationDraw");
                title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationDraw");
                coin = OnlineLoadingCommunicate.taxedCoin(OnlineLoadingCommunicate.betCoin);
            }
            else
            {
                notiticationText.text = GameLanguage.getText("OnlineSurvivalFinishNotificationLose");
                title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationLose");
            }

            // The time is copied as the count-up view's displayed text, not formatted again.
            time.text = OnlineSurvivalSceneController.instance.countupView.text.text;
            playerName.text = FOnUsername.getUsername();
            playerScore.text = gameOverInfo.gameOverType.PlayerScore.ToString();
            playerHeadshot.text = info.playerHeadshot.ToString();
            competitorName.text = OnlineLoadingCommunicate.pairedInformation.name;
            competitorScore.text = gameOverInfo.gameOverType.CompetitorScore.ToString();
            competitorHeadshot.text = info.competitorHeadshot.ToString();
            betCoin.text = coin.ToString();
        }
    }

    public void stopTime()
    {
        Time.timeScale = 0;
    }

    public void updatePrefValue()
    {
        FOnSurvival.SurvivalFinishInformation gameOverInfo = OnlineSurvivalSceneController.gameOverInfo;
        OnlineSurvivalInfomation info = OnlineSurvivalSceneController.instance.information;
        float time = OnlineSurvivalSceneController.instance.countupView.currentTime;
        // An unavailable result records nothing, as setValue shows nothing.
        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.unavailabe)
        {
            return;
        }
        // A NaN time is replaced by 0 before the best-time comparison.
        if (float.IsNaN(time))
        {
            time = 0;
        }

        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw)
        {
            FOnUserPref.SurvivalScore.setDraw(FOnUserPref.SurvivalScore.getDraw() + 1);
        }
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
        {
            FOnUserPref.SurvivalScore.setWin(FOnUserPref.SurvivalScore.getWin() + 1);
        }
        else
        {
            FOnUserPref.SurvivalScore.setLose(FOnUserPref.SurvivalScore.getLose() + 1);
        }

        // Kills and headshots from this match add to the running totals.
        FOnUserPref.SurvivalScore.setKills(FOnUserPref.SurvivalScore.getKills() + info.playerKill);
        FOnUserPref.SurvivalScore.setHeadshots(FOnUserPref.SurvivalScore.getHeadshots() + info.playerHeadshot);

        // The best survival time only rises.
        if (time > FOnUserPref.SurvivalScore.getBestTime())
        {
            FOnUserPref.SurvivalScore.setBestTime(time);
        }

        // Survival win streak: a win adds 1, a loss resets it to 0, and a draw leaves it alone, so
        // a streak of 3 stays 3 after a draw. The best streak is then raised to match.
        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
            FOnUserPref.SurvivalScore.setMultiWin(FOnUserPref.SurvivalScore.getMultiWin() + 1);
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose)
            FOnUserPref.SurvivalScore.setMultiWin(0);

        if (FOnUserPref.SurvivalScore.getMultiWin() > FOnUserPref.SurvivalScore.getBestMultiWin())
            FOnUserPref.SurvivalScore.setBestMultiWin(FOnUserPref.SurvivalScore.getMultiWin());

        // The same streak rule applies to a second pair of counters kept directly on FOnUserPref.
        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
            FOnUserPref.setMultiWin(FOnUserPref.getMultiWin() + 1);
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose)
            FOnUserPref.setMultiWin(0);

        if (FOnUserPref.getMultiWin() > FOnUserPref.getBestMultiWin())
            FOnUserPref.setBestMultiWin(FOnUserPref.getMultiWin());
    }

    public void replayButton()
    {
        int key = PlayLifePref.GetFullKey();
        long currentCoin = GamePref.getCoin();
        // A 1000 bet repeats if the balance still covers it. Any larger bet is treated as all-in
        // and stakes the whole current balance if that is at least 5000. Otherwise play falls back
        // to mode selection: an earlier all-in with 4200 coins left goes to mode selection.
        if (OnlineLoadingCommunicate.betCoin == 1000 && currentCoin >= 1000)
        {
            // Non-VIP players need a key to replay, just as on the bet screen.
            if (key == 0 && !GamePref.isVipMember.getValue())
            {
                NotEnoughKeyPopupController.ShowPopup();
                return;
            }

            OnlineLoadingCommunicate.betCoin = 1000;
            OnlineSceneManager.loadLoading();
        }
        else if (OnlineLoadingCommunicate.betCoin > 1000 && currentCoin >= 5000)
        {
            if (key == 0 && !GamePref.isVipMember.getValue())
            {
                NotEnoughKeyPopupController.ShowPopup();
                return;
            }

            OnlineLoadingCommunicate.betCoin = currentCoin;
            OnlineSceneManager.loadLoading();
        }
        else
        {
            OnlineSceneManager.loadSelectMode();
        }
    }

    public void homeButton()
    {
        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showInterstitialAds();
        }
        OnlineSceneManager.loadSelectMode();
    }
    public void shareButton()
    {
        StartCoroutine(TakeSSAndShare());
    }

    public static IEnumerator TakeSSAndShare()
    {
        // Waiting for the end of the frame lets ReadPixels read the finished frame.
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        // The file name is fixed, so each share overwrites the previous image in the temporary
        // cache.
        string filePath = Path.Combine(Application.temporaryCachePath, "sharedimg.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);

        new NativeShare().AddFile(filePath)
            .SetSubject("Stickarchery Master").SetText("Great game, Let play with me!")
            .Share();
    }

    public static void StopAllSound()
    {
        // Every archer character found in the scene is covered, along with all of its child audio
        // sources.
        foreach (StickmanArcherCharacter archer in FindObjectsOfType<StickmanArcherCharacter>())
        {
            foreach (AudioSource source in archer.GetComponentsInChildren<AudioSource>(true))
            {
                source.enabled = false;
            }
        }
    }
}
