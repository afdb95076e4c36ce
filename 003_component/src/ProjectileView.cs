/*
 * Spawns a projectile from a template and sets the owner as its emitter and attack source. Plain
 * ProjectileEntity templates come from the effect pool and are freed back after 10 s. Subclass
 * templates are instantiated and destroyed after 10 s.
 */
using UnityEngine;

public class ProjectileView : OmniverseEntity
{
    public ProjectileEntity Fire(CharacterActor p_owner, ProjectileEntity p_projectile, Vector3 p_origin, Vector3 p_direction, float p_speed)
	{
		//Now create projectile
		ProjectileEntity projectile;
		// This is an exact type check: subclasses never use the pool.
		if(p_projectile.GetType() == typeof(ProjectileEntity))
		{
			projectile = GameEffectPool.instance.GetEffect<ProjectileEntity>(p_projectile, true);
		}
		else
		{
			projectile = Instantiate(p_projectile) as ProjectileEntity;
		}
		projectile.Owner = p_owner;
		projectile.Direction = p_direction.normalized;
		projectile.transform.rotation = Quaternion.LookRotation(p_direction.normalized);
		projectile.name = "projectile_" + p_owner.name;
		projectile.Speed = p_speed;
		projectile.Emitter = p_owner;
		projectile.Attack = p_owner.CurrentAttackData;
		projectile.transform.position = p_origin;
		projectile.transform.parent = transform;
		
		if(p_projectile.GetType() == typeof(ProjectileEntity))
		{
			//Free the power after the time out; the timer runs on the shot, so freeing it first ends it
			Utils.InvokeLater(projectile, 10f, ()=>GameEffectPool.instance.FreeEffect<ProjectileEntity>(projectile));
		}
		else
		{
			Destroy(projectile.gameObject, 10);
		}
		return projectile;
	}
}
