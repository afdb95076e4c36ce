// Stand-in for NGUI's UIEventListener, written for this port: turns the NGUI messages that its
// object receives (OnClick, OnHover) into calls of the delegates that code sets on it.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject p_go);
	public delegate void BoolDelegate(GameObject p_go, bool p_state);

	public VoidDelegate onClick;
	public BoolDelegate onHover;

	/// <summary>
	/// The object's listener, added if it has none.
	/// </summary>
	public static UIEventListener Get(GameObject p_go)
	{
		UIEventListener __listener = p_go.GetComponent<UIEventListener>();
		return __listener != null ? __listener : p_go.AddComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnHover(bool p_isOver)
	{
		if (onHover != null) onHover(gameObject, p_isOver);
	}
}
