// Stand-in for NGUI's UIGrid, written for this port: lays out its active children in a grid of
// cells, row by row (horizontal) or column by column (vertical), with at most maxPerLine to a line
// (no limit at 0), growing right and down from its origin; sorted by name when sorted is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;

	public void Reposition()
	{
		List<Transform> __children = new List<Transform>();
		foreach (Transform __child in transform)
		{
			if (__child.gameObject.activeSelf) __children.Add(__child);
		}
		if (sorted) __children.Sort((p_a, p_b) => string.CompareOrdinal(p_a.name, p_b.name));
		int __along = 0, __across = 0;
		foreach (Transform __child in __children)
		{
			float __depth = __child.localPosition.z;
			__child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * __along, -cellHeight * __across, __depth)
				: new Vector3(cellWidth * __across, -cellHeight * __along, __depth);
			if (++__along >= maxPerLine && maxPerLine > 0)
			{
				__along = 0;
				__across++;
			}
		}
	}
}
