// Stand-in for the engine's GL, written for this port: the low-level drawing state (a stack of
// matrices, the current matrix, the viewport). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GL
	{
		static readonly Stack<Matrix4x4> s_stack = new Stack<Matrix4x4>();
		static Matrix4x4 s_matrix = Matrix4x4.identity;
		static Rect s_viewport;

		public static void PushMatrix()
		{
			s_stack.Push(s_matrix);
		}

		public static void PopMatrix()
		{
			if (s_stack.Count == 0)
			{
				Debug.LogError("GL.PopMatrix: matrix stack empty");
				return;
			}
			s_matrix = s_stack.Pop();
		}

		public static void LoadIdentity()
		{
			s_matrix = Matrix4x4.identity;
		}

		/// <summary>
		/// Pixels of the given box to the unit cube (y up).
		/// </summary>
		public static void LoadPixelMatrix(float p_left, float p_right, float p_bottom, float p_top)
		{
			s_matrix = Matrix4x4.Ortho(p_left, p_right, p_bottom, p_top, -1f, 100f);
		}

		/// <summary>
		/// The screen area drawn to, in pixels from the bottom left.
		/// </summary>
		public static void Viewport(Rect p_pixelRect)
		{
			s_viewport = p_pixelRect;
		}

		internal static void Reset()
		{
			s_stack.Clear();
			s_matrix = Matrix4x4.identity;
			s_viewport = new Rect(0f, 0f, Screen.width, Screen.height);
		}
	}
}
