/*
 * Fills a results-screen label with one counter from the player's score record, chosen by
 * StatType, and refreshes it each time the object is enabled.
 */
using UnityEngine;

public class EndGameStat : OmniverseEntity
{
	public Stats StatType;
	public enum Stats {EnemiesDefeated, ChestsOpened, PuzzlesSolved, CreditsCollected, RPCollected, CorruptedDataCollected, RoomsExplored};

	private UILabel m_title { get { return transform.FindChild("title").GetComponent<UILabel>(); } }
	private UILabel m_score { get { return transform.FindChild("score").GetComponent<UILabel>(); } }

	// '""#__< ENABLE >__#""'
	private void OnEnable ()
	{
		// Reading in OnEnable means each reactivation of the row picks up the current score
		// values.
		int l_value = 0;
		ScoreController l_profile = application.Controller.Profile.Score;

		switch (StatType)
		{
		case Stats.EnemiesDefeated:
			l_value = l_profile.EnemiesKilled;
			break;
		case Stats.ChestsOpened:
			l_value = l_profile.ChestsOpened;
			break;
		case Stats.PuzzlesSolved:
			l_value = l_profile.PuzzlesSolved;
			break;
		case Stats.CreditsCollected:
			l_value = l_profile.CreditsCollected;
			break;
		// RPCollected is backed by the profile's GemsCollected counter.
		case Stats.RPCollected:
			l_value = l_profile.GemsCollected;
			break;
		case Stats.CorruptedDataCollected:
			l_value = l_profile.CorruptedDataCollected;
			break;
		case Stats.RoomsExplored:
			l_value = l_profile.RoomsExplored;
			break;
		}
		m_score.text = l_value.ToString();
	}
}
