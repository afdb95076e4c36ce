using UnityEngine;

/// <summary>
/// Has no behaviour of its own beyond OmniverseEntity.
/// </summary>
public class ItemView : OmniverseEntity
{
	
}
