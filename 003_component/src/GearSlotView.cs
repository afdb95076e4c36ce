/*
 * Drives one card slot in a Deck, Inventory or Shop view, shown by its icon child. Fill stores the
 * card, sets or hides the icon and plays the scale tween in. Hide plays the tween back and
 * schedules Deactivate, which destroys the slot unless its context is Deck. Equip toggles the
 * equipped label, button and icon tint, and a click dispatches a selection event only for
 * unequipped slots.
 */
using UnityEngine;

using jaldatec.events;


public class GearSlotView : OmniverseEntity
{
	public CharacterType p_character = CharacterType.Ben;
	
	
	public Vector3 Position
	{
		get { return this.transform.localPosition; }
		set { this.transform.localPosition = value; }
	}
	
	
	// References
	public GameCard Card = null;
	public BenSpecialTrinketID BenID;
	public RookSpecialTrinketID RookID;
	public GenericTrinketID GenericID;
	
	// Dynamic States
	public Context CurrentContext;
	public bool IsEquiped = false;
	
	
	public enum Context
	{
		None,
		Deck,
		Inventory,
		Shop
	}

	// Use this for initialization
	void Start () 
	{
		// Starts nearly invisible until Show plays the scale tween.
		this.transform.localScale = new Vector3 (0.001f, 0.001f, 0.001f);
	
	}
	
	public void Fill(GameCard p_card = null)
	{
		Card = p_card;
		
		UISprite _sprite = this.transform.FindChild ("icon").GetComponent<UISprite> ();
			
		if (p_card == null) 
		{
			_sprite.gameObject.SetActive(false);
		}
		else
		{
			_sprite.gameObject.SetActive(true);
			
			_sprite.spriteName = p_card.Sprite;
		}
		_sprite.MakePixelPerfect();		
		
		Show ();
	}
	
	public void Show()
	{
		this.transform.gameObject.SetActive (true);
		
		TweenScale _scaleTween = this.transform.GetComponent<TweenScale>();
		_scaleTween.Play(true);
		
		// Cancels a Deactivate still pending from an earlier Hide, which would otherwise disable
		// the slot just shown.
		this.CancelInvoke ("Deactivate");
	}

	public void Hide(
			bool p_tween = true, 
			float p_delay = 0.5f)
	{

		
		TweenScale _scaleTween = this.transform.GetComponent<TweenScale>();
		
		// With p_tween false the slot keeps its scale and simply disappears after the delay.
		if ( p_tween )
			_scaleTween.Play(false);
		
		this.CancelInvoke ("Deactivate");
		this.Invoke ("Deactivate", p_delay);
	}
	
	void Deactivate()
	{
		this.transform.localScale = new Vector3(0.01f, 0.01f, 1f); 
		this.transform.gameObject.SetActive(false);
		
	
		// Deck slots are only deactivated and kept; slots in any other context are destroyed.
		if ( CurrentContext != Context.Deck )
			Destroy (this.transform.gameObject);
	}

	public void Equip(bool p_equip)
	{
		IsEquiped = p_equip;
		
		UILabel _txt = this.transform.FindChild ("equipped").GetComponent<UILabel> ();
		UIButton _button = this.transform.FindChild ("button").GetComponent<UIButton> ();
		
		UISprite _icon = this.transform.FindChild ("icon").GetComponent<UISprite> ();
		
		_txt.text = LocalizationBen10.Get <string>("text_Equipped");
		
		_txt.transform.gameObject.SetActive (p_equip);
		
		
		// An equipped slot's button is disabled and it turns green, matching OnClick ignoring
		// clicks while equipped.
		_button.isEnabled = !p_equip;
		
		if ( p_equip )
		{
			_icon.color = new Color ( 0.1f, 0.7f, 0.1f ,1);
		} else 
		{
			_icon.color = new Color ( 1, 1, 1 ,1);
		}
	}
	
	void OnClick()
	{
		if ( IsEquiped )
			return;
		
		// Passes this slot as the event payload so listeners can read its Card and IDs.
		Dispatch(new BaseEvent(OmniverseUIEvent.InventoryCardSelect, new object[]{this}));
	}
}
