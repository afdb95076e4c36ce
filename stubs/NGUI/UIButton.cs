// Stand-in for NGUI's UIButton, written for this port: a button that can be enabled or disabled
// and tints its widget (the tween target, or its own object) with its colour or the disabled one.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	[SerializeField]
	bool m_isEnabled = true;
	Color m_defaultColor;
	bool m_colorKnown;

	public bool isEnabled
	{
		get { return m_isEnabled; }
		set
		{
			if (m_isEnabled == value) return;
			m_isEnabled = value;
			UpdateColor(value, false);
		}
	}

	/// <summary>
	/// Gives the target widget its own colour (enabled) or the disabled colour. Nothing is drawn,
	/// so the change is immediate either way.
	/// </summary>
	public void UpdateColor(bool p_shouldBeEnabled, bool p_immediate)
	{
		UIWidget __widget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
		if (__widget == null) return;
		if (!m_colorKnown)
		{
			m_defaultColor = __widget.color;
			m_colorKnown = true;
		}
		__widget.color = p_shouldBeEnabled ? m_defaultColor : disabledColor;
	}
}
