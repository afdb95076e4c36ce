using System;

/// <summary>
/// A slot of the consumables the heroes take into a level.
/// </summary>
[Serializable]
public class ConsumableSlot : Slot
{
	public ConsumableCardType Type;
	public ConsumableID ID;
}
