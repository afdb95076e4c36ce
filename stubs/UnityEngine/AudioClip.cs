// Stand-in for the engine's AudioClip, written for this port: a sound of some length; nothing is
// heard.
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length { get; internal set; }
	}
}
