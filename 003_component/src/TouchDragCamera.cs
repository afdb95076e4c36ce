/*
 * While a drag target marker is shown during battle, pulls the camera rig toward it inside the
 * current room's bounds and zooms in over time. When no marker is shown, it re-enables player
 * framing and eases the distance back to the value saved on the first active frame.
 */
using UnityEngine;

public class TouchDragCamera : OmniverseEntity {
    public float ZoomDistance = 13.0f;
    public AnimationCurve DistanceCurve;

    private TouchDragGizmo m_gizmo;

    private OrbitCamera m_camera;
    private FramePlayersBehaviour m_frame;

    private bool m_wasActive;
    private float m_lastDistance;
    private bool m_recoveringDistance;

    private float m_dragTime;

    private void Start() {
        m_gizmo = this.Assert<TouchDragGizmo>();

        m_camera = GetComponent<OrbitCamera>();
        m_frame = GetComponent<FramePlayersBehaviour>();
    }

    private void Update() {
        MeshRenderer r_activeRenderer = null;

        // Later checks overwrite earlier ones, so the enemy marker wins over Rook, and Rook over
        // Ben.
        if (m_gizmo.BenTarget.enabled) {
            r_activeRenderer = m_gizmo.BenTarget;
        }

        if (m_gizmo.RookTarget.enabled) {
            r_activeRenderer = m_gizmo.RookTarget;
        }

        if (m_gizmo.EnemyTarget.enabled) {
            r_activeRenderer = m_gizmo.EnemyTarget;
        }

        if (r_activeRenderer && application.Game.InBattle) {
            // The distance is saved only on the first active frame, so it can be restored when
            // dragging stops.
            if (!m_wasActive) {
                m_wasActive = true;
                m_frame.enabled = false;
                m_lastDistance = m_camera.Distance;
                m_recoveringDistance = false;

                m_dragTime = 0.0f;
            }

            // Each frame the rig moves 0.5% of the remaining gap, so the speed depends on frame
            // rate.
            transform.position = Vector3.Lerp(transform.position, r_activeRenderer.transform.position, 0.005f);

            Bounds l_bounds = application.Game.Trigger.CurrentRoom.collider.bounds;
            // Each axis is clamped separately to the room collider's bounding box.
            transform.position = Vector3.Max(transform.position, l_bounds.min);
            transform.position = Vector3.Min(transform.position, l_bounds.max);

            float p_distance = Vector3.Distance(r_activeRenderer.transform.position, application.Game.Player.Focus.transform.position);

            // The zoom curve advances 2.5 times faster when the target is 0.7 or more away from
            // the player's focus.
            if (p_distance < 0.7f) {
                m_dragTime += Time.deltaTime;
            } else {
                m_dragTime += 2.5f * Time.deltaTime;
            }

            // This only zooms in; if the saved distance is already at or below ZoomDistance, the
            // distance is left alone.
            if (m_lastDistance > ZoomDistance) {
                m_camera.Distance = Mathf.Lerp(m_lastDistance, ZoomDistance, DistanceCurve.Evaluate(m_dragTime));
            }
        } else {
            if (m_wasActive) {
                m_wasActive = false;
                m_frame.enabled = true;
                m_recoveringDistance = true;
            }

            if (m_recoveringDistance && m_frame.enabled) {
                // The distance closes 10% of the gap each frame, for example 10 toward 20 gives
                // 11, then 11.9, and snaps once it is within 0.05.
                m_camera.Distance = Mathf.Lerp(m_camera.Distance, m_lastDistance, 0.1f);
                if (Mathf.Abs(m_camera.Distance - m_lastDistance) < 0.05f) {
                    m_camera.Distance = m_lastDistance;
                    m_recoveringDistance = false;
                }
            }
        }
    }
}
