// Stand-in for the engine's Touch, written for this port: one finger on the screen, as the host or
// a test puts it in Input.
namespace UnityEngine
{
	public partial struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}
}
