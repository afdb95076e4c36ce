/*
 * Turns one shot into a fan. The first projectile fires NumberOfProjectiles minus one copies and
 * marks each as secondary so they do not fan again.
 */
using UnityEngine;

public class MultiProjectile : OmniverseEntity
{
	public int NumberOfProjectiles;
	public float AngleBetweenProjectiles;
	bool SecondaryProjectile = false;
	
	// Use this for initialization
	void Start () 
	{
		if(!SecondaryProjectile)
		{
			ProjectileEntity projEnt = GetComponent<ProjectileEntity>();
			for(int i = 0; i < NumberOfProjectiles-1; i++)
			{
				// Sides alternate at growing angles: with 10° spacing, copies go at +10, -10, +20,
				// -20.
				float angle = (1+i/2) *  AngleBetweenProjectiles * (i%2 == 0 ? 1 : -1);
				Vector3 newDir = Quaternion.AngleAxis(angle, Vector3.up) * projEnt.Direction;
				ProjectileEntity projectile = application.Game.Projectile.Fire(projEnt.Emitter, projEnt, transform.position,  newDir, projEnt.Speed);
				projectile.GetComponent<MultiProjectile>().SecondaryProjectile = true;
			}
		}
	}
}
