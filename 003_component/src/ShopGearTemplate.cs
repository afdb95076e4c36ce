using UnityEngine;

/// <summary>
/// One trinket of the Azmuth shop's list; a bought one shows its check. A click dispatches Select
/// with the template as args[0].
/// </summary>
public class ShopGearTemplate : ShopTemplate
{
	#region Properties
	private UISprite m_icon
	{
		get { return transform.FindChild("icon").GetComponent<UISprite>(); }
	}

	private GameObject m_check
	{
		get { return transform.FindChild("check").gameObject; }
	}
	#endregion

	// FILL
	public void Fill(GameCard p_card)
	{
		m_card = p_card;
		m_icon.spriteName = p_card.Sprite;
		m_icon.MakePixelPerfect();
		m_check.SetActive(false);
		m_selected.SetActive(false);
	}

	public void MarkAsBought()
	{
		m_check.SetActive(true);
	}
}
