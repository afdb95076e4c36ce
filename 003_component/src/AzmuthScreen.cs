/*
 * Drives a shop screen with five category tabs: a tab click calls PopulateInventory, which loads
 * that category's cards and hands them to AddItems, which clears the old tiles, lays new ones out
 * in a two-row horizontal strip and preselects the first card. Selecting a tile routes through
 * ChangeSelectedItem, which fills the side panel and records m_selectedCard and m_currency, the
 * state BuyClick later reads when it calls PurchaseCard. After a successful purchase BuyItem
 * refreshes tile ownership, money and the panel. Start must run before any population, since it
 * creates the button list and the three tile lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AzmuthScreen : OmniverseEntity
{
	[SerializeField]
	private AudioClip m_errorFX;

	[SerializeField]
	private AudioClip m_clickFX;

	[SerializeField]
	private ShopItemTemplate m_cardTemplate;

	[SerializeField]
	private ShopConsumableTemplate m_consumableTemplate;

	[SerializeField]
	private ShopGearTemplate m_trinketTemplate;

	/// <summary>
	/// Category of the tiles on screen; set by PopulateInventory and read by every layout, panel
	/// and purchase branch.
	/// </summary>
	private GameCardType m_currentType;

	/// <summary>
	/// Cards fetched for m_currentType; entry i becomes the i-th tile AddItems creates.
	/// </summary>
	private List<GameCard> m_itemsList;

	/// <summary>
	/// Live tiles for the alien, attack and proto tool tabs. At most one of the three tile lists
	/// holds tiles at a time, because AddItems empties all of them through ClearItems before
	/// filling one.
	/// </summary>
	private List<ShopItemTemplate> m_cardsItemsList;

	private List<ShopConsumableTemplate> m_consumablesItemsList;

	private List<ShopGearTemplate> m_trinketsItemsList;

	[SerializeField]
	private UIAtlas m_cardAtlas;

	[SerializeField]
	private UIAtlas m_consumableAtlas;

	/// <summary>
	/// Card shown in the side panel and the target of BuyClick; ChangeSelectedItem(null) keeps it
	/// as it is.
	/// </summary>
	private GameCard m_selectedCard;

	private int m_itemsPerPage;

	private int m_totalItems;

	private int m_currentPage;

	private int m_totalPages;

	private List<MenuButton> m_buttonsList;

	/// <summary>
	/// Currency the selected card is bought with, chosen in ChangeSelectedItem (gems when the gem
	/// price is above zero, otherwise credits) and passed to PurchaseCard.
	/// </summary>
	private OmniverseProfileController.Currency m_currency;

	/// <summary>
	/// Local position UpdatePanelPosition moves the drag panel to; AddItems picks it per category.
	/// </summary>
	private Vector2 m_panelOffset;

	/// <summary>
	/// Profile of the running application, read afresh on each access.
	/// </summary>
	private OmniverseProfileController m_profile
	{
		get
		{
			return base.application.Controller.Profile;
		}
	}

	/// <summary>
	/// These accessors search the child hierarchy on every read and cache nothing, so the child
	/// names used here must match the prefab.
	/// </summary>
	private UIAnchor m_leftAnchor
	{
		get
		{
			return base.transform.FindChild("left_anchor").GetComponent<UIAnchor>();
		}
	}

	private GameObject m_buttons
	{
		get
		{
			return base.transform.FindChild("bottom_anchor/center").gameObject;
		}
	}

	private GameObject m_panel
	{
		get
		{
			return m_leftAnchor.transform.FindChild("panel").gameObject;
		}
	}

	private UIButton m_buyBtn
	{
		get
		{
			return m_panel.transform.FindChild("buy_btn").GetComponent<UIButton>();
		}
	}

	private GameObject m_itemsContainer
	{
		get
		{
			return m_panel.transform.FindChild("items").gameObject;
		}
	}

	private GameObject m_items
	{
		get
		{
			return m_itemsContainer.transform.FindChild("drag_panel").gameObject;
		}
	}

	private UILabel m_amount
	{
		get
		{
			return m_panel.transform.FindChild("amount_owned").GetComponent<UILabel>();
		}
	}

	private MenuButton m_aliensBtn
	{
		get
		{
			return m_buttons.transform.FindChild("aliens").GetComponent<MenuButton>();
		}
	}

	private MenuButton m_protoToolBtn
	{
		get
		{
			return m_buttons.transform.FindChild("proto_tool").GetComponent<MenuButton>();
		}
	}

	private MenuButton m_attacksBtn
	{
		get
		{
			return m_buttons.transform.FindChild("attacks").GetComponent<MenuButton>();
		}
	}

	private MenuButton m_consumablesBtn
	{
		get
		{
			return m_buttons.transform.FindChild("consumables").GetComponent<MenuButton>();
		}
	}

	private MenuButton m_trinketsBtn
	{
		get
		{
			return m_buttons.transform.FindChild("trinkets").GetComponent<MenuButton>();
		}
	}

	/// <summary>
	/// Binds the left anchor to the main UI camera and zeroes both the anchor's local position and
	/// the screen's world position.
	/// </summary>
	public void SetCamera()
	{
		m_leftAnchor.uiCamera = UICamera.mainCamera;
		m_leftAnchor.transform.localPosition = Vector3.zero;
		base.transform.position = Vector3.zero;
	}

	private void Start()
	{
		// Button order here is only the iteration order for SelectButton and LockButtons.
		m_buttonsList = new List<MenuButton>();
		m_buttonsList.Add(m_aliensBtn);
		m_buttonsList.Add(m_attacksBtn);
		m_buttonsList.Add(m_consumablesBtn);
		m_buttonsList.Add(m_protoToolBtn);
		m_buttonsList.Add(m_trinketsBtn);
		m_itemsPerPage = 8;
		m_cardsItemsList = new List<ShopItemTemplate>();
		m_consumablesItemsList = new List<ShopConsumableTemplate>();
		m_trinketsItemsList = new List<ShopGearTemplate>();
		m_amount.text = string.Empty;
	}

	/// <summary>
	/// Plays the panel and item-strip tweens forward to show or backward to hide. Showing schedules
	/// the aliens tab to open after one second; hiding cancels that pending call, so a quick close
	/// does not populate a screen that is leaving, and shortens the strip tween to 0.4 seconds.
	/// </summary>
	public void Show(bool p_show = true)
	{
		TweenPosition component = m_buttons.GetComponent<TweenPosition>();
		TweenPosition component2 = m_panel.GetComponent<TweenPosition>();
		TweenPosition component3 = m_itemsContainer.GetComponent<TweenPosition>();
		if (!p_show)
		{
			component3.duration = 0.4f;
			CancelInvoke("OnAliensClick");
		}
		else
		{
			Invoke("OnAliensClick", 1f);
		}
		component2.Play(p_show);
		component3.Play(p_show);
	}

	/// <summary>
	/// Destroys the screen 0.5 seconds after the hide tweens start.
	/// </summary>
	public void Hide()
	{
		Show(false);
		Invoke("Remove", 0.5f);
	}

	private void Remove()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Each tab handler highlights its own button and repopulates with the matching card type.
	/// </summary>
	public void OnAliensClick()
	{
		SelectButton(m_aliensBtn);
		PopulateInventory(GameCardType.AlienForm);
	}

	public void OnProtoToolClick()
	{
		SelectButton(m_protoToolBtn);
		PopulateInventory(GameCardType.ProtoTool);
	}

	public void OnAttacksClick()
	{
		SelectButton(m_attacksBtn);
		PopulateInventory(GameCardType.Attack);
	}

	public void OnConsumablesClick()
	{
		SelectButton(m_consumablesBtn);
		PopulateInventory(GameCardType.Consumable);
	}

	public void OnTrinketsClick()
	{
		SelectButton(m_trinketsBtn);
		PopulateInventory(GameCardType.Trinket);
	}

	/// <summary>
	/// Selects the given button and deselects the rest; a button not in m_buttonsList leaves all of
	/// them deselected.
	/// </summary>
	private void SelectButton(MenuButton p_button)
	{
		foreach (MenuButton button in m_buttonsList)
		{
			if (button == p_button)
			{
				button.Select();
			}
			else
			{
				button.Deselect();
			}
		}
	}

	/// <summary>
	/// Clears the owned-amount label, resets paging and rebuilds the tiles. The page count uses
	/// integer division by m_itemsPerPage + 1: 20 cards give 20 / 9 + 1 = 3, 8 cards give 1.
	/// AddItems still lays out every card.
	/// </summary>
	public void PopulateInventory(GameCardType p_type)
	{
		m_amount.text = string.Empty;
		m_currentType = p_type;
		m_itemsList = base.application.Game.Card.GetCards(p_type);
		m_totalItems = m_itemsList.Count;
		m_currentPage = 1;
		m_totalPages = m_totalItems / (m_itemsPerPage + 1) + 1;
		AddItems();
	}

	/// <summary>
	/// Lays tiles out in columns of two: an even index opens a new column 350 units to the right on
	/// the top row, an odd index fills the bottom row. num is the column x, num2 the row y, num3
	/// the strip width. For five cards the columns sit at x 0, 350 and 700 (40, 390 and 740 for
	/// consumables, whose first column is set to 40), and num3 ends at 1050.
	/// </summary>
	private void AddItems()
	{
		ClearItems();
		ShopItemTemplate shopItemTemplate = null;
		ShopConsumableTemplate shopConsumableTemplate = null;
		ShopGearTemplate shopGearTemplate = null;
		float num = 0f;
		float num2 = -50f;
		// Drag panel contents that scroll the strip; each tile button forwards drag, press and
		// scroll to it, so a swipe that starts on a tile still scrolls.
		UIDragPanelContents componentInChildren = GetComponentInChildren<UIDragPanelContents>();
		float num3 = 0f;
		for (int i = 0; i < m_totalItems; i++)
		{
			if (m_currentType == GameCardType.Consumable)
			{
				if (i % 2 == 0)
				{
					if (i > 0)
					{
						num += 350f;
					}
					else
					{
						num = 40f;
					}
					num2 = -50f;
					num3 += 350f;
				}
				else
				{
					num2 = -480f;
				}
				shopConsumableTemplate = UnityEngine.Object.Instantiate(m_consumableTemplate) as ShopConsumableTemplate;
				shopConsumableTemplate.transform.parent = m_items.transform;
				shopConsumableTemplate.Position = new Vector3(num, num2, -30f);
				shopConsumableTemplate.Fill(m_itemsList[i]);
				if (componentInChildren != null)
				{
					UIButton componentInChildren2 = shopConsumableTemplate.GetComponentInChildren<UIButton>();
					if (componentInChildren2 != null)
					{
						UIForwardEvents uIForwardEvents = componentInChildren2.gameObject.AddComponent<UIForwardEvents>();
						uIForwardEvents.onDrag = true;
						uIForwardEvents.onPress = true;
						uIForwardEvents.onScroll = true;
						uIForwardEvents.target = componentInChildren.gameObject;
					}
				}
				shopConsumableTemplate.Show(0.05f * (float)i);
			}
			else if (m_currentType == GameCardType.Trinket)
			{
				if (i % 2 == 0)
				{
					if (i > 0)
					{
						num += 350f;
					}
					num2 = -50f;
					num3 += 350f;
				}
				else
				{
					num2 = -440f;
				}
				shopGearTemplate = UnityEngine.Object.Instantiate(m_trinketTemplate) as ShopGearTemplate;
				shopGearTemplate.transform.parent = m_items.transform;
				shopGearTemplate.Position = new Vector3(num, num2, -30f);
				shopGearTemplate.Fill(m_itemsList[i]);
				if (componentInChildren != null)
				{
					UIButton componentInChildren3 = shopGearTemplate.GetComponentInChildren<UIButton>();
					if (componentInChildren3 != null)
					{
						UIForwardEvents uIForwardEvents2 = componentInChildren3.gameObject.AddComponent<UIForwardEvents>();
						uIForwardEvents2.onDrag = true;
						uIForwardEvents2.onPress = true;
						uIForwardEvents2.onScroll = true;
						uIForwardEvents2.target = componentInChildren.gameObject;
					}
				}
				// A trinket that is no longer among the profile's unique remaining cards is shown
				// as bought.
				if (!m_profile.GetUniqueRemainingCards(m_currentType).Contains(shopGearTemplate.Card))
				{
					shopGearTemplate.MarkAsBought();
				}
				shopGearTemplate.Show(0.05f * (float)i);
			}
			else
			{
				if (i % 2 == 0)
				{
					if (i > 0)
					{
						num += 350f;
					}
					num2 = -15f;
					num3 += 350f;
				}
				else
				{
					num2 = -405f;
				}
				shopItemTemplate = UnityEngine.Object.Instantiate(m_cardTemplate) as ShopItemTemplate;
				shopItemTemplate.transform.parent = m_items.transform;
				shopItemTemplate.Position = new Vector3(num, num2, -30f);
				if (componentInChildren != null)
				{
					UIButton componentInChildren4 = shopItemTemplate.GetComponentInChildren<UIButton>();
					if (componentInChildren4 != null)
					{
						UIForwardEvents uIForwardEvents3 = componentInChildren4.gameObject.AddComponent<UIForwardEvents>();
						uIForwardEvents3.onDrag = true;
						uIForwardEvents3.onPress = true;
						uIForwardEvents3.onScroll = true;
						uIForwardEvents3.target = componentInChildren.gameObject;
					}
				}
				shopItemTemplate.Fill(m_itemsList[i]);
				// A card whose unlocking level is above the player's level is locked and shows
				// that level.
				if (shopItemTemplate.Card.UnlockingLevel > m_profile.Level)
				{
					shopItemTemplate.Lock(shopItemTemplate.Card.UnlockingLevel);
				}
				// Alien and proto tool cards are unique: one missing from the remaining list is
				// bought, a corrupted one is marked as such, and the rest show their noise overlay
				// and are unlocked, overriding any level lock set just above.
				if (m_currentType == GameCardType.AlienForm || m_currentType == GameCardType.ProtoTool)
				{
					if (!m_profile.GetUniqueRemainingCards(m_currentType).Contains(shopItemTemplate.Card))
					{
						shopItemTemplate.MarkAsBought();
					}
					else if (m_profile.GetCorruptedCards(m_currentType).Contains(shopItemTemplate.Card))
					{
						shopItemTemplate.MarkAsCorrupted();
					}
					else
					{
						GameObject gameObject = shopItemTemplate.transform.FindChild("noise").gameObject;
						gameObject.SetActive(true);
						shopItemTemplate.IsLocked = false;
					}
				}
				shopItemTemplate.Show(0.05f * (float)i);
			}
			// Default drag panel offset; the switch overrides it for consumables and trinkets.
			m_panelOffset = new Vector2(-15f, 15f);
			switch (m_currentType)
			{
			case GameCardType.AlienForm:
				shopItemTemplate.AddListener(OmniverseUIEvent.Select, ItemCardSelect);
				m_cardsItemsList.Add(shopItemTemplate);
				break;
			case GameCardType.Attack:
				shopItemTemplate.AddListener(OmniverseUIEvent.Select, ItemCardSelect);
				m_cardsItemsList.Add(shopItemTemplate);
				// Attack tiles get a character purely by position: indices 0 to 5 get Ben10, all
				// later ones Rook.
				if (i < 6)
				{
					shopItemTemplate.Character = CharacterType.Ben10;
				}
				else
				{
					shopItemTemplate.Character = CharacterType.Rook;
				}
				break;
			case GameCardType.ProtoTool:
				shopItemTemplate.AddListener(OmniverseUIEvent.Select, ItemCardSelect);
				m_cardsItemsList.Add(shopItemTemplate);
				break;
			case GameCardType.Consumable:
				shopConsumableTemplate.AddListener(OmniverseUIEvent.Select, ItemConsumableSelect);
				m_consumablesItemsList.Add(shopConsumableTemplate);
				m_panelOffset = new Vector2(-50f, 15f);
				break;
			case GameCardType.Trinket:
				shopGearTemplate.AddListener(OmniverseUIEvent.Select, ItemTrinketSelect);
				m_trinketsItemsList.Add(shopGearTemplate);
				m_panelOffset = new Vector2(-45f, 15f);
				break;
			}
		}
		// Stretches the drag collider over all columns: with num3 = 1050 it becomes 1050 wide,
		// centred at 525, spanning x 0 to 1050.
		BoxCollider boxCollider = (BoxCollider)componentInChildren.collider;
		Vector3 center = boxCollider.center;
		center.x = num3 / 2f;
		boxCollider.center = center;
		Vector3 size = boxCollider.size;
		size.x = num3;
		boxCollider.size = size;
		// Preselects the first card so the side panel switches to the new tab; an empty category
		// leaves the panel as it was.
		if (m_itemsList.Count > 0)
		{
			ChangeSelectedItem(m_itemsList[0]);
		}
		// Deferred by half a second; cancelling a pending call first means rapid tab switches
		// apply the offset only once, for the latest tab.
		CancelInvoke("UpdatePanelPosition");
		Invoke("UpdatePanelPosition", 0.5f);
	}

	/// <summary>
	/// Moves the drag panel to m_panelOffset, calling ResetPosition both before and after the move.
	/// </summary>
	private void UpdatePanelPosition()
	{
		UIDraggablePanel component = m_items.GetComponent<UIDraggablePanel>();
		component.ResetPosition();
		m_items.transform.localPosition = new Vector3(m_panelOffset.x, m_panelOffset.y, 0f);
		component.ResetPosition();
	}

	/// <summary>
	/// The event's args is an object array whose first element is the clicked tile, and that tile's
	/// card becomes the selection. Only card tiles also pass their lock state.
	/// </summary>
	private void ItemConsumableSelect(jaldatec.events.BaseEvent p_evt)
	{
		ShopConsumableTemplate p_item = ((object[])p_evt.args)[0] as ShopConsumableTemplate;
		ChangeSelectedItem(p_item.Card);
	}

	private void ItemCardSelect(jaldatec.events.BaseEvent p_evt)
	{
		ShopItemTemplate shopItemTemplate = ((object[])p_evt.args)[0] as ShopItemTemplate;
		ChangeSelectedItem(shopItemTemplate.Card, shopItemTemplate.IsLocked);
	}

	private void ItemTrinketSelect(jaldatec.events.BaseEvent p_evt)
	{
		ShopGearTemplate p_item = ((object[])p_evt.args)[0] as ShopGearTemplate;
		ChangeSelectedItem(p_item.Card);
	}

	/// <summary>
	/// Redraws the side panel for p_card, or for the current selection when p_card is null: preview
	/// sprite and atlas, price and currency, buy button state, ownership texts, name and
	/// description, then the highlight on the matching tile.
	/// </summary>
	public void ChangeSelectedItem(GameCard p_card, bool p_isLocked = false)
	{
		if (p_card != null)
		{
			m_selectedCard = p_card;
		}
		GameObject gameObject = m_panel.transform.FindChild("card_item").gameObject;
		TweenScale component = gameObject.GetComponent<TweenScale>();
		UISprite component2 = gameObject.transform.FindChild("img").GetComponent<UISprite>();
		UISprite component3 = gameObject.transform.FindChild("frame").GetComponent<UISprite>();
		UISprite component4 = gameObject.transform.FindChild("noise").GetComponent<UISprite>();
		UILabel component5 = m_panel.transform.FindChild("price").GetComponent<UILabel>();
		UISprite component6 = m_panel.transform.FindChild("credit_cube_icon").GetComponent<UISprite>();
		UILabel component7 = m_panel.transform.FindChild("item_name").GetComponent<UILabel>();
		UILabel component8 = m_panel.transform.FindChild("item_info").GetComponent<UILabel>();
		component.Reset();
		component.Play();
		// Consumables and trinkets are shown without the card frame.
		if (m_currentType == GameCardType.Consumable || m_currentType == GameCardType.Trinket)
		{
			component3.alpha = 0f;
		}
		else
		{
			component3.alpha = 1f;
		}
		if (m_currentType == GameCardType.Consumable)
		{
			component2.atlas = m_consumableAtlas;
		}
		else if (m_currentType == GameCardType.Trinket)
		{
			component2.atlas = m_consumableAtlas;
		}
		else if (m_currentType == GameCardType.AlienForm || m_currentType == GameCardType.Attack || m_currentType == GameCardType.ProtoTool)
		{
			component2.atlas = m_cardAtlas;
		}
		component2.spriteName = m_selectedCard.Sprite;
		component2.MakePixelPerfect();
		Color color = new Color(0.9607843f, 0.6784314f, 0.078431375f, 1f);
		Color color2 = new Color(0.78431374f, 0.3529412f, 0.9411765f, 1f);
		// The buy button starts enabled; later steps may disable or hide it.
		m_buyBtn.isEnabled = true;
		m_buyBtn.UpdateColor(true, true);
		component6.alpha = 1f;
		// A positive gem price takes precedence over credits. The button stays enabled even when
		// gems are short, so BuyClick reaches PurchaseCard and its NotEnoughGems case opens the
		// buy-gems modal.
		if (m_selectedCard.Price.Gems > 0)
		{
			component5.text = string.Concat(m_selectedCard.Price.Gems, string.Empty);
			component6.spriteName = "research_point";
			m_currency = OmniverseProfileController.Currency.Gem;
			m_buyBtn.isEnabled = true;
			m_buyBtn.UpdateColor(true, true);
			if (m_selectedCard.Price.Gems <= m_profile.Data.Money.Gems)
			{
				component5.color = color2;
			}
			else
			{
				component5.color = new Color(0.78f, 0f, 0f, 1f);
			}
		}
		else
		{
			component5.text = string.Concat(m_selectedCard.Price.Credits, string.Empty);
			component6.spriteName = "credit_cube";
			m_currency = OmniverseProfileController.Currency.Credit;
			// Too few credits disables the button and shows the price in red; the gem branch never
			// disables it.
			if (m_selectedCard.Price.Credits <= m_profile.Data.Money.Credits)
			{
				component5.color = color;
				m_buyBtn.isEnabled = true;
				m_buyBtn.UpdateColor(true, true);
			}
			else
			{
				component5.color = new Color(0.78f, 0f, 0f, 1f);
				m_buyBtn.isEnabled = false;
				m_buyBtn.UpdateColor(false, true);
			}
		}
		// Noise overlay hidden and buy button shown by default; the unique-card branch below may
		// reverse both.
		component4.gameObject.SetActive(false);
		m_buyBtn.gameObject.SetActive(true);
		if (m_currentType == GameCardType.AlienForm || m_currentType == GameCardType.ProtoTool)
		{
			// A unique card that is already owned or still above the player's level shows the
			// restored text, with no price icon and no buy button.
			if (!m_profile.GetUniqueRemainingCards(m_currentType).Contains(m_selectedCard) || m_selectedCard.UnlockingLevel > m_profile.Level)
			{
				m_buyBtn.gameObject.SetActive(false);
				component5.color = new Color(0f, 0.8f, 0f, 1f);
				component5.text = LocalizationBen10.Get<string>("text_Restored");
				component6.alpha = 0f;
			}
			else if (m_profile.GetCorruptedCards(m_currentType).Contains(m_selectedCard))
			{
				component5.color = new Color(0.86f, 0f, 0f, 1f);
				m_buyBtn.gameObject.SetActive(false);
				if (m_selectedCard.Category == GameCardType.AlienForm)
				{
					component5.text = LocalizationBen10.Get<string>("text_MissingDNA");
				}
				else
				{
					component5.text = LocalizationBen10.Get<string>("item_missing");
				}
				component4.gameObject.SetActive(true);
				component6.alpha = 0f;
			}
			else
			{
				component4.gameObject.SetActive(true);
			}
		}
		// Attack and consumable counts go through UpdateAmount; a locked tile also clears the
		// price and disables buying.
		if (m_currentType == GameCardType.Attack || m_currentType == GameCardType.Consumable)
		{
			UpdateAmount();
			if (p_isLocked)
			{
				m_buyBtn.isEnabled = false;
				m_buyBtn.UpdateColor(false, true);
				component5.text = string.Empty;
				component6.alpha = 0f;
			}
		}
		// Localization keys are a category prefix plus the card's sprite name, so an attack card
		// with sprite s uses cardName_s and cardDescription_s.
		string p_key = string.Empty;
		string p_key2 = string.Empty;
		switch (m_currentType)
		{
		case GameCardType.AlienForm:
			p_key = "alienName_";
			p_key2 = "alienDescription_";
			break;
		case GameCardType.Attack:
			p_key = "cardName_";
			p_key2 = "cardDescription_";
			break;
		case GameCardType.ProtoTool:
			p_key = "protoName_";
			p_key2 = "protoDescription_";
			break;
		case GameCardType.Consumable:
			p_key = "consumableName_";
			p_key2 = "consumableDescription_";
			break;
		case GameCardType.Trinket:
			p_key = "trinketName_";
			p_key2 = "trinketDescription_";
			break;
		}
		component7.text = LocalizationBen10.Get<string>(p_key + m_selectedCard.Sprite).ToLower();
		component8.text = LocalizationBen10.Get<string>(p_key2 + m_selectedCard.Sprite).ToLower();
		// Only the card tile list shows a buy button on the selected tile.
		for (int i = 0; i < m_cardsItemsList.Count; i++)
		{
			if (m_cardsItemsList[i].Card == m_selectedCard)
			{
				m_cardsItemsList[i].Select(true);
				m_cardsItemsList[i].ShowBuyButton();
			}
			else
			{
				m_cardsItemsList[i].Select(false);
			}
		}
		for (int j = 0; j < m_consumablesItemsList.Count; j++)
		{
			if (m_consumablesItemsList[j].Card == m_selectedCard)
			{
				m_consumablesItemsList[j].Select(true);
			}
			else
			{
				m_consumablesItemsList[j].Select(false);
			}
		}
		for (int k = 0; k < m_trinketsItemsList.Count; k++)
		{
			if (m_trinketsItemsList[k].Card == m_selectedCard)
			{
				m_trinketsItemsList[k].Select(true);
			}
			else
			{
				m_trinketsItemsList[k].Select(false);
			}
		}
	}

	/// <summary>
	/// Shows how many of the selected card the player owns, through a localized format string.
	/// Attack counts are kept per character, so the card's Player picks the Ben10 or the Rook
	/// tally. Other categories leave the label text as it is but still replay its colour tween.
	/// </summary>
	private void UpdateAmount()
	{
		string format = Localization.Localize("text_azmuthLab_alreadyOwned");
		if (m_currentType == GameCardType.Attack)
		{
			if (((AttackCard)m_selectedCard).Player == CharacterType.Ben10)
			{
				m_amount.text = string.Format(format, m_profile.Data.GetBen10AttackCardAmount(((AttackCard)m_selectedCard).Type));
			}
			else
			{
				m_amount.text = string.Format(format, m_profile.Data.GetRookAttackCardAmount(((AttackCard)m_selectedCard).Type));
			}
		}
		else if (m_currentType == GameCardType.Consumable)
		{
			m_amount.text = string.Format(format, m_profile.Data.GetConsumableAmount(((ConsumableCard)m_selectedCard).ID));
		}
		m_amount.GetComponent<TweenColor>().Reset();
		m_amount.GetComponent<TweenColor>().Play();
	}

	/// <summary>
	/// Re-checks ownership after a purchase or money change: alien, proto tool and trinket tiles
	/// that left the remaining list are marked bought, and bought card tiles lose their buy button.
	/// The selected tile's buy button is shown first, so if that card is bought it is hidden again
	/// in the same pass.
	/// </summary>
	public void UpdateCurrentCards()
	{
		if (m_currentType == GameCardType.AlienForm || m_currentType == GameCardType.ProtoTool)
		{
			for (int i = 0; i < m_cardsItemsList.Count; i++)
			{
				if (m_cardsItemsList[i].Card == m_selectedCard)
				{
					m_cardsItemsList[i].ShowBuyButton();
				}
				if (!m_profile.GetUniqueRemainingCards(m_currentType).Contains(m_cardsItemsList[i].Card))
				{
					m_cardsItemsList[i].MarkAsBought();
					m_cardsItemsList[i].HideBuyButton();
				}
			}
		}
		if (m_currentType == GameCardType.Trinket)
		{
			foreach (ShopGearTemplate trinketItem in m_trinketsItemsList)
			{
				if (!m_profile.GetUniqueRemainingCards(m_currentType).Contains(trinketItem.Card))
				{
					trinketItem.MarkAsBought();
				}
			}
		}
	}

	/// <summary>
	/// Hides each tile and detaches its select listener before dropping it, so a hidden tile can no
	/// longer call ChangeSelectedItem.
	/// </summary>
	private void ClearItems()
	{
		while (m_cardsItemsList.Count > 0)
		{
			ShopItemTemplate shopItemTemplate = m_cardsItemsList[0];
			shopItemTemplate.Hide();
			shopItemTemplate.RemoveListener(OmniverseUIEvent.Select, ItemCardSelect);
			m_cardsItemsList.RemoveAt(0);
		}
		while (m_consumablesItemsList.Count > 0)
		{
			ShopConsumableTemplate shopConsumableTemplate = m_consumablesItemsList[0];
			shopConsumableTemplate.Hide();
			shopConsumableTemplate.RemoveListener(OmniverseUIEvent.Select, ItemConsumableSelect);
			m_consumablesItemsList.RemoveAt(0);
		}
		while (m_trinketsItemsList.Count > 0)
		{
			ShopGearTemplate shopGearTemplate = m_trinketsItemsList[0];
			shopGearTemplate.Hide();
			shopGearTemplate.RemoveListener(OmniverseUIEvent.Select, ItemTrinketSelect);
			m_trinketsItemsList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Walks the chain down to the effect player and returns silently at the first missing link,
	/// using Unity's object truth test.
	/// </summary>
	private void PlaySound(AudioClip p_clip)
	{
		if (!application)
		{
			return;
		}
		if (!application.Game)
		{
			return;
		}
		if (!application.Game.Environment)
		{
			return;
		}
		if (!application.Game.Environment.Effect)
		{
			return;
		}
		application.Game.Environment.Effect.PlaySound(p_clip);
	}

	/// <summary>
	/// Buys m_selectedCard with m_currency, so ChangeSelectedItem must have run first. A Ben10 or
	/// Rook trinket first requires owning its alien or proto tool; otherwise a blocking message is
	/// shown and nothing is bought. On success BuyItem runs and the click sound plays; too few
	/// credits play the error sound; too few gems open the buy-gems modal; the other results do
	/// nothing.
	/// </summary>
	public void BuyClick()
	{
		if (m_selectedCard.Category == GameCardType.Trinket)
		{
			CharacterType type = ((TrinketCard)m_selectedCard).Type;
			if (type == CharacterType.Ben10 && !HasCard())
			{
				base.application.UI.Modal.ShowGenericBlocking("message_alienNotPurchased");
				return;
			}
			if (type == CharacterType.Rook && !HasCard())
			{
				base.application.UI.Modal.ShowGenericBlocking("message_weaponNotPurchased");
				return;
			}
		}
		switch (m_profile.PurchaseCard(m_selectedCard, m_currency))
		{
		case OmniverseProfileController.PurchaseError.Success:
			BuyItem();
			PlaySound(m_clickFX);
			break;
		case OmniverseProfileController.PurchaseError.NotEnoughCredits:
			PlaySound(m_errorFX);
			break;
		case OmniverseProfileController.PurchaseError.NotEnoughGems:
			base.application.UI.Modal.ShowBuyGemsModal();
			break;
		case OmniverseProfileController.PurchaseError.AlreadyOwned:
			break;
		case OmniverseProfileController.PurchaseError.CannotBeBoughtWithCredits:
			break;
		case OmniverseProfileController.PurchaseError.CannotBeBoughtWithGems:
			break;
		case OmniverseProfileController.PurchaseError.SystemError:
			break;
		}
		// Owned counts refresh whatever the purchase result.
		if (m_currentType == GameCardType.Attack || m_currentType == GameCardType.Consumable)
		{
			UpdateAmount();
		}
	}

	/// <summary>
	/// Maps the trinket to its alien type (Ben10) or its proto tool type (Rook), leaving the other
	/// at None, then reports whether any owned alien or proto tool card has that type.
	/// </summary>
	private bool HasCard()
	{
		CharacterType characterType = CharacterType.None;
		ProtoToolType protoToolType = ProtoToolType.None;
		if (((TrinketCard)m_selectedCard).Type == CharacterType.Ben10)
		{
			characterType = TrinketCard.GetAlienFromID(((TrinketCard)m_selectedCard).BenTrinket);
		}
		else if (((TrinketCard)m_selectedCard).Type == CharacterType.Rook)
		{
			protoToolType = TrinketCard.GetWeaponFromID(((TrinketCard)m_selectedCard).RookTrinket);
		}
		foreach (GameCard alienCard in m_profile.GetAlienCardList())
		{
			if (((AlienCard)alienCard).Type == characterType)
			{
				return true;
			}
		}
		foreach (GameCard protoToolCard in m_profile.GetProtoToolCardList())
		{
			if (((ProtoToolCard)protoToolCard).Type == protoToolType)
			{
				return true;
			}
		}
		return false;
	}

	private void BuyItem()
	{
		if (m_selectedCard.Category == GameCardType.AlienForm || m_selectedCard.Category == GameCardType.ProtoTool)
		{
			// Unique cards announce the new item in a modal.
			base.application.UI.Modal.ShowNewItem(m_selectedCard.Sprite, m_selectedCard.Category, -1);
		}
		if ((bool)base.application.UI.Hud)
		{
			base.application.UI.Hud.MoneyDisplay.CurrentCredits = m_profile.Data.Money.Credits;
		}
		// UpdateMoney also calls UpdateCurrentCards, so tile ownership is refreshed twice here.
		UpdateCurrentCards();
		UpdateMoney();
		TweenScale component = m_panel.transform.FindChild("card_item").GetComponent<TweenScale>();
		component.Reset();
		component.Play();
		// Raises the main menu alert when the bought category still has an empty slot.
		if (CheckEmptySlots())
		{
			base.application.UI.MainMenu.ShowAlert();
		}
		// For unique cards and trinkets, after 0.1 seconds every card tile's buy button is hidden
		// and the panel is redrawn for the same selection, now reflecting the purchase.
		if (m_selectedCard.Category == GameCardType.AlienForm || m_selectedCard.Category == GameCardType.ProtoTool || m_selectedCard.Category == GameCardType.Trinket)
		{
			global::jaldatec.system.Timer.Run(0.1f, delegate
			{
				for (int i = 0; i < m_cardsItemsList.Count; i++)
				{
					m_cardsItemsList[i].HideBuyButton();
				}
				ChangeSelectedItem(null);
			});
		}
	}

	/// <summary>
	/// True when the bought card's category has a free slot: an empty attack slot for either
	/// character at the same index, any empty consumable or alien slot, or no equipped trinket of
	/// the trinket's kind. Proto tools and any other category return false.
	/// </summary>
	private bool CheckEmptySlots()
	{
		bool flag = false;
		switch (m_selectedCard.Category)
		{
		case GameCardType.Attack:
		{
			AttackSlot[] ben10AttackSlots = m_profile.Data.Ben10AttackSlots;
			AttackSlot[] rookAttackSlots = m_profile.Data.RookAttackSlots;
			// Rook slots are read with the Ben10 array's indices, so the two arrays are checked in
			// step.
			for (int j = 0; j < ben10AttackSlots.Length; j++)
			{
				if (ben10AttackSlots[j].State == Slot.States.Empty || rookAttackSlots[j].State == Slot.States.Empty)
				{
					return true;
				}
			}
			break;
		}
		case GameCardType.Consumable:
		{
			ConsumableSlot[] consumableSlots = m_profile.Data.ConsumableSlots;
			for (int l = 0; l < consumableSlots.Length; l++)
			{
				if (consumableSlots[l].State == Slot.States.Empty)
				{
					return true;
				}
			}
			break;
		}
		case GameCardType.AlienForm:
			foreach (AlienSlot alienSlot in base.application.Controller.Profile.Data.AlienSlots)
			{
				if (alienSlot.State == Slot.States.Empty)
				{
					return true;
				}
			}
			break;
		case GameCardType.Trinket:
			if (((TrinketCard)m_selectedCard).Type == CharacterType.Ben10 && m_profile.Data.CurrentBenSpecialTrinket == ItemManager.BenSpecialID.None)
			{
				return true;
			}
			if (((TrinketCard)m_selectedCard).Type == CharacterType.Rook && m_profile.Data.CurrentRookSpecialTrinket == ItemManager.RookSpecialID.None)
			{
				return true;
			}
			if (((TrinketCard)m_selectedCard).Type == CharacterType.None && m_profile.Data.CurrentGenericTrinket == ItemManager.GenericID.None)
			{
				return true;
			}
			break;
		}
		return flag;
	}

	/// <summary>
	/// Locks every tab button except p_exception, which is unlocked; with null, all of them are
	/// locked.
	/// </summary>
	public void LockButtons(MenuButton p_exception = null)
	{
		foreach (MenuButton button in m_buttonsList)
		{
			if (button == p_exception)
			{
				button.Unlock();
			}
			else
			{
				button.Lock();
			}
		}
	}

	private void Update()
	{
	}

	private void BuyGemsClick()
	{
		base.application.UI.Modal.ShowBuyGemsModal();
	}

	/// <summary>
	/// Refreshes the main menu's money display and the tiles' ownership marks.
	/// </summary>
	public void UpdateMoney()
	{
		base.application.UI.MainMenu.UpdateMoney();
		UpdateCurrentCards();
	}
}
