// Stand-in for the Unity engine's PlayerPrefs: integer preferences kept in playerprefs.json under
// Application.persistentDataPath, written on every change and read on first use.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private const string FILE_NAME = "playerprefs.json";

        private static Dictionary<string, int> _values;
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        internal static void Reset()
        {
            _values = null;
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, int>();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each change is written to disk at once. Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        #endregion
    }
}
