using UnityEngine;

/// <summary>
/// One consumable of the Azmuth shop's list, with the count the profile owns. A click dispatches
/// Select with the template as args[0].
/// </summary>
public class ShopConsumableTemplate : ShopTemplate
{
	#region Properties
	private UISprite m_content
	{
		get { return transform.FindChild("content").GetComponent<UISprite>(); }
	}

	private UILabel m_amount
	{
		get { return transform.FindChild("amount").GetComponent<UILabel>(); }
	}
	#endregion

	// FILL
	public void Fill(GameCard p_card)
	{
		m_card = p_card;
		m_content.spriteName = p_card.Sprite;
		m_amount.text = application.Controller.Profile.Data.GetConsumableAmount(((ConsumableCard)p_card).ID) + string.Empty;
		m_selected.SetActive(false);
	}
}
