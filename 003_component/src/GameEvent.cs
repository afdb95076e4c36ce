using System;

/// <summary>
/// A game event as the achievement controller records it: what happened, when, and to which
/// character.
/// </summary>
public class GameEvent
{
	public GameEventType Type;
	public DateTime Time;
	public CharacterType Character;
}
