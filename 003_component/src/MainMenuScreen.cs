/*
 * Runs the menu UI: it finds the anchors, buttons and panels by child path on every read, and
 * switches sub-screens by cloning prefabs under the screen panel. ChangeScreenWithParams is the
 * central path. It hides the current screen, records LastScreen and CurrentScreen, and sets the
 * planet camera, background, header and back button. It then schedules ShowScreen half a second
 * later to play the new screen's Show and refresh the money labels. Show and Hide tween the side
 * button groups in and out, and a full Hide turns the side anchors off one second later unless
 * Activate cancels that first. Many public methods act directly on DeckSetup or AzmuthLab, so
 * those screens must already have been opened through ChangeScreen.
 */
using UnityEngine;

public class MainMenuScreen : OmniverseEntity 
{
	/// <summary>
	/// Each anchor getter runs FindChild and GetComponent on every read and caches nothing. If the
	/// child is renamed, FindChild returns null and the chained call throws.
	/// </summary>
	private UIAnchor		m_leftAnchor
	{
		get
		{
			return transform.FindChild("left_anchor").GetComponent<UIAnchor>();
		}
	}
	
	private UIAnchor		m_rightAnchor
	{
		get
		{
			return transform.FindChild("right_anchor").GetComponent<UIAnchor>();
		}	
	}
	
	private UIAnchor		m_topRightAnchor
	{
		get
		{
			return transform.FindChild("top_right_anchor").GetComponent<UIAnchor>();
		}	
	}
	
	private UIAnchor		m_topLeftAnchor
	{
		get
		{
			return transform.FindChild("top_left_anchor").GetComponent<UIAnchor>();
		}	
	}

	/// <summary>
	/// Unlike the other anchors, the center anchor sits under the screen panel rather than directly
	/// under this object. ShowBackground toggles this object.
	/// </summary>
	private UIAnchor		m_centerAnchor
	{
		get
		{
			return m_screen.transform.FindChild("center_anchor").GetComponent<UIAnchor>();
		}	
	}
	
	/// <summary>
	/// This panel under the right anchor holds the deck setup, azmuth, level selection and
	/// achievements buttons. Each of their getters walks through it.
	/// </summary>
	private UIPanel	m_buttons
	{
		get {
			return m_rightAnchor.transform.FindChild("buttons").GetComponent<UIPanel>();
		}
	}
	
	private UIImageButton	m_pauseButton
	{
		get	{
			return m_topRightAnchor.transform.FindChild("pause_button").GetComponent<UIImageButton>();
		}
	}	

	private UIButton m_fullscreenButton
	{
		get {
			return m_topRightAnchor.transform.FindChild("fullscreen_button").GetComponent<UIButton>();
		}
	}

	private UIButton m_audioButton
	{
		get {
			return m_topRightAnchor.transform.FindChild("audio_button").GetComponent<UIButton>();
		}
	}
	
	private MenuButton		m_deckSetupBtn
	{
		get {
			return m_buttons.transform.FindChild("deck_setup").GetComponent<MenuButton>();
		}
	}
	
	private MenuButton		m_azmuthBtn
	{
		get
		{
			return m_buttons.transform.FindChild("azmuth").GetComponent<MenuButton>();
		}
	}
	
	private MenuButton		m_levelSelectionBtn
	{
		get
		{
			return m_buttons.transform.FindChild("level_selection").GetComponent<MenuButton>();
		}
	}
	
	private MenuButton		m_achievementsBtn
	{
		get
		{
			return m_buttons.transform.FindChild("achievements").GetComponent<MenuButton>();
		}
	}
	
	private MenuButton		m_settingsBtn
	{
		get
		{
			// The settings button sits under the left anchor's own buttons panel, so its path
			// differs from the other four menu buttons.
			return m_leftAnchor.transform.FindChild("buttons").GetComponent<UIPanel>().transform.FindChild("settings").GetComponent<MenuButton>();
		}
	}
	
	private GameObject m_saveGizmo
	{
		get {
			return transform.Find("saving_gizmo").gameObject;	
		}
	}
	
	private GameObject m_back
	{
		get {
			// Find takes a slash-separated path, so this reaches the back button through the
			// top-left anchor in one call.
			return transform.Find("top_left_anchor/back").gameObject;	
		}
	}
	
	[SerializeField]
	private UIPanel	m_screen
	{
		get
		{	
			return transform.FindChild("screen").GetComponent<UIPanel>();
		}
	}
	
	/// <summary>
	/// Backing field for m_buttonsList. It is filled once, on the first read, in the order deck
	/// setup, azmuth, level selection, achievements, settings. Later reads return that same list.
	/// </summary>
	System.Collections.Generic.List<MenuButton> m_btnList;
	private System.Collections.Generic.List<MenuButton> m_buttonsList
	{
		get
		{
			if (m_btnList == null)
			{
				m_btnList = new System.Collections.Generic.List<MenuButton>();
				m_btnList.Add(m_deckSetupBtn);
				m_btnList.Add(m_azmuthBtn);
				m_btnList.Add(m_levelSelectionBtn);
				m_btnList.Add(m_achievementsBtn);
				m_btnList.Add(m_settingsBtn);
			}
			
			return m_btnList;
		}
	}
	
	
	/// <summary>
	/// Each screen has a serialized prefab field and a public instance field.
	/// ChangeScreenWithParams clones the prefab into the public field when that screen opens.
	/// </summary>
	[SerializeField]
	private DeckSetupScreen m_deckSetupScreen;
	[HideInInspector]
	public DeckSetupScreen DeckSetup;
	
	
	
