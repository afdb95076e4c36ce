/*
 * Marks its GameObject in Awake so that the object survives later scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {


	void Awake () {
        Object.DontDestroyOnLoad(gameObject);	
	}
}
