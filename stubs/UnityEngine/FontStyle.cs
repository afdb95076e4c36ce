// Stand-in for the engine's FontStyle, written for this port.
namespace UnityEngine
{
	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}
}
