using UnityEngine;

/// <summary>
/// Utils' GameObject helpers as extension methods.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// The first T in the object or its children, inactive ones included; throws when there is
	/// none.
	/// </summary>
	public static T GetComponentInChildrenIncludeDisabled<T>(this GameObject p_object) where T : Component
	{
		return Utils.GetComponentInChildrenIncludeDisabled<T>(p_object);
	}
}
