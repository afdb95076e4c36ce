using UnityEngine;

/// <summary>
/// A mine: a hero stepping on it starts its timer, and Delay seconds later it blows up, hurting
/// and throwing the heroes within Radius, and is gone.
/// </summary>
public class Mine : GameZone
{
	#region Variables
	public float Delay = 1f;
	public float Radius = 2f;
	public float Damage;
	public float Impulse;

	private bool m_ticking;
	#endregion

	#region Methods
	public void StartTimer()
	{
		if (m_ticking) return;

		m_ticking = true;
		Invoke("Explode", Delay);
	}

	private void Explode()
	{
		foreach (Collider hit in Physics.OverlapSphere(transform.position, Radius))
		{
			PlayerActor hero = hit.GetComponent<PlayerActor>();
			if (hero == null) continue;

			hero.TakeDamage(Damage);
			hero.Explode(transform.position, Radius, Impulse);
		}

		application.Game.Environment.Effect.PlayerAreaHit(transform.position);
		gameObject.SetActive(false);
	}
	#endregion
}
