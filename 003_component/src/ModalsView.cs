/*
 * Acts as the front end for every popup, speech bubble, tooltip and overlay under this object.
 * Each one is a named child that a property looks up again on every read. Callers pass text or a
 * localization key; the Localized variants resolve the key with Localization.Localize and then
 * call the plain-text method, so both routes share one display path. A dimming background child,
 * "bg", is shared. ShowBackground toggles it, NewItemModal keeps it on, and the parents and reset
 * dialogs switch it directly. On Start, the parents notice is shown once per stored PlayerPrefs.
 */
using UnityEngine;
using jaldatec.events;

public class ModalsView : OmniverseEntity
{
	public enum ModalType
	{
		None,
		AzmuthBottom
	}

	/// <summary>
	/// Each accessor does a name lookup with FindChild and then GetComponent on every access;
	/// nothing is cached. Renaming a child in the scene changes what the matching property returns.
	/// </summary>
	public ModalGeneric Generic { get { return transform.FindChild("generic_modal").GetComponent<ModalGeneric>(); } }	
	public ModalGeneric ImageModal { get { return transform.FindChild("image_modal").GetComponent<ModalGeneric>(); } }
	public NewItemModal NewItem { get { return transform.FindChild("new_item").GetComponent<NewItemModal>(); } }
	
	public CharacterSpeech BenSpeech { get { return transform.FindChild("ben_speech").GetComponent<CharacterSpeech>(); } }
	public CharacterSpeech RookSpeech { get { return transform.FindChild("rook_speech").GetComponent<CharacterSpeech>(); } }
	public CharacterSpeech AzmuthSpeech { get { return transform.FindChild("azmuth_speech").GetComponent<CharacterSpeech>(); } }		
	
	/// <summary>
	/// This "bg" child is the shared dimming background. ParentsNotice and ResetProfileConfirmation
	/// also fetch it by the same name and toggle it without going through ShowBackground.
	/// </summary>
	public UIButton m_bg { get { return transform.FindChild("bg").GetComponent<UIButton>(); } }
	public TooltipBaloon Tooltip { get { return transform.FindChild("tooltip").GetComponent<TooltipBaloon>(); } }
	public TooltipBaloonAnimated TooltipAnimated { get { return transform.FindChild("tooltip_animated").GetComponent<TooltipBaloonAnimated>(); } }
	public CharacterSpeech UnlockSlotConfirmation { get { return transform.FindChild("unlock_slot_confirmation").GetComponent<CharacterSpeech>(); } }
	public CharacterSpeech LeaveGameConfirmation { get { return transform.FindChild("leave_game_confirmation").GetComponent<CharacterSpeech>(); } }
	public AchievementUnlockedView AchievementUnlocked { get { return transform.FindChild("achievement_unlocked").GetComponent<AchievementUnlockedView>(); } }
	public MissionCompleteView MissionComplete { get { return transform.FindChild("mission_complete").GetComponent<MissionCompleteView>(); } }
	public ItemUnlockedModal ItemUnlocked { get { return transform.FindChild("item_unlocked").GetComponent<ItemUnlockedModal>(); } }
	public ResetProfileConfirmation ResetProfile { get { return transform.FindChild("reset_profile").GetComponent<ResetProfileConfirmation>(); } }
	public ParentsNotice Parents { get { return transform.FindChild("parents_notice").GetComponent<ParentsNotice>(); } }
	public GenericBlocking _GenericBlocking { get { return transform.FindChild("generic_blocking").GetComponent<GenericBlocking>(); } }
	public WebView _WebView { get { return transform.FindChild("webview").GetComponent<WebView>(); } }
	public CreditsScreen Credits { get { return transform.FindChild("credits").GetComponent<CreditsScreen>(); } }
	public CartoonScreen CartoonMenu { get { return transform.FindChild("cartoon_menu").GetComponent<CartoonScreen>(); } }
	public BattlePause BattlePauseScreen { get { return transform.FindChild("battle_pause").GetComponent<BattlePause>(); } }
	public InstructionsScreen Instructions { get { return transform.FindChild("instructions_view").GetComponent<InstructionsScreen>(); } }
	public SkipButton Skip { get { return transform.FindChild("skip").GetComponent<SkipButton>(); } }
	/// <summary>
	/// SetBlockerActive finds the same "blocker" child on its own instead of using this property.
	/// </summary>
	public UIButton Blocker { get { return transform.FindChild("blocker").GetComponent<UIButton>(); } }	

