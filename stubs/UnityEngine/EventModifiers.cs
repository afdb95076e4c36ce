// Stand-in for the engine's EventModifiers, written for this port: the modifier keys held during an
// IMGUI event, as bit flags.
namespace UnityEngine
{
	public enum EventModifiers
	{
		None = 0,
		Shift = 1
	}
}
