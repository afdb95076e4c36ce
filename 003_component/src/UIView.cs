//////////////////////////////////////////////////////////////////////////////
/// Description: Represents the user interface layer, it shows the hud, the
/// menu, and different game view
//////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections.Generic;
using UnityEngine;

public class UIView : OmniverseEntity
{
    /// <summary>
    /// Serialized references; each accessor below passes a null one to Assert and keeps what it
    /// returns.
    /// </summary>
    [SerializeField]
    private HUDBattle m_hud;
    [SerializeField]
    private MainMenuScreen m_mainMenu;
    [SerializeField]
    private ModalsView m_modal;
	public List<HUDHpBar> EnemyBars;
	
	private Camera m_uiCamera;

    /// <summary>
    /// Once a lookup fails, hasHUD stays false and later calls return null without searching again.
    /// </summary>
    public HUDBattle Hud
    {
        get
        {
        	if (!hasHUD)
        		return null;
        	
        	if (m_hud == null)
        	{
        		m_hud = Assert(m_hud);
        		if (!m_hud)
        			hasHUD = false;
        	}
            return m_hud;
        }
    }

    public MainMenuScreen MainMenu
    {
        get
        {
            if (m_mainMenu == null)
            {
                m_mainMenu = Assert(m_mainMenu);
            }
            return m_mainMenu;
        }
    }

    public ModalsView Modal
    {
        get
        {
            if (m_modal == null)
            {
                m_modal = Assert(m_modal);
            }
            return m_modal;
        }
    }
    
    public bool IsMouseOver
    {
    	// Reads both Hud and MainMenu; Hud returns null once hasHUD is false, and is then
    	// treated as not under the mouse.
    	get { return (Hud != null && Hud.IsMouseOver) || MainMenu.IsMouseOver; }
    }
    private bool hasHUD = true;
    
    /// <summary>
    /// Caches the first Camera found on this object or its children.
    /// </summary>
    public Camera UICamera
    {
    	get
    	{
    		if (m_uiCamera == null)
    		{
    			m_uiCamera = GetComponentInChildren<Camera>();
    		}
    		return m_uiCamera;
    	}
    }
    //--------------------------------------------------------------------------

    #region Unity functions

    private void Start()
    {
    	// Points every UIAnchor below, inactive ones included, at the child camera so anchored
    	// widgets lay out against the UI camera.
    	m_mainMenu = Assert(m_mainMenu);
    	Camera cam = GetComponentInChildren<Camera>();
    	var anchors = GetComponentsInChildren<UIAnchor>(true); 
    	foreach (UIAnchor anchor in anchors)
    		anchor.uiCamera = cam;										
    }

    #endregion
    //--------------------------------------------------------------------------

    public void OnLevelSelectionClick()
    {
    	// Only acts when a game controller exists.
    	if (application.Controller.Game != null)
    	{
    		application.LoadLevel("level_selection", true, new string[] { "level_selection" });
    	}
    }

	public void OnPlayClick()
	{
		// Game takes priority over level selection; with neither, the click does nothing.
		if(application.Controller.Game != null)
		{
			application.Controller.Game.OnPlayClick();
		}
		else if(application.Controller.LevelSelect != null)
		{
			application.Controller.LevelSelect.OnPlayClick();
		}
	}

    public void OnReplayClick()
    {
		application.Controller.Game.GameReset();
		
		BangoManager.Instance.onPageView("Game", "Replay level button");
		BangoManager.Instance.SendClickEvent("Game","Reload");
    }

	#region public methods

	public HUDHpBar CreateEnemyBar(CharacterActor p_enemy, bool force = false)
	{
		// The bar is parented under the HUD at unit scale and named after its enemy.
		HUDHpBar hpBar = Instantiate(Hud.HpBarPrefab) as HUDHpBar;
		hpBar.transform.parent = Hud.transform;
		hpBar.transform.localScale = Vector3.one;
        hpBar.name = p_enemy.name + "_hp_bar";
		hpBar.Target = p_enemy;
		GameModeTrigger gameMode = NGUITools.FindInParents<GameModeTrigger>(p_enemy.gameObject);
		// Enemies under a Challenge trigger get a miniboss bar; otherwise only forced bars or
		// ordinary enemies are shown. A boss bar is still created and listed but not shown.
		if (gameMode != null && gameMode.GameMode == GameModes.Challenge)
		{	
			hpBar.Show(HUDHpBar.Character.Miniboss);				
		}	
		else if (force || (!p_enemy.IsBoss && !p_enemy.IsMiniBoss))
		{	
			hpBar.Show(HUDHpBar.Character.Enemy);				
		}	
		// The list is created on first use.
		if (EnemyBars == null)
			EnemyBars = new List<HUDHpBar>();
		EnemyBars.Add(hpBar); 
		return hpBar;
	}
	
