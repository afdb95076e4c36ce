/*
 * Drives the main menu and the planet-picking camera. On load it reads TargetLevel.From to choose
 * the title screen, a tutorial, level selection or the root menu. The selected world is the
 * CheckPointList entry at CurrentIndex, identified by that checkpoint's name. Buttons, swipes and
 * SetCurrentWorldIndex change CurrentIndex, and Update eases the camera toward that checkpoint
 * every frame. While the camera turns, Update shows the planet's info, and once it settles it
 * plays the planet's name, coordinated through m_planetInfo and m_playName. Play either moves
 * between menus or loads CurrentLevelSelected in the current world when the profile holds enough
 * alien and proto cards.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class LevelSelectController : BaseController
{
    #region Delegates

    #endregion

    #region Variables

    /// <summary>
    /// Camera targets, one per world, in selection order. GetCurrentWorld maps each name to a
    /// WorldID, and SetCurrentWorldIndex matches names by substring. Index i also needs a matching
    /// "i_world" dot under the level selection UI.
    /// </summary>
    public List<Transform> CheckPointList;

    public Transform CameraTransform;

    public float SpeedAttenuation;

    public float StartPosition;

    public float SpeedDamp;

    /// <summary>
    /// Index into CheckPointList of the selected world; Update turns the camera toward it every
    /// frame.
    /// </summary>
    public int CurrentIndex;
    private bool m_lockEndCallback;
    private float m_position;
    private Vector2 m_lastMouse;
    private float m_speed;
    private Quaternion m_targetRotation;

    /// <summary>
    /// Set whenever a new world is selected. Update clears it after playing that world's name clip
    /// once the camera is within 10 degrees of the checkpoint.
    /// </summary>
    private bool m_playName = true;

    /// <summary>
    /// Level within the current world, taken from the level selection UI on play or from
    /// GetCurrentLevel. A value of 0 sends the default play path to level selection.
    /// </summary>
    public int CurrentLevelSelected;

    public List<GameObject> Planets;

    public GameObject TitleCamera;

    public GameObject UniverseCamera;

    #endregion

    #region Public Methods
    public TutorialView ShopTutorial;
    /// <summary>
    /// False while the planet info for a new selection still has to be shown. Update shows it once
    /// and sets it true; SetCurrentWorldIndex sets it true so that step is skipped.
    /// </summary>
    private bool m_planetInfo;
    /// <summary>
    /// Makes Update wait until the level selection screen exists and reports Started before it
    /// shows planet info for the first time.
    /// </summary>
    private bool m_startingLevelSelect;

    public float Position
    {
        get { return m_position; }
        set
        {
            m_position = value;

            // The integer part picks a checkpoint and the fraction moves the look-at point toward
            // the next one, wrapping at the end. With 5 checkpoints, 6.25 gives index 1, next
            // index 2, and a point a quarter of the way from 1 to 2.
            int count = CheckPointList.Count;
            float loopCount = CheckPointList.Count;
            int myIndex = (int) m_position%count;
            int nextIndex = (myIndex + 1)%count;

            float delta = m_position - Mathf.Floor(m_position);

            Transform myPoint = CheckPointList[myIndex];
            Transform nextPoint = CheckPointList[nextIndex];

            Vector3 lookAt = myPoint.position + (nextPoint.position - myPoint.position)*delta;


            Vector3 myPosition = CameraTransform.position;

            // Only the target rotation is stored; the camera itself is not turned here.
            m_targetRotation = Quaternion.LookRotation((lookAt - myPosition).normalized, Vector3.up);
        }
    }

    public AudioClip[] PlanetNames;
	public Camera PlanetCamera;

    private int Index
    {
        get
        {
            // Returns the checkpoint the camera faces most directly. The dot product of the
            // camera's forward and the unit direction to a checkpoint is 1 when they are aligned,
            // so |dot − 1| is 0 for a perfect match and grows toward 2 for a checkpoint straight
            // behind.
            int index = 0;

            Vector3 heading = CameraTransform.forward;
            Vector3 myPoint = CheckPointList[0].position;
            Vector3 checkHeading = (myPoint - CameraTransform.position).normalized;
            float distance = -1f;
            for (int i = 0; i < CheckPointList.Count; i++) {
                myPoint = CheckPointList[i].position;
                checkHeading = (myPoint - CameraTransform.position).normalized;
                float d = Mathf.Abs(Vector3.Dot(heading, checkHeading) - 1);
                // The first checkpoint seeds the best value; on a tie the earlier index stays
                // because the comparison is strict.
                if (i <= 0 || d < distance) {
                    index = i;
                    distance = d;
                }
            }
            return index;
        }
    }

    public bool CurrentWorldLocked
    {
        get
        {  
            // Locked when either count falls short. For example, at the Fire checkpoint with
            // FireNumberOfAliensRequired 2, one alien card keeps it locked even if the proto cards
            // are enough.
            var count = application.Controller.Profile.GetAlienCardList().Count;
            var protoCount = application.Controller.Profile.GetProtoToolCardList().Count;

            return count < GetNumRequiredAliensForWorld(GetCurrentWorld()) || protoCount < GetNumRequiredProtosForWorld(GetCurrentWorld());
        }
    }

    /// <summary>
    /// Per-world card requirements read by the two GetNumRequired methods; Forest needs none, and
    /// only Ship needs proto cards.
    /// </summary>
    public int UndertownNumberOfAliensRequired = 1;
    public int FireNumberOfAliensRequired = 2;
    public int DiamondNumberOfAliensRequired = 3;
    public int FinalLevelNumberOfAliensRequired = 6;
    public int FinalLevelNumberOfProtoRequired = 2;
    /// <summary>
    /// Scales a horizontal drag, measured as a fraction of screen width, into the turn passed to
    /// RotateAround each frame.
    /// </summary>
    public float SwypeSpeed = 45f;
    public NewRootMenu RootMenu;
    public bool TutorialTest = false;

    public int GetNumRequiredAliensForWorld(WorldID p_world)
    {
        switch (GetCurrentWorld())
        {
            case WorldID.Forest:
                return 0;
            case WorldID.Undertown:
                return UndertownNumberOfAliensRequired;
            case WorldID.Fire:
                return FireNumberOfAliensRequired;
            case WorldID.Diamond:
                return DiamondNumberOfAliensRequired;
            case WorldID.Ship:
                return FinalLevelNumberOfAliensRequired;
        }

        return 0;
    }

    public int GetNumRequiredProtosForWorld(WorldID p_world)
    {
        switch (GetCurrentWorld())
        {
            case WorldID.Forest:
            case WorldID.Fire:
            case WorldID.Diamond:
            case WorldID.Undertown:
                return 0;
            case WorldID.Ship:
                return FinalLevelNumberOfProtoRequired;
        }

        return 0;
    }

    private int m_angle;

    public void OnGUI()
    {
    }

    public bool UnlockFinalStage{ get {
        // True only when all six boss flags are set and all six listed alien forms are in the
        // profile.
        var profile = application.Controller.Profile.Data;

        var boss = profile.KilledAntQueen && profile.KilledSlamWorm && profile.KilledCrabdozer && profile.KilledOctagon && profile.KilledRhomboid && profile.KilledOctagonAndRhomboid;

        var aliens = profile.AlienForms.Contains(CharacterType.XLR8) && profile.AlienForms.Contains(CharacterType.FourArms) && profile.AlienForms.Contains(CharacterType.Articguana) && profile.AlienForms.Contains(CharacterType.Diamondhead) && profile.AlienForms.Contains(CharacterType.Gravattack) && profile.AlienForms.Contains(CharacterType.Feedback);
        return boss && aliens;
    } }

    #endregion

    #region Private Methods

    private void Start()
    {
        // The shop tutorial starts directly only in tutorial test mode, and only when no scene has
        // been pushed past "root".
        if(!TutorialTest) return;
        if(TargetLevel.From == "root")
            StartShopTutorial();
    }

    public override void OnLoad()
    {
        // Makes Update show planet info again once the level selection screen has started.
        m_startingLevelSelect = true;
        switch (TargetLevel.From) {
            case "comic_end":
            case "root":
            case "start_menu":
            case "load_level":
            case "ship_1.1":
                ShowTitle();
                break;
            
            // Arriving from the intro comic finishes the gameplay tutorial, which resets the
            // profile, before the shop tutorial starts.
            case "comic_intro":
                GameplayTutorialComplete();
                StartShopTutorial();
                break;

            default:
                // Names containing ".7" reopen level selection on that world's checkpoint, checked
                // in this order: forest 1, undertown 2, fire 3, diamond 4. Any other name
                // containing "." or equal to "level_selection" goes to the root menu, and anything
                // else leaves the screen unchanged.
                if(TargetLevel.From.Contains(".7")){
                    if (TargetLevel.From.Contains("forest")) ToLevelSelection(1);
                    else if (TargetLevel.From.Contains("undertown")) ToLevelSelection(2);
                    else if (TargetLevel.From.Contains("fire")) ToLevelSelection(3);
                    else if (TargetLevel.From.Contains("diamond")) ToLevelSelection(4);
                }

                else if (TargetLevel.From.Contains(".") || TargetLevel.From == "level_selection")
                {
                    application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.RootMenu);
                } 

                break;
        }

        // Saves after any branch, including the profile reset done for "comic_intro".
        if (application.Controller.Profile != null)
            application.Controller.Profile.SaveProfile(false);
    }

    public void ShowTitle()
    {
        application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.Title);
        
        // Enables the Camera component on the universe camera object while the planets are hidden
        // for the title.
        var camera = UniverseCamera.camera;
        camera.enabled = true;

        SetActivePlanets(false);
	   
        
        // The reward request is skipped when no wrapper instance exists.
        if(PlayHavenManagerWrapper.Instance != null)
            PlayHavenManagerWrapper.Instance.RequestContent("title_screen_reward");
    }

    private void Awake()
    {
        // Subscribes to rewards here and unsubscribes in OnDestroy, so the manager keeps no
        // handler on a destroyed controller; both steps are skipped when no manager exists.
        if(PlayHavenManager.instance == null){
            return;
        }
        PlayHavenManager.instance.OnRewardGiven += OnRewardGiven;
    }

    private void OnDestroy()
    {
        if(PlayHavenManager.instance == null){
            return;
        }
        PlayHavenManager.instance.OnRewardGiven -= OnRewardGiven;
    }

    private void OnRewardGiven(int p_0, PlayHaven.Reward p_reward)
    {
        // Each reward adds its quantity to the profile's gems; the first argument is not read.
        application.Controller.Profile.Data.Money.Gems += p_reward.quantity;
    }

    public int GetCurrentLevel()
    {
        int level = 0;

        // The last character of the source name is read as a single-digit level. If that level has
        // no positive score yet, it is lowered by one, so an unfinished level 3 yields 2 and a
        // finished one yields 3. "ship_1.1" keeps level 0 but still sets the world from the text
        // before the first '_'.
        if (TargetLevel.From.Contains(".")) {
			if(TargetLevel.From != "ship_1.1"){
	            level = int.Parse(TargetLevel.From.Substring(TargetLevel.From.Length - 1));
			    var score = application.Controller.Profile.Data.GetLevelScore(OmniverseApplication.ToLevelID(TargetLevel.From));
			    if (score <= 0) {
			        level--;
			    }
			}
            var world = TargetLevel.From.Substring(0, TargetLevel.From.IndexOf('_'));
            SetCurrentWorldIndex(world.ToLower());
        }

        // A level above 6 moves on to the next world's first level. A source ending in 7 with a
        // positive score gives 7, which selects the following world and level 0; Ship has no
        // following world, so only the level resets.
        if (level > 6) {
            var currentWorldID = GetCurrentWorld();
            if (currentWorldID == WorldID.Forest) {
                SetCurrentWorldIndex(WorldID.Undertown);
            } else if (currentWorldID == WorldID.Undertown) {
                SetCurrentWorldIndex(WorldID.Fire);
            } else if (currentWorldID == WorldID.Fire) {
                SetCurrentWorldIndex(WorldID.Diamond);
            } else if (currentWorldID == WorldID.Diamond) {
                SetCurrentWorldIndex(WorldID.Ship);
            }
            level = 0;
        }
        CurrentLevelSelected = level;
        return CurrentLevelSelected;
    }

    public void StartLevelSelection()
    {
        // Switches from the title camera to the universe camera and computes world and level from
        // the source scene. It then opens the Azmuth screen if Args contains "lab", otherwise
        // level selection.
        SetTitleActive(false);
        application.UI.MainMenu.Show(false);
        GetCurrentLevel();
        if (TargetLevel.Args.Contains("lab")) {
            application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.Azmuth);
        } else {
            application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.LevelSelection);
        }
    }

    private void StartShopTutorial()
    {
        // Shows the tutorial screen and the input blocker before the tutorial runs on the Azmuth
        // screen.
        application.UI.Modal.ShowTutorialScreen(true);
        SetTitleActive(false);
        application.UI.MainMenu.Show(false);
        application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.Azmuth);
        application.UI.Modal.SetBlockerActive(true);
        ShopTutorial.Run();
    }

    private void GameplayTutorialComplete()
    {  
        // Play time, achievements, sound, voice-overs and omnilink are kept across the profile
        // reset. Credits are seeded from the tutorial's earnings with a floor of 40, so 25
        // tutorial credits become 40 and 60 stay 60.
        var playtime = application.Controller.Profile.Data.PlayTime;
        var achievements = application.Controller.Profile.Data.Achievements;
        var sound = application.Controller.Profile.Sound;
        var voiceOvers = application.Controller.Profile.Data.VoiceOvers;
        var omnilink = application.Controller.Profile.Data.OmniLink;
        var credits = application.Controller.Profile.TutorialData.Money.Credits;

        if(credits < 40) credits = 40;

        application.Controller.Profile.Data.Reset();
        // Runs on the freshly reset data, before the kept fields are written back.
        application.Controller.Profile.UpdateSlotsPricesAndLevels();

        application.Controller.Profile.Data.PlayedTutorial = true;
        application.Controller.Profile.Data.PlayTime = playtime;
        application.Controller.Profile.Data.Achievements = achievements;
        application.Controller.Profile.Sound = sound;
        application.Controller.Profile.Data.VoiceOvers = voiceOvers;
        application.Controller.Profile.Data.OmniLink = omnilink;

        application.Controller.Profile.Data.Money.Credits = credits;

        if (application.Controller.Profile != null)
            application.Controller.Profile.SaveProfile(false);
    }

    private void SetActivePlanets(bool p_active)
    {
        foreach (var planet in Planets) {
            planet.SetActive(p_active);
        }
    }

    private void SetTitleActive(bool p_active)
    {
        // The title and universe cameras are always in opposite states, and the planets follow the
        // universe camera.
        TitleCamera.SetActive(p_active);
        UniverseCamera.SetActive(!p_active);
        SetActivePlanets(!p_active);
    }

    public void ToLevelSelection(int p_index = 0)
    {

        // Only selects the checkpoint. Update turns the camera, and because m_playName is set, it
        // plays the name once the camera settles.
        application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.LevelSelection);
        
        var camera = UniverseCamera.camera;
        camera.enabled = true;
        CurrentIndex = p_index;

        m_playName = true;
    }

    public NewRootMenu ToRootMenu()
    {   
        SetActivePlanets(true);
        // The root menu faces the last checkpoint, and the camera turns there at once instead of
        // easing.
        CurrentIndex = CheckPointList.Count - 1;
        var lookAtPosition = CheckPointList[CheckPointList.Count - 1];
        CameraTransform.LookAt(lookAtPosition);
        RootMenu.Show();
        return RootMenu;
    }

    public void LoadNextLevel()
    {
        Debug.Log("loadnextlevel");
        // The shop tutorial is marked as played on every attempt, even when the world is locked
        // and nothing loads.
        application.Controller.Profile.Data.PlayedShopTutorial = true;

        if(!CurrentWorldLocked)
            application.LoadLevel(GetCurrentWorld(), CurrentLevelSelected);
    }

    public void OnPlayClick()
    {
        if (application.UI.MainMenu.LevelSelection != null) {
            // Whenever the level selection screen exists, its choice overrides
            // CurrentLevelSelected.
            CurrentLevelSelected = application.UI.MainMenu.LevelSelection.CurrentLevelSelected;
        }

        switch (application.UI.MainMenu.CurrentScreen) {
            case MainMenuScreen.Screens.Title:
                // On the title screen, a player who has not played the tutorial gets a reset
                // profile. A guest then loads "main", and a logged-in player starts the shop
                // tutorial.
                if (!application.Controller.Profile.Data.PlayedTutorial) {
                    GameplayTutorialComplete();
                    if(!ProfileController.IsLogged)
                        application.LoadLevel("main");
                    else {
                        StartShopTutorial();
                    }
                } else {
                    ToLevelSelection();
                }
                PlayHavenManagerWrapper.Instance.RequestContent("game_play");
                BangoManager.Instance.onPageView("Game","Play from pause");
                break;
            case MainMenuScreen.Screens.LevelSelection:
                LoadNextLevel();
                break;
            default:
                // On other screens, level 0 means no level has been chosen yet, so level selection
                // opens instead of a level loading.
                if (CurrentLevelSelected == 0) {
                    ToLevelSelection();
                } else {
                    LoadNextLevel();
                }
                break;
        }
    }

    public WorldID GetCurrentWorld()
    {
        // The world comes from the checkpoint's object name, so renaming a checkpoint changes
        // which world it selects.
        string world = CheckPointList[CurrentIndex].name;
        return OmniverseApplication.GetWorld(world);
    }

    public void SetCurrentWorldIndex(WorldID p_world)
    {
        // Lower-cases the enum name to match checkpoint names by substring, e.g. WorldID.Fire
        // becomes "fire".
        SetCurrentWorldIndex(p_world.ToString().ToLower());
    }

    public void SetCurrentWorldIndex(string p_world)
    {
        bool found = false;
        // The first checkpoint whose name contains the text wins; with no match, the index falls
        // back to 0.
        foreach (var point in CheckPointList) {
            if (point.name.Contains(p_world)) {
                CurrentIndex = CheckPointList.IndexOf(point);
				DebugLog("world selected: "+CurrentIndex);
                found = true;
                break;
            }
        }
        if (!found) {
            CurrentIndex = 0;
        }

		var targetPoint = CheckPointList[CurrentIndex];
		Vector3 startDir = targetPoint.position - CameraTransform.position;
		// Snaps the camera to the checkpoint instead of letting Update ease it, and marks planet
		// info as shown so Update does not show it again.
		Quaternion targetRotation = Quaternion.LookRotation(startDir);
		CameraTransform.rotation = targetRotation;
        m_planetInfo = true;
    }

    public void UpdateArrows()
    {
        // The arrows hide at the ends because swipes stop there, even though PreviousIndex and
        // NextIndex wrap.
        application.UI.MainMenu.LevelSelection.SetLeftArrow(CurrentIndex != 0);
        application.UI.MainMenu.LevelSelection.SetRightArrow(CurrentIndex != CheckPointList.Count - 1);

        // Past index 2 the planets are switched on; nothing here switches them off again.
        if (CurrentIndex > 2) {
            SetActivePlanets(true);
        }
        // Every dot is grayed first and then the current one is set to white, so exactly one is
        // highlighted. A missing dot child for any index makes this throw.
        for (int i = 0; i < CheckPointList.Count; i++) {
            application.UI.MainMenu.LevelSelection.transform.FindChild("bottom_anchor/little_balls/" + i + "_world").
                GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        application.UI.MainMenu.LevelSelection.transform.FindChild("bottom_anchor/little_balls/" + CurrentIndex + "_world").
            GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);

    }

    public void SelectPrevious()
    {
        // Wraps from 0 to the last index. Clearing m_planetInfo makes Update show the new planet's
        // info while the camera turns, and setting m_playName makes it play the name once the
        // camera settles.
        CurrentIndex = PreviousIndex;
        CNGameTracking.Track("START");

        m_planetInfo = false;
        m_playName = true;
        m_angle = -1;

        UpdateArrows();
    }

    public void SelectNext()
    {
        // Works like SelectPrevious in the other direction, wrapping from the last index to 0.
        CurrentIndex = NextIndex;
        CNGameTracking.Track("START");

        m_planetInfo = false;
        m_playName = true;
        m_angle = 1;

        UpdateArrows();
    }

    private int PreviousIndex
    {
        get {
            // For example, with 5 checkpoints, 0 gives 4.
            if (CurrentIndex == 0) {
                return CheckPointList.Count - 1;
            }
            return CurrentIndex - 1;
        }
    }

    private int NextIndex
    {
        get {
            if (CurrentIndex == CheckPointList.Count - 1) {
                return 0;
            }
            return CurrentIndex + 1;
        }
    }

    private float DistanceToNext
    {
        get {
            int index = 0;

            Vector3 heading = CameraTransform.forward;
            Vector3 myPoint = CheckPointList[CurrentIndex].position;
            Vector3 checkHeading = (myPoint - CameraTransform.position).normalized;
            float distance = -1f;
            myPoint = CheckPointList[NextIndex].position;
            checkHeading = (myPoint - CameraTransform.position).normalized;
            return Mathf.Abs(Vector3.Dot(heading, checkHeading) - 1);
        }
    }

    private float DistanceToPrevious
    {
        get {
            int index = 0;

            Vector3 heading = CameraTransform.forward;
            Vector3 myPoint = CheckPointList[CurrentIndex].position;
            Vector3 checkHeading = (myPoint - CameraTransform.position).normalized;
            float distance = -1f;
            myPoint = CheckPointList[NextIndex].position;
            checkHeading = (myPoint - CameraTransform.position).normalized;
            return Mathf.Abs(Vector3.Dot(heading, checkHeading) - 1);
        }
    }

    private bool m_swyping;

    private float m_lastMouseX;
    private float m_swypeInertia;
    private int m_lastPlanetIndex;

    private void UpdateIndex()
    {
        // While dragging, the checkpoint the camera faces most directly becomes current as soon as
        // it differs from the last one seen. This refreshes the arrows and allows planet info to
        // show again.
        if(Index != m_lastPlanetIndex){
            m_lastPlanetIndex = CurrentIndex = Index;
            m_planetInfo = false;
            UpdateArrows();
        }
    }

	public void StartPlanetSwype(){
		m_swyping = true;
        // Records the starting x so the first drag frame measures movement from the touch point.
        m_lastMouseX = Input.mousePosition.x;
	}

    private void Update()
    {
        // Without a level selection screen nothing moves, and the first-show step is re-armed for
        // when the screen appears.
        if (application.UI.MainMenu.LevelSelection == null) {
            m_startingLevelSelect = true;
            return;
        }

        // Waits for the screen's Started flag, then shows the current planet's info once through
        // the single-argument call.
        if(m_startingLevelSelect){
            if(!application.UI.MainMenu.LevelSelection.Started){ 
                return;
            }
            m_startingLevelSelect = false;
             application.UI.MainMenu.LevelSelection.ShowPlanetInfo(GetCurrentWorld());
             UpdateArrows();
        }

        var targetPoint = CheckPointList[CurrentIndex];
        Vector3 startDir = targetPoint.position - CameraTransform.position;
        Quaternion targetRotation = Quaternion.LookRotation(startDir);

        // More than 10 degrees off target, the planet info is shown once per selection. Within 10
        // degrees, the name clip plays once, so PlanetNames needs an entry for every checkpoint
        // index.
        if (Quaternion.Angle(CameraTransform.rotation, targetRotation) > 10f) {
            if(!m_planetInfo){
                application.UI.MainMenu.LevelSelection.ShowPlanetInfo(GetCurrentWorld(), true);
                UpdateArrows();
                m_planetInfo = true;
            }

        } else {
            if (m_playName) {
                m_playName = false;
                NGUITools.PlaySound(PlanetNames[CurrentIndex]);
            }
        }
        if (Input.GetMouseButton(0) && m_swyping){
			// The drag is taken as a fraction of screen width, so a swipe turns the camera the
			// same amount at any resolution. Dragging 10% of the width with SwypeSpeed 45 gives a
			// jump of -4.5 for the frame.
			float mouseX = (Input.mousePosition.x - m_lastMouseX) / Screen.width;
			m_lastMouseX = Input.mousePosition.x;

            float swypeJump = -mouseX * SwypeSpeed;
            // Inertia follows the drag speed with a blend factor that grows with the jump size and
            // reaches a full replace at a jump of 0.09, where t clamps at 1. The result is held to
            // ±1.5.
            m_swypeInertia = Mathf.Lerp(m_swypeInertia, swypeJump/Time.deltaTime, 0.1f + Mathf.Abs(swypeJump)*10);
			m_swypeInertia = Mathf.Clamp(m_swypeInertia, -1.5f, 1.5f);

            
            UpdateIndex();
            CameraTransform.RotateAround(Vector3.up, swypeJump);
        } else {
            if (m_swyping){
                m_swyping = false;
                // On release, the signed angle between the camera and the current checkpoint is
                // added to the inertia. It is positive when the camera faces to the checkpoint's
                // right seen from above; a 36 degree offset adds 0.5.
                float myAngle = Vector3.Angle(CameraTransform.forward, startDir) * Mathf.Sign(Vector3.Cross(startDir, CameraTransform.forward).y);
                m_swypeInertia += myAngle * 0.25f / 18f;

                // Beyond ±0.3 the selection steps once, but only inside the list, so a release
                // never wraps.
                if (m_swypeInertia > 0.3f && CurrentIndex < CheckPointList.Count - 1)
                    SelectNext();

                if (m_swypeInertia < -0.3f && CurrentIndex > 0)
                    SelectPrevious();

                m_swypeInertia = 0;
            }
            // When not dragging, the camera closes a share of the remaining turn toward the
            // current checkpoint each frame.
            CameraTransform.rotation = Quaternion.Lerp(CameraTransform.rotation, targetRotation, Time.deltaTime * 5);
        }
    }

    #endregion
}
