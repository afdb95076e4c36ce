using System.Collections.Generic;
using UnityEngine;
using jaldatec.events;

/// <summary>
/// The loadout screen. Its tabs show the heroes' attack slots (the loadout), the alien slots, the
/// consumable slots and the gear (proto tools and trinkets). Clicking a deck slot (DeckCardSelect)
/// opens the inventory of the cards that can go in it; clicking an inventory card
/// (InventoryCardSelect) opens its details (DeckItem), whose equip button comes back here through
/// EquipCard, EquipConsumable or SwitchTrinket. UpdateProfile writes the attack and consumable
/// slots the deck tiles hold into the profile.
/// </summary>
public class DeckSetupScreen : OmniverseEntity
{
	#region Variables
	[SerializeField]
	private ItemTemplate m_itemTemplate;

	[SerializeField]
	private ConsumableTemplate m_consumableTemplate;

	[SerializeField]
	private GearSlotView m_gearTemplate;

	[SerializeField]
	private DeckItem m_deckItem;

	/// <summary>
	/// Deck tiles of the prefab: tile i stands for the profile's slot i.
	/// </summary>
	public List<ItemTemplate> BenAttackList;
	public List<ItemTemplate> RookAttackList;
	public List<ConsumableTemplate> ConsumableList;

	/// <summary>
	/// One gear slot per trinket family, told apart by its character: Ben10, Rook or None.
	/// </summary>
	public List<GearSlotView> GearList;

	public AlienSlotsView AlienSlots;

	/// <summary>
	/// Inventory tiles, built for the slot being filled.
	/// </summary>
	[HideInInspector]
	public List<ItemTemplate> InventoryItems = new List<ItemTemplate>();
	private List<ConsumableTemplate> m_inventoryConsumables = new List<ConsumableTemplate>();
	private List<GearSlotView> m_inventoryGear = new List<GearSlotView>();

	private ItemTemplate m_selectedAttackSlot;
	private ConsumableTemplate m_selectedConsumableSlot;
	private DeckItem m_details;
	private GameCard m_detailsCard;
	#endregion

	#region Properties
	private OmniverseProfile m_data
	{
		get { return application.Controller.Profile.Data; }
	}

	private GameObject m_loadout
	{
		get { return transform.FindChild("content/loadout").gameObject; }
	}

	private GameObject m_consumables
	{
		get { return transform.FindChild("content/consumables").gameObject; }
	}

	private GameObject m_stats
	{
		get { return transform.FindChild("content/stats").gameObject; }
	}

	private Transform m_inventory
	{
		get { return transform.FindChild("content/inventory"); }
	}

	private Transform m_buttons
	{
		get { return transform.FindChild("bottom_anchor/center/content"); }
	}
	#endregion

	#region Public Functions
	public void SetCamera()
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		anchor.uiCamera = UICamera.mainCamera;
		anchor.transform.localPosition = Vector3.zero;

