using UnityEngine;

/// <summary>
/// The room camera: the orbit camera's pivot eases to the middle of what it frames, the active
/// objects that carry a FramePlayerTarget (the characters, a chest, a puzzle).
/// </summary>
public class FramePlayersBehaviour : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// How fast the pivot closes on the middle, in parts of the gap a second.
	/// </summary>
	private const float k_damping = 2f;

	private OrbitCamera m_orbit;
	#endregion

	#region Behaviour Methods
	private void Awake()
	{
		m_orbit = GetComponent<OrbitCamera>();
	}

	private void LateUpdate()
	{
		Object[] targets = FindObjectsOfType(typeof(FramePlayerTarget));
		if (targets.Length == 0) return;

		Bounds framed = new Bounds(((FramePlayerTarget)targets[0]).transform.position, Vector3.zero);
		foreach (FramePlayerTarget target in targets)
		{
			framed.Encapsulate(target.transform.position);
		}

		m_orbit.Position = Vector3.Lerp(m_orbit.Position, framed.center, Mathf.Clamp01(k_damping * Time.deltaTime));
	}
	#endregion
}
