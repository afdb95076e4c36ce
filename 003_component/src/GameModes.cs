/// <summary>
/// The mode the game is in, as GameView.GameMode holds it: exploring, or the kind of room being
/// played. The other names are what the callers' comments tell them to mean: exploring, as
/// opposed to fighting.
/// </summary>
public enum GameModes
{
	Exploration,
	Battle,
	Challenge,
	Puzzle,
	Treasure,
	Miniboss,
	Boss,
	IntroAvalanche,
	/// <summary>
	/// Taps and drags move the hero.
	/// </summary>
	Peaceful = Exploration,
	/// <summary>
	/// The hero not in focus follows the other one.
	/// </summary>
	World = Exploration,
	/// <summary>
	/// Pending XP goes into the profile; the keyboard's card and item keys are off.
	/// </summary>
	Campaign = Exploration,
	/// <summary>
	/// The pause button opens the pause screen instead of the battle pause.
	/// </summary>
	SinglePlayer = Exploration,
	/// <summary>
	/// No card sounds; the stats panel shows only for a while, as in puzzles and treasure rooms.
	/// </summary>
	Story = Exploration,
	/// <summary>
	/// No card recovered sound.
	/// </summary>
	Comic = Exploration,
	/// <summary>
	/// "Are we on story?": no health bars are shown.
	/// </summary>
	Ananachronous = Exploration
}
