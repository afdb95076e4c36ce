// Stand-in for the engine's Transform, written for this port: the members that the battle and level
// files call beyond those of Transform.cs.
namespace UnityEngine
{
	public partial class Transform
	{
		/// <summary>
		/// Turns the transform to look at p_point, its up as near p_worldUp as that allows.
		/// </summary>
		public void LookAt(Vector3 p_point, Vector3 p_worldUp)
		{
			Vector3 __direction = p_point - position;
			if (__direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(__direction, p_worldUp);
		}
	}
}
