// Stand-in for the engine's EventType, written for this port: the kinds of IMGUI event that
// Engine.RunGUI sends, with the engine's numbers.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Ignore = 11,
		Used = 12
	}
}
