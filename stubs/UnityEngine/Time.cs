// Stand-in for the engine's Time, written for this port: advanced by Engine.Frame with the delta
// time that the host or a test gives, so a run is repeatable.
namespace UnityEngine
{
	public static partial class Time
	{
		static Time()
		{
			Reset();
		}

		static float s_timeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value; }
		}

		internal static void Advance(float p_deltaTime)
		{
			frameCount++;
			realtimeSinceStartup += p_deltaTime;
			deltaTime = p_deltaTime * s_timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
			s_timeScale = 1f;
		}
	}
}
