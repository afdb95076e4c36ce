/// <summary>
/// A procedural mission, as the profile lists the completed ones. No value is used yet.
/// </summary>
public enum MissionID
{
}
