// Stand-in for the engine's Collider, written for this port: the base of the colliders.
namespace UnityEngine
{
	public partial class Collider : Component
	{
	}
}