	[SerializeField]
	private ShopScreen m_azmuthScreen;
	[HideInInspector]
	public ShopScreen AzmuthLab;
	
	
	
	[SerializeField]
	private LevelSelectionScreen m_levelSelection;
	[HideInInspector]
	public LevelSelectionScreen LevelSelection;
	
	
	
	[SerializeField]
	private EndGameScreen m_endGame;
	[HideInInspector]
	public EndGameScreen EndGame;
	
	
	[SerializeField]
	private AchievementsScreen m_achievements;
	[HideInInspector]
	public AchievementsScreen Achievements;
	
	
	/// <summary>
	/// Title has no HideInInspector, unlike the other instance fields, so it stays visible in the
	/// Inspector.
	/// </summary>
	[SerializeField]
	private TitleScreen m_title;
	public TitleScreen Title;
	
	
	[SerializeField]
	private SettingsScreen m_settings;
	[HideInInspector]
	public SettingsScreen Settings;
	
	[SerializeField]
	private NewRootMenu	m_root;
	[HideInInspector]
	public NewRootMenu Root;	
	
	[SerializeField]
	private PauseScreen m_pause;
	[HideInInspector]
	public PauseScreen Pause;	
	
	private UIEventListener m_evtListenter
	{
		get
		{
			return GetComponent<UIEventListener>();
		}	
	}
	
	/// <summary>
	/// Set on the first Update so that the anchor-disabling step there runs only once.
	/// </summary>
	private bool m_isLoaded = false;
	
	/// <summary>
	/// Written by HoverHandler, which Start subscribes to this object's UIEventListener hover
	/// event.
	/// </summary>
	public bool IsMouseOver = false;
	
	/// <summary>
	/// Profile is the achievements screen, and None means no sub-screen is open. None is listed
	/// first, so it is the default value of CurrentScreen and LastScreen.
	/// </summary>
	public enum Screens
	{
		None,
		DeckSetup, Azmuth, Profile, LevelSelection, Title, EndGame, Settings, RootMenu, Pause
	};	
	public Screens CurrentScreen;
	public Screens LastScreen;
	
	/// <summary>
	/// RefreshAlerts reads these flags. Either buy flag lights the Pause store alert, and either
	/// equip flag lights its inventory alert.
	/// </summary>
	public bool NewAlienToBuyAlert = false;
	public bool NewProtoToBuyAlert = false;
	public bool NewAlienToEquipAlert = false;
	public bool NewProtoToEquipAlert = false;
	public CharacterType NewAlienToBuy;
	public ProtoToolType NewProtoToBuy;	
	
	/// <summary>
	/// Binds every anchor, the header and the transition sprite to the main UI camera, then resets
	/// their local positions. The z values (-20, 60, -100, -1000) give each layer its own depth.
	/// </summary>
	private void Start ()
	{
		m_leftAnchor.uiCamera 		= UICamera.mainCamera;
		m_rightAnchor.uiCamera 		= UICamera.mainCamera;
		m_topRightAnchor.uiCamera 	= UICamera.mainCamera;
		m_topLeftAnchor.uiCamera 	= UICamera.mainCamera;
		m_centerAnchor.uiCamera     = UICamera.mainCamera;
		
		m_rightAnchor.transform.localPosition 		= Vector3.zero;
		m_leftAnchor.transform.localPosition 		= new Vector3(0, 0, -20);
		m_topRightAnchor.transform.localPosition 	= Vector3.zero;
		m_topLeftAnchor.transform.localPosition 	= Vector3.zero;
		m_centerAnchor.transform.localPosition      = new Vector3(0, 0, 60);
		
		m_screen.transform.FindChild("header").GetComponent<UIAnchor>().uiCamera = UICamera.mainCamera;
		m_screen.transform.FindChild("header").GetComponent<UIAnchor>().transform.localPosition = new Vector3(0, 0, -100);
		
		m_evtListenter.onHover += HoverHandler;
		
		// Inside a running game the background circuit is turned off from the start.
		if(application.Controller.Game)
		{
			ShowBackground(false);
		}

		// Only the start_menu scene opens the Title screen automatically; other scenes start on
		// None.
		if(Application.loadedLevelName == "start_menu")
		{
			ChangeScreen(Screens.Title);
		}
		
		// Configure transition sprite
		GameObject transition = transform.FindChild("_TransitionSprite").gameObject;
		UIAnchor transitionAnchor = transition.GetComponent<UIAnchor>();
		UIStretch transitionStreth = transition.GetComponent<UIStretch>();
		
		transitionAnchor.uiCamera = UICamera.mainCamera;
		transitionAnchor.transform.localPosition = new Vector3(0, 0, -1000);
		transitionStreth.uiCamera = UICamera.mainCamera;
	}
	
