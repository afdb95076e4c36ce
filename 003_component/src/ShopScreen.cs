/*
 * Shop screen with five card tabs. Each tab handler highlights its MenuButton, rebuilds the
 * scrolling row of ShopItem instances for one GameCardType in a coroutine and sets the main menu's
 * screen name. Buying goes through BuyPopup, which remembers the item that the pack and unit
 * handlers then call. Purchase asks the profile controller to buy and reacts to the result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopScreen : OmniverseEntity
{
	/// <summary>
	/// None has no branch in Show, so Show(ShopTab.None) opens no tab and only refreshes alerts.
	/// </summary>
	public enum ShopTab
	{
		None,
		Aliens,
		Attacks,
		Consumables,
		Trinkets,
		Prototool

	}

	#region GUIELEMENTS

	private TweenAlpha m_alpha
	{
		get
		{
			return transform.FindChild("content/drag_panel").GetComponent<TweenAlpha>();
		}
	}

	#endregion

	#region MEMBERS

    /// <summary>
    /// The first fill skips the fade-out wait, since there are no old items to fade.
    /// </summary>
    private bool m_firstPopulate = true;

	[NonSerialized]
	public ShopTab StartButton = ShopTab.Aliens;

	/// <summary>
	/// While populating, m_cardsList[i] is the card shown by m_itemsList[i].
	/// </summary>
	List<ShopItem> m_itemsList;
	List<MenuButton> m_buttonsList;
	List<GameCard> m_cardsList;

	GameObject m_content;
	GameObject m_items;

	MenuButton m_aliensBtn;
	MenuButton m_protoToolBtn;
	MenuButton m_attacksBtn;
	MenuButton m_consumablesBtn;
	MenuButton m_trinketsBtn;

	Vector2 m_panelOffset;
	GameCardType m_currentCardType;

	[SerializeField]
	private AudioClip m_errorFX;
	[SerializeField]
	private AudioClip m_clickFX;

	/// <summary>
	/// Set by BuyPopup; the OnBuy*Click handlers forward to it, so BuyPopup has to run before them.
	/// </summary>
	private ShopItem m_currentItem;

    [SerializeField]
    private ShopItem m_shopItem;

	#endregion

	#region METHODS

	/// <summary>
	/// Caches the content panel and the five tab buttons by child path; Show, the tab handlers and
	/// Hide rely on these references.
	/// </summary>
	void Start()
	{
		m_content = transform.FindChild("content").gameObject;
		m_items = m_content.transform.FindChild("drag_panel").gameObject;

		m_cardsList = new List<GameCard>();
		m_itemsList = new List<ShopItem>();

		m_aliensBtn = transform.FindChild("bottom_anchor/center/content/aliens").GetComponent<MenuButton>();
		m_protoToolBtn = transform.FindChild("bottom_anchor/center/content/proto_tool").GetComponent<MenuButton>();
		m_attacksBtn = transform.FindChild("bottom_anchor/center/content/attacks").GetComponent<MenuButton>();
		m_consumablesBtn = transform.FindChild("bottom_anchor/center/content/consumables").GetComponent<MenuButton>();
		m_trinketsBtn = transform.FindChild("bottom_anchor/center/content/trinkets").GetComponent<MenuButton>();
		
		// SelectButton walks this list, so a tab button left out of it would never be deselected.
		m_buttonsList = new List <MenuButton>();
		m_buttonsList.Add(m_aliensBtn);
		m_buttonsList.Add(m_attacksBtn);
		m_buttonsList.Add(m_consumablesBtn);
		m_buttonsList.Add(m_protoToolBtn);
		m_buttonsList.Add(m_trinketsBtn);
	}

	public void SetCamera()
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		anchor.uiCamera = UICamera.mainCamera;
		anchor.transform.localPosition = Vector3.zero;

		transform.position = Vector3.zero;
	}

	/// <summary>
	/// Opens the tab through its click handler, so highlight, contents and screen name update
	/// exactly as on a tap.
	/// </summary>
	public void Show(ShopTab p_tab = ShopTab.Aliens)
	{  
        switch(p_tab)
		{
			case ShopTab.Aliens:
				OnAliensClick();
				break;
			case ShopTab.Attacks:
				OnAttacksClick();
				break;
			case ShopTab.Consumables:
				OnConsumablesClick();
				break;
			case ShopTab.Prototool:
				OnProtoToolClick();
				break;
			case ShopTab.Trinkets:
				OnTrinketsClick();
				break;
		}


		RefreshAlerts();
	}


	/// <summary>
	/// The alien and proto-tool handlers clear these flags, so calling this after Show hides the
	/// alert of the tab just opened.
	/// </summary>
	public void RefreshAlerts()
	{
		m_aliensBtn.transform.FindChild("alert").gameObject.SetActive(application.UI.MainMenu.NewAlienToBuyAlert);
		m_protoToolBtn.transform.FindChild("alert").gameObject.SetActive(application.UI.MainMenu.NewProtoToBuyAlert);
	}

	/// <summary>
	/// Reverses both slide tweens, then destroys the whole screen after 0.5 seconds, so a hidden
	/// shop is not reused.
	/// </summary>
	public void Hide()
	{
		m_content.transform.GetComponent<TweenPosition>().Play(false);
		transform.FindChild("bottom_anchor/center").GetComponent<TweenPosition>().Play(false);
		Invoke("Remove", 0.5f);
	}

	void Remove()
	{
		Destroy(gameObject);
	}


	public void OnAliensClick()
	{
        SelectButton(m_aliensBtn);
		PopulateInventory(GameCardType.AlienForm);
		application.UI.MainMenu.UpdateScreenName("screenName_Aliens");
		application.UI.MainMenu.NewAlienToBuyAlert = false;
	}

	public void OnProtoToolClick()
	{
        SelectButton(m_protoToolBtn);
		PopulateInventory(GameCardType.ProtoTool);
		application.UI.MainMenu.UpdateScreenName("screenName_ProtoTools");
		application.UI.MainMenu.NewProtoToBuyAlert = false;
	}

	public void OnAttacksClick()
	{
        SelectButton(m_attacksBtn);
		PopulateInventory(GameCardType.Attack);
		application.UI.MainMenu.UpdateScreenName("screenName_Attacks");
	}

	public void OnConsumablesClick()
	{
        SelectButton(m_consumablesBtn);
		PopulateInventory(GameCardType.Consumable);
		application.UI.MainMenu.UpdateScreenName("screenName_Consumables");
	}

	public void OnTrinketsClick()
	{
        SelectButton(m_trinketsBtn);
		PopulateInventory(GameCardType.Trinket);
		application.UI.MainMenu.UpdateScreenName("screenName_Gear");
	}

	private void SelectButton(MenuButton p_button)
	{
		foreach(MenuButton button in m_buttonsList)
		{
			if(button == p_button)
				button.Select();
			else
				button.Deselect();
		}
	}

	public void OnBuyCancel()
	{
		transform.FindChild("_buyConfirmation").gameObject.SetActive(false);
		transform.FindChild("_buyConfirmation_single").gameObject.SetActive(false);
	}

	public void OnBuyUnitClick()
	{
		m_currentItem.UnitClick();
	}

	public void OnBuyPack1Click()
	{
		m_currentItem.Pack1Click();
	}

	public void OnBuyPack2Click()
	{
		m_currentItem.Pack2Click();
	}

	/// <summary>
	/// Items with packs get the multi-option confirmation and others the single one; OnBuyCancel
	/// closes both.
	/// </summary>
	public void BuyPopup(ShopItem p_item)
	{
		m_currentItem = p_item;

		if(p_item.HasPacks)
			transform.FindChild("_buyConfirmation").gameObject.SetActive(true);
		else
			transform.FindChild("_buyConfirmation_single").gameObject.SetActive(true);
	}

	private void PopulateInventory(GameCardType p_type)
	{
		StartCoroutine(PopulateInventoryCR(p_type));
	}
	
	/// <summary>
	/// Fades out old items (skipped on the first fill), clears them, collects cards, spawns one
	/// ShopItem per card, then fades in and repositions the panel.
	/// </summary>
	private IEnumerator PopulateInventoryCR(GameCardType p_type)
	{
        if (m_firstPopulate)
        {
            m_firstPopulate = false;
        }
        else
        {
            m_alpha.Play(false);
            yield return new WaitForSeconds(m_alpha.duration);
        }
        
		ClearInventory(); 
		
		m_currentCardType = p_type;
		
		// Attacks and consumables list only cards whose Quantity is 1; other types take the
		// controller's list as returned.
		if(p_type == GameCardType.Consumable || p_type == GameCardType.Attack)
		{
			List<GameCard> cards = application.Game.Card.GetCards(p_type);

			foreach(GameCard card in cards)
			{
				if(p_type == GameCardType.Consumable 
				&& ((ConsumableCard)card).Quantity == 1)
					m_cardsList.Add(card);	
				else if(p_type == GameCardType.Attack 
				&& ((AttackCard)card).Quantity == 1)
					m_cardsList.Add(card);	
			}
		}
		else
		{
			m_cardsList = application.Game.Card.GetCards(p_type);  
		}
		

		// Item i sits at x = 204 + 465*i, y = -11, so the third item (i = 2) is at x = 1134 and
		// starts its intro 0.1 seconds late.
		float posX = 204;
		float posY = -11;

        UIDragPanelContents dragPanelContents = GetComponentInChildren<UIDragPanelContents>();

        float colliderSize = 0;
        m_panelOffset = new Vector2(0, 0);

        for (int i = 0; i < m_cardsList.Count; i++)
        {
            ShopItem t_item = Instantiate(m_shopItem) as ShopItem;

            t_item.transform.parent = m_items.transform;
            
            t_item.transform.localPosition = new Vector3(posX, posY, -30);
            m_itemsList.Add(t_item);

            t_item.IntroDelay = i * 0.05f;
            t_item.Show(m_cardsList[i]);

            colliderSize += 465f;
            
            posX += 465f;

            // Forwarding drag, press and scroll from each item's button to the drag panel lets a
            // swipe that starts on a button still scroll the list.
            if (dragPanelContents != null)
            {
                UIButton button = t_item.GetComponentInChildren<UIButton>();

                if (button != null)
                {
                    UIForwardEvents forward = button.gameObject.AddComponent<UIForwardEvents>();
                    forward.onDrag = true;
                    forward.onPress = true;
                    forward.onScroll = true;
                    forward.target = dragPanelContents.gameObject;
                }
            }
        }
        
		m_alpha.Play(true);
		UpdatePanelPosition();
	}

	/// <summary>
	/// Adds a SpringPanel if needed and aims it at a fixed target; the very high strength makes the
	/// move nearly instant after each fill.
	/// </summary>
	private void UpdatePanelPosition()
	{
		SpringPanel springPanel = m_items.GetComponent<SpringPanel>();
		if(springPanel == null)
		{
			springPanel = m_items.gameObject.AddComponent<SpringPanel>();
		}

		springPanel.target = new Vector3(-487f, -128f, 0);
		springPanel.strength = 999999f;
		springPanel.enabled = true;
	}

	private void ClearInventory()
	{
		foreach(ShopItem item in m_itemsList)
		{
			item.Hide();
		}

		m_itemsList.Clear();
		m_cardsList.Clear();
	}

	/// <summary>
	/// Aliens and proto-tools also get the new-item modal; the HUD credits display updates only
	/// when a HUD exists.
	/// </summary>
	public void BuyItem(GameCard p_card)
	{
		// if new item is unlocked, show new item alert manually
		if(p_card.Category == GameCardType.Alien || p_card.Category == GameCardType.ProtoTool)
		{
			application.UI.Modal.ShowNewItem(p_card.Sprite, p_card.Category);
		}

		if(application.UI.Hud)
		{
			application.UI.Hud.MoneyDisplay.CurrentCredits = application.Controller.Profile.Data.Money.Credits;
		}

		application.UI.MainMenu.UpdateMoney();
	}

	/// <summary>
	/// Returns the controller's result unchanged. Success runs BuyItem and the click sound, too few
	/// credits plays the error sound and too few gems opens a yes/no prompt.
	/// </summary>
	public OmniverseProfileController.PurchaseError Purchase(GameCard p_card, OmniverseProfileController.Currency p_currency)
	{
		OmniverseProfileController.PurchaseError error = application.Controller.Profile.PurchaseCard(p_card, p_currency);

		// success
		if(error == OmniverseProfileController.PurchaseError.Success) 		
		{
			BuyItem(p_card);
			PlaySound(m_clickFX);
		}

		// error
		if(error == OmniverseProfileController.PurchaseError.NotEnoughCredits) 		
		{
			PlaySound(m_errorFX);
		}

		// error
		if(error == OmniverseProfileController.PurchaseError.NotEnoughGems) 		
		{
			application.UI.Modal.ShowGenericBlocking("shop_researchPoints_needMore", GenericBlocking.Mode.YesOrNo, MoreGemsCallback);
		}

		return error;
	}

	/// <summary>
	/// Answer 0 opens the gem purchase flow; any other answer does nothing.
	/// </summary>
	private void MoreGemsCallback(int p_answer)
	{
		if(p_answer == 0)
		{
			application.UI.MainMenu.BuyGemsClick();
		}
	}

	/// <summary>
	/// Returns silently if any link from application to the effect player is missing.
	/// </summary>
	private void PlaySound(AudioClip p_clip)
	{
		if(!application) 						return;
		if(!application.Game) 				return;
		if(!application.Game.Environment) 	return;
		if(!application.Game.Environment.Effect) 	return;

		application.Game.Environment.Effect.PlaySound(p_clip, 1f);
	}

	#endregion
}
