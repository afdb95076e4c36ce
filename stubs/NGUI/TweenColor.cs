// Stand-in for NGUI's TweenColor, written for this port: tweens the colour of the widget on its
// object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float p_factor)
	{
		UIWidget __widget = GetComponent<UIWidget>();
		if (__widget != null) __widget.color = Color.Lerp(from, to, p_factor);
	}
}
