// Stand-in for NGUI's UIForwardEvents, written for this port: passes the chosen NGUI messages that
// its object receives (press, drag, scroll) on to a target object.
using UnityEngine;

public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onPress;
	public bool onDrag;
	public bool onScroll;

	void OnPress(bool p_isPressed)
	{
		if (onPress && target != null) target.SendMessage("OnPress", p_isPressed, SendMessageOptions.DontRequireReceiver);
	}

	void OnDrag(Vector2 p_delta)
	{
		if (onDrag && target != null) target.SendMessage("OnDrag", p_delta, SendMessageOptions.DontRequireReceiver);
	}

	void OnScroll(float p_delta)
	{
		if (onScroll && target != null) target.SendMessage("OnScroll", p_delta, SendMessageOptions.DontRequireReceiver);
	}
}
