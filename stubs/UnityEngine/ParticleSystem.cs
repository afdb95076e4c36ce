// Stand-in for the engine's ParticleSystem, written for this port: a particle system.
namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
	}
}
