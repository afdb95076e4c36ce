/*
 * Shows the profile's credits and gems, and slides in when either one rises. Start copies the
 * current values and hides the panel. While the player has a focus, Update compares the copies
 * with the profile. A rise goes through UpdateCredits, which redraws both labels and calls Show; a
 * drop only rewrites the label. Without a focus the copies follow the profile silently. Show plays
 * the position tween forward and schedules Hide three seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDMoney : OmniverseEntity {

	#region Properties
	private UILabel m_credits
	{
		get { return transform.FindChild("credits").GetComponent<UILabel>(); }
	}

	private UILabel m_gems
	{
		get { return transform.FindChild("gems").GetComponent<UILabel>(); }
	}

	public int CurrentCredits;
	public int CurrentGems;

	#endregion
	private List<GameObject> m_stuff;

	private void Start()
	{
		CurrentCredits = application.Controller.Profile.Data.Money.Credits;
		CurrentGems = application.Controller.Profile.Data.Money.Gems;

		m_stuff = new List<GameObject>();

		foreach (Transform t in transform)
		{
			if(t.gameObject.activeSelf)
				m_stuff.Add(t.gameObject);
		}

		Hide();
	}

	private void UpdateCredits()
	{
		CurrentCredits = application.Controller.Profile.Data.Money.Credits;
		// The six-digit format pads with zeros; for example, 1250 becomes "001250".
		m_credits.text = CurrentCredits.ToString("000000");

		CurrentGems = application.Controller.Profile.Data.Money.Gems;
		m_gems.text = CurrentGems.ToString("000000");

		Show();
	}

	public void Show()
	{
		TweenPosition tween = GetComponent<TweenPosition>();
		tween.Play(true);
		// Pending Hide and Disable calls are cancelled, so each rise restarts the three-second
		// window.
		CancelInvoke("Hide");
		CancelInvoke("Disable");
		Invoke("Hide", 3.0f);
	}

	private void Disable()
	{
	}

	public void Hide()
	{
		TweenPosition tween = GetComponent<TweenPosition>();
		tween.Play(false);
		Invoke("Disable", 1.0f);
	}

	private void Update()
	{
		// Each link is tested with Unity's bool conversion, so a missing or destroyed application,
		// game or player skips the frame.
		if (application && application.Game && application.Game.Player)
		{
			if (application.Game.Player.Focus)
			{
				// See if curernt value is not equal to actual, then update
				if (CurrentCredits < application.Controller.Profile.Data.Money.Credits)
					UpdateCredits();
				else if (CurrentCredits > application.Controller.Profile.Data.Money.Credits)
				{
					CurrentCredits = application.Controller.Profile.Data.Money.Credits;
					m_credits.text = CurrentCredits.ToString("000000");
				}
				if (CurrentGems < application.Controller.Profile.Data.Money.Gems)
					UpdateCredits();
				else if (CurrentGems > application.Controller.Profile.Data.Money.Gems)
				{
					CurrentGems = application.Controller.Profile.Data.Money.Gems;
					m_gems.text = CurrentGems.ToString("000000");
				}
			}
			else
			{
                // Copying the values while there is no focus means money gained then does not pop
                // the panel when the focus returns.
                CurrentCredits = application.Controller.Profile.Data.Money.Credits;
                CurrentGems = application.Controller.Profile.Data.Money.Gems;
			}
		}
	}
}
