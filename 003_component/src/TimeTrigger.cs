/*
 * Calls Activate each time Duration seconds pass, up to Repeat times. Reset restarts the count and
 * sets enabled from AutoEnable.
 */
using UnityEngine;

public class TimeTrigger : DefaultTrigger 
{
	public bool AutoEnable = true;
	public float Duration;
	public float Elapsed;
	public int Repeat = 1;

	int m_repeatIndex;

	public void Reset()
	{
		enabled = AutoEnable;
		m_repeatIndex = 0;
		Elapsed = 0;
	}

	void Start()
	{
		Elapsed = 0;
		m_repeatIndex = 0;
	}

	// Update is called once per frame
	void Update () 
	{			
		if (m_repeatIndex >= Repeat)
		{
			return;
		}

		Elapsed += Time.deltaTime;
		if (Elapsed >= Duration)
		{
			// Subtracting keeps the overshoot, so 1.05 elapsed with a Duration of 1 starts the
			// next period at 0.05.
			Elapsed -= Duration;
			m_repeatIndex++;			
			Activate();						
		}
	}
}
