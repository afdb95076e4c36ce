/*
 * Pins the emitter's target in place and slowly turns it, damaging it every AttackRate seconds and
 * pulling other nearby actors toward it. Start lifts the projectile one collider radius above the
 * target and records the target's starting pose. Update holds that position and cancels the
 * target's attacks. It ends the effect, restoring the rotation, when the emitter is gone or idle
 * or the target dies.
 */
using UnityEngine;

public class GravAttackProjectile : ProjectileEntity
{
	public float GravityStrength;
	public float AttackRate;
	float m_attackTimer = 0.0f;
	CharacterActor m_targetActor;
	Vector3 m_startingPosition;
	Quaternion m_startingRotation;
	Vector3 m_randomDirection;
    Vector3 m_height;

	// Use this for initialization
	void Start () 
	{
		m_targetActor = Emitter.TargetActor;
        m_height = ((SphereCollider)collider).radius * Vector3.up + m_targetActor.transform.position;
        transform.position = m_height;
		m_startingPosition = m_targetActor.transform.position;
		m_startingRotation = m_targetActor.transform.rotation;
		m_randomDirection = Vector3.back;
		m_attackTimer = AttackRate;
	}
	
	/// <summary>
	/// Left empty so contact deals no damage; hits come only from the timer in Update.
	/// </summary>
	protected override void OnTriggerEnter(Collider p_collider)
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_targetActor.gameObject == null)
		{
			Destroy(this.gameObject);
			return;
		}
		if(this.Emitter == null || Emitter.CurrentState == Emitter.CharacterStateIdle || m_targetActor.IsDead)
		{
			//restore rotation before destruction
			m_targetActor.transform.rotation = m_startingRotation;
			Destroy(this.gameObject);
			return;
		}
		m_targetActor.CancelAttack();
		m_targetActor.transform.position = m_startingPosition;
		m_targetActor.transform.rotation = Quaternion.Slerp(m_targetActor.transform.rotation, m_targetActor.transform.rotation * Quaternion.LookRotation(m_randomDirection), Time.deltaTime);
		
		m_attackTimer -= Time.deltaTime;
		if(m_attackTimer <= 0.0f)
		{
			// Reuses the base hit logic on the target's collider. Because OnFinish is empty here,
			// the projectile survives the hit.
			base.OnTriggerEnter(m_targetActor.collider);
			m_attackTimer = AttackRate;
		}
		// The pull reaches four collider radii. Actors on the emitter's layer or the hollow layer
		// are skipped.
		Collider[] colliders = Physics.OverlapSphere(transform.position, ((SphereCollider)collider).radius * 4.0f);
		
		foreach (Collider collider in colliders)
		{
			CharacterActor actor = collider.GetComponent<CharacterActor>();
			
			if(actor == null || actor == m_targetActor)
				continue;
				
			if(Emitter.gameObject.layer == actor.gameObject.layer || actor.gameObject.layer == Ben10Layer.HollowLayer)
				continue;
			
			actor.Impulse(m_startingPosition - actor.transform.position, GravityStrength);
		}
		
	}
	
	public override void OnFinish()
	{
	}
	
}
