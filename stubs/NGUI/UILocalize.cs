// Stand-in for NGUI's UILocalize, written for this port: gives the label on its object the text of
// its key in the current language, when it is enabled, when the key is set and when the language
// changes (OnLocalize).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	[SerializeField]
	string m_key;

	public string key
	{
		get { return m_key; }
		set
		{
			m_key = value;
			Localize();
		}
	}

	void OnEnable()
	{
		Localize();
	}

	void OnLocalize(Localization p_localization)
	{
		Localize();
	}

	void Localize()
	{
		UILabel __label = GetComponent<UILabel>();
		if (__label != null && !string.IsNullOrEmpty(m_key)) __label.text = Localization.Localize(m_key);
	}
}
