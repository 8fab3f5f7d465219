// Stand-in for Unity's PlayerPrefs, kept in memory for the process.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return HasKey(key) ? prefs[key] : "";
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Non-numeric strings throw here; Unity returns defaultValue.
            return HasKey(key) ? int.Parse(prefs[key]) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value.ToString();
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }
}
