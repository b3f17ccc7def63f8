/*
 * Runs one play session: it spawns the player's stickman, turns kills into score and raises enemy
 * difficulty as kills or the selected level grow. It ends the session through up to two save-me
 * offers and then a game-over menu. The static playing flag gates scoring: death and gameOver
 * clear it, and generatePlayer sets it again on a revive. Difficulty lives in static
 * AutomaticStickmanController fields and in the scene's spawners, so Awake resets those statics on
 * each load. In level mode Update ends the run as a win.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class PlayingSceneController : MonoBehaviour
{
	/// <summary>
	/// Assigned only in generatePlayer's onInitialized callback, so it points at the previous
	/// stickman until the new one initializes.
	/// </summary>
	[System.NonSerialized]
	public StickmanArcherCharacter player;
    /// <summary>
    /// score adds 2 for a kill whose last hit was a headshot and 1 otherwise. atomscore counts
    /// kills one each and drives the difficulty steps. bestscore is the saved best, read once in
    /// Awake.
    /// </summary>
    int score, atomscore, bestscore;
    /// <summary>
    /// Save-me menus already offered: 0 opens the first, 1 the second, and anything higher ends the
    /// game.
    /// </summary>
    int SaveMeCount;
    /// <summary>
    /// Static, so it survives scene reloads. generatePlayer and Start set it, onPlayerDie and
    /// gameOver clear it, and addScore ignores kills while it is false.
    /// </summary>
    public static bool playing = false;
    [System.NonSerialized]
    public int collectedCoin;
    public static PlayingSceneController instance;
    private ScoreBarInterface scoreBar;
	/// <summary>
	/// Activated at 7 kills in endless mode or from level 7 on; Start's timers toggle its
	/// Animator's Rotate bool.
	/// </summary>
	public Transform barrierPanel;

	[System.NonSerialized]
	public Transform playingStickman;
	public Transform playerPrefab;

    public ItemSpawnController videoRewardSpawner;

    private int[] _rewardScorePoints;

    [System.NonSerialized]
    public bool playerAlive;

	private void Awake()
	{	
		// The time scale and these enemy settings are global or static and keep a previous run's
		// values across a reload; resetting them gives each session the same start.
		Time.timeScale = 1;
        instance = this;
        bestscore = GamePref.getScore();
		AutomaticStickmanController.perfectShotCountMin = 3;
		AutomaticStickmanController.perfectShotCountMax = 6;
		AutomaticStickmanController.shootDelay = 4.5f;
        BackgroundAudioController.i.EnableSound(false);
        ShopArmorList.UpdateWeaponTrial();
	}

	void Update ()
	{
		// Once LvLManager.EnermyNumber equals SelectGoal, WinComplete is set before gameOver so
		// later frames return early and the win is reported once.
		if(!LvLSelectManager.IsLvLMode())
		{
            return;
		}
		if(LvLManager.WinComplete)
		{
            return;
		}
		if(LvLSelectManager.SelectGoal == LvLManager.EnermyNumber)
		{
			LvLManager.WinComplete = true;
			gameOver(0,true);
		}
	}
	void generatePlayer()
	{
        playerAlive = true;
		playing = true;
		// playing and playerAlive are set before this check, so a revive while the archer still
		// lives only resumes play.
		if(player != null && player.archer != null && player.archer.alive)
		{
			return;
		}
		// The copy takes the prefab's sibling index, keeping its place in the UI draw order.
		Transform playerIns = Instantiate<Transform>(playerPrefab,playerPrefab.parent,false);
		playerIns.SetSiblingIndex(playerPrefab.GetSiblingIndex());
        StickmanUpdater updater = playerIns.GetComponentInChildren<StickmanUpdater>(true);
        updater.stickmanName = WeaponPref.getCurrentActiveWeapon().resourceName;
        playerIns.GetComponentInChildren<DragConsoleController>(true).onDie.AddListener(onPlayerDie);
        // When the new stickman initializes, the old player's root two parents up and any dead
        // StickmanA-layer archer are destroyed. The new stickman then becomes player.
        updater.onInitialized.AddListener(delegate (StickmanUpdater stickmanUpdater) {
            if (player != null)
            {
                Destroy(player.transform.parent.parent.gameObject);
                foreach(StickmanArcherController controller in FindObjectsOfType<StickmanArcherController>())
                {
                    if(!controller.alive && controller.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
                    {
                        Destroy(controller.gameObject);
                    }
                }
            }
            player = updater.stickman;
            player.IsMine = true;
            // Spawns after the first are revives and get a shield plus the Respawn clip, deferred
            // through UniGOFunc.JumpFrame.
            if (!firstPlayer)
            {
                StartCoroutine(UniGOFunc.JumpFrame(() =>
                {
                    updater.stickman.addShield(true, true, 5);
                    ShieldController shield = updater.stickman.GetComponentInChildren<ShieldController>();
                    if (shield != null)
                    {
                        AudioSource audioSource = shield.GetComponent<AudioSource>();
                        if(audioSource != null)
                        {
                            audioSource.clip = Resources.Load<AudioClip>("Respawn");
                            audioSource.Play();
                        }
                    }
                }, 2));
            }
            // Cleared inside the callback, so it flips only once the first stickman has
            // initialized.
            firstPlayer = false;
        });
        playerIns.gameObject.SetActive(true);
		playingStickman = playerIns;
    }
    bool firstPlayer = true;
    
    /// <summary>
    /// Applies the shield four times, 0.1 s and an end of frame apart. Each time it destroys the
    /// shield's AudioSource so these applications stay silent.
    /// </summary>
    IEnumerator addShield(StickmanArcherCharacter archer)
    {
        archer.addShield(true, true, 5);
        ShieldController shield = archer.GetComponentInChildren<ShieldController>();
        if(shield != null)
        {
            Destroy(shield.GetComponent<AudioSource>());
        }
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5);
        shield = archer.GetComponentInChildren<ShieldController>();
        if (shield != null)
        {
            Destroy(shield.GetComponent<AudioSource>());
        }
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5);
        shield = archer.GetComponentInChildren<ShieldController>();
        if (shield != null)
        {
            Destroy(shield.GetComponent<AudioSource>());
        }
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5);
        shield = archer.GetComponentInChildren<ShieldController>();
        if (shield != null)
        {
            Destroy(shield.GetComponent<AudioSource>());
        }
    }
    // Use this for initialization
    void Start ()
    {
        scoreBar = FindObjectOfType<ScoreBarController>();
        scoreBar.initValue(score);
        playing = true;
		// barrier rotate setting
        InvokeRepeating("rotateBarrier", 60f, 120f);
		// Together these timers rotate the barrier at 60 s and stop it at 120 s, repeating every
		// 120 s.
		InvokeRepeating("unRotateBarrier", 120f, 120f);
        StartCoroutine(UniGOFunc.endFrameCoroutine(() =>
        {
            generatePlayer();
        }));
    }
	
    public void addScore(StickmanArcherCharacter archer)
    {
        if (!playing)
            return;
        atomscore++;
        score += archer.lastHitHeadshot ? 2 : 1;
        scoreBar.addScore(archer.lastHitHeadshot ? 2 : 1, new Vector2(0, 0));
        // Endless mode matches exact kill counts, so each step fires on one kill only. Enemies
        // start moving at 4, the barrier appears at 7, the player's archer moves at 12 and a
        // second enemy joins at 20.
        if (!LvLSelectManager.IsLvLMode())
        {
            if (atomscore == 4)
            {
                foreach (var e in FindObjectsOfType<AutomaticSpawnController>())
                {
                    e.isStickmanMove = true;
                }
            }
            if (atomscore == 7)
            {
				barrierPanel.gameObject.SetActive(true);
            }
            if (atomscore == 12)
            {
                // The prefab gets a mover too, so stickmen later cloned from it on a revive start
                // out moving.
                moveStickarcher(player.GetComponentInParent<StickmanUpdater>());
                moveStickarcher(playerPrefab.GetComponentInChildren<StickmanUpdater>(true));
            }
			// The perfect-shot range narrows to 2..4 at 4 kills, 1..3 at 10, 1..2 at 15 and 1..1
			// at 20. shootDelay drops to 3.5 at 10 kills and to 3 at 30.
			if(atomscore == 4)
			{
				AutomaticStickmanController.perfectShotCountMin = 2;
				AutomaticStickmanController.perfectShotCountMax = 4;
			}
			if(atomscore == 10)
			{
				AutomaticStickmanController.perfectShotCountMin = 1;
				AutomaticStickmanController.perfectShotCountMax = 3;
			}
			if(atomscore == 15)
			{
				AutomaticStickmanController.perfectShotCountMin = 1;
				AutomaticStickmanController.perfectShotCountMax = 2;
			}
			if(atomscore == 20)
			{
				AutomaticStickmanController.perfectShotCountMin = 1;
				AutomaticStickmanController.perfectShotCountMax = 1;
			}
			if(atomscore == 10)
			{
				AutomaticStickmanController.shootDelay = 3.5f;
			}
			if(atomscore == 30)
			{
				AutomaticStickmanController.shootDelay = 3f;
			}
            // From 50 kills every kill calls stickmanSuperHealth(1.5), and the 60th kill calls it
            // once more.
            if(atomscore >= 50)
            {
                stickmanSuperHealth(1.5f);
            }
            if (atomscore == 60)
            {
                stickmanSuperHealth(1.5f);
            }
            if (atomscore == 20)
            {
                twoStickman();
            }
            // At a reward kill count, a video-reward item spawns only when at least two of the
            // four item stocks are below 5.
            if (hasReward(atomscore))
            {
                int itemCount = (new int[] {
                    ItemPref.getHealthItem(),
                    ItemPref.getShieldItem(),
                    ItemPref.getSuperDamageItem(),
                    ItemPref.getFreezeItem()
                }.Where((number) => number < 5)).Count();
                if (itemCount >= 2)
                {
                    videoRewardSpawner.genNewItem();
                }
            }
        }
        else
        {

            // Level mode tests with >=, so every kill reapplies all steps up to the selected level
            // and later assignments win. At level 100, shootDelay ends at 1.5 and
            // stickmanSuperHealth is called with 2, 3 and 4. moveStickarcher and twoStickman guard
            // against repeats.
            if (LvLSelectManager.SelectLvL >= 4)
            {
                foreach (var e in FindObjectsOfType<AutomaticSpawnController>())
                {
                    e.isStickmanMove = true;
                }
            }
            if (LvLSelectManager.SelectLvL >= 7)
            {
                barrierPanel.gameObject.SetActive(true);
            }
            if (LvLSelectManager.SelectLvL >= 12)
            {
                moveStickarcher(player.GetComponentInParent<StickmanUpdater>());
                moveStickarcher(playerPrefab.GetComponentInChildren<StickmanUpdater>(true));
            }
            if (LvLSelectManager.SelectLvL >= 4)
            {
                AutomaticStickmanController.perfectShotCountMin = 2;
                AutomaticStickmanController.perfectShotCountMax = 4;
            }
            if (LvLSelectManager.SelectLvL >= 10)
            {
                AutomaticStickmanController.perfectShotCountMin = 1;
                AutomaticStickmanController.perfectShotCountMax = 3;
            }
            if (LvLSelectManager.SelectLvL >= 15)
            {
                AutomaticStickmanController.perfectShotCountMin = 1;
                AutomaticStickmanController.perfectShotCountMax = 2;
            }
            if (LvLSelectManager.SelectLvL >= 20)
            {
                AutomaticStickmanController.perfectShotCountMin = 1;
                AutomaticStickmanController.perfectShotCountMax = 1;
            }
            if (LvLSelectManager.SelectLvL >= 10)
            {
                AutomaticStickmanController.shootDelay = 3.5f;
            }
            if (LvLSelectManager.SelectLvL >= 30)
            {
                AutomaticStickmanController.shootDelay = 3f;
            }
            if(LvLSelectManager.SelectLvL >= 60)
            {
                AutomaticStickmanController.shootDelay = 2f;
            }
            if (LvLSelectManager.SelectLvL >= 100)
            {
                AutomaticStickmanController.shootDelay = 1.5f;
            }
            if (LvLSelectManager.SelectLvL >= 200)
            {
                AutomaticStickmanController.shootDelay = 0.8f;
            }
            if (LvLSelectManager.SelectLvL >= 50)
            {
                stickmanSuperHealth(2f);
            }
            if (LvLSelectManager.SelectLvL >= 60)
            {
                stickmanSuperHealth(3f);
            }
            if(LvLSelectManager.SelectLvL >= 100)
            {
                stickmanSuperHealth(4f);
            }
            if(LvLSelectManager.SelectLvL >= 200)
            {
                stickmanSuperHealth(6f);
            }
            if (LvLSelectManager.SelectLvL >= 20)
            {
                twoStickman();
            }
        }
    }

    /// <summary>
    /// Built once with 51 entries. [0] is -1 so no kill count matches it, and [1] is drawn from
    /// 11..29. Each later [i] is drawn from max([1] + 15, (i - 1) * 30) up to i * 30 exclusive.
    /// With [1] = 20, [2] falls in 35..59 and [3] in 60..89.
    /// </summary>
    int[] rewardScorePoints
    {
        get
        {
            if (_rewardScorePoints == null)
            {
                _rewardScorePoints = new int[51];
                _rewardScorePoints[0] = -1;
                _rewardScorePoints[1] = UnityEngine.Random.Range(11,30);
                for(int i = 2; i < _rewardScorePoints.Length; i++)
                {
                    _rewardScorePoints[i] = UnityEngine.Random.Range(Mathf.Max(_rewardScorePoints[1] + 15, (i - 1) * 30), i * 30);
                }
            }
            return _rewardScorePoints;
        }
    }

    public bool hasReward(int score)
    {
        return rewardScorePoints.Contains(score);
    }



    public int getCurrentPlayingScore()
    {
        return score;
    }

    void moveStickarcher(StickmanUpdater player)
    {
		// A level run calls this on every kill: an archer already moving keeps its one MovableObject.
		if (player.GetComponent<MovableObject>() != null)
			return;
		MovableObject mover = player.gameObject.AddComponent<MovableObject> ();
		mover.speed = 120;
		mover.loopType = iTween.LoopType.pingPong;
        // The mover's target is the StickmanMovePoint beside the archer, shifted to the archer's x
        // while keeping its own y and z.
        Transform points = player.transform.parent.Find("StickmanMovePoint");
        points.position = new Vector3(player.transform.position.x, points.position.y, points.position.z);
        mover.points = points;
    }
	
	public void onPlayerDie()
	{
		playerAlive = false;

		if (!playing) {
			return;
		}
        // During the guide a death only respawns the player after 2.5 s, with no save-me menu or
        // game over, and playing stays true.
        if (GamePlayGuideController.inGuide)
        {
            StartCoroutine(delayCoroutine(() =>
            {
                generatePlayer();
            }, 2.5f));
            return;
        }
		// Counts a high-score achievement step at death, before gameOver saves the new best.
		if (score > bestscore) {
            ArchievementList.instance.addHighScoreArchievement(1);
		}
		// The first death opens saveMeMenu and the second saveMeMenu2; any later death shows game
		// over after 1.5 s.
		if(SaveMeCount == 0)
		{
        	StartCoroutine (showSaveMeMenu(1.5f));
			SaveMeCount ++;
		}
		else if(SaveMeCount == 1)
		{
			StartCoroutine (showSaveMeMenu2(1.5f));
			SaveMeCount++;
		}
		else
		{
			gameOver(1.5f);
		}
		// Cleared after the menus are scheduled, so kills during the 1.5 s wait no longer score.
		playing = false;
	}

	IEnumerator delayCoroutine(Action action, float delay)
	{
		yield return new WaitForSeconds (delay);
		action.Invoke();
    }

	public SaveMeMenuController saveMeMenu;
	bool startSaveMeMenu = false;
	IEnumerator showSaveMeMenu(float time)
	{
        yield return new WaitForSeconds (time);
        // Lets onClose tell a close after a completed purchase, which has already revived the
        // player, from a plain close, which ends the game.
        startSaveMeMenu = true;
        saveMeMenu.gameObject.SetActive(true);
		saveMeMenu.startUI ();
		// Fresh UnityEvents drop listeners from an earlier showing so they do not fire again.
		saveMeMenu.onBuyComplete = new UnityEvent ();
		saveMeMenu.onClose = new UnityEvent ();
		saveMeMenu.onBuyComplete.AddListener (() => {
            startSaveMeMenu = false;
			generatePlayer ();
		});
		saveMeMenu.onClose.AddListener(() => {
            if (startSaveMeMenu)
            {
                gameOver(0);
            }
		});
    }
	public SaveMeMenuController2 saveMeMenu2;
	/// <summary>
	/// Same flow as showSaveMeMenu for the second offer, sharing startSaveMeMenu.
	/// </summary>
	IEnumerator showSaveMeMenu2(float time)
	{
		yield return new WaitForSeconds (time);
        startSaveMeMenu = true;
		saveMeMenu2.gameObject.SetActive (true);
		saveMeMenu2.startUI ();
		saveMeMenu2.onBuyComplete = new UnityEvent ();
		saveMeMenu2.onClose = new UnityEvent ();
		saveMeMenu2.onBuyComplete.AddListener (delegate {
            startSaveMeMenu = false;
			generatePlayer ();
		});
		saveMeMenu2.onClose.AddListener(() => {
            if (startSaveMeMenu)
            {
                gameOver(0);
            }
        });
    }

	public void rotateBarrier()
	{
		barrierPanel.GetComponent<Animator>().SetBool("Rotate",true);
	}
	
	public void unRotateBarrier()
	{
		barrierPanel.GetComponent<Animator>().SetBool("Rotate",false);
	}
	
	public void toStartMenu()
	{
        SDKManager.GetInstance().AdShowRequest_Unity(4, 1, "");
        SceneManager.startMenu ();
	}

    /// <summary>
    /// Set on the first twoStickman call even when TwoAutomaticStickman is missing, so the split is
    /// tried once per scene.
    /// </summary>
    bool usedTwoStickman;
	
	public void resetGame()
	{
        SDKManager.GetInstance().AdShowRequest_Unity(4, 1, "");
        SceneManager.resetCurrentScene ();
	}
	
	public void nextGame()
	{
		// SelectLvL is static, so addScore reads the incremented level after the reload.
		LvLSelectManager.SelectLvL ++;
        SDKManager.GetInstance().AdShowRequest_Unity(4, 1, "");
        SceneManager.resetCurrentScene ();
	}

	public GameOverMenuController gameOverMenu;

	/// <summary>
	/// Level mode records Win for the menu. A new best is saved and reported before the menu shows,
	/// at once for delay 0 or after a coroutine wait.
	/// </summary>
	void gameOver(float delay = 0,bool Win = false)
    {
		if(LvLSelectManager.IsLvLMode())
		{
			LvLManager.Win = Win;
		}
        playing = false;
        // bestscore itself stays unchanged, so the menu receives the previous best next to score.
        if(bestscore < score)
        {
            GamePref.updateScore(score);
            GlobalFunction.NewHighScore(score);
        }
        if (delay == 0)
        {
            showGameOverMenu();

        }
        else
        {
            StartCoroutine(showGameOverMenu(delay));
        }
	}

	IEnumerator showGameOverMenu(float delay)
	{
		yield return new WaitForSeconds (delay);
        showGameOverMenu();
	}

	void showGameOverMenu()
	{
		// Endless mode shows score, previous best and coins; level mode shows
		// LvLManager.EnermyNumber, HeadShoot and CoinReward.
		if(!LvLSelectManager.IsLvLMode())
		{
			gameOverMenu.setValue (score, bestscore, collectedCoin);
		}
		else
		{
			gameOverMenu.setValueLvL (LvLManager.EnermyNumber , LvLManager.HeadShoot ,LvLManager.CoinReward);
		}
        gameOverMenu.gameObject.SetActive (true);
	}

    /// <summary>
    /// Looks only at direct children, or paths, below each Canvas and returns the first match, or
    /// null.
    /// </summary>
    public Transform find(string name)
    {
        foreach (Canvas canvas in FindObjectsOfType<Canvas>())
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
    /// Stops after the first spawner whose superHealth returns true; later spawners are not called.
    /// </summary>
    void stickmanSuperHealth(float mul = 1.5f)
    {
        foreach(AutomaticSpawnController spawner in FindObjectsOfType<AutomaticSpawnController>())
        {
            if(spawner.superHealth(mul))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Splits the one enemy spawner into two under TwoAutomaticStickman, whose first two children
    /// give the layouts. A rebuilt copy is moved there and duplicated, and each copy takes one
    /// child's layout. Then those children and the old spawner are destroyed.
    /// </summary>
    void twoStickman()
    {
        if (usedTwoStickman)
            return;
        usedTwoStickman = true;
        GameObject twoStickmanObject = GameObject.Find("TwoAutomaticStickman");
        if(twoStickmanObject == null)
        {
            return;
        }
        Transform twoStickman = twoStickmanObject.transform;
        AutomaticSpawnController spawner1 = FindObjectOfType<AutomaticSpawnController>();
        AutomaticSpawnController spawner2 = cloneSpawner(spawner1);
        spawner2.transform.SetParent(twoStickman);
        AutomaticSpawnController spawner3 = Instantiate<Transform>(spawner2.transform, spawner2.transform.parent, false).GetComponent<AutomaticSpawnController>();
        // SetParent and Instantiate append as last children, so indices 0 and 1 still name the
        // earlier children. Copy 3 takes child 0's layout and copy 2 takes child 1's.
        RectTransform spawner3RT = twoStickman.GetChild(0).GetComponent<RectTransform>(); 
        RectTransform spawner4RT = twoStickman.GetChild(1).GetComponent<RectTransform>();
        updateSameSize(spawner4RT, spawner2.transform);
        updateSameSize(spawner3RT, spawner3.transform);
        twoStickman.name += "[Updated]";
        // The old component goes at the end of this frame, while its object and children stay for
        // 10 s.
        Destroy(spawner1.gameObject,10);
        Destroy(spawner1);
        Destroy(spawner3RT.gameObject);
        Destroy(spawner4RT.gameObject);
    }

    /// <summary>
    /// Anchors and offsets are copied only when the source has a RectTransform; position is copied
    /// in world space, rotation and scale locally.
    /// </summary>
    static void updateSameSize(Transform original, Transform newTransform)
    {
        var originalRT = original.GetComponent<RectTransform>();
        var newTransformRT = newTransform.GetComponent<RectTransform>();
        if(originalRT != null)
        {
            newTransformRT.offsetMax = originalRT.offsetMax;
            newTransformRT.offsetMin = originalRT.offsetMin;
            newTransformRT.anchorMin = originalRT.anchorMin;
            newTransformRT.anchorMax = originalRT.anchorMax;
        }
        newTransform.position = original.position;
        newTransform.localRotation = original.localRotation;
        newTransform.localScale = original.localScale;
    }

    /// <summary>
    /// Needs at least two children on the spawner. Their copies are renamed to drop the "(Clone)"
    /// suffix Instantiate adds.
    /// </summary>
    AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
    {
        var go = new GameObject();
        go.name = spawner.name;
        go.AddComponent<RectTransform>();
        var child1 = Instantiate<Transform>(spawner.transform.GetChild(0), go.transform, false);
        var child2 = Instantiate<Transform>(spawner.transform.GetChild(1), go.transform, false);
        child1.name = spawner.transform.GetChild(0).name;
        child2.name = spawner.transform.GetChild(1).name;
        return UniGOFunc.CopyComponent(spawner, go);
    }

    public void shareButton()
    {
        GlobalFunction.onePlayerShareScore();
    }
}
