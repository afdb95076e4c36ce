// Stand-in for the engine's TextClipping, written for this port: whether text past its rect shows.
namespace UnityEngine
{
	public enum TextClipping
	{
		Overflow,
		Clip
	}
}
