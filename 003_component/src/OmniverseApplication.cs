/*
 * Awake stores this instance in m_application and makes sure a localization object exists. Start
 * runs the controller hook and fade-in chosen by the current scene name. LoadLevel saves the
 * profile, fills TargetLevel and switches scenes, by default through "load_level", whose Start
 * calls the load-level controller. The static helpers convert between world and level numbers,
 * LevelID values and scene names. The properties hand out cached references after passing each
 * through Assert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OmniverseApplication : OmniverseEntity {
    #region Variables
    public CharacterLibrary Resource;

    [SerializeField]
    private LocalizationBen10 m_localizationAsset;

    [SerializeField]
    private TimeComponent m_time;
    /// <summary>
    /// These four are static, so every instance reads and writes the same cached references.
    /// </summary>
    [SerializeField]
    private static Ben10Controller m_controller;
    [SerializeField]
    private static GameView m_game;
    [SerializeField]
    private static UIView m_ui;
    [SerializeField]
    private static LoadController m_loadController;

    public string CurrentLevelName;
    public bool DisplayFPS;
    #endregion
    #region Properties
    public TimeComponent TimeController {
        get {
            m_time = Assert(m_time, false, true);
            return m_time;
        }
    }
    public Ben10Controller Controller {
        get {
            m_controller = Assert(m_controller);
            return m_controller;
        }
    }
    public GameView Game {
        get {
            // Game calls Assert only while its field is empty, whereas the other properties call
            // it on every read.
            if (!m_game)
                m_game = Assert(m_game);
            return m_game;
        }
    }
    public UIView UI {
        get {
            m_ui = Assert(m_ui);
            return m_ui;
        }
    }
    public LoadController LoadController {
        get {
            m_loadController = Assert(m_loadController);
            return m_loadController;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Adds the level number to the world's base index and casts: Undertown with level 2 gives
    /// index 9. ShipTutorial ignores the level and gives 14, and an unlisted world gives 0.
    /// </summary>
    public static LevelID ToLevelID(WorldID p_world, int p_level) {
        int index = 0;
        switch (p_world) {
            case WorldID.ShipTutorial: index = 14; break;
            case WorldID.Forest: index = 0 + p_level; break;
            case WorldID.Undertown: index = 7 + p_level; break;
			case WorldID.Fire: index =16 + p_level; break;
			case WorldID.Diamond: index =23 + p_level; break;
			case WorldID.Ship: index =30 + p_level; break;
        }
        
        return (LevelID)index;
    }
    /// <summary>
    /// Matches exact scene names only. "comic_end" maps to the last ship level, and any unknown
    /// name falls back to Forest2_1.
    /// </summary>
    public static LevelID ToLevelID(string p_sceneName) {
        switch (p_sceneName) {
            case "forest_2.1": return LevelID.Forest2_1;
            case "forest_2.2": return LevelID.Forest2_2;
            case "forest_2.3": return LevelID.Forest2_3;
            case "forest_2.4": return LevelID.Forest2_4;
            case "forest_2.5": return LevelID.Forest2_5;
            case "forest_2.6": return LevelID.Forest2_6;
            case "forest_2.7": return LevelID.Forest2_7;
            case "undertown_3.1": return LevelID.Undertown3_1;
            case "undertown_3.2": return LevelID.Undertown3_2;
            case "undertown_3.3": return LevelID.Undertown3_3;
            case "undertown_3.4": return LevelID.Undertown3_4;
            case "undertown_3.5": return LevelID.Undertown3_5;
            case "undertown_3.6": return LevelID.Undertown3_6;
            case "undertown_3.7": return LevelID.Undertown3_7;
            case "ship_1.1": return LevelID.Ship1_1;
            case "ship_4.1": return LevelID.Ship4_1;
            case "fire_4.1": return LevelID.Fire4_1;
            case "fire_4.2": return LevelID.Fire4_2;
            case "fire_4.3": return LevelID.Fire4_3;
            case "fire_4.4": return LevelID.Fire4_4;
            case "fire_4.5": return LevelID.Fire4_5;
            case "fire_4.6": return LevelID.Fire4_6;
            case "fire_4.7": return LevelID.Fire4_7;
            case "diamond_5.1": return LevelID.Diamond5_1;
            case "diamond_5.2": return LevelID.Diamond5_2;
            case "diamond_5.3": return LevelID.Diamond5_3;
            case "diamond_5.4": return LevelID.Diamond5_4;
            case "diamond_5.5": return LevelID.Diamond5_5;
            case "diamond_5.6": return LevelID.Diamond5_6;
            case "diamond_5.7": return LevelID.Diamond5_7;
            case "ship_6.1": return LevelID.Ship6_1;
            case "ship_6.2": return LevelID.Ship6_2;
            case "ship_6.3": return LevelID.Ship6_3;
            case "comic_end": return LevelID.Ship6_3;
        }
        return LevelID.Forest2_1;
    }
    /// <summary>
    /// Reverses the name table; any LevelID without a case yields "level_selection".
    /// </summary>
    public static string ToSceneName(LevelID p_level) {
        switch (p_level) {
            case LevelID.Forest2_1: return "forest_2.1";
            case LevelID.Forest2_2: return "forest_2.2";
            case LevelID.Forest2_3: return "forest_2.3";
            case LevelID.Forest2_4: return "forest_2.4";
            case LevelID.Forest2_5: return "forest_2.5";
            case LevelID.Forest2_6: return "forest_2.6";
            case LevelID.Forest2_7: return "forest_2.7";
            case LevelID.Undertown3_1: return "undertown_3.1";
            case LevelID.Undertown3_2: return "undertown_3.2";
            case LevelID.Undertown3_3: return "undertown_3.3";
            case LevelID.Undertown3_4: return "undertown_3.4";
            case LevelID.Undertown3_5: return "undertown_3.5";
            case LevelID.Undertown3_6: return "undertown_3.6";
            case LevelID.Undertown3_7: return "undertown_3.7";
            case LevelID.Ship1_1: return "ship_1.1";
            case LevelID.Ship4_1: return "ship_4.1";
            case LevelID.Fire4_1: return "fire_4.1";
            case LevelID.Fire4_2: return "fire_4.2";
            case LevelID.Fire4_3: return "fire_4.3";
            case LevelID.Fire4_4: return "fire_4.4";
            case LevelID.Fire4_5: return "fire_4.5";
            case LevelID.Fire4_6: return "fire_4.6";
            case LevelID.Fire4_7: return "fire_4.7";
            case LevelID.Diamond5_1: return "diamond_5.1";
            case LevelID.Diamond5_2: return "diamond_5.2";
            case LevelID.Diamond5_3: return "diamond_5.3";
            case LevelID.Diamond5_4: return "diamond_5.4";
            case LevelID.Diamond5_5: return "diamond_5.5";
            case LevelID.Diamond5_6: return "diamond_5.6";
            case LevelID.Diamond5_7: return "diamond_5.7";
            case LevelID.Ship6_1: return "ship_6.1";
            case LevelID.Ship6_2: return "ship_6.2";
            case LevelID.Ship6_3: return "ship_6.3";
        }
        return "level_selection";
    }
    /// <summary>
    /// Keywords are tested in this order, so a name containing several gets the first match. A name
    /// with none becomes ShipTutorial.
    /// </summary>
    public static WorldID GetWorld(string p_worldName) {
		if (p_worldName.Contains("forest"))
			return WorldID.Forest;
		if (p_worldName.Contains("undertown"))
			return WorldID.Undertown;
		if (p_worldName.Contains("diamond"))
			return WorldID.Diamond;
		if (p_worldName.Contains("ship"))
			return WorldID.Ship;
		if (p_worldName.Contains("fire"))
			return WorldID.Fire;
        return WorldID.ShipTutorial;
    }
    /// <summary>
    /// Goes through LevelID and then the scene name, so an index outside the named cases ends at
    /// "level_selection". This overload always does a clean load.
    /// </summary>
    public void LoadLevel(WorldID p_world, int p_level) {
        LevelID level = ToLevelID(p_world, p_level);
        LoadLevel(ToSceneName(level), true);
    }
    public void LoadLevel(string p_level, bool p_clean_load = true, params string[] p_arguments) {
        // The profile is saved before leaving the scene, but only when an achievement controller
        // exists.
        if (Controller.Achievement != null)
            Controller.Achievement.SerializeAndSaveProfile();

        // TargetLevel is cleared and refilled before the scene change. Its path gets the current
        // scene, its target the requested scene, and its args a new list built from p_arguments.
        TargetLevel.Clear();
        TargetLevel.Path.Add(Application.loadedLevelName);
        TargetLevel.Target = p_level;
        TargetLevel.Args = new List<string>(p_arguments);

        Log("Change scene From[" + TargetLevel.From + "] To[" + p_level + "]");
        // A clean load opens "load_level" instead of the target, and that scene's Start calls
        // Controller.LoadLevel.OnLoad. Otherwise the target scene opens directly.
        if (p_clean_load == false)
            Application.LoadLevel(p_level);
        else
            Application.LoadLevel("load_level");
    }
    #endregion
    #region Behaviour Methods
    private void Awake() {
        m_application = this;
        // A localization object is created only when none is found; it is parented here and marked
        // to persist across scene loads.
        var lookFor = FindObjectOfType(typeof(LocalizationBen10)) as LocalizationBen10;
        if (!lookFor) {
            var localizationObject = Instantiate(m_localizationAsset) as LocalizationBen10;
            localizationObject.name = "localization";
            localizationObject.transform.parent = transform;
            localizationObject.transform.localPosition = Vector3.zero;
            DontDestroyOnLoad(localizationObject);
        }
    }
    private void Start() {
		Application.targetFrameRate = 60;
        CurrentLevelName = Application.loadedLevelName;
        Log("OnLoad [" + Application.loadedLevelName + "]");
        // Any scene name not listed is treated as a gameplay level and handed to
        // Controller.Game.OnLoad. "start_menu" and the comic scenes run no hook.
        switch (Application.loadedLevelName) {
            case "loading":
                Controller.Loading.OnLoad();
                break;
            case "main":
                Controller.Main.OnLoad();
                break;
            case "start_menu":
                break;
            case "load_level":
                Controller.LoadLevel.OnLoad();
                break;
            case "level_selection":
                Controller.LevelSelect.OnLoad();
                break;
            case "comic_intro":
                break;
            case "comic_end":
                break;
            default:
                Controller.Game.OnLoad();
                break;
        }
        // Menu, load-level and comic scenes fade in with TransitionController. All others,
        // including "loading" and "level_selection", use the NGUI fade and disable this object's
        // TransitionController.
        switch (Application.loadedLevelName) {
            case "main":
            case "start_menu":
            case "load_level":
            case "comic_intro":
            case "comic_end":
                TransitionController.FadeIn();
                break;
            default:
                TransitionControllerNGUI.FadeIn();
                GetComponent<TransitionController>().enabled = false;
                break;
        }
        if (Controller.Profile != null) {
            DebugLog("[APPLICATION START] " + Controller.Profile.Data.ToString());
        }
    }
    /// <summary>
    /// Toggles full screen: it leaves full screen if active, otherwise enters it at the current
    /// screen resolution.
    /// </summary>
    public void SetFullScreen() {
        if (Screen.fullScreen) {
            Screen.fullScreen = false;
        } else {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
    }
    private void Update() {
        CNGameTracking.UpdateTimer(Time.deltaTime);
        // Each frame advances the tracking timer by the frame time. A "START" event is sent on
        // every frame the left mouse button is held while a game controller exists.
        if (Controller.Game != null && Input.GetKey(KeyCode.Mouse0))
            CNGameTracking.Track("START");
    }
    #endregion
}
