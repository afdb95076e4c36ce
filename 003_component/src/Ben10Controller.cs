/*
 * Holds the scene's controller references. Each property resolves its reference through Assert or
 * AssertChildren on first use and stores the result back into the serialized field. Start makes
 * sure an audio controller exists.
 */
using UnityEngine;

public class Ben10Controller : OmniverseEntity {
	
	[SerializeField] private LoadingController m_loading;
	public LoadingController Loading {
		get { return m_loading = Assert<LoadingController>(m_loading); }
	}
	
	[SerializeField] private MainController m_main;
	public MainController Main {
		get { return m_main = Assert<MainController>(m_main); }
	}
	
	[SerializeField] private LoadLevelController m_loadLevel;
	public LoadLevelController LoadLevel {
		get { return m_loadLevel = Assert<LoadLevelController>(m_loadLevel); }
	}
	
	/// <summary>
	/// After one Game lookup returns null, this stays false, and every later read returns null
	/// without searching again.
	/// </summary>
	private bool hasGame = true;
	
	[SerializeField] private GameController m_game;
	public GameController Game {
		get { 
			if(!hasGame) { return null; }
			m_game = Assert<GameController>(m_game);
			if(m_game == null) { hasGame = false; }
			return m_game; 
		}
	}
	
	[SerializeField] private LevelSelectController m_levelSelect;
	public LevelSelectController LevelSelect {
		get { 
			// Returns null unless the current level name contains "level", in any letter case.
			if(application.CurrentLevelName.ToLower().Contains("level") == false) { return null; }
			return m_levelSelect = Assert<LevelSelectController>(m_levelSelect); 
		}
	}
	
	[SerializeField] private OmniverseProfileController m_profile;
	public OmniverseProfileController Profile {
		get { return m_profile = Assert<OmniverseProfileController>(m_profile); }
	}
	
	[SerializeField] private AchievementController m_achievement;
	public AchievementController Achievement {
		get { return m_achievement = AssertChildren<AchievementController>(m_achievement, true, "achievement"); }
	}
	
	[SerializeField] private AudioController m_audio;
	public AudioController Audio {
		get { return m_audio = AssertChildren<AudioController>(m_audio); }
	}
	
	void Start () {
		DebugLog("<<<<< Running on " + Application.platform.ToString() + " >>>>>");
		// When no audio controller is found, one is built on a new child object named "audio", and
		// it is stored in the cached field.
		if(Audio == null) {
			//no audio controller, we need one.
			GameObject k_go = new GameObject();
			m_audio = k_go.AddComponent<AudioController>();
			k_go.name = "audio";
			k_go.transform.parent = transform;
		}
	}
}
