// Stand-in for the engine's AudioSource, the part that NGUI's sound helper calls, written for this
// port: a one-shot sound leaves no state behind and nothing is heard.
namespace UnityEngine
{
	public partial class AudioSource
	{
		public void PlayOneShot(AudioClip p_clip, float p_volumeScale)
		{
		}
	}
}
