// Stand-in for the engine's TextMesh, written for this port.
namespace UnityEngine
{
	public partial class TextMesh : Component
	{
		public string text;
	}
}
