using System;

/// <summary>
/// A slot of a hero's special attacks.
/// </summary>
[Serializable]
public class AttackSlot : Slot
{
	public CharacterType Owner;
	public AttackType Type;
}
