// Stand-in for the engine's CapsuleCollider, written for this port; its bounds are the box around
// the capsule, whose height runs along the axis `direction` (0 x, 1 y, 2 z).
namespace UnityEngine
{
	public partial class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				Vector3 __size = Vector3.one * radius * 2f;
				__size[direction] = Mathf.Max(height, radius * 2f);
				return WorldBounds(center, __size);
			}
		}
	}
}
