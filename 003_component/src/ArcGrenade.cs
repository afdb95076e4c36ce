/*
 * Moves a grenade from its spawn position toward Target over TotalTime seconds of fixed steps,
 * with the curve setting its height, then explodes. Each collider in the blast radius that carries
 * a CharacterActor takes Damage and, when Impulse is positive, a push that weakens with distance.
 */
using UnityEngine;

public class ArcGrenade : OmniverseEntity
{
	public Vector3 Target;
	public float TotalTime = 2f;
	public int Damage = 30;
	public AnimationCurve curve;
	public float Impulse;
	public LayerMask FloorLayerMask;
	public SphereCollider BlastRadius;
	public Transform BlastEffect;
	private Vector3 m_origin;
	private float m_timeElapsed;

	
	private void Awake ()
	{
		m_origin = transform.position;
	}
	protected virtual void FixedUpdate ()
	{
		m_timeElapsed += Time.fixedDeltaTime;
		if (m_timeElapsed > TotalTime)
		{
			
			// Disabling first stops another fixed step in the same frame from exploding twice
			// before Destroy takes effect.
			enabled = false;
			Explode();
		}
		else
		{
			float percentage = (m_timeElapsed / TotalTime);
			float curveValue = curve.Evaluate(percentage);
			
			Vector3 move = Vector3.Lerp(m_origin, Target, percentage);
			// The curve scales the height gap: origin y 2, Target y 0 and curve 0.5 give y 1.
			// Curve 1 keeps origin height, and 0 lands at Target height.
			move.y = Target.y + curveValue * (m_origin.y - Target.y);
			transform.position = move;
		}
	}

	public void Explode()
	{
		Collider[] p_colliders = Physics.OverlapSphere(transform.position, BlastRadius.radius);
		foreach (Collider p_collider in p_colliders)
		{
			CharacterActor p_actor = p_collider.GetComponent<CharacterActor>();
			if (p_actor == null)
			{
				continue;
			}
			p_actor.TakeDamage(Damage);
			if (Impulse <= 0)
			{
				continue;
			}
			// Falloff: at half the radius the push is Impulse × 0.5. Raising y by 1 tilts the push
			// upward.
			float p_percentage = Vector3.Distance(p_actor.transform.position, transform.position) / BlastRadius.radius;
			p_percentage = 1f - Mathf.Clamp01(p_percentage);
			Vector3 p_impulse = (p_actor.transform.position - transform.position).normalized;
			p_impulse.y++;
			p_actor.Impulse(p_impulse, Impulse * p_percentage);
		}

		if (BlastEffect == null)
		{
			application.Game.Environment.Effect.PlayerAreaHit(transform.position);
		}
		else
		{
			Instantiate(BlastEffect, transform.position, BlastEffect.rotation);
		}
		Destroy(gameObject);
	}
}
