/*
 * Draws a health bar for one CharacterActor target. Show sets the look for each Character kind and
 * stores a height offset taken from the target's collider. Update writes the target's health
 * fraction into the fill each frame. For a Rhomboid or Octagon boss in a two-enemy wave, it
 * combines both enemies' health into one fraction. The hero bar blinks its portrait when low.
 * LateUpdate keeps enemy and miniboss bars above their target on screen. Hide fades or slides the
 * bar out, then deactivates it 0.5 s later. In the Ananachronous game mode the bar is never shown.
 */
using UnityEngine;

public class HUDHpBar : OmniverseEntity {

	#region Variables
		private UISprite m_portrait;

		private bool IsBlinking = false;

		// Who we are tracking
		private CharacterActor _Target;
		
		// The HP for this Bar
		public Character m_characterType = Character.Hero;

		// Our camera
		private Camera m_cam;
		#endregion

		#region Properties
		private UISprite m_base
		{
			get { return transform.FindChild("base").GetComponent<UISprite>(); }
		}
		
		private UISprite m_fill
		{
			get { return transform.FindChild("fill").GetComponent<UISprite>(); }
		}
		
		public float Amount
		{
			set { m_fill.fillAmount = value; }
		}

		private TweenPosition m_pos
		{
			get { return GetComponent<TweenPosition>(); }
		}

		private TweenColor m_color
		{
			get { return m_fill.GetComponent<TweenColor>(); }
		}

		public CharacterActor Target
		{
			get { return _Target; }
			set
			{
				_Target = value;
			}
		}

		public Camera Cam
		{
			get 
			{
				// The first UI camera found under the application's UI is cached on first use.
				if (m_cam == null)
					m_cam = application.UI.GetComponentInChildren<Camera>();
				return m_cam;
			}
		}

		/// <summary>
		/// The bar counts as shown while its base sprite has non-zero alpha. If that alpha is 0 on a
		/// bar that is not an enemy or miniboss bar, Update calls Show(Character.Boss).
		/// </summary>
		private bool Showing
		{
			get { return m_base.alpha != 0; }
		}

		private float m_heightOffset;
		#endregion

		public void Show(Character p_character)
		{
			// In this mode Show returns before doing anything, so the bar stays as it was.
			if (application.Game.GameMode == GameModes.Ananachronous)
				return;

			// Cancels a Deactivate left pending by an earlier Hide, so showing again within 0.5 s
			// is not undone.
			CancelInvoke("Deactivate");

			transform.gameObject.SetActive(true);

			m_characterType = p_character;

			// Setup bar type
			switch (p_character)
			{
				// The hero bar keeps the sprites and alpha it already has.
				case Character.Hero:
					break;
				case Character.Enemy:
					m_fill.spriteName = "hp_enemy_fill";
					m_base.spriteName = "hp_enemy_base";
					m_base.alpha = 0.7f;
					m_fill.alpha = 0.9f;
					break;
				case Character.Miniboss:
					m_fill.spriteName = "hp_miniboss_fill";
					m_base.spriteName = "hp_miniboss_base";
					m_base.alpha = 0.7f;
					m_fill.alpha = 0.9f;
					break;
				case Character.Boss:
					// The boss bar slides in with its position tween instead of having its alpha
					// changed.
					m_pos.Play(true);
					break;
			}

			// Target must be set before Show, or this line throws. The offset is half the collider
			// height plus 0.5 world units; for example, extents.y of 1 gives 1.5. LateUpdate uses
			// it to lift the bar above the target.
			m_heightOffset = Target.collider.bounds.extents.y + 0.5f;
		}

		public void ChangePortrait(string p_sprite)
		{
			if (m_portrait == null)
				return;
			m_portrait.spriteName = p_sprite;
		}

		public void Hide()
		{
			// The hero bar is never hidden here. The boss bar slides out, and the other bars go
			// fully transparent.
			if (m_characterType == Character.Hero)
				return;
			if (m_characterType == Character.Boss)
				m_pos.Play(false);
			else
			{
				m_base.alpha = 0;
				m_fill.alpha = 0;
			}

			CancelInvoke("Deactivate");
			// Cancelling first leaves only one pending Deactivate, however often Hide is called.
			Invoke("Deactivate", 0.5f);
		}

		private void Deactivate()
		{
			transform.gameObject.SetActive(false);
		}

