/*
 * Adds a lifetime to the power glove projectile: it is destroyed after DestroyTime seconds. A
 * DestroyTime of zero or less never starts the countdown.
 */
using UnityEngine;

public class BowSuperProjectile : PowerGloveProjectile {

	public float DestroyTime;
	private float m_destroyTimer;

	// Use this for initialization
	protected void Start () {
		base.Start();
		this.m_destroyTimer = this.DestroyTime;
	}
	
	protected void Update () {
		base.Update();
		if(this.m_destroyTimer > 0f)
		{
			this.m_destroyTimer -= Time.deltaTime;
			if(this.m_destroyTimer <= 0f)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
