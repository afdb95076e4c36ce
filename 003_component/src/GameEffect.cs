using UnityEngine;

/// <summary>
/// A visual effect. When it comes on it plays its particle systems, and once the longest of them
/// has run it goes back to the effect pool it came from, or is destroyed. With MoveToEffects it
/// moves under the effects of the level, where it no longer follows what made it.
/// </summary>
public class GameEffect : OmniverseEntity
{
	#region Variables
	public bool MoveToEffects = true;

	private float m_lifetime;
	private float m_elapsed;
	#endregion

	#region Behaviour Methods
	private void OnEnable()
	{
		m_elapsed = 0f;
		m_lifetime = 0f;
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Play();
			m_lifetime = particles.loop ? float.MaxValue : Mathf.Max(m_lifetime, particles.duration);
		}
	}

	private void Start()
	{
		if (MoveToEffects && application && application.Game && application.Game.Environment && application.Game.Environment.Effect)
		{
			transform.parent = application.Game.Environment.Effect.transform;
		}
	}

	/// <summary>
	/// An effect with no particle systems, or a looping one, stays until something removes it.
	/// </summary>
	private void Update()
	{
		if (m_lifetime <= 0f || m_lifetime == float.MaxValue) return;

		m_elapsed += Time.deltaTime;
		if (m_elapsed < m_lifetime) return;

		if (GetComponent<GameEffectPoolPointer>() != null)
		{
			GameEffectPool.instance.FreeEffect<GameEffect>(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
