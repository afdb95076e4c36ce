/*
 * Shows one game card in a deck or inventory slot. Fill sets the card sprite. For attack cards, it
 * also reads the owned count from the profile for that card's player and fades the card when none
 * are owned. Empty and Lock show placeholder sprites. Enable and Equip change the tint and the
 * button state. OnClick blocks locked slots and otherwise dispatches a selection event that
 * carries the slot. The slot starts at 1% scale until its scale tween grows it. Hide plays that
 * tween back and destroys the object after 0.5 s.
 */
using UnityEngine;
using jaldatec.events;

public class ItemTemplate : OmniverseEntity {

	public enum Context
	{
		None,
		Deck,
		Inventory,
		Shop
	}

	#region Variables
	public Context CardContext;
	public GameCard CurrentGameCard;
    public bool Locked;
    public Slot.States State;
    public int Index;
	public bool IsEnabled;
	public int Amount;
	public CharacterType Character;
	public bool IsEquiped;
	private Color m_currentColor;
	#endregion

	#region Properties
	// DELAY
	public float Delay
	{
		set
		{
			TweenScale tween = GetComponent<TweenScale>();
			tween.delay = value;
		}
	}

	public Vector3 Position
	{
		get { return transform.localPosition; }
		set
		{
			transform.localPosition = value;
		}
	}

	private UIButton m_button
	{
		get { return transform.FindChild("button").GetComponent<UIButton>(); }
	}
	
	private GameObject m_amount
	{
		get { return transform.FindChild("amount").gameObject; }
	}
	
	private UISprite m_amountBase
	{
		get { return m_amount.transform.FindChild("base").GetComponent<UISprite>(); }
	}
	
	private UILabel m_amountText
	{
		get { return m_amount.transform.FindChild("field").GetComponent<UILabel>(); }
	}
	
	private UISprite m_content
	{
		get { return transform.FindChild("content").GetComponent<UISprite>(); }
	}

	private UILabel m_equippedText
	{
		get { return transform.FindChild("equipped").GetComponent<UILabel>(); }
	}
	
	private TweenColor m_color
	{
		get { return m_content.GetComponent<TweenColor>(); }
	}

	private UILabel m_unlockLevel
	{
		get { return transform.FindChild("unlock_level").GetComponent<UILabel>(); }
	}
	#endregion

	private void Start()
	{
		// At 1% scale the slot is effectively invisible until its TweenScale plays.
		transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
	}
	
	// FILL
	public void Fill(GameCard p_card)
	{
		CurrentGameCard = p_card;
        // Fill clears Locked, so a slot locked by Lock becomes usable once filled.
        Locked = false;
        State = Slot.States.Filled;

		m_content.spriteName = p_card.Sprite;

		// If Attack
		if (p_card.Category == GameCardType.Attack)
		{
			// A card whose Category is Attack must be an AttackCard, or these casts throw.
			AttackType l_type = ((AttackCard)CurrentGameCard).Type;
			CharacterType l_character = ((AttackCard)CurrentGameCard).Player;
			
			// Ben10 cards read one counter, and every other player reads the Rook counter.
			if (l_character == CharacterType.Ben10)
				Amount = application.Controller.Profile.Data.GetBen10AttackCardAmount(l_type);
			else
				Amount = application.Controller.Profile.Data.GetRookAttackCardAmount(l_type);

			// An attack card with none owned is drawn at 35% alpha but still shown.
			if (Amount == 0)
				m_content.alpha = 0.35f;
			else
				m_content.alpha = 1;
			
			SetAmount();
		}
		else
		{
			// Non-attack cards get a blank count, and Amount keeps its old value.
			m_amountText.text = string.Empty;
		}
		
		// The chained assignment sets both the content color and the cached color to white.
		m_currentColor = m_content.color = Color.white;
		
		m_unlockLevel.text = string.Empty;
		m_unlockLevel.gameObject.SetActive(false);
	}
	
	// EMPTY
	public void Empty()
	{
		// Empty clears the card and count but leaves Locked, State and Amount as they were.
		CurrentGameCard = null;

		m_content.spriteName = "empty";
		
		m_amountText.text = string.Empty;

		m_currentColor = Color.white;
		
		m_unlockLevel.text = string.Empty;
		m_unlockLevel.gameObject.SetActive(false);
	}
	
	// LOCK
	public void Lock(bool p_available, int p_unlockLevel = 0)
	{
		if (p_available)
		{
			m_content.spriteName = "available";
			m_unlockLevel.text = string.Empty;
			m_unlockLevel.gameObject.SetActive(false);
		}
		else
		{
			m_content.spriteName = "locked";
			m_unlockLevel.text = p_unlockLevel + "";
			m_unlockLevel.gameObject.SetActive(true);
			Locked = true;
		}
		
		m_amountText.text = string.Empty;
		
		m_currentColor = m_content.color = Color.white;
	}

	// SET AMOUNT
	public void SetAmount()
	{
		if (Amount < 0)
			m_amountText.text = string.Empty;
		else
			m_amountText.text = Amount + "";
	}
	
	// ENABLE
	public void Enable(bool p_enabled)
	{
		IsEnabled = p_enabled;
		// Enable(true) disables the button and tweens forward to dark grey. Enable(false) sets the
		// start to white, plays back and enables the button.
		m_button.isEnabled = !p_enabled;

		if (!p_enabled)
		{
			m_color.from = new Color(1, 1, 1, 1);
			m_color.style = UITweener.Style.Once; 
			m_color.Play(false);
		}
		else
		{
			m_color.to = new Color(0.25f, 0.25f, 0.25f, 1);
			m_color.style = UITweener.Style.Once; 
			m_color.Play(true);
		}
	}
	
	public void Select(bool p_selected)
	{
	}

	// EQUIP
	public void Equip(bool p_equip)
	{
		IsEquiped = p_equip;

		m_equippedText.text = LocalizationBen10.Get<string>("text_Equipped");
		m_equippedText.transform.gameObject.SetActive(p_equip);
		
		m_button.isEnabled = !p_equip;

		if (p_equip)
		{
            m_content.color = new Color(.1f, .7f, .1f, 1);
			m_amountText.transform.gameObject.SetActive(false);
			m_amountText.text = string.Empty;
		}
		else
		{
            m_content.color = new Color(1, 1, 1, 1);

			m_amountText.transform.gameObject.SetActive(true);
			// Needs a card in the slot. Only attack cards have their count redrawn; others keep
			// the blank label.
			if (CurrentGameCard.Category == GameCardType.Attack)
				SetAmount();
		} // end if
	}
	
	// ON CLICK
	public void OnClick()
	{
		// Locked slots show the warning and raise no event.
		if (Locked)
		{
			application.UI.Modal.ShowGenericBlocking("text_LockedSlotWarning", GenericBlocking.Mode.OKOnly);
			return;
		}
		
		// Only the Deck and Inventory contexts dispatch, with this slot as the payload; other
		// contexts ignore the click.
		switch (CardContext)
		{
		case Context.Deck:
			Dispatch(new BaseEvent(OmniverseUIEvent.DeckCardSelect, new object[] { this }));
			break;
		case Context.Inventory:
			Dispatch(new BaseEvent(OmniverseUIEvent.InventoryCardSelect, new object[] { this }));
			break;
		}
	}

	// HIDE
	public void Hide()
	{
		TweenScale tween = GetComponent<TweenScale>();
		tween.Play(false);
		// Destroys the object after 0.5 s, once the shrink tween has had time to play.
		Invoke("Remove", 0.5f);
	}

	// REMOVE
	private void Remove()
	{
		Destroy(gameObject);
	}
}
