// Stand-in for the engine's Event, written for this port: the IMGUI event being handled. Engine.RunGUI
// sets Event.current to each event of the frame's input in turn while it sends OnGUI; the mouse
// position is in screen pixels from the top left.
namespace UnityEngine
{
	public partial class Event
	{
		public static Event current { get; set; }

		public EventType type;
		public int button;
		public KeyCode keyCode;
		public char character;
		public EventModifiers modifiers;
		public Vector2 delta;
		public Vector2 mousePosition;

		/// <summary>
		/// Marks the event as handled: the controls and scripts after this one see it as Used.
		/// </summary>
		public void Use()
		{
			type = EventType.Used;
		}
	}
}
