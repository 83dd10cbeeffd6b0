// Stands in for UnityEngine.PlayerPrefs: kept in <persistentDataPath>/PlayerPrefs.txt, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
    public static class PlayerPrefs {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values {
            get {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        internal static void Reload() { s_Values = null; }

        // One entry per line: type letter (i, f, s), tab, escaped key, tab, escaped value.
        static void Load() {
            s_Values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0]) {
                    case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "s": s_Values[key] = value; break;
                }
            }
        }

        public static void Save() {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values) {
                string type, value;
                if (kv.Value is int) { type = "i"; value = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float) { type = "f"; value = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
                else { type = "s"; value = (string)kv.Value; }
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
            File.Move(tmp, path, true);
        }

        static string Escape(string s) {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s) {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                } else {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        static void Set(string key, object value) {
            object old;
            if (Values.TryGetValue(key, out old) && Equals(old, value)) {
                return;
            }
            Values[key] = value;
            // Every changed value rewrites the whole file at once, while Unity keeps changes in
            // memory until Save is called or the application quits; setting a key to the value it
            // already holds writes nothing.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }    }
}
