// Stand-in for the engine's Camera, written for this port: a camera.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
	}
}
