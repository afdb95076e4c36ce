// Stand-in for NGUI's UIDragPanelContents, written for this port: the part of a scrolled list that
// a finger grabs. The presses and drags it receives move its draggable panel (the one set on it, or
// else the nearest one above it).
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress(bool p_isPressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(p_isPressed);
	}

	void OnDrag(Vector2 p_delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(p_delta);
	}
}
