/*
 * Moves a projectile in a straight line and applies its attack to what it touches.
 * ProjectileView.Fire sets Direction, Speed, Owner, Emitter and Attack. FixedUpdate moves it,
 * flattened when IsGrounded, and OnTriggerEnter resolves the hit. OnFinish returns pooled
 * instances to the effect pool and destroys the rest.
 */
using UnityEngine;

public class ProjectileEntity : OmniverseEntity
{
	//Travelling information
	public Vector3 Direction;
	public float Speed;
	//Who summons it
	public CharacterActor Owner;			//CommandManager reference
	public CharacterActor Emitter;			//Physical referece
	public AttackData Attack;
	//How to explode
	public string EmitterBone;

	public LayerMask Target;

	public bool IsGrounded;
    public bool DestroyOnCollision = true;
	#region Unity_Events
	private void Start()
	{
		// Grounded shots lose vertical direction, face level, and sit at the owner's height.
		if(IsGrounded)
		{
			Direction.y = 0;
			Vector3 f = transform.forward;
			f.y = 0;
			transform.rotation = Quaternion.LookRotation(f, Vector3.up);
			if(Owner)
			{
				Vector3 pos = transform.position;
				pos.y = Owner.transform.position.y;
				transform.position = pos;
			}
		}
	}

    protected virtual void FixedUpdate()
	{
		//Updates the projectile positions
		
		Vector3 movement = Direction * Speed *Time.fixedDeltaTime;
		
		if(IsGrounded)
		{
			movement.y = 0f;
		}
		
		transform.position += movement;
	}

	protected virtual void OnTriggerEnter(Collider p_collider)
	{
		if (Emitter == null)
			return;

		Collider p_collide = p_collider;
		CharacterActor actorCollider = null;
		
		// A Target component redirects the hit to its owning actor. Otherwise the actor is read
		// from the collider itself.
		Target target = p_collide.GetComponent<Target>();
		if(target == null)
		{
			actorCollider = p_collide.GetComponent<CharacterActor>();
		}
		else
		{
			actorCollider = target.Owner;
		}
		
		//Do not get the emitter
		if (p_collide == Emitter.collider)
			return;

		// Shots from players pass through players.
		if (Emitter is PlayerActor && actorCollider is PlayerActor)
			return;

		//Destructables dont need helper
		Destructable breakable = p_collide.GetComponentInChildren<Destructable>();
		// Breaking a destructable ends the hit without OnFinish, so the projectile keeps flying.
		if (breakable != null)
		{
			breakable.Break();
			return;
		}

        if (actorCollider == null)
            return;

        actorCollider.TakeDamage(GameController.CalculateDamage(Emitter.Data, Attack) * Emitter.Strength); 
		
		
		// Zero or negative power plays a heal effect instead of a hit.
		if(Attack.Power > 0f)
        {
            application.Game.OnAttack(Emitter, actorCollider, EffectType.PlayerWeakHit);
        }
		else
			application.Game.OnAttack(Emitter, actorCollider, EffectType.Heal);
		if(DestroyOnCollision)
		{
			OnFinish();
		}
	

	}	
	#endregion
	
	#region Finish_Methods
	/// <summary>
	/// Destroies the current projecile after using the effect pool.
	/// </summary>
	public virtual void OnFinish()
	{
		if(GetComponent<GameEffectPoolPointer>() != null)
		{
			GameEffectPool.instance.FreeEffect<ProjectileEntity>(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
