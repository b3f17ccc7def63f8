// Stand-in for the Unity engine: JsonUtility, WWW, the Android bridge (no Java VM here), and the
// Assertions, Serialization, Playables and Timeline types the game names.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// JSON of the public and [SerializeField] fields, handed on to System.Text.Json. Fields may
    /// hold arrays and lists, but as in Unity the top level must be an object: an array gives "{}"
    /// and is not read back.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            var fields = info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)));
            foreach (var f in fields)
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                var field = f;
                p.Get = o => field.GetValue(o);
                p.Set = (o, v) => field.SetValue(o, v);
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) { return obj == null ? "" : obj is Array ? "{}" : JsonSerializer.Serialize(obj, obj.GetType(), options); }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        /// <summary>A ScriptableObject from an asset file: its class is named by "m_Script".</summary>
        internal static ScriptableObject FromAsset(string json)
        {
            string script = JsonDocument.Parse(json).RootElement.GetProperty("m_Script").GetString();
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null);
            return (ScriptableObject)FromJson(json, type);
        }

        /// <summary>An empty string gives null, as in Unity; JSON or a type that is not an object throws.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type.IsArray || !json.TrimStart().StartsWith("{")) throw new ArgumentException("JSON must represent an object type.");
            return JsonSerializer.Deserialize(json, type, options);
        }
    }

    /// <summary>A plain web request through HttpClient, usable as a yield.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> request;

        public WWW(string url) { request = client.GetByteArrayAsync(url); }

        public override bool keepWaiting { get { return !request.IsCompleted; } }
        public bool isDone { get { return request.IsCompleted; } }
        public byte[] bytes { get { return request.IsCompletedSuccessfully ? request.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }

        public void Dispose() { }
    }

    /// <summary>There is no Java VM: statics and results are the default, calls do nothing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Named by an import only.</summary>
    public static class Assert { }
}

namespace UnityEngine.Serialization
{
    /// <summary>Named by an import only.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { }
}

namespace UnityEngine.Playables
{
    public struct PlayableGraph { }

    public struct Playable { }

    public class PlayableBehaviour { }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    /// <summary>A playable made from a behaviour template; nothing plays it here.</summary>
    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) { return new ScriptPlayable<T>(); }

        public static implicit operator Playable(ScriptPlayable<T> playable) { return new Playable(); }
    }
}

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }
}
