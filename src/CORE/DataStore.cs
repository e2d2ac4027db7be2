/*
 * Saved player values by key, kept in PlayerPrefs. A bool is stored as the int 1 or 0; a missing
 * key reads as false, 0 or an empty string.
 */
using UnityEngine;

namespace CORE
{
    public class DataStore
    {
        private static DataStore instance;

        public static DataStore Instance
        {
            get
            {
                return instance ?? (instance = new DataStore());
            }
        }

        public bool ContainsKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key) != 0;
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
