// Stand-in for the engine's AnimationClip, written for this port: a named clip of some length and
// frame rate; nothing is animated. The host or a test sets its length (the engine reads it from the
// clip's curves) and its wrap mode.
namespace UnityEngine
{
	public partial class AnimationClip : Object
	{
		public float length;
		public float frameRate = 30f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}
}
