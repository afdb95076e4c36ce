/*
 * Places a glove effect on the emitter's target, facing the emitter's forward direction. After
 * ExplosionTime it shakes the camera and hits everything in its sphere. Destructables break, and
 * actors not on the emitter's or the hollow layer take attack damage. Contact and finishing do
 * nothing, and the object is destroyed once its child animation stops playing.
 */
using UnityEngine;

public class PowerGloveProjectile : ProjectileEntity
{
	public float ExplosionTime;
	public float Shake = 0.7f;
	CharacterActor m_targetActor;
	float m_explosionTimer = 0.0f;
	//The mesh animation to wait to destroy this effect
	Animation m_gloveAnimation;

	// Use this for initialization
	protected void Start () 
	{
		m_targetActor = Emitter.TargetActor;
		transform.position = m_targetActor.transform.position;
		
		transform.rotation = Quaternion.LookRotation(Emitter.transform.forward);
		
		m_explosionTimer = ExplosionTime;
		
		m_gloveAnimation = this.GetComponentInChildren<Animation>();
	}
	
	protected override void OnTriggerEnter(Collider p_collider)
	{
	}

	public override void OnFinish()
	{
	}
	
	public void Explosion()
	{
		application.Game.Camera.View.ShakeCamera(Shake);		
		Collider[] colliders = Physics.OverlapSphere(transform.position, ((SphereCollider)collider).radius );
		
		foreach (Collider collider in colliders)
		{
			Destructable breakable = collider.GetComponent<Destructable>();
			//Blocks give passage when hitted
			if (breakable != null)
			{
				breakable.Break();
			}
			else
			{	
				CharacterActor actor = collider.GetComponent<CharacterActor>();
				if(actor == null)
					continue;
					
				if(Emitter.gameObject.layer == actor.gameObject.layer || actor.gameObject.layer == Ben10Layer.HollowLayer)
					continue;
					
				// Uses the same damage formula as a normal projectile hit, scaled by the emitter's
				// strength.
				actor.TakeDamage(GameController.CalculateDamage(Emitter.Data, Attack) * Emitter.Strength);
				if (Attack.Power > 0f)
					application.Game.OnAttack (Emitter, actor, EffectType.PlayerWeakHit);
			}
		}
	}

	protected void Update () 
	{
		if(m_explosionTimer > 0.0f)
		{
			m_explosionTimer -= Time.deltaTime;
			// The timer only counts down while positive, so Explosion runs once.
			if(m_explosionTimer <= 0.0f)
			{
				Explosion();
			}
		}
		if(m_gloveAnimation != null && !m_gloveAnimation.isPlaying)
		{
			Destroy(this.gameObject);
		}
	}
	
}
