using UnityEngine;

/// <summary>
/// Dummy whose OnUpdate is called by UpdateBench instead of Unity; it does no raycast.
/// </summary>
public class UpdateDummy : MonoBehaviour {
    public float time = 0;
	// Use this for initialization
    void Start()
    {
        time = Random.value * 20f;
    }
	// Update is called once per frame
    public void OnUpdate()
    {
        time += Time.deltaTime;
        transform.position = Vector3.one+Random.insideUnitSphere*5f;
        if (time > Random.Range(5f, 10f))
        {
            time = 0;
            transform.rotation *= Quaternion.AngleAxis(Random.value*50,Random.insideUnitSphere);
        }

	}
}
