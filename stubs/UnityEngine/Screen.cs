// Stand-in for the engine's Screen, written for this port: a screen of a set size (1024 x 768 unless
// the host or a test calls SetResolution).
namespace UnityEngine
{
	public partial struct Resolution
	{
		public int width;
		public int height;
	}

	public static partial class Screen
	{
		static Screen()
		{
			Reset();
		}

		public static int width { get; private set; }
		public static int height { get; private set; }
		public static float dpi { get; set; }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}

		public static void SetResolution(int p_width, int p_height, bool p_fullScreen)
		{
			width = p_width;
			height = p_height;
			fullScreen = p_fullScreen;
		}

		internal static void Reset()
		{
			SetResolution(1024, 768, false);
			dpi = 0f;
			orientation = ScreenOrientation.LandscapeLeft;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
