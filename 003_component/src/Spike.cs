using UnityEngine;

/// <summary>
/// Spikes that shoot up under the hero in them, hurting him, at most once every Rate seconds.
/// </summary>
public class Spike : GameZone
{
	#region Variables
	public float Damage;
	public float Rate = 1f;
	public AnimationClip ActivateAnimation;

	private float m_nextTime;
	#endregion

	#region Methods
	public void Activate()
	{
		if (Time.time < m_nextTime) return;

		m_nextTime = Time.time + Rate;
		if (ActivateAnimation != null && animation != null)
		{
			animation.Play(ActivateAnimation.name);
		}
		Target.TakeDamage(Damage);
	}
	#endregion
}
