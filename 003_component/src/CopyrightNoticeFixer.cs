/*
 * For Arabic, rewrites the label's processed text around its first '1': "ab cd1ef" becomes " cda
 * 1ef".
 */
using System;
using UnityEngine;
using ArabicSupport;

public class CopyrightNoticeFixer : MonoBehaviour {
	
	private void PostProcessFixedText() {
		if (Localization.instance.currentLanguage == "Arabic") {
			UILabel label = GetComponent<UILabel>();
			String[] parts = label.processedText.Split(new Char[] {'1'});
			label.processedText = (parts[0].Substring(2) + parts[0][0] + " 1" + parts[1]);
		}
	}

} // end class CopyrightNoticeFixer
