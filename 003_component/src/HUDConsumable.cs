/*
 * Shows one consumable slot on the HUD, with its state read from the profile by ID. Fill shows the
 * card sprite and count, or the empty state when none remain. A click dispatches a selection
 * event, refreshes the count, replays the particle, and soon rechecks the amount. Child widgets
 * are found by name on every access.
 */
using UnityEngine;
using jaldatec.events;

public class HUDConsumable : OmniverseEntity
{
	public ConsumableID ID;

	private UISprite m_content
	{
		get { return transform.FindChild("content").GetComponent<UISprite>(); }
	}

	private UISprite m_cooldown
	{
		get { return transform.FindChild("cooldown").GetComponent<UISprite>(); }
	}

	private UILabel m_amountTxt
	{
		get { return transform.FindChild("amount").GetComponent<UILabel>(); }
	}

	private UIButton m_button
	{
		get { return transform.FindChild("button").GetComponent<UIButton>(); }
	}

	/// <summary>
	/// Read from the profile on each access, so it reflects changes made by the click's event
	/// handlers.
	/// </summary>
	private int m_amount
	{
		get
		{
			return application.Controller.Profile.Data.GetConsumableAmount(ID);
		}
	}

	public float Cooldown
	{
		get { return m_cooldown.fillAmount; }
		set
		{
			m_cooldown.fillAmount = value;
			if(m_cooldown.fillAmount > 0)
			{
				ActivateCooldown(true);
			}
			else
			{
				ActivateCooldown(false);
			}
		}
	}

	private void Start()
	{
		Cooldown = 0;
	}

	public void Fill(GameCard p_card, ConsumableID p_id)
	{
		ID = p_id;

		// Zero or negative amounts both show the empty slot.
		if(m_amount <= 0)
		{
			Empty();
		}
		else
		{
			m_content.spriteName = p_card.Sprite;
			m_amountTxt.text = m_amount+"";
			m_button.isEnabled = true;
		}
	}

	public void Empty()
	{
		m_content.spriteName = "empty";
		m_amountTxt.text = string.Empty;

		m_button.isEnabled = false;
	}

	public void Lock()
	{
		m_content.spriteName = "locked";
		m_amountTxt.text = string.Empty;

		m_button.isEnabled = false;
	}

	public void OnClick()
	{
		Dispatch(new BaseEvent(OmniverseUIEvent.HUDItemSelect, new object[]{name}));
		m_amountTxt.text =  m_amount + "";
		ActivateParticle();

		// Cancelling first leaves only one pending check after rapid clicks.
		CancelInvoke("CheckAmount");
		Invoke("CheckAmount", 0.083333336f);
	}

	private void ActivateCooldown(bool p_activate)
	{

	}

	private void CheckAmount()
	{
		// Only an exact zero empties the slot, unlike Fill, which also empties on negative
		// amounts.
		if(m_amount == 0)
		{
			Empty();
			return;
		}
	}

	public void ActivateParticle()
	{

		ParticleSystem m_particle = transform.FindChild("particle").GetComponent<ParticleSystem>();
		m_particle.transform.gameObject.SetActive(false);
		m_particle.transform.gameObject.SetActive(true);
	}
}
