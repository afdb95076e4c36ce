using UnityEngine;
using jaldatec.events;

/// <summary>
/// One trinket of the Azmuth shop's list; a bought one shows its check. A click dispatches Select
/// with the template as args[0].
/// </summary>
public class ShopGearTemplate : OmniverseEntity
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

	private UISprite m_icon
	{
		get { return transform.FindChild("icon").GetComponent<UISprite>(); }
	}

	private GameObject m_check
	{
		get { return transform.FindChild("check").gameObject; }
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
		m_icon.spriteName = p_card.Sprite;
		m_icon.MakePixelPerfect();
		m_check.SetActive(false);
		m_selected.SetActive(false);
	}

	public void MarkAsBought()
	{
		m_check.SetActive(true);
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
