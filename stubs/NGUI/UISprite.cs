// Stand-in for NGUI's UISprite, written for this port: a widget showing one sprite of an atlas.
// It keeps the atlas, the sprite's name and the fill amount; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField]
	UIAtlas m_atlas;
	[SerializeField]
	string m_spriteName;
	[SerializeField]
	float m_fillAmount = 1f;

	public UIAtlas atlas
	{
		get { return m_atlas; }
		set { m_atlas = value; }
	}

	public string spriteName
	{
		get { return m_spriteName; }
		set { m_spriteName = value; }
	}

	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Puts the sprite on whole pixels: its position is rounded (the sprite's own size is not known
	/// here, so the scale stays).
	/// </summary>
	public void MakePixelPerfect()
	{
		Vector3 __position = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(__position.x), Mathf.Round(__position.y), __position.z);
	}
}
