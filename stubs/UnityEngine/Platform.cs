// Stand-in for the Unity engine (UnityEngine): the application, a fixed phone screen, touch input, saved preferences kept in memory, resources (missing art loads as a blank placeholder), asset bundles and the engine's exception.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        tvOS = 31
    }

    public static class Application
    {
        /// <summary>The stand-in runs as an Android phone; a test may set another platform.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isPlaying { get { return true; } }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "PersistentData"); } }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Tells every active script, as the engine does; stopping the frame loop is the Player's part.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            StandIn.EngineLoop.Send("OnApplicationQuit");
        }
    }

    /// <summary>A portrait phone screen of fixed size.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 420f; } }
        /// <summary>
        /// The part of the screen no notch or rounded corner covers: the whole screen here.
        /// </summary>
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>No finger is down unless a test sets touches; the mouse follows the first touch, as on a phone.</summary>
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static Vector3 mousePosition { get { return touches.Length > 0 ? (Vector3)touches[0].position : Vector3.zero; } }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && touches.Length > 0 && touches[0].phase == TouchPhase.Began;
        }
    }

    /// <summary>Preferences kept in memory for the run; DeleteAll clears them.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
        }

        public static void DeleteAll()
        {
            s_values.Clear();
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    /// <summary>There is no art on this machine: a prefab, sprite or texture loads as a blank placeholder named after its path, anything else as null. Loaded assets are kept until UnloadUnusedAssets.</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!s_loaded.TryGetValue((path, typeof(T)), out Object asset) || !asset)
            {
                asset = Placeholder(typeof(T), Path.GetFileName(path));
                s_loaded[(path, typeof(T))] = asset;
            }
            return (T)asset;
        }

        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                return new GameObject(name);
            }
            if (type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f);
                sprite.name = name;
                return sprite;
            }
            return type == typeof(Texture2D) || type == typeof(Texture) ? new Texture2D(100, 100) { name = name } : null;
        }

        public static void UnloadUnusedAssets()
        {
            s_loaded.Clear();
        }
    }

    public sealed class AssetBundle : Object
    {
        /// <summary>Any file loads as a bundle named after it; a missing file gives null.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            DestroyImmediate(this);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
