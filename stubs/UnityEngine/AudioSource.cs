// Stand-in for the engine's AudioSource, written for this port: a sound source.
namespace UnityEngine
{
	public partial class AudioSource : Behaviour
	{
	}
}
