// Stand-in for NGUI's TweenAlpha, written for this port: tweens the alpha of the widget on its
// object, or else of its panel.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIWidget __widget = GetComponent<UIWidget>();
			if (__widget != null) return __widget.alpha;
			UIPanel __panel = GetComponent<UIPanel>();
			return __panel != null ? __panel.alpha : 0f;
		}
		set
		{
			UIWidget __widget = GetComponent<UIWidget>();
			UIPanel __panel = GetComponent<UIPanel>();
			if (__widget != null) __widget.alpha = value;
			else if (__panel != null) __panel.alpha = value;
		}
	}

	protected override void OnUpdate(float p_factor)
	{
		alpha = Mathf.Lerp(from, to, p_factor);
	}
}
