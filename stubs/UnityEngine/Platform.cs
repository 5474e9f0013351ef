// Stand-in for the Unity engine: logging, application, input, saved preferences, JSON, leaderboards, screen and device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log
    }

    public enum RuntimePlatform
    {
        Android = 11
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }
        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }
        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, new System.Diagnostics.StackTrace(2, false).ToString(), type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Always Android here, whatever the host is, unlike Unity, which reports the platform it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>PERSISTENT_DATA_PATH when set (read at each call), else a folder under local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameSaves");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Engine.HasQuit = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the address, unlike Unity, which opens it.
            Debug.Log("OpenURL: " + url);
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }
    }

    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button)
        {
            return buttons.Contains(button);
        }
        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>Host only: the touch screen (button 0 is a finger held down).</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                buttons.Add(button);
            }
            else
            {
                buttons.Remove(button);
            }
        }

        /// <summary>Host only: a key (Escape is the phone's back key).</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        internal static void Reset()
        {
            buttons.Clear();
            keys.Clear();
        }
    }

    /// <summary>Held in memory; read from PlayerPrefs.json in persistentDataPath on first use of that path, written by Save and DeleteAll.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedPath;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedPath)
                {
                    loadedPath = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path)) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }
        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>Public instance fields only, as Unity's serializer; enums as numbers.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields are included, so private fields marked SerializeField are left out
        /// here. Unity's JsonUtility writes and reads those fields.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } } };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (info.Properties[i].AttributeProvider is System.Reflection.PropertyInfo)
                {
                    info.Properties.RemoveAt(i);
                }
            }
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>The leaderboard service: keeps each board's best score.</summary>
    public static class Social
    {
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long old;
            if (!best.TryGetValue(board, out old) || score > old)
            {
                best[board] = score;
            }
            Debug.Log("Leaderboard " + board + ": reported " + score + ", best " + best[board]);
            if (callback != null)
            {
                // The callback always gets true and the best score lives only in memory, unlike
                // Unity, whose answer comes from the active social platform.
                callback(true);
            }
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + (best.Count == 0 ? "no scores" : string.Join(", ", best.Select(p => p.Key + " best " + p.Value))));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Only logs, unlike Unity, which vibrates the device.
            Debug.Log("Vibrate");
        }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
