// Stand-in for the engine's GUIStyleState, written for this port: how a GUIStyle looks in one state.
namespace UnityEngine
{
	public partial class GUIStyleState
	{
		public Color textColor = Color.black;
	}
}
