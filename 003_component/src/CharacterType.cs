/// <summary>
/// Every character of the game: the two heroes, Ben's alien forms, the bosses and the other
/// enemies. None is 0; the others start at 1 because CharacterLibrary keeps the characters in a
/// list in this order, character n at index n - 1.
/// </summary>
public enum CharacterType
{
	None,
	Ben10,
	Rook,
	XLR8,
	FourArms,
	Articguana,
	Diamondhead,
	Gravattack,
	Feedback,
	Cannonbolt,
	EyeGuy,
	Wildvine,
	Spidermonkey,
	Shocksquatch,
	Bloxx,
	Armodrillo,
	Heatblast,
	KickinHawk,
	Rath,
	Slamworm,
	AntQueen,
	Crabdozer,
	Octagon,
	Rhomboid,
	Malware,
	AlternativeMalware,
	Arachnoid,
	Psyphon,
	Mucillator,
	Khyber,
	Psychobos,
	Tower,
	AntE,
	SpiderE,
	AutomatonC,
	MegaWhattC,
	Tuchanka,
	/// <summary>
	/// Another name of Ben10.
	/// </summary>
	Ben = Ben10
}
