/*
 * On start, logs once, then runs an Activity whose delegate logs its Elapsed time and returns
 * true.
 */
using UnityEngine;
using jaldatec.system;

public class ActivityPrototype : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Debug.Log("Start");
        Activity.Run(delegate(Activity a)
        {
            Debug.Log(a.Elapsed);
            return true;
        });

	}
	
}
