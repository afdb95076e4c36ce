/*
 * Points each reference font at a language-specific font through its replacement field. Awake sets
 * the static instance and applies the current language. GetFontForLanguage returns the first
 * special font that lists the language. Otherwise it returns the entry's default font, or the
 * original font when no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageController : MonoBehaviour {

	public static LanguageController instance;

	[System.Serializable]
	public class LanguageEntry {
		public UIFont Font;
		public string[] Languges;
	}
	
	[System.Serializable]
	public class FontEntry {
		public UIFont ReferenceFont;
		public UIFont DefaultFont;
		public LanguageEntry[] SpecialFonts;
	}
	public List<FontEntry> ReplacementData;

	// Use this for initialization
	void Awake () {
		instance = this;
		OnLocalize(Localization.instance);
	}

	public UIFont GetFontForLanguage(UIFont p_original, string p_language) {
		foreach(FontEntry k_entry in ReplacementData) {
			if(k_entry.ReferenceFont == p_original) {
				foreach(LanguageEntry l_entry in k_entry.SpecialFonts) {
					foreach(string l_lang in l_entry.Languges) {
						if(p_language == l_lang) {
							return l_entry.Font;
						}
					}
				}
				// Reached when the entry matches the font but none of its special fonts lists the
				// language.
				return k_entry.DefaultFont;
			}
		}
		return p_original;
	}

	void OnLocalize (Localization loc) {
		foreach(FontEntry k_entry in ReplacementData) {
			k_entry.ReferenceFont.replacement = GetFontForLanguage(k_entry.ReferenceFont, loc.currentLanguage);
		}
	}
}
