using System;

/// <summary>
/// How many of a consumable (a ConsumableID) the player holds.
/// </summary>
[Serializable]
public class ConsumablesContent : ProfileContent
{
}
