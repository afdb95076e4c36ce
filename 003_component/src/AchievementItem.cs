/*
 * Drives one achievement tile: setters write text and sprite into child widgets, Show fades them
 * in and greys out incomplete ones, and Hide fades them out. Every widget accessor looks its child
 * up by path again on each access.
 */
using UnityEngine;

public class AchievementItem : OmniverseEntity
{
	public bool IsBadge;

	#region Widgets Accessors
    
    private GameObject m_content
    {
        get { return transform.FindChild("content").gameObject; }
    }
    private UISprite m_icon
    {
        get { return m_content.transform.FindChild("icons/icon").GetComponent<UISprite>(); }
    }
    private UISprite m_base
    {
        get { return m_content.transform.FindChild("base").GetComponent<UISprite>(); }
    }
    private UILabel m_name
    {
        get { return m_content.transform.FindChild("name").GetComponent<UILabel>(); }
    }
    private UILabel m_description
    {
        get { return m_content.transform.FindChild("description").GetComponent<UILabel>(); }
    }

	#endregion

	#region Properties

	public string Title
	{
		set
		{
			m_name.text = value;
		}
	}

	public string Description
	{
		set
		{
			m_description.text = value;
		}
	}

	public string SpriteName
	{
		set
		{
			m_icon.spriteName = value;
		}
	}
	
	#endregion
	
	#region Public Methods
	/// <summary>
	/// An incomplete badge has its icon replaced by the incomplete sprite and its base tinted grey,
	/// overwriting any SpriteName set before; complete badges keep both.
	/// </summary>
	public void Show(bool p_isComplete, float p_delay = 0)
	{
		AnimateAlpha(true);

		if(!p_isComplete)
		{
			var color = new Color(0.3f,0.3f,0.3f,1);
			SpriteName = "badge_incomplete";
			m_base.color = color;
		}

		// Resizes the icon to match whichever sprite it now holds.
		m_icon.MakePixelPerfect();
	}

	public void Hide()
	{
		AnimateAlpha(false);
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Plays each of the four tweens forward to show and in reverse to hide, so each of these
	/// widgets needs a TweenAlpha.
	/// </summary>
	private void AnimateAlpha(bool p_show)
	{
		TweenAlpha alpha = m_base.GetComponent<TweenAlpha>();
		TweenAlpha alpha2 = m_name.GetComponent<TweenAlpha>();
		TweenAlpha alpha3 = m_description.GetComponent<TweenAlpha>();
		TweenAlpha alpha4 = m_icon.GetComponent<TweenAlpha>();
		
		alpha.Play(p_show);
		alpha2.Play(p_show);
		alpha3.Play(p_show);
		alpha4.Play(p_show);
	}

	#endregion
}
