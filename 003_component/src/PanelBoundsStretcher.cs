/*
 * Keeps a UIPanel's clip range in step with Reference's x scale: Update calls Resize whenever that
 * scale changes, which sets the clip width to its start value plus the scale's excess over
 * ReferenceWidth and shifts the clip centre by WidthFactor of the change. A scale going from 1862
 * to 1962 adds 100 to the width and 50 to the x centre.
 */
using UnityEngine;

public class PanelBoundsStretcher : MonoBehaviour
{
	public Transform Reference;

	public float ReferenceWidth = 1862f;

	public float WidthFactor = 0.5f;

	private UIPanel m_panel;

	private float m_startWidth;

	private float m_lastWidth = -1f;

	private Vector4 m_startClipRange;

	private void Start()
	{
		m_panel = GetComponent<UIPanel>();
		m_startClipRange = m_panel.clipRange;
		PanelBoundsStretcher panelBoundsStretcher = this;
		PanelBoundsStretcher panelBoundsStretcher2 = this;
		Vector3 localScale = Reference.localScale;
		panelBoundsStretcher.m_startWidth = (panelBoundsStretcher2.m_lastWidth = localScale.x);
	}

	public void Resize()
	{
		float num = Reference.localScale.x - ReferenceWidth;
		Vector4 clipRange = m_panel.clipRange;
		clipRange.z = m_startClipRange.z + num;
		clipRange.x += (Reference.localScale.x - m_lastWidth) * WidthFactor;
		m_panel.clipRange = clipRange;
		m_lastWidth = Reference.localScale.x;
	}

	private void Update()
	{
		if (m_lastWidth != Reference.localScale.x)
		{
			Resize();
		}
	}
}
