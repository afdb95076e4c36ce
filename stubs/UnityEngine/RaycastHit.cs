// Stand-in for the engine's RaycastHit, written for this port: where a ray met a collider's bounds.
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
