// Stand-in for the engine's MeshRenderer, written for this port: the renderer of a MeshFilter's
// mesh; nothing is drawn.
namespace UnityEngine
{
	public partial class MeshRenderer : Renderer
	{
	}
}
