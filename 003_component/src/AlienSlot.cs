using System;

/// <summary>
/// A slot of the alien forms Ben can morph into.
/// </summary>
[Serializable]
public class AlienSlot : Slot
{
	public CharacterType Alien;
}
