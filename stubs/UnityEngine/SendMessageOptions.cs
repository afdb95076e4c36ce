// Stand-in for the engine's SendMessageOptions, written for this port.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
