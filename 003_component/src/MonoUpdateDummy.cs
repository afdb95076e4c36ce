/*
 * Busywork driven by Unity's own per-component Update: each frame the object jumps to a random
 * point near (1,1,1), and at random intervals it casts a random ray and turns.
 */
using UnityEngine;

public class MonoUpdateDummy : MonoBehaviour {
    public float time = 0;
	// Use this for initialization
    void Start()
    {
        time = Random.value * 20f;
    }
	// Update is called once per frame
    protected void Update()
    {
        time += Time.deltaTime;
        transform.position = Vector3.one+Random.insideUnitSphere*5f;
        if (time > Random.Range(1f, 10f))
        {
            Physics.RaycastAll(new Ray(Random.insideUnitSphere*20f,Random.insideUnitSphere*20f));
            time = 0;
            transform.rotation *= Quaternion.AngleAxis(Random.value*50,Random.insideUnitSphere);
        }

	}
}
