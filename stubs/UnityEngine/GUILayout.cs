// Stand-in for the engine's GUILayout, written for this port: controls placed one after another from
// the top left of the screen, in rows between BeginHorizontal and EndHorizontal, each as large as its
// style measures its content; placing starts afresh for each event. Nothing is drawn.
namespace UnityEngine
{
	public static partial class GUILayout
	{
		static Vector2 s_cursor;
		static bool s_horizontal;
		static float s_rowHeight;

		public static void BeginHorizontal()
		{
			s_horizontal = true;
			s_rowHeight = 0f;
		}

		public static void EndHorizontal()
		{
			s_horizontal = false;
			s_cursor = new Vector2(0f, s_cursor.y + s_rowHeight);
		}

		public static bool Button(string p_text, GUIStyle p_style)
		{
			Vector2 __size = p_style.CalcSize(new GUIContent(p_text));
			Rect __position = new Rect(s_cursor.x, s_cursor.y, __size.x, __size.y);
			if (s_horizontal)
			{
				s_cursor.x += __size.x;
				s_rowHeight = Mathf.Max(s_rowHeight, __size.y);
			}
			else s_cursor.y += __size.y;
			return GUI.Button(__position, p_text);
		}

		internal static void BeginEvent()
		{
			s_cursor = Vector2.zero;
			s_horizontal = false;
			s_rowHeight = 0f;
		}
	}
}
