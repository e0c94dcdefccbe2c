// Stand-in for the Unity engine (not rebuilt here): Debug, Time, Screen, Application, Input, Cursor,
// PlayerPrefs, JsonUtility and Handheld, as plain static classes on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }
    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum CursorLockMode { None, Locked, Confined }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    /// <summary>Writes to stderr.</summary>
    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        private static void Write(string kind, object message) { if (unityLogger.logEnabled) Console.Error.WriteLine(kind + message); }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of one frame at targetFrameRate, or at 60 frames a second when it is 0 or
        /// below, unlike Unity, which measures how long the last frame actually took.
        /// </summary>
        public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>The design size, 750x1334, unless the host sets another.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Ends the loop at the end of this frame, after OnApplicationQuit.</summary>
        public static void Quit() { Player.quitRequested = true; }

        /// <summary>From the machine's locale (LC_ALL, LC_MESSAGES or LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = Environment.GetEnvironmentVariable("LC_ALL") ?? Environment.GetEnvironmentVariable("LC_MESSAGES") ?? Environment.GetEnvironmentVariable("LANG") ?? "";
                if (locale.StartsWith("zh")) return locale.Contains("TW") || locale.Contains("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return locale.StartsWith("en") || locale.StartsWith("C") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        /// <summary>PERSISTENT_DATA_PATH points it elsewhere, so each run can keep its own saved data.</summary>
        public static string persistentDataPath
        {
            get { return Folder(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin")); }
        }
        public static string streamingAssetsPath { get { return Folder(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); } }
        public static string temporaryCachePath { get { return Folder(Path.Combine(Path.GetTempPath(), "unity-standin")); } }

        public static NetworkReachability internetReachability
        {
            // This stub never gives ReachableViaCarrierDataNetwork and counts any available
            // network as local area, whereas Unity tells carrier data apart.
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        private static string Folder(string path) { Directory.CreateDirectory(path); return path; }
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return Player.keysUp.Contains(key); }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a line to stdout, unlike Unity, which vibrates the device.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("[device] vibrate"); }
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath: written by Save() and at Quit, read at the next start.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save() { if (values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }
    }

    /// <summary>Public fields only, as Unity's; hands on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }

        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
    }
}