	/// <summary>
	/// Start runs the one-time parents notice check as soon as this view starts.
	/// </summary>
	void Start()
	{
		ShowNoticeToParentsIfWeDidntYet();
	}

	public void ShowBackground( bool p_show )
	{		
		// The position is reset on every call, so the background always ends up at local z 40
		// whether it is being shown or hidden.
		m_bg.transform.localPosition = new Vector3(0, 0, 40);		
		m_bg.transform.gameObject.SetActive(p_show);
	}

	public void ShowNoticeToParentsIfWeDidntYet()
	{
		// The flag defaults to 0 when the key is absent. It is set to 1 before Show, so the notice
		// is not shown again on later starts until PlayerPrefs is cleared.
		if( PlayerPrefs.GetInt("ShownParentsNotice", 0) == 0 )
		{
			PlayerPrefs.SetInt("ShownParentsNotice", 1);
			Parents.Show();
		}
	}

	/// <summary>
	/// Uses a preset button mode, OKOnly by default. The overload below names both button label
	/// keys explicitly. Both pass the optional callback through unchanged.
	/// </summary>
	public void ShowGenericBlocking( string p_messageKey, GenericBlocking.Mode p_mode = GenericBlocking.Mode.OKOnly, GenericBlocking.Callback p_callback = null )
	{
		_GenericBlocking.Show( p_messageKey, p_mode, p_callback );		
	}

	public void ShowGenericBlocking( string p_messageKey, string p_button0key, string p_button1key, GenericBlocking.Callback p_callback = null )
	{
		_GenericBlocking.Show( p_messageKey, p_button0key, p_button1key, p_callback );
	}

	public void ShowWebView( string p_url )
	{	
		// The same second argument, "text_ok", is passed for every URL.
		_WebView.Show( p_url, "text_ok" );
	}

	public void ShowBattlePause()
	{
		BattlePauseScreen.Show();
	}

	public void ShowGenericModal( string p_message, int p_pos )
	{
		// The int is cast straight to ModalGeneric.ModalPosition. C# accepts any int in such a
		// cast, so callers must pass a value that matches one of the enum's members.
		ModalGeneric.ModalPosition pos = (ModalGeneric.ModalPosition)p_pos;
		Generic.Show( p_message, pos );
	}

	public void ShowGenericModalLocalized( string p_key, int p_pos )
	{
		ShowGenericModal( Localization.Localize(p_key), p_pos );
	}

	public void ShowTutorialScreen( bool p_show )
	{
	}

	public void ShowGenericModalWithoutClose( string p_message, int p_pos )
	{
		ModalGeneric.ModalPosition pos = (ModalGeneric.ModalPosition)p_pos;
		// Differs from ShowGenericModal only in the true third argument given to Generic.Show.
		Generic.Show( p_message, pos, true );
	}

	public void ShowGenericModalWithoutCloseLocalized( string p_key, int p_pos )
	{
		ShowGenericModalWithoutClose( Localization.Localize(p_key), p_pos );
	}
	
	public void HideGenericModal()
	{
		Generic.Hide();
	}
	
	public void ShowImageModal( string p_message, string p_image, int p_pos )
	{
		ModalGeneric.ModalPosition pos = (ModalGeneric.ModalPosition)p_pos;
		// Uses the same int-to-ModalPosition cast as ShowGenericModal, with an image name added.
		ImageModal.Show( p_message, p_image, pos );
	}
	
	public void ShowImageModalLocalized( string p_key, string p_image, int p_pos )
	{
		ShowImageModal( Localization.Localize(p_key), p_image, p_pos );
	}	
	
	public void HideImageModal()
	{
		ImageModal.Hide();
	}
	
	public void ShowBenSpeech( string p_text )
	{
		// All three speech helpers pass false, false. ShowAzmuthSpeechWithoutClose is the only
		// caller shown here that passes true for the first flag.
		BenSpeech.Show( p_text, false, false );
	}
	
	public void ShowBenSpeechLocalized( string p_key )
	{
		ShowBenSpeech( Localization.Localize(p_key) );
	}
	
