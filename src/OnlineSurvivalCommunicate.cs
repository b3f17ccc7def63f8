/*
 * Links the local survival match to FOnSurvival. Start builds handlers for match start, competitor
 * score, health and items, game over and disconnect, then passes them to FOnSurvival.StartGame.
 * The fields passed by ref can be reassigned by that call, and the public player methods send
 * local events through them. Competitor events update the score view on
 * OnlineSurvivalSceneController.instance and the counters on OnlineSurvivalInfomation.i.
 * playerExit runs its delegate at most once and is also called from OnDestroy.
 */
using socketplugin;
using UnityEngine;

public class OnlineSurvivalCommunicate : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it refers to the most recently started instance.
    /// </summary>
    public static OnlineSurvivalCommunicate instance;

    /// <summary>
    /// Starts as an empty action so playerExit can call it even if the object is destroyed before
    /// Start has run.
    /// </summary>
    private System.Action _playerExit = () =>
    {
    };
    private System.Action<FOnSurvival.PlayerAddScoreInformation> _playerTotalScore;

    public FOnSurvival.SurvivalStartInformation startInformation;

    public System.Action<FOnSurvival.PlayerHealthInformation> _playerHealth;
    public System.Action<FOnSurvival.PlayerItemInformation> _playerEffect;
    [System.NonSerialized] public FOnSurvival.SurvivalFinishInformation gameOverInfo = null;

    bool exit = false;

    void Start()
    {
        instance = this;

        // OnlineSurvivalInfomation.i must already exist here; the competitor score restarts at 0
        // for the new match.
        OnlineSurvivalInfomation.i.competitorScore = 0;

        // Empty placeholder passed to StartGame by ref. The lambdas below capture this variable,
        // so they call whatever StartGame left in it.
        System.Action release = () =>
        {
        };
        System.Action<FOnSurvival.SurvivalStartInformation> onStart = (FOnSurvival.SurvivalStartInformation info) =>
        {
            startInformation = info;

            OnlineSurvivalSceneController.instance.scoreView.initContent();
        };
        _playerTotalScore = (FOnSurvival.PlayerAddScoreInformation info) =>
        {

        };
        System.Action<FOnSurvival.PlayerAddScoreInformation> competitorTotalScore = (FOnSurvival.PlayerAddScoreInformation info) =>
        {
            // The competitor score only rises: a report of 40 after 55 leaves 55.
            OnlineSurvivalInfomation.i.competitorScore = Mathf.Max(OnlineSurvivalInfomation.i.competitorScore, info.score);
            OnlineSurvivalSceneController.instance.scoreView.setCompetitorScore(OnlineSurvivalInfomation.i.competitorScore);
            // Each report with scoreID 1 adds one competitor headshot.
            if (info.scoreID == 1) OnlineSurvivalInfomation.i.competitorHeadshot += 1;
        };
        _playerHealth = (FOnSurvival.PlayerHealthInformation healthInfo) =>
        {

        };
        _playerEffect = (FOnSurvival.PlayerItemInformation effectType) =>
        {

        };
        System.Action<FOnSurvival.SurvivalFinishInformation> onGameOver = (FOnSurvival.SurvivalFinishInformation info) =>
        {
            // A win pays out and a draw refunds through OnlineLoadingCommunicate; a loss moves no
            // coins here.
            if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
            {
                OnlineLoadingCommunicate.rewardCoin();
            }
            else if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw)
            {
                OnlineLoadingCommunicate.refundCoin();
            }


            ArchievementList.instance.addPlayMultiplayerModeAchievement(1);
            if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
            {
                ArchievementList.instance.addWinMultiplayerModeAchievement(1);
                ArchievementList.instance.addWinSurvivalAchievement(1);
            }

            // A stake of 5000 or more counts as an all-in play, the same minimum the bet screen
            // uses.
            if (OnlineLoadingCommunicate.betCoin >= 5000)
            {
                ArchievementList.instance.addOnlinePlayAllinAchievement(1);
            }

            // release runs before the scene is told the match is over.
            release();

            OnlineSurvivalSceneController.instance.gameOver(info);

        };
        _playerExit = () =>
        {
        };
        System.Action disconnect = () =>
        {
            // On disconnect, release runs and then the scene's back action is taken.
            release();
            OnlineSurvivalSceneController.instance.backButton();
        };
        System.Action<FOnSurvival.PlayerHealthInformation> competitorHealth = (FOnSurvival.PlayerHealthInformation health) =>
        {
            OnlineSurvivalSceneController.instance.scoreView.competitorHealth.setHealth(health.currentHealth);
            // The death effect plays only when health is exactly 0.
            if (health.currentHealth == 0)
            {
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerDie();
            }
        };
        System.Action<FOnSurvival.PlayerItemInformation> competitorEffect = (FOnSurvival.PlayerItemInformation effect) =>
        {
            // Item events carry the competitor's health, so the bar is updated first. IDs 0 to 3
            // play the health, superdamage, shield and freeze effects; any other ID only updates
            // the bar.
            OnlineSurvivalSceneController.instance.scoreView.competitorHealth.setHealth(effect.health);
            if (effect.itemID == 0)
            {
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerHealth();
            }
            else if (effect.itemID == 1)
            {
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerSuperdamage();
            }
            else if (effect.itemID == 2)
            {
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerShield();
            }
            else if (effect.itemID == 3)
            {
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerFreeze();
            }
        };

        FOnSurvival.StartGame(
            this,
            onStart,
            ref _playerTotalScore,
            ref _playerHealth,
            ref _playerEffect,
            competitorTotalScore,
            competitorHealth,
            competitorEffect,
            onGameOver,
            ref _playerExit,
            disconnect,
            ref release);
        // Appended after StartGame, so the release held at that point runs after whatever exit
        // handler StartGame left in _playerExit.
        _playerExit += release;
    }

    public void playerExit()
    {
        // The flag makes the exit run once, even when playerExit is called directly and again from
        // OnDestroy.
        if (exit) return;
        exit = true;

        _playerExit();
    }

    public void playerTotalScore(int score, byte scoreID)
    {
        _playerTotalScore(
            new FOnSurvival.PlayerAddScoreInformation()
            {
                score = score,
                scoreID = scoreID
            });
    }

    public void playerHealth(float health, byte healthChangeType)
    {
        // The local health bar updates before the health event is sent.
        OnlineSurvivalSceneController.instance.scoreView.playerHealth.setHealth(health);
        _playerHealth(new FOnSurvival.PlayerHealthInformation()
        {
            currentHealth = health,
            healthChangeType = healthChangeType
        });

        // The local death effect plays only at exactly 0 health.
        if (health == 0)
        {
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerDie();
        }
    }

    public void playerItem(byte itemID, float health)
    {
        // The item event is sent first, then the matching local effect plays, using the same ID
        // mapping as the competitor's items.
        _playerEffect(new FOnSurvival.PlayerItemInformation()
        {
            itemID = itemID,
            health = health
        });
        if (itemID == 0)
        {
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerHealth();
        }
        else if (itemID == 1)
        {
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerSuperdamage();
        }
        else if (itemID == 2)
        {
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerShield();
        }
        else if (itemID == 3)
        {
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerFreeze();
        }
    }

    private void OnDestroy()
    {
        playerExit();
    }
}
