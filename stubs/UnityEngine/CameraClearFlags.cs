// Stand-in for the engine's CameraClearFlags, written for this port: what a camera clears before
// it draws (nothing is drawn here).
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}
}
