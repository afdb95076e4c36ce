/*
 * Plays a stored interleaved sample array through the audio filter callback, padding with silence
 * after the end; Update then rewinds and deactivates the object.
 */
using UnityEngine;

public class RawAudio : MonoBehaviour
{
	[SerializeField]
	public float[] Audio;
	[SerializeField]
	public int Channels;
	
	// Current read head
	int m_currentPos = 0;

	void OnEnable()
	{
		m_currentPos = 0;
	}
	
	void OnAudioFilterRead(float[] p_data, int p_channels) 
	{
		// Copy data into output
		for (int i = 0; i < p_data.Length; )
		{
			if (m_currentPos < Audio.Length)
			{
				for (int j = 0; j < p_channels; ++j)
				{
					p_data[i++] = Audio[m_currentPos];
				}
				// One stored sample fills every output channel, then a whole stored frame of
				// Channels samples is skipped.
				m_currentPos += Channels;
			}
			else
			{
				for (int j = 0; j < p_channels; ++j)
				{
					p_data[i++] = 0.0f;
				}
			}
		}
	}
	
	void Update()
	{
		if (m_currentPos >= Audio.Length)
		{
			m_currentPos = 0;
			gameObject.SetActive(false);
		}
	}
}
