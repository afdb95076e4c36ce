/*
 * Orbits a camera rig by yaw and pitch angles and zooms by sliding the child camera back along its
 * local z axis. Zooming also shifts scene fog by the same amount the distance moves from where it
 * began. Start has to run before Distance is set, because it records the fog range and starting
 * distance that the setter offsets against.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour {
    [SerializeField]
    private Vector2 m_angle;

    private float m_startingFog;
    private float m_endingFog;
    private float m_startingDistance;

    private CameraView m_view;

    public Vector2 Angle {
        get { return m_angle; }
        set {
            m_angle = value;
            
            // Pitch around the right axis is applied first, then yaw around world up, so pitch
            // tilts relative to the current heading.
            Quaternion a = Quaternion.AngleAxis(m_angle.y, Vector3.up);
            Quaternion b = Quaternion.AngleAxis(m_angle.x, Vector3.right);

            this.transform.rotation = a * b;
        }
    }

    public Vector3 Position {
        get { return this.transform.position; }
        set { this.transform.position = value; }
    }

    public float Distance {
        get { return -Main.transform.localPosition.z; }
        set {
            // Example: starting distance 10, setting 13 gives an offset of 3, pushing fog start
            // and end 3 units farther out.
            float a = value - m_startingDistance;

            RenderSettings.fogStartDistance = m_startingFog + a;
            RenderSettings.fogEndDistance = m_endingFog + a;

            Main.transform.localPosition = new Vector3(0.0f, 0.0f, -value);
        }
    }

    public float FieldOfView {
        get { return Main.fieldOfView; }
        set { Main.fieldOfView = value; }
    }

    public CameraView View {
        get {
            if (!m_view) { m_view = GetComponent<CameraView>(); }
            return m_view;
        }
    }

    public Camera Main;

    private void Start() {
        m_startingFog = RenderSettings.fogStartDistance;
        m_endingFog = RenderSettings.fogEndDistance;
        m_startingDistance = Distance;

        m_view = GetComponent<CameraView>();
    }
}