	/// <summary>
	/// Activate runs first, so a Deactivate still pending from an earlier Hide cannot switch the
	/// anchors off under the incoming tweens. Play(true) plays each tween forward. With p_playOnly
	/// set, only the play button moves.
	/// </summary>
	public void Show(bool p_playOnly = false)
	{			
		Activate();
		
		TweenPosition leftBtns = m_leftAnchor.transform.FindChild("buttons").GetComponent<TweenPosition>();
		TweenPosition playBtn = m_rightAnchor.transform.FindChild("play").GetComponent<TweenPosition>();
		TweenPosition rightBtns = m_rightAnchor.transform.FindChild("buttons").GetComponent<TweenPosition>();
		
		ShowPause(false);
		ShowOptions(false);
        
        // May light the achievements alert when every current mission is complete.
        this.CheckMissions();
		
		if(p_playOnly)
		{
			playBtn.Play(true);
		}
		else
		{
			leftBtns.Play(true);
			rightBtns.Play(true);
			playBtn.Play(true);
		}
	}
	
	/// <summary>
	/// Plays the three tweens in reverse. With p_onlyHide false it also resets to None, hides
	/// background and header, and shows the pause and option buttons. It then turns the anchors off
	/// after one second, which leaves the reverse tweens time to finish.
	/// </summary>
	public void Hide(bool p_onlyHide = false)
	{
		TweenPosition leftBtns = m_leftAnchor.transform.FindChild("buttons").GetComponent<TweenPosition>();
		TweenPosition playBtn = m_rightAnchor.transform.FindChild("play").GetComponent<TweenPosition>();
		TweenPosition rightBtns = m_rightAnchor.transform.FindChild("buttons").GetComponent<TweenPosition>();
		
		leftBtns.Play(false);
		rightBtns.Play(false);
		playBtn.Play(false);
		
		if (!p_onlyHide)
		{
			// ChangeScreen(None) itself calls Hide(true), so this branch is not entered again.
			ChangeScreen(Screens.None);
			ShowBackground(false);
			ShowHeader(false);
			ShowPause(true);
			ShowOptions(true);
			
			// Clearing first keeps a single pending Deactivate, even when Hide is called several
			// times in a row.
			CancelInvoke("Deactivate");
			Invoke("Deactivate", 1f);
		}
	}
	
	public void ShowPlay(bool p_show)
	{
		TweenPosition playBtn = m_rightAnchor.transform.FindChild("play").GetComponent<TweenPosition>();
		playBtn.Play(p_show);
	}
	
	/// <summary>
	/// Toggles the center anchor object and resets the circuit sprite's scale to 1.05. Showing
	/// loads the base texture from Resources. Hiding clears the texture slot and unloads that
	/// asset.
	/// </summary>
	public void ShowBackground(bool p_show)
	{
		GameObject backgroundGO = m_centerAnchor.transform.gameObject;
		
		backgroundGO.SetActive(p_show);
		backgroundGO.transform.Find("scale/background_circuit").localScale = 1.05f * Vector3.one;
		// sharedMaterial is the material asset itself, so the texture swap affects every renderer
		// that uses it.
		Material background = backgroundGO.transform.Find("scale/background_circuit").renderer.sharedMaterial;
		if(p_show == true)
		{
			background.SetTexture("_MainTex", Resources.Load("green_base_02") as Texture);
		}
		else
		{
			Texture texToUnload = background.GetTexture("_MainTex");
			background.SetTexture("_MainTex", null);
			Resources.UnloadAsset(texToUnload);
		}
	}
	
	private void HideSaveGizmo()
	{
		ShowSaveGizmo(false, -1);
	}
	
	public void ShowSaveGizmo(bool p_show, float p_timeout = -1)
	{
	}
	
	/// <summary>
	/// Parameterless form that always brings the pause button in.
	/// </summary>
	public void ShowPause()
	{
		this.ShowPause(true);
	}
	
	public void ShowPause(bool p_show)
	{
		TweenPosition pause = m_pauseButton.GetComponent<TweenPosition>();
		pause.Play(p_show);
	}
	
	public void ShowOptions(bool p_show)
	{
		TweenPosition fullscreen = m_fullscreenButton.GetComponent<TweenPosition>();
		TweenPosition audio = m_audioButton.GetComponent<TweenPosition>();
		fullscreen.Play(p_show);
		audio.Play(p_show);
	}
	
	/// <summary>
	/// Also clears the alert dot on the pause button. Analytics are sent only while a game
	/// controller exists.
	/// </summary>
	public void OnDeckSetupClick()
	{
		ChangeScreen(Screens.DeckSetup);
		ShowAlert(false);

		if(application.Controller.Game != null)
		{
			BangoManager.Instance.onPageView("Game", "Set up from pause");	
		}
	}
	
	/// <summary>
	/// Opening the shop sends a home click event outside a game and a page view inside one.
	/// </summary>
	public void OnAzmuthClick()
	{
		ChangeScreen(Screens.Azmuth);
		PlayHavenManagerWrapper.Instance.RequestContent("store_open");
		
		if(application.Controller.Game == null)
		{
			BangoManager.Instance.SendClickEvent("Home", "Shop");	
		}
		else
		{
			BangoManager.Instance.onPageView("Game", "purchase from pause");	
		}
	}

