using UnityEngine;

using System.Collections.Generic;

public class PlayerView : OmniverseEntity
{

    #region Serialize Variables and Interface
    /// <summary>
    /// The handler for the Ben's actions and logic. Allows the user to
    /// manipulate Ben 10.
    /// </summary>
    [SerializeField]
    private Ben10Actor m_ben10 = null;

    /// <summary>
    /// The handler for the Rook's actions and logic. Allows the user to
    /// manipulate Rook.
    /// </summary>
    [SerializeField]
    private RookActor m_rook = null;

    /// <summary>
    /// Agent the user has under control. Can be either Rook or Ben 10.
    /// </summary>
    [SerializeField]
    private PlayerActor m_focus = null;
    #endregion

    /// <summary>
    /// The list of aliens the user has change (via the UnityEditor). It helps
    /// the user to manipulate the game while developing it.
    /// </summary>
    public List<CharacterType> Aliens;

    /// <summary>
    /// The alien Ben last transformed.
    /// </summary>
    [HideInInspector]
    public CharacterType LastAlien;

    /// <summary>
    /// Allows the user to switch from Ben and Rook.
    /// </summary>
    [SerializeField]
    private HUDBattle m_hud = null;
    public bool LoadFromProfile = true;

    private GameObject m_PlayerIndicator;

    public Ben10Actor Ben10
    {
        get
        {
            // A cached reference to an inactive object is dropped and looked up again among the
            // children, so swapping the active hero model keeps this property pointing at the live
            // one.
            if (m_ben10 == null || !m_ben10.gameObject.activeSelf || !m_ben10.gameObject.activeInHierarchy)
            {
                m_ben10 = GetComponentInChildren<Ben10Actor>();
            }
            return m_ben10;
        }

        set
        {
            m_ben10 = value;
        }
    }

    public RookActor Rook
    {
        get
        {
            // Same refresh rule as Ben10: an inactive cached Rook is replaced by whichever
            // RookActor is found among the children.
            if (m_rook == null || !m_rook.gameObject.activeSelf || !m_rook.gameObject.activeInHierarchy)
            {
                m_rook = GetComponentInChildren<RookActor>();
            }
            return m_rook;
        }

        set
        {
            m_rook = value;
        }
    }

    public CharacterType FocusPlayerType
    {
        get
        {
            // With no focus this yields the zero value of CharacterType, which SwitchFocus treats
            // as its None case.
            return (CharacterType)(Focus == null ? 0 : Focus.Type);
        }
    }

    public PlayerActor Focus
    {
        get
        {
            return m_focus;
        }

        set
        {
            // The hero losing focus goes back to following the other one and stops taking touches,
            // but only in World mode with input unlocked, mirroring what the new focus gets below.
            if (m_focus != null && application.Game.GameMode == GameModes.World && !application.Game.IsInputLocked)
            {
                m_focus.GetComponent<FollowCharacterBehaviour>().enabled = true;
                m_focus.GetComponent<TouchReceiver>().enabled = false;
            }

            m_focus = value;

            if (m_focus != null)
            {
                if (application.Game.GameMode == GameModes.World)
                {
                    if (!application.Game.IsInputLocked)
                    {
                        m_focus.GetComponent<FollowCharacterBehaviour>().enabled = false;
                        m_focus.GetComponent<TouchReceiver>().enabled = true;
                    }
                }

                // The camera follows the new focus in every game mode; only the follow and touch
                // toggles depend on World mode.
                FollowPlayerBehaviour cff = application.Game.Camera.GetComponent<FollowPlayerBehaviour>();
                cff.Follow(m_focus);
            }

            // Listeners are notified even when the focus is set to null.
            application.Controller.Game.OnChangePlayerFocus(m_focus);
        }
    }

    public void SetRook(RookActor rook)
    {
        m_rook = rook;
    }

    /// <summary>
    /// Used to access the game's main HUD in terms of the battle.
    /// </summary>
    public HUDBattle Hud
    {
        get
        {
            if (m_hud == null)
            {
                m_hud = this.Assert(m_hud);
            }
            return m_hud;
        }
    }

    #region MonoBehaviour Interface
    private void Start()
    {
        // Ben's reference is refreshed before the aliens are loaded, because the actors may be
        // rebuilt from the alien list.
        m_ben10 = GetComponentInChildren<Ben10Actor>();

        UpdateAliens(true);
    }
    #endregion

    public void UpdateAliens(bool forceLoad = false)
    {
        if (LoadFromProfile)
        {
            // A copy of the profile's setup is taken, so editing Aliens here never changes the
            // saved profile data.
            Aliens = new List<CharacterType>(application.Controller.Profile.Data.AlienSetup);
        }

        application.Game.UpdateActors(Aliens);
    }

    public void SwitchFocus()
    {
        if (Ben10 == null || Rook == null)
        {
            return;
        }

        // If neither hero accepts touches, input is locked for both and switching is refused.
        if (!Ben10.GetComponent<TouchReceiver>().enabled && !Rook.GetComponent<TouchReceiver>().enabled)
        {
            return;
        }

        if (Rook.IsDead && Ben10.IsDead)
        {
            return;
        }

        // Any alien form counts as Ben, so every type other than Rook or None hands focus to Rook;
        // with no focus nothing changes.
        switch (FocusPlayerType)
        {
            case CharacterType.None:
                return;

            case CharacterType.Rook:
                Focus = Ben10;
                break;

            default:
                Focus = Rook;
                break;
        }

        // Focus is non-null here, since the None case returns above.
        DebugLog("Switching to " + Focus.name);

        if (application.Game.GameMode == GameModes.World)
        {
            // Pending move targets are cleared so that neither hero keeps walking toward a point
            // picked under the previous control.
            Ben10.ResetMoveTarget();
            Rook.ResetMoveTarget();
        }

        application.Controller.Achievement.Notify(GameEventType.SwitchHeros);
    }

	public void RestoreHealthPercentage(float p_amount)
	{
		// p_amount is a fraction of max health, e.g. 0.25 on a max of 200 restores 50.
		Ben10.RestoreHealth( 	Ben10.MaxHealth * p_amount );

		Rook.RestoreHealth( 	Rook.MaxHealth * p_amount );
	}

	public void RestoreManaPercentage(float p_amount)
	{

		Ben10.RestoreMana( 		Ben10.MaxMana * p_amount );
		Rook.RestoreMana( 		Rook.MaxMana * p_amount );
	}

	public void RestoreHealth(float p_amount)
	{
		Ben10.RestoreHealth(p_amount);
		Rook.RestoreHealth(p_amount);


        application.UI.Hud.ToggleStats(2);

        application.UI.Hud.Ben10Hp.Update();
        application.UI.Hud.RookHp.Update();
	}

	public void RestoreMana(float p_amount)
	{
        application.UI.Hud.ToggleStats(2);

		Ben10.RestoreMana(p_amount);
		Rook.RestoreMana(p_amount);
	}

    public void EnableInput()
    {
        application.Game.SetInputLock(false);
        application.Game.SetInputActive(true);
    }

    public void DisableInput()
    {
        // The lock is released first, presumably so the input can be deactivated, then applied
        // again.
        application.Game.SetInputLock(false);
        application.Game.SetInputActive(false);
        application.Game.SetInputLock(true);
    }
}
