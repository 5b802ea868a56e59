// Stands in for UnityEngine.PlayerPrefs (int values only): kept in "key<TAB>value" lines in persistentDataPath/PlayerPrefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, int>();
                loadedFrom = FilePath;
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    int v;
                    if (p.Length == 2 && int.TryParse(p[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) values[p[0]] = v;
                }
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Unity keeps changes in memory until Save or quit, but here every SetInt rewrites the
            // whole file.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
