using Object = UnityEngine.Object;
using System;
using UnityEngine;
using System.Collections.Generic;

public class LocalizationBen10 : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake; every static accessor that goes through the instance fails until then.
    /// </summary>
    public static LocalizationBen10 instance;

    // made public to access via editor script for Single Source of 
    // Truth backup
    public List<LocalizationTable> Language;
    public bool AutoDetecteLanguage;
    public SystemLanguage DefaultLanguage = SystemLanguage.English;

    public static string CurrentLanguage { get { return m_language; } } 

    private static string m_language = string.Empty;
    private static LocalizationTable m_languageTable = null;

    // returns the value of the key
    public static T Get<T>(string p_key) where T : class
    {
        // extra runtime check for strings atm
        if (typeof(T) == typeof(string))
            return (T)((object)Localization.Localize(p_key));

        if (null == m_languageTable)
        {
            return null;
        }
        return GetFromTable<T>(p_key, m_languageTable);
    }

    // returns value from a given table
    public static T GetFromTable<T>(string p_key, LocalizationTable p_table)
    {
        return p_table.Get<T>(p_key);
    }

    // returns value from language
    public static T GetFromLanguage<T>(string p_key, string p_language)
    {
        // search for language, then get value
        for (int i = 0; i < instance.Language.Count; ++i)
        {
            if (instance.Language[i].Name == p_language)
            {
                return GetFromTable<T>(p_key, instance.Language[i]);
            }
        }
        // An unknown language name gives the default value instead of an error.
        return default(T);
    }
    // set language
    public static void ChangeLanguage(string p_language, bool p_doBroadcast = true)
    {
        instance._ChangeLanguage(p_language, p_doBroadcast);
    }

    void _ChangeLanguage(string p_language, bool p_doBroadcast = true)
    {
        // An unknown language is only warned about; m_language still changes while the previous
        // table stays active.
        if (!Contains(p_language))
        {
            Debug.LogWarning("Localization> Trying to set invalid language (" + p_language + ").");
        }
        m_language = p_language;
        // grab correct language table
        for (int i = 0; i < Language.Count; ++i)
        {
            if (Language[i].Name == m_language)
            {
                m_languageTable = Language[i];
                break;
            }
        }
        // During Awake the broadcast is skipped, since other objects may not be ready yet.
        if (p_doBroadcast)
        {
            NGUITools.Broadcast("OnLocalizationLanguageChanged");
        }
    }

    // pick the system or default language (falls back to the first
    // language in the list if it is not defined)

    void Awake()
    {
        instance = this;
        // With no languages, the tables stay uninitialized and no language is chosen.
        if (0 >= Language.Count)
        {
            Debug.LogError("Localization> There are no languages in the dictionary");
            return;
        }
        // initialize tables
        for (int i = 0; i < Language.Count; ++i)
        {
            Language[i].Initialize();
        }

        string lang;
        if (AutoDetecteLanguage)
        {
            // The SystemLanguage enum name, such as English, must match a table Name exactly.
            lang = Application.systemLanguage.ToString();
        }
        else
        {
            lang = DefaultLanguage.ToString();
        }

        // validate that this language is actually valid
        if (!Contains(lang))
        {
            lang = Language[0].Name;
            Debug.LogWarning("Localization> No valid Languages found for this system. Picking first one.");
        }

        ChangeLanguage(lang, false);
    }
	public bool Contains(string p_language)
    {
        for (int i = 0; i < Language.Count; ++i)
        {
            if (Language[i].Name == p_language)
            {
                return true;
            }
        }
        return false;
    }

}
