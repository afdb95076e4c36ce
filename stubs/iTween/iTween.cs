// Stand-in for the iTween animation library, written for this port. MoveTo, RotateTo and ScaleTo
// put an iTween on the object that, from its Update, takes the object's position (world), rotation
// (world Euler angles, each the short way round) or local scale to the value asked, in "time"
// seconds (1 by default) after "delay" seconds, eased by "easetype" (linear by default), then sends
// "oncomplete" to "oncompletetarget" (the object itself by default). A new tween of the same kind
// replaces the one running; Stop ends them all.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutCubic,
		easeOutBack,
		easeInBack
	}

	enum Kind
	{
		Move,
		Rotate,
		Scale
	}

	const float BACK_OVERSHOOT = 1.70158f;

	Kind m_kind;
	Vector3 m_from;
	Vector3 m_to;
	float m_time = 1f;
	float m_delay;
	EaseType m_easeType = EaseType.linear;
	string m_onComplete;
	GameObject m_onCompleteTarget;
	float m_elapsed;
	bool m_running;

	#region Calls
	public static Hashtable Hash(params object[] p_args)
	{
		Hashtable __table = new Hashtable();
		for (int i = 0; i + 1 < p_args.Length; i += 2) __table[p_args[i]] = p_args[i + 1];
		return __table;
	}

	public static void MoveTo(GameObject p_target, Hashtable p_args)
	{
		Launch(p_target, Kind.Move, p_args["position"], p_args);
	}

	public static void RotateTo(GameObject p_target, Hashtable p_args)
	{
		Launch(p_target, Kind.Rotate, p_args["rotation"], p_args);
	}

	public static void ScaleTo(GameObject p_target, Hashtable p_args)
	{
		Launch(p_target, Kind.Scale, p_args["scale"], p_args);
	}

	public static void Stop(GameObject p_target)
	{
		foreach (iTween __tween in p_target.GetComponents<iTween>()) __tween.End();
	}

	static void Launch(GameObject p_target, Kind p_kind, object p_to, Hashtable p_args)
	{
		foreach (iTween __running in p_target.GetComponents<iTween>())
		{
			if (__running.m_kind == p_kind) __running.End();
		}
		iTween __tween = p_target.AddComponent<iTween>();
		__tween.m_kind = p_kind;
		__tween.m_to = (Vector3)p_to;
		if (p_args.ContainsKey("time")) __tween.m_time = Convert.ToSingle(p_args["time"]);
		if (p_args.ContainsKey("delay")) __tween.m_delay = Convert.ToSingle(p_args["delay"]);
		if (p_args.ContainsKey("easetype")) __tween.m_easeType = (EaseType)p_args["easetype"];
		__tween.m_onComplete = p_args["oncomplete"] as string;
		__tween.m_onCompleteTarget = p_args.ContainsKey("oncompletetarget") ? (GameObject)p_args["oncompletetarget"] : p_target;
	}
	#endregion

	#region Run
	void Update()
	{
		m_elapsed += Time.deltaTime;
		if (m_elapsed < m_delay) return;
		if (!m_running)
		{
			m_running = true;
			m_from = m_kind == Kind.Move ? transform.position : m_kind == Kind.Rotate ? transform.eulerAngles : transform.localScale;
		}
		float __t = m_time > 0f ? Mathf.Clamp01((m_elapsed - m_delay) / m_time) : 1f;
		Apply(Ease(__t));
		if (__t < 1f) return;
		End();
		if (!string.IsNullOrEmpty(m_onComplete) && m_onCompleteTarget != null)
		{
			m_onCompleteTarget.SendMessage(m_onComplete, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply(float p_value)
	{
		switch (m_kind)
		{
			case Kind.Move:
				transform.position = m_from + (m_to - m_from) * p_value;
				break;
			case Kind.Rotate:
				transform.eulerAngles = new Vector3(
					m_from.x + Mathf.DeltaAngle(m_from.x, m_to.x) * p_value,
					m_from.y + Mathf.DeltaAngle(m_from.y, m_to.y) * p_value,
					m_from.z + Mathf.DeltaAngle(m_from.z, m_to.z) * p_value);
				break;
			default:
				transform.localScale = m_from + (m_to - m_from) * p_value;
				break;
		}
	}

	float Ease(float p_t)
	{
		switch (m_easeType)
		{
			case EaseType.easeOutCubic:
				p_t -= 1f;
				return p_t * p_t * p_t + 1f;
			case EaseType.easeOutBack:
				p_t -= 1f;
				return p_t * p_t * ((BACK_OVERSHOOT + 1f) * p_t + BACK_OVERSHOOT) + 1f;
			case EaseType.easeInBack:
				return p_t * p_t * ((BACK_OVERSHOOT + 1f) * p_t - BACK_OVERSHOOT);
			default:
				return p_t;
		}
	}

	void End()
	{
		enabled = false;
		Destroy(this);
	}
	#endregion
}
