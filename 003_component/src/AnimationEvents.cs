using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The objects that a character's animation switches on during its moves (trails, hit shapes,
/// effects); DeactivateAll switches them off when a move is cut short.
/// </summary>
public class AnimationEvents : MonoBehaviour
{
	#region Variables
	public List<GameObject> Objects = new List<GameObject>();
	#endregion

	#region Methods
	public void DeactivateAll()
	{
		foreach (GameObject item in Objects)
		{
			if (item != null) item.SetActive(false);
		}
	}
	#endregion
}
