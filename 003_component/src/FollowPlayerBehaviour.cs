using UnityEngine;

/// <summary>
/// The exploration camera: the orbit camera's pivot trails the hero it follows, and its distance
/// eases to StartDistance.
/// </summary>
public class FollowPlayerBehaviour : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// The distance the camera keeps from the hero.
	/// </summary>
	public float StartDistance = 17f;

	/// <summary>
	/// How fast the distance eases to StartDistance, in parts of the gap a second.
	/// </summary>
	public float DistanceDamping = 2f;

	/// <summary>
	/// How fast the pivot closes on the hero, in parts of the gap a second.
	/// </summary>
	private const float k_positionDamping = 5f;

	private OrbitCamera m_orbit;
	private CharacterActor m_target;
	#endregion

	#region Methods
	public void Follow(CharacterActor p_target)
	{
		m_target = p_target;
	}
	#endregion

	#region Behaviour Methods
	private void Awake()
	{
		m_orbit = GetComponent<OrbitCamera>();
	}

	private void LateUpdate()
	{
		m_orbit.Distance = Mathf.Lerp(m_orbit.Distance, StartDistance, Mathf.Clamp01(DistanceDamping * Time.deltaTime));

		if (m_target != null)
		{
			m_orbit.Position = Vector3.Lerp(m_orbit.Position, m_target.transform.position, Mathf.Clamp01(k_positionDamping * Time.deltaTime));
		}
	}
	#endregion
}
