// Stand-in for the engine's Input, written for this port: the scroll wheel, which the host or a
// test turns and Engine.RunGUI sends as an IMGUI ScrollWheel event.
namespace UnityEngine
{
	public static partial class Input
	{
		static float s_scrollWheel;

		/// <summary>
		/// Turns the scroll wheel during the next frame, by lines (positive: down, towards the user).
		/// </summary>
		public static void SetScrollWheel(float p_lines)
		{
			s_scrollWheel += p_lines;
		}

		/// <summary>
		/// The wheel turned since the last call.
		/// </summary>
		internal static float TakeScrollWheel()
		{
			float __lines = s_scrollWheel;
			s_scrollWheel = 0f;
			return __lines;
		}
	}
}
