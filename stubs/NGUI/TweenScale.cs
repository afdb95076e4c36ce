// Stand-in for NGUI's TweenScale, written for this port: tweens its object's local scale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float p_factor)
	{
		transform.localScale = Vector3.Lerp(from, to, p_factor);
	}
}
