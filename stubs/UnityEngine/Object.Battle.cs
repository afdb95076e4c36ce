// Stand-in for the engine's Object, written for this port: the members that the battle and level
// files call beyond those of Object.cs.
namespace UnityEngine
{
	public partial class Object
	{
		/// <summary>
		/// The engine's older name for Destroy.
		/// </summary>
		public static void DestroyObject(Object p_object, float p_time = 0f)
		{
			Destroy(p_object, p_time);
		}
	}
}
