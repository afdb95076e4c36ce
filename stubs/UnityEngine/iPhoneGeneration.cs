// Stand-in for the engine's iPhoneGeneration, written for this port: the iOS device models that the
// game compares against, oldest first.
namespace UnityEngine
{
	public enum iPhoneGeneration
	{
		Unknown,
		iPhone,
		iPad1Gen
	}
}
