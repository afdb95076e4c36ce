using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One card of the shop's list: its image, name, price and what the profile owns of it. BuyClick
/// opens the shop's buy popup for it; the popup's buttons buy one card (UnitClick) or one of the
/// two larger packs of the same attack or consumable (Pack1Click, Pack2Click), in the currency of
/// the card's price.
/// </summary>
public class ShopItem : OmniverseEntity
{
	#region Variables
	public GameCard m_card;
	public float IntroDelay;
	/// <summary>
	/// The catalogue's packs of the same attack or consumable, smallest first.
	/// </summary>
	private List<GameCard> m_packs = new List<GameCard>();
	#endregion

	#region Properties
	/// <summary>
	/// True when two packs can be offered beside the single card.
	/// </summary>
	public bool HasPacks
	{
		get { return m_packs.Count >= 2; }
	}

	private OmniverseProfileController m_profile
	{
		get { return application.Controller.Profile; }
	}

	private UISprite m_content
	{
		get { return transform.FindChild("content").GetComponent<UISprite>(); }
	}

	private UILabel m_name
	{
		get { return transform.FindChild("item_name").GetComponent<UILabel>(); }
	}

	private UILabel m_price
	{
		get { return transform.FindChild("price").GetComponent<UILabel>(); }
	}

	private UISprite m_currency
	{
		get { return transform.FindChild("currency").GetComponent<UISprite>(); }
	}

	private UILabel m_amountOwned
	{
		get { return transform.FindChild("amount_owned").GetComponent<UILabel>(); }
	}

	private GameObject m_buyButton
	{
		get { return transform.FindChild("buy_btn").gameObject; }
	}

	private TweenScale m_scale
	{
		get { return GetComponent<TweenScale>(); }
	}
	#endregion

	#region Public Functions
	public void Show(GameCard p_card)
	{
		m_card = p_card;
		FindPacks();

		m_content.spriteName = p_card.Sprite;
		m_name.text = LocalizationBen10.Get<string>(NameKey() + p_card.Sprite).ToUpper();
		UpdateState();

		m_scale.delay = IntroDelay;
		m_scale.Play(true);
	}

	public void Hide()
	{
		m_scale.delay = 0;
		m_scale.Play(false);
		// Destroyed after 0.5 s so the shrink tween can play.
		Invoke("Remove", 0.5f);
	}

	public void BuyClick()
	{
		application.UI.MainMenu.AzmuthLab.BuyPopup(this);
	}

	public void UnitClick()
	{
		Buy(m_card);
	}

	public void Pack1Click()
	{
		Buy(m_packs[0]);
	}

	public void Pack2Click()
	{
		Buy(m_packs[1]);
	}
	#endregion

	#region Private Functions
	private void Remove()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// A card is paid in gems when it has a gem price, else in credits. A purchase that goes
	/// through closes the popup and shows what is owned now.
	/// </summary>
	private void Buy(GameCard p_card)
	{
		OmniverseProfileController.Currency currency = p_card.Price.Gems > 0 ? OmniverseProfileController.Currency.Gem : OmniverseProfileController.Currency.Credit;
		ShopScreen shop = application.UI.MainMenu.AzmuthLab;

		if (shop.Purchase(p_card, currency) == OmniverseProfileController.PurchaseError.Success)
		{
			shop.OnBuyCancel();
			UpdateState();
		}
	}

	private void FindPacks()
	{
		m_packs.Clear();
		foreach (GameCard card in application.Game.Card.GetCards(m_card.Category))
		{
			if (card is AttackCard && m_card is AttackCard
				&& ((AttackCard)card).Player == ((AttackCard)m_card).Player
				&& ((AttackCard)card).Type == ((AttackCard)m_card).Type
				&& ((AttackCard)card).Quantity > ((AttackCard)m_card).Quantity)
			{
				m_packs.Add(card);
			}
			else if (card is ConsumableCard && m_card is ConsumableCard
				&& ((ConsumableCard)card).ID == ((ConsumableCard)m_card).ID
				&& ((ConsumableCard)card).Quantity > ((ConsumableCard)m_card).Quantity)
			{
				m_packs.Add(card);
			}
		}
		m_packs.Sort((a, b) => Quantity(a).CompareTo(Quantity(b)));
	}

	private static int Quantity(GameCard p_card)
	{
		return (p_card is AttackCard) ? ((AttackCard)p_card).Quantity : ((ConsumableCard)p_card).Quantity;
	}

	/// <summary>
	/// Attacks and consumables show the count owned. Aliens, proto tools and trinkets are bought
	/// once: an owned one shows as restored and a corrupted one as missing, both without a buy
	/// button.
	/// </summary>
	private void UpdateState()
	{
		m_buyButton.SetActive(true);
		m_amountOwned.text = string.Empty;
		if (m_card.Price.Gems > 0)
		{
			m_price.text = m_card.Price.Gems + string.Empty;
			m_currency.spriteName = "research_point";
		}
		else
		{
			m_price.text = m_card.Price.Credits + string.Empty;
			m_currency.spriteName = "credit_cube";
		}
		m_currency.alpha = 1f;

		switch (m_card.Category)
		{
			case GameCardType.Attack:
				AttackCard attack = (AttackCard)m_card;
				int attacks = attack.Player == CharacterType.Ben10 ? m_profile.Data.GetBen10AttackCardAmount(attack.Type) : m_profile.Data.GetRookAttackCardAmount(attack.Type);
				m_amountOwned.text = string.Format(Localization.Localize("text_azmuthLab_alreadyOwned"), attacks);
				break;
			case GameCardType.Consumable:
				m_amountOwned.text = string.Format(Localization.Localize("text_azmuthLab_alreadyOwned"), m_profile.Data.GetConsumableAmount(((ConsumableCard)m_card).ID));
				break;
			default:
				string stateKey = null;
				if (!m_profile.GetUniqueRemainingCards(m_card.Category).Contains(m_card))
				{
					stateKey = "text_Restored";
				}
				else if (m_profile.GetCorruptedCards(m_card.Category).Contains(m_card))
				{
					stateKey = (m_card.Category == GameCardType.AlienForm) ? "text_MissingDNA" : "item_missing";
				}

				if (stateKey != null)
				{
					m_price.text = LocalizationBen10.Get<string>(stateKey);
					m_currency.alpha = 0f;
					m_buyButton.SetActive(false);
				}
				break;
		}
	}

	private string NameKey()
	{
		switch (m_card.Category)
		{
			case GameCardType.AlienForm:
				return "alienName_";
			case GameCardType.Attack:
				return "cardName_";
			case GameCardType.ProtoTool:
				return "protoName_";
			case GameCardType.Consumable:
				return "consumableName_";
			default:
				return "trinketName_";
		}
	}
	#endregion
}
