/*
 * Adds magnet pickup to dropped orbs. After a half-second wait, an orb within reach of the nearer
 * player character flies to them and is collected on arrival. Reach is BaseDistance, or Range with
 * the matching trinket: the magnet medal for health and mana, the gold medal for the others.
 * Health and mana orbs blink near expiry and restore player stats; credits and gems use the base
 * collect with Power as the amount.
 */
using UnityEngine;

public class OrbItem : GameItem
{
	public enum OrbType
	{
		Hp,
		Credit,
		Mana,
		Gem
	}
	//Orb configurations
	private bool m_isMagnet = false;
	private float m_waitMagnet;
	public OrbType Orb;
	public float BaseDistance = 1f;
	public float Range = 3f;
	public float Power;
	public bool Magnetic = true;
	private float m_blinkTime;
	private float m_blinkerTime;

    private bool m_magneticMedal { 
		get 
		{
			if (application && application.Controller && application.Controller.Profile)
				return application.Controller.Profile.Data.CurrentGenericTrinket == GenericTrinketID.MagnetMedal;
			else
				return false;
		} 
	}
	private bool m_goldMedal
	{
		get
		{
			if (application && application.Controller && application.Controller.Profile)
				return application.Controller.Profile.Data.CurrentGenericTrinket == GenericTrinketID.GoldMagnetMedal;
			else
				return false;
		}
	}
	protected override void Start()
	{
		base.Start();
		m_isMagnet = false;
		m_waitMagnet = 0.5f;
	}
	#region Main_Logic
	protected override void FixedUpdate ()
	{
		// The base step handles expiry. Its tutorial early return does not stop the magnet logic
		// below.
		base.FixedUpdate();
		//Is magnetic check
		if (!Magnetic && !m_goldMedal)
			return;
		//Check if already has some magnetic waiting
		if(m_waitMagnet >= 0f)
		{
			// No magnet check runs until the 0.5 s wait has passed.
			m_waitMagnet -= Time.fixedDeltaTime;
			return;
		}
		
        bool b = false;
        if (Orb == OrbType.Hp || Orb == OrbType.Mana)
        {
            b = m_magneticMedal;
        }
        else
        {
            b = m_goldMedal;
		}
		// With BaseDistance 1 and Range 3, the pull starts at 1 unit, or at 3 with the medal.
		float magneticDistance = BaseDistance + ((b) ? (Range - BaseDistance) : 0);
		
		//Check if the player is near enough too ;)
		Vector3 dir = GetClosestPlayerPosition() - transform.position;
		if (dir.magnitude <= magneticDistance)
		{
			// Once set, the pull stays on even if the player moves away.
			m_isMagnet = true;
		}
		
		//Move to the player!
		if(m_isMagnet)
		{
			//Prevent bad collisions
			collider.isTrigger = true;
			rigidbody.useGravity = false;
			// Speed is a fixed 8 units per second toward the player position taken this step.
			rigidbody.velocity = dir.normalized* 8;
			if(Vector3.Distance(transform.position, GetClosestPlayerPosition()) < 0.1f)
			{
				Collect(1, true);
			}
		}
		
		//Check if it's time to blink
		if (Orb == OrbType.Hp || Orb == OrbType.Mana)
		{
			m_blinkTime += Time.fixedDeltaTime;
			// With DestroyTime 10, blinking starts after 8 s and toggles the renderer every 0.1 s.
			if (m_blinkTime > DestroyTime - 2)
			{
				m_blinkerTime += Time.fixedDeltaTime;
				if (m_blinkerTime > 0.1f)
				{
					renderer.enabled = !renderer.enabled;
					m_blinkerTime = 0;
				}
			}
		}
	}

	protected Vector3 GetClosestPlayerPosition()
	{
		// Compares both characters' collider centers; a tie picks Rook.
		Vector3 playerABen = application.Game.Player.Ben10.collider.bounds.center;
		Vector3 playerARook = application.Game.Player.Rook.collider.bounds.center;
		if (Vector3.Distance(this.transform.position, playerABen) < Vector3.Distance(this.transform.position, playerARook))
			return playerABen;
		else
			return playerARook;
	}

	protected override void Collect (int p_amount = 1, bool p_magnet = false)
	{
		switch (Orb)
		{
		case OrbType.Hp:
			application.Game.Environment.Effect.PickHp(transform.position);
			application.Game.Player.RestoreHealth(Power);
			application.Controller.Achievement.Notify (GameEventType.CollectHealth, CharacterType.None);
			// Full health after the restore makes that character's HUD bar blink.
			if (application.Game.Player.Ben10.Health == application.Game.Player.Ben10.MaxHealth)
				application.UI.Hud.Ben10Hp.BlinkFull ();
			if (application.Game.Player.Rook.Health == application.Game.Player.Rook.MaxHealth)
				application.UI.Hud.RookHp.BlinkFull();
			break;
		case OrbType.Mana:
			application.Game.Environment.Effect.PickMana(transform.position);
			application.Game.Player.RestoreMana(Power);
			application.Controller.Achievement.Notify (GameEventType.CollectMana, CharacterType.None);
			if(application.Game.Player.Ben10.Mana == application.Game.Player.Ben10.MaxMana)
				application.UI.Hud.ManaAlertFull(CharacterType.Ben10);
			if(application.Game.Player.Rook.Mana == application.Game.Player.Rook.MaxMana)
				application.UI.Hud.ManaAlertFull(CharacterType.Rook);
			break;
		case OrbType.Credit:
		case OrbType.Gem:
			// Power becomes the credit or gem amount, truncated to an int.
			base.Collect((int)Power, p_magnet);
			break;
		}

		// The object goes at the end of the frame; a disabled orb takes no more fixed steps before.
		enabled = false;
		DestroyObject(gameObject);
	}
	#endregion
}
