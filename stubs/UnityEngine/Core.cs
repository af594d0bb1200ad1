// Stand-in for the Unity engine's core types and services (maths, time, input, logging, assets,
// audio, animation, camera, PlayerPrefs, scene loading). Not Unity's code: only what the game's
// scripts and host/ call, enough to run them headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same sequence until InitState is called; Unity
        /// seeds its generator differently at each start.
        /// </summary>
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>
        /// Never returns max, because NextDouble stays below 1; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        /// <summary>max is exclusive; an empty range gives min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 s per frame, whatever the real time, unlike Unity, which reports the last
        /// frame's duration; so WaitForHeroMove's 3 s cap always ends after 150 frames.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keyDown == key; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>
        /// Prints the address instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open " + url + "]"); }

        /// <summary>The scene loads after the next frame, so one frame shows the loading panel.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(name, 2); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Art and sound are missing: a Sprite or AudioClip path gives a blank placeholder named
    /// after the path; any other path gives the prefab the start registered, else null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip))
                return EngineHost.prefabs.TryGetValue(path, out Object prefab) ? prefab as T : null;
            if (!placeholders.TryGetValue(typeof(T).Name + path, out Object asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = path;
                placeholders[typeof(T).Name + path] = asset;
            }
            return (T)asset;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class Animation : Behaviour
    {
        public string state;
        /// <summary>
        /// Always returns true and only records the name; Unity returns false when the animation
        /// cannot be played.
        /// </summary>
        public bool Play(string animationName) { state = animationName; return true; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { isPlaying = false; }
    }

    /// <summary>Kept in a plain JSON file: env PLAYERPREFS_FILE, else playerprefs.json in the working
    /// folder, so a second start sees what the first saved.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            Data.Int.Remove(key); Data.Float.Remove(key); Data.String.Remove(key);
            into[key] = value;
        }

        static T Get<T>(Dictionary<string, T> from, string key, T defaultValue)
        {
            return from.TryGetValue(key, out T value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(Data.Int, key, value); }
        public static void SetFloat(string key, float value) { Set(Data.Float, key, value); }
        public static void SetString(string key, string value) { Set(Data.String, key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.Int, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(Data.Float, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Data.String, key, defaultValue); }

        public static void Save()
        {
            if (store != null)
                File.WriteAllText(FilePath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName, 0); }
    }
}
