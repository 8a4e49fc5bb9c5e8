// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.txt in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Int and string values by key. Loaded lazily from <c>playerprefs.txt</c> (one key a line:
    /// <c>int|string TAB key TAB value</c>, with backslash, tab and line breaks escaped) and written
    /// back on every change and on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        internal static void Forget() { lock (gate) values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string path = FilePath;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string key = Unescape(parts[1]), value = Unescape(parts[2]);
                        if (parts[0] == "int" && int.TryParse(value, out int i)) values[key] = i;
                        else if (parts[0] == "string") values[key] = value;
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (gate) return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (gate) return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        /// <summary>
        /// Unlike Unity, which holds changes in memory until Save or application quit, each set
        /// here rewrites the whole file at once, so a crash never loses a change and Save does no
        /// extra work.
        /// </summary>
        public static void SetInt(string key, int value) { lock (gate) { Values[key] = value; Write(); } }
        public static void SetString(string key, string value) { lock (gate) { Values[key] = value ?? ""; Write(); } }
        public static bool HasKey(string key) { lock (gate) return Values.ContainsKey(key); }
        public static void DeleteAll() { lock (gate) { Values.Clear(); Write(); } }
        public static void Save() { lock (gate) Write(); }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
                sb.Append(kv.Value is int ? "int" : "string").Append('\t').Append(Escape(kv.Key)).Append('\t')
                  .Append(Escape(kv.Value.ToString())).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
