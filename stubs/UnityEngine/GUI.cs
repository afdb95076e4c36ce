// Stand-in for the engine's GUI (IMGUI), written for this port: the controls answer Event.current as
// Engine.RunGUI set it, in the space of GUI.matrix; nothing is drawn. A button is clicked when a
// left mouse-up falls in its rect. A text control has a name (SetNextControlName); it gets the
// keyboard focus from FocusControl or a mouse-down in its rect, and while it has the focus it takes
// the typed characters of key-down events (a backspace removes the last one; a single-line control
// leaves Enter to the script), setting GUI.changed.
namespace UnityEngine
{
	public static partial class GUI
	{
		static string s_nextControlName;
		static string s_focusedControl;

		public static Matrix4x4 matrix { get; set; }
		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }
		public static bool changed { get; set; }
		public static GUISkin skin { get; private set; }

		static GUI()
		{
			Reset();
		}

		#region Stand-in control
		/// <summary>
		/// The texts of the styled labels drawn in the last Repaint: what the player reads.
		/// </summary>
		public static readonly System.Collections.Generic.List<string> shownLabels = new System.Collections.Generic.List<string>();
		#endregion

		public static void SetNextControlName(string p_name)
		{
			s_nextControlName = p_name;
		}

		public static void FocusControl(string p_name)
		{
			s_focusedControl = p_name;
		}

		#region Controls
		public static bool Button(Rect p_position, string p_text)
		{
			return DoButton(p_position);
		}

		public static bool Button(Rect p_position, Texture p_image)
		{
			return DoButton(p_position);
		}

		public static void Label(Rect p_position, string p_text)
		{
			TakeControlName();
		}

		public static void Label(Rect p_position, string p_text, GUIStyle p_style)
		{
			TakeControlName();
			if (Event.current != null && Event.current.type == EventType.Repaint) shownLabels.Add(p_text);
		}

		public static void DrawTexture(Rect p_position, Texture p_image)
		{
		}

		public static string TextField(Rect p_position, string p_text, GUIStyle p_style)
		{
			return DoText(p_position, p_text, -1, false);
		}

		public static string TextField(Rect p_position, string p_text, int p_maxLength, GUIStyle p_style)
		{
			return DoText(p_position, p_text, p_maxLength, false);
		}

		public static string TextArea(Rect p_position, string p_text, int p_maxLength, GUIStyle p_style)
		{
			return DoText(p_position, p_text, p_maxLength, true);
		}

		public static string PasswordField(Rect p_position, string p_password, char p_maskChar, GUIStyle p_style)
		{
			return DoText(p_position, p_password, -1, false);
		}
		#endregion

		#region Input
		static string TakeControlName()
		{
			string __name = s_nextControlName;
			s_nextControlName = null;
			return __name;
		}

		/// <summary>
		/// Whether the event's mouse position, brought into the space of GUI.matrix, is in the rect.
		/// </summary>
		static bool IsMouseIn(Rect p_position)
		{
			return p_position.Contains(matrix.inverse.MultiplyPoint(Event.current.mousePosition));
		}

		static bool DoButton(Rect p_position)
		{
			TakeControlName();
			Event __event = Event.current;
			if (__event == null || __event.type != EventType.MouseUp || __event.button != 0 || !IsMouseIn(p_position)) return false;
			__event.Use();
			return true;
		}

		static string DoText(Rect p_position, string p_text, int p_maxLength, bool p_multiline)
		{
			string __name = TakeControlName();
			Event __event = Event.current;
			if (__event == null || __name == null) return p_text;
			if (__event.type == EventType.MouseDown && IsMouseIn(p_position))
			{
				s_focusedControl = __name;
				return p_text;
			}
			if (__event.type != EventType.KeyDown || __name != s_focusedControl) return p_text;

			string __text = p_text ?? "";
			char __character = __event.character;
			if (__character == '\b')
			{
				if (__text.Length == 0) return p_text;
				__text = __text.Substring(0, __text.Length - 1);
			}
			else if (__character == '\n' ? !p_multiline : char.IsControl(__character)) return p_text;
			else if (p_maxLength >= 0 && __text.Length >= p_maxLength) return p_text;
			else __text += __character;
			__event.Use();
			changed = true;
			return __text;
		}
		#endregion

		/// <summary>
		/// Each event starts from the identity matrix, white colours and no change.
		/// </summary>
		internal static void BeginEvent()
		{
			if (Event.current != null && Event.current.type == EventType.Repaint) shownLabels.Clear();
			matrix = Matrix4x4.identity;
			color = Color.white;
			backgroundColor = Color.white;
			changed = false;
			s_nextControlName = null;
		}

		internal static void Reset()
		{
			BeginEvent();
			skin = new GUISkin();
			s_focusedControl = null;
			shownLabels.Clear();
		}
	}
}
