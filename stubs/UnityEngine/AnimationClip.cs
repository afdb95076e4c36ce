// Stand-in for the engine's AnimationClip, written for this port: a named clip of some length and
// frame rate; nothing is animated. The host or a test sets its length (the engine reads it from the
// clip's curves), its wrap mode and its events.
namespace UnityEngine
{
	public partial class AnimationClip : Object
	{
		public float length;
		public float frameRate = 30f;
		public WrapMode wrapMode = WrapMode.Default;
		internal System.Collections.Generic.List<AnimationEvent> m_events = new System.Collections.Generic.List<AnimationEvent>();

		public void AddEvent(AnimationEvent p_event)
		{
			m_events.Add(p_event);
		}
	}

	/// <summary>
	/// A call of the scripts' method functionName when the clip's time passes time, with the
	/// parameter that fits the method's parameter type.
	/// </summary>
	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public float floatParameter;
		public int intParameter;
		public string stringParameter;
		public Object objectReferenceParameter;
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
