/*
 * Builds one block of the credits: a localized, upper-cased category title, an optional company
 * name and a stack of CreditsItem rows cloned from a template. Each AddItem moves a running Y
 * cursor down and grows the background sprite's Y scale by the same step, so the box keeps
 * enclosing its rows.
 */
using UnityEngine;

public class CreditsCategory : OmniverseEntity 
{
	#region MEMBERS
	private const float roleSize = 60f;
	private const float nameSize = 90f;
	private const float categorySize = 70f;
	/// <summary>
	/// Y of the last placed row; AddItem only subtracts from it.
	/// </summary>
	private float m_posY = -40;

	[SerializeField]
	private CreditsItem m_itemTemplate;

	float m_boxHeight = 0;
	#endregion

	#region GUI ELEMENTS

	private UILabel m_title
	{
		get
		{
			return transform.FindChild("title").GetComponent<UILabel>();
		}
	}

	public UISprite Base
	{
		get
		{
			return transform.FindChild("base").GetComponent<UISprite>();
		}
	}

	#endregion
	
	#region PROPERTIES

	public string Category 
	{
		set 
		{ 
			if(value != string.Empty)
				m_title.text = LocalizationBen10.Get<string>("credits_" + value).ToUpper();
			else
				m_title.text = string.Empty;
		}
		get
		{
			return m_title.text;
		}
	}

	public void ShowCompanyName(string p_name = "")
	{
		UILabel t_companyName = transform.FindChild("company_name").GetComponent<UILabel>();
		t_companyName.text = p_name.ToUpper();

		// Without a title, rows start higher (cursor at 70) and the box loses the 70 units of
		// title space. This must run before AddItem to affect row placement.
		if(Category == string.Empty)
		{
			//move the box to hidden in categorySize
			m_posY = categorySize;
			Base.transform.localScale = new Vector3(Base.transform.localScale.x, 
			                                        Base.transform.localScale.y - categorySize, 0);
		}
	}

	#endregion
	void Awake()
	{
		if(Localization.instance.currentLanguage == "Arabic")
		{
			m_title.transform.position += 20 * Vector3.down;
		}
	}

	public void AddItem(string p_role, string p_name)
	{
		CreditsItem t_item = Instantiate(m_itemTemplate) as CreditsItem;

		t_item.Name = p_name;
		t_item.Role = p_role;

		bool hasRole = p_role.Trim().Length > 0;
		//move the box to hidden
		if(!hasRole)
		{
			m_posY -= nameSize;
		}
		else
		{
			// Example: from -40, a row with a role lands at -40 - (60 + 90) = -190 and the box
			// grows by 150, while a name-only row moves and grows by 90.
			m_posY -= (roleSize + nameSize);
		}

		t_item.transform.parent = transform;
		t_item.transform.localPosition = new Vector3(0, m_posY, -150);

		float scale = Base.transform.localScale.y + (hasRole ? roleSize : 0) + nameSize;
		Base.transform.localScale = new Vector3(Base.transform.localScale.x, scale, 0);
	}
}
