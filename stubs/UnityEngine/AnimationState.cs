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
		/// <summary>
		/// The bones the state plays on when it is mixed over part of the body; all when empty.
		/// </summary>
		System.Collections.Generic.List<Transform> m_mixingTransforms = new System.Collections.Generic.List<Transform>();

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

		public void AddMixingTransform(Transform p_mix, bool p_recursive = true)
		{
			m_mixingTransforms.Add(p_mix);
		}
	}
}
