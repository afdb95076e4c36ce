/*
 * Makes a character portrait pulse its colour while the player's current focus is the matching
 * character, and puts it back to its starting colour otherwise.
 */
using UnityEngine;

public class BlinkingPortrait : OmniverseEntity
{
	public enum Characters {Ben10, Rook};
	public Characters Character;

	private Color m_originalColor;
	private TweenColor m_color;
	private UISprite m_sprite;
	private bool m_blinking;

	private void Awake ()
	{
		m_color = GetComponent<TweenColor>();
		m_sprite = GetComponent<UISprite>();
		// Captured in Awake, before the tween has run, so the else branch in Update can restore
		// the untinted colour.
		m_originalColor = m_sprite.color;
	}

	private void Update ()
	{
		bool l_activate = false;
		if (Character == Characters.Ben10 && application.Game.Player.Focus == application.Game.Player.Ben10 ||
			Character == Characters.Rook && application.Game.Player.Focus == application.Game.Player.Rook)
		{
			l_activate = true;
		}

		if (!m_blinking && l_activate)
		{
			m_color.enabled = true;
		}
		else
		{
			m_color.enabled = false;
			m_sprite.color = m_originalColor;
		}
	}
}
