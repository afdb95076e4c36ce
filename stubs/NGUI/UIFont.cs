// Stand-in for NGUI's UIFont, written for this port: a bitmap font. A font with a replacement is a
// reference that labels draw with the replacement; nothing is drawn here.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField]
	UIFont m_replacement;

	public UIFont replacement
	{
		get { return m_replacement; }
		set { m_replacement = value; }
	}
}
