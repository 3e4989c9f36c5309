// Stand-in for Unity's Application and PlayerPrefs: data folder from GAME_DATA (else ~/.game_data); prefs in memory, Save() writes playerprefs.txt there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity, where isEditor is read-only.
        /// </summary>
        public static bool isEditor { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string lastOpenedURL { get; private set; }
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Only records the URL, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; }
        internal static void Reset() { isEditor = false; targetFrameRate = -1; lastOpenedURL = null; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        string[] p = line.Split(' ');
                        string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
                        prefs[key] = p[0] == "i" ? int.Parse(value) : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                    }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Prefs)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                lines.Add(kind + " " + Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            }
            System.IO.File.WriteAllLines(File, lines);
        }

        internal static void Reset() { prefs = null; }
    }
}
