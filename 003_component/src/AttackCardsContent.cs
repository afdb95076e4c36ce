using System;

/// <summary>
/// How many cards of an attack (an AttackType) a hero holds.
/// </summary>
[Serializable]
public class AttackCardsContent : ProfileContent
{
}
