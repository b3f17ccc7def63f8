// Stand-in for the Unity engine: art, sound, animation and rendering as plain state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; internal set; } = new Rect(0f, 0f, 100f, 100f);
        public Texture2D texture { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>Pixels in memory; EncodeToPNG writes a real PNG of them.</summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        Color32[] pixels;

        public Texture2D() : this(1, 1) { }

        /// <summary>
        /// Format and mipChain are ignored, unlike Unity, which keeps the format given: every
        /// texture here holds one Color32 per pixel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Reads the screen, which is blank here: the pixels become black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(0, 0, 0, 255);
        }

        /// <summary>
        /// Empty: Unity uploads pixel changes to the GPU here.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[y * width + x];
                    raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            var typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);
            s.Write(typed, 0, typed.Length);
            WriteInt(s, (int)Crc(typed));
        }

        static uint Crc(byte[] data)
        {
            uint c = 0xffffffff;
            foreach (var b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xffffffff;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Plays nothing; remembers what it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        public bool isPlaying { get; private set; }
        /// <summary>Host: the clips played once through PlayOneShot.</summary>
        [NonSerialized] public List<AudioClip> shots = new List<AudioClip>();

        /// <summary>
        /// Unlike Unity, isPlaying does not turn false when a non-looping clip ends, and time never
        /// advances.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { shots.Add(clip); }
        /// <summary>
        /// volumeScale is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { shots.Add(clip); }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>Animator parameters and triggers as plain state; no clip is played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;

        /// <summary>
        /// The trigger stays true; Unity resets it when a transition consumes it, and no
        /// transitions run here.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void Play(string stateName) { parameters["state:" + stateName] = true; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
    }

    public class LineRenderer : Renderer
    {
        public Material sharedMaterial = new Material();
        Vector3[] points = new Vector3[2];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public void Clear() { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.CompareTag("MainCamera") && c.enabled) return c;
                return null;
            }
        }

        /// <summary>
        /// Always treated as orthographic with no rotation or viewport rect; p.z passes through,
        /// whereas Unity returns the camera's z plus p.z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }

        /// <summary>
        /// p.z passes through; Unity gives the point's distance from the camera as z.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            var c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) * pixelsPerUnit, Screen.height / 2f + (p.y - c.y) * pixelsPerUnit, p.z);
        }
    }

    /// <summary>Particles as plain state: playing or not, and the module settings the game writes.</summary>
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public class MainModule
        {
            public float duration = 5f;
            public bool loop = true;
            public MinMaxCurve startLifetime = 5f;
        }

        public class CollisionModule
        {
            public bool enabled;
        }

        public class EmissionModule
        {
            public bool enabled = true;
            public MinMaxCurve rateOverTime = 10f;
        }

        [NonSerialized] MainModule mainModule = new MainModule();
        [NonSerialized] EmissionModule emissionModule = new EmissionModule();
        [NonSerialized] CollisionModule collisionModule = new CollisionModule();

        public MainModule main { get { return mainModule; } }
        public EmissionModule emission { get { return emissionModule; } }
        public CollisionModule collision { get { return collisionModule; } }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }
}
