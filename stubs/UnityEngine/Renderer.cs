// Stand-in for the engine's Renderer, written for this port: the base of the renderers.
namespace UnityEngine
{
	public partial class Renderer : Component
	{
	}
}
