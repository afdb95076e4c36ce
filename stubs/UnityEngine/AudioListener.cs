// Stand-in for the engine's AudioListener, written for this port: the ears of the scene. Nothing is
// heard; the global volume is kept.
namespace UnityEngine
{
	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; }

		static AudioListener()
		{
			volume = 1f;
		}
	}
}
