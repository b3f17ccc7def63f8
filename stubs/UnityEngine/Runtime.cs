// Stand-in for the Unity engine: the object registry, the lifecycle and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static Scene activeScene = new Scene("", -1);
        internal static string pendingScene;

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static int RootIndex(GameObject go) { return objects.Where(o => o.transform.parent == null).ToList().IndexOf(go); }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Console.Error.WriteLine(e);
            errors.Add(e);
        }

        // ---- messages -------------------------------------------------------------------------

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static bool Has(Object target, string name) { return Find(target.GetType(), name, 0) != null; }

        /// <summary>Calls a message method by name, whatever its access; a returned enumerator runs as a coroutine.</summary>
        internal static object SendMessageIfAny(Object target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(target, args);
                // Any message that returns an IEnumerator is started as a coroutine here, even
                // Awake or Update, which Unity does not run as coroutines.
                if (result is System.Collections.IEnumerator e && target is MonoBehaviour mb && !mb.destroyed)
                    mb.StartCoroutine(e);
                return result;
            }
            catch (Exception e) { Report(e); return null; }
        }

        internal static object Call(Object target, string name)
        {
            var m = Find(target.GetType(), name, 0);
            if (m == null) throw new MissingMethodException(target.GetType().Name, name);
            // A missing method throws here, and RunInvokes reports it so that Host.Step rethrows
            // it. Unity's Invoke only logs an error.
            return m.Invoke(target, null);
        }

        // ---- lifecycle ------------------------------------------------------------------------

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessageIfAny(mb, "Awake");
            }
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.enableSent)
            {
                mb.enableSent = true;
                SendMessageIfAny(mb, "OnEnable");
                if (!mb.started) mb.startQueued = true;
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            SendMessageIfAny(mb, "OnDisable");
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var d in Subtree(child.gameObject)) yield return d;
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (var g in Subtree(go).ToList())
            {
                if (g.activeInHierarchy != active) continue;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (active) Wake(mb);
                    else
                    {
                        Sleep(mb);
                        foreach (var co in coroutines) if (co.owner == mb) co.finished = true;
                    }
                }
            }
        }

        internal static void ParentChanged(GameObject go)
        {
            var root = go.transform.root.gameObject;
            // Unity rejects parenting into a Prefab Asset with an error. This stub allows it and
            // turns the moved subtree into an asset, dropping it from the live objects.
            if (root.isAsset && !go.isAsset)
                foreach (var g in Subtree(go)) { g.isAsset = true; objects.Remove(g); }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
            if (value) Wake(mb); else Sleep(mb);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            // Unity refuses to destroy a Transform and logs an error; this stub ignores that case
            // without any message.
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Sleep(mb);
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToList()) EndComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                var p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) Sleep(mb);
                EndComponent(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) SendMessageIfAny(mb, "OnDestroy");
                foreach (var co in coroutines) if (co.owner == mb) co.finished = true;
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        // ---- invokes --------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        // ---- the frame ------------------------------------------------------------------------

        static List<MonoBehaviour> Running()
        {
            return objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(mb => !mb.destroyed && mb.enableSent).ToList();
        }

        static void RunStarts()
        {
            // Unity has no cap on passes. Here a Start that keeps enabling new scripts stops being
            // followed after 100 passes in one frame.
            for (int guard = 0; guard < 100; guard++)
            {
                var pending = Running().Where(mb => mb.startQueued).ToList();
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.destroyed || !mb.enableSent || !mb.startQueued) continue;
                    mb.startQueued = false;
                    mb.started = true;
                    SendMessageIfAny(mb, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Running())
                if (mb.started && !mb.destroyed && mb.enableSent) SendMessageIfAny(mb, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (co.Ready(endOfFrame)) co.Advance();
            coroutines.RemoveAll(c => c.finished);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.rate, 1e-4f);
                if (inv.owner.destroyed) continue;
                try { Call(inv.owner, inv.method); }
                catch (Exception e) { Report(e); }
            }
        }

        internal static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once per frame here. Unity runs it on its own fixed
            // timestep, zero or more times per frame.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
            if (pendingScene != null) LoadPendingScene();
            Input.EndFrame();
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
                DestroyNow(go);
            // Unity refuses to load a scene that is not in the build settings. This stub loads it
            // anyway, with build index -1.
            activeScene = new Scene(name, Host.BuildIndex(name));
            SceneManager.RaiseLoaded(activeScene);
        }

        internal static void Reset()
        {
            foreach (var go in objects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            errors.Clear();
            pendingScene = null;
            activeScene = new Scene("", -1);
        }
    }

    /// <summary>
    /// The host's handle on the engine stand-in (not Unity's API): steps frames, registers assets
    /// and scene names, and resets everything so each run starts clean.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<string> buildScenes = new List<string>();

        /// <summary>Runs frames of 1/60 s; an exception a script threw is rethrown afterwards.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Runtime.Frame();
            ThrowErrors();
        }

        /// <summary>Runs as many frames as the seconds of unscaled time given.</summary>
        public static void StepSeconds(float seconds) { Step(Mathf.CeilToInt(seconds / FrameTime - 1e-3f)); }

        /// <summary>Rethrows what a script threw since the last step, as Unity would have logged it.</summary>
        public static void ThrowErrors()
        {
            if (Runtime.errors.Count == 0) return;
            var all = Runtime.errors.ToArray();
            Runtime.errors.Clear();
            throw new AggregateException(all);
        }

        /// <summary>Makes an object a Resources asset under the path given.</summary>
        public static void RegisterAsset(string path, Object asset) { Resources.Register(path, asset); }

        /// <summary>
        /// Wires a listener as a scene or prefab file holds it, as Unity's editor call
        /// UnityEventTools.AddPersistentListener does: a method of a target object, kept by Instantiate.
        /// </summary>
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.persistent.Add(call); }

        /// <summary>A new prefab: a GameObject outside every scene, where no lifecycle runs.</summary>
        public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

        /// <summary>The scenes of the build, in build-index order.</summary>
        public static void SetBuildScenes(params string[] names) { buildScenes.Clear(); buildScenes.AddRange(names); }

        internal static int BuildIndex(string name) { return buildScenes.IndexOf(name); }

        internal static string SceneAt(int index) { return index >= 0 && index < buildScenes.Count ? buildScenes[index] : index.ToString(); }

        /// <summary>Loads a scene at once, as Unity loads the first scene when the game starts.</summary>
        public static void StartScene(string name)
        {
            Runtime.pendingScene = name;
            Runtime.Frame();
            ThrowErrors();
        }

        /// <summary>
        /// Ends every object, scene, timer, coroutine and asset. With keepSavedPrefs the saved prefs
        /// file stays and is read again, as when the game restarts; else it is deleted.
        /// </summary>
        public static void Reset(bool keepSavedPrefs = false)
        {
            Runtime.Reset();
            Resources.Clear();
            SceneManager.ClearHandlers();
            buildScenes.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            AudioListener.volume = 1f;
            PlayerPrefs.Restart(keepSavedPrefs);
        }
    }
}