	public void RemoveEnemyBar(CharacterActor p_enemy)
	{
		foreach (var bar in EnemyBars)
		{
			if (bar.Target == p_enemy)
			{
				// The loop breaks right after removing, so the enumerator never moves on over the
				// changed list.
				EnemyBars.Remove(bar);
				Destroy(bar.gameObject);
				break;
			}
		}
	}

	public void DamageBlink(CharacterType character)
	{
		TweenColor blink = null;
		if (character == CharacterType.Ben10)
		{	
			
			blink = application.UI.Hud.BenPortrait.GetComponentInChildren<TweenColor>(); 			
		}
		else if (character == CharacterType.Rook)		
		{	
			blink = application.UI.Hud.RookPortrait.GetComponentInChildren<TweenColor>(); 			
		}
		
		if (blink != null)
		{
			// Reset restarts the blink from its first frame if one is already running; other
			// characters get no blink.
			blink.Reset();
			blink.Play(true);
		}
	}

	public void Update()
	{
		// The hero bars update only when the HUD, the game and both players exist.
		if(application && application.UI && application.UI.Hud != null && application.Game != null && application.Game.PlayerSpawned && application.Game.Player.Ben10 != null && application.Game.Player.Rook != null)
		{
			PlayerActor player = application.Game.Player.Ben10;
			Hud.Ben10Hp.Target = player;
			// Hero bars show below 30% health or during battle: with MaxHealth 200 that is below
			// 60.
			if (player.Health < player.MaxHealth * 0.3f || application.Game.InBattle)
			{
				Hud.Ben10Hp.transform.localScale = Vector3.one;
				Hud.Ben10Hp.Show(HUDHpBar.Character.Hero);
			}
			else
			{
				Hud.Ben10Hp.Hide();
			}
			// The mana value is the 0 to 1 ratio of mana to its maximum.
			Hud.BenMP = player.Mana / player.MaxMana;
			
			player = application.Game.Player.Rook;
			if (player.Health < player.MaxHealth * 0.3f || application.Game.InBattle)
			{
				Hud.RookHp.Target = player;
				Hud.RookHp.transform.localScale = Vector3.one;
				Hud.RookHp.Show(HUDHpBar.Character.Hero);
			}
			else
			{
				Hud.RookHp.Hide();
			}
			Hud.RookMP = player.Mana / player.MaxMana;
		}
		
		// The cooldown update below needs a game outside the avalanche intro, a HUD and both
		// players.
		if (application.Game == null)
			return;
		if (application.Game.GameMode == GameModes.IntroAvalanche )
			return;
		
		if (Hud == null)
			return;

		if (application.Game.Player.Ben10 == null || application.Game.Player.Rook == null)
			return;

		HUDBattle.HUDItem cardSlot = HUDBattle.HUDItem.BenCard01;
		foreach (AttackSlot slot in application.Controller.Profile.Data.Ben10AttackSlots)
		{
			if (slot.State == Slot.States.Filled)
			{
				AttackType type = slot.Type;
				AttackData att = application.Game.Player.Ben10.GetAttack(type);
				if (att != null)
				{
					// The HUD receives one minus the attack's cooldown ratio, so 0.25 becomes
					// 0.75.
					Hud.SetItemCoolDown(cardSlot, 1 - att.CoolDownRatio);
				}
			}

			// The card index advances for empty slots too, so attack slot n drives card BenCard01
			// + n.
			cardSlot = cardSlot + 1;
		}

		// Rook's slots are walked the same way, starting from RookCard01.
		cardSlot = HUDBattle.HUDItem.RookCard01;
		foreach (AttackSlot slot in application.Controller.Profile.Data.RookAttackSlots)
		{
			if (slot.State == Slot.States.Filled)
			{
				AttackType type = slot.Type;
				AttackData att = application.Game.Player.Rook.GetAttack(type);
				if (att != null)
					Hud.SetItemCoolDown(cardSlot, 1 - att.CoolDownRatio);
			}

			cardSlot = cardSlot + 1;
		}
	}
	#endregion
}