	private void ExitConfirmationCallback(int p_answer)
	{
		// Answer 0 loads the level_selection scene; any other answer leaves things as they are.
		if(p_answer == 0)
		{
			application.LoadLevel("level_selection");
		}
	}
	
	/// <summary>
	/// Checks instance fields, not CurrentScreen, in this priority: EndGame, Pause, Root, current
	/// Settings, LevelSelection. These fields stay set after their screens are left (Pause is only
	/// deactivated). So after one pause, Back from deck setup returns to Pause.
	/// </summary>
	public void OnBackClick()
	{
		if(EndGame != null)
		{
			ChangeScreen(Screens.EndGame);
		}
		else if(Pause != null)
		{
			ChangeScreen(Screens.Pause);
		}
		else if(Root != null)
		{
			ChangeScreen(Screens.RootMenu);
		}
		else if (CurrentScreen == Screens.Settings)
		{
			Settings.CloseClick();
		}		
		else if(LevelSelection != null)
		{
			ChangeScreen(Screens.RootMenu);
		}
	}
	
	public void OnLevelSelectionClick()
	{
		
		// Inside a game this returns early. It goes to the end screen if one exists; otherwise it
		// asks for confirmation through ExitConfirmationCallback. In either case no analytics are
		// sent.
		if(application.Controller.Game)
		{
			if(EndGame != null)
			{
				ChangeScreen(Screens.EndGame);
			}
			else
			{
				application.UI.Modal.ShowGenericBlocking(Localization.Localize("message_leaveGameWarning"), GenericBlocking.Mode.YesOrNo, ExitConfirmationCallback);
			}
			return;
		}
		else
		{
			ChangeScreen(Screens.RootMenu);
			application.UI.OnLevelSelectionClick();
		}
		
		BangoManager.Instance.onPageView("Game", "Stage select from level select");	
		BangoManager.Instance.SendClickEvent("Home", "Start Level");
	}
	
	public void OnAchievementsClick()
	{
		ChangeScreen(Screens.Profile);
		m_achievementsBtn.transform.FindChild("alert").gameObject.SetActive(false);
	}
	
	public void OnPlayClick()
	{	
		// Touches are blocked before the UI layer takes over the play action.
		TouchReceiver.BlockTouches();
		application.UI.OnPlayClick();
	}
	
	public void OnSettingsClick()
	{
		application.UI.Modal.CartoonMenu.Show();	
		PlayHavenManagerWrapper.Instance.RequestContent("game_menu");
	}
	
	private void SelectButton(MenuButton p_button)
	{
	}
	
	/// <summary>
	/// Maps a screen to its menu button. RootMenu, Title, EndGame, Pause and None match no case and
	/// select nothing.
	/// </summary>
	public void SelectButton(Screens p_screen)
	{
		switch(p_screen)
		{
			case Screens.DeckSetup:
				SelectButton(m_deckSetupBtn);
				break;
			
			case Screens.Azmuth:
				SelectButton(m_azmuthBtn);
				break;
	
			case Screens.LevelSelection:
				SelectButton(m_levelSelectionBtn);
				break;	
	
			case Screens.Profile:
				SelectButton(m_achievementsBtn);
				break;	

			case Screens.Settings:
				SelectButton(m_settingsBtn);
				break;	
		}
	}


	public void ChangeScreen(Screens p_screen)
	{
		ChangeScreenWithParams(p_screen, null);
	}

