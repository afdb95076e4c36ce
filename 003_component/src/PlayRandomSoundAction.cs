/*
 * Plays a random clip from SoundList through the base sound action, skipping clips among the last
 * CoolDownListSize picks. After a play it ignores further calls for MinInterval seconds, which
 * Update counts down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayRandomSoundAction : PlaySoundAction 
{	
	public List<AudioClip> SoundList;

	public bool PlayOnStart;
	public float MinInterval;

	public float PlayChance = 1.0f;

	public int CoolDownListSize;

	Queue<AudioClip> m_cooldownList = new Queue<AudioClip>();

	void Start()
	{
		// The cap leaves at least one clip pickable, so with 4 clips at most 3 are held back.
		if (CoolDownListSize > SoundList.Count-1)
		{
			CoolDownListSize = SoundList.Count-1;
		}

		if (PlayOnStart)
		{
			OnAction();
		}
	}

	float m_timer;
	
	public override void OnAction ()
	{
		if (!enabled)
		{
			return;
		}

		if (m_timer > 0)
		{
			return;
		}
		
		// Chance is rolled below 1; a value of 0 or less never plays, 1 or more always plays.
		if (PlayChance < 1)
		{
			if (PlayChance <= Random.Range(0f, 1f))
			{
				return;
			}
		}

		// Draws again until the clip is not in the cooldown queue.
		do
		{
			Sound = SoundList[Random.Range(0, SoundList.Count)];
		}while(m_cooldownList.Contains(Sound));

		m_cooldownList.Enqueue(Sound);
        while (m_cooldownList.Count > CoolDownListSize)
        {
            m_cooldownList.Dequeue();
        }

		base.OnAction();
		m_timer = MinInterval;
	}

	void Update()
	{
		if (m_timer > 0)
		{
			m_timer -= Time.deltaTime;
		}
	}
}
