// Stand-in for the engine's SphereCollider, written for this port; its bounds are the box around
// the sphere.
namespace UnityEngine
{
	public partial class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds { get { return WorldBounds(center, Vector3.one * radius * 2f); } }
	}
}
