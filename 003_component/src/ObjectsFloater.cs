/*
 * Bobs each listed transform up and down on a sine wave of amplitude Range around the height it
 * had at Start. Start also shifts each one by a random amount and uses the shifted height as that
 * transform's phase.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectsFloater : MonoBehaviour
{
	public List<Transform> TransformList;
	public float Range;
	public float Speed;
	
	private List<float> m_startingYList;
	private List<float> m_startingTimeList;
	
	// Use this for initialization
	void Start ()
	{
		m_startingYList = new List<float>();
		m_startingTimeList = new List<float>();
		foreach(Transform tr in TransformList)
		{
			m_startingYList.Add(tr.position.y);
			// With Range 0.5 the shift falls between -50 and 50. The shift lasts only until the
			// first Update.
			float newY = (Random.Range(0,Range*2)-Range) * 100;
			tr.position = new Vector3(tr.position.x, tr.position.y + newY, tr.position.z);
			m_startingTimeList.Add(tr.position.y);
		}
	}
	
	void Update()
	{
		int transformIndex = 0;
		float ySource = 0;
		float yOffset = 0;
		foreach(Transform tr in TransformList)
		{
			// Both lists are aligned to TransformList by index, and a transform listed twice
			// always uses its first slot.
			transformIndex = TransformList.IndexOf(tr);
			ySource = m_startingYList[transformIndex];
			yOffset = m_startingTimeList[transformIndex];
			tr.position = new Vector3(tr.position.x, ySource + Mathf.Sin(Time.time * Speed + yOffset) * Range, tr.position.z);
		}
	}
}
