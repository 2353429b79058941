// Stand-in for Unity's engine (not Unity): PlayerPrefs, kept in PlayerPrefs.txt in the working directory
// (a line per key: key, type i/f/s and value, tab-separated, with \ \t \n \r escaped); written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> prefs;

        static string FilePath => Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");

        // Read at the first use.
        static Dictionary<string, (char type, string value)> P
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, (char, string)>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var f = line.Split('\t');
                        if (f.Length == 3 && f[1].Length == 1) prefs[Unescape(f[0])] = (f[1][0], Unescape(f[2]));
                    }
                return prefs;
            }
        }

        internal static void Forget() { prefs = null; }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static string Get(string key, char type) => P.TryGetValue(key, out var v) && v.type == type ? v.value : null;
        /// <summary>
        /// Every change is written to the file at once, where Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { P[key] = (type, value); Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static bool HasKey(string key) => P.ContainsKey(key);
        public static void DeleteKey(string key) { if (P.Remove(key)) Save(); }
        public static void DeleteAll() { P.Clear(); Save(); }
        public static void Save() => File.WriteAllLines(FilePath, P.Select(kv => Escape(kv.Key) + "\t" + kv.Value.type + "\t" + Escape(kv.Value.value)));
    }
}
