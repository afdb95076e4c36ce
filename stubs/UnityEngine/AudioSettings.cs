// Stand-in for the engine's AudioSettings, written for this port.
namespace UnityEngine
{
	public static partial class AudioSettings
	{
		public static int outputSampleRate = 44100;
	}
}
