// Stand-in for NGUI's UIImageButton, written for this port: a button drawn with sprites, enabled
// or disabled. The state is kept; nothing is drawn.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	[SerializeField]
	bool m_isEnabled = true;

	public bool isEnabled
	{
		get { return m_isEnabled; }
		set { m_isEnabled = value; }
	}
}
