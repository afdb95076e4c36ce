// Stand-in for the engine's Input, written for this port. The host or a test sets what is held
// (keys, mouse buttons as KeyCode.Mouse0..2, the mouse position, touches) before a frame; the frame
// loop turns the changes into this frame's down and up edges.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_heldLastFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_heldThisFrame = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];
		static string s_typed = "";

		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }
		public static string inputString { get; private set; }

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { return s_touches.Length; } }

		public static bool GetKey(KeyCode p_key) { return s_heldThisFrame.Contains(p_key); }
		public static bool GetKeyDown(KeyCode p_key) { return s_heldThisFrame.Contains(p_key) && !s_heldLastFrame.Contains(p_key); }
		public static bool GetKeyUp(KeyCode p_key) { return !s_heldThisFrame.Contains(p_key) && s_heldLastFrame.Contains(p_key); }
		public static bool GetMouseButton(int p_button) { return GetKey(KeyCode.Mouse0 + p_button); }

		#region Stand-in control
		/// <summary>
		/// Holds or releases a key (or a mouse button) from the next frame on.
		/// </summary>
		public static void SetKey(KeyCode p_key, bool p_held)
		{
			if (p_held) s_held.Add(p_key);
			else s_held.Remove(p_key);
		}

		public static void SetMousePosition(Vector3 p_position)
		{
			mousePosition = p_position;
		}

		public static void SetTouches(params Touch[] p_touches)
		{
			s_touches = p_touches;
		}

		/// <summary>
		/// Text typed during the next frame.
		/// </summary>
		public static void Type(string p_text)
		{
			s_typed += p_text;
		}
		#endregion

		internal static void BeginFrame()
		{
			s_heldLastFrame.Clear();
			s_heldLastFrame.UnionWith(s_heldThisFrame);
			s_heldThisFrame.Clear();
			s_heldThisFrame.UnionWith(s_held);
			inputString = s_typed;
			s_typed = "";
		}

		internal static void Reset()
		{
			s_held.Clear();
			s_heldLastFrame.Clear();
			s_heldThisFrame.Clear();
			s_touches = new Touch[0];
			s_typed = "";
			inputString = "";
			mousePosition = Vector3.zero;
			multiTouchEnabled = false;
			deviceOrientation = DeviceOrientation.Unknown;
		}
	}
}
