// Stand-in for the engine's Camera, written for this port: a camera.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
}
