using UnityEngine;

public class RandomTimeTrigger : DefaultTrigger 
{
	public float MinTime;
	public float MaxTime;

	float m_timer;

	// Use this for initialization
	void Start () 
	{
		SetTimer();
	}

	void SetTimer()
	{
		// If MaxTime is zero or less, the timer never goes positive and the trigger never fires.
		m_timer = Random.Range(MinTime, MaxTime);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_timer > 0)
		{
			m_timer -= Time.deltaTime;
			if (m_timer <= 0)
			{
				Activate();
                SetTimer();
			}
		}
	}
}