	/// <summary>
	/// p_params is optional. Only Azmuth reads it, taking its first element as the shop tab.
	/// </summary>
	public void ChangeScreenWithParams(Screens p_screen, params object[] p_params)
	{
        m_screen.gameObject.SetActive(true);
		// Asking for the screen already shown is a no-op. The screen panel is still reactivated
		// first, and a pending ShowScreen for that screen is left to run.
		if (p_screen == CurrentScreen)
		{
			return;
		}
		// Cancel any pending ShowScreen. Without this, a quick second switch would let the earlier
		// timer call Show on the newer screen before its half-second delay.
		CancelInvoke("ShowScreen");
		

		// hasAnimation is passed to HideScreen as p_instant. Only RootMenu uses it, so the root
		// menu hides instantly when the target is Azmuth, DeckSetup or Profile.
		bool hasAnimation = false;
		if (p_screen == Screens.Azmuth || p_screen == Screens.DeckSetup || p_screen == Screens.Profile)
		{
			hasAnimation = true;
		}

		HideScreen(CurrentScreen, hasAnimation);
		
		LastScreen = CurrentScreen;
		CurrentScreen = p_screen;
		
		// EndGame and Pause are not handled by HideScreen. They are deactivated here and kept, so
		// the switch below can reactivate the same instance.
		if(LastScreen==Screens.EndGame)
		{
			EndGame.gameObject.SetActive(false);			
		}
		else if(LastScreen == Screens.Pause)
		{
			Pause.gameObject.SetActive(false);			
		}
		
		// Select level screen
		{
			// The planet camera renders only behind level selection, the root menu and the title.
			// Each link is tested with Unity's implicit bool check before use.
			if ((p_screen == Screens.LevelSelection ||
				p_screen == Screens.RootMenu ||
				p_screen == Screens.Title) &&
				application && application.Controller && application.Controller.LevelSelect &&
				application.Controller.LevelSelect.PlanetCamera)
			{
				application.Controller.LevelSelect.PlanetCamera.enabled = true;
			}
			else if (application && application.Controller && application.Controller.LevelSelect &&
				application.Controller.LevelSelect.PlanetCamera)
			{
				application.Controller.LevelSelect.PlanetCamera.enabled = false;	
			}
		}
		
		// This list names all ten Screens values, so every switch retracts the side buttons with
		// Hide(true).
		if(p_screen == Screens.Azmuth || p_screen == Screens.DeckSetup || p_screen == Screens.EndGame || 
			p_screen == Screens.LevelSelection || p_screen == Screens.None || 
			p_screen == Screens.Pause || p_screen == Screens.Profile || 
			p_screen == Screens.RootMenu || p_screen == Screens.Settings || p_screen == Screens.Title)
		{
			Hide(true);
		}
		else
		{
			Show(false);
		}
		
		// Stays null for RootMenu and None, so the scale and position reset below is skipped for
		// them.
		OmniverseEntity screen =  null;
		switch(p_screen)
		{
			case Screens.DeckSetup:
				// The clone is parented to the screen panel. Its scale and position are reset to
				// identity after the switch.
				DeckSetup = Instantiate(m_deckSetupScreen) as DeckSetupScreen;
				screen = DeckSetup;
				screen.transform.parent = m_screen.transform;
				DeckSetup.SetCamera();
				
				SelectButton(p_screen);
				ShowHeader(true);
				UpdateScreenName("screenName_DeckSetup");
				break;

			case Screens.Azmuth:
				AzmuthLab = Instantiate(m_azmuthScreen) as ShopScreen;
				screen = AzmuthLab;
				screen.transform.parent = m_screen.transform;
				AzmuthLab.SetCamera();
				
				// The first parameter is unboxed as int and cast to ShopTab. For example,
				// ChangeScreenWithParams(Screens.Azmuth, 2) sets StartButton to tab value 2, which
				// ShowScreen later passes to Show. Passing a boxed non-int throws
				// InvalidCastException.
				if(p_params != null && p_params.Length >= 1)
				{
					AzmuthLab.StartButton = (ShopScreen.ShopTab)(int)p_params[0];					
				}
				
				SelectButton(p_screen);
				ShowHeader(true);
				UpdateScreenName("screenName_Azmuth");
				break;

			case Screens.LevelSelection:
				LevelSelection = Instantiate(m_levelSelection) as LevelSelectionScreen;
				
				// Preselects whichever level the level-select controller currently has chosen.
				if(application.Controller.LevelSelect != null)
				{
					LevelSelection.SelectLevel(application.Controller.LevelSelect.CurrentLevelSelected);
				}
				
				screen = LevelSelection;
				screen.transform.parent = m_screen.transform;
				LevelSelection.SetCamera();
				SelectButton(p_screen);
				ShowHeader(false);
				break;
	
			case Screens.Profile:
				Achievements = Instantiate(m_achievements) as AchievementsScreen;
				screen = Achievements;
				screen.transform.parent = m_screen.transform;
				SelectButton(p_screen);
				ShowHeader(true);
				UpdateScreenName(string.Empty);
				break;			

			case Screens.Settings:
				Settings = Instantiate(m_settings) as SettingsScreen;
				screen = Settings;
				screen.transform.parent = m_screen.transform;
				SelectButton(p_screen);
				ShowHeader(true);
				UpdateScreenName(string.Empty);
				break;
	
			case Screens.Title:
 				Title = Instantiate(m_title) as TitleScreen;
				screen = Title;
				Title.SetCamera();
				Title.gameObject.SetActive(true);
				ShowHeader(false);
				ShowPlay(false);
				screen.transform.parent = m_screen.transform;
				UpdateScreenName(string.Empty);
				break;
				
	
			case Screens.RootMenu:
				ShowHeader(false);
				// Unlike the other screens, the root menu comes from the level-select controller
				// rather than from a prefab.
				Root = application.Controller.LevelSelect.ToRootMenu();
				UpdateScreenName(string.Empty);
				break;			
			
			
			
			
			case Screens.EndGame:
				// The end screen is reused if it already exists; otherwise it is cloned.
				if(EndGame != null)
				{
					EndGame.gameObject.SetActive(true);
				}
				else
				{
					EndGame = Instantiate(m_endGame) as EndGameScreen;
				}
				screen = EndGame;
				screen.transform.parent = m_screen.transform;
				EndGame.SetCamera();
				UpdateScreenName(string.Empty);
				ShowHeader(false);
				break;
			
			case Screens.Pause:
				if(Pause != null)
				{
					Pause.gameObject.SetActive(true);
				}
				else
				{	
					Pause = Instantiate(m_pause) as PauseScreen;
				}
				screen = Pause;
				screen.transform.parent = m_screen.transform;
				Pause.Show();
				UpdateScreenName(string.Empty);
				ShowHeader(true);
				break;
		}
		
		// Title.Show runs here at once and runs again when ShowScreen fires half a second later.
		if(p_screen == Screens.Title)
		{
			ShowBackground(false);	
			Title.Show();
		}
		
		if (screen != null)
		{
			screen.transform.localScale = Vector3.one;
			screen.transform.localPosition = Vector3.zero;
		}
		
		// All other screens, None included, turn the background on. After ChangeScreen(None), a
		// full Hide turns it back off.
		if(p_screen == Screens.LevelSelection || p_screen == Screens.Title || p_screen == Screens.RootMenu || p_screen == Screens.EndGame)
		{
			ShowBackground(false);	
		}
		else
		{
			ShowBackground(true);
		}


		if(p_screen == Screens.LevelSelection)
		{
			// First we were showing no back button and back button coming from right, but it lead to strange sharp movements of that widget or
			// some very weird positioning, if we have it invisible initially but move to its final position as previous place and then play
			// animation, it looks smoother
			Utils.InvokeLater(1.5f, ()=> {
					// The delayed callback checks CurrentScreen again, so leaving level selection
					// within 1.5 seconds keeps the back button hidden.
					if (CurrentScreen == Screens.LevelSelection)
					{
						this.m_back.SetActive(true);
					}
				});
		}
		else if (p_screen == Screens.Azmuth || p_screen == Screens.DeckSetup 
			|| p_screen == Screens.Settings || p_screen == Screens.Profile)
		{
			this.m_back.SetActive(true);
		}
		else
		{
			this.m_back.SetActive(false);
		}
		
		// ShowScreen reads CurrentScreen when it fires, not p_screen. Only the newest switch is
		// shown, because the earlier pending call was cancelled above.
		Invoke("ShowScreen", 0.5f);
	}
	
