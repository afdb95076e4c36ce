/*
 * Fills its UILabel from a localization key and mirrors it for Arabic. Refresh runs on Start,
 * OnEnable, a key change and a language-change callback. A negative x scale marks the label as
 * already mirrored, so repeated refreshes keep it flipped only once.
 */
using System;
using UnityEngine;
using ArabicSupport;


[RequireComponent(typeof(UILabel))]
public class LocalizedLabel : MonoBehaviour
{
	[SerializeField]
	private string _key = "text_default";
	public string key
	{
		get
		{
			return _key;
		}
		set
		{
			_key = value;
			Refresh();
		}
	}
	bool isRightToLeft
	{
		get
		{
			return transform.localScale.x < 0;
		}
	}
	
	// MonoBehaviour functions
	void Start()
	{
		Refresh();
	}
	
	void OnEnable()
	{
		Refresh();
	}

	void Refresh()
	{
		UILabel label = GetComponent<UILabel>();
		if(label)
		{
			label.text = LocalizationBen10.Get<string>(key);
			// Labels whose font name contains EXO are shown in upper case.
			if(label.font.name.ToUpper().Contains("EXO"))
				label.text = label.text.ToUpper();

			// adjust pivot X offset
			string currentLanguage = Localization.instance.currentLanguage;
			bool isArabic = false;

			if (currentLanguage == "Arabic")
			{
				isArabic = true;
			}

			bool isLeftAlign = false;
			if (label.pivot == UIWidget.Pivot.BottomLeft ||
			    label.pivot == UIWidget.Pivot.Left ||
			    label.pivot == UIWidget.Pivot.TopLeft)
			{
				isLeftAlign = true;
			}

			// A left-pivoted label is shifted by its line width when mirrored or unmirrored, so
			// the flipped text stays in the same area.
			if(isLeftAlign && isArabic && !isRightToLeft)
			{
				//flip to right
				transform.localPosition += label.lineWidth * Vector3.right;
			}
			else if(isLeftAlign && !isArabic && isRightToLeft)
			{
				//flip to left
				transform.localPosition -= label.lineWidth * Vector3.right;
			}
			if(isArabic && !isRightToLeft||
			   !isArabic && isRightToLeft)
			{
				Vector3 tmp = transform.localScale;
				tmp.x = -tmp.x;
				transform.localScale = tmp;
			}
		}
	}

	//callback of LocalizationBen10
	void OnLocalizationLanguageChanged()
	{
		Refresh();
	}
}
