// Stand-in for the engine's SystemInfo, written for this port: the device model is the host's
// unless a test sets another.
namespace UnityEngine
{
	public static partial class SystemInfo
	{
		static SystemInfo()
		{
			Reset();
		}

		public static string deviceModel { get; set; }

		internal static void Reset()
		{
			deviceModel = "Stand-in host";
		}
	}
}
