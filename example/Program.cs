// Plays Unity's part for the game's first scenes, and no more: it builds the objects the boot scene
// and the start menu hold, with the game's real classes, steps frames, prints what a player would
// see, then presses the start menu's play button the way a Button would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const string BootScene = "Boot";

    static int Main()
    {
        Host.SetBuildScenes(BootScene, SceneManager.StartMenuScene, SceneManager.SelectCharacterScene,
            SceneManager.SpinScene, SceneManager.PlayingScene, "LvLScence");
        RegisterPrefabs();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == BootScene) BuildBoot();
            else if (scene.name == SceneManager.StartMenuScene) BuildStartMenu();
        };

        Host.StartScene(BootScene);
        Host.StepSeconds(1.5f);
        var loading = UnityEngine.Object.FindObjectOfType<LoadingController>();
        Console.WriteLine("Scene: {0}, loading bar {1:P0}", Active(), loading.Image.fillAmount);
        for (int i = 0; i < 600 && Active() == BootScene; i++) Host.Step();
        Host.Step(2);

        Console.WriteLine("Scene: {0}", Active());
        Console.WriteLine("Score label: {0}", GameObject.Find("SinglePlayer/GameObject/Score").GetComponent<Text>().text);
        Console.WriteLine("Coins: {0}", UnityEngine.Object.FindObjectOfType<CoinController>().GetComponentInChildren<Text>().text);
        var shown = UnityEngine.Object.FindObjectsOfType<Popup>().Select(p => p.name).ToArray();
        Console.WriteLine("Popup shown: {0}", shown.Length == 0 ? "none" : string.Join(", ", shown));

        var play = GameObject.Find("SinglePlayer/Play").GetComponent<Button>();
        Console.WriteLine("Pressing {0}", play.name);
        play.OnPointerClick(null);
        Host.Step();
        Console.WriteLine("Scene: {0}", Active());
        return 0;
    }

    static string Active()
    {
        return SceneManager.GetActiveScene().name;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static Canvas Canvas()
    {
        var canvas = Add<Canvas>("Canvas");
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);
        return canvas;
    }

    /// <summary>The boot scene: the services kept for the whole run, the loading bar and the loader.</summary>
    static void BuildBoot()
    {
        Add<SDKManager>("SDKManager");
        Add<ShowAds>("ShowAds");
        Add<PurchaseInappHandler>("PurchaseInappHandler");
        var canvas = Canvas();
        var loading = Add<LoadingController>("Loading", canvas.transform);
        loading.Image = Add<Image>("Bar", loading.transform);
        var loader = Add<LoadScence>("LoadScence");
        Serialized(loader, "WaitTime", 3f);
        Serialized(loader, "ScenceName", SceneManager.StartMenuScene);
    }

    /// <summary>The start menu: its controller, the best score, the coin counter and the play button.</summary>
    static void BuildStartMenu()
    {
        var canvas = Canvas();
        Add<AdsManager>("AdsManager");
        Add<CallBackManager>("CallBackManager");
        var single = new GameObject("SinglePlayer").transform;
        single.SetParent(canvas.transform, false);
        Add<Text>("Score", Add<RectTransform>("GameObject", single));
        var coins = new GameObject("Coins").transform;
        coins.SetParent(canvas.transform, false);
        Add<Text>("Number", coins);
        coins.gameObject.AddComponent<CoinController>();
        var menu = Add<StartSceneController>("StartSceneController");
        Add<Button>("Play", single).onClick.AddListener(menu.playButton);
    }

    /// <summary>The prefabs the start menu loads from Resources: the music, and the popups it may
    /// show, each with its Popup.</summary>
    static void RegisterPrefabs()
    {
        Prefab<BackgroundAudioController>(Host.NewPrefab("Background Music"));
        Popup<DailyRewardController>("Daily Reward");
        Popup<OpenChestPopupController>("Open Chest Popup");
        Popup<SpinNotificationController>("Spin Notification");
        Popup<SalePopupController>("SalePopup");
        Popup<RemoveAdsPopupController>("Remove Ads Popup");
        Popup<BuyArmorNotificationController>("Buy Armor Notification");
        Popup<FreeVideoBenefitController>("Free Video Benefit");
        Popup<CharacterFreeTrialController>("Character Free Trial");
        Popup<DuplicateCoinNotificationController>("Duplicate Coin Notification");
    }

    static void Popup<T>(string path) where T : Component
    {
        var prefab = Host.NewPrefab(path);
        prefab.AddComponent<Animator>();
        prefab.AddComponent<Popup>();
        Prefab<T>(prefab);
    }

    /// <summary>A prefab holding the component, with a blank child object for each of its UI fields.</summary>
    static void Prefab<T>(GameObject prefab) where T : Component
    {
        var component = prefab.AddComponent<T>();
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Popup)) field.SetValue(component, prefab.GetComponent<Popup>());
            else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType.Namespace != null
                && field.FieldType.Namespace.StartsWith("UnityEngine") && field.GetValue(component) == null)
            {
                var child = new GameObject(field.Name);
                child.transform.SetParent(prefab.transform, false);
                field.SetValue(component, field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
            }
        }
        Host.RegisterAsset(prefab.name, component);
    }

    static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
