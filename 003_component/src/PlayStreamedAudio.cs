/*
 * Each time the object is enabled, loads a named WAV file from the streaming assets folder through
 * WWW, plays it once on a temporary object, then deactivates its own object so a later enable
 * plays it again.
 */
using System;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class PlayStreamedAudio : MonoBehaviour
{
	public string AudioName;
	
    public void Play()
	{
        StopAllCoroutines();
        StartCoroutine(LoadAndPlayAudioClipCR());
	}
    // StreamingAssets for Android must be handled via WWW;
    private IEnumerator LoadAndPlayAudioClipCR() 
	{
        string fullPath = System.IO.Path.Combine(Application.streamingAssetsPath, AudioName);
        if (!fullPath.Contains("://"))
        {
            fullPath = "file://" + fullPath;
        }
        Debug.Log("full path is:" + fullPath);
        
        WWW request = new WWW(fullPath);
        yield return request;
        Debug.Log(request.error);
        
        AudioClip audioTrack = request.GetAudioClip(false, true, AudioType.WAV);
        GameObject proxy = new GameObject("_proxy");
        
        AudioSource audioSource = proxy.AddComponent<AudioSource>();
        audioSource.PlayOneShot(audioTrack);
        // The proxy is removed after the clip's length in seconds, once the one-shot has played.
        Destroy(proxy, audioTrack.length);
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Play();
    }

}
