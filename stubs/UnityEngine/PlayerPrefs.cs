// Stand-in for the Unity engine: PlayerPrefs, kept in Application.persistentDataPath/PlayerPrefs.txt ("i|s <tab> key <tab> value" a line).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no GetFloat or SetFloat: it holds only int and
    /// string values, and on load it drops any line tagged otherwise.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> cache;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (cache != null) return cache;
                cache = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        if (p[0] == "i" && int.TryParse(v, out int i)) cache[key] = i;
                        else if (p[0] == "s") cache[key] = v;
                    }
                return cache;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }
        /// <summary>
        /// Save writes every key to a UTF-8 text file under Application.persistentDataPath. Unity
        /// keeps PlayerPrefs in a platform-specific store instead.
        /// </summary>
        public static void Save() { Flush(); }

        // Writes the cache to the file (nothing to do when it was never loaded).
        internal static void Flush()
        {
            if (cache == null) return;
            var sb = new StringBuilder();
            var keys = new List<string>(cache.Keys);
            keys.Sort(System.StringComparer.Ordinal);
            foreach (string k in keys)
                sb.Append(cache[k] is int ? "i\t" : "s\t").Append(Escape(k)).Append('\t').Append(Escape(cache[k].ToString())).Append('\n');
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        // Forgets the cache: the next use reads the file again.
        internal static void Drop() { cache = null; }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
                if (c == '\\') sb.Append("\\\\");
                else if (c < ' ' || c == '\x7f' || char.IsSurrogate(c)) sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                if (s[i + 1] == 'u' && i + 5 < s.Length) { sb.Append((char)System.Convert.ToInt32(s.Substring(i + 2, 4), 16)); i += 5; }
                else { sb.Append(s[i + 1]); i++; }
            }
            return sb.ToString();
        }
    }
}
