/*
 * Runs one attack-card button on the battle HUD: Fill assigns the card, and the remaining count is
 * read from the profile each time it is needed, split by whether the slot belongs to Ben10 or
 * Rook. The Cooldown property drives a fill overlay and plays a recovery sound when the fill
 * returns to zero. OnClick checks availability with the game controller, then dispatches a
 * HUDItemSelect event carrying this object's name.
 */
using UnityEngine;

public class HUDAttackCard : OmniverseEntity
{
	[SerializeField] private CharacterType m_character;
	private GameCard m_gameCard;

	private UISprite m_cooldown { get { return transform.FindChild("cooldown").GetComponent<UISprite>(); } }
	private UISprite m_content { get { return transform.FindChild("content").GetComponent<UISprite>(); } }
	private UILabel m_amountTxt { get { return transform.FindChild("amount").GetComponent<UILabel>(); } }
	private GameObject m_triangleParticle { get { return transform.FindChild("triangle_particle").gameObject; } }
	private GameObject m_circleParticle { get { return transform.FindChild("circle_particle").gameObject; } }
	private GameObject m_redParticle { get { return transform.FindChild("red_particle").gameObject; } }

	/// <summary>
	/// Casts m_gameCard to AttackCard, so Fill must have run with an attack card before this is
	/// read.
	/// </summary>
	private int m_amount
	{
		get
		{
			int l_amount;
			if (m_character == CharacterType.Ben10)
			{
				l_amount = application.Controller.Profile.Data.GetBen10AttackCardAmount(((AttackCard)m_gameCard).Type);
			}
			else
			{
				l_amount = application.Controller.Profile.Data.GetRookAttackCardAmount(((AttackCard)m_gameCard).Type);
			}

			return l_amount;
		}
	}

	public float Cooldown
	{
		get
		{
			return m_cooldown.fillAmount;
		}
		set
		{
			// The old fill is passed in before it is overwritten so the sound check can tell a
			// drop from a rise.
			CheckCooldownSound(m_cooldown.fillAmount, value);
			m_cooldown.fillAmount = value;
			
			if (m_cooldown.fillAmount > 0)
			{
				ActivateCooldown(true);
			}
			else
			{
				ActivateCooldown(false);
			}
		}
	}

	private void CheckCooldownSound(float p_last, float p_new)
	{
		if (application.Game.GameMode == GameModes.Comic) return;

		// Plays only on a decrease that lands at zero, e.g. 0.3 to 0; setting 0 when already 0
		// stays silent, as does any change in Comic mode.
		if (p_new < p_last && Mathf.Approximately(p_new, 0))
		{
			application.Game.Environment.Effect.PlaySound(application.UI.Hud.CardRecoveredSound, 1);
		}
	}

	private void Start ()
	{
		Cooldown = 0;
	}

	public void OnClick ()
	{
		application.Game.Player.Focus.IsCollecting();

		HUDBattle l_battle = application.UI.Hud;
		if (!application.Controller.Game.IsAttackFromCardAvailable (name))
		{
			ActivateRedParticle();
			return;
		}

		// With one card left at click time the sprite is blanked and the slot hidden 0.35 s later.
		if (m_amount == 1)
		{
			m_content.spriteName = "empty";
			Invoke("Hide", 0.35f);
		}

		ActivateParticle();
		Dispatch (new jaldatec.events.BaseEvent (OmniverseUIEvent.HUDItemSelect, name));
		application.Game.Environment.Effect.PlaySound(l_battle.CardClickSound, 1);
	}

	public void Fill (GameCard p_card)
	{
		m_content.spriteName = p_card.Sprite;
		m_gameCard = p_card;

		if (m_amount > 0)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

	public void Show ()
	{
		if (m_amount <= 0)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		m_amountTxt.text = m_amount + string.Empty;

		Cooldown = 0;
	}

	public void Hide ()
	{
		gameObject.SetActive(false);
	}

	private void ActivateCooldown(bool p_activate)
	{
		if (p_activate)
		{
			m_cooldown.alpha = 0.6f;
			m_amountTxt.text = m_amount + string.Empty;
		}
		else
		{
			m_cooldown.alpha = 0;
		}
	}

	private void ActivateParticle()
	{
		AttackType l_attackType = ((AttackCard)m_gameCard).Type;
		// Toggling off then on restarts the particle; attack types outside the Special A and B
		// sets play no particle.
		if (l_attackType == AttackType.SpecialA1 || l_attackType == AttackType.SpecialA2 || l_attackType == AttackType.SpecialA3)
		{
			m_triangleParticle.SetActive(false);
			m_triangleParticle.SetActive(true);
		}
		else if (l_attackType == AttackType.SpecialB1 || l_attackType == AttackType.SpecialB2 || l_attackType == AttackType.SpecialB3)
		{
			m_circleParticle.SetActive(false);
			m_circleParticle.SetActive(true);
		}
	}

	private void ActivateRedParticle()
	{
		m_redParticle.SetActive(false);
		m_redParticle.SetActive(true);
	}
}