		transform.position = Vector3.zero;
	}

	public void Show()
	{
		OnReturnButtonClick();
		RefreshAlerts();
	}

	/// <summary>
	/// The screen is destroyed half a second later, once the inventory tiles have shrunk away.
	/// </summary>
	public void Hide()
	{
		HideInventory(false);
		Invoke("Remove", 0.5f);
	}

	public void RefreshAlerts()
	{
		m_buttons.FindChild("aliens/alert").gameObject.SetActive(application.UI.MainMenu.NewAlienToEquipAlert);
		m_buttons.FindChild("stats/alert").gameObject.SetActive(application.UI.MainMenu.NewProtoToEquipAlert);
	}

	/// <summary>
	/// The loadout: both heroes' attack slots.
	/// </summary>
	public void OnReturnButtonClick()
	{
		ShowTab(m_loadout);
		FillAttackSlots(BenAttackList, m_data.Ben10AttackSlots, CharacterType.Ben10);
		FillAttackSlots(RookAttackList, m_data.RookAttackSlots, CharacterType.Rook);
	}

	public void OnAliensButtonClick()
	{
		ShowTab(AlienSlots.gameObject);
		AlienSlots.Show();
		application.UI.MainMenu.NewAlienToEquipAlert = false;
		RefreshAlerts();
	}

	public void OnConsumablesButtonClick()
	{
		ShowTab(m_consumables);
		FillConsumableSlots();
	}

	/// <summary>
	/// The gear: the trinket slots, with the proto tools and trinkets owned in the inventory.
	/// </summary>
	public void OnStatsButtonClick()
	{
		ShowTab(m_stats);
		FillGearSlots();
		PopulateGear();
		application.UI.MainMenu.NewProtoToEquipAlert = false;
		RefreshAlerts();
	}

	/// <summary>
	/// The attack cards the hero owns.
	/// </summary>
	public void PopulateInventory(CharacterType p_character)
	{
		ClearInventory(true);
		List<GameCard> cards = application.Controller.Profile.GetAttackCardList(p_character);
		for (int i = 0; i < cards.Count; i++)
		{
			AddInventoryItem(cards[i], i);
		}
	}

	/// <summary>
	/// The aliens owned, for the alien slot selected in AlienSlots; false takes them away.
	/// </summary>
	public void ShowAliensInventory(bool p_show = true)
	{
		if (!p_show)
		{
			HideInventory(false);
			return;
		}

		ClearInventory(true);
		List<GameCard> cards = InventoryCards(GameCardType.AlienForm);
		for (int i = 0; i < cards.Count; i++)
		{
			AddInventoryItem(cards[i], i);
		}
	}

	/// <summary>
	/// Takes the inventory tiles and the details away (at once, or shrinking first) and deselects
	/// the deck slot.
	/// </summary>
	public void HideInventory(bool p_instant)
	{
		ClearInventory(p_instant);

		if (m_selectedAttackSlot != null)
		{
			m_selectedAttackSlot.Select(false);
			m_selectedAttackSlot = null;
		}

		if (m_selectedConsumableSlot != null)
		{
			m_selectedConsumableSlot.Select(false);
			m_selectedConsumableSlot = null;
		}
	}

	/// <summary>
	/// True when the profile owns a card of this category, or with p_unequippedOnly one that is not
	/// equipped yet.
	/// </summary>
	public bool CheckInventory(GameCardType p_type, bool p_unequippedOnly)
	{
		foreach (GameCard card in InventoryCards(p_type))
		{
			if (!p_unequippedOnly || !IsEquipped(card))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts the attack in the selected slot of its hero, or else in the hero's first empty slot.
	/// </summary>
	public void EquipCard(GameCard p_card)
	{
		List<ItemTemplate> slots = (((AttackCard)p_card).Player == CharacterType.Ben10) ? BenAttackList : RookAttackList;
		ItemTemplate slot = m_selectedAttackSlot;
		if (slot == null || !slots.Contains(slot))
		{
			slot = slots.Find(x => x.State == Slot.States.Empty);
		}

		if (slot == null)
		{
			return;
		}

		slot.Fill(p_card);
		UpdateProfile();
		HideInventory(false);
	}

	/// <summary>
	/// Puts the consumable in the selected slot, or else in the first empty one.
	/// </summary>
	public void EquipConsumable(GameCard p_card)
	{
		ConsumableTemplate slot = m_selectedConsumableSlot;
		if (slot == null)
		{
			slot = ConsumableList.Find(x => x.State == Slot.States.Empty);
		}

		if (slot == null)
		{
			return;
		}

		slot.Fill(p_card, ((ConsumableCard)p_card).ID);
		slot.State = Slot.States.Filled;
		UpdateProfile();
		HideInventory(false);
	}

	/// <summary>
	/// Makes the trinket the current one of its family; null takes off the trinket whose details
	/// are open.
	/// </summary>
	public void SwitchTrinket(GameCard p_card)
	{
		TrinketCard trinket = (TrinketCard)((p_card != null) ? p_card : m_detailsCard);
		bool equip = (p_card != null);

		switch (trinket.Type)
		{
			case CharacterType.Ben10:
				m_data.CurrentBenSpecialTrinket = equip ? trinket.BenTrinket : BenSpecialTrinketID.None;
				break;
			case CharacterType.Rook:
				m_data.CurrentRookSpecialTrinket = equip ? trinket.RookTrinket : RookSpecialTrinketID.None;
				break;
			default:
				m_data.CurrentGenericTrinket = equip ? trinket.GenericTrinket : GenericTrinketID.None;
				break;
		}

		OnStatsButtonClick();
	}

	/// <summary>
	/// Every filled attack and consumable tile of the deck fills the profile's slot of the same
	/// index with its card; the other slots are left as they are.
	/// </summary>
	public void UpdateProfile()
	{
		WriteAttackSlots(BenAttackList, m_data.Ben10AttackSlots);
		WriteAttackSlots(RookAttackList, m_data.RookAttackSlots);

		for (int i = 0; i < ConsumableList.Count; i++)
		{
			ConsumableTemplate tile = ConsumableList[i];
			if (tile.State == Slot.States.Filled)
			{
				ConsumableSlot slot = m_data.ConsumableSlots[i];
				slot.State = Slot.States.Filled;
				slot.Type = ((ConsumableCard)tile.Card).Type;
				slot.ID = tile.ID;
			}
		}
	}
	#endregion

	#region Private Functions
	private void Remove()
	{
		Destroy(gameObject);
	}

	private void ShowTab(GameObject p_tab)
	{
		HideInventory(true);
		m_loadout.SetActive(p_tab == m_loadout);
		AlienSlots.gameObject.SetActive(p_tab == AlienSlots.gameObject);
		m_consumables.SetActive(p_tab == m_consumables);
		m_stats.SetActive(p_tab == m_stats);
	}

	private void FillAttackSlots(List<ItemTemplate> p_tiles, AttackSlot[] p_slots, CharacterType p_character)
	{
		for (int i = 0; i < p_tiles.Count; i++)
		{
			ItemTemplate tile = p_tiles[i];
			AttackSlot slot = p_slots[i];
			tile.CardContext = ItemTemplate.Context.Deck;
			tile.Character = p_character;
			tile.Index = i;

			switch (slot.State)
			{
				case Slot.States.Filled:
					tile.Fill(application.Game.Card.GetAttackCard(p_character, slot.Type));
					break;
				case Slot.States.Empty:
					tile.Empty();
					break;
				case Slot.States.Locked:
					tile.Lock(false, slot.UnlockLevel);
					break;
				case Slot.States.Available:
					tile.Lock(true);
					break;
			}
			tile.State = slot.State;
			tile.Locked = (slot.State == Slot.States.Locked);
			tile.Delay = i * 0.05f;
			tile.GetComponent<TweenScale>().Play(true);

			// Removing before adding keeps a refill from stacking handlers.
			tile.RemoveListener(OmniverseUIEvent.DeckCardSelect, OnDeckCardSelect);
			tile.AddListener(OmniverseUIEvent.DeckCardSelect, OnDeckCardSelect);
		}
	}

	private void FillConsumableSlots()
	{
		for (int i = 0; i < ConsumableList.Count; i++)
		{
			ConsumableTemplate tile = ConsumableList[i];
			ConsumableSlot slot = m_data.ConsumableSlots[i];
			tile.ItemContext = ConsumableTemplate.Context.Deck;
			tile.Index = i;
			tile.Delay = i * 0.05f;

			switch (slot.State)
			{
				case Slot.States.Filled:
					tile.Fill(application.Game.Card.GetConsumableCard(slot.Type, slot.ID), slot.ID);
					break;
				case Slot.States.Empty:
					tile.Empty();
					break;
				case Slot.States.Locked:
					tile.Lock(false, slot.UnlockLevel);
					break;
				case Slot.States.Available:
					tile.Lock(true);
					break;
			}
			tile.State = slot.State;
			tile.IsLocked = (slot.State == Slot.States.Locked);

			tile.RemoveListener(OmniverseUIEvent.DeckCardSelect, OnDeckCardSelect);
			tile.AddListener(OmniverseUIEvent.DeckCardSelect, OnDeckCardSelect);
		}
	}

	private void FillGearSlots()
	{
		foreach (GearSlotView tile in GearList)
		{
			tile.CurrentContext = GearSlotView.Context.Deck;
			tile.Fill(CurrentTrinket(tile.p_character));

			tile.RemoveListener(OmniverseUIEvent.InventoryCardSelect, OnInventoryCardSelect);
			tile.AddListener(OmniverseUIEvent.InventoryCardSelect, OnInventoryCardSelect);
		}
	}

	/// <summary>
	/// The proto tools and trinkets owned.
	/// </summary>
	private void PopulateGear()
	{
		ClearInventory(true);
		List<GameCard> protoTools = InventoryCards(GameCardType.ProtoTool);
		for (int i = 0; i < protoTools.Count; i++)
		{
			AddInventoryItem(protoTools[i], i);
		}

		List<GameCard> trinkets = InventoryCards(GameCardType.Trinket);
		for (int i = 0; i < trinkets.Count; i++)
		{
			GearSlotView gear = Instantiate(m_gearTemplate) as GearSlotView;
			gear.transform.parent = m_inventory;
			gear.Position = InventoryPosition(protoTools.Count + i);
			gear.CurrentContext = GearSlotView.Context.Inventory;
			gear.p_character = ((TrinketCard)trinkets[i]).Type;
			gear.Fill(trinkets[i]);
			gear.Equip(IsEquipped(trinkets[i]));
			gear.AddListener(OmniverseUIEvent.InventoryCardSelect, OnInventoryCardSelect);
			m_inventoryGear.Add(gear);
		}
	}

	/// <summary>
	/// The consumables owned, for the selected consumable slot.
	/// </summary>
	private void PopulateConsumables()
	{
		ClearInventory(true);
		List<GameCard> cards = InventoryCards(GameCardType.Consumable);
		for (int i = 0; i < cards.Count; i++)
		{
			ConsumableTemplate item = Instantiate(m_consumableTemplate) as ConsumableTemplate;
			item.transform.parent = m_inventory;
			item.transform.localPosition = InventoryPosition(i);
			item.ItemContext = ConsumableTemplate.Context.Inventory;
			item.Index = i;
			item.Delay = i * 0.05f;
			item.Fill(cards[i], ((ConsumableCard)cards[i]).ID);
			item.Equip(IsEquipped(cards[i]));
			item.AddListener(OmniverseUIEvent.InventoryCardSelect, OnInventoryCardSelect);
			m_inventoryConsumables.Add(item);
		}
	}

	private void AddInventoryItem(GameCard p_card, int p_index)
	{
		ItemTemplate item = Instantiate(m_itemTemplate) as ItemTemplate;
		item.transform.parent = m_inventory;
		item.Position = InventoryPosition(p_index);
		item.CardContext = ItemTemplate.Context.Inventory;
		item.Index = p_index;
		item.Fill(p_card);
		item.Equip(IsEquipped(p_card));
		item.Delay = p_index * 0.05f;
		item.GetComponent<TweenScale>().Play(true);
		item.AddListener(OmniverseUIEvent.InventoryCardSelect, OnInventoryCardSelect);
		InventoryItems.Add(item);
	}

	/// <summary>
	/// Inventory tiles go in one row, 150 units apart.
	/// </summary>
	private Vector3 InventoryPosition(int p_index)
	{
		return new Vector3(p_index * 150f, 0f, -30f);
	}

	private void ClearInventory(bool p_instant)
	{
		ClearTiles(InventoryItems, p_instant, item => item.Hide());
		ClearTiles(m_inventoryConsumables, p_instant, item => item.Hide());
		ClearTiles(m_inventoryGear, p_instant, item => item.Hide());

		HideDetails();
	}

	/// <summary>
	/// Stops listening to the inventory tiles and takes them away: at once, or through p_hide.
	/// </summary>
	private void ClearTiles<T>(List<T> p_tiles, bool p_instant, System.Action<T> p_hide) where T : OmniverseEntity
	{
		foreach (T item in p_tiles)
		{
			item.RemoveListener(OmniverseUIEvent.InventoryCardSelect, OnInventoryCardSelect);
			if (p_instant)
				Destroy(item.gameObject);
			else
				p_hide(item);
		}
		p_tiles.Clear();
	}

	private void ShowDetails(GameCard p_card)
	{
		HideDetails();
		m_details = Instantiate(m_deckItem) as DeckItem;
		m_details.transform.parent = transform;
		m_details.transform.localPosition = Vector3.zero;
		m_detailsCard = p_card;
		m_details.Show(p_card);
	}

	private void HideDetails()
	{
		if (m_details != null)
		{
			m_details.Hide();
			m_details = null;
		}
	}

	/// <summary>
	/// The cards of a category that the profile owns: attacks of both heroes, one consumable card
	/// per consumable with some left, the trinkets of all three families.
	/// </summary>
	private List<GameCard> InventoryCards(GameCardType p_type)
	{
		OmniverseProfileController profile = application.Controller.Profile;
		List<GameCard> cards = new List<GameCard>();

		switch (p_type)
		{
			case GameCardType.AlienForm:
				cards = profile.GetAlienCardList();
				break;
			case GameCardType.ProtoTool:
				cards = profile.GetProtoToolCardList();
				break;
			case GameCardType.Attack:
				cards = profile.GetAttackCardList(CharacterType.Ben10);
				cards.AddRange(profile.GetAttackCardList(CharacterType.Rook));
				break;
			case GameCardType.Consumable:
				foreach (GameCard card in application.Game.Card.GetCards(GameCardType.Consumable))
				{
					ConsumableID id = ((ConsumableCard)card).ID;
					if (m_data.GetConsumableAmount(id) > 0 && !cards.Exists(x => ((ConsumableCard)x).ID == id))
					{
						cards.Add(card);
					}
				}
				break;
			case GameCardType.Trinket:
				foreach (BenSpecialTrinketID id in m_data.BenSpecialTrinkets)
					cards.Add(application.Game.Card.GetBenTrinketCard(id));
				foreach (RookSpecialTrinketID id in m_data.RookSpecialTrinkets)
					cards.Add(application.Game.Card.GetRookTrinketCard(id));
				foreach (GenericTrinketID id in m_data.GenericTrinkets)
					cards.Add(application.Game.Card.GetGenericTrinketCard(id));
				break;
		}
		return cards;
	}

	/// <summary>
	/// The current trinket of a family (Ben10, Rook, or None for the generic one); null for none.
	/// </summary>
	private TrinketCard CurrentTrinket(CharacterType p_character)
	{
		switch (p_character)
		{
			case CharacterType.Ben10:
				return (m_data.CurrentBenSpecialTrinket == BenSpecialTrinketID.None) ? null : application.Game.Card.GetBenTrinketCard(m_data.CurrentBenSpecialTrinket);
			case CharacterType.Rook:
				return (m_data.CurrentRookSpecialTrinket == RookSpecialTrinketID.None) ? null : application.Game.Card.GetRookTrinketCard(m_data.CurrentRookSpecialTrinket);
			default:
				return (m_data.CurrentGenericTrinket == GenericTrinketID.None) ? null : application.Game.Card.GetGenericTrinketCard(m_data.CurrentGenericTrinket);
		}
	}

	private bool IsEquipped(GameCard p_card)
	{
		switch (p_card.Category)
		{
			case GameCardType.Attack:
				return m_data.IsInSlots(p_card, ((AttackCard)p_card).Player);
			case GameCardType.Trinket:
				return p_card == CurrentTrinket(((TrinketCard)p_card).Type);
			default:
				return m_data.IsInSlots(p_card);
		}
	}

	private void WriteAttackSlots(List<ItemTemplate> p_tiles, AttackSlot[] p_slots)
	{
		for (int i = 0; i < p_tiles.Count; i++)
		{
			if (p_tiles[i].State == Slot.States.Filled)
			{
				p_slots[i].State = Slot.States.Filled;
				p_slots[i].Type = ((AttackCard)p_tiles[i].CurrentGameCard).Type;
			}
		}
	}

	/// <summary>
	/// An available slot offers to be unlocked; an empty or filled one is selected and opens the
	/// inventory of what can go in it. A locked tile warns by itself and sends nothing.
	/// </summary>
	private void OnDeckCardSelect(BaseEvent p_evt)
	{
		object tile = ((object[])p_evt.args)[0];

		if (tile is ItemTemplate)
		{
			ItemTemplate slot = (ItemTemplate)tile;
			if (slot.State == Slot.States.Available)
			{
				UnlockSlot(slot.Index, GameCardType.Attack, slot.Character);
				return;
			}
			HideInventory(true);
			m_selectedAttackSlot = slot;
			slot.Select(true);
			PopulateInventory(slot.Character);
		}
		else if (tile is ConsumableTemplate)
		{
			ConsumableTemplate slot = (ConsumableTemplate)tile;
			if (slot.State == Slot.States.Available)
			{
				UnlockSlot(slot.Index, GameCardType.Consumable, CharacterType.None);
				return;
			}
			HideInventory(true);
			m_selectedConsumableSlot = slot;
			slot.Select(true);
			PopulateConsumables();
		}
	}

	private void OnInventoryCardSelect(BaseEvent p_evt)
	{
		object tile = ((object[])p_evt.args)[0];
		GameCard card = null;

		if (tile is ItemTemplate)
			card = ((ItemTemplate)tile).CurrentGameCard;
		else if (tile is ConsumableTemplate)
			card = ((ConsumableTemplate)tile).Card;
		else if (tile is GearSlotView)
			card = ((GearSlotView)tile).Card;

		// An empty gear slot of the deck has nothing to show.
		if (card != null)
		{
			ShowDetails(card);
		}
	}

	private void UnlockSlot(int p_index, GameCardType p_type, CharacterType p_character)
	{
		CharacterSpeech confirmation = application.UI.Modal.UnlockSlotConfirmation;
		confirmation.Show(p_index, p_type, p_character);
		confirmation.RemoveListener(OmniverseUIEvent.PurchaseSuccess, OnSlotPurchased);
		confirmation.AddListener(OmniverseUIEvent.PurchaseSuccess, OnSlotPurchased);
	}

	/// <summary>
	/// The slot bought is now empty: the tab's slots are drawn again.
	/// </summary>
	private void OnSlotPurchased(BaseEvent p_evt)
	{
		application.UI.Modal.UnlockSlotConfirmation.RemoveListener(OmniverseUIEvent.PurchaseSuccess, OnSlotPurchased);
		FillAttackSlots(BenAttackList, m_data.Ben10AttackSlots, CharacterType.Ben10);
		FillAttackSlots(RookAttackList, m_data.RookAttackSlots, CharacterType.Rook);
		FillConsumableSlots();
	}
	#endregion
}
