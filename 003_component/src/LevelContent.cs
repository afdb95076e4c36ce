using System;

/// <summary>
/// A number kept per level (a LevelID): its score, or the times it was completed.
/// </summary>
[Serializable]
public class LevelContent : ProfileContent
{
}
