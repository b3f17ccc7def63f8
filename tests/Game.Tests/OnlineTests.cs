/*
 * Drives the online mode end to end against a GameServer that each test starts on a local port and
 * names through GAME_SERVER before the game links to it. A sceneLoaded handler builds the objects
 * each scene needs and stores them in the lobby and match fields, so tests reach the new scene's
 * controllers after every scene switch. OpenLobby, Play and AwaitResult walk the usual path: name
 * entry and login, mode and stake, pairing through Loading, the intro, and then the server's game
 * over. Server calls such as OpponentScore or Drop push events that the tests wait for with
 * StepUntil. Dispose logs out, stops the server and clears the variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using socketplugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SceneLoader = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// The online area against the game server stand-in, which each test starts on this machine and
/// points the game at (GAME_SERVER): lobby, pairing, survival and countdown matches, lost link, chat,
/// ranking, records. The scenes "Select Play Mode", "Loading", "Survival" and "Countdown" are built as
/// their files hold them.
/// </summary>
public class OnlineTests : GameTest, IDisposable
{
    /// <summary>
    /// Created with the instance, so its port is already known when the constructor writes
    /// GAME_SERVER.
    /// </summary>
    readonly GameServer server = new GameServer();
    /// <summary>
    /// Replaced by the sceneLoaded handler each time the lobby scene loads, so after a return to
    /// the lobby it must be read again rather than kept from before.
    /// </summary>
    Lobby lobby;
    /// <summary>
    /// Set by BuildMatch for both the survival and the countdown scene and replaced on every match
    /// load, so a replay or a second Play gives new controllers.
    /// </summary>
    Match match;

    /// <summary>
    /// Handles into the lobby made by BuildLobby that the tests press or read.
    /// </summary>
    class Lobby
    {
        public OnlineSelectPlayModeSceneController scene;
        public OnlineSelectNameController name;
        public OnlineSelectModeController mode;
        public OnlineSelectBetController bet;
        public OnlineSelectBetNotEnoughCoinController notEnoughCoin;
        public OnlineTopPlayerArranger arranger;
        public OnlineTopPlayerController top;
        public OnlinePlayerRecordController records;
        public Transform reconnect;
    }

    /// <summary>
    /// Handles into a match made by BuildMatch: the scene controller, score view, result panel,
    /// intro and chat.
    /// </summary>
    class Match
    {
        public OnlineSurvivalSceneController scene;
        public CountdownScoreViewController view;
        public OnlineSurvivalGameOverController result;
        public StartMatchController intro;
        public OnlineChatController chat;
    }

    public OnlineTests()
    {
        // Set first, before ServerLink and before any scene load, so the game reads this test's
        // port.
        Environment.SetEnvironmentVariable("GAME_SERVER", "localhost:" + server.port);
        // What every start menu's Awake does.
        ServerLink();
        FOnStatus.ResetTopRank();
        // Runs after each scene load and builds objects only for the four scene names below. Any
        // other scene gets nothing, and Loading needs only its controller.
        SceneLoader.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Select Play Mode") lobby = BuildLobby();
            else if (scene.name == "Survival") match = BuildMatch();
            else if (scene.name == "Countdown") BuildCountdown();
            else if (scene.name == "Loading") Make<OnlineLoadingSceneController>();
        };
        // The archer prefab a match spawns for the player, registered under the current active
        // weapon's resource name. Its Health child gets an Image as its bar.
        var stickman = Host.NewPrefab("Stickman");
        stickman.AddComponent<StickmanArcherCharacter>();
        Make<HealthController>("Health", stickman.transform).bar = Make<Image>(null, stickman.transform);
        Make<Animator>("Archer", stickman.transform).gameObject.AddComponent<StickmanArcherController>();
        Host.RegisterAsset(WeaponPref.getCurrentActiveWeapon().resourceName, stickman);
        Host.RegisterAsset("shield", Host.NewPrefab("shield").AddComponent<ShieldController>());
        Music();
        // Together with the coins the base class gives, the tests count from 5000 coins. A 1000
        // stake leaves 4000, a win adds 1800 for 5800, and a lost link gives 500 back for 4500.
        GamePref.addCoin(4500);
        // The ad helper the boot scene keeps alive.
        new GameObject("Ads").AddComponent<ShowAds>();
    }

    /// <summary>
    /// Hides the base Dispose. It logs out while the server still runs, then stops the server and
    /// clears GAME_SERVER before the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        OnlineCommunicateLoginController.i.LogOut();
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        base.Dispose();
    }

    // ---- the host's part ----

    static Transform Canvas()
    {
        // The root starts inactive so that components added under it don't wake before the builder
        // has wired their fields. Each builder activates it last.
        var root = new GameObject("Canvas");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        return root.transform;
    }

    /// <summary>
    /// Wires the lobby's screens to one another. Objects made with false start hidden and are shown
    /// by the controllers, which the tests check through activeSelf.
    /// </summary>
    Lobby BuildLobby()
    {
        var t = Canvas();
        var l = new Lobby();
        l.scene = Make<OnlineSelectPlayModeSceneController>(null, t);
        // The initialize view owns the login view as a child, and the login view holds the
        // initialize view in return a few steps below.
        var initialize = l.scene.initializeView = Make<OnlineInitializeUIController>(null, t, false);
        var login = initialize.loginView = Make<OnlineLoginUIController>(null, initialize.transform);
        l.name = initialize.selectName = Make<OnlineSelectNameController>(null, t, false);
        l.name.inputField = l.name.gameObject.AddComponent<InputField>();
        // The reconnect button is shown in place of the name screen when the server cannot be
        // reached.
        l.reconnect = initialize.reconnectView = Make<Button>("Reconnect", t, false).transform;
        l.mode = login.selectMode = Make<OnlineSelectModeController>(null, t, false);
        login.initializeView = initialize;
        Fill(l.mode);
        // One bet controller is shared by the scene, whose back button closes it, and by the mode
        // screen, which opens it.
        l.bet = l.scene.betController = l.mode.selectBetView = Make<OnlineSelectBetController>(null, t, false);
        l.bet.selectMode = l.mode;
        // The not-enough-coin controller stays active. Only its Popup starts hidden, and it is
        // shown when a stake is more than the coins.
        l.notEnoughCoin = l.bet.notEnoughCoinPopup = Make<OnlineSelectBetNotEnoughCoinController>(null, t);
        l.notEnoughCoin.Description = Make<Text>(null, t);
        l.notEnoughCoin.popup = Make<Animator>("Popup", t, false).gameObject.AddComponent<Popup>();

        l.top = Make<OnlineTopPlayerController>(null, t);
        l.top.gameObject.AddComponent<Animator>();
        l.top.panel = Make<Image>(null, t).transform;
        var scroll = Make<ScrollRect>(null, t);
        // The arranger is also the scroll view's content. The player and anotherPlayer fields get
        // the row templates it is given.
        l.arranger = l.top.arranger = Make<OnlineTopPlayerArranger>(null, scroll.transform);
        scroll.content = l.arranger.rectTransform;
        l.arranger.space = 60;
        l.arranger.player = Row(l.arranger.transform);
        l.arranger.anotherPlayer = Row(l.arranger.transform);

        l.records = Make<OnlinePlayerRecordController>(null, t, false);
        Fill(l.records);
        t.gameObject.SetActive(true);
        return l;
    }

    /// <summary>
    /// A ranking row with one background sprite, one rank marker and a maxNameSize of 10.
    /// </summary>
    static OnlineTopPlayerItemController Row(Transform parent)
    {
        var row = Make<OnlineTopPlayerItemController>(null, parent);
        Fill(row);
        row.backgroundSprite = new[] { Sprite.Create(null, new Rect(), Vector2.zero) };
        row.rankIndexs = new[] { row.transform };
        row.maxNameSize = 10;
        return row;
    }

    /// <summary>
    /// Builds the match UI. The player comes from the hidden Players/Player template on the
    /// StickmanA layer, with its drag console bound to its updater.
    /// </summary>
    Match BuildMatch()
    {
        var t = Canvas();
        var m = new Match();
        Make<LoadInitializedValue>(null, t);
        var s = m.scene = Make<OnlineSurvivalSceneController>(null, t);
        Make<ScoreBarController>(null, t).text = Make<Text>(null, t);
        s.barrierPanel = Make<Animator>("Barrier", t, false).transform;
        var player = At<Transform>(t, "Players/Player");
        // Inactive so that it only serves as the template that playerPrefab points to.
        player.gameObject.SetActive(false);
        var updater = Make<StickmanUpdater>(null, player);
        updater.gameObject.layer = LayerMask.NameToLayer("StickmanA");
        Make<DragConsoleController>(null, player).stickmanUpdater = updater;
        s.playerPrefab = player;
        var v = m.view = s.scoreView = Make<CountdownScoreViewController>(null, t);
        Fill(v);
        v.playerHealth.bar = Make<Image>(null, t);
        v.competitorHealth.bar = Make<Image>(null, t);
        v.playerEffects.animator = Make<Animator>(null, t);
        v.competitorEffects.animator = Make<Animator>(null, t);
        s.playerLoading = Make<LoadingController>(null, t);
        s.playerLoading.Image = Make<Image>(null, t);
        s.countupView = Make<CountupController>(null, t);
        s.countupView.text = Make<Text>(null, t);
        s.serverCommunicate = Make<OnlineSurvivalCommunicate>(null, t);
        // A serializable field of a scene component is never null in Unity.
        s.serverCommunicate.startInformation = new FOnSurvival.SurvivalStartInformation();
        // The intro and the result panel start hidden, and the tests wait for the scene to show
        // them.
        m.intro = s.startMatch = Make<StartMatchController>(null, t, false);
        m.intro.text = Make<Text>(null, m.intro.transform);
        m.result = s.gameOverMenu = Make<OnlineSurvivalGameOverController>(null, t, false);
        Fill(m.result);

        // Both the message picker and the chat link point back to the chat controller. Messages
        // appear as children of the panel's Content, in the order they come.
        var chat = m.chat = Make<OnlineChatController>(null, t);
        var panel = chat.viewPanel = Make<OnlineChatViewPanelController>(null, t);
        panel.content = At<Transform>(panel.transform, "Content");
        // Hidden templates for the text and emoticon messages of each side.
        panel.playerMessage = Make<Text>(null, t, false);
        panel.competitorMessage = Make<Text>(null, t, false);
        panel.playerEmoticon = Make<Image>(null, t, false);
        panel.competitorEmoticon = Make<Image>(null, t, false);
        chat.selectMessage = Make<OnlineChatSelectMessageController>(null, t);
        chat.selectMessage.controller = chat;
        chat.serverCommunicate = Make<OnlineChatCommunicate>(null, t);
        chat.serverCommunicate.controller = chat;
        t.gameObject.SetActive(true);
        return m;
    }

    /// <summary>The survival match's objects, beside the countdown's controller and its clock.</summary>
    void BuildCountdown()
    {
        // BuildMatch sets match, so the countdown scene is reached through the same field. The
        // countdown controller shares the survival controller's link, so both read one start
        // information.
        match = BuildMatch();
        var countdown = Make<OnlineCountdownSceneController>(null, match.scene.transform.parent);
        countdown.serverCommunicate = match.scene.serverCommunicate;
        countdown.clock = Make<Text>("Clock", countdown.transform, false).gameObject.AddComponent<CountdownController>();
    }

    /// <summary>
    /// The name of the active scene, which StepUntil polls to notice a switch.
    /// </summary>
    static string Scene { get { return SceneLoader.GetActiveScene().name; } }

    /// <summary>Enters the lobby, where a new player is asked for a name.</summary>
    void OpenLobby(string name = "Robin")
    {
        // The first step shows the name screen for a new player. A second step is needed before
        // the name is typed, then OK logs in, and the mode screen appears once the server answers.
        Host.StartScene("Select Play Mode");
        Host.Step();
        Assert.True(lobby.name.gameObject.activeSelf);
        Host.Step();
        lobby.name.inputField.text = name;
        lobby.name.OK();
        StepUntil(() => lobby.mode.gameObject.activeSelf);
    }

    /// <summary>From the lobby into a survival (or countdown) match on the single stake, past the intro.</summary>
    void Play(bool countdown = false)
    {
        // Choosing a mode opens the bet screen, and the single stake starts pairing through
        // Loading.
        if (countdown) lobby.mode.Countdown();
        else lobby.mode.Survival();
        lobby.bet.singleButton();
        // Waits for both the match scene and the spawned player, because the scene load alone
        // doesn't spawn the player.
        StepUntil(() => Scene == (countdown ? "Countdown" : "Survival") && match.scene.player != null);
        // Five seconds carry past the intro that is shown after pairing.
        Host.StepSeconds(5f);
    }

    /// <summary>Until the server's game over has filled the result panel.</summary>
    void AwaitResult()
    {
        StepUntil(() => match.result.gameObject.activeSelf);
        // One more step after the panel shows, before its texts are read.
        Host.Step();
    }

    static StickmanArcherCharacter Kill(bool headshot)
    {
        // Its root stays inactive, so the enemy only carries lastHitHeadshot to addScore. Here a
        // headshot kill and a plain kill together score 3.
        var enemy = Make<StickmanArcherCharacter>(null, Canvas());
        enemy.lastHitHeadshot = headshot;
        return enemy;
    }

    /// <summary>
    /// Localized text for a key, so the asserts don't depend on the language.
    /// </summary>
    static string Text(string key) { return GameLanguage.getText(key); }

    // ---- tests ----

    [Fact]
    public void LobbyLogsInUnderTheChosenNameShowsPlayersPerModeAndGoesToPairingWithTheStake()
    {
        // A second client, Ann, logs in and asks for a survival pairing at 1000 coins before Robin
        // arrives. The loop blocks until the server sends a line starting with paired, so the
        // lobby's count below already sees her.
        using var other = new TcpClient("localhost", server.port);
        var write = new StreamWriter(other.GetStream()) { AutoFlush = true };
        write.WriteLine("login {\"name\":\"Ann\"}");
        write.WriteLine("pair {\"mode\":0,\"bet\":1000}");
        var read = new StreamReader(other.GetStream());
        while (!read.ReadLine().StartsWith("paired")) { }

        OpenLobby("Robin");
        Assert.Equal("Robin", FOnUsername.getUsername());
        Assert.NotNull(OnlineLoginUIController.successInfo);
        // Ann and Robin make two players in survival mode and none in countdown.
        Assert.Equal(Text("OnlinePeopleCount") + " 2", lobby.mode.survivalNumber.text);
        Assert.Equal(Text("OnlinePeopleCount") + " 0", lobby.mode.countdownNumber.text);

        lobby.mode.Survival();
        Assert.True(lobby.bet.gameObject.activeSelf);
        // Back from the bet screen returns to the mode screen.
        lobby.scene.backButton();
        Assert.True(lobby.mode.gameObject.activeSelf);
        lobby.mode.Survival();
        lobby.bet.singleButton();
        // One step after the stake the game is in Loading, with mode 0 for survival and the 1000
        // stake.
        Host.Step();
        Assert.Equal("Loading", Scene);
        Assert.Equal(0, OnlineLoadingCommunicate.mode);
        Assert.Equal(1000, OnlineLoadingCommunicate.betCoin);
    }

    [Fact]
    public void TooFewCoinsOrNoKeyKeepThePlayerInTheLobbyWhileAVipPlaysWithoutKeys()
    {
        var key = Host.NewPrefab("Not Enough Key").AddComponent<NotEnoughKeyPopupController>();
        key.UICanvasGroup = key.gameObject.AddComponent<CanvasGroup>();
        Host.RegisterAsset("Not Enough Key", key);
        // 5000 less 4001 leaves 999, one short of the single 1000 stake.
        GamePref.addCoin(-4001);
        OpenLobby();

        lobby.mode.Survival();
        lobby.bet.singleButton();
        Assert.Equal(string.Format(Text("OnlineNECDescription"), 1000), lobby.notEnoughCoin.Description.text);
        Assert.True(lobby.notEnoughCoin.popup.gameObject.activeSelf);
        // 999 plus 4000 is 4999, one short of the all-in stake of 5000.
        GamePref.addCoin(4000);
        lobby.bet.allinButton();
        Assert.Equal(string.Format(Text("OnlineNECDescription"), 5000), lobby.notEnoughCoin.Description.text);

        // With exactly 5000 coins the stake passes, but with no keys left the key popup registered
        // above opens and the game stays in the lobby.
        GamePref.addCoin(1);
        PlayLifePref.AddFullKey(-PlayLifePref.GetFullKey());
        lobby.bet.allinButton();
        Host.Step();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<NotEnoughKeyPopupController>());
        Assert.Equal("Select Play Mode", Scene);

        // A VIP needs no key, so pairing goes ahead and takes all 5000 coins.
        GamePref.isVipMember.setValue(true);
        lobby.bet.allinButton();
        StepUntil(() => Scene == "Survival");
        Assert.Equal(5000, OnlineLoadingCommunicate.betCoin);
        Assert.Equal(0, GamePref.getCoin());
    }

    [Fact]
    public void PairingTakesTheStakeAndAKeyUnlessVipAndIntroducesBothPlayers()
    {
        // A fresh run has no pairing: the match scene sends the player back to the lobby.
        OnlineLoadingCommunicate.pairedInformation = null;
        Host.StartScene("Survival");
        Host.Step();
        Assert.Equal("Select Play Mode", Scene);

        OpenLobby();
        lobby.mode.Survival();
        lobby.bet.singleButton();
        // Pairing took the 1000 stake and one key.
        StepUntil(() => Scene == "Survival");
        Assert.False(OnlineLoadingSceneController.playing);
        Assert.Equal(4000, GamePref.getCoin());
        Assert.Equal(4, PlayLifePref.GetFullKey());
        Host.Step(2);
        // The intro names both sides, and the opponent's name comes from the server.
        Assert.Equal("Robin <size=42>vs</size> Archer 1", match.intro.text.text);
        Assert.True(match.intro.gameObject.activeSelf);

        // A VIP member plays without spending keys.
        match.scene.backButton();
        Host.Step(2);
        GamePref.isVipMember.setValue(true);
        Play();
        Assert.Equal(3000, GamePref.getCoin());
        Assert.Equal(4, PlayLifePref.GetFullKey());
    }

    [Fact]
    public void SurvivalMatchTradesScoresHealthAndItemsAndAWinPaysBothStakesLessTax()
    {
        OpenLobby();
        Play();
        var view = match.view;
        Assert.Equal("0", view.competitorScore.text);
        Assert.NotEqual("", match.scene.countupView.text.text);

        // The server relays the opponent's score, item and health. The test waits on the health
        // bar because the health message is the last of the three sent.
        server.OpponentScore("Robin", 3, 1);
        server.OpponentItem("Robin", 2, 0.5f);
        server.OpponentHealth("Robin", 0.25f, 0);
        StepUntil(() => view.competitorHealth.bar.fillAmount == 0.25f);
        Assert.Equal("3", view.competitorScore.text);
        // Item 2 shows as the competitor's Shield effect.
        Assert.True(view.competitorEffects.animator.GetBool("Shield"));

        // A headshot kill and a plain kill give 3 points, one of them a headshot.
        match.scene.addScore(Kill(true));
        match.scene.addScore(Kill(false));
        Assert.Equal("3", view.playerScore.text);
        // Losing 40 leaves a fill of 0.6, so full health here is 100.
        match.scene.player.health.addHealth(-40);
        Assert.Equal(0.6f, view.playerHealth.bar.fillAmount, 3);
        match.scene.player.superArrow();
        Assert.True(view.playerEffects.animator.GetBool("Superdamage"));

        // The opponent's health reaching 0 ends the match as a win.
        server.OpponentHealth("Robin", 0, 1);
        AwaitResult();
        Assert.True(view.competitorEffects.animator.GetBool("Die"));
        var result = match.result;
        Assert.Equal(Text("OnlineSurvivalFinishNotificationWin"), result.title.text);
        Assert.Equal("3", result.playerScore.text);
        Assert.Equal("1", result.playerHeadshot.text);
        Assert.Equal("Archer 1", result.competitorName.text);
        Assert.Equal("3", result.competitorScore.text);
        // The two 1000 stakes make 2000, less 200 tax, so 1800 is paid and the coins go from 4000
        // to 5800.
        Assert.Equal("1800", result.betCoin.text);
        Assert.Equal(5800, GamePref.getCoin());
        Assert.Equal(1, FOnUserPref.SurvivalScore.getWin());
        Assert.Equal(1, FOnUserPref.getBestMultiWin());

        // Home returns to a lobby that is still logged in, so the name screen stays hidden.
        result.homeButton();
        Host.Step(2);
        Assert.Equal("Select Play Mode", Scene);
        Assert.False(lobby.name.gameObject.activeSelf);
        Assert.True(lobby.mode.gameObject.activeSelf);
    }

    [Fact]
    public void CountdownMatchRunsOnTheServersLengthAndAtTimeUpTheHigherScoreWinsEvenAfterADeath()
    {
        // The server sets the match length, and the client's clock follows it.
        server.countdownSeconds = 2.5f;
        OpenLobby();
        Play(countdown: true);
        Assert.Equal("00:01", OnlineCountdownSceneController.instance.clock.text.text);
        match.scene.addScore(Kill(true));
        match.scene.addScore(Kill(false));
        server.OpponentScore("Robin", 2, 0);
        // The player dies before time is up, yet at time up 3 beats 2, and the win pays the same
        // as in survival.
        match.scene.player.health.addHealth(-1000);
        AwaitResult();
        var result = match.result;
        Assert.Equal(Text("OnlineSurvivalFinishNotificationWin"), result.title.text);
        Assert.Equal("3", result.playerScore.text);
        Assert.Equal("2", result.competitorScore.text);
        Assert.Equal("1800", result.betCoin.text);
        Assert.Equal(5800, GamePref.getCoin());

        result.homeButton();
        Host.Step(2);
        // Activating the records panel makes it load the server's records. The wait ends when the
        // countdown score shows 3.
        lobby.records.gameObject.SetActive(true);
        StepUntil(() => lobby.records.countdown_score.text == "3");
    }

    [Fact]
    public void ADeathLosesTheStakeAReplayPairsAgainAndDeathsThatCrossRefundIt()
    {
        OpenLobby();
        Play();
        // The current streak and the best streak are both 2. The loss resets the current streak to
        // 0 and keeps the best.
        FOnUserPref.setMultiWin(2);
        FOnUserPref.setBestMultiWin(2);
        match.scene.player.health.addHealth(-1000);
        AwaitResult();
        Assert.Equal(Text("OnlineSurvivalFinishNotificationLose"), match.result.title.text);
        // A loss pays nothing. The stake was taken at pairing, so the coins stay at 4000.
        Assert.Equal("0", match.result.betCoin.text);
        Assert.Equal(4000, GamePref.getCoin());
        Assert.Equal(1, FOnUserPref.SurvivalScore.getLose());
        Assert.Equal(0, FOnUserPref.getMultiWin());
        Assert.Equal(2, FOnUserPref.getBestMultiWin());

        // Replay pairs again and takes a new 1000 stake, leaving 3000.
        match.result.replayButton();
        StepUntil(() => Scene == "Survival" && match.scene.player != null);
        Assert.Equal(3000, GamePref.getCoin());
        Host.StepSeconds(5f);
        // Both players are dead, so the match is a draw. The draw refunds the stake less tax, 900,
        // for 3900.
        match.scene.player.health.addHealth(-1000);
        server.OpponentHealth("Robin", 0, 0);
        AwaitResult();
        Assert.Equal(Text("OnlineSurvivalFinishNotificationDraw"), match.result.title.text);
        Assert.Equal("900", match.result.betCoin.text);
        Assert.Equal(3900, GamePref.getCoin());
        Assert.Equal(1, FOnUserPref.SurvivalScore.getDraw());
    }

    [Fact]
    public void LostConnectionGivesHalfTheStakeBackAndTheReconnectPopupLogsInAgain()
    {
        // The reconnect popup the game creates by name on a lost link, with its reconnect button.
        var popup = Host.NewPrefab("Online Reconnect").AddComponent<OnlineGameplayReconnectController>();
        popup.gameObject.AddComponent<OnlineReconnectButtonController>();
        Host.RegisterAsset("Online Reconnect", popup);
        OpenLobby();
        Play();

        // Robin's connection is dropped mid-match. Half the 1000 stake comes back (4000 to 4500),
        // the game pauses with timeScale 0, and no result is shown.
        server.Drop("Robin");
        StepUntil(() => UnityEngine.Object.FindObjectOfType<OnlineGameplayReconnectController>() != null);
        Assert.Equal(4500, GamePref.getCoin());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(match.result.gameObject.activeSelf);

        // Reconnect loads the lobby, which logs in again without showing the name screen.
        UnityEngine.Object.FindObjectOfType<OnlineReconnectButtonController>().Reconnect();
        Host.Step();
        Assert.Equal("Select Play Mode", Scene);
        StepUntil(() => lobby.mode.gameObject.activeSelf);
        Assert.True(OnlineCommunicateLoginController.IsConnecting());
    }

    [Fact]
    public void LobbyWithoutAServerOffersToReconnect()
    {
        // With the server stopped the lobby can't log in, so it shows the reconnect button instead
        // of the name screen.
        server.Dispose();
        Host.StartScene("Select Play Mode");
        Host.Step();
        Assert.True(lobby.reconnect.gameObject.activeSelf);
        Assert.False(lobby.name.gameObject.activeSelf);
    }

    [Fact]
    public void ChatShowsBothSidesAndEmoticonsAsPictures()
    {
        OpenLobby();
        Play();
        var panel = match.chat.viewPanel;
        // The emoticon code is shown at once on the player's side as an image rather than text,
        // and the picker closes. The server receives the raw code.
        match.chat.selectMessage.sendMessage("::emo3::");
        var row = panel.content.GetChild(0).GetComponent<Image>();
        Assert.Equal("camxuc 3", row.sprite.name);
        Assert.False(match.chat.selectMessage.gameObject.activeSelf);
        StepUntil(() => server.Said("Robin").Count == 1);
        Assert.Equal("::emo3::", server.Said("Robin")[0]);

        // The opponent's text message becomes the panel's second child, as a Text.
        server.OpponentChat("Robin", "gg");
        StepUntil(() => panel.content.childCount == 2);
        Assert.Equal("gg", panel.content.GetChild(1).GetComponent<Text>().text);
    }

    [Fact]
    public void RankingListsThePlayersSeenWithThePlayersOwnRowAndRenameAsksForANewName()
    {
        // Ann plays and the opponent leaves, which gives Ann a result. Her lobby then renames her
        // to Robin.
        OpenLobby("Ann");
        Play();
        server.OpponentLeave("Ann");
        AwaitResult();
        match.result.homeButton();
        Host.Step(2);
        // Rename reopens the name screen with the current name filled in.
        lobby.top.RenameButton();
        Host.Step(2);
        Assert.Equal("Ann", lobby.name.inputField.text);
        lobby.name.inputField.text = "Robin";
        lobby.name.OK();
        // The ranking arrives after the new login. It lists Ann and Robin, both seen by the
        // server, and playerIndex 1 marks Robin as the player.
        StepUntil(() => lobby.arranger.playersInformation != null);

        var list = lobby.arranger.playersInformation;
        Assert.Equal(new[] { "Ann", "Robin" }, list.playersInformation.Select(p => p.name));
        Assert.Equal(1000, list.playersInformation[0].coin);
        Assert.Equal(1, list.playerIndex);
        // Only rows holding info are ranked rows. Ranks count from 0, so rank + 1 gives the 1 and
        // 2 that are shown.
        var rows = lobby.arranger.GetComponentsInChildren<OnlineTopPlayerItemController>().Where(r => r.info != null).ToList();
        Assert.Equal(new[] { "1", "2" }.ToList(), rows.Select(r => r.info.rank + 1 + "").ToList());
        Assert.Equal("Ann", rows[0].playerName.text);
        Assert.Equal("1000", rows[0].score.text);
        // Robin's row shows the flag sprite named unknown.
        Assert.Equal("unknown", rows[1].flag.sprite.name);
        // The arranger keeps the same list object that FOnTopPlayer returns.
        Assert.Same(FOnTopPlayer.getPlayerList(), list);

        // The period ends: the second of the list is paid the server's reward for rank 2.
        PlayerPrefs.SetInt("OTA1", 4000);
        // The listener must exist before the server sends the reward. The wait ends on any change
        // in coins, and the check then requires exactly 4000 more.
        Make<OnlineAchievementListener>();
        long coins = GamePref.getCoin();
        server.RewardTopPlayers();
        StepUntil(() => GamePref.getCoin() != coins);
        Assert.Equal(coins + 4000, GamePref.getCoin());
    }

    [Fact]
    public void RecordsShowTheServersRecordOfEveryMatchAndKeepIt()
    {
        OpenLobby();
        Play();
        // The first match is left by back after one headshot kill, which the records count as a
        // loss with that kill. In the second match the opponent leaves, which counts as a win.
        match.scene.addScore(Kill(true));
        match.scene.backButton();
        Host.Step(2);
        Play();
        server.OpponentLeave("Robin");
        AwaitResult();
        match.result.homeButton();
        Host.Step(2);

        var records = lobby.records;
        records.gameObject.SetActive(true);
        // Waiting on lose shows that the server's records have arrived. One win out of two matches
        // gives 50%.
        StepUntil(() => records.lose.text == "1");
        Assert.Equal("1", records.win.text);
        Assert.Equal("50%", records.win_ratio.text);
        Assert.Equal("1", records.mwin.text);
        Assert.Equal("1", records.kills.text);
        Assert.Equal("1", records.headshot.text);
        Assert.Equal(1, FOnUserPref.SurvivalScore.getLose());
        Assert.True(records.NormalCurrency.gameObject.activeSelf);
    }

    [Fact]
    public void OnlineModeSwitchShowsTheOnlineButtonArt()
    {
        // The button shows the disabled art until OnlineModePref.Init turns online mode on. It
        // then switches to the enabled art without another step.
        var menu = Canvas();
        var button = Make<OnlineButtonEnableController>(null, menu);
        button.OnlineEnable = Make<Image>(null, button.transform).transform;
        button.OnlineDisabled = Make<Image>(null, button.transform).transform;
        menu.gameObject.SetActive(true);
        Assert.False(button.OnlineEnable.gameObject.activeSelf);
        Assert.True(button.OnlineDisabled.gameObject.activeSelf);

        OnlineModePref.Init();
        Assert.True(OnlineModePref.isOnlineMode.getValue());
        Assert.True(button.OnlineEnable.gameObject.activeSelf);
        Assert.False(button.OnlineDisabled.gameObject.activeSelf);
    }
}
