// Stand-in for NGUI's UITexture, written for this port: a widget showing a whole texture. It keeps
// the texture; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField]
	Texture m_texture;

	public Texture mainTexture
	{
		get { return m_texture; }
		set { m_texture = value; }
	}
}
