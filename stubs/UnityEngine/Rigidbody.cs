// Stand-in for the engine's Rigidbody, written for this port: a rigid body.
namespace UnityEngine
{
	public partial class Rigidbody : Component
	{
	}
}
