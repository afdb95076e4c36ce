using UnityEngine;

/// <summary>
/// Shows where a hero's drag points while the finger is held: the hero's marker (Ben's or Rook's)
/// on the ground under the finger, or the enemy marker on the enemy the drag snaps to. The touch
/// code feeds it every frame of the hold; a frame without a feed hides the markers.
/// </summary>
public class TouchDragGizmo : OmniverseEntity
{
	#region Variables
	public MeshRenderer BenTarget;
	public MeshRenderer RookTarget;
	public MeshRenderer EnemyTarget;

	/// <summary>
	/// The hero in focus.
	/// </summary>
	[System.NonSerialized]
	public PlayerActor Player;

	/// <summary>
	/// The hero whose drag is shown, from its start until the finger is lifted.
	/// </summary>
	[System.NonSerialized]
	public PlayerActor PlayerOnDrag;

	private Vector2 m_holdingPosition;
	private Vector3 m_snapPosition;
	private bool m_holding;
	private bool m_snapped;
	#endregion

	#region Properties
	/// <summary>
	/// The screen point of a finger held over no enemy.
	/// </summary>
	public Vector2 HoldingPosition
	{
		get { return m_holdingPosition; }
		set
		{
			m_holdingPosition = value;
			m_holding = true;
			if (PlayerOnDrag == null) PlayerOnDrag = Player;
		}
	}

	/// <summary>
	/// The position of the enemy the drag snaps to.
	/// </summary>
	public Vector3 SnapPosition
	{
		get { return m_snapPosition; }
		set
		{
			m_snapPosition = value;
			m_snapped = true;
			if (PlayerOnDrag == null) PlayerOnDrag = Player;
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Starts a drag of the hero in focus from p_target.
	/// </summary>
	public void StartArrow(Transform p_target)
	{
		PlayerOnDrag = Player;
		SnapPosition = p_target.position;
	}

	public void SetActive(bool p_active)
	{
		gameObject.SetActive(p_active);
	}

	private static void Show(MeshRenderer p_marker, bool p_show, Vector3 p_position)
	{
		if (p_marker == null) return;

		p_marker.enabled = p_show;
		if (p_show) p_marker.transform.position = p_position;
	}
	#endregion

	#region Behaviour Methods
	private void LateUpdate()
	{
		bool holding = m_holding && PlayerOnDrag != null;
		Vector3 point = holding ? PlayerOnDrag.Get3dPoint(m_holdingPosition) : Vector3.zero;

		Show(BenTarget, holding && PlayerOnDrag is Ben10Actor, point);
		Show(RookTarget, holding && PlayerOnDrag is RookActor, point);
		Show(EnemyTarget, m_snapped, m_snapPosition);

		m_holding = false;
		m_snapped = false;
	}
	#endregion
}
