/*
 * Runs a boss whose attacks are started by public handlers, presumably called from animation
 * events: grenade throw, barrier and laser volley. Start collects laser firing points from the
 * siblings under the same parent. ShootLasers fires NumLasers lasers spread across the attack's
 * duration, each from the free point nearest the target. OnBeginBarrier makes the actor invincible
 * and OnEndLaser removes that, so the barrier lasts until the volley ends. A grenade throw also
 * locks the Agent and walks the actor to the room centre.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PsyphonActor : CharacterActor
{
	public string LaserPointsName = "psyphon_laserTarget";

	public Transform GrenadeEmitter;
	public ArcGrenade GrenadePrefab;
	
	public Transform ShieldEffect;

	public Transform LaserPrefab;
	public Transform LaserEndPrefab;
	public int NumLasers = 4;
	public float LaserDuration = 3f;
	private List<Transform> m_laserPoints;
	/// <summary>
	/// One slot per laser point; a slot counts as free again once its laser is destroyed after
	/// LaserDuration, since a destroyed Unity object compares equal to null.
	/// </summary>
	private Transform[] m_lasers;
	private List<int> m_laserOrder;

	private IEnumerator MoveToCenter()
	{
		Agent agent = GetComponent<Agent>();
		// The Agent stays locked until the actor arrives or 5 seconds pass; if the actor dies
		// first the coroutine returns without unlocking it.
		agent.Lock();

		yield return new WaitForSeconds(0.5f);
		CancelAttack();

		MoveTarget = application.Game.Trigger.CurrentRoom.transform.position;

		float startTime = Time.time;
		while (Time.time - startTime < 5f && Vector3.Distance(MoveTarget, transform.position) > 0.1f)
		{
			yield return null;
			if (IsDead)
			{
				yield break;
			}
		}

		agent.Unlock();
	}

	protected override void Awake()
	{
		base.Awake();
		m_laserPoints = new List<Transform>();
	}

	private void Start()
	{
		// Laser points must be siblings of this actor, matched by a substring of their names.
		foreach (Transform child in transform.parent)
		{
			if (child.name.Contains(LaserPointsName))
			{
				m_laserPoints.Add(child);
			}
		}

		m_lasers = new Transform[m_laserPoints.Count];
		m_laserOrder = new List<int>();
		for (int i = 0; i < m_laserPoints.Count; i++)
		{
			m_laserOrder.Add(i);
		}
	}

	public void OnGrenadeThrow()
	{
		ArcGrenade grenade = Instantiate(GrenadePrefab, GrenadeEmitter.position, GrenadeEmitter.rotation) as ArcGrenade;
		grenade.Target = Target.position;

		StartCoroutine(MoveToCenter());
	}

	public void OnBeginBarrier()
	{
		Invincible = true;
		ShieldEffect.gameObject.SetActive(true);
	}

	public void OnEndBarrier()
	{
	}

	private IEnumerator ShootLasers(float interval)
	{
		for (int i = 0; i < NumLasers; i++)
		{
			// Orders point indexes by squared distance to Target, nearest first, with near-equal
			// distances treated as ties.
			m_laserOrder.Sort(delegate(int x, int y)
			{
				float xd = Vector3.SqrMagnitude(Target.position - m_laserPoints[x].position);
				float yd = Vector3.SqrMagnitude(Target.position - m_laserPoints[y].position);
				if (Mathf.Approximately(xd, yd))
				{
					return 0;
				}
				else if (xd < yd)
				{
					return -1;
				}

				return 1;
			});

			// Fires from the first free point in that order; the break keeps it to one laser per
			// shot, and if every point is busy no laser is fired but the interval still elapses.
			for (int j = 0; j < m_laserOrder.Count; j++)
			{
				int slot = m_laserOrder[j];
				if (m_lasers[slot] == null)
				{
					m_lasers[slot] = Instantiate(LaserPrefab, m_laserPoints[slot].position, m_laserPoints[slot].rotation) as Transform;
					m_lasers[slot].GetComponent<GameZone>().Owner = this;
					Destroy(m_lasers[slot].gameObject, LaserDuration);

					if (LaserEndPrefab != null)
					{
						// The end effect is spawned at the same point when the laser expires; slot
						// is declared inside the loop, so each delegate keeps its own index.
						Utils.InvokeLater(LaserDuration, delegate()
						{
							Instantiate(LaserEndPrefab, m_laserPoints[slot].position, m_laserPoints[slot].rotation);
						});
					}

					break;
				}
			}

			yield return new WaitForSeconds(interval);
			// this == null catches a destroyed component after the wait.
			if (IsDead || this == null)
			{
				yield break;
			}
		}

		OnEndLaser();
	}
	
	public void OnBeginLaser()
	{
		// For example, a Duration of 6 with 4 lasers gives 1.5 seconds between shots.
		StartCoroutine(ShootLasers(CurrentAttackData.Duration / NumLasers));
	}
	
	public void OnEndLaser()
	{
		// Does nothing unless the barrier is up, so a second call has no effect.
		if (!Invincible)
		{
			return;
		}

		Invincible = false;
		ShieldEffect.gameObject.SetActive(false);
	}
}
