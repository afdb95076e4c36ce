// Stand-in for the engine's Collider, written for this port: a shape with world bounds (an
// axis-aligned box around it) that Physics queries and the trigger pass test; there is no solver.
namespace UnityEngine
{
	public abstract partial class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// The axis-aligned box around the collider in world space.
		/// </summary>
		public abstract Bounds bounds { get; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform __transform = transform; __transform != null; __transform = __transform.parent)
				{
					Rigidbody __body = __transform.GetComponent<Rigidbody>();
					if (__body != null) return __body;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 p_position)
		{
			return bounds.ClosestPoint(p_position);
		}

		/// <summary>
		/// True when the collider takes part in queries: enabled, on an active object.
		/// </summary>
		internal bool isLive
		{
			get { return enabled && !m_destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab; }
		}

		/// <summary>
		/// The world box of a local box, scaled and turned by the transform.
		/// </summary>
		protected Bounds WorldBounds(Vector3 p_center, Vector3 p_size)
		{
			Matrix4x4 __matrix = transform.localToWorldMatrix;
			Bounds __bounds = new Bounds(__matrix.MultiplyPoint3x4(p_center), Vector3.zero);
			Vector3 __extents = p_size * 0.5f;
			for (int i = 0; i < 8; i++)
			{
				Vector3 __corner = new Vector3((i & 1) == 0 ? -__extents.x : __extents.x, (i & 2) == 0 ? -__extents.y : __extents.y, (i & 4) == 0 ? -__extents.z : __extents.z);
				__bounds.Encapsulate(__matrix.MultiplyPoint3x4(p_center + __corner));
			}
			return __bounds;
		}
	}
}
