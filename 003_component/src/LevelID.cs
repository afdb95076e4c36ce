/// <summary>
/// Every level. The profile keeps level scores by these numbers, and
/// OmniverseApplication.ToLevelID adds a fixed offset per world to them, so the order is fixed:
/// Forest 0 to 6, Undertown 7 to 13, the tutorial ship 14, Ship4_1 15, Fire 16 to 22, Diamond 23
/// to 29, the final ship 30 to 32.
/// </summary>
public enum LevelID
{
	Forest2_1,
	Forest2_2,
	Forest2_3,
	Forest2_4,
	Forest2_5,
	Forest2_6,
	Forest2_7,
	Undertown3_1,
	Undertown3_2,
	Undertown3_3,
	Undertown3_4,
	Undertown3_5,
	Undertown3_6,
	Undertown3_7,
	Ship1_1,
	Ship4_1,
	Fire4_1,
	Fire4_2,
	Fire4_3,
	Fire4_4,
	Fire4_5,
	Fire4_6,
	Fire4_7,
	Diamond5_1,
	Diamond5_2,
	Diamond5_3,
	Diamond5_4,
	Diamond5_5,
	Diamond5_6,
	Diamond5_7,
	Ship6_1,
	Ship6_2,
	Ship6_3
}
