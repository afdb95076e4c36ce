// Stand-in for the engine's Gizmos, written for this port: editor drawing, dropped.
namespace UnityEngine
{
	public static partial class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 p_from, Vector3 p_to)
		{
		}

		public static void DrawSphere(Vector3 p_center, float p_radius)
		{
		}

		public static void DrawWireSphere(Vector3 p_center, float p_radius)
		{
		}
	}
}
