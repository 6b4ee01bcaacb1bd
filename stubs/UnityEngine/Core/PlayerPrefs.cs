// Stands in for UnityEngine.PlayerPrefs: kept in <persistentDataPath>/PlayerPrefs.txt, written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        // One entry a line: type (i, f, s), tab, key, tab, value; keys and values escaped.
        static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (s_Values != null && s_LoadedFrom == file)
                {
                    return s_Values;
                }
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = file;
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3)
                        {
                            continue;
                        }
                        string key = Unescape(parts[1]);
                        string value = Unescape(parts[2]);
                        switch (parts[0])
                        {
                            case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                            case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                            default: s_Values[key] = value; break;
                        }
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> e in Values)
            {
                string type = e.Value is int ? "i" : e.Value is float ? "f" : "s";
                string value = e.Value is float ? ((float)e.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(e.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change rewrites the whole file at once here, while Unity keeps changes in
            // memory and writes them on Save or on a normal quit.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                // As in Set, a removal is written at once; Unity's DeleteKey waits for Save or a
                // quit.
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            // Clears and writes the empty file at once, unlike Unity, which writes on Save or
            // quit.
            Save();
        }
    }
}
