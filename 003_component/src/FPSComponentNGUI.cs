/*
 * Every UpdateInterval seconds, a coroutine writes the frame rate and scene name into the sibling
 * UILabel. The rate is the change in Time.frameCount divided by the change in Time.time since the
 * previous pass. The component removes itself when there is no label, and removes its whole object
 * when the application's DisplayFPS is off.
 */
using UnityEngine;
using System.Collections;

public class FPSComponentNGUI : OmniverseEntity
{
	public float UpdateInterval = 0.5f;
	
	private UILabel m_label;
	private int m_lastFrameCount = -1;
	private string m_levelName;
	private float m_lastTime;

	private void Awake()
	{
		m_label = GetComponent<UILabel>();
		if(!m_label)
			Destroy(this);
		m_levelName = Application.loadedLevelName;
	}
	
	private void Start()
	{
		if(!application.DisplayFPS)
			Destroy(gameObject);
		StartCoroutine(UpdateLabel());
	}
	
	private void OnLevelWasLoaded(int level)
	{
		// Refreshes the cached scene name when a new level loads while this object still exists.
		m_levelName = Application.loadedLevelName;
	}
	
	private IEnumerator UpdateLabel()
	{
		while(true)
		{
			// The first pass only records a baseline, so the label stays unchanged until one
			// interval has passed. Later, for example, 30 frames over 0.5 s shows 60.
			if(m_lastFrameCount < 0)
			{
				m_lastFrameCount = Time.frameCount;
				m_lastTime = Time.time;
			}
			else
			{
				int frameCount = Time.frameCount;
				float time = Time.time;
				
				float fps = (frameCount - m_lastFrameCount) / (time - m_lastTime);
			
				m_lastFrameCount = frameCount;
				m_lastTime = time;
				m_label.text = "FPS: " + fps + "\n[" + m_levelName + "]";
			}
			yield return new WaitForSeconds(UpdateInterval);
		}
	}
}
