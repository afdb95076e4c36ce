// Stand-in for NGUI's Localization, written for this port: the game's strings in each language.
// Each language is a text asset named after it, of "key = value" lines (blank lines and lines
// starting with "//" are skipped). A key missing from the language answers itself. The chosen
// language is kept in the prefs; until one is chosen it is startingLanguage, or else the first
// language. Changing it sends OnLocalize(this) to every active object. As in the copy of NGUI that
// the game shipped with, Get also reads a key in a language other than the current one.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	const string PREFS_KEY = "Language";

	static Localization s_instance;

	public string startingLanguage;
	public TextAsset[] languages;
	string m_language;
	readonly Dictionary<string, Dictionary<string, string>> m_tables = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>
	/// The scene's Localization; one with no languages is made when the scene has none.
	/// </summary>
	public static Localization instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<Localization>();
				if (s_instance == null)
				{
					GameObject __go = new GameObject("_Localization");
					DontDestroyOnLoad(__go);
					s_instance = __go.AddComponent<Localization>();
				}
			}
			return s_instance;
		}
	}

	public string currentLanguage
	{
		get
		{
			if (string.IsNullOrEmpty(m_language))
			{
				string __saved = PlayerPrefs.GetString(PREFS_KEY);
				if (Table(__saved) != null) m_language = __saved;
				else if (Table(startingLanguage) != null) m_language = startingLanguage;
				else if (languages != null && languages.Length > 0 && languages[0] != null) m_language = languages[0].name;
			}
			return m_language;
		}
		set
		{
			if (value == m_language) return;
			if (Table(value) == null)
			{
				Debug.LogError("Localization: no language called " + value);
				return;
			}
			m_language = value;
			PlayerPrefs.SetString(PREFS_KEY, value);
			NGUITools.Broadcast("OnLocalize", this);
		}
	}

	void Awake()
	{
		if (s_instance == null) s_instance = this;
	}

	/// <summary>
	/// The key's text in the current language, or the key itself.
	/// </summary>
	public string Get(string p_key)
	{
		return Get(p_key, currentLanguage);
	}

	/// <summary>
	/// The key's text in the given language, or the key itself.
	/// </summary>
	public string Get(string p_key, string p_language)
	{
		Dictionary<string, string> __table = Table(p_language);
		string __value;
		return __table != null && __table.TryGetValue(p_key, out __value) ? __value : p_key;
	}

	public static string Localize(string p_key)
	{
		return instance.Get(p_key);
	}

	/// <summary>
	/// The language's strings, read from its text asset on first use; null for an unknown language.
	/// </summary>
	Dictionary<string, string> Table(string p_language)
	{
		if (string.IsNullOrEmpty(p_language) || languages == null) return null;
		Dictionary<string, string> __table;
		if (m_tables.TryGetValue(p_language, out __table)) return __table;
		foreach (TextAsset __asset in languages)
		{
			if (__asset == null || __asset.name != p_language) continue;
			__table = new Dictionary<string, string>();
			foreach (string __line in __asset.text.Split('\n'))
			{
				string __trimmed = __line.Trim();
				int __equals = __trimmed.IndexOf('=');
				if (__trimmed.StartsWith("//") || __equals <= 0) continue;
				__table[__trimmed.Substring(0, __equals).Trim()] = __trimmed.Substring(__equals + 1).Trim();
			}
			m_tables[p_language] = __table;
			return __table;
		}
		return null;
	}
}
