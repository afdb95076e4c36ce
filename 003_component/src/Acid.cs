using UnityEngine;

/// <summary>
/// A pool of acid spat by its Owner: Show brings it up for a while, and a hero standing in it takes
/// the Owner's range damage every second. Hidden, it is disabled and its renderers are off.
/// </summary>
public class Acid : GameZone
{
	#region Variables
	private float m_timeLeft;
	#endregion

	#region Methods
	/// <summary>
	/// Shows the acid for p_duration seconds.
	/// </summary>
	public void Show(float p_duration)
	{
		m_timeLeft = p_duration;
		enabled = true;
	}
	#endregion

	#region Behaviour Methods
	private void OnEnable()
	{
		foreach (Renderer part in GetComponentsInChildren<Renderer>()) part.enabled = true;
	}

	private void OnDisable()
	{
		foreach (Renderer part in GetComponentsInChildren<Renderer>()) part.enabled = false;
	}

	private void Update()
	{
		m_timeLeft -= Time.deltaTime;
		if (m_timeLeft <= 0f)
		{
			enabled = false;
		}
	}
	#endregion
}
