// Stand-in for NGUI's TweenPosition, written for this port: tweens its object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float p_factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, p_factor);
	}
}
