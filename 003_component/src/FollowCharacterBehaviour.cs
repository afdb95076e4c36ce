/*
 * Makes the character on this object trail the one passed to Follow, which must be called before
 * Update does anything. While the gap exceeds MaxDistance, the follower steps toward the target
 * and records a trail of points. Past MaxSafeDistance, a static shared by every instance, it jumps
 * along that trail or next to the target, then clears the trail. Enabling puts the object on the
 * hollow layer with an empty trail; disabling returns it to the player layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowCharacterBehaviour : MonoBehaviour
{
	//-------------------------------------------------------
	//						 FIELDS
	//-------------------------------------------------------
	//Public Variables
	public float MinDistance;
	public float MaxDistance;
	public float PointsMinDistance;
	public List<Vector3> PointList;
	public static float MaxSafeDistance = 10;
	
	//Private Variables
	private CharacterActor m_followed;
	private CharacterActor m_follower;
	private float m_randomMoveTimer;
	private bool m_randomMoved;
	private bool m_enterBattle;
	
	//-------------------------------------------------------
	//					  EVENT METHODS
	//-------------------------------------------------------
	void Start()
	{
		m_follower = GetComponent<CharacterActor>();
	}
	
	public void OnEnable()
	{
		PointList = new List<Vector3>();
		gameObject.layer = Ben10Layer.HollowLayer;
	}
	
	public void OnDisable()
	{
		gameObject.layer = Ben10Layer.PlayerLayer;
	}
	
	public void Follow(CharacterActor p_actor)
	{
		m_followed = p_actor;
	}
	
	void OnDrawGizmos()
	{
	}
	
	//-------------------------------------------------------
	//					  OWN METHODS
	//-------------------------------------------------------
	public void Update()
	{
		if(m_followed == null)
			return;
		
		float distance = Vector3.Distance(m_followed.transform.position, m_follower.transform.position);
		// If the trail is empty, a far follower falls through to the stepping branch below.
		if(distance > MaxSafeDistance && PointList.Count > 0)
		{	
			var count = PointList.Count;
			foreach(var point in PointList)
			{
				// The ray is rebuilt each pass because SetPosition moves the follower, and it is
				// cast against the ModulesWalls layer only.
				var ray = new Ray(m_follower.transform.position, m_followed.transform.position - m_follower.transform.position);
				var dist = Vector3.Distance(m_follower.transform.position, m_followed.transform.position);
				if(!Physics.Raycast(ray, dist, 1 << LayerMask.NameToLayer("ModulesWalls")) /*ModulesWalls layer*/) {
					m_follower.SetPosition(point);
					// The test reads count before decrementing. With 8 points, the follower is
					// placed at points 0 to 3 and the loop stops; with 5 or fewer, it stops after
					// the first point.
					if(count-- <= 5) //cuts last 5 to simulate 5 agent cut.
						break;
				} else {
					// Places the follower one unit behind the target along the follower's facing;
					// this is used when a wall blocks the line between them.
					var worldPos = m_followed.transform.position - m_follower.transform.forward;
					m_follower.SetPosition(worldPos);
				}
			}
			PointList.Clear();
		}
		else if(distance > MaxDistance)
		{		
			Vector3 direction = (m_followed.transform.position - m_follower.transform.position).normalized;
			// Steps only MinDistance toward the target, at 0.3 above its height. Follower at
			// (0,0,0), target at (10,0,0) and MinDistance 2 give (2,0.3,0).
			Vector3 target = m_follower.transform.position + direction * MinDistance;
			target.y = m_followed.transform.position.y + 0.3f;
			m_follower.MoveTarget = target;
			
			// A point is kept only if it is more than PointsMinDistance from the last one. The
			// trail holds at most 20 points and drops the oldest.
			if(PointList.Count == 0 || Vector3.Distance(target, PointList[PointList.Count-1]) > PointsMinDistance)
			{
				PointList.Add(target);
			}
			if(PointList.Count > 20)
				PointList.RemoveAt(0);
		}
	}
	
	private void RandomMovements()
	{
		bool playerIsMoving = m_followed.IsMoving;
		if(!playerIsMoving)
		{
			m_randomMoveTimer += Time.deltaTime * (m_follower.Type == CharacterType.Ben10 ? 2 : 1);
			if(m_randomMoveTimer > 5f && !m_randomMoved)
			{
				m_follower.MoveTarget = m_followed.transform.position + ( Vector3.forward * UnityEngine.Random.Range(-1,1) + Vector3.right * UnityEngine.Random.Range(-1, 1)).normalized * MinDistance;
				m_randomMoved = true;
			}
			if(m_randomMoveTimer > 7f && !m_enterBattle && m_follower is PlayerActor)
			{
				((PlayerActor)m_follower).EnterBattle();
				m_enterBattle = true;
			}
			if(m_randomMoveTimer > 9f)
			{
				m_follower.FaceForward(Vector3.forward * UnityEngine.Random.Range(-1,1) + Vector3.right * UnityEngine.Random.Range(-1, 1));
				m_randomMoveTimer = 0f;
				m_randomMoved = false;
				m_enterBattle = false;
			}			
		}
		else
			m_randomMoveTimer = 0f;
	}
}