	private void ShowScreen()
	{
		// RootMenu, EndGame, Pause and None have no case here, and LevelSelection is listed but
		// does nothing. Their setup happens in ChangeScreenWithParams.
		switch(CurrentScreen)
		{
			case Screens.DeckSetup:
				DeckSetup.Show();
				break;

			case Screens.Azmuth:
				AzmuthLab.Show(AzmuthLab.StartButton);
				break;

			case Screens.LevelSelection:	
				break;

			case Screens.Settings:
				Settings.Show();	
				break;

			case Screens.Profile:
				Achievements.Show();	
				break;
			
			case Screens.Title:
				Title.Show();
				break;			
		}
		
		// Money is refreshed after every switch, whichever screen opened.
		this.UpdateMoney();
	}
	
	/// <summary>
	/// Plays the hide of the screen being left. EndGame, Pause and None are not handled here.
	/// </summary>
	private void HideScreen(Screens p_screen, bool p_instant = false)
	{
		switch(p_screen)
		{
			case Screens.DeckSetup:
				DeckSetup.Hide();
				break;

			case Screens.Azmuth:
				AzmuthLab.Hide();
				break;

			case Screens.LevelSelection:
				LevelSelection.Hide();	
				break;

			case Screens.Title:
				Title.Hide();
				break;

			case Screens.RootMenu:
				Root.Hide(false, p_instant: p_instant);	
				break;
				
			case Screens.Settings:
				Settings.Hide();	
				break;

			case Screens.Profile:
				Achievements.Hide();	
				break;			
		}	
	}
	
	private void HoverHandler(GameObject p_go, bool p_isHover)
	{
		IsMouseOver = p_isHover;
	}
	
	private void OnApplicationPause()
	{
		// Pauses the battle only while a game is running and a player has focus. Each link is
		// null-checked in order.
		if(application && application.Game && application.Game.Player && application.Game.Player.Focus && application.Controller && application.Controller.Game && application.Controller.Game.State == GameController.GameStates.Running)
		{
			application.Controller.Game.PauseBattle(true);
		}
	}
	
	/* Callbacks  ************************************************************/
	
	public void PauseClick()
	{
		// In scenes whose name contains "2.1", the pause button does nothing while no corrupted
		// aliens are unblocked.
		if (application.Controller.Profile.Data.UnblockedCorruptedAliens.Count == 0 
		&& Application.loadedLevelName.Contains("2.1"))
		{
			return;
		}

		if(application == null ||
			application.Game == null ||
			application.Game.Player == null ||
			application.Game.Player.Focus == null)
		{
			return;
		}
		
		application.Controller.Achievement.UpdateAchievementsOnGameCenter();

		if (  application != null
		   && application.Controller != null
		   && application.Controller.Game != null)
		{
			// Outside single player, only the battle is paused, and this returns before the pause
			// screen or alerts.
			if (application.Game.GameMode != GameModes.SinglePlayer)
			{
				application.Controller.Game.PauseBattle(true);
				return;
			}
			else
			{
				application.Controller.Game.Pause(true);
			}
		}
		
		ShowAlert(false);
		
		ChangeScreen(Screens.Pause);
		
		this.RefreshAlerts();
	}
	
