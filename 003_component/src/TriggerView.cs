/*
 * Holds the current wave, the current room and a countdown timer. SetTimer loads the time, and
 * StartTimer and StopTimer decide whether it counts down. Update writes the remaining time to the
 * HUD as mm:ss and drives a warning beep. At 16 seconds or less the beep repeats through Invoke,
 * and its period shortens as time runs out.
 */
using UnityEngine;

public class TriggerView : OmniverseEntity
{
	public WaveAction CurrentWave;
	public RoomEntity CurrentRoom = null;
	public float CurrentTime;
	public float Timer;

	bool m_timerRunning;	

	public AudioClip TimerBipSound;

	public bool IsTimerFinished
	{
		get
		{
			// This holds only for a timer that was set above zero and has counted down, so it
			// stays false when no timer was set.
			return Timer > 0 && CurrentTime <= 0;
		}
	}

	bool m_bipEnabled = false;
	float m_bipPeriod = 1.0f;
    void DoBipping()
    {
        if (m_bipEnabled)
        {
            if (TimerBipSound)
            {
                application.Game.Environment.Effect.PlaySound(TimerBipSound, 1.0f);

            }

			// Reschedules itself with the current period, which Update may have shortened. The
			// chain ends when m_bipEnabled is cleared or CancelInvoke runs.
			Invoke ("DoBipping", m_bipPeriod);
        }
    }
	
	void Awake()
	{
		if (!TimerBipSound)
		{
			TimerBipSound = Resources.Load ("fx_clock", typeof(AudioClip)) as AudioClip;
		}
	}

	public void SetTimer(float p_timer)
	{
		CurrentTime = Timer = p_timer;
                m_bipEnabled = false;
	}

	public void SetRoomTimer()
	{
		SetTimer(CurrentRoom.GetComponentInChildren<GameModeTrigger>().Timer);
	}

	public void ShowTimer()
	{
		if (Timer > 0)
		{
			application.UI.Hud.TimeDisplay.Show();
		}
	}

	public void StartTimer()
	{
		m_timerRunning = true;
	}

	public void StopTimer()
	{
		m_timerRunning = false;
	}

	public void HideTimer()
	{
		application.UI.Hud.TimeDisplay.Hide();
	}

	public void DisableCurrentWaveEnemies()
	{
		if (CurrentWave == null)
		{
			return;
		}

		foreach (CharacterActor enemy in CurrentWave.Enemies)
		{	
			if (enemy != null)
			{
				enemy.enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(CurrentTime > 0)
		{
			// For example, 75.4 seconds gives 1 minute and 15 seconds, shown as 01:15.
			int total_minuts = (int)(CurrentTime/60);
			int total_seconds = (int)(CurrentTime % 60);

			string minuts = total_minuts< 10? "0"+total_minuts: total_minuts+"";
			string seconds = total_seconds < 10? "0"+total_seconds: total_seconds+"";

            application.UI.Hud.TimeDisplay.Timer = minuts + ":" + seconds;

			// Time is shown before it is reduced, so once CurrentTime drops to zero the HUD keeps
			// the last value written.
			if (m_timerRunning)
			{
				CurrentTime -= Time.deltaTime;

                if (CurrentTime > 16)
                {
					//clear the bipping
                    m_bipEnabled = false;
                    CancelInvoke("DoBipping");
                }
				else
                {
                    if (!m_bipEnabled)
                    {
                        m_bipEnabled = true;
						DoBipping();
                    }

                    if (CurrentTime > 11)
                    {
                        m_bipPeriod = 1f;
                    }
                    else if (CurrentTime > 6)
                    {
                        m_bipPeriod = 0.5f;
                    }
                    else if (CurrentTime > 4)
                    {
                        m_bipPeriod = 0.25f;
                    }
                    else
                    {
                        m_bipPeriod = 0.125f;
                    }
                }
			}
			else
			{
                m_bipEnabled = false;
                CancelInvoke("DoBipping");
			}
		}
		else
		{
            m_bipEnabled = false;
            CancelInvoke("DoBipping");
		}
	}
}
