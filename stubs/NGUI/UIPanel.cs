// Stand-in for NGUI's UIPanel, written for this port: the holder of the widgets below it, with
// their common alpha and the clipping rectangle (centre x, y and size z, w). Both are kept as state.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField]
	float m_alpha = 1f;
	[SerializeField]
	Vector4 m_clipRange;

	public float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}

	public Vector4 clipRange
	{
		get { return m_clipRange; }
		set { m_clipRange = value; }
	}
}
