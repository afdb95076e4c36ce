/*
 * One credits row. The role is treated as a "credits_" localization key and upper-cased, with
 * empty staying empty. The name is only upper-cased, and for Arabic Awake moves the name label 20
 * units down.
 */
using UnityEngine;

public class CreditsItem : OmniverseEntity
{
	#region GUI ELEMENTS
	private UILabel m_role
	{
		get
		{
			return transform.FindChild("role").GetComponent<UILabel>();
		}
	}

	private UILabel m_name
	{
		get
		{
			return transform.FindChild("name").GetComponent<UILabel>();
		}
	}
	#endregion

	#region PROPERTIES
	public string Role
	{
		set
		{
			if(value != string.Empty)
				m_role.text = LocalizationBen10.Get<string>("credits_" + value).ToUpper();
			else
				m_role.text = string.Empty;
		}
	}

	public string Name
	{
		set
		{
			m_name.text = value.ToUpper();
		}
	}
	#endregion

	void Awake()
	{
		if(Localization.instance.currentLanguage == "Arabic")
		{
			m_name.transform.position += 20 * Vector3.down;
		}
	}
}