	public void HideBenSpeech()
	{
		BenSpeech.Hide();
	}	

	public void ShowRookSpeech( string p_text )
	{
		RookSpeech.Show( p_text, false, false );
	}
	
	public void ShowRookSpeechLocalized( string p_key )
	{
		ShowRookSpeech( Localization.Localize(p_key) );
	}
	
	public void HideRookSpeech()
	{
		RookSpeech.Hide();
	}
	
	public void ShowAzmuthSpeech( string p_text )
	{
		AzmuthSpeech.Show( p_text, false, false );
	}
	
	public void ShowAzmuthSpeechLocalized( string p_key )
	{
		ShowAzmuthSpeech( Localization.Localize(p_key) );
	}
	
	public void ShowAzmuthSpeechWithoutClose( string p_text )
	{
		AzmuthSpeech.Show( p_text, true, false );
	}
	
	public void HideAzmuthSpeech()
	{
		AzmuthSpeech.Hide();
	}	

	public void ShowTooltip( string p_text, GameObject p_target )
	{
		// The false here is TooltipBaloon's p_hideClose, so the close button is shown.
		// ShowTooltipWithoutClose passes true to hide it.
		Tooltip.Show( p_text, p_target, false );
	}
	
	public void ShowTooltipLocalized( string p_key, GameObject p_target )
	{
		ShowTooltip( Localization.Localize(p_key), p_target );
	}
	
	public void ShowTooltipAnimated( string p_text, GameObject p_target1, GameObject p_target2 )
	{
		// Logs both targets before the animated tooltip uses their positions.
		DebugLog( "TRGT1: "+p_target1+"  TRGT2: "+p_target2);
		TooltipAnimated.Show( p_text, p_target1, p_target2, false );
	}
	
	public void ShowTooltipAnimatedLocalized( string p_key, GameObject p_target1, GameObject p_target2 )
	{
		ShowTooltipAnimated( Localization.Localize(p_key), p_target1, p_target2 );
	}
	
	public void ShowTooltipWithoutClose( string p_text, GameObject p_target )
	{
		Tooltip.Show( p_text, p_target, true );
	}
	
	public void ShowTooltipWithoutCloseLocalized( string p_key, GameObject p_target )
	{
		ShowTooltipWithoutClose( Localization.Localize(p_key), p_target );
	}
	
	public void HideTooltip()
	{
		Tooltip.Hide();
	}
	
	/// <summary>
	/// The default count of -1 makes NewItemModal leave its count label empty.
	/// </summary>
	public void ShowNewItem( string p_sprite, GameCardType p_type, int p_count = -1 )
	{
		NewItem.Show( p_sprite, p_type, p_count );
	}
	
	public void ShowLevelName( string p_levelName )
	{
		// The level name popup has no property and is looked up at each call.
		LevelName levelName = transform.FindChild("level_name").GetComponent<LevelName>();
		levelName.Show( p_levelName );
	}
	
	public void SetBlockerActive( bool p_activate )
	{
		// Activating or deactivating the whole "blocker" object switches the blocker on or off.
		GameObject blocker = transform.FindChild("blocker").gameObject;
		
		blocker.SetActive( p_activate );
	}
	
	public void ActivateBlocker()
	{
		SetBlockerActive( true );
	}
	
	public void DeactivateBlocker()
	{
		SetBlockerActive( false );
	}
	
	public void ShowBuyGemsModal( bool p_show = true )
	{
		// The background is switched to match p_show before the gems modal itself is shown or
		// hidden.
		ShowBackground(p_show);
		BuyGemsModal modal = transform.FindChild("buy_gems").GetComponent<BuyGemsModal>();

		if( p_show )
		{
			// Input is re-enabled on every show, so an earlier BuyGemsModalEnableInput(false) does
			// not carry over to the next opening.
			modal.EnableInput( true );
			modal.Show();
		}
		else
		{
			modal.Hide();
		}
	}
	
	public void BuyGemsModalEnableInput( bool p_enable )
	{
		BuyGemsModal modal = transform.FindChild("buy_gems").GetComponent<BuyGemsModal>();
		// Input is changed only when the "buy_gems" child has a BuyGemsModal component.
		if( modal != null )
		{
			modal.EnableInput( p_enable );
		}
	}	
}
