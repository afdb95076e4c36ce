// Stand-in for the engine's Physics, written for this port: queries against the world bounds of the
// live colliders, filtered by layer mask. Rays and spheres meet those boxes, not the exact shapes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// The enabled colliders of active objects.
		/// </summary>
		internal static List<Collider> LiveColliders()
		{
			List<Collider> __colliders = new List<Collider>();
			foreach (GameObject __go in Engine.LiveGameObjects())
			{
				if (!__go.activeInHierarchy) continue;
				foreach (Collider __collider in __go.GetComponents<Collider>()) if (__collider.enabled) __colliders.Add(__collider);
			}
			return __colliders;
		}

		public static Collider[] OverlapSphere(Vector3 p_position, float p_radius, int p_layerMask = -1)
		{
			List<Collider> __found = new List<Collider>();
			foreach (Collider __collider in LiveColliders())
			{
				if ((p_layerMask & (1 << __collider.gameObject.layer)) == 0) continue;
				if ((__collider.bounds.ClosestPoint(p_position) - p_position).sqrMagnitude <= p_radius * p_radius) __found.Add(__collider);
			}
			return __found.ToArray();
		}

		/// <summary>
		/// Every hit of the ray within the distance, nearest first.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray p_ray, float p_distance = Mathf.Infinity, int p_layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> __hits = new List<RaycastHit>();
			foreach (Collider __collider in LiveColliders())
			{
				if ((p_layerMask & (1 << __collider.gameObject.layer)) == 0) continue;
				float __distance;
				if (Intersect(p_ray, __collider.bounds, out __distance) && __distance <= p_distance)
				{
					__hits.Add(new RaycastHit { collider = __collider, distance = __distance });
				}
			}
			__hits.Sort((p_a, p_b) => p_a.distance.CompareTo(p_b.distance));
			return __hits.ToArray();
		}

		public static bool Raycast(Ray p_ray, float p_distance = Mathf.Infinity, int p_layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(p_ray, p_distance, p_layerMask).Length > 0;
		}

		public static bool Raycast(Ray p_ray, out RaycastHit p_hit, float p_distance = Mathf.Infinity, int p_layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] __hits = RaycastAll(p_ray, p_distance, p_layerMask);
			p_hit = __hits.Length > 0 ? __hits[0] : new RaycastHit();
			return __hits.Length > 0;
		}

		/// <summary>
		/// The distance along the ray at which it enters the box (0 if it starts inside).
		/// </summary>
		static bool Intersect(Ray p_ray, Bounds p_bounds, out float p_distance)
		{
			float __near = 0f, __far = float.MaxValue;
			Vector3 __min = p_bounds.min, __max = p_bounds.max;
			for (int i = 0; i < 3; i++)
			{
				float __origin = p_ray.origin[i], __direction = p_ray.direction[i];
				if (Mathf.Abs(__direction) < 1e-8f)
				{
					if (__origin < __min[i] || __origin > __max[i]) { p_distance = 0f; return false; }
					continue;
				}
				float __t1 = (__min[i] - __origin) / __direction, __t2 = (__max[i] - __origin) / __direction;
				__near = Mathf.Max(__near, Mathf.Min(__t1, __t2));
				__far = Mathf.Min(__far, Mathf.Max(__t1, __t2));
			}
			p_distance = __near;
			return __near <= __far;
		}
	}
}
