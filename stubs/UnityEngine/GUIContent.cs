// Stand-in for the engine's GUIContent, written for this port: what an IMGUI control shows.
namespace UnityEngine
{
	public partial class GUIContent
	{
		public string text = "";

		public GUIContent()
		{
		}

		public GUIContent(string p_text)
		{
			text = p_text;
		}
	}
}
