// Stand-in for NGUI's UIAtlas, written for this port: a sprite sheet with its material. An atlas
// with a replacement is a reference: it stands for its replacement, whose material it answers.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField]
	Material m_material;
	[SerializeField]
	UIAtlas m_replacement;

	public UIAtlas replacement
	{
		get { return m_replacement; }
		set { m_replacement = value; }
	}

	public Material spriteMaterial
	{
		get { return m_replacement != null ? m_replacement.spriteMaterial : m_material; }
		set
		{
			if (m_replacement != null) m_replacement.spriteMaterial = value;
			else m_material = value;
		}
	}
}
