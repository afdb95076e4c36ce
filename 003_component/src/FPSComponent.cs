/*
 * Measures frame rate over half-second windows and draws it as IMGUI labels near the top right,
 * along with the seconds since Awake and the scene name. Awake also sets the target frame rate to
 * 60.
 */
using UnityEngine;

public class FPSComponent : MonoBehaviour
{
	private float m_fpsElapsed;
	private float m_fps;
	private float m_fpsFrame;
	private GUIStyle m_fpsStyle;
	private float m_timer;
	
	private void Awake()
	{
		m_fpsElapsed = 0.0f;
		m_fpsFrame = 0.0f;
		m_fps = 0.0f;

		m_fpsStyle = new GUIStyle(GUIStyle.none);
		m_fpsStyle.fontSize = 18;
		m_fpsStyle.normal.textColor = Color.white;
		m_fpsStyle.alignment = TextAnchor.UpperLeft;
		m_fpsStyle.fontStyle = FontStyle.Bold;
		
		m_timer = Time.realtimeSinceStartup;
		Application.targetFrameRate = 60;
		// OnGUI uses only GUI.Label calls with fixed rectangles, so the layout pass is not needed.
		useGUILayout = false;
	}
	
	private void Update()
	{
		m_fpsElapsed += Time.deltaTime;
		++m_fpsFrame;

		// Example: 31 frames in 0.52 s gives about 59.6 fps. Subtracting 0.5 instead of zeroing
		// carries the extra 0.02 s into the next window.
		if(m_fpsElapsed > 0.5f)
		{
			m_fps = m_fpsFrame / m_fpsElapsed;
			m_fpsElapsed -= 0.5f;
			m_fpsFrame = 0;
		}
	}
	
	private void OnGUI()
	{
		Rect labelRect = new Rect(Screen.width - 150, 5, 200, 40);
		GUI.Label(labelRect, Mathf.Floor(m_fps) +" fps", m_fpsStyle);
		labelRect.y += 26;
		// The seconds label is drawn only during repaint events; other event passes skip it.
		if(Event.current.type == EventType.Repaint) {
			var time = (int)(Time.realtimeSinceStartup - m_timer);
			GUI.Label(labelRect, time + " seconds", m_fpsStyle);
		}
		labelRect.y += 26;
		GUI.Label(labelRect, "["+ Application.loadedLevelName +"]", m_fpsStyle);
	}
}