	/// <summary>
	/// Pushes the four alert flags into the Pause screen, then lets DeckSetup and AzmuthLab refresh
	/// their own alerts if they exist.
	/// </summary>
	public void RefreshAlerts()
	{
		if(this.Pause)
		{
			this.Pause.AlertStore(this.NewAlienToBuyAlert || this.NewProtoToBuyAlert);
			this.Pause.AlertInventory(this.NewAlienToEquipAlert || this.NewProtoToEquipAlert);
		}
		
		if(this.DeckSetup != null)
		{
			DeckSetup.RefreshAlerts();	
		}

		if(this.AzmuthLab != null)
		{
			AzmuthLab.RefreshAlerts();
		}
	}
	
	private void FullscreenClick()
	{
		application.SetFullScreen();
	}
	
	private void AudioClick()
	{
		AudioController.SwitchMute();
		// Flips mute and the profile's sound flag together. The analytics event reports the new
		// value.
		application.Controller.Profile.Sound = !application.Controller.Profile.Sound;
		
		if(application.Controller.Profile.Sound)
		{
			BangoManager.Instance.SendClickEvent("Game", "SFX on");
		}
		else
		{
			BangoManager.Instance.SendClickEvent("Game", "SFX off");	
		}
	}
	
	private void Update()
	{
		// On the first frame it disables three anchors, so they stop repositioning after their
		// initial layout. The left and right anchors stay enabled.
		if(!m_isLoaded)
		{
			m_topRightAnchor.enabled 	= false;
			m_topLeftAnchor.enabled 	= false;
			m_centerAnchor.enabled 		= false;
			
			m_isLoaded = true;
		}
	}
	
	public void SelectFourArms()
	{
		
	}
	
	public void BuyFourArms()
	{
		// Buys the XLR8 card with credits. AzmuthLab must already exist, which means the shop has
		// been opened.
		GameCard card = application.Game.Card.GetAlienCard(CharacterType.XLR8);
		
		application.UI.MainMenu.AzmuthLab.Purchase(card, OmniverseProfileController.Currency.Credit);
	}
	
	
	public void BuyConsumable()
	{
		GameCard card = application.Game.Card.GetConsumableCard(ConsumableCardType.Health, ConsumableID.Hp50);
		application.UI.MainMenu.AzmuthLab.Purchase(card, OmniverseProfileController.Currency.Credit);
	}
	
	
	public void BuyConsumablePart1()
	{
		GameCard card = application.Game.Card.GetConsumableCard(ConsumableCardType.Health, ConsumableID.Hp50);
		ShopItem[] items = AzmuthLab.GetComponentsInChildren<ShopItem>();
		// Matches the shop item whose card equals the requested one. If none matches, Find returns
		// null and BuyClick throws.
		ShopItem item = new System.Collections.Generic.List<ShopItem>(items).Find(x => x.m_card == card);
		item.BuyClick();
	}
	
	
	public void BuyConsumablePart2()
	{
		// Continues the purchase begun by BuyConsumablePart1 through the shop's buy-unit handler.
		this.AzmuthLab.OnBuyUnitClick();
	}
	
	
	public void BuyXLR8Part1()
	{
		GameCard card = application.Game.Card.GetAlienCard(CharacterType.XLR8);
		
		ShopItem[] items = AzmuthLab.GetComponentsInChildren<ShopItem>();
		ShopItem item = new System.Collections.Generic.List<ShopItem>(items).Find(x => x.m_card == card);
		item.BuyClick();
	}
	
	public void ShowBenInventory()
	{
		// Needs DeckSetup open and at least one entry in BenAttackList. The first entry is
		// selected after the inventory is filled.
		DeckSetup.PopulateInventory(CharacterType.Ben10);
		ItemTemplate firstItem = DeckSetup.BenAttackList[0];
		firstItem.Select(true);
	}
	
	public void HideBenInventory()
	{
		DeckSetup.HideInventory(false);
		ItemTemplate firstItem = DeckSetup.BenAttackList[0];
		firstItem.Select(false);
	}
	
	public void ChangeAttackSlot()
	{
		// Equips inventory item 0 and fills attack slot 0 with its card. UpdateProfile then
		// records the change.
		ItemTemplate attackFR8 = DeckSetup.BenAttackList[0];
		ItemTemplate itemToChange = DeckSetup.InventoryItems[0];
		itemToChange.Equip(true);
		attackFR8.Fill(itemToChange.CurrentGameCard);
		DeckSetup.UpdateProfile();
	}
	
	public void ChangeToAlienSlots()
	{
		DeckSetup.OnAliensButtonClick();
	}
	
	public void ShowLoadout()
	{
		DeckSetup.OnReturnButtonClick();
	}
	
	public void ShowAliensInventory()
	{
		DeckSetup.ShowAliensInventory(true);
	}
	
	public void EquipFourArms()
	{
		// The first alien slot must be selected before SwitchAliens, which acts on SelectedSlot.
		DeckSetup.AlienSlots.SelectedSlot = DeckSetup.AlienSlots.SlotsList[0];
		DeckSetup.AlienSlots.SwitchAliens(CharacterType.XLR8);
	}
	
