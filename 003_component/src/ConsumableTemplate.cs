/*
 * Shows one consumable in a deck or inventory slot and reports clicks on it. Fill takes the sprite
 * from a card and the count from the profile's consumable data; Empty and Lock put a placeholder
 * sprite in its place. All three end in Show, which plays the scale tween forward and hooks the
 * slot to the draggable panel that holds it. Equip tints the slot and disables its button. OnClick
 * blocks locked slots and otherwise dispatches a selection event that carries the slot. Hide plays
 * the scale tween back and destroys the object half a second later.
 */
using UnityEngine;
using jaldatec.events;

public class ConsumableTemplate : OmniverseEntity {

	public enum Context
	{
		None,
		Deck,
		Inventory,
		Shop
	}
	
	#region Variables
	public Context ItemContext;
	public int Amount;
	public bool IsEquiped;

    public GameCard Card;

    public ConsumableID ID;
	public bool IsLocked;

    private Color m_currentColor;

    public Slot.States State;
    public int Index;

	#endregion

	#region Properties

	/// <summary>
	/// Each of these properties looks up its child by name on every access. A missing child makes
	/// the GetComponent call throw on a null transform.
	/// </summary>
	private UIButton m_button
	{
		get { return transform.FindChild("button").GetComponent<UIButton>(); }
	}
	
	private UISprite m_content
	{
		get { return transform.FindChild("content").GetComponent<UISprite>(); }
	}

	private UISprite m_base
	{
        get { return transform.FindChild("base").GetComponent<UISprite>(); }
	}

	private UILabel m_amountText
	{
        get { return transform.FindChild("amount").GetComponent<UILabel>(); }
	}

	private UILabel m_equippedText
	{
		get { return transform.FindChild("equipped").GetComponent<UILabel>(); }
	}

	private TweenScale m_scale
	{
		get { return GetComponent<TweenScale>(); }
	}

	// DELAY
	public float Delay
	{
		// Write-only. It sets the start delay of the scale tween that Show plays, so giving each
		// slot a different value staggers their appearance.
		set
		{
			TweenScale tween = GetComponent<TweenScale>();
			tween.delay = value;
		}
	}

	private TweenColor m_color
	{
		get { return m_content.GetComponent<TweenColor>(); }
	}
	#endregion

	private void Start()
	{
	}
	
	// SHOW
	public void Show()
	{
		m_scale.Play(true);

        // Points the drag contents at the nearest draggable panel among the parents, so dragging
        // on the slot scrolls the list it sits in. A slot without that component skips this step.
        if (gameObject.GetComponentInChildren<UIDragPanelContents>() != null)
        {
            gameObject.GetComponentInChildren<UIDragPanelContents>().draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        }
	}

	// HIDE
	public void Hide()
	{
		// The delay is zeroed and the duration cut to 0.2 s so the shrink starts at once and ends
		// well before Remove runs at 0.5 s.
		m_scale.delay = 0;
		m_scale.duration = 0.2f;
		m_scale.Play(false);
		Invoke("Remove", 0.5f);
	}
	
	// REMOVE
	private void Remove()
	{
		Destroy(gameObject);
	}

    public void Fill(GameCard p_card, ConsumableID p_id)
    {
        Card = p_card;
        ID = p_id;
        m_content.spriteName = p_card.Sprite;

		m_amountText.transform.gameObject.SetActive(true);
        // The count comes from the profile by ID, not from the card. SetAmount then shows it, or
        // shows nothing when it is negative.
        Amount = application.Controller.Profile.Data.GetConsumableAmount(p_id);
        SetAmount();

        m_content.color = Color.white;
        m_currentColor = m_content.color;

		UILabel l = transform.FindChild("unlock_level").GetComponent<UILabel>();
		l.text = string.Empty;
		l.gameObject.SetActive(false);

        Show();
    }

    public void Empty()
    {

        m_content.spriteName = "empty";
		m_amountText.transform.gameObject.SetActive(false);

        // Unlike Fill, Empty does not reset the content color. A tint left by Equip(true) stays,
        // and that tint is what m_currentColor records.
        m_currentColor = m_content.color;

		UILabel l = transform.FindChild("unlock_level").GetComponent<UILabel>();
		l.text = string.Empty;
		l.gameObject.SetActive(false);
		
        Show();
    }

	// LOCK
	public void Lock(bool p_available, int p_unlockLevel = 0)
	{
		// An available slot only swaps its sprite and hides the level label. The locked branch
		// also sets IsLocked, which OnClick checks; no method in this class clears it again.
		if (p_available)
		{
			m_content.spriteName = "available";

            UILabel l = transform.FindChild("unlock_level").GetComponent<UILabel>();
            l.text = string.Empty;
			l.gameObject.SetActive(false);
        }
		else
		{
			IsLocked = true;
            m_content.spriteName = "locked";
            UILabel l = transform.FindChild("unlock_level").GetComponent<UILabel>();
            l.text = p_unlockLevel + "";
			l.gameObject.SetActive(true);
		}

		m_amountText.transform.gameObject.SetActive(false);

        m_currentColor = m_content.color;

        Show();
	}

	// EQUIP
	public void Equip(bool p_equip)
	{
		IsEquiped = p_equip;
		// The button is disabled while the slot is equipped, and turned back on when it is
		// unequipped.
		m_button.isEnabled = !p_equip;

		m_equippedText.text = LocalizationBen10.Get<string>("text_Equipped");
		m_equippedText.transform.gameObject.SetActive(p_equip);
		
		if (p_equip)
		{
            m_content.color = new Color(.1f, .7f, .1f, 1);
			m_amountText.transform.gameObject.SetActive(false);
		}
		else
		{
            // Unequipping restores white and redraws the count, since equipping hid the amount
            // label.
            m_content.color = new Color(1, 1, 1, 1);

            SetAmount();
			m_amountText.transform.gameObject.SetActive(true);
		} // end if
	}
	
	// SET AMOUNT
	public void SetAmount()
	{
		// A negative Amount blanks the label, while 0 still shows "0"; for example, 3 becomes "3".
		if (Amount < 0)
			m_amountText.text = string.Empty;
		else
			m_amountText.text = Amount + "";
	}
	
	public void Select(bool p_selected)
	{
	}
	
	public void OnClick()
	{
		if (IsLocked)
		{
			application.UI.Modal.ShowGenericBlocking("text_LockedSlotWarning", GenericBlocking.Mode.OKOnly);
			return;
		}
		
		// Only the Deck and Inventory contexts dispatch. None and Shop ignore the click. The event
		// payload is a one-element array holding this slot.
		switch (ItemContext)
		{
		case Context.Deck:
			Dispatch(new BaseEvent(OmniverseUIEvent.DeckCardSelect, new object[] { this }));
			break;
		case Context.Inventory:
			Dispatch(new BaseEvent(OmniverseUIEvent.InventoryCardSelect, new object[] { this }));
			break;
		}
	}
}
