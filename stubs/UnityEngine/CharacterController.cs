// Stand-in for the engine's CharacterController, written for this port: an upright capsule that
// Move carries along; with no solver it goes wherever it is moved.
namespace UnityEngine
{
	public partial class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get { return WorldBounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
		}

		public CollisionFlags Move(Vector3 p_motion)
		{
			transform.position += p_motion;
			return CollisionFlags.None;
		}
	}

	public enum CollisionFlags
	{
		None = 0
	}
}