	public void ChangeToConsumables()
	{
		DeckSetup.OnConsumablesButtonClick();
	}
	
	public void ChangeToConsumablesShop()
	{
		AzmuthLab.OnConsumablesClick();
	}
	
	public void SelectConsumableSlot()
	{
		DeckSetup.ConsumableList[0].OnClick();
	}
	
	public void EquipConsumable()
	{
		GameCard card = application.Game.Card.GetConsumableCard(ConsumableCardType.Health, ConsumableID.Hp50);
		
		application.UI.MainMenu.DeckSetup.EquipConsumable(card);
	}
	
	/// <summary>
	/// Cancelling here stops a pending Deactivate from a recent Hide from turning the anchors off
	/// again.
	/// </summary>
	private void Activate()
	{
		CancelInvoke("Deactivate");
        GameObject left = m_leftAnchor.transform.gameObject;
        GameObject right = m_rightAnchor.transform.gameObject;
        left.SetActive(true);
        right.SetActive(true);
	}
	
	private void Deactivate()
	{
        GameObject left = m_leftAnchor.transform.gameObject;
        GameObject right = m_rightAnchor.transform.gameObject;
        left.SetActive(false);
        right.SetActive(false);
	}
	
	/// <summary>
	/// With no argument this shows the alert dot on the pause button.
	/// </summary>
	public void ShowAlert(bool p_show = true)
	{
        GameObject pauseAlert = m_topRightAnchor.transform.FindChild("pause_button/alert").gameObject;
        pauseAlert.gameObject.SetActive(p_show);
	}
	
   private void CheckMissions()
   {
       var missions = application.Controller.Achievement.GetCurrentMissions();
       // Starts true only when at least one mission exists. For example, three missions with one
       // incomplete gives false, and zero missions also gives false.
       bool missionsCompletes = missions.Count > 0;
	
      foreach(var mission in missions)
      {
           if (!mission.IsComplete) 
           {
             missionsCompletes = false;
    	 }
       }
       
       // The achievements alert lights only when there are current missions and every one of them
       // is complete.
       if (missionsCompletes)
       {
           var achIcon = m_achievementsBtn.transform.FindChild("alert").gameObject; 
           achIcon.SetActive(true);
           var achSprite = achIcon.GetComponent<UISprite>(); 
           // Alpha is reset to full before the color tween restarts, so the pulse begins visible.
           achSprite.alpha = 1.0f;
           achIcon.GetComponent<TweenColor>().enabled = true;
           achIcon.GetComponent<TweenColor>().Play(true);
           
       }

    }
	
	public void ShowHeader(bool p_show)
	{
        GameObject header = m_screen.transform.FindChild("header").gameObject;
		header.SetActive(p_show);
	}
	
	public void UpdateMoney()
	{
        int credits = application.Controller.Profile.Data.Money.Credits;
        int gems = application.Controller.Profile.Data.Money.Gems;
        
        UILabel creditsLabel = m_screen.transform.FindChild("header/content/money/credits").GetComponent<UILabel>();
        UILabel gemsLabel = m_screen.transform.FindChild("header/content/money/gems").GetComponent<UILabel>();
        // Six-digit zero padding: 1234 prints "001234". Values above 999999 print all of their
        // digits.
        creditsLabel.text = credits.ToString("000000");
        gemsLabel.text = gems.ToString("000000");
	}
	
	public void UpdateScreenName(string p_screenNameKey)
	{
        UILabel label = m_screen.transform.FindChild("header/content/screen_name/Label").GetComponent<UILabel>();
        UILocalize locLabel = label.GetComponent<UILocalize>();

        // A null or empty key hides the screen-name label. Any other key is handed to UILocalize
        // to resolve.
        if(string.IsNullOrEmpty(p_screenNameKey))
        {
            label.gameObject.SetActive(false);
        }
        else
        {
            label.gameObject.SetActive(true);
            locLabel.key = p_screenNameKey;
        }
	}
	
	private void BuyGemsConfirmationCallback(int answer)
	{
		// Answer 0 opens the gem purchase modal. Every answer clears KeepBgOn.
		if(answer == 0)
		{
			application.UI.Modal.ShowBuyGemsModal(true);
		}
		
		this.application.UI.Modal._GenericBlocking.KeepBgOn = false;
	}
	
	public void BuyGemsClick()
	{
		PlayHavenManagerWrapper.Instance.RequestContent("game_shop");
		
		// With no prices available, an OK-only notice is shown instead.
		if(OmniversePurchaseController.Prices.Count==0)
		{
			application.UI.Modal.ShowGenericBlocking("gems_shop_not_available", GenericBlocking.Mode.OKOnly, null);
			return;
		}
		
		// KeepBgOn is true only while this modal is being shown, and it is cleared right after.
		this.application.UI.Modal._GenericBlocking.KeepBgOn = true;
		
		this.application.UI.Modal.ShowGenericBlocking("shopItem_googlePlay_realMoney", "shopItem_Continue", "shopItem_Cancel", BuyGemsConfirmationCallback);
		
		this.application.UI.Modal._GenericBlocking.KeepBgOn = false;
	}
}
