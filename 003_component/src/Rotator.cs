/*
 * Spins the object about Axis at Speed degrees per second, on top of its starting local rotation.
 * Activity drives the updates while the component is enabled.
 */
using UnityEngine;
using jaldatec.system;

public class Rotator : MonoBehaviour, IUpdateable {

	public Vector3 Axis = Vector3.up;
	public float Speed = 360.0f;
	
	public bool TimeScaleProportional = false;

	private float m_angle = 0.0f;
	private Quaternion m_rotation;
	
	void Start() {
		Axis = Axis.normalized;
		m_rotation = transform.localRotation;
	}

	void OnEnable() {
		Activity.Add(this);
	}
	
	void OnDisable() {
		Activity.Remove(this);
	}
	
	void OnDestroy() {
		Activity.Remove(this);
	}

	public void OnUpdate() {
		// Dividing by timeScale cancels time scaling, so the rotation keeps real-time speed; a
		// timescale of zero falls back to scaled time.
		if(TimeScaleProportional && Time.timeScale != 0.0f)
			m_angle += Speed * Time.deltaTime * 1.0f / Time.timeScale;
		else
			m_angle += Speed * Time.deltaTime;
		
		transform.localRotation = m_rotation * Quaternion.AngleAxis(m_angle, Axis);
	}
}
