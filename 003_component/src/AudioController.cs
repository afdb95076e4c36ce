/*
 * Plays a looping level theme, plus a second AudioSource (added in Start) for room, game-over and
 * level-end music. Start reads the mute setting from the profile and sets the level theme volume
 * from the scene name. Each frame, Update reads the game state and mode. Leaving exploration
 * pauses the level theme and plays a room clip; returning to exploration stops that clip and
 * resumes the level theme. Game over and level end play their clip once, without looping.
 */
using UnityEngine;

public class AudioController : OmniverseEntity {
	
	//level themes
	public AudioSource LevelTheme;
	public float ShipTutorialVolume;
	public float ForestVolume;
	public float UndertownVolume;
	public float FireVolume;
	public float DiamondVolume;
	public float ShipVolume;
	
	//battle theme
	public AudioClip BattleTheme;
	public AudioClip ChallengeTheme;
	public AudioClip PuzzleTheme;
	public AudioClip BossTheme;
	
	public float BattleVolume;
	public float ChallengeVolume;
	public float PuzzleVolume;
	public float BossVolume;
	
	public AudioClip GameOverTheme;
	public float GameOverVolume;
	public AudioClip EndLevelTheme;
	public float EndLevelVolume;
	
	/// <summary>
	/// Static, so the mute state is shared by all instances and by the static Mute and SwitchMute
	/// calls.
	/// </summary>
	private static bool m_mute = false;
	
	void Start () {
		m_mute = false;
		if(application.Controller.Profile) {
			m_mute = !application.Controller.Profile.Sound;
		}

		gameObject.AddComponent<AudioSource>();
		audio.loop = true;
		
		Mute(m_mute);

		if(LevelTheme != null) {
			// Checks run in order, so the first substring match sets the volume; a scene that
			// matches none of them uses ShipVolume.
			if(Application.loadedLevelName.Contains("ship_1"))
				LevelTheme.volume = ShipTutorialVolume;
			else if(Application.loadedLevelName.Contains("forest"))
				LevelTheme.volume = ForestVolume;
			else if(Application.loadedLevelName.Contains("undertown"))
				LevelTheme.volume = UndertownVolume;
			else if(Application.loadedLevelName.Contains("fire"))
				LevelTheme.volume = FireVolume;
			else if(Application.loadedLevelName.Contains("diamond"))
				LevelTheme.volume = DiamondVolume;
			else if(Application.loadedLevelName.Contains("ship_6"))
				LevelTheme.volume = DiamondVolume;
			else
				LevelTheme.volume = ShipVolume;
		}

		// With no challenge clip set, challenge rooms reuse the battle clip and the battle volume.
		if(ChallengeTheme == null) {
			ChallengeTheme = BattleTheme;
			ChallengeVolume = BattleVolume;
		}
	}	
	
	public void PlayRoomTheme(AudioClip p_clip, float p_volume) {
		PauseLevelTheme();
		
		audio.volume = p_volume;
		audio.clip = p_clip;
		audio.Play();
	}
	
	public void PauseLevelTheme() {
		LevelTheme.Pause();
	}
	
	public void ResumeLevelTheme() {
		audio.Stop();
		LevelTheme.Play();
	}
	
	public static void SwitchMute() {
		Mute(!m_mute);
	}
	
	public static void Mute(bool p_mute) {
		// Muting sets the global listener volume, so it silences every audio source, not just the
		// ones this class plays.
		AudioListener.volume = (p_mute) ? 0 : 1;
		m_mute = p_mute;
	}
	
	void Update () {
		if(application.Game != null && LevelTheme != null && application.Controller.Game != null) {
			if(application.Controller.Game.State == GameController.GameStates.Running) {
				switch(application.Game.GameMode) {
					case GameModes.Exploration:
						if(LevelTheme.isPlaying == false)
							ResumeLevelTheme();
						break;
					case GameModes.Battle:
						// The isPlaying check stops the room clip from restarting every frame:
						// once PlayRoomTheme pauses the level theme, this condition is false.
						if(LevelTheme.isPlaying == true)
							PlayRoomTheme(BattleTheme, BattleVolume);
						break;
					case GameModes.Challenge:
						if(LevelTheme.isPlaying == true)
							PlayRoomTheme(ChallengeTheme, ChallengeVolume);
						break;
					case GameModes.Puzzle:
					case GameModes.Treasure:
						if(LevelTheme.isPlaying == true)
							PlayRoomTheme(PuzzleTheme, PuzzleVolume);
						break;
					case GameModes.Miniboss:
					case GameModes.Boss:
						if(LevelTheme.isPlaying == true)
							PlayRoomTheme(BossTheme, BossVolume);
						break;
				}
			}

			
			if(application.Controller.Game.State == GameController.GameStates.GameOver) {
				// Comparing the clip means the one-shot clip is started once and not restarted on
				// later frames.
				if(audio.clip != GameOverTheme) {
					PlayRoomTheme(GameOverTheme, GameOverVolume);
					audio.loop = false;
				}
			}
			if(application.Controller.Game.State == GameController.GameStates.LevelEnd) {
				if(audio.clip != EndLevelTheme) {
					PlayRoomTheme(EndLevelTheme, EndLevelVolume);
					audio.loop = false;
				}
			}
		}
	}
}
