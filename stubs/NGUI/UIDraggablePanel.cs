// Stand-in for NGUI's UIDraggablePanel, written for this port: a clipped panel whose contents a
// finger scrolls. A drag moves it along the axes in scale; a press or ResetPosition stops a spring
// that is still carrying it. Content bounds are not tracked (nothing is drawn), so a drag is not
// held back at the ends.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.right;

	public void Press(bool p_isPressed)
	{
		if (p_isPressed) StopSpring();
	}

	public void Drag(Vector2 p_delta)
	{
		transform.localPosition += Vector3.Scale(new Vector3(p_delta.x, p_delta.y, 0f), scale);
	}

	/// <summary>
	/// Stops any motion in progress, so the panel stays where it is put.
	/// </summary>
	public void ResetPosition()
	{
		StopSpring();
	}

	void StopSpring()
	{
		SpringPanel __spring = GetComponent<SpringPanel>();
		if (__spring != null) __spring.enabled = false;
	}
}
