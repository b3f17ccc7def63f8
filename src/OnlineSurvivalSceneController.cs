/*
 * Runs one online survival match. It spawns and respawns the local archer, counts kills into a
 * score, reports score and health to the server, and raises enemy difficulty at fixed kill counts.
 * Awake sets the static instance and the base enemy shooting values. Start then finds the score
 * bar, schedules barrier rotation, starts the match countdown, spawns the player at end of frame
 * and starts a once-per-second connection poll. Play ends on player death, lost connection or
 * gameOver from the server, and each path clears the shared playing flag so later kills and repeat
 * endings are ignored.
 */
using System;
using System.Collections;
using UnityEngine;
using socketplugin;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class OnlineSurvivalSceneController : MonoBehaviour
{
    /// <summary>
    /// Kill count, one per kill; addScore compares it with fixed thresholds to change difficulty.
    /// </summary>
    [NonSerialized]
    private int score = 0;
    /// <summary>
    /// Points shown and sent to the server: a headshot kill adds 2 and any other kill adds 1, so
    /// three kills with one headshot give score 3 and realScore 4.
    /// </summary>
    [NonSerialized]
    private int realScore = 0;

    private ScoreBarInterface scoreBar;

    public Transform barrierPanel;

    public Transform playerPrefab;

    public CountdownScoreViewController scoreView;

    public LoadingController playerLoading;
    public CountupController countupView;

    [NonSerialized]
    public StickmanArcherCharacter player;

    [NonSerialized]
    public int collectedCoin = 0;

    public static OnlineSurvivalSceneController instance;

    /// <summary>
    /// Root of the most recently instantiated player copy.
    /// </summary>
    [NonSerialized]
    public Transform playingStickman;
    [NonSerialized]
    public bool playerAlive;

    [NonSerialized]
    public bool playing = true;

    public OnlineSurvivalCommunicate serverCommunicate;
    public StartMatchController startMatch;

    public OnlineSurvivalInfomation information;

    /// <summary>
    /// Kept so that onPlayerDie, Disconnected and gameOver can all stop the same running poll.
    /// </summary>
    private IEnumerator CheckConnectionCoroutine;

    private bool saveMeable = true;

    public OnlineSurvivalGameOverController gameOverMenu;

    /// <summary>
    /// Set by the first gameOver call so repeated server notices do nothing.
    /// </summary>
    private bool gameOvered = false;
    /// <summary>
    /// Filled by gameOver with the server's finish data, and static so it can be read without a
    /// reference to this controller.
    /// </summary>
    public static FOnSurvival.SurvivalFinishInformation gameOverInfo;

    private bool firstPlayer = true;

    private void Awake()
    {
        // Set in Awake so other components and the countdown callback in _startMatch can reach the
        // controller through the static field.
        instance = this;

        information = new OnlineSurvivalInfomation();

        // These statics are shared by every enemy controller and are tightened by addScore as the
        // score climbs, so they are reset to the easiest values each time the scene loads.
        AutomaticStickmanController.perfectShotCountMin = 3;
        AutomaticStickmanController.perfectShotCountMax = 6;

        AutomaticStickmanController.shootDelay = 4.5f;

        BackgroundAudioController.i.EnableSound(false);

        ShopArmorList.UpdateWeaponTrial();
    }

    /// <summary>
    /// Marks the player alive and playing, then spawns a fresh player copy from the template unless
    /// the current archer still lives. The old player is replaced only when the new copy's
    /// StickmanUpdater raises onInitialized.
    /// </summary>
    private void generatePlayer()
    {
        playerAlive = true;
        playing = true;

        // While the archer is alive, only the flags are reset and no second copy is made.
        if (player != null && player.archer != null && player.archer.alive)
            return;

        // Cloning under the template's parent at the template's sibling index keeps the new copy
        // at the same place in the hierarchy.
        Transform newPlayer = Instantiate(playerPrefab, playerPrefab.parent, false);
        newPlayer.SetSiblingIndex(playerPrefab.GetSiblingIndex());

        StickmanUpdater newStickmanUpdater = newPlayer.GetComponentInChildren<StickmanUpdater>(true);
        // The stickman's look comes from the resource name of the currently active weapon.
        newStickmanUpdater.stickmanName = WeaponPref.getCurrentActiveWeapon().resourceName;
        // Death of the new copy routes into onPlayerDie, which ends play.
        newPlayer.GetComponentInChildren<DragConsoleController>(true).onDie.AddListener(onPlayerDie);

        newStickmanUpdater.onInitialized.AddListener((StickmanUpdater stickmanUpdater) =>
        {
            // The old player's root, two levels above the character, is destroyed only once the
            // new one is ready, together with any dead archers left on the StickmanA layer.
            if (player != null)
            {
                Destroy(player.transform.parent.parent.gameObject);
                foreach (var archer in FindObjectsOfType<StickmanArcherController>())
                    if(!archer.alive && archer.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
                        Destroy(archer.gameObject);
            }

            player = newStickmanUpdater.stickman;

            // The spawn shield lasts 5 seconds and is applied through UniGOFunc.JumpFrame rather
            // than at once; if the shield has an AudioSource, it plays the Respawn clip.
            StartCoroutine(UniGOFunc.JumpFrame(()=>
            {
                newStickmanUpdater.stickman.addShield(true,true,5f);
                ShieldController shieldController = newStickmanUpdater.stickman.GetComponentInChildren<ShieldController>();
                if(shieldController != null)
                {
                    AudioSource audioSource = shieldController.GetComponent<AudioSource>();

                    if (audioSource != null)
                    {
                        audioSource.clip = Resources.Load<AudioClip>("Respawn");
                        audioSource.Play();
                    }
                }
            },2));

            firstPlayer = false;
        });

        // Activated only after both listeners are attached.
        newPlayer.gameObject.SetActive(true);
        playingStickman = newPlayer;
    }

    /// <summary>
    /// Reapplies a 5-second shield four times, with a gap of 0.1 s of scaled time plus an
    /// end-of-frame wait between applications.
    /// </summary>
    IEnumerator addShield(StickmanArcherCharacter archer)
    {
        archer.addShield(true, false, 5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5f);
    }

    void Start()
    {
        scoreBar = FindObjectOfType<ScoreBarController>();
        scoreBar.initValue(score);

        playing = true;

        // Rotation starts at 60 s and repeats every 120 s; unrotation starts at 120 s and repeats
        // every 120 s. The barrier therefore alternates between rotated and unrotated in 60-second
        // halves.
        this.InvokeRepeating("rotateBarrier", 60f, 120f);
        this.InvokeRepeating("unRotateBarrier", 120f, 120f);

        StartCoroutine(_startMatch());

        // Spawning waits until the end of the first frame.
        StartCoroutine(UniGOFunc.endFrameCoroutine(()=>
        {
            generatePlayer();
        }));

        CheckConnectionCoroutine = CheckConnection();
        StartCoroutine(CheckConnectionCoroutine);
    }

    /// <summary>
    /// Waits one end of frame, then starts the countdown. When the countdown finishes, time scale
    /// is set to 1 and the count-up timer is reset using the latency from the server's start
    /// information.
    /// </summary>
    IEnumerator _startMatch()
    {

        yield return new WaitForEndOfFrame();
        startMatch.startCount(
        () =>
        {
            Debug.Log("Finish Count");
            Time.timeScale = 1;

            instance.countupView.resetTime(OnlineSurvivalCommunicate.instance.startInformation.latency);
        }
        );

    }

    /// <summary>
    /// Records one kill by the local player and is ignored once playing is false. It updates the
    /// score bar and score view, sends realScore with a 0/1 headshot byte, bumps the saved lifetime
    /// totals and the per-match OnlineSurvivalInfomation counters, and resets the loading counter.
    /// </summary>
    public void addScore(StickmanArcherCharacter archer)
    {
        if (!playing)
            return;

        score++;

        scoreBar.addScore(1, new Vector2(0, 0));

        realScore += archer.lastHitHeadshot ? 2 : 1;
        scoreView.setPlayerScore(realScore);

        byte headShot = 0;
        if (archer.lastHitHeadshot)
        {
            headShot = 1;
        }
        serverCommunicate.playerTotalScore(realScore, headShot);


        FOnUserPref.SurvivalScore.setKills(FOnUserPref.SurvivalScore.getKills() + 1);
        playerLoading.ResetCount();
        if (archer.lastHitHeadshot)
        {
            FOnUserPref.SurvivalScore.setHeadshots(FOnUserPref.SurvivalScore.getHeadshots() + 1);
        }

        if (archer.lastHitHeadshot)
            OnlineSurvivalInfomation.i.playerHeadshot++;

        OnlineSurvivalInfomation.i.playerScore = realScore;
        OnlineSurvivalInfomation.i.playerKill++;

        // Difficulty steps match exact score values, and score rises by one per call, so each step
        // fires once. At 4, enemies start moving and perfect shots range from 2 to 4. At 10 the
        // range is 1 to 3 and the delay is 3.5. At 20 the range is fixed at 1 and two spawners are
        // used.
        if (score == 4)
        {
            foreach (var spawner in FindObjectsOfType<AutomaticSpawnController>())
            {
                spawner.isStickmanMove = true;
            }
        }
        if (score == 7)
        {
            barrierPanel.gameObject.SetActive(true);
        }

        // Both the live player and the hidden template get movement, so copies respawned from the
        // template also move.
        if (score == 12)
        {
            moveStickarcher(player.GetComponentInParent<StickmanUpdater>());
            moveStickarcher(playerPrefab.GetComponentInChildren<StickmanUpdater>(true));
        }

        if (score == 4)
        {
            AutomaticStickmanController.perfectShotCountMin = 2;
            AutomaticStickmanController.perfectShotCountMax = 4;
        }

        if (score == 10)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 3;
        }

        if (score == 15)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 2;
        }
        if (score == 20)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 1;
        }

        if (score == 10)
        {
            AutomaticStickmanController.shootDelay = 3.5f;
        }
        if (score == 30)
        {
            AutomaticStickmanController.shootDelay = 3f;
        }

        // At 50 and again at 60, one spawner is given super health.
        if (score == 50)
        {
            stickmanSuperHealth();
        }
        if (score == 60)
        {
            stickmanSuperHealth();
        }

        if (score == 20)
        {
            twoStickman();
        }
    }

    /// <summary>
    /// Built lazily once per controller, so reward points stay fixed for the whole match.
    /// </summary>
    private int[] _rewardScorePoints;

    private int[] rewardScorePoints
    {
        get
        {
            if (_rewardScorePoints == null)
            {
                // Index 0 is -1, so it never matches a real score. Index 1 is random in [11,30),
                // since the integer Range excludes its maximum. Index i from 2 is random in
                // [max(first+15,(i-1)*30), i*30). For example, with first=20, i=2 gives [35,60)
                // and i=3 gives [60,90).
                _rewardScorePoints = new int[51];

                _rewardScorePoints[0] = -1;
                _rewardScorePoints[1] = UnityEngine.Random.Range(11, 30);
                for (int i = 2; i < _rewardScorePoints.Length; i++)
                {
                    _rewardScorePoints[i] = UnityEngine.Random.Range(Mathf.Max(_rewardScorePoints[1] + 15, (i - 1) * 30), i * 30);
                }
            }
            return _rewardScorePoints;
        }
    }

    /// <summary>
    /// True when the given score equals any of the 51 generated points.
    /// </summary>
    public bool hasReward(int score)
    {
        return rewardScorePoints.Contains(score);
    }

    public int getCurrentPlayingScore()
    {
        return score;
    }

    /// <summary>
    /// Adds a ping-pong MovableObject at speed 120 that travels along the sibling
    /// StickmanMovePoint, after first aligning that point's x with the stickman. Movement stops
    /// when the stickman dies.
    /// </summary>
    private void moveStickarcher(StickmanUpdater player)
    {
        var stickmanMove = player.gameObject.AddComponent<MovableObject>();
        stickmanMove.speed = 120;
        stickmanMove.loopType = iTween.LoopType.pingPong;

        Transform points = player.transform.parent.Find("StickmanMovePoint");
        points.position = new Vector3(player.transform.position.x, points.position.y, points.position.z);

        stickmanMove.points = points;

        player.onDie.AddListener(() =>
        {
            stickmanMove.stopMove();
        });
    }

    /// <summary>
    /// Maps the change type to a byte (damage 0, headshot 1, boom 2, buffHealth 3; any other type
    /// stays 0) and sends health as a fraction. For example, 30 of 120 is sent as 0.25.
    /// </summary>
    public void playerHealthChange(float currentHealth, float maximumHealth, StickmanArcherCharacter.HealthChangeType healthChangeType)
    {
        byte healthChangeIndex = 0;

        switch (healthChangeType)
        {
            case StickmanArcherCharacter.HealthChangeType.damage:
                healthChangeIndex = 0;
                break;
            case StickmanArcherCharacter.HealthChangeType.headshot:
                healthChangeIndex = 1;
                break;
            case StickmanArcherCharacter.HealthChangeType.boom:
                healthChangeIndex = 2;
                break;
            case StickmanArcherCharacter.HealthChangeType.buffHealth:
                healthChangeIndex = 3;
                break;
        }

        serverCommunicate.playerHealth(currentHealth / maximumHealth, healthChangeIndex);
    }
    /// <summary>
    /// playerAlive is always cleared; the remaining steps run only while play is still active.
    /// </summary>
    public void onPlayerDie()
    {
        playerAlive = false;

        if (!playing)
            return;

        playing = false;

        StopCoroutine(CheckConnectionCoroutine);
    }
    private IEnumerator delayCoroutine(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    public void rotateBarrier()
    {
        barrierPanel.GetComponent<Animator>().SetBool("Rotate", true);
    }
    public void unRotateBarrier()
    {
        barrierPanel.GetComponent<Animator>().SetBool("Rotate", false);
    }
    public void toStartMenu()
    {
        SceneManager.startMenu();
    }
    public void resetGame()
    {
        SceneManager.resetCurrentScene();
    }

    /// <summary>
    /// Polls once per real second, so a zero time scale does not stall it, until IsConnecting
    /// returns false, then calls Disconnected. The do-while always waits at least one second first.
    /// </summary>
    private IEnumerator CheckConnection()
    {
        do
        {
            yield return new WaitForSecondsRealtime(1f);
        } while (OnlineCommunicateLoginController.IsConnecting());

        Disconnected();
    }

    /// <summary>
    /// Runs only while playing. It refunds half the bet rounded up (a bet of 25 returns 13), zeroes
    /// the bet, tells the server the player left, removes the communicate component, pauses with
    /// time scale 0 and shows the reconnect popup.
    /// </summary>
    public void Disconnected()
    {
        if (!playing)
            return;

        playing = false;

        GamePref.addCoin(Mathf.CeilToInt(OnlineLoadingCommunicate.betCoin / 2f));
        OnlineLoadingCommunicate.betCoin = 0;

        serverCommunicate.playerExit();
        Destroy(serverCommunicate);

        Time.timeScale = 0;
        OnlineGameplayReconnectController.ShowPopup();
        StopCoroutine(CheckConnectionCoroutine);
    }

    /// <summary>
    /// Ends the match once: it stops the connection poll and count-up, keeps the finish info and
    /// shows the game-over menu straight away.
    /// </summary>
    public void gameOver(FOnSurvival.SurvivalFinishInformation info)
    {
        if (gameOvered)
            return;
        gameOvered = true;

        playing = false;
        StopCoroutine(CheckConnectionCoroutine);

        gameOverInfo = info;

        countupView.stopCount();

        showGameOverMenu();
    }
    private IEnumerator showGameOverMenu(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        showGameOverMenu();
    }

    private void showGameOverMenu()
    {
        gameOverMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Looks for a child with the given name or path under each Canvas in the scene. It returns the
    /// first match in whatever order FindObjectsOfType gives, or null when none is found.
    /// </summary>
    public Transform find(string name)
    {
        foreach (var canvas in FindObjectsOfType<Canvas>())
        {
            Transform child = canvas.transform.Find(name);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }


    /// <summary>
    /// Gives super health to the first spawner whose superHealth(1.5f) call returns true, then
    /// stops.
    /// </summary>
    private void stickmanSuperHealth()
    {
        foreach(var spawner in FindObjectsOfType<AutomaticSpawnController>())
        {
            if (spawner.superHealth(1.5f))
                return;
        }
    }

    private bool usedTwoStickman = false;
    /// <summary>
    /// Replaces the single spawner with two copies placed over the two placeholders under
    /// TwoAutomaticStickman. The used flag is set before the lookup, so a missing parent means the
    /// swap is never tried again.
    /// </summary>
    private void twoStickman()
    {
        if (usedTwoStickman)
            return;
        usedTwoStickman = true;

        GameObject parentObject = GameObject.Find("TwoAutomaticStickman");
        if (parentObject == null)
        {
            return;
        }
        Transform parent = parentObject.transform;

        AutomaticSpawnController spawner = FindObjectOfType<AutomaticSpawnController>();

        var spawner1 = cloneSpawner(spawner);
        spawner1.transform.SetParent(parent);

        var spawner2 = Instantiate(spawner1.transform, spawner1.transform.parent, false).GetComponent<AutomaticSpawnController>();

        // The placeholders are still children 0 and 1, because SetParent and Instantiate appended
        // both spawners after them.
        RectTransform rect1 = parent.GetChild(0).GetComponent<RectTransform>();
        RectTransform rect2 = parent.GetChild(1).GetComponent<RectTransform>();
        // The assignment is crossed: spawner1 takes the second placeholder's layout and spawner2
        // takes the first's.
        updateSameSize(rect2, spawner1.transform);
        updateSameSize(rect1, spawner2.transform);

        parent.name += "[Updated]";

        // The old spawner's component is removed at once; its object and children are removed
        // after 10 seconds.
        Destroy(spawner.gameObject, 10f);
        Destroy(spawner);
        Destroy(rect1.gameObject);
        Destroy(rect2.gameObject);
    }

    /// <summary>
    /// Builds a new RectTransform object named like the spawner, clones its first two children
    /// (arrow and stickman) under their own names, then copies the spawner component onto it.
    /// </summary>
    private AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
    {
        GameObject newObj = new GameObject();
        newObj.name = spawner.name;
        newObj.AddComponent<RectTransform>();

        Transform arrow = Instantiate(spawner.transform.GetChild(0), newObj.transform, false);
        Transform stickman = Instantiate(spawner.transform.GetChild(1), newObj.transform, false);
        arrow.name = spawner.transform.GetChild(0).name;
        stickman.name = spawner.transform.GetChild(1).name;

        return UniGOFunc.CopyComponent(spawner, newObj.gameObject);
    }

    /// <summary>
    /// Copies anchors and offsets only when the source has a RectTransform, then always copies
    /// world position, local rotation and local scale.
    /// </summary>
    private static void updateSameSize(Transform original, Transform newTransform)
    {
        RectTransform originalRect = original.GetComponent<RectTransform>();
        RectTransform newTransformRect = newTransform.GetComponent<RectTransform>();

        if (originalRect != null)
        {
            newTransformRect.offsetMax = originalRect.offsetMax;
            newTransformRect.offsetMin = originalRect.offsetMin;
            newTransformRect.anchorMin = originalRect.anchorMin;
            newTransformRect.anchorMax = originalRect.anchorMax;
        }

        newTransform.position = original.position;
        newTransform.localRotation = original.localRotation;
        newTransform.localScale = original.localScale;
    }

    public void shareButton()
    {
        GlobalFunction.onePlayerShareScore();
    }

    /// <summary>
    /// Tells the server the player is leaving before loading mode selection.
    /// </summary>
    public void backButton()
    {
        OnlineSurvivalCommunicate.instance.playerExit();
        OnlineSceneManager.loadSelectMode();
    }
}
