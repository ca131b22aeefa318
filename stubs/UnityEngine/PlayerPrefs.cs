// Stand-in for UnityEngine's PlayerPrefs (Unity itself is not here): kept in PlayerPrefs.txt under EngineHost.DataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // One line per key: "i|key|value", "f|key|value" or "s|key|value", key and value escaped.
        static Dictionary<string, object> s_values;

        static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt"); } }

        internal static void ClearCache() { s_values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                string file = FilePath;
                if (!File.Exists(file)) return s_values;
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string[] parts = line.Split('|');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), raw = Unescape(parts[2]);
                    switch (parts[0])
                    {
                        case "i": int i; if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_values[key] = i; break;
                        case "f": float f; if (float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) s_values[key] = f; break;
                        case "s": s_values[key] = raw; break;
                    }
                }
                return s_values;
            }
        }

        /// <summary>
        /// Unlike Unity, which writes prefs to disk only on Save or at quit, every Set here
        /// rewrites the whole file at once.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('|').Append(Escape(kv.Key)).Append('|').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s)
        {
            return s.Replace("%", "%25").Replace("|", "%7C").Replace("\n", "%0A").Replace("\r", "%0D");
        }

        static string Unescape(string s)
        {
            return s.Replace("%0D", "\r").Replace("%0A", "\n").Replace("%7C", "|").Replace("%25", "%");
        }
    }
}
