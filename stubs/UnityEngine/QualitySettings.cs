// Stand-in for the engine's QualitySettings, written for this port: a quality level that can go up.
namespace UnityEngine
{
	public static partial class QualitySettings
	{
		static int s_level;

		public static void IncreaseLevel()
		{
			s_level++;
		}

		#region Stand-in control
		/// <summary>
		/// The quality level, raised by IncreaseLevel.
		/// </summary>
		public static int level { get { return s_level; } }
		#endregion
	}
}
