/*
 * Counts collectables, chests, puzzles, kills and explored rooms by listening to game events. It
 * also maps a level's stored profile score to stars using the per-level thresholds in StarScores.
 * The counters start at their inspector values and only increase. Start subscribes to the
 * achievement controller's events.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class ScoreController : BaseController
{
    #region Delegates

    #endregion

    #region Variables

    [SerializeField] public List<LevelScore> StarScores;
    public int CreditsCollected;
    public int GemsCollected;

    public int CorruptedDataCollected;

    public int ChestsOpened;

    public int PuzzlesSolved;

    public int EnemiesKilled;

    public int RoomsExplored;

    public int ScorePerCredit = 1;

    public int MonsterScoreMultiplier = 1;

    public int PuzzleScoreMultiplier = 1;

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns 0 to 3. A score equal to a threshold reaches it, as on the end game screen; e.g.
    /// with TwoStarsScore 100 and ThreeStarsScore 200, 199 gives 2 and 200 gives 3.
    /// </summary>
    public int GetStars(LevelID p_level)
    {
        // Only the first entry for the level counts; a level with no entry, or with a score of 0
        // or below, gets no stars.
        foreach (var level in StarScores) {
            if (level.Level != p_level) {
                continue;
            }

            var score = application.Controller.Profile.Data.GetLevelScore(p_level);

            if (score >= level.ThreeStarsScore) {
                return 3;
            }

            if (score >= level.TwoStarsScore) {
                return 2;
            }

            // A positive score below TwoStarsScore earns one star.
            if (score > 0){
                 return 1;
            }

            break;
        }
        return 0;
    }

    public LevelScore GetLevelScores(LevelID p_level)
    {
        foreach (var starScore in StarScores) {
            if (starScore.Level == p_level) {
                return starScore;
            }
        }

        // Returns null when StarScores has no entry for the level.
        return null;
    }

    #endregion

    #region Private Methods

    private void Start()
    {
        application.Controller.Achievement.OnGameEvent += OnEvent;
    }

    private void OnEvent(GameEvent p_event)
    {
        switch (p_event.Type) {
            case GameEventType.CollectCredit:
                CreditsCollected++;
                break;

            case GameEventType.CollectGem:
                GemsCollected++;
                break;
        
            case GameEventType.CollectCorruptedData:
                CorruptedDataCollected++;
                break;

            case GameEventType.OpenChest:
                ChestsOpened++;
                break;
            
            case GameEventType.BeatPuzzle:
                PuzzlesSolved++;
                break;

            // Each of the three kill types adds one enemy.
            case GameEventType.KillMinion:
            case GameEventType.KillBoss:
            case GameEventType.KillChampion:
                EnemiesKilled++;
                break;
     
            case GameEventType.ExploreRoom:
                RoomsExplored++;
                break;
        }
    }

    #endregion

    #region Nested type: LevelScore

    [System.Serializable]
    public class LevelScore
    {
        public LevelID Level;
        public int TwoStarsScore;
        public int ThreeStarsScore;
    }

    #endregion
}
