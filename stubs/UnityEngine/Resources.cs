// Stand-in for the Unity engine: Resources (host-registered assets, else blank placeholders) and scenes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// What the host registered under a path; else a data asset shipped as Resources/&lt;path&gt;.json
    /// beside the game (a ScriptableObject's fields, its class named by "m_Script"); else a blank
    /// placeholder.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static void Register(string path, Object asset)
        {
            var go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go != null && !go.isAsset)
            {
                if (go.transform.parent != null) go.transform.SetParent(null, false);
                go.isAsset = true;
                Runtime.ParentChanged(go);
            }
            assets[path] = asset;
        }

        internal static void Clear() { assets.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>The asset the host registered under the path; else a blank placeholder named after it.</summary>
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var asset))
            {
                if (type.IsInstanceOfType(asset)) return asset;
                var go = asset as GameObject ?? (asset as Component)?.gameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            var data = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (File.Exists(data))
            {
                asset = JsonUtility.FromAsset(File.ReadAllText(data));
                asset.name = Name(path);
                assets[path] = asset;
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            Object placeholder;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) placeholder = ScriptableObject.CreateInstance(type);
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var go = new GameObject(Name(path), true);
                go.active = false;
                placeholder = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
            }
            else if (type == typeof(GameObject) || type == typeof(Object)) placeholder = new GameObject(Name(path), true);
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) placeholder = (Object)Activator.CreateInstance(type);
            else return null;
            placeholder.name = Name(path);
            assets[path] = placeholder;
            return placeholder;
        }

        static string Name(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        readonly int index;

        internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex; }

        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
    }

    public enum LoadSceneMode { Single = 0 }

    /// <summary>Loads a scene at the end of the frame: every root not kept on load is destroyed,
    /// then sceneLoaded is raised, where the host builds the scene's objects.</summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { Runtime.pendingScene = sceneName; }

        public static void LoadScene(int sceneBuildIndex) { Runtime.pendingScene = Host.SceneAt(sceneBuildIndex); }

        public static Scene GetActiveScene() { return Runtime.activeScene; }

        internal static void RaiseLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }

        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
