/*
 * In Awake, requests SampleRateToSet as the audio output rate and logs it next to the old rate and
 * the rate read back afterwards, which shows whether the request took effect.
 */
using UnityEngine;

public class SetOutputSampleRate : MonoBehaviour
{
    public int SampleRateToSet = 48000;
    
    void Awake()
    {
        int oldSampleRate = AudioSettings.outputSampleRate;
        AudioSettings.outputSampleRate = SampleRateToSet;
        int newSampleRate = AudioSettings.outputSampleRate;
        Debug.Log(string.Format("[SetOutputSampleRate] Trying to set audio output rate to {0}. Old rate was {1}, new rate is {2}", SampleRateToSet, oldSampleRate, newSampleRate));
    }
}
