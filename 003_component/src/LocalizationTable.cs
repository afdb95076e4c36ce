using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LocalizationTable
{
    [Serializable]
    public class StringEntry 
    {
        public string Key;
        public string Value;

        public StringEntry() { Key = "new_key"; }
    }
    [Serializable]
    public class AssetEntry
    {
        public string Key;
        public UnityEngine.Object Value;

        public AssetEntry() { Key = "new_key"; }
    }

    // made public for editor script
    public string Name;
    /// <summary>
    /// Used only through Initialize; a key that appears more than once keeps its last value, and
    /// asset keys override string keys.
    /// </summary>
    public List<StringEntry> StringData;
    public List<AssetEntry> AssetData;

    private Dictionary<string, object> m_table;

    public LocalizationTable()
    {
        Name = "new-language";
    }

    // returns value for key (if key is not found, returns an error string)
    public T Get<T>(string p_key)
    {
        // if key is not found, return an error string
        if (!m_table.ContainsKey(p_key))
        {
            // A missing key gives a visible marker for strings and the default value for other
            // types. Get fails until Initialize has run.
            var t = typeof(T);
            if (t.FullName == typeof(string).FullName)
            {
                return (T)((object)("invalid_key[" + p_key + "]"));
            }
            return default(T);          // default is null
        }
        // return value
        return (T)(m_table[p_key]);
    }

    public void Initialize()
    {
        m_table = new Dictionary<string, object>();
        for (int i = 0; i < StringData.Count; ++i)
        {
            m_table[StringData[i].Key] = StringData[i].Value;
        }
        for (int i = 0; i < AssetData.Count; ++i)
        {
            m_table[AssetData[i].Key] = AssetData[i].Value;
        }
    }

}
