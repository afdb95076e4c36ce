/// <summary>
/// Khyber, the hunter: a character of the level with no ways of his own.
/// </summary>
public class KhyberActor : CharacterActor
{
}
