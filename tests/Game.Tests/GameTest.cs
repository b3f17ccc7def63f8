using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine stand-in starts from its reset, as a fresh start of the game.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        // Nor is anything left queued for the main thread.
        ExecuteOnMainThreadController.ExecuteOnMainThread.Clear();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>
    /// The server link that the start menu's Awake makes and every later scene keeps, at the address
    /// of the GAME_SERVER setting.
    /// </summary>
    protected static void ServerLink()
    {
        FOnStatus.Init();
        FOnStatus.IPPortInitialize();
    }

    /// <summary>Sets a serialized field, as the scene or prefab file would.</summary>
    protected static void Set(object target, string field, object value)
    {
        var type = target.GetType();
        System.Reflection.FieldInfo info = null;
        for (; info == null && type != null; type = type.BaseType)
            info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        info.SetValue(target, value);
    }

    /// <summary>A live GameObject with one component, as a scene would hold it.</summary>
    protected static T Make<T>(string name = null, Transform parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    /// <summary>An object at a path of names below root, made as needed, with a component.</summary>
    protected static T At<T>(Transform root, string path) where T : Component
    {
        foreach (var name in path.Split('/'))
            root = root.Find(name) ?? Make<Transform>(name, root);
        return root.GetComponent<T>() ?? root.gameObject.AddComponent<T>();
    }

    /// <summary>The "Background Music" prefab: the menu's and the match's audio sources.</summary>
    protected static void Music()
    {
        var music = Host.NewPrefab("Background Music").AddComponent<BackgroundAudioController>();
        music.AudioSource = music.gameObject.AddComponent<AudioSource>();
        music.GameplayAudioSource = music.gameObject.AddComponent<AudioSource>();
        Host.RegisterAsset("Background Music", music);
    }

    /// <summary>What the boot scene keeps for the whole run (ads, billing, the Android bridge, the ad
    /// rewards) and the start menu's canvas.</summary>
    protected static Canvas Boot()
    {
        Make<ShowAds>();
        Make<PurchaseInappHandler>();
        Make<SDKManager>();
        Make<AdsManager>();
        var canvas = Make<Canvas>("Canvas");
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        Host.Step();
        return canvas;
    }

    /// <summary>A prefab under its Resources path, with these components.</summary>
    protected static GameObject Prefab(string path, params Type[] components)
    {
        var go = Host.NewPrefab(path);
        foreach (var type in components) go.AddComponent(type);
        Host.RegisterAsset(path, go);
        return go;
    }

    /// <summary>A popup prefab under its Resources path.</summary>
    protected static T Prefab<T>(string path) where T : Component
    {
        return Popup<T>(Prefab(path));
    }

    /// <summary>A popup on an object: the component, its Popup and Animator, and blank UI.</summary>
    protected static T Popup<T>(GameObject go) where T : Component
    {
        go.AddComponent<Animator>();
        go.AddComponent<Popup>();
        var component = go.AddComponent<T>();
        Fill(component);
        return component;
    }

    /// <summary>Gives each empty UI field of a component a blank object, as the prefab would.</summary>
    protected static void Fill(Component component)
    {
        foreach (var field in component.GetType().GetFields())
        {
            var type = field.FieldType;
            if (field.GetValue(component) != null || type.Namespace == null || !type.Namespace.StartsWith("UnityEngine")) continue;
            if (type.IsArray)
                field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
            else if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                var child = Make<Transform>(field.Name, component.transform).gameObject;
                field.SetValue(component, type == typeof(GameObject) ? child : (object)child.AddComponent(type));
            }
        }
        foreach (var field in component.GetType().GetFields())
            if (field.FieldType == typeof(Popup)) field.SetValue(component, component.GetComponent<Popup>());
    }

    /// <summary>A component on a new object whose UI is filled before it wakes, as a scene holds it.</summary>
    protected static T Filled<T>(string name, Transform parent = null) where T : Component
    {
        var component = Make<T>(name, parent, false);
        Fill(component);
        component.gameObject.SetActive(true);
        return component;
    }

    /// <summary>Steps frames until the server's answer has shown, as a player waits for the network.</summary>
    protected static void StepUntil(Func<bool> done)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.Elapsed.TotalSeconds < 10, "timed out waiting for the server");
            System.Threading.Thread.Sleep(1);
            Host.Step();
        }
    }

    protected static bool Shown(Popup popup) { return popup.anim.GetBool("show"); }
}
