// Stand-in for the engine's GUISkin, written for this port: the styles that IMGUI controls take when
// none is given, and the text settings.
namespace UnityEngine
{
	public partial class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
		public GUISettings settings = new GUISettings();
	}
}
