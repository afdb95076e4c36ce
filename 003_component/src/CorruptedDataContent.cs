using System;

/// <summary>
/// How much corrupted data of a family (a CorruptedDataType) the player holds.
/// </summary>
[Serializable]
public class CorruptedDataContent : ProfileContent
{
}
