using UnityEngine;

/// <summary>
/// A character of the level: its health, the CharacterController it walks with, the knock-backs it
/// takes and the clips it plays on its legacy Animation.
/// </summary>
public class Actor : OmniverseEntity
{
	#region Variables
	public float Health;
	public float MaxHealth;

	/// <summary>
	/// How fast a knock-back slides to a stop once the actor is on the ground, per second.
	/// </summary>
	private const float k_groundFriction = 5f;

	private CharacterController m_controller;
	private Animation m_animation;
	private AnimationClip m_currentClip;
	private Vector3 m_impulse;
	private float m_groundHeight;
	#endregion

	#region Properties
	/// <summary>
	/// The CharacterController of this object, or null when it has none.
	/// </summary>
	public CharacterController controller
	{
		get
		{
			if (m_controller == null) m_controller = GetComponent<CharacterController>();
			return m_controller;
		}
	}

	/// <summary>
	/// The Animation of this object or of its first child that has one.
	/// </summary>
	protected Animation Animator
	{
		get
		{
			if (m_animation == null) m_animation = GetComponentInChildren<Animation>();
			return m_animation;
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Walks this frame's step along p_direction at p_speed units a second, turning to face it; the
	/// step stops at p_target rather than passing it. p_moveHelper is the transform that looks
	/// ahead for obstacles.
	/// </summary>
	public virtual void Move(Vector3 p_direction, float p_speed, Vector3 p_target, Transform p_moveHelper = null)
	{
		Vector3 step = p_direction.normalized * p_speed * Time.deltaTime;
		Vector3 left = p_target - transform.position;
		left.y = 0f;
		if (step.sqrMagnitude > left.sqrMagnitude)
		{
			step = left;
		}

		FaceForward(p_direction, 0.1f);
		Step(step);
	}

	/// <summary>
	/// Turns the actor about its vertical axis to look along p_direction: at once when p_time is 0,
	/// otherwise easing into it over about p_time seconds.
	/// </summary>
	public void FaceForward(Vector3 p_direction, float p_time = 0f)
	{
		p_direction.y = 0f;
		if (p_direction.sqrMagnitude < 0.0001f) return;

		Quaternion look = Quaternion.LookRotation(p_direction);
		transform.rotation = p_time > 0f ? Quaternion.Slerp(transform.rotation, look, Mathf.Clamp01(Time.deltaTime / p_time)) : look;
	}

	/// <summary>
	/// Knocks the actor away with the velocity p_direction * p_force. It flies under gravity until it
	/// is back down at the height it was knocked from, then slides to a stop.
	/// </summary>
	public void Impulse(Vector3 p_direction, float p_force)
	{
		if (m_impulse == Vector3.zero)
		{
			m_groundHeight = transform.position.y;
		}
		m_impulse += p_direction * p_force;
	}

	/// <summary>
	/// Knocks the actor away from p_origin with p_force, weakening to nothing at p_radius.
	/// </summary>
	public void Explode(Vector3 p_origin, float p_radius, float p_force)
	{
		Vector3 offset = transform.position - p_origin;
		float falloff = 1f - Mathf.Clamp01(offset.magnitude / p_radius);
		Impulse(offset.normalized, p_force * falloff);
	}

	public void PlayAnimation(AnimationClip p_clip)
	{
		PlayAnimation(p_clip, true, 0f);
	}

	/// <summary>
	/// Makes p_clip the current clip and plays it, fading in over p_fade seconds when it is above 0.
	/// A clip already playing goes on unless p_restart rewinds it. A null clip leaves nothing current.
	/// </summary>
	public void PlayAnimation(AnimationClip p_clip, bool p_restart, float p_fade)
	{
		m_currentClip = p_clip;
		AnimationState state = GetState(p_clip);
		if (state == null) return;

		if (p_restart || !state.enabled)
		{
			state.time = 0f;
		}
		if (p_fade > 0f)
		{
			Animator.CrossFade(p_clip.name, p_fade);
		}
		else
		{
			Animator.Play(p_clip.name);
		}
	}

	/// <summary>
	/// As PlayAnimation, but a clip that starts here starts at a random time, so that actors playing
	/// the same clip are not in step.
	/// </summary>
	public void PlayAnimationRandom(AnimationClip p_clip, bool p_restart, float p_fade)
	{
		AnimationState state = GetState(p_clip);
		bool starts = state != null && (p_restart || !state.enabled);

		PlayAnimation(p_clip, p_restart, p_fade);
		if (starts)
		{
			state.time = Random.Range(0f, state.length);
		}
	}

	/// <summary>
	/// Plays p_clip on the layer p_layer over the bones under p_mixRoot, along with the current clip;
	/// it does not become the current clip.
	/// </summary>
	public void PlayAnimationMix(AnimationClip p_clip, int p_layer, Transform p_mixRoot)
	{
		AnimationState state = GetState(p_clip);
		if (state == null) return;

		state.layer = p_layer;
		if (p_mixRoot != null)
		{
			state.AddMixingTransform(p_mixRoot);
		}
		Animator.Play(p_clip.name);
	}

	/// <summary>
	/// True while the current clip plays.
	/// </summary>
	public bool IsAnimationPlaying()
	{
		return m_currentClip != null && Animator != null && Animator.IsPlaying(m_currentClip.name);
	}

	/// <summary>
	/// The state of p_clip in the Animation, which gets the clip if it lacks it; null without a clip
	/// or an Animation.
	/// </summary>
	private AnimationState GetState(AnimationClip p_clip)
	{
		if (p_clip == null || Animator == null) return null;

		if (Animator.GetClip(p_clip.name) != p_clip)
		{
			Animator.AddClip(p_clip, p_clip.name);
		}
		return Animator[p_clip.name];
	}

	private void Step(Vector3 p_motion)
	{
		if (controller != null)
		{
			controller.Move(p_motion);
		}
		else
		{
			transform.position += p_motion;
		}
	}

	/// <summary>
	/// Carries the actor along its knock-back.
	/// </summary>
	private void UpdateImpulse()
	{
		if (m_impulse == Vector3.zero) return;

		m_impulse += Physics.gravity * Time.deltaTime;
		Vector3 step = m_impulse * Time.deltaTime;
		if (transform.position.y + step.y <= m_groundHeight)
		{
			step.y = m_groundHeight - transform.position.y;
			m_impulse.y = 0f;
			float slide = Mathf.Max(0f, 1f - k_groundFriction * Time.deltaTime);
			m_impulse.x *= slide;
			m_impulse.z *= slide;
			if (m_impulse.sqrMagnitude < 0.01f)
			{
				m_impulse = Vector3.zero;
			}
		}
		Step(step);
	}
	#endregion

	#region Behaviour Methods
	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
		UpdateImpulse();
	}
	#endregion
}
