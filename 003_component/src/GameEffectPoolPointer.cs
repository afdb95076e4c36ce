using UnityEngine;

/// <summary>
/// Marks an instance that the GameEffectPool made, and points back to its prefab.
/// </summary>
public class GameEffectPoolPointer : MonoBehaviour
{
	public Object Prefab;
}
