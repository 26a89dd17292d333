// Stand-in for the Unity engine: application, screen, time, PlayerPrefs (kept in a file) and logging.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Unknown = 42,
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always "1.0" here, whereas Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static SystemLanguage systemLanguage { get { return Engine.Language; } }
        public static string persistentDataPath { get { return Path.Combine(Engine.DataPath, "files"); } }

        /// <summary>
        /// Only logs the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Log("OpenURL: " + url);
        }
        public static void Quit()
        {
            Engine.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
        // 広告 ID は端末にないので、追跡不可として次のフレームで返す
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            Engine.Later(() => delegateMethod("", false, "advertising identifier is not available"));
            return true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here; Unity reports the real screen resolution.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn Player"; } }
        /// <summary>
        /// A random GUID kept in device.txt, so deleting the data folder gives a new one; Unity
        /// takes the identifier from the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return PlayerPrefsFile.DeviceId; } }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1.0f;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.GameTime; } }
        public static int frameCount { get { return Engine.FrameCount; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("Log: " + message); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        public static void DeleteAll() { PlayerPrefsFile.Data.Clear(); PlayerPrefsFile.Save(); }
        public static bool HasKey(string key) { return PlayerPrefsFile.Data.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefsFile.Data.TryGetValue(key, out var v) && int.TryParse(v.Substring(2), out int i) && v[0] == 'i' ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefsFile.Data.TryGetValue(key, out var v) && v[0] == 'f'
                && float.TryParse(v.Substring(2), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefsFile.Data.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(2) : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static void Save() { PlayerPrefsFile.Save(); }

        /// <summary>
        /// Each set writes the whole file at once, whereas Unity writes PlayerPrefs to disk only on
        /// Save or when the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            PlayerPrefsFile.Data[key] = value;
            PlayerPrefsFile.Save();
        }
    }

    // PlayerPrefs の保存先: データフォルダの prefs.txt (1 行 1 キー、値は型の頭文字付き)
    static class PlayerPrefsFile
    {
        static Dictionary<string, string> data_;
        static string path_;

        public static Dictionary<string, string> Data
        {
            get
            {
                string path = Path.Combine(Engine.DataPath, "prefs.txt");
                if (data_ == null || path != path_)
                {
                    path_ = path;
                    data_ = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (var line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) data_[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                    }
                }
                return data_;
            }
        }
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Data) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllLines(path_, lines);
        }
        public static string DeviceId
        {
            get
            {
                string path = Path.Combine(Engine.DataPath, "device.txt");
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Engine.DataPath);
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(path).Trim();
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}
