// Stand-in for the engine's GUISettings, written for this port: the text cursor and selection look
// of a GUISkin.
namespace UnityEngine
{
	public partial class GUISettings
	{
		public float cursorFlashSpeed = 1f;
		public Color cursorColor = Color.white;
		public Color selectionColor = Color.white;
	}
}
