// Stand-in for NGUI's SpringPanel, written for this port: while enabled it pulls its panel's local
// position toward the target, the faster the higher the strength, and switches itself off there.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 __position = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((__position - target).sqrMagnitude < 0.0001f)
		{
			__position = target;
			enabled = false;
		}
		transform.localPosition = __position;
	}
}
