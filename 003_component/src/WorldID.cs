/// <summary>
/// The worlds of the level selection, in the order of their scene numbers. ShipTutorial, the
/// tutorial level, is 0: it is no world the player lands on, and the level selection's colours are
/// indexed by these numbers.
/// </summary>
public enum WorldID
{
	ShipTutorial,
	Forest,
	Undertown,
	Fire,
	Diamond,
	Ship
}
