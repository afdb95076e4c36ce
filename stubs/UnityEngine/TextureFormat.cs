// Stand-in for the engine's TextureFormat, written for this port.
namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5
	}
}
