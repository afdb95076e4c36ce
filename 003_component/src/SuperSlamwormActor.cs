/*
 * Runs a worm variant that hides underground and rises on a timed appearance. While m_hidden is
 * set, FSM, OnStateChange, Process and the base Update are skipped. StartAppear restarts the stone
 * effect and sets a timer to the taunt length. The taunt plays at the halfway point, and the worm
 * rises to BuriedHeight when the timer runs out. Every frame, Update pins the worm to its own
 * fixed position and keeps Stones beneath it at their starting height.
 */
using UnityEngine;

public class SuperSlamwormActor : SlamwormActor
{
	public float BuriedHeight;
	public float HiddenHeight;
	public GameObject Stones;

	private bool m_hidden;
	
	private float m_groundHeight;
	
	/// <summary>
	/// A separate field from the base class's private one; SetHeight refreshes it.
	/// </summary>
	private Vector3 m_fixedPosition;
	private Vector3 m_stonesPosition;
	
	// Appear
	private float m_appearTimer;
	private bool m_playingAnimation;

	private void Start()
	{
		m_stonesPosition = transform.position;
		m_groundHeight = transform.localPosition.y;
		SetHeight(HiddenHeight);
		Stones.SetActive(false);
		m_hidden = false;
	}

	private void SetHeight(float p_height)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.y = p_height;
		transform.localPosition = localPosition;
		// The new world position is stored so Update pins the worm there.
		m_fixedPosition = transform.position;
	}

	private void StartAppear()
	{
		PlayStones();
		m_playingAnimation = false;
		m_appearTimer = TauntAnimation.length;
	}

	private void Appear()
	{
		m_hidden = false;
		SetHeight(BuriedHeight);
	}

	private void Hide()
	{
		m_hidden = true;
		SetHeight(HiddenHeight);
	}

	private void PlayStones()
	{
		// Turning the stones off and on again restarts the effect.
		Stones.SetActive(false);
		Stones.SetActive(true);
	}

	protected override CharacterState FSM()
	{
		if (m_hidden)
		{
			return CharacterStateIdle;
		}

		return base.FSM();
	}

	protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
	{
		if (!m_hidden)
		{
			base.OnStateChange(p_last, p_state);
		}
	}

	protected override void Process()
	{
		if (!m_hidden)
		{
			base.Process();
		}
	}

	private Transform GetNearestTarget()
	{
		// Returns null if either player character is missing.
		if (application.Game.Player.Ben10 == null)
		{
			return null;
		}

		if (application.Game.Player.Rook == null)
		{
			return null;
		}

		Transform ben10 = application.Game.Player.Ben10.transform;
		Transform rook = application.Game.Player.Rook.transform;

		float ben10Distance = Vector3.Distance(transform.position, ben10.position);
		float rookDistance = Vector3.Distance(transform.position, rook.position);

		// Only the closer living hero is considered; if it is out of reach, the farther one is
		// not tried.
		if (!application.Game.Player.Ben10.IsDead && (ben10Distance < rookDistance || application.Game.Player.Rook.IsDead))
		{
			if (ben10Distance < m_defaultAttack.Reach)
			{
				return ben10;
			}
		}
		else if (!application.Game.Player.Rook.IsDead && rookDistance < m_defaultAttack.Reach)
		{
			return rook;
		}

		return null;
	}

	protected override void Update()
	{
		if (!m_hidden)
		{
			base.Update();
		}

		// Dev debug keys
		if (Input.GetKey(KeyCode.Keypad0))
		{
			if (m_hidden)
			{
				StartAppear();
			}
			else
			{
				Hide();
			}
		}

		if (m_appearTimer > 0f)
		{
			m_appearTimer -= Time.deltaTime;

			// For example, with a 2-second taunt the animation starts at 1 second remaining, and
			// the worm appears at 0.
			if (m_appearTimer <= TauntAnimation.length * 0.5f && !m_playingAnimation)
			{
				PlayAnimation(TauntAnimation);
				m_playingAnimation = true;
			}

			if (m_appearTimer <= 0f)
			{
				Appear();
			}
		}

		// This pin is applied even while hidden, using this class's fixed position.
		transform.position = m_fixedPosition;

		float prevY = m_stonesPosition.y;
		m_stonesPosition = transform.position;
		// The stones follow the worm in x and z but keep the height captured in Start.
		m_stonesPosition.y = prevY;
		Stones.transform.position = m_stonesPosition;
	}
}
