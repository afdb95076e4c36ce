// Stand-in for the Arabic support plug-in's ArabicFixer, written for this port: Fix puts the text
// in display order, right to left: the characters come in reverse, except that a run outside the
// Arabic script (a number, a Latin word or phrase, with the spaces and signs inside it) keeps its
// own order. No glyph shaping.
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string p_text)
		{
			StringBuilder __fixed = new StringBuilder(p_text.Length);
			int __end = p_text.Length;
			while (__end > 0)
			{
				int __start = __end - 1;
				if (IsLeftToRight(p_text[__start]))
				{
					for (int i = __start - 1; i >= 0 && !IsArabic(p_text[i]); i--)
					{
						if (IsLeftToRight(p_text[i])) __start = i;
					}
				}
				__fixed.Append(p_text, __start, __end - __start);
				__end = __start;
			}
			return __fixed.ToString();
		}

		static bool IsLeftToRight(char p_char)
		{
			return char.IsLetterOrDigit(p_char) && !IsArabic(p_char);
		}

		static bool IsArabic(char p_char)
		{
			return p_char >= '\u0600' && p_char <= '\u06FF' || p_char >= '\u0750' && p_char <= '\u077F'
				|| p_char >= '\uFB50' && p_char <= '\uFDFF' || p_char >= '\uFE70' && p_char <= '\uFEFF';
		}
	}
}
