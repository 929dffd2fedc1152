// Stand-in for Unity's PlayerPrefs (UnityEngine): int/string prefs kept in a plain text file
// "PlayerPrefs.txt" under Application.persistentDataPath, read on first use, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        private static string _loadedFrom;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Prefs().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs()[key] = value;
            // Writes the whole file on every change, including SetString and a DeleteKey that
            // removes a key; Unity keeps changes in memory until Save is called or the application
            // quits.
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Prefs().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs()[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Prefs().Remove(key))
            {
                Save();
            }
        }

        // Lines: type ('i' or 's'), TAB, key, TAB, value; tabs, newlines and backslashes escaped.
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Prefs())
            {
                bool isInt = pair.Value is int;
                string value = isInt ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
                sb.Append(isInt ? 'i' : 's').Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath(), sb.ToString(), new UTF8Encoding(false));
        }

        private static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        }

        // Loads the file the first time it is needed for the current persistentDataPath.
        private static Dictionary<string, object> Prefs()
        {
            string dir = Application.persistentDataPath;
            if (_loadedFrom == dir)
            {
                return Values;
            }
            _loadedFrom = dir;
            Values.Clear();
            string path = FilePath();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3)
                    {
                        continue;
                    }
                    string key = Unescape(parts[1]);
                    string value = Unescape(parts[2]);
                    if (parts[0] == "i")
                    {
                        Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        Values[key] = value;
                    }
                }
            }
            return Values;
        }

        private static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
