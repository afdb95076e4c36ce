// Stand-in for the engine's RenderSettings, written for this port: the scene's fog, kept as state.
namespace UnityEngine
{
	public static partial class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static FogMode fogMode = FogMode.ExponentialSquared;
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}
}
