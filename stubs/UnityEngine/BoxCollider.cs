// Stand-in for the engine's BoxCollider, written for this port.
namespace UnityEngine
{
	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return WorldBounds(center, size); } }
	}
}
