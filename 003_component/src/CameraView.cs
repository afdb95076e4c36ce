using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The moves of the orbit camera that the game asks for: a glide to a point of interest, a shake,
/// and the banner that names the room being entered. A glide takes the camera from the follow and
/// framing behaviours; they get it back when it ends, or, for a held glide, at
/// RestoreCameraBehaviour.
/// </summary>
public class CameraView : OmniverseEntity
{
	/// <summary>
	/// The banner shown on entering a room of a mode.
	/// </summary>
	[Serializable]
	public class RoomBanner
	{
		public GameModes Mode;
		public GameObject Banner;
	}

	#region Variables
	public List<RoomBanner> Banners = new List<RoomBanner>();

	/// <summary>
	/// How far from its place a shake throws the camera.
	/// </summary>
	private const float k_shakeAmount = 0.3f;

	private OrbitCamera m_orbit;
	private FollowPlayerBehaviour m_follow;
	private FramePlayersBehaviour m_frame;

	private Vector3 m_fromPosition;
	private Vector3 m_toPosition;
	private float m_fromDistance;
	private float m_toDistance;
	private float m_speed;
	private float m_progress = 1f;
	private bool m_hold;

	private bool m_suspended;
	private bool m_followWasEnabled;
	private bool m_frameWasEnabled;

	private float m_shakeTime;
	#endregion

	#region Properties
	public bool IsMovementFinished
	{
		get { return m_progress >= 1f; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Glides to the focus point, at its distance and speed.
	/// </summary>
	public void MoveCamera(CameraFocus p_focus, bool p_hold)
	{
		MoveCamera(p_focus.transform.position, p_focus.CameraDistance, p_focus.CameraSpeed, p_hold);
	}

	/// <summary>
	/// Glides to p_position in one second, keeping the distance.
	/// </summary>
	public void MoveCamera(Vector3 p_position, bool p_hold)
	{
		MoveCamera(p_position, m_orbit.Distance, 1f, p_hold);
	}

	/// <summary>
	/// Glides the camera's pivot to p_position and its distance to p_distance in 1 / p_speed
	/// seconds. With p_hold the camera stays there until RestoreCameraBehaviour.
	/// </summary>
	public void MoveCamera(Vector3 p_position, float p_distance, float p_speed, bool p_hold)
	{
		if (!m_suspended)
		{
			m_suspended = true;
			m_followWasEnabled = m_follow != null && m_follow.enabled;
			m_frameWasEnabled = m_frame != null && m_frame.enabled;
			if (m_follow != null) m_follow.enabled = false;
			if (m_frame != null) m_frame.enabled = false;
		}

		m_fromPosition = m_orbit.Position;
		m_toPosition = p_position;
		m_fromDistance = m_orbit.Distance;
		m_toDistance = p_distance;
		m_speed = p_speed;
		m_progress = 0f;
		m_hold = p_hold;
	}

	/// <summary>
	/// Gives the camera back to the behaviours that had it before the glide.
	/// </summary>
	public void RestoreCameraBehaviour()
	{
		if (!m_suspended) return;

		m_suspended = false;
		if (m_follow != null) m_follow.enabled = m_followWasEnabled;
		if (m_frame != null) m_frame.enabled = m_frameWasEnabled;
	}

	/// <summary>
	/// Shakes the camera for p_time seconds.
	/// </summary>
	public void ShakeCamera(float p_time)
	{
		m_shakeTime = Mathf.Max(m_shakeTime, p_time);
	}

	/// <summary>
	/// Shows the banner of the mode and hides the others.
	/// </summary>
	public void ActivateRoomBanner(GameModes p_mode)
	{
		foreach (RoomBanner banner in Banners)
		{
			if (banner.Banner != null) banner.Banner.SetActive(banner.Mode == p_mode);
		}
	}

	public void ResetAllBanners()
	{
		foreach (RoomBanner banner in Banners)
		{
			if (banner.Banner != null) banner.Banner.SetActive(false);
		}
	}
	#endregion

	#region Behaviour Methods
	private void Awake()
	{
		m_orbit = GetComponent<OrbitCamera>();
		m_follow = GetComponent<FollowPlayerBehaviour>();
		m_frame = GetComponent<FramePlayersBehaviour>();
	}

	private void LateUpdate()
	{
		if (m_progress < 1f)
		{
			m_progress = Mathf.Min(1f, m_progress + m_speed * Time.deltaTime);
			// Eases in and out.
			float t = m_progress * m_progress * (3f - 2f * m_progress);
			m_orbit.Position = Vector3.Lerp(m_fromPosition, m_toPosition, t);
			m_orbit.Distance = Mathf.Lerp(m_fromDistance, m_toDistance, t);

			if (m_progress >= 1f && !m_hold)
			{
				RestoreCameraBehaviour();
			}
		}

		if (m_shakeTime > 0f && m_orbit.Main != null)
		{
			m_shakeTime -= Time.deltaTime;
			Transform shaken = m_orbit.Main.transform;
			Vector2 offset = m_shakeTime > 0f ? UnityEngine.Random.insideUnitCircle * k_shakeAmount : Vector2.zero;
			shaken.localPosition = new Vector3(offset.x, offset.y, shaken.localPosition.z);
		}
	}
	#endregion
}
