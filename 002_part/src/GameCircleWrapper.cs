/*
 * A single Unity component that reaches the AGSClient service through a shared instance, logs
 * service readiness, and translates the game's leaderboard and achievement names into other
 * identifiers with switch statements. Callers should go through Instance rather than add the
 * component themselves. Names that no case matches keep the value passed in.
 */
using UnityEngine;

public class GameCircleWrapper : MonoBehaviour
{
	private string clientID = "YOUR_GAMECIRCLE_CLIENT_ID";
	
	private static GameCircleWrapper m_Instance;
	
	/// <summary>
	/// Asks AGSClient on every read; the result is not cached.
	/// </summary>
	private bool isServiceReady
	{
		get
		{
			return AGSClient.IsServiceReady();
		}
	}
	
	/// <summary>
	/// Searches the scene for an existing GameCircleWrapper first. Only when none is found does it
	/// create a new GameObject marked DontDestroyOnLoad, so the created instance survives scene
	/// loads. Either way the result is stored in m_Instance for later calls.
	/// </summary>
	public static GameCircleWrapper Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(GameCircleWrapper)) as GameCircleWrapper;
				
				if (m_Instance == null)
				{
					var go = new GameObject("_GameCircleWrapper");
					DontDestroyOnLoad(go);
					
					m_Instance = go.AddComponent<GameCircleWrapper>();
				}
			}
			
			return m_Instance;
		}
	}
	
	
	private void serviceNotReadyHandler(string error)
	{
		Debug.Log("[AMAZON GAME CIRCLE] Service is not ready. reason: " + error);
	}
	
	private void serviceReadyHandler()
	{
		Debug.Log("[AMAZON GAME CIRCLE] Service is ready");
	}
	
	
	void Start ()
	{
	}
	
	void OnDestroy()
	{
	}
	
	
	//// 							LEADERBOARDS								////
	
	public void PostScore(string p_leaderboardId, int p_score)
	{
		// Only these five names are rewritten; any other name, such as "Coins", stays as given.
		switch(p_leaderboardId)
		{
			case "Distance":
				p_leaderboardId = "WOPDistance";
				break;
				
			case "Money":
				p_leaderboardId = "WOPMoney";
				break;
				
			case "Time":
				p_leaderboardId = "WOPTime";
				break;
				
			case "Consumables":
				p_leaderboardId = "WOPHConsumables";
				break;
				
			case "Score":
				p_leaderboardId = "WOPScore";
				break;
		}
	}
	
	public void ShowAllLeaderboard()
	{
	}
	
	/// 							ACHIEVEMENTS								/////
	
	public void ReportAchievement(string p_achievementId, int p_numSteps, float p_percentageCompleted)
	{
		// Names not listed here keep their value and continue past the empty check below.
		switch(p_achievementId)
		{
			case "NarrowEscape":
			p_achievementId = "Escape";
			break;
			
			case "Brainpower":
			p_achievementId = "puzzles";
			break;
			
			case "CrashingTheBoulder":
			p_achievementId = string.Empty;
			break;
			
			case "DoubleDefeat":
			p_achievementId = "Vreedles";
			break;
			
			case "EarlyBird":
			p_achievementId = "Slamworm";
			break;
			
			case "FillErUp":
			p_achievementId = string.Empty;
			break;
			
			case "JackOfAllTrades":
			p_achievementId = string.Empty;
			break;
			
			case "JungleFever":
			p_achievementId = string.Empty;
			break;
			
			case "MrMoneybags":
			p_achievementId = string.Empty;
			break;
			
			case "ReadySettingsGo":
			p_achievementId = string.Empty;
			break;
			
			case "TreasureSeeker":
			p_achievementId = "chests";
			break;
			
			case "TrueHero":
			p_achievementId = "Bosses";
			break;
			
			case "UndergroundMess":
			p_achievementId = string.Empty;
			break;
			
			case "WorshiperOfTheStars":
			p_achievementId = string.Empty;
			break;
			
			case "NotTooCrabby":
			p_achievementId = "End";
			break;
			
			case "OmnitrixRestored":
			p_achievementId = "Aliens";
			break;
			
			case "ProtoPower":
			p_achievementId = "Proto-tools";
			break;
			
			case "PsychedOut":
			p_achievementId = "Psyphon";
			break;
			
			case "HuntsEnd":
			p_achievementId = "Khyber";
			break;
			
			case "AntiVirus":
			p_achievementId = "Malware";
			break;
		}
		
		// Several cases map to string.Empty, so those achievements end here, as does a null or
		// empty input, which matches no case.
		if(string.IsNullOrEmpty(p_achievementId))
		{
			return;
		}
	}
	
	public void ShowAchievements()
	{
	}
}
