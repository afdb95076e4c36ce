using UnityEngine;

/// <summary>
/// An entity of the level that plays its clips on the legacy Animation of its object or of its
/// first child that has one.
/// </summary>
public class GameEntity : OmniverseEntity
{
	#region Variables
	private Animation m_animation;
	#endregion

	#region Methods
	/// <summary>
	/// Plays the clip from its start, without a fade.
	/// </summary>
	public void PlayAnimation(AnimationClip p_clip)
	{
		PlayAnimation(p_clip, true, 0f);
	}

	/// <summary>
	/// Plays the clip, fading in over p_fade seconds when it is above 0; p_restart rewinds it
	/// first. The clip is added to the Animation when it lacks it.
	/// </summary>
	public void PlayAnimation(AnimationClip p_clip, bool p_restart, float p_fade)
	{
		if (p_clip == null || m_animation == null) return;
		if (m_animation.GetClip(p_clip.name) == null) m_animation.AddClip(p_clip, p_clip.name);
		if (p_restart) m_animation[p_clip.name].time = 0f;
		if (p_fade > 0f) m_animation.CrossFade(p_clip.name, p_fade);
		else m_animation.Play(p_clip.name);
	}

	/// <summary>
	/// True while the Animation plays any clip.
	/// </summary>
	public bool IsAnimationPlaying()
	{
		return m_animation != null && m_animation.isPlaying;
	}
	#endregion

	#region Behaviour Methods
	protected void Awake()
	{
		m_animation = GetComponentInChildren<Animation>();
	}
	#endregion
}
