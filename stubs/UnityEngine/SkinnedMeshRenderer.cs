// Stand-in for the engine's SkinnedMeshRenderer, written for this port.
namespace UnityEngine
{
	public partial class SkinnedMeshRenderer : Renderer
	{
	}
}
