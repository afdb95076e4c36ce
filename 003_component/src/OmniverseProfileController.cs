/*
 * Keeps the player's profile (money, owned cards, slots, research queue and settings) and applies
 * every purchase, research step and unlock to it. Reads and writes go through the Data property,
 * which hands out a separate tutorial profile in the Ship1_1 level and otherwise a profile shared
 * through a static field. The purchase methods follow one order: check that the currency is
 * accepted, check the balance, grant the item, then call SpendMoney, which also notifies
 * achievements and force-saves gem spending. Update saves to PlayerPrefs as JSON while the player
 * is idle and advances the head of the research queue each frame.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;

public class OmniverseProfileController : OmniverseEntity
{
	public float AnimationMovementScale = 1f;
	/// <summary>
	/// Shared by every instance: the first read of Data fills it from that instance's m_data, and
	/// the Data setter points it at the setting instance's m_data.
	/// </summary>
	private static OmniverseProfile m_staticData;
	/// <summary>
	/// Returned by Data in place of the shared profile while the current level is Ship1_1, so
	/// tutorial play does not touch the saved profile.
	/// </summary>
	public OmniverseProfile TutorialData;

	/// <summary>
	/// Assigning outside Ship1_1 merges the value into m_data through UpdateProfile rather than
	/// replacing the object. Inside Ship1_1 the assignment is dropped without effect.
	/// </summary>
	public OmniverseProfile Data
	{
		get
		{
			if (m_staticData == null)
			{
				m_staticData = m_data;
			}

			if (OmniverseApplication.ToLevelID(application.CurrentLevelName) == LevelID.Ship1_1)
			{
				return TutorialData;
			}
			else
			{
				return m_staticData;
			}
		}
		set
		{
			if (OmniverseApplication.ToLevelID(application.CurrentLevelName) != LevelID.Ship1_1)
			{
				m_data.UpdateProfile(value);
				m_staticData = m_data;
			}
		}
	}
	
	/// <summary>
	/// The serialized profile held by this instance; the static shared profile points at it once
	/// Data has been read or assigned.
	/// </summary>
	[SerializeField]
	private OmniverseProfile m_data;
	public int ReactionCounter = 2;

	/// <summary>
	/// Used to index Money, so the same price check and spend code serves both currencies.
	/// </summary>
	public enum Currency
	{
		Credit,
		Gem
	}

	/// <summary>
	/// Returned by every purchase method; only Success means money was spent.
	/// </summary>
	public enum PurchaseError
	{
		Success,
		NotEnoughCredits,
		NotEnoughGems,
		AlreadyOwned,
		CannotBeBoughtWithCredits,
		CannotBeBoughtWithGems,
		SystemError
	}

	/// <summary>
	/// A price or balance in both currencies. A negative amount in a price marks that currency as
	/// not accepted (see CanBeBoughtWithCurrency).
	/// </summary>
	[Serializable]
	public class Money
	{
		public int Credits;
		public int Gems;

		/// <summary>
		/// Any Currency value other than Credit or Gem reads as 0, and a write to it is ignored.
		/// </summary>
		public int this[Currency p_currency]
		{
			get
			{
				switch (p_currency)
				{
					case Currency.Credit:
						return Credits;

					case Currency.Gem:
						return Gems;

					default:
						return 0;
				}
			}
			set
			{
				switch (p_currency)
				{
					case Currency.Credit:
						Credits = value;
						break;

					case Currency.Gem:
						Gems = value;
						break;
				}
			}
		}

		/// <summary>
		/// Builds a new instance, leaving the operand unchanged; for example {Credits 5, Gems 2} *
		/// 3 gives {15, 6}.
		/// </summary>
		public static Money operator *(Money p_money, int p_int)
		{
			return new Money() { Credits = p_money.Credits * p_int, Gems = p_money.Gems * p_int };
		}

		/// <summary>
		/// Adds field by field into a new instance; GetCompleteAllResearchsPrice uses it to total
		/// the queue.
		/// </summary>
		public static Money operator +(Money p_money1, Money p_money2)
		{
			return new Money() { Credits = p_money1.Credits + p_money2.Credits, Gems = p_money1.Gems + p_money2.Gems };
		}
	}

	/// <summary>
	/// One table entry per slot: what the slot costs and the level from which it can be bought.
	/// </summary>
	[Serializable]
	public class PriceAndLevel
	{
		public Money Price;
		public int UnlockLevel;
	}

	/// <summary>
	/// Costs to start one research, selected by GetResearchPrice according to the corrupted data
	/// tier.
	/// </summary>
	public Money GoldResearchPrice;
	public Money SilverResearchPrice;
	public Money BronzeReseachPrice;
	/// <summary>
	/// Multiplied by a card's ResearchTime to get the cost of finishing that research at once.
	/// </summary>
	public Money ResearchMinutePrice;

	/// <summary>
	/// Matched by position to the profile's slot lists in UpdateSlotsPricesAndLevels, so each array
	/// needs at least as many entries as its list has slots.
	/// </summary>
	public PriceAndLevel[] Ben10AttackSlotsPriceAndLevel;
	public PriceAndLevel[] RookAttackSlotsPriceAndLevel;
	public PriceAndLevel[] ConsumableSlotsPriceAndLevel;
	public PriceAndLevel[] AlienSlotsPriceAndLevel;

	public int Ben10ManaPerAlien;
	public int TutorialMonsterHP;
	public int TutorialMonsterStr;
	public CharacterData ProgressionTable;

	public ScoreController Score;

	void Awake()
	{
		UpdateSlotsPricesAndLevels();
	}

	void Start()
	{
		// Reading Data here also fills the shared profile if no instance has done so yet.
		DebugLog("[PROFILECONTROLLER START] " + Data);

		UpdateAttackCards();
		UpdateAttackCardsAmounts();
		UpdateSlotsPricesAndLevels();
		// Kill events raised from now on are counted into the profile.
		application.Controller.Achievement.OnGameEvent += OnEvent;
	}

	void OnEvent(GameEvent p_event)
	{
		switch (p_event.Type)
		{
			case GameEventType.KillMinion:
			case GameEventType.KillBoss:
			case GameEventType.KillChampion:
				// Goes through the controller registered on the application, so the count lands in
				// that controller's Data.
				application.Controller.Profile.Data.TotalEnemiesKilled++;
				break;
		}
	}

	public void UpdateAttackCards()
	{
	}

	public void UpdateAttackCardsAmounts()
	{
	}

	/// <summary>
	/// Before the tutorial has been played, nothing is written unless forceSave is set; SpendMoney
	/// passes true for gem spending.
	/// </summary>
	public void SaveProfile(bool forceSave = false)
	{
		if (!forceSave && !Data.PlayedTutorial)
		{
			return;
		}

		SaveProfileLocal(forceSave);
	}

	public void SaveProfileLocal(bool forceSave = false)
	{
		if (!forceSave && !Data.PlayedTutorial)
		{
			return;
		}

		// The whole profile is stored as one JSON string under a single PlayerPrefs key, and
		// LoadProfileLocal reads it back from there.
		string jsonFile = JsonMapper.ToJson(Data);
		PlayerPrefs.SetString("OmniverseProfile", jsonFile);
		PlayerPrefs.Save();
	}

	public void SaveProfileCloud(bool forceSave = false)
	{
		if (!forceSave && !Data.PlayedTutorial)
		{
			return;
		}

		string jsonFile = JsonMapper.ToJson(Data);
	}

	void OnLevelWasLoaded()
	{
	}

	/// <summary>
	/// With no saved key the current profile stays as it is.
	/// </summary>
	public void LoadProfileLocal()
	{
		if (!PlayerPrefs.HasKey("OmniverseProfile"))
		{
			return;
		}

		string jsonFile = PlayerPrefs.GetString("OmniverseProfile");
		try
		{
			// In the Ship1_1 level the Data setter drops this assignment, so loading there leaves
			// the shared profile unchanged.
			Data = JsonMapper.ToObject<OmniverseProfile>(jsonFile);
		}
		catch (Exception)
		{
			// Unparsable JSON resets the current profile and writes it back; the non-forced save
			// is skipped if the reset profile has not played the tutorial.
			Data.Reset();
			SaveProfileLocal(false);
		}
		Debug.Log("Profile Loaded!");
		Debug.Log(jsonFile);
	}

	/// <summary>
	/// Seconds since the last autosave; it is also added to PlayTime when a save happens.
	/// </summary>
	float m_timer;
	static bool m_started = false;
	/// <summary>
	/// Set after 13 seconds in a game scene; the save itself waits until the player has been idle
	/// for more than a second.
	/// </summary>
	bool m_shouldSave = false;

	void Update()
	{
		m_timer += Time.deltaTime;
		if (m_timer > 13f && application.Controller.Game != null)
		{
			m_shouldSave = true;
		}

		bool idle = true;
		// With no application, game, player or focused character the player counts as idle, so
		// saving is not held back outside gameplay.
		if (application && application.Game && application.Game.Player && application.Game.Player.Focus)
		{
			if (application.Game.Player.Focus.CurrentState != CharacterState.Idle)
			{
				idle = false;
			}
		}

		if (idle)
		{
			m_playerIdleTime += Time.deltaTime;
		}
		else
		{
			m_playerIdleTime = 0f;
		}

		if (m_shouldSave && m_playerIdleTime > 1f)
		{
			if (Data == null)
			{
				DebugLog("Data == null. Can't be saved.");
				return;
			}

			// The time played since the last save (or since this scene started) is added.
			Data.PlayTime += m_timer;
			m_timer = 0f;
			SaveProfile();
			m_shouldSave = false;
		}

		// A null profile also stops the research update below.
		if (Data == null)
		{
			return;
		}

		// Only the head of the queue advances, and at most one research finishes per frame.
		// ResearchTimer lives in the profile, so saved progress comes back with it.
		if (Data.ResearchQueue != null && Data.ResearchQueue.Count > 0)
		{
			Data.ResearchTimer += Time.deltaTime;
			if (Data.ResearchTimer >= Data.ResearchQueue[0].ResearchTime)
			{
				CompleteResearch(Data.ResearchQueue[0]);
				Data.ResearchQueue.RemoveAt(0);
				Data.ResearchTimer = 0.0;
			}
		}
	}

	/// <summary>
	/// Worked out from Xp on every read, with no caching.
	/// </summary>
	public int Level
	{
		get
		{
			return ProgressionTable.GetLevelByXp(Data.Xp);
		}
	}

	/// <summary>
	/// These settings read the shared profile directly and skip the Ship1_1 swap in Data; writes go
	/// to both this instance's m_data and the shared profile.
	/// </summary>
	public bool Sound
	{
		get
		{
			return m_staticData.Sound;
		}
		set
		{
			m_data.Sound = m_staticData.Sound = value;
		}
	}

	public bool VoiceOvers
	{
		get
		{
			return m_staticData.VoiceOvers;
		}
		set
		{
			m_data.VoiceOvers = m_staticData.VoiceOvers = value;
		}
	}

	public bool OmniLink
	{
		get
		{
			return m_staticData.OmniLink;
		}
		set
		{
			m_data.OmniLink = m_staticData.OmniLink = value;
		}
	}

	public bool BigHeadMode
	{
		get
		{
			return m_staticData.BigHeadMode;
		}
		set
		{
			m_data.BigHeadMode = m_staticData.BigHeadMode = value;
		}
	}

	/// <summary>
	/// Grows by frame time while the focused character is Idle and returns to zero otherwise.
	/// </summary>
	float m_playerIdleTime = 0f;

	/// <summary>
	/// Lists blocked aliens or proto tools that have not been unblocked yet; any other card type
	/// gives an empty list.
	/// </summary>
	public List<GameCard> GetCorruptedCards(GameCardType p_type)
	{
		List<GameCard> corruptedCards = new List<GameCard>();

		switch (p_type)
		{
			case GameCardType.AlienForm:
				foreach (GameCard card in application.Game.Card.GetCards(p_type))
				{
					if (card.Blocked && !Data.UnblockedCorruptedAliens.Contains(((AlienCard)card).Type))
					{
						corruptedCards.Add(card);
					}
				}
				break;

			case GameCardType.ProtoTool:
				foreach (GameCard card in application.Game.Card.GetCards(p_type))
				{
					if (card.Blocked && !Data.UnblockedCorruptedProtoTools.Contains(((ProtoToolCard)card).Type))
					{
						corruptedCards.Add(card);
					}
				}
				break;
		}

		return corruptedCards;
	}

	/// <summary>
	/// Starts from a copy of the catalogue and removes cards already queued for research and then
	/// cards the profile owns. Attack and Consumable cards only lose the queued ones.
	/// </summary>
	public List<GameCard> GetUniqueRemainingCards(GameCardType p_type)
	{
		List<GameCard> cards = application.Game.Card.GetCards(p_type);
		List<GameCard> remainingCards = new List<GameCard>(cards);

		// Remove cards that are already being researched.
		foreach (GameCard researchedCard in Data.ResearchQueue)
		{
			if (remainingCards.Contains(researchedCard))
			{
				remainingCards.Remove(researchedCard);
			}
		}

		switch (p_type)
		{
			case GameCardType.AlienForm:
				foreach (GameCard card in cards)
				{
					if (Data.AlienForms.Contains(((AlienCard)card).Type))
					{
						remainingCards.Remove(card);
					}
				}
				break;

			case GameCardType.ProtoTool:
				foreach (GameCard card in cards)
				{
					if (Data.ProtoTools.Contains(((ProtoToolCard)card).Type))
					{
						remainingCards.Remove(card);
					}
				}
				break;

			case GameCardType.Trinket:
				TrinketCard trinket = null;
				foreach (GameCard card in cards)
				{
					trinket = (TrinketCard)card;
					switch (trinket.Type)
					{
						// Any trinket whose Type is neither Ben10 nor Rook is checked against the
						// generic trinket list.
						default:
							if (Data.GenericTrinkets.Contains(trinket.GenericTrinket))
							{
								remainingCards.Remove(card);
							}
							break;

						case CharacterType.Ben10:
							if (Data.BenSpecialTrinkets.Contains(trinket.BenTrinket))
							{
								remainingCards.Remove(card);
							}
							break;

						case CharacterType.Rook:
							if (Data.RookSpecialTrinkets.Contains(trinket.RookTrinket))
							{
								remainingCards.Remove(card);
							}
							break;
					}
				}
				break;
		}

		foreach (GameCard card in remainingCards)
		{
			DebugLog(card);
		}

		return remainingCards;
	}

	/// <summary>
	/// Candidates for a research of the given tier: cards neither queued nor owned. Only aliens and
	/// proto tools are checked against ownership; other card kinds stay in.
	/// </summary>
	public List<GameCard> GetUniqueRemainingCards(CorruptedDataType p_type)
	{
		List<GameCard> cards = application.Game.Card.GetCards(p_type);
		List<GameCard> remainingCards = new List<GameCard>(cards);

		// Remove cards that are already being researched.
		foreach (GameCard researchedCard in Data.ResearchQueue)
		{
			if (remainingCards.Contains(researchedCard))
			{
				remainingCards.Remove(researchedCard);
			}
		}

		foreach (GameCard card in cards)
		{
			if ((card is AlienCard && Data.AlienForms.Contains(((AlienCard)card).Type)) ||
				(card is ProtoToolCard && Data.ProtoTools.Contains(((ProtoToolCard)card).Type)))
			{
				remainingCards.Remove(card);
			}
		}

		return remainingCards;
	}

	public List<GameCard> GetAttackCardList(CharacterType p_char)
	{
		List<GameCard> cards = new List<GameCard>();

		// Any character other than Ben10 reads Rook's list.
		List<AttackCardsContent> owned = (p_char == CharacterType.Ben10) ? (Data.Ben10AttackCards) : (Data.RookAttackCards);
		foreach (AttackCardsContent att in owned)
		{
			// Each owned entry's key is cast to an AttackType to look up the catalogue card.
			AttackType a = (AttackType)att.GetKey();
			AttackCard atc = application.Game.Card.GetAttackCard(p_char, a);
			cards.Add(atc);
		}

		return cards;
	}

	public List<GameCard> GetAlienCardList()
	{
		List<GameCard> cards = new List<GameCard>();

		foreach (CharacterType a in Data.AlienForms)
		{
			AlienCard ac = application.Game.Card.GetAlienCard(a);
			cards.Add(ac);
		}

		return cards;
	}

	public List<GameCard> GetProtoToolCardList()
	{
		List<GameCard> cards = new List<GameCard>();

		foreach (ProtoToolType a in Data.ProtoTools)
		{
			ProtoToolCard ac = application.Game.Card.GetProtoToolCard(a);
			cards.Add(ac);
		}

		return cards;
	}

	/// <summary>
	/// A negative amount in the chosen currency means the item cannot be bought with it. Zero is
	/// accepted and costs nothing.
	/// </summary>
	bool CanBeBoughtWithCurrency(Money p_cost, Currency p_currency)
	{
		return p_cost[p_currency] >= 0;
	}

	PurchaseError CannotBeBoughtError(Currency p_currency)
	{
		switch (p_currency)
		{
			case Currency.Credit:
				return PurchaseError.CannotBeBoughtWithCredits;

			case Currency.Gem:
				return PurchaseError.CannotBeBoughtWithGems;

			// Any other Currency value maps to Success, which callers return as if the purchase
			// had succeeded.
			default:
				return PurchaseError.Success;
		}
	}

	bool HaveEnoughMoney(Money p_cost, Currency p_currency)
	{
		return p_cost[p_currency] <= Data.Money[p_currency];
	}

	PurchaseError NotEnoughMoneyError(Currency p_currency)
	{
		switch (p_currency)
		{
			case Currency.Credit:
				return PurchaseError.NotEnoughCredits;

			case Currency.Gem:
				return PurchaseError.NotEnoughGems;

			default:
				return PurchaseError.Success;
		}
	}

	void SpendMoney(Money p_cost, Currency p_currency)
	{
		// Subtracts by adding the negated cost. The SpendCredit event is raised with the amount in
		// whichever currency was spent.
		Data.Money[p_currency] += -p_cost[p_currency];
		application.Controller.Achievement.Notify(GameEventType.SpendCredit, CharacterType.None, p_cost[p_currency]);

		if (p_currency == Currency.Gem)
		{
			// Gem spending is saved at once, even before the tutorial has been played.
			SaveProfile(true);
		}
	}

	/// <summary>
	/// Checks run before anything is granted, and money is only spent after the card's category has
	/// been granted, so an early return leaves the balance as it was. A sale uses SalePrice and
	/// also lets blocked aliens and proto tools be bought.
	/// </summary>
	public PurchaseError PurchaseCard(GameCard p_card, Currency p_currency, bool p_isSale = false)
	{
		Money price = p_card.Price;
		if (p_isSale)
		{
			price = p_card.SalePrice;
		}

		if (!CanBeBoughtWithCurrency(price, p_currency))
		{
			return CannotBeBoughtError(p_currency);
		}

		if (!HaveEnoughMoney(price, p_currency))
		{
			return NotEnoughMoneyError(p_currency);
		}

		switch (p_card.Category)
		{
			case GameCardType.Attack:
				AttackCard attackCard = (AttackCard)p_card;
				if (attackCard.Player == CharacterType.Ben10)
				{
					Data.AddToBen10AttackCards(attackCard.Type, attackCard.Quantity);
				}
				else
				{
					Data.AddToRookAttackCards(attackCard.Type, attackCard.Quantity);
				}
				break;

			case GameCardType.Consumable:
				ConsumableCard consumableCard = (ConsumableCard)p_card;
				Data.AddToConsumableAmount(consumableCard.ID, consumableCard.Quantity);
				break;

			case GameCardType.AlienForm:
				AlienCard alienCard = (AlienCard)p_card;
				if (!Data.AlienForms.Contains(alienCard.Type))
				{
					// A blocked card that has not been unblocked cannot be bought at full price;
					// this returns CannotBeBoughtWithGems whichever currency was chosen.
					if (!alienCard.Blocked || Data.UnblockedCorruptedAliens.Contains(alienCard.Type) || p_isSale)
					{
						Data.AlienForms.Add(alienCard.Type);
						application.Controller.Achievement.Notify(GameEventType.UnlockAlien, CharacterType.None);
					}
					else
					{
						return PurchaseError.CannotBeBoughtWithGems;
					}
				}
				else
				{
					return PurchaseError.AlreadyOwned;
				}
				break;

			case GameCardType.ProtoTool:
				ProtoToolCard protoToolCard = (ProtoToolCard)p_card;
				if (!Data.ProtoTools.Contains(protoToolCard.Type))
				{
					if (!protoToolCard.Blocked || Data.UnblockedCorruptedProtoTools.Contains(protoToolCard.Type) || p_isSale)
					{
						Data.ProtoTools.Add(protoToolCard.Type);
						application.Controller.Achievement.Notify(GameEventType.UnlockProtoTool, CharacterType.None);
					}
					else
					{
						return PurchaseError.CannotBeBoughtWithGems;
					}
				}
				else
				{
					return PurchaseError.AlreadyOwned;
				}
				break;

			// Booster cards grant nothing here, yet the price below is still charged.
			case GameCardType.Booster:
				break;

			case GameCardType.Trinket:
				TrinketCard trinketCard = (TrinketCard)p_card;
				switch (trinketCard.Type)
				{
					default:
						if (!Data.GenericTrinkets.Contains(trinketCard.GenericTrinket))
						{
							Data.GenericTrinkets.Add(trinketCard.GenericTrinket);
						}
						else
						{
							return PurchaseError.AlreadyOwned;
						}
						break;

					case CharacterType.Ben10:
						if (!Data.BenSpecialTrinkets.Contains(trinketCard.BenTrinket))
						{
							Data.BenSpecialTrinkets.Add(trinketCard.BenTrinket);
						}
						else
						{
							return PurchaseError.AlreadyOwned;
						}
						break;

					case CharacterType.Rook:
						if (!Data.RookSpecialTrinkets.Contains(trinketCard.RookTrinket))
						{
							Data.RookSpecialTrinkets.Add(trinketCard.RookTrinket);
						}
						else
						{
							return PurchaseError.AlreadyOwned;
						}
						break;
				}
				break;
		}

		application.Controller.Achievement.Notify(GameEventType.Buy, CharacterType.None, p_card);
		SpendMoney(price, p_currency);

		if (application.Game.Player != null)
		{
			// Refreshes the player's aliens so that a newly owned form shows up during play.
			application.Game.Player.UpdateAliens(false);
		}

		return PurchaseError.Success;
	}

	/// <summary>
	/// Refreshing first makes p_slot.Price and its state reflect the current tables and level. Only
	/// an Available slot can be bought, and it becomes Empty, ready to be filled.
	/// </summary>
	public PurchaseError PurchaseSlot(Slot p_slot, Currency p_currency)
	{
		UpdateSlotsPricesAndLevels();

		if (!CanBeBoughtWithCurrency(p_slot.Price, p_currency))
		{
			return CannotBeBoughtError(p_currency);
		}

		if (!HaveEnoughMoney(p_slot.Price, p_currency))
		{
			return NotEnoughMoneyError(p_currency);
		}

		if (p_slot.State != Slot.States.Available)
		{
			return PurchaseError.SystemError;
		}

		p_slot.State = Slot.States.Empty;
		SpendMoney(p_slot.Price, p_currency);

		return PurchaseError.Success;
	}

	/// <summary>
	/// Copies each table entry onto the slot at the same position. A Locked slot becomes Available
	/// once Level reaches its UnlockLevel; slots never move back to Locked here. For example, an
	/// UnlockLevel of 5 at level 5 unlocks the slot, and at level 4 it stays Locked.
	/// </summary>
	public void UpdateSlotsPricesAndLevels()
	{
		int i = 0;
		foreach (AttackSlot slot in Data.Ben10AttackSlots)
		{
			slot.Price = Ben10AttackSlotsPriceAndLevel[i].Price;
			slot.UnlockLevel = Ben10AttackSlotsPriceAndLevel[i].UnlockLevel;
			i++;
			if (slot.UnlockLevel <= Level)
			{
				if (slot.State == Slot.States.Locked)
				{
					slot.State = Slot.States.Available;
				}
			}
		}

		i = 0;
		foreach (AttackSlot slot in Data.RookAttackSlots)
		{
			slot.Price = RookAttackSlotsPriceAndLevel[i].Price;
			slot.UnlockLevel = RookAttackSlotsPriceAndLevel[i].UnlockLevel;
			i++;
			if (slot.UnlockLevel <= Level)
			{
				if (slot.State == Slot.States.Locked)
				{
					slot.State = Slot.States.Available;
				}
			}
		}

		i = 0;
		foreach (ConsumableSlot slot in Data.ConsumableSlots)
		{
			slot.Price = ConsumableSlotsPriceAndLevel[i].Price;
			slot.UnlockLevel = ConsumableSlotsPriceAndLevel[i].UnlockLevel;
			i++;
			if (slot.UnlockLevel <= Level)
			{
				if (slot.State == Slot.States.Locked)
				{
					slot.State = Slot.States.Available;
				}
			}
		}

		i = 0;
		foreach (AlienSlot slot in Data.AlienSlots)
		{
			slot.Price = AlienSlotsPriceAndLevel[i].Price;
			slot.UnlockLevel = AlienSlotsPriceAndLevel[i].UnlockLevel;
			i++;
			if (slot.UnlockLevel <= Level)
			{
				if (slot.State == Slot.States.Locked)
				{
					slot.State = Slot.States.Available;
				}
			}
		}
	}

	/// <summary>
	/// Any tier other than Gold, Silver or Bronze returns null.
	/// </summary>
	public Money GetResearchPrice(CorruptedDataType p_type)
	{
		switch (p_type)
		{
			case CorruptedDataType.Gold:
				return GoldResearchPrice;

			case CorruptedDataType.Silver:
				return SilverResearchPrice;

			case CorruptedDataType.Bronze:
				return BronzeReseachPrice;
		}

		return null;
	}

	/// <summary>
	/// Every check runs before one corrupted data item of the tier is used up, so a failed call
	/// costs nothing. The card is picked from the candidates at random, with an exclusive upper
	/// bound on the index.
	/// </summary>
	public PurchaseError AddToResearchQueue(CorruptedDataType p_type, Currency p_currency)
	{
		if (Data.GetCorruptedData(p_type) <= 0)
		{
			return PurchaseError.SystemError;
		}

		Money price = GetResearchPrice(p_type);

		if (!CanBeBoughtWithCurrency(price, p_currency))
		{
			return CannotBeBoughtError(p_currency);
		}

		if (!HaveEnoughMoney(price, p_currency))
		{
			return NotEnoughMoneyError(p_currency);
		}

		List<GameCard> possibleCards = GetUniqueRemainingCards(p_type);
		if (possibleCards == null || possibleCards.Count <= 0)
		{
			return PurchaseError.SystemError;
		}

		Data.RemoveFromCorruptedData(p_type);
		
		int randomIndex = UnityEngine.Random.Range(0, possibleCards.Count);
		Data.ResearchQueue.Add(possibleCards[randomIndex]);
		SpendMoney(price, p_currency);

		return PurchaseError.Success;
	}

	/// <summary>
	/// For example, a ResearchMinutePrice of {Credits 0, Gems 2} and a ResearchTime of 5 give {0,
	/// 10}.
	/// </summary>
	public Money GetCompleteResearchPrice(GameCard p_card)
	{
		return ResearchMinutePrice * p_card.ResearchTime;
	}

	/// <summary>
	/// Needs at least one queued research; reading ResearchQueue[0] from an empty list throws.
	/// </summary>
	public PurchaseError PayToCompleteCurrentResearch(Currency p_currency)
	{
		GameCard currentResearch = Data.ResearchQueue[0];
		Money price = GetCompleteResearchPrice(currentResearch);
		
		if (!CanBeBoughtWithCurrency(price, p_currency))
		{
			return CannotBeBoughtError(p_currency);
		}

		if (!HaveEnoughMoney(price, p_currency))
		{
			return NotEnoughMoneyError(p_currency);
		}

		CompleteResearch(currentResearch);
		Data.ResearchQueue.RemoveAt(0);
		// Resetting the timer makes the next queued research start from zero.
		Data.ResearchTimer = 0.0;

		SpendMoney(price, p_currency);

		return PurchaseError.Success;
	}

	/// <summary>
	/// Grants one unit of the card. Aliens and proto tools are added without an ownership check;
	/// cards queued through AddToResearchQueue were already filtered against ownership and the
	/// queue.
	/// </summary>
	public void CompleteResearch(GameCard p_card)
	{
		switch (p_card.Category)
		{
			case GameCardType.Attack:
				if (((AttackCard)p_card).Player == CharacterType.Ben10)
				{
					Data.AddToBen10AttackCards(((AttackCard)p_card).Type, 1);
				}
				else
				{
					Data.AddToRookAttackCards(((AttackCard)p_card).Type, 1);
				}
				break;

			case GameCardType.Consumable:
				Data.AddToConsumableAmount(((ConsumableCard)p_card).ID, 1);
				break;

			case GameCardType.AlienForm:
				Data.AlienForms.Add(((AlienCard)p_card).Type);
				break;

			case GameCardType.ProtoTool:
				Data.ProtoTools.Add(((ProtoToolCard)p_card).Type);
				break;

			case GameCardType.Booster:
				break;

			case GameCardType.Trinket:
				TrinketCard trinketCard = (TrinketCard)p_card;
				switch (trinketCard.Type)
				{
					default:
						Data.GenericTrinkets.Add(trinketCard.GenericTrinket);
						break;

					case CharacterType.Ben10:
						Data.BenSpecialTrinkets.Add(trinketCard.BenTrinket);
						break;

					case CharacterType.Rook:
						Data.RookSpecialTrinkets.Add(trinketCard.RookTrinket);
						break;
				}
				break;
		}
	}

	/// <summary>
	/// An empty queue totals zero in both currencies. For example, ResearchTimes of 3 and 5 at {0,
	/// 2} per unit give {0, 16}.
	/// </summary>
	public Money GetCompleteAllResearchsPrice()
	{
		Money price = new Money();

		foreach (GameCard researchedCard in Data.ResearchQueue)
		{
			price += GetCompleteResearchPrice(researchedCard);
		}

		return price;
	}

	public PurchaseError PayToCompleteAllResearchs(Currency p_currency)
	{
		Money price = GetCompleteAllResearchsPrice();

		if (!CanBeBoughtWithCurrency(price, p_currency))
		{
			return CannotBeBoughtError(p_currency);
		}

		if (!HaveEnoughMoney(price, p_currency))
		{
			return NotEnoughMoneyError(p_currency);
		}

		// This is the queue itself, not a copy; it is only cleared after the loop, because
		// removing items during foreach would throw.
		List<GameCard> copyResearchQueue = Data.ResearchQueue;
		foreach (GameCard researchedCard in copyResearchQueue)
		{
			CompleteResearch(researchedCard);
		}
		Data.ResearchQueue.Clear();
		Data.ResearchTimer = 0.0;

		// With an empty queue the price is zero, so the call succeeds and still raises
		// SpendCredit, and when paid in gems it forces a save.
		SpendMoney(price, p_currency);
		
		return PurchaseError.Success;
	}

	public float Ben10Mana()
	{
		// The integer product is returned as a float; 10 per alien with 3 aliens set up gives 30.
		return Ben10ManaPerAlien * Data.AlienSetup.Count;
	}

	public void NotifyTutorialFinish()
	{
		application.Controller.Achievement.Notify(GameEventType.FinishTutorial, CharacterType.None);
	}

	public bool HaveBlockedAliens()
	{
		foreach (GameCard card in application.Game.Card.GetCards(GameCardType.AlienForm))
		{
			if (card.Blocked && !Data.UnblockedCorruptedAliens.Contains(((AlienCard)card).Type))
			{
				return true;
			}
		}

		return false;
	}

	public bool HaveBlockedProtoTools()
	{
		foreach (GameCard card in application.Game.Card.GetCards(GameCardType.ProtoTool))
		{
			if (card.Blocked && !Data.UnblockedCorruptedProtoTools.Contains(((ProtoToolCard)card).Type))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Unblocks one alien or proto tool so it can be bought at full price. The last level of some
	/// worlds forces a pick from the next world's aliens, with ShipTutorial meaning no forced
	/// world. Returns null when nothing is left to unblock.
	/// </summary>
	public GameCard UnblockRandomCard()
	{
		List<GameCard> remainingCards = new List<GameCard>();
		WorldID forcedGroup = WorldID.ShipTutorial;

		switch (OmniverseApplication.ToLevelID(Application.loadedLevelName))
		{
			case LevelID.Forest2_4:
				forcedGroup = WorldID.Undertown;
				break;

			case LevelID.Undertown3_4:
				forcedGroup = WorldID.Fire;
				break;

			case LevelID.Fire4_4:
				forcedGroup = WorldID.Diamond;
				break;
		}

		if (forcedGroup != WorldID.ShipTutorial)
		{
			// The forced world pool takes any alien of that world that has not been unblocked,
			// whether or not the card is blocked.
			foreach (AlienCard card in application.Game.Card.GetAlienCards())
			{
				if (card.WorldGroup == forcedGroup && !Data.UnblockedCorruptedAliens.Contains(card.Type))
				{
					remainingCards.Add(card);
				}
			}
		}

		// When no world is forced, or the forced world has nothing left, the pick falls back to
		// all blocked aliens and proto tools.
		if (remainingCards.Count <= 0)
		{
			foreach (GameCard card in application.Game.Card.GetCards(GameCardType.AlienForm))
			{
				if (card.Blocked && !Data.UnblockedCorruptedAliens.Contains(((AlienCard)card).Type))
				{
					remainingCards.Add(card);
				}
			}

			foreach (GameCard card in application.Game.Card.GetCards(GameCardType.ProtoTool))
			{
				if (card.Blocked && !Data.UnblockedCorruptedProtoTools.Contains(((ProtoToolCard)card).Type))
				{
					remainingCards.Add(card);
				}
			}
		}
		else
		{
			Debug.Log("forcing alien group");
		}

		if (remainingCards.Count <= 0)
		{
			return null;
		}

		int randomIndex = 0;
		// Until the RP tutorial is played, XLR8 is picked when it is in the list; when it is
		// missing, the pick is random.
		if (!application.Controller.Profile.Data.PlayedRPTutorial)
		{
			randomIndex = remainingCards.FindIndex(
				delegate(GameCard alien)
				{
					return alien is AlienCard && ((AlienCard)alien).Type == CharacterType.XLR8;
				});
			if (randomIndex < 0)
			{
				randomIndex = UnityEngine.Random.Range(0, remainingCards.Count);
			}
		}
		else
		{
			randomIndex = UnityEngine.Random.Range(0, remainingCards.Count);
		}

		// Recording the type in the unblocked list is what PurchaseCard, GetCorruptedCards and the
		// HaveBlocked checks look at afterwards.
		if (remainingCards[randomIndex].Category == GameCardType.AlienForm)
		{
			Data.UnblockedCorruptedAliens.Add(((AlienCard)remainingCards[randomIndex]).Type);
		}
		else
		{
			Data.UnblockedCorruptedProtoTools.Add(((ProtoToolCard)remainingCards[randomIndex]).Type);
		}

		if (application.Controller.Game.NotificationController != null)
		{
			application.Controller.Game.NotificationController.UnblockGameCard(remainingCards[randomIndex]);
		}

		return remainingCards[randomIndex];
	}

	/// <summary>
	/// Adds to the balance and to the lifetime total, and adds score only while a game controller
	/// exists; for example, 10 credits at a ScorePerCredit of 5 add 50.
	/// </summary>
	public void OnCreditCollect(int p_amount)
	{
		application.Controller.Profile.Data.Money.Credits += p_amount;

		if (application.Controller.Game != null)
		{
			application.Controller.Game.Score += p_amount * application.Controller.Profile.Score.ScorePerCredit;
		}

		application.Controller.Achievement.Notify(GameEventType.CollectCredit, CharacterType.None);
		application.Controller.Profile.Data.CreditsCollected += p_amount;
	}

	/// <summary>
	/// Gems raise the balance only; no lifetime gem total is kept here.
	/// </summary>
	public void OnGemCollect(int p_amount)
	{
		application.Controller.Achievement.Notify(GameEventType.CollectGem, CharacterType.None);
		application.Controller.Profile.Data.Money.Gems += p_amount;
	}
}
