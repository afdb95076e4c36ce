using UnityEngine;

/// <summary>
/// One card (alien, attack or proto tool) of the Azmuth shop's list. A click dispatches Select
/// with the template as args[0]. A locked card shows its unlock level, a bought one its check, a
/// corrupted one its noise, and the buy button only shows on a card that is none of these.
/// </summary>
public class ShopItemTemplate : ShopTemplate
{
	#region Variables
	public bool IsLocked;
	private CharacterType m_character;
	private bool m_isBought;
	private bool m_isCorrupted;
	#endregion

	#region Properties
	/// <summary>
	/// The hero an attack card belongs to; the owned count shown is that hero's.
	/// </summary>
	public CharacterType Character
	{
		set
		{
			m_character = value;
			UpdateAmount();
		}
	}

	private UISprite m_content
	{
		get { return transform.FindChild("content").GetComponent<UISprite>(); }
	}

	private UILabel m_amount
	{
		get { return transform.FindChild("amount").GetComponent<UILabel>(); }
	}

	private UILabel m_unlockLevel
	{
		get { return transform.FindChild("unlock_level").GetComponent<UILabel>(); }
	}

	private GameObject m_noise
	{
		get { return transform.FindChild("noise").gameObject; }
	}

	private GameObject m_check
	{
		get { return transform.FindChild("check").gameObject; }
	}

	private GameObject m_buyButton
	{
		get { return transform.FindChild("buy_btn").gameObject; }
	}
	#endregion

	// FILL
	public void Fill(GameCard p_card)
	{
		m_card = p_card;
		IsLocked = false;
		m_isBought = false;
		m_isCorrupted = false;

		m_content.spriteName = p_card.Sprite;
		m_content.color = Color.white;
		m_amount.text = string.Empty;
		m_unlockLevel.gameObject.SetActive(false);
		m_noise.SetActive(false);
		m_check.SetActive(false);
		m_selected.SetActive(false);
		m_buyButton.SetActive(false);
	}

	// LOCK
	public void Lock(int p_unlockLevel)
	{
		IsLocked = true;
		m_unlockLevel.text = p_unlockLevel + string.Empty;
		m_unlockLevel.gameObject.SetActive(true);
		HideBuyButton();
	}

	public void MarkAsBought()
	{
		m_isBought = true;
		m_noise.SetActive(false);
		m_check.SetActive(true);
		HideBuyButton();
	}

	/// <summary>
	/// A corrupted card has to be researched before it can be bought: it shows its noise, tinted
	/// red.
	/// </summary>
	public void MarkAsCorrupted()
	{
		m_isCorrupted = true;
		m_noise.SetActive(true);
		m_content.color = new Color(1f, 0.3f, 0.3f, 1f);
		HideBuyButton();
	}

	/// <summary>
	/// Deselecting also takes the buy button away, so only the selected card shows one.
	/// </summary>
	public override void Select(bool p_selected)
	{
		base.Select(p_selected);
		if (!p_selected)
		{
			HideBuyButton();
		}
	}

	public void ShowBuyButton()
	{
		m_buyButton.SetActive(!IsLocked && !m_isBought && !m_isCorrupted);
	}

	public void HideBuyButton()
	{
		m_buyButton.SetActive(false);
	}

	private void UpdateAmount()
	{
		if (!(m_card is AttackCard))
		{
			m_amount.text = string.Empty;
			return;
		}

		AttackType l_type = ((AttackCard)m_card).Type;
		if (m_character == CharacterType.Ben10)
			m_amount.text = application.Controller.Profile.Data.GetBen10AttackCardAmount(l_type) + string.Empty;
		else
			m_amount.text = application.Controller.Profile.Data.GetRookAttackCardAmount(l_type) + string.Empty;
	}
}
