// Stand-in for the engine's iPhoneSettings, written for this port: the device model is whatever the
// host or a test sets (Unknown off iOS).
namespace UnityEngine
{
	public static partial class iPhoneSettings
	{
		public static iPhoneGeneration generation { get; set; }
	}
}
