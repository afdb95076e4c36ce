using UnityEngine;
using jaldatec.events;

/// <summary>
/// What every tile of the Azmuth shop's lists shares: its card, its place, the selected frame, the
/// scale tween that shows and hides it. A click dispatches Select with the template as args[0].
/// </summary>
public class ShopTemplate : OmniverseEntity
{
	#region Variables
	protected GameCard m_card;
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

	protected GameObject m_selected
	{
		get { return transform.FindChild("selected").gameObject; }
	}

	private TweenScale m_scale
	{
		get { return GetComponent<TweenScale>(); }
	}
	#endregion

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

	public virtual void Select(bool p_selected)
	{
		m_selected.SetActive(p_selected);
	}

	// ON CLICK
	private void OnClick()
	{
		Dispatch(new BaseEvent(OmniverseUIEvent.Select, new object[] { this }));
	}
}
