// Stand-in for NGUI's UICamera, written for this port: the camera through which NGUI's widgets get
// their touches. The messages themselves (OnPress, OnClick...) are sent by name by the host or a
// test; this keeps the current touch and the selected object, and ProcessTouch turns a press and a
// release of the current touch into those messages, as a real finger would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// One finger or the mouse: the object under it now and the one it pressed.
	/// </summary>
	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject pressed;
	}

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static GameObject selectedObject;

	/// <summary>
	/// The camera of the first live UICamera; null when there is none.
	/// </summary>
	public static Camera mainCamera
	{
		get
		{
			UICamera __ui = FindObjectOfType<UICamera>();
			return __ui != null ? __ui.camera : null;
		}
	}

	/// <summary>
	/// A press sends OnPress(true) to the object under the current touch; a release sends
	/// OnPress(false) to the pressed object and OnClick when the touch is still over it.
	/// </summary>
	public void ProcessTouch(bool p_pressed, bool p_unpressed)
	{
		if (p_pressed)
		{
			currentTouch.pressed = currentTouch.current;
			Notify(currentTouch.pressed, "OnPress", true);
		}
		if (p_unpressed && currentTouch.pressed != null)
		{
			GameObject __pressed = currentTouch.pressed;
			currentTouch.pressed = null;
			Notify(__pressed, "OnPress", false);
			if (__pressed == currentTouch.current) Notify(__pressed, "OnClick", null);
		}
	}

	static void Notify(GameObject p_go, string p_message, object p_argument)
	{
		if (p_go != null) p_go.SendMessage(p_message, p_argument, SendMessageOptions.DontRequireReceiver);
	}
}
