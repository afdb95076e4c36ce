/// <summary>
/// The game events that the achievement controller records and passes to achievements and missions.
/// </summary>
public enum GameEventType
{
	None,
	KillMinion,
	KillChampion,
	KillBoss,
	Morph,
	SwitchHeros,
	UseAttack,
	UseConsumable,
	CollectCredit,
	CollectGem,
	CollectCorruptedData,
	CollectHealth,
	CollectMana,
	OpenChest,
	TargetChest,
	BeatPuzzle,
	ExploreRoom,
	DestroyDestructable,
	SpendCredit,
	Buy,
	UnlockAlien,
	UnlockProtoTool,
	ChangeSettings,
	FinishTutorial,
	FinishLevel
}
