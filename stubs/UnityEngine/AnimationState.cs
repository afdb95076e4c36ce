// Stand-in for the engine's AnimationState, written for this port: one clip of an Animation, with
// its playing time and speed.
namespace UnityEngine
{
	public partial class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		/// <summary>
		/// The speed in clip lengths a second.
		/// </summary>
		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}
	}
}
