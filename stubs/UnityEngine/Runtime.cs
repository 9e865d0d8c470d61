// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, settings, log and PlayerPrefs.
// The host program sets the touches and keys; PlayerPrefs keeps its keys in one plain file
// (UNITY_PLAYERPREFS names it; by default playerprefs.txt in the user's local application data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> key_down = new HashSet<KeyCode>();

        // the fingers on the screen this frame, as the host program sets them
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static bool GetKey(KeyCode key) => key_down.Contains(key);
        public static void SetKey(KeyCode key, bool down) { if (down) key_down.Add(key); else key_down.Remove(key); }

        // after a frame: an ended finger leaves the screen, a moved or new one stands still
        internal static void end_frame()
        {
            touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The host sets the screen size here; in Unity, Screen.width and Screen.height are
        /// read-only.
        /// </summary>
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage { Chinese, English, French, Japanese, Korean, ChineseSimplified, ChineseTraditional, German, Spanish, Unknown }

    public static class Application
    {
        internal static bool quit_requested;

        /// <summary>
        /// Nothing reads this in this stub, so it does not limit the frame rate as it does in
        /// Unity.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static bool isQuitting => quit_requested;
        public static RuntimePlatform platform =>
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;

        // from the machine's culture
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "ko": return SystemLanguage.Korean;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "zh":
                        return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
                            ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void Quit()
        {
            // Unity ends the player; here only a flag is set, and running goes on until the host
            // program checks it.
            quit_requested = true;
            PlayerPrefs.Save();
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// Only logs the URL; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        // no phone here: this machine's name stands for its model
        public static string deviceModel => Environment.MachineName;
    }

    public static class Debug
    {
        // exceptions that reached the player loop, as Unity logs them and goes on
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> keys;

        static string path => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string p && p != ""
            ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ukiyowave", "playerprefs.txt");

        // read back at the first use after a start
        static Dictionary<string, string> all()
        {
            if (keys != null) return keys;
            keys = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) keys[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            return keys;
        }

        internal static void forget() { keys = null; }

        public static int GetInt(string key, int defaultValue = 0) => all().TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) { all()[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, all().Select(k => k.Key + "=" + k.Value));
        }
    }
}
