// Stand-in for the engine's GUIStyle, written for this port: how IMGUI text and boxes look. Its text
// metrics follow a plain fixed-width model (no font is read): each character is half the font size
// wide, a line is 1.2 font sizes high, and a font size of 0 means 13.
using System;

namespace UnityEngine
{
	public partial class GUIStyle
	{
		const int DEFAULT_FONT_SIZE = 13;

		static GUIStyle s_none;

		public RectOffset border = new RectOffset();
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle = FontStyle.Normal;
		public bool wordWrap;
		public TextClipping clipping = TextClipping.Overflow;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle p_other)
		{
			border = new RectOffset(p_other.border.left, p_other.border.right, p_other.border.top, p_other.border.bottom);
			normal = new GUIStyleState { textColor = p_other.normal.textColor };
			alignment = p_other.alignment;
			font = p_other.font;
			fontSize = p_other.fontSize;
			fontStyle = p_other.fontStyle;
			wordWrap = p_other.wordWrap;
			clipping = p_other.clipping;
		}

		/// <summary>
		/// A style with no look.
		/// </summary>
		public static GUIStyle none
		{
			get { return s_none ?? (s_none = new GUIStyle()); }
		}

		float characterWidth { get { return (fontSize > 0 ? fontSize : DEFAULT_FONT_SIZE) * 0.5f; } }

		public float lineHeight
		{
			get { return Mathf.Round((fontSize > 0 ? fontSize : DEFAULT_FONT_SIZE) * 1.2f); }
		}

		/// <summary>
		/// The size of the content's text on its lines, unwrapped.
		/// </summary>
		public Vector2 CalcSize(GUIContent p_content)
		{
			string[] __lines = Lines(p_content);
			int __longest = 0;
			foreach (string __line in __lines) __longest = Math.Max(__longest, __line.Length);
			return new Vector2(__longest * characterWidth, __lines.Length * lineHeight);
		}

		/// <summary>
		/// The height of the content's text in the given width, wrapped if wordWrap is set.
		/// </summary>
		public float CalcHeight(GUIContent p_content, float p_width)
		{
			int __perRow = Math.Max(1, (int)(p_width / characterWidth));
			int __rows = 0;
			foreach (string __line in Lines(p_content))
			{
				__rows += wordWrap ? Math.Max(1, (__line.Length + __perRow - 1) / __perRow) : 1;
			}
			return __rows * lineHeight;
		}

		static string[] Lines(GUIContent p_content)
		{
			return (p_content.text ?? "").Split('\n');
		}
	}
}
