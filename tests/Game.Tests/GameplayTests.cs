/*
 * Drives whole game flows (endless and level play, death and revive, items, tutorial, character
 * select) with no scene files: static builders assemble the objects the prefabs and scenes would
 * hold, and the tests step the host clock and assert on the live objects. The constructor puts the
 * game's statics back to launch values, since they outlive a test. Playing fills the psc and
 * canvas fields, which Shoot, Kill, Menu and the item and tutorial tests read, so it must run
 * first. Arrow hits are sent by reflection with a built Collision2D, so each lands on a chosen
 * collider at a chosen moment.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : GameTest
{
    // ---- the objects the prefabs and scene files hold, built with the game's classes ----

    /// <summary>
    /// The fighter prefab: a health bar, and the archer body with its head, torso, hand and bow,
    /// whose arrows do 40 damage.
    /// </summary>
    static StickmanArcherCharacter Fighter(string name)
    {
        // The object is built under the given name, the name the game loads it by; Playing makes
        // one per weapon's resourceName.
        var fighter = Prefab(name, typeof(StickmanArcherCharacter)).GetComponent<StickmanArcherCharacter>();
        ((RectTransform)fighter.transform).sizeDelta = new Vector2(100, 200);
        // The tests expect one headshot to kill a 100-health archer and to take 120 of 150.
        fighter.x2DamageName = new[] { "Head" };
        fighter.dieforCoin = true;
        fighter.destroyDelay = 3;
        var health = Make<HealthController>("Health", fighter.transform);
        health.bar = Make<Image>("Bar", health.transform);
        var body = Make<RectTransform>("Body", fighter.transform);
        body.sizeDelta = new Vector2(100, 200);
        body.gameObject.AddComponent<Animator>();
        body.gameObject.AddComponent<StickmanStartGenerator>();
        var archer = body.gameObject.AddComponent<StickmanArcherController>();
        Make<BoxCollider2D>("Head", body);
        Make<BoxCollider2D>("Torso", body);
        // The bow sits at the end of the Hand_HHHAND/Bow path under the body; its arrows come from
        // arrowPrefab.
        archer.weapon = At<WeaponGenerator>(body, "Hand_HHHAND/Bow");
        // Each shot spawns this arrow, with a body for the flight, a collider for the hit and
        // ArrowController to apply it.
        archer.weapon.arrowPrefab = (RectTransform)Prefab("Arrow", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ArrowController)).transform;
        return fighter;
    }

    /// <summary>An archer's place: the StickmanUpdater on a side's layer, and its patrol points.</summary>
    static StickmanUpdater Place(string name, Transform parent, string layer)
    {
        var place = Make<RectTransform>(name, parent, false);
        place.sizeDelta = new Vector2(100, 200);
        var updater = place.gameObject.AddComponent<StickmanUpdater>();
        // The layer marks the side: StickmanA is the player's, StickmanB the enemies', and Enemy
        // tells them apart by it.
        updater.gameObject.layer = LayerMask.NameToLayer(layer);
        // The patrol points sit under the place's parent by these names; B is 200 units above A.
        At<Transform>(parent, "StickmanMovePoint/A");
        At<Transform>(parent, "StickmanMovePoint/B").localPosition = new Vector3(0, 200);
        return updater;
    }

    /// <summary>A spawner of archers, its first child the template; forGuide ones stand still.</summary>
    static AutomaticSpawnController Spawner(Transform parent, bool forGuide)
    {
        var go = Make<RectTransform>(forGuide ? "Target" : "Spawner", parent, false);
        go.sizeDelta = new Vector2(300, 400);
        go.localPosition = new Vector3(400, 0);
        var template = Place("Enemy", go, "StickmanB");
        // Mirrored in x so the enemy faces left, toward the player; its arrows fly with negative x
        // velocity.
        template.transform.localScale = new Vector3(-1, 1, 1);
        // Guide targets get no AutomaticStickmanController, so nothing drives them; the tutorial
        // test checks that its target has none.
        if (!forGuide) template.gameObject.AddComponent<AutomaticStickmanController>().stickmanUpdater = template;
        var spawner = go.gameObject.AddComponent<AutomaticSpawnController>();
        spawner.forGuide = forGuide;
        return spawner;
    }

    /// <summary>
    /// Set by Playing and read by Shoot, Kill, Menu and the tests, so each test calls Playing (or
    /// Tutorial) first.
    /// </summary>
    PlayingSceneController psc;
    Transform canvas;

    /// <summary>The game's statics start as at launch.</summary>
    public GameplayTests()
    {
        // Launch values: endless mode, one player, no weapon trial, no guide running.
        LvLSelectManager.isLvL = 0;
        SelectCharacterController.SinglePlayer = true;
        ShopArmorList.setWeaponTrial(-1);
        GamePlayGuideController.inGuide = false;
        ServerLink();
    }

    /// <summary>
    /// The playing scene (or the level scene) as its scene file holds it: score, coins, the player
    /// prefab with its drag pad, an enemy spawner scoring its kills, the places of the two spawners
    /// that replace it at 20 kills, barrier, menus, item panel and the ad objects.
    /// </summary>
    PlayingSceneController Playing(string scene = "PlayingScene")
    {
        // The build list lets loads by scene name resolve, including the two-player scene the
        // character-select test reaches.
        Host.SetBuildScenes("StartMenu", "SelectCharacter", "PlayingScene", "LvLScence", SelectCharacterController.TwoPlayerScene);
        Host.StartScene(scene);
        // One fighter per weapon, under the name the game loads for that weapon.
        foreach (var weapon in WeaponPref.weapons) Fighter(weapon.resourceName);
        Make<Text>("number", Prefab("CoinTake", typeof(CoinTakeController)).transform);
        Prefab("freeze", typeof(FreezeElement));
        Prefab("shield", typeof(ShieldController), typeof(AudioSource), typeof(CircleCollider2D));
        Make<ParticleSystem>("BloodParticleSystem", Prefab("Blood", typeof(BloodController)).transform);
        // Each shop package gets a script asset with no weapons, so loading it by its script_ name
        // finds one.
        foreach (var package in ShopItemPackagesPref.packages)
        {
            var script = ScriptableObject.CreateInstance<WeaponsPackage>();
            script.weapons = new string[0];
            Host.RegisterAsset("script_" + package.resourceName, script);
        }
        Music();

        // The canvas is built inactive and turned on at the end, so the controllers wake up only
        // once every reference under it is set.
        canvas = Make<Canvas>("Canvas", null, false).transform;
        ((RectTransform)canvas).sizeDelta = new Vector2(1280, 720);
        At<Image>(canvas, "Coins/Icon");
        At<Text>(canvas, "Coins/Number");
        At<CoinController>(canvas, "Coins");
        Make<ScoreBarController>("Score", canvas).text = Make<Text>("Text", canvas);
        Make<AdsManager>("Ads", canvas);
        var sdk = new GameObject("SDK");
        sdk.AddComponent<SDKManager>();
        sdk.AddComponent<ShowAds>();

        psc = Make<PlayingSceneController>("Playing", canvas);
        var player = Make<Transform>("Player", canvas, false);
        player.localPosition = new Vector3(-400, 0);
        var updater = Place("Stickman", player, "StickmanA");
        updater.gameObject.SetActive(true);
        Make<DragConsoleController>("Console", player).stickmanUpdater = updater;
        // The whole Player object is what psc copies for the player at the start and on each
        // revive.
        psc.playerPrefab = player;
        var spawner = Spawner(canvas, false);
        // Each enemy death raises dieEvent, which calls addScore; a persistent listener behaves as
        // one saved in the scene file would.
        Host.AddPersistentListener(spawner.dieEvent, psc.addScore);
        spawner.gameObject.SetActive(true);
        // Empty anchors for the two spawners that replace the first one after 20 kills.
        At<Transform>(canvas, "TwoAutomaticStickman/Left");
        At<Transform>(canvas, "TwoAutomaticStickman/Right");
        psc.barrierPanel = Make<Animator>("Barrier", canvas, false).transform;
        psc.videoRewardSpawner = Make<ItemSpawnController>("VideoSpawner", canvas);
        ((RectTransform)psc.videoRewardSpawner.transform).sizeDelta = new Vector2(200, 200);
        psc.videoRewardSpawner.itemPrefab = Prefab("VideoItem", typeof(BoxCollider2D)).transform;
        psc.saveMeMenu = Menu<SaveMeMenuController>("SaveMe");
        psc.saveMeMenu2 = Menu<SaveMeMenuController2>("SaveMe2");
        // Clicking this FreeAlive button is how the death test takes the first revive.
        Make<Button>("Revive", psc.saveMeMenu.transform).gameObject.AddComponent<btnClick>().m_type = ClickType.FreeAlive;
        psc.gameOverMenu = Menu<GameOverMenuController>("GameOver");
        foreach (var path in new[] { "Param/Score/Text", "Param/Score/Value", "Param/Best/Text", "Param/Best/Value", "Param/Coin/Value" })
            At<Text>(psc.gameOverMenu.transform, path);
        At<Transform>(psc.gameOverMenu.transform, "Firework").gameObject.SetActive(false);
        At<Transform>(psc.gameOverMenu.transform, "Buttons/Next");
        psc.gameOverMenu.TitleTransform = (RectTransform)At<Text>(psc.gameOverMenu.transform, "Title").transform;
        psc.gameOverMenu.X2Tranform = At<RectTransform>(psc.gameOverMenu.transform, "X2");
        Filled<ItemPanelController>("Items", canvas);
        // Only the level scene has a LvLManager, which tracks the goal and the headshots.
        if (scene == "LvLScence")
        {
            var level = Make<LvLManager>("Level", canvas);
            level.ScoreTxt = Make<Transform>("Score", level.transform).gameObject;
            Fill(level);
        }
        canvas.gameObject.SetActive(true);
        return psc;
    }

    T Menu<T>(string name) where T : Component
    {
        // Menus start hidden under the canvas; the game shows them when they are needed.
        var controller = Make<T>(name, canvas, false);
        Fill(controller);
        return controller;
    }

    static StickmanArcherCharacter Enemy()
    {
        // The first living archer on the enemy layer; null while a dead one is waiting to be
        // replaced.
        return Object.FindObjectsOfType<StickmanArcherCharacter>().FirstOrDefault(f => f.gameObject.layer == LayerMask.NameToLayer("StickmanB") && f.archer.alive);
    }

    static string Score()
    {
        return Object.FindObjectOfType<ScoreBarController>().text.text;
    }

    /// <summary>
    /// Calls a message method, public or not, by reflection, as the engine would deliver it.
    /// </summary>
    static void Send(Component target, string message, object argument)
    {
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, new[] { argument });
    }

    /// <summary>The player drags back on the pad and lets go.</summary>
    void Shoot()
    {
        // A drag from (0, 0) to (-150, -60), then release: the pull that shoots the player's arrow
        // at the enemy to the right.
        var pad = psc.playingStickman.GetComponentInChildren<DragConsoleController>();
        pad.OnBeginDrag(new PointerEventData { position = Vector2.zero });
        pad.OnDrag(new PointerEventData { position = new Vector2(-150, -60) });
        pad.OnEndDrag(new PointerEventData());
    }

    /// <summary>The newest arrow of the archer, waiting for the archer to shoot one.</summary>
    static ArrowController Arrow(StickmanArcherController shooter)
    {
        // Steps half a second at a time, at most 40 times (20 s), until the shooter has an arrow;
        // Last throws if none ever appears.
        for (int i = 0; i < 40 && !Object.FindObjectsOfType<ArrowController>().Any(a => a.shooter == shooter); i++) Host.StepSeconds(0.5f);
        return Object.FindObjectsOfType<ArrowController>().Last(a => a.shooter == shooter);
    }

    /// <summary>What the physics engine reports when the arrow reaches a collider.</summary>
    static void Hit(ArrowController arrow, Collider2D collider)
    {
        // The collision as the engine would report it: the collider hit, the arrow's own collider,
        // its current velocity and one contact at the target's position.
        Send(arrow, "OnCollisionEnter2D", new Collision2D
        {
            collider = collider,
            otherCollider = arrow.GetComponent<Collider2D>(),
            relativeVelocity = arrow.GetComponent<Rigidbody2D>().velocity,
            contacts = new[] { new ContactPoint2D { point = collider.transform.position } },
        });
    }

    static void Hit(StickmanArcherController shooter, StickmanArcherCharacter target, string part)
    {
        Hit(Arrow(shooter), target.archer.transform.Find(part).GetComponent<Collider2D>());
    }

    /// <summary>The player shoots the archer down with a headshot.</summary>
    void Kill(StickmanArcherCharacter target)
    {
        Shoot();
        Hit(psc.player.archer, target, "Head");
        // One step lets the game react to the death.
        Host.Step();
    }

    // ---- endless mode ----

    [Fact]
    public void EndlessModeSpawnsBothArchersAndAHeadshotKillScoresTwoAndPays()
    {
        Playing();
        // Two steps for the scene's start-up to spawn the player and the first enemy.
        Host.Step(2);
        var player = psc.player;
        var enemy = Enemy();
        Assert.True(player.IsMine && player.archer.alive);
        Assert.Equal(LayerMask.NameToLayer("StickmanA"), player.archer.gameObject.layer);
        Assert.NotNull(enemy);

        var enemyArrow = Arrow(enemy.archer);
        // Enemy arrows fly left, toward the player.
        Assert.True(enemyArrow.GetComponent<Rigidbody2D>().velocity.x < 0);
        long coins = GamePref.getCoin();
        Kill(enemy);
        Assert.False(enemy.archer.alive);
        // A headshot kill scores 2 and pays 15 coins, both into the saved total and into the
        // match's collectedCoin.
        Assert.Equal("2", Score());
        Assert.Equal(coins + 15, GamePref.getCoin());
        Assert.Equal(15, psc.collectedCoin);
        // A new enemy replaces the dead one within 2.1 s.
        Host.StepSeconds(2.1f);
        Assert.NotNull(Enemy());
        Assert.NotSame(enemy, Enemy());
    }

    [Fact]
    public void KillCountsRaiseTheDifficultyStepByStep()
    {
        Playing();
        Host.Step(2);
        // Each pass kills the current enemy and waits for its replacement, checking the difficulty
        // that kill count brings.
        for (int kill = 1; kill <= 20; kill++)
        {
            Kill(Enemy());
            Host.StepSeconds(2.1f);
            // After 3 kills the minimum perfect-shot count is 3; after 4 it drops to 2 and the
            // enemy stands on a mover.
            if (kill == 3) Assert.Equal(3, AutomaticStickmanController.perfectShotCountMin);
            if (kill == 4)
            {
                Assert.Equal(2, AutomaticStickmanController.perfectShotCountMin);
                Assert.NotNull(Enemy().GetComponentInParent<MovableObject>());
            }
            // The barrier shows from the seventh kill and stays up through the twentieth.
            Assert.Equal(kill >= 7, psc.barrierPanel.gameObject.activeSelf);
        }
        // By 20 kills the difficulty is at its floor: perfect-shot counts of 1 and one shot every
        // 3.5 s, and 20 headshots have scored 40.
        Assert.Equal(1, AutomaticStickmanController.perfectShotCountMin);
        Assert.Equal(1, AutomaticStickmanController.perfectShotCountMax);
        Assert.Equal(3.5f, AutomaticStickmanController.shootDelay);
        Assert.Equal("40", Score());

        // The single spawner has been replaced by two; killing one archer from each adds 2 + 2,
        // giving 44.
        var spawners = Object.FindObjectsOfType<AutomaticSpawnController>();
        Assert.Equal(2, spawners.Length);
        foreach (var spawner in spawners)
        {
            Kill(spawner.GetComponentsInChildren<StickmanArcherCharacter>().Single(f => f.archer.alive));
            Host.StepSeconds(2.1f);
        }
        Assert.Equal("44", Score());
    }

    [Fact]
    public void AnAimedShotFliesFastEnoughToFallThroughItsTarget()
    {
        Playing();
        Host.Step(2);
        var enemy = Enemy();
        Vector2 target = psc.player.archer.transform.position;
        // Speed 300 at 150 degrees toward the player's position; the arrow's velocity must keep
        // that angle.
        enemy.archer.shot(300, 150, target);
        var arrow = Arrow(enemy.archer);
        Vector2 from = arrow.transform.position, velocity = arrow.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(150, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, 2);
        // Time to cross the horizontal gap at constant x speed, then the height under gravity, y0
        // + vy·t + g·t²/2, must meet the target within half a unit.
        float time = (target.x - from.x) / velocity.x;
        Assert.InRange(from.y + velocity.y * time + Physics2D.gravity.y * time * time / 2 - target.y, -0.5f, 0.5f);
    }

    // ---- level mode ----

    static LvLSelectManager LevelSelect()
    {
        // Ten level buttons, each with Number as its first child and Lock as its second, the one
        // Locked reads; Locked finds the buttons by level number, the names the select gives them.
        var select = Make<LvLSelectManager>("Levels", null, false);
        Fill(select);
        for (int i = 0; i < 10; i++)
        {
            var button = Make<Button>("Level", select.Content);
            At<Text>(button.transform, "Number");
            At<Transform>(button.transform, "Lock");
        }
        select.gameObject.SetActive(true);
        return select;
    }

    static bool Locked(LvLSelectManager select, int level)
    {
        return select.Content.Find(level.ToString()).GetChild(1).gameObject.activeSelf;
    }

    [Fact]
    public void LevelModeWinsAtItsGoalAndOpensTheNextLevel()
    {
        LvLSelectManager.isLvL = 1;
        var select = LevelSelect();
        Host.Step();
        // On a fresh save level 1 is open and level 2 locked.
        Assert.False(Locked(select, 1));
        Assert.True(Locked(select, 2));
        select.OnButtonClick(select.Content.Find("1").gameObject);
        // Choosing level 1 sets its goal to five kills.
        Assert.Equal(5, LvLSelectManager.SelectGoal);

        Playing("LvLScence");
        var firework = psc.gameOverMenu.transform.Find("Firework");
        Make<ParticleSystem>("Burst", firework, false);
        firework.gameObject.AddComponent<RandomParticle>();
        Host.Step(2);
        long coins = GamePref.getCoin();
        for (int kill = 1; kill <= 5; kill++)
        {
            // The goal text shows kills so far over the goal.
            Assert.Equal(kill - 1 + " / 5", Object.FindObjectOfType<LvLManager>().GoalTxt.text);
            Kill(Enemy());
            Host.StepSeconds(2.1f);
        }
        var menu = psc.gameOverMenu.transform;
        Assert.True(menu.gameObject.activeSelf);
        // The title switches to the win text.
        Assert.Equal("\u80dc\u5229", psc.gameOverMenu.TitleTransform.GetComponent<Text>().text);
        Assert.Equal("5", menu.Find("Param/Score/Value").GetComponent<Text>().text);
        Assert.Equal("5", menu.Find("Param/Best/Value").GetComponent<Text>().text);
        // Five kills in level mode score 5, one each against 2 in endless, and pay 20 coins once
        // the level is won.
        Assert.Equal("20", menu.Find("Param/Coin/Value").GetComponent<Text>().text);
        Assert.Equal(coins + 20, GamePref.getCoin());
        Assert.True(menu.Find("Buttons/Next").gameObject.activeSelf);
        // CurrentLvL records 1 as won, which is what unlocks level 2 below.
        Assert.Equal(1, LvLSelectManager.CurrentLvL);
        // The win's fireworks burst once a second, each gone two seconds later.
        Host.StepSeconds(6);
        // The Burst template plus the two or three bursts still alive after six seconds, depending
        // on where the step boundary falls.
        Assert.InRange(firework.childCount, 3, 4);

        // nextGame moves SelectLvL on to 2 and reloads the level scene.
        psc.nextGame();
        Host.Step();
        Assert.Equal(2, LvLSelectManager.SelectLvL);
        Assert.Equal("LvLScence", SceneManager.GetActiveScene().name);
        select = LevelSelect();
        Host.Step();
        Assert.False(Locked(select, 2));
        Assert.True(Locked(select, 3));
    }

    [Fact]
    public void InLevelModeOnlyHeadshotsOnEnemiesCount()
    {
        LvLSelectManager.isLvL = 1;
        // Starts level 12 directly with a goal of 5, bypassing the select screen.
        LvLSelectManager.SelectLvL = 12;
        LvLSelectManager.SelectGoal = 5;
        Playing("LvLScence");
        Host.Step(2);
        Kill(Enemy());
        Host.StepSeconds(2.1f);
        Kill(Enemy());
        // Both kills were headshots on enemies, so HeadShoot counts 2.
        Assert.Equal(2, LvLManager.HeadShoot);
        // From level 12 the player patrols, and keeps one mover however many the kills.
        Assert.Single(psc.player.GetComponentInParent<StickmanUpdater>().GetComponents<MovableObject>());
        Host.StepSeconds(2.1f);
        // A headshot the enemy lands on the player kills them but leaves HeadShoot at 2.
        Hit(Enemy().archer, psc.player, "Head");
        Host.Step();
        Assert.False(psc.player.archer.alive);
        Assert.Equal(2, LvLManager.HeadShoot);
    }

    // ---- death, revive and game over ----

    /// <summary>The current archer's next arrow hits the player's head.</summary>
    void EnemyKillsPlayer()
    {
        Hit(Enemy().archer, psc.player, "Head");
        Host.Step();
    }

    [Fact]
    public void DeathsOfferTwoDifferentRevivesWithAShieldThenTheGameEnds()
    {
        Playing();
        Host.Step(2);
        var first = psc.player;
        EnemyKillsPlayer();
        Assert.False(first.archer.alive);
        // The first death's revive menu shows 1.5 s later with its countdown at 5.
        Host.StepSeconds(1.5f);
        Assert.True(psc.saveMeMenu.gameObject.activeSelf);
        Assert.Equal("5", psc.saveMeMenu.countdown.text);
        // Reviving destroys the dead player object and makes a new one, which carries a shield.
        psc.saveMeMenu.GetComponentInChildren<Button>().OnPointerClick(null);
        Host.Step(3);
        Assert.False(psc.saveMeMenu.gameObject.activeSelf);
        Assert.True(first == null);
        Assert.True(psc.player.archer.alive && psc.player.IsMine);
        var shield = psc.player.GetComponentInChildren<ShieldController>();
        Assert.NotNull(shield);
        // The revive shield is gone after about five seconds.
        Host.StepSeconds(5.1f);
        Assert.True(shield == null);

        // The second death skips the first menu and offers the second, whose revive is by video.
        EnemyKillsPlayer();
        Host.StepSeconds(1.5f);
        Assert.False(psc.saveMeMenu.gameObject.activeSelf);
        Assert.True(psc.saveMeMenu2.gameObject.activeSelf);
        ((SaveMeMenuController2)psc.saveMeMenu2).watchVideo();
        Host.Step(3);
        Assert.True(psc.player.archer.alive);
        Host.StepSeconds(5);

        // The third death offers no revive and goes straight to game over.
        EnemyKillsPlayer();
        Host.StepSeconds(1.5f);
        Assert.False(psc.saveMeMenu.gameObject.activeSelf || psc.saveMeMenu2.gameObject.activeSelf);
        Assert.True(psc.gameOverMenu.gameObject.activeSelf);
    }

    [Fact]
    public void GivingUpShowsScoreBestAndCoinsAndTheVideoDoublesTheCoins()
    {
        // An empty leaderboard and a saved best of 1, so this run's 2 must become the new best.
        Leaderboard.Reset();
        GamePref.updateScore(1);
        Playing();
        Host.Step(2);
        Kill(Enemy());
        Host.StepSeconds(2.1f);
        EnemyKillsPlayer();
        // The menu is left alone: once its 5 s countdown runs out the game is over.
        Host.StepSeconds(1.6f);
        long coins = GamePref.getCoin();
        Assert.Equal("5", psc.saveMeMenu.countdown.text);
        Host.StepSeconds(5);
        var menu = psc.gameOverMenu.transform;
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal("2", menu.Find("Param/Score/Value").GetComponent<Text>().text);
        Assert.Equal("2", menu.Find("Param/Best/Value").GetComponent<Text>().text);
        Assert.Equal(2, GamePref.getScore());
        Assert.Equal(2, Leaderboard.Score(GPGSIds.leaderboard_highscore));
        int collected = psc.collectedCoin;
        Assert.True(collected >= 15);
        // The coin line shows the collected coins plus a 100 bonus; only the 100 is paid now,
        // since collected coins were paid as they came.
        Assert.Equal((collected + 100).ToString(), menu.Find("Param/Coin/Value").GetComponent<Text>().text);
        Assert.Equal(coins + 100, GamePref.getCoin());
        Assert.True(menu.Find("Firework").gameObject.activeSelf);

        // Doubling pays the collected coins a second time and hides the X2 button.
        psc.gameOverMenu.DuplicateCoin();
        Assert.Equal((2 * collected + 100).ToString(), menu.Find("Param/Coin/Value").GetComponent<Text>().text);
        Assert.Equal(coins + 100 + collected, GamePref.getCoin());
        Assert.False(psc.gameOverMenu.X2Tranform.gameObject.activeSelf);
    }

    // ---- pause ----

    [Fact]
    public void PauseStopsTheArchersUntilResumed()
    {
        Playing();
        // Showing the pause menu sets the time scale to 0; hiding it sets it back to 1.
        var pause = Make<PauseMenuController>("Pause", canvas, false).gameObject;
        Host.Step(2);
        pause.SetActive(true);
        Assert.Equal(0f, Time.timeScale);
        Host.StepSeconds(10);
        // Ten paused seconds bring no arrow; four running ones are enough for the enemy to shoot.
        Assert.Empty(Object.FindObjectsOfType<ArrowController>());
        pause.SetActive(false);
        Assert.Equal(1f, Time.timeScale);
        Host.StepSeconds(4);
        Assert.NotEmpty(Object.FindObjectsOfType<ArrowController>());
    }

    // ---- items ----

    [Fact]
    public void ShotItemsGoToThePanelAndEachIsUsedOnThePlayer()
    {
        Playing();
        // Turns off forceUseItem on the loaded fighter prefab before the player spawns from it;
        // the test expects items hit to be stored in the panel.
        Resources.Load<StickmanArcherCharacter>("StickmanArcher1").forceUseItem = false;
        Host.Step(2);
        var items = Object.FindObjectOfType<ItemPanelController>();
        // A counter showing how many shield items are saved.
        var shields = Filled<ItemNumberCountController>("Shields", items.transform);
        shields.type = "shield";
        Shoot();
        var arrow = Arrow(psc.player.archer);
        foreach (var name in new[] { "Shield", "Health", "Freeze", "SuperArrow" })
        {
            var item = Make<BoxCollider2D>(name, canvas);
            item.isTrigger = true;
            // Each item is delivered as a trigger hit on the player's arrow, and its collider is
            // disabled at once.
            Send(arrow, "OnTriggerEnter2D", item);
            Assert.False(item.enabled);
        }
        // About half a second later the items are gone and each saved count is 1.
        Host.StepSeconds(0.6f);
        Assert.Null(canvas.Find("Shield"));
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { ItemPref.getShieldItem(), ItemPref.getHealthItem(), ItemPref.getFreezeItem(), ItemPref.getSuperDamageItem() });
        Assert.Equal("1", shields.text.text);

        // At full health useHealth keeps the item.
        items.useHealth();
        Assert.Equal(1, ItemPref.getHealthItem());
        // A torso hit takes 40, 100 to 60; the health item restores 100.
        Hit(Enemy().archer, psc.player, "Torso");
        Host.Step();
        Assert.Equal(60, psc.player.health.currentHealth);
        items.useHealth();
        Assert.Equal(100, psc.player.health.currentHealth);
        items.useShield();
        Assert.NotNull(psc.player.GetComponentInChildren<ShieldController>());
        items.useFreeze();
        Host.Step();
        Assert.True(Enemy().freeze);
        // The super arrow makes the next shot fire two arrows and is then used up.
        items.useSuperArrow();
        Assert.Equal(1, psc.player.archer.superArrow);
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { ItemPref.getShieldItem(), ItemPref.getHealthItem(), ItemPref.getFreezeItem(), ItemPref.getSuperDamageItem() });
        Assert.Equal("0", shields.text.text);

        int arrows = Object.FindObjectsOfType<ArrowController>().Length;
        Shoot();
        Assert.Equal(arrows + 2, Object.FindObjectsOfType<ArrowController>().Length);
        Assert.Equal(0, psc.player.archer.superArrow);
    }

    [Fact]
    public void AShotVideoItemGivesOneOfTheFourRewards()
    {
        Playing();
        Host.Step(2);
        Hit(Enemy().archer, psc.player, "Torso");
        // The player is wounded first, so a health reward shows as a return to 100.
        psc.videoRewardSpawner.genNewItem();
        var video = psc.videoRewardSpawner.transform.GetChild(0);
        Shoot();
        Send(Arrow(psc.player.archer), "OnTriggerEnter2D", video.GetComponent<Collider2D>());
        Host.Step(2);
        Assert.True(video == null);
        var rewards = new[]
        {
            psc.player.GetComponentInChildren<ShieldController>() != null,
            psc.player.health.currentHealth == 100,
            Enemy().freeze,
            psc.player.archer.superArrow == 1,
        };
        // Exactly one of shield, full health, frozen enemy or super arrow must have been given.
        Assert.Single(rewards, true);
    }

    [Fact]
    public void AShieldStopsArrowsUntilItExpires()
    {
        Playing();
        Host.Step(2);
        psc.player.addShield();
        Host.Step();
        var shield = psc.player.GetComponentInChildren<ShieldController>();
        // An enemy arrow on the shield collider does no damage, and a second shield is refused
        // while one is up.
        Hit(Arrow(Enemy().archer), shield.GetComponent<Collider2D>());
        Assert.Equal(100, psc.player.health.currentHealth);
        Assert.False(psc.player.addShield());
        Host.StepSeconds(5);
        Assert.True(shield == null);
    }

    [Fact]
    public void AFrozenArcherHoldsFireUntilTheIceMelts()
    {
        Playing();
        Host.Step(2);
        var enemy = Enemy();
        // Freezing disables the enemy's animator and holds its shots for about five seconds.
        psc.player.freezeEnemy();
        Host.Step();
        Assert.True(enemy.freeze);
        Assert.False(enemy.archer.anim.enabled);
        Host.StepSeconds(4.9f);
        Assert.Empty(Object.FindObjectsOfType<ArrowController>());
        Host.StepSeconds(0.2f);
        Assert.False(enemy.freeze);
        Assert.NotNull(Arrow(enemy.archer));
    }

    [Fact]
    public void AnArcherShootsAgainOnlyOnceLoaded()
    {
        Playing();
        Host.Step(2);
        // The second shot, fired at once, is ignored while the bow reloads; after 0.3 s a third
        // one fires.
        Shoot();
        Shoot();
        Assert.Single(Object.FindObjectsOfType<ArrowController>(), a => a.shooter == psc.player.archer);
        Host.StepSeconds(0.3f);
        Shoot();
        Assert.Equal(2, Object.FindObjectsOfType<ArrowController>().Count(a => a.shooter == psc.player.archer));
    }

    // ---- damage, headshots and skills ----

    [Fact]
    public void TheSantaOutfitAddsHealthAndItsSkillHitsTheRival()
    {
        // Armor 1, bought and worn, raises maximum health to 110; its skill prefab is
        // Stickman_santa.
        ShopArmorList.armors[1].pref.buy();
        ShopArmorList.setCurrentArmor(1);
        Playing();
        Prefab("Stickman_santa", typeof(SantaSkillController));
        Host.Step(2);
        Assert.Equal(110, psc.player.health.maximumHealth);
        var enemy = Enemy();
        Shoot();
        Hit(psc.player.archer, enemy, "Torso");
        Host.Step();
        Assert.Same(enemy, psc.player.archer.rival);
        // The player's torso hit (40) and the skill's 50 leave the enemy at 10, and the enemy
        // becomes the player's rival.
        Assert.Equal(100 - 40 - 50, enemy.health.currentHealth);
        Hit(enemy.archer, psc.player, "Torso");
        // The enemy's torso hit leaves the player at 110 - 40 = 70.
        Assert.Equal(70, psc.player.health.currentHealth);
    }

    [Fact]
    public void EnemyHealthGrowsWithTheSpawnersHealthScale()
    {
        Playing();
        Host.Step(2);
        // The scale reaches archers spawned after it, so the current one is killed first.
        Assert.True(Object.FindObjectOfType<AutomaticSpawnController>().superHealth(1.5f));
        Kill(Enemy());
        Host.StepSeconds(2.1f);
        // 1.5 × 100 = 150; one headshot takes 120, leaving 30 and the archer alive.
        Assert.Equal(150, Enemy().health.maximumHealth);
        Shoot();
        Hit(psc.player.archer, Enemy(), "Head");
        Assert.True(Enemy().archer.alive);
        Assert.Equal(30, Enemy().health.currentHealth);
    }

    // ---- tutorial ----

    /// <summary>The playing scene's guide: aim (a guide spawner), bomb, item steps and the item panel.</summary>
    GamePlayGuideController Tutorial()
    {
        // The guide is added once the scene is running, built inactive and turned on only after
        // every step is wired.
        Playing();
        Host.Step(2);
        var steps = Make<Transform>("Guides", canvas);
        var guide = Make<GamePlayGuideController>("Guide", canvas, false);
        guide.aimGuide = Make<AimingGuideController>("Aim", steps, false);
        // Its target is a guide spawner: a standing archer with nothing driving it.
        guide.aimGuide.target = Spawner(guide.aimGuide.transform, true);
        guide.aimGuide.target.gameObject.SetActive(true);
        guide.boomGuide = Make<BoomGuideController>("Boom", steps, false);
        var bomb = Make<Transform>("Bomb", guide.boomGuide.transform);
        bomb.position = Enemy().archer.transform.position;
        // A collision on this relay sets off the BoomController beside it; the test sends it one
        // directly.
        bomb.gameObject.AddComponent<CollisionCallback2D>();
        guide.boomGuide.boom = bomb.gameObject.AddComponent<BoomController>();
        guide.superDamageGuide = Make<SuperDamageGuideController>("Item", steps, false);
        guide.superDamageGuide.superArrowButton = Make<Button>("SuperArrow", guide.superDamageGuide.transform);
        guide.itemPanelButton = Make<ItemPanelButton>("ItemButton", canvas);
        guide.itemPanelButton.panel = Make<Transform>("Panel", canvas, false);
        guide.congratulationView = Make<Transform>("Congratulation", canvas, false);
        guide.gameObject.SetActive(true);
        return guide;
    }

    [Fact]
    public void TheTutorialRunsTheAimBombAndItemStepsOnce()
    {
        var guide = Tutorial();
        var aim = guide.aimGuide;
        var boom = guide.boomGuide;
        var item = guide.superDamageGuide;
        // Includes inactive children, since the bomb step is still hidden.
        var relay = boom.GetComponentInChildren<CollisionCallback2D>(true);
        Host.StepSeconds(0.2f);
        Assert.True(GamePlayGuideController.inGuide);
        Assert.True(aim.gameObject.activeSelf && !boom.gameObject.activeSelf && !item.gameObject.activeSelf);
        var target = aim.GetComponentInChildren<StickmanArcherCharacter>();
        Assert.Null(target.GetComponentInParent<AutomaticStickmanController>());
        Kill(target);
        Assert.True(GuidePref.isAimingGuided.getValue());

        Host.StepSeconds(0.7f);
        // 0.7 s after the aim step is done, the bomb step replaces it.
        Assert.True(boom.gameObject.activeSelf && !aim.gameObject.activeSelf);
        var enemy = Enemy();
        // The blast kills the enemy placed at the bomb's spot but not the player.
        Send(relay, "OnCollisionEnter2D", new Collision2D { collider = relay.gameObject.AddComponent<CircleCollider2D>() });
        Assert.False(enemy.archer.alive);
        Assert.True(psc.player.archer.alive);
        Assert.True(GuidePref.isBoomGuided.getValue());

        // Next the item panel opens with the super-arrow step, and clicking that button completes
        // it.
        Host.StepSeconds(1.2f);
        Assert.True(guide.itemPanelButton.panel.gameObject.activeSelf);
        Assert.True(item.gameObject.activeSelf);
        item.superArrowButton.OnPointerClick(null);
        Assert.True(GuidePref.isItemGuided.getValue());
        Host.StepSeconds(1);
        // A second later the congratulation shows, the guide turns off and inGuide is cleared.
        Assert.True(guide.congratulationView.gameObject.activeSelf);
        Assert.False(guide.gameObject.activeSelf);
        Assert.False(GamePlayGuideController.inGuide);
    }

    [Fact]
    public void DuringTheTutorialADeadPlayerComesBackWithoutMenus()
    {
        Tutorial();
        Host.StepSeconds(0.2f);
        var first = psc.player;
        EnemyKillsPlayer();
        // In the tutorial a dead player comes back within 2.5 s, with no revive menu.
        Host.StepSeconds(2.5f);
        Assert.False(psc.saveMeMenu.gameObject.activeSelf);
        Assert.True(psc.player != first && psc.player.archer.alive);
    }

    [Fact]
    public void TheStartMenuShowsThePlayButtonGuideUntilItIsTouched()
    {
        // The touch is placed at this camera's screen point of the play button.
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        var steps = Make<Transform>("Guides");
        var other = Make<Transform>("Other", steps).gameObject;
        var play = Make<PlayButtonGuideController>("Play", steps, false);
        play.onGuideCompleted = new UnityEngine.Events.UnityEvent();
        play.playTouchGuideButton = Make<RectTransformTouch>("PlayButton", play.transform);
        ((RectTransform)play.playTouchGuideButton.transform).sizeDelta = new Vector2(2, 2);
        play.playTouchGuideButton.onTouchDown = new UnityEngine.Events.UnityEvent();
        play.playTouchGuideView = Make<Transform>("Hand", play.transform, false);
        var menu = Make<StartMenuGuideController>("Menu", null, false);
        menu.playButtonGuide = play;
        menu.gameObject.SetActive(true);
        Host.Step(2);
        Assert.True(play.gameObject.activeSelf && play.playTouchGuideView.gameObject.activeSelf);
        // The other step under the same parent stays hidden while the play guide shows.
        Assert.False(other.activeSelf);

        Input.mousePosition = camera.WorldToScreenPoint(play.playTouchGuideButton.transform.position);
        Input.PressMouse(0, true);
        Host.Step();
        Assert.True(GuidePref.isStartGuided.getValue());
    }

    // ---- character select ----

    SelectCharacterController CharacterSelect()
    {
        // One animation image per armor, under the name the character view loads it by.
        foreach (var armor in ShopArmorList.armors)
        {
            var image = Prefab(armor.animationImage, typeof(ShopCharacterAnimationImageController)).GetComponent<ShopCharacterAnimationImageController>();
            image.MainGrapic = image.transform;
        }
        var scene = Make<Transform>("SelectCharacter", null, false);
        var view = Filled<CharacterViewController>("View", scene);
        var select = scene.gameObject.AddComponent<SelectCharacterController>();
        select.view = view;
        select.levelSelect = Make<Transform>("Levels", scene, false).gameObject;
        scene.gameObject.SetActive(true);
        Host.Step();
        return select;
    }

    [Fact]
    public void CharacterSelectStartsTheMatchForOneOrTwoPlayers()
    {
        Host.SetBuildScenes("StartMenu", "SelectCharacter", "PlayingScene", "LvLScence", SelectCharacterController.TwoPlayerScene);
        // Default: one player, so Play goes to PlayingScene. With false, two players: the first
        // Play fixes the left outfit, Next shows the bought armor 1, and the second Play saves 0
        // and 1 and starts TwoPlayerScene.
        SceneManager.SelectCharacter();
        Host.Step();
        CharacterSelect().Play();
        Host.Step();
        Assert.Equal("PlayingScene", SceneManager.GetActiveScene().name);

        ShopArmorList.armors[1].pref.buy();
        SceneManager.SelectCharacter(false);
        Host.Step();
        var select = CharacterSelect();
        select.Play();
        select.Next();
        Assert.True(select.view.playButton.gameObject.activeSelf);
        select.Play();
        Host.Step();
        Assert.Equal(0, ShopArmorList.TwoPlayerArmorLeft.getValue());
        Assert.Equal(1, ShopArmorList.TwoPlayerArmorRight.getValue());
        Assert.Equal(SelectCharacterController.TwoPlayerScene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CharacterSelectOpensLevelsInLevelModeAndTriesOrBuysTheOutfitShownByAds()
    {
        LvLSelectManager.isLvL = 1;
        var select = CharacterSelect();
        select.Play();
        Assert.True(select.levelSelect.activeSelf);

        // Armor 1 is not bought, so play is hidden until one BuyAds unlocks it and makes it
        // current; armor 2 needs two ads, so one leaves it at 1 of 2.
        select.Next();
        Assert.False(select.view.playButton.gameObject.activeSelf);
        select.BuyAds();
        Assert.True(select.view.playButton.gameObject.activeSelf);
        Assert.Equal(1, ShopArmorList.getCurrentArmor().index);
        select.Next();
        select.BuyAds();
        Assert.False(ShopArmorList.armors[2].isHasBought());
        Assert.Equal("(<color=#FFDD18>1</color>/2)", select.view.videoAdsCount.text);

        // Try plays armor 2, still unbought, as the weapon trial and starts the match.
        select.Try();
        Host.Step();
        Assert.Equal("PlayingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(2, ShopArmorList.getWeaponTrial());
    }
}
