// Stand-in for the engine's SystemInfo, written for this port.
namespace UnityEngine
{
	public static partial class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in host"; } }
	}
}
