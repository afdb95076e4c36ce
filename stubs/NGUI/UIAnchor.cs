// Stand-in for NGUI's UIAnchor, written for this port: ties an object to a side of the screen as
// seen by a camera. The side and the camera are kept; nothing is drawn, so the object stays where
// the game puts it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center
	}

	public Camera uiCamera;
	public Side side = Side.Center;
}
