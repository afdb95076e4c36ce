/*
 * Hides the emitter's mesh at Start and sends the projectile out. It reverses once it is
 * RunDistance from the emitter, then travels back for as long as it went out. Finally it shows the
 * mesh again and destroys itself.
 */
using UnityEngine;

public class XLR8Projectile : ProjectileEntity
{
	public float RunDistance;
	float m_timer = 0.0f;
	bool m_goingBack = false;

	public void Start()
	{
		Emitter.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
	}

	/// <summary>
	/// Left empty so hits never end the run early.
	/// </summary>
	public override void OnFinish ()	
	{}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if(!m_goingBack)
		{
			m_timer += Time.deltaTime;
			if(Vector3.Distance(Emitter.transform.position, transform.position) > RunDistance)
			{
				Direction *= -1.0f;
				//Point chatchter to his direction when he is going back
				transform.rotation = Quaternion.LookRotation(-transform.forward);
				m_goingBack = true;
			}
		}
		else
		{
			m_timer -= Time.deltaTime;
			if (m_timer < 0.0f)
			{
				if (Emitter != null)
				{
					Emitter.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
				}
				Destroy(this.gameObject);
			}
		}
		

	}

}