		private void Blink(bool p_blink, bool p_dead = false)
		{
			// IsBlinking is recorded even without a portrait, so Update does not keep asking to
			// start a blink.
			IsBlinking = p_blink;
			
			if (m_portrait == null)
				return;
			
			TweenColor tween = m_portrait.GetComponent<TweenColor>();
			if (p_blink)
				tween.style = UITweener.Style.PingPong;
			else
				tween.style = UITweener.Style.Once;

			// For a dead hero the tween plays in reverse instead of forward.
			if (!p_dead)
				tween.Play(true);
			else
				tween.Play(false);
		}

		public void BlinkFull()
		{
			if (m_characterType == Character.Hero)
			{
				m_color.Reset();
				m_color.Play(true);
			}
		}

		private bool m_searchSecondBoss = false;
		private CharacterActor m_secondBoss = null;

		public void Update()
		{
			if (Target == null)
                return;

			// Are we on story?
			if (application.Game.GameMode == GameModes.Ananachronous)
			{
				// The fill still follows non-boss targets in this mode, but a visible bar is
				// hidden again each frame.
				if (!Target.IsBoss)
					Amount = Target.Health/Target.MaxHealth;
				if (Showing)
				{
					Hide();
				}
				return;
			}

			// A hero or boss bar whose base alpha is 0 is shown again as a Boss bar, so a Hero bar
			// that gets here is switched to Boss.
			if (!Showing && m_characterType != Character.Enemy && m_characterType != Character.Miniboss)
				Show(Character.Boss);

			if (!Target.IsBoss)
				Amount = Target.Health/Target.MaxHealth;
			else 
			{
				
				// Look for brother
				if (Target.Type == CharacterType.Rhomboid || Target.Type == CharacterType.Octagon)
				{
					// Once a two-enemy wave is seen, the partner is whichever enemy is not Target,
					// and the flag stops any later search. With any other enemy count, the search
					// repeats every frame.
					if (!m_searchSecondBoss)
					{
						if (application.Game.Trigger.CurrentWave.Enemies.Count == 2)
						{
							if (application.Game.Trigger.CurrentWave.Enemies[0] == Target)
							{
								m_secondBoss = application.Game.Trigger.CurrentWave.Enemies[1];
							}
							else
							{
								m_secondBoss = application.Game.Trigger.CurrentWave.Enemies[0];
							}
							m_searchSecondBoss = true;
						}

					}

				}
				
				if (m_secondBoss == null)
					Amount = Target.Health/Target.MaxHealth;
				else
					Amount = (Target.Health + m_secondBoss.Health) / (Target.MaxHealth + m_secondBoss.MaxHealth);
			}

			if (m_characterType == Character.Hero)
			{
				// At 0 or below, the blink stops with a reversed tween. Below 0.3 it starts
				// pulsing, once. Above 0.3 it stops. At exactly 0.3 nothing changes.
				if (m_fill.fillAmount <= 0.0f)
				{
					Blink(false, true);
				}
				else if (m_fill.fillAmount < 0.3f && !IsBlinking)
				{
					Blink(true);
				}
				else if (m_fill.fillAmount > 0.3f)
				{
					Blink(false);
				}
			}
		}

		public void LateUpdate()
		{
			if (Target == null)
				return;

			// Hero and Boss bars stay where the HUD puts them; only enemy and miniboss bars follow
			// their target.
			if (m_characterType == Character.Hero || m_characterType == Character.Boss)
				return;

			Vector3 position = Target.transform.position;
			position.y += m_heightOffset;
			position = application.Game.Camera.Main.WorldToScreenPoint(position);

			// Clamps the projected point 16 pixels inside every screen edge, so a target off
			// screen still has a visible bar; for example, x of -40 becomes 16.
			float height = 16;

			if (position.x < height) position.x = height;
			if (position.x > Cam.GetScreenWidth() - height) position.x = Cam.GetScreenWidth() - height;
			if (position.y < height) position.y = height;
			if (position.y > Cam.GetScreenHeight() - height) position.y = Cam.GetScreenHeight() - height;

			// The point is mapped back through the UI camera, flattened to z 0, and turned to face
			// along that camera's forward axis.
			position = Cam.ScreenToWorldPoint(position);
			position.z = 0;
			transform.position = position;
			transform.rotation = Quaternion.LookRotation(Cam.transform.forward);

		}

		public enum Character
		{
			Hero,
			Enemy,
			Miniboss,
			Boss
		}

		
}
