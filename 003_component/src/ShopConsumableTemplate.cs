using UnityEngine;
using jaldatec.events;

/// <summary>
/// One consumable of the Azmuth shop's list, with the count the profile owns. A click dispatches
/// Select with the template as args[0].
/// </summary>
public class ShopConsumableTemplate : OmniverseEntity
{
	#region Variables
	private GameCard m_card;
	#endregion

	#region Properties
	public GameCard Card
	{
		get { return m_card; }
	}

	public Vector3 Position
	{
		set { transform.localPosition = value; }
	}

	private UISprite m_content
	{
		get { return transform.FindChild("content").GetComponent<UISprite>(); }
	}

	private UILabel m_amount
	{
		get { return transform.FindChild("amount").GetComponent<UILabel>(); }
	}

	private GameObject m_selected
	{
		get { return transform.FindChild("selected").gameObject; }
	}

	private TweenScale m_scale
	{
		get { return GetComponent<TweenScale>(); }
	}
	#endregion

	// FILL
	public void Fill(GameCard p_card)
	{
		m_card = p_card;
		m_content.spriteName = p_card.Sprite;
		m_amount.text = application.Controller.Profile.Data.GetConsumableAmount(((ConsumableCard)p_card).ID) + string.Empty;
		m_selected.SetActive(false);
	}

	// SHOW
	public void Show(float p_delay)
	{
		gameObject.SetActive(true);
		m_scale.delay = p_delay;
		m_scale.Play(true);
	}

	// HIDE
	public void Hide()
	{
		m_scale.delay = 0;
		m_scale.Play(false);
		// Destroyed after 0.5 s so the shrink tween can play.
		Invoke("Remove", 0.5f);
	}

	private void Remove()
	{
		Destroy(gameObject);
	}

	public void Select(bool p_selected)
	{
		m_selected.SetActive(p_selected);
	}

	// ON CLICK
	private void OnClick()
	{
		Dispatch(new BaseEvent(OmniverseUIEvent.Select, new object[] { this }));
	}
}
