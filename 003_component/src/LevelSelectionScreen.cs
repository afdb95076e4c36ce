/*
 * Drives the level-selection UI: for the chosen world it tweens the matching bottom panel into
 * view and tints it with the world's color. It also locks or unlocks each level button from saved
 * stars and keeps one button highlighted, with its localized name and best score. Child widgets
 * are found by hierarchy path on every property access; only the two button lists are cached.
 * ShowPlanetInfo updates m_worldID, which picks the panel and list that SelectLevel and
 * LevelItemClick read afterwards. Hide plays the tweens in reverse and destroys the object half a
 * second later.
 */
using System.Collections.Generic;
using jaldatec.events;
using UnityEngine;
using System;

public class LevelSelectionScreen : OmniverseEntity {
    [System.Serializable]
    public class WorldColor {
        public WorldID World;
        public Color PlanetColor;
        public string Key;
        public int ID;
    }
    public bool Started;
    private OmniverseProfile m_profile;
    private List<LevelItem> m_levelsList;
    private List<LevelItem> m_finalLevelsList;
    private int m_currentLevel;

    [SerializeField]
    private WorldColor[] m_worldColors;

    private WorldID m_worldID;
    /// <summary>
    /// Index of the highlighted button in the active list. SelectLevel changes it only when given
    /// an index that falls inside that list.
    /// </summary>
    public int CurrentLevelSelected;
    /// <summary>
    /// True until the first ShowPlanetInfo call. It makes that call run even for an unchanged world
    /// and lets it keep the tweens' configured durations; later calls cut the durations to 0.1
    /// seconds.
    /// </summary>
    private bool m_firstTween;

    #region private properties
    private LevelSelectController m_controller {
        get { return application.Controller.LevelSelect; }
    }
    private UIAnchor m_bottomAnchor {
        get { return transform.FindChild("bottom_anchor").GetComponent<UIAnchor>(); }
    }
    /// <summary>
    /// Returns the final_level panel while the shown world is Ship. m_base, m_levels, m_levelName
    /// and m_bestScore are all found under this panel, so they follow m_worldID.
    /// </summary>
    private UIPanel m_levelInfo {
        get { return (m_worldID != WorldID.Ship) ? m_bottomAnchor.transform.FindChild("level_info").GetComponent<UIPanel>() : m_bottomAnchor.transform.FindChild("final_level").GetComponent<UIPanel>(); }
    }
    private GameObject m_levels {
        get { return m_levelInfo.transform.FindChild("levels").gameObject; }
    }
    private UIPanel m_finalLevel {
        get { return m_bottomAnchor.transform.FindChild("final_level").GetComponent<UIPanel>(); }
    }
    private GameObject m_finalLevels {
        get { return m_finalLevel.transform.FindChild("levels").gameObject; }
    }
    private LevelItem m_fLevel_1 {
        get { return m_finalLevels.transform.FindChild("level_1").GetComponent<LevelItem>(); }
    }
    private LevelItem m_fLevel_2 {
        get { return m_finalLevels.transform.FindChild("level_2").GetComponent<LevelItem>(); }
    }
    private LevelItem m_fLevel_3 {
        get { return m_finalLevels.transform.FindChild("level_3").GetComponent<LevelItem>(); }
    }
    private UISprite m_base {
        get { return m_levelInfo.transform.FindChild("base").GetComponent<UISprite>(); }
    }
    private LevelItem m_level_1 {
        get { return m_levels.transform.FindChild("level_1").GetComponent<LevelItem>(); }
    }
    private LevelItem m_level_2 {
        get { return m_levels.transform.FindChild("level_2").GetComponent<LevelItem>(); }
    }
    private LevelItem m_level_3 {
        get { return m_levels.transform.FindChild("level_3").GetComponent<LevelItem>(); }
    }
    private LevelItem m_level_4 {
        get { return m_levels.transform.FindChild("level_4").GetComponent<LevelItem>(); }
    }
    private LevelItem m_level_5 {
        get { return m_levels.transform.FindChild("level_5").GetComponent<LevelItem>(); }
    }
    private LevelItem m_level_6 {
        get { return m_levels.transform.FindChild("level_6").GetComponent<LevelItem>(); }
    }
    private LevelItem m_level_7 {
        get { return m_levels.transform.FindChild("level_7").GetComponent<LevelItem>(); }
    }
    private UILabel m_worldName {
        get { return transform.FindChild("top_anchor/world_name").GetComponent<UILabel>(); }
    }
    private UILabel m_levelName {
        get { return m_levelInfo.transform.FindChild("level_name").GetComponent<UILabel>(); }
    }
    private UILabel m_bestScore {
        get { return m_levelInfo.transform.FindChild("best_score").GetComponent<UILabel>(); }
    }
    /// <summary>
    /// Built on first access from whichever panel m_levels pointed to at that moment, then reused
    /// without being rebuilt. Its order matters because list index i stands for level i of the
    /// world.
    /// </summary>
    private List<LevelItem> LevelsList {
        get {
            if (m_levelsList == null) {
                m_levelsList = new List<LevelItem>();
                m_levelsList.Add(m_level_1);
                m_levelsList.Add(m_level_2);
                m_levelsList.Add(m_level_3);
                m_levelsList.Add(m_level_4);
                m_levelsList.Add(m_level_5);
                m_levelsList.Add(m_level_6);
                m_levelsList.Add(m_level_7);
            }
            return m_levelsList;
        }
    }
    private List<LevelItem> FinalLevelsList {
        get {
            if (m_finalLevelsList == null) {
                m_finalLevelsList = new List<LevelItem>();
                m_finalLevelsList.Add(m_fLevel_1);
                m_finalLevelsList.Add(m_fLevel_2);
                m_finalLevelsList.Add(m_fLevel_3);
            }
            return m_finalLevelsList;
        }
    }
    private UIAnchor m_leftArrowAnchor {
        get { return transform.FindChild("left_arrow").GetComponent<UIAnchor>(); }
    }
    private UIAnchor m_rightArrowAnchor {
        get { return transform.FindChild("right_arrow").GetComponent<UIAnchor>(); }
    }

    private UIEventListener m_evtListenter {
        get { return GetComponent<UIEventListener>(); }
    }

    #endregion

    #region public properties
    public CharacterSpeech AzmuthWarning {
        get { return m_finalLevel.transform.FindChild("azmuth_warning").GetComponent<CharacterSpeech>(); }
    }
    #endregion

    #region general methods
    /// <summary>
    /// Reads UICamera.mainCamera at call time, so it must run after that camera exists. The three
    /// anchors are then placed at zero local offset.
    /// </summary>
    public void SetCamera() {
        m_leftArrowAnchor.uiCamera = UICamera.mainCamera;
        m_rightArrowAnchor.uiCamera = UICamera.mainCamera;
        m_bottomAnchor.uiCamera = UICamera.mainCamera;

        m_leftArrowAnchor.transform.localPosition = Vector3.zero;
        m_rightArrowAnchor.transform.localPosition = Vector3.zero;
        m_bottomAnchor.transform.localPosition = Vector3.zero;
    }

    private void Awake() {
        m_firstTween = true;
    }

    /// <summary>
    /// Stores the profile data, subscribes to hover events and applies the stored
    /// CurrentLevelSelected. Started becomes true only after these steps.
    /// </summary>
    public void Start() {
        m_profile = application.Controller.Profile.Data;
        m_evtListenter.onHover += HoverHandler;
        SelectLevel(CurrentLevelSelected);
        Started = true;
    }

    public void Hide() {
        HidePlanetInfo();
        SetLeftArrow(false);
        SetRightArrow(false);
        transform.FindChild("top_anchor/back_shadow").GetComponent<TweenScale>().delay = 0f;
        transform.FindChild("top_anchor/back_shadow").GetComponent<TweenScale>().Play(false);
        transform.FindChild("bottom_anchor/final_level/azmuth_warning/content").GetComponent<TweenAlpha>().Play(false);
        // Remove is called by name after 0.5 seconds so the reverse tweens can play before the
        // object is destroyed; renaming Remove breaks this call.
        Invoke("Remove", 0.5f);

    }
    #endregion

    #region Orion methods
    private void Remove() {
        Destroy(this.gameObject);
    }
    #endregion

    #region Planet methods
    public void ShowPlanetInfo(WorldID p_worldID = WorldID.Diamond, bool p_resetLevel = false) {
        // Asking again for the world already shown does nothing unless a reset is requested, so
        // tweens and listeners are not replayed.
        if (!m_firstTween && !p_resetLevel && m_worldID == p_worldID) return;

        m_currentLevel = m_worldColors[(int)p_worldID].ID;

        if (p_worldID != WorldID.Ship)
            m_worldID = p_worldID;

        var _finalLevelTween = m_finalLevel.GetComponent<TweenPosition>();
        var _normalTween = m_bottomAnchor.transform.FindChild("level_info").GetComponent<TweenPosition>();
        var _worldName = m_worldName.GetComponent<TweenPosition>();

        // After the first show, the world-name transition is cut to 0.1 seconds so switches
        // between worlds run quickly.
        if (!m_firstTween)
            _worldName.duration = 0.1f;

        _worldName.Play(true);

        // Ship plays the final_level panel forward and level_info in reverse; every other world
        // does the opposite.
        if (p_worldID == WorldID.Ship) {
            if (!m_firstTween) _finalLevelTween.duration = 0.1f;

            _finalLevelTween.Play(true);

            if (!m_firstTween) _normalTween.duration = 0.1f;

            _normalTween.Play(false);
        } else {
            if (!m_firstTween) _normalTween.duration = 0.1f;

            _normalTween.Play(true);

            if (!m_firstTween) _finalLevelTween.duration = 0.1f;

            _finalLevelTween.Play(false);
        }

        if (m_firstTween) {
            m_firstTween = false;
        }

        m_worldID = p_worldID;

        Color _color = m_worldColors[(int)p_worldID].PlanetColor;

        m_base.color = _color;
        m_worldName.text = LocalizationBen10.Get<string>("planetName_" + (m_worldColors[(int)p_worldID].Key)).ToUpper();
        m_levelName.color = _color;
        // The best-score text uses the world color at 70% opacity.
        m_bestScore.color = new Color(_color.r, _color.g, _color.b, 0.7f);

        LevelItem _levelItem;
        int _previousStars = 0;
        // Stars, scores and the warning text come from the controller's current world, not from
        // p_worldID.
        WorldID _currentWorld = m_controller.GetCurrentWorld();
        List<LevelItem> _levelItemsList;
        if (p_worldID == WorldID.Ship)
            _levelItemsList = FinalLevelsList;
        else
            _levelItemsList = LevelsList;

        bool _isWorldLocked = application.Controller.LevelSelect.CurrentWorldLocked;

        string _warningMessage = string.Empty;
        string _localizationKey = "text_warning_" + _currentWorld.ToString().ToLower();
        // For a locked world other than Forest, index -1 clears the highlight. Azmuth's warning is
        // shown, filled with the required alien and proto counts, and the play button is hidden. A
        // locked Forest only locks its buttons.
        if (_isWorldLocked && _currentWorld != WorldID.Forest) {
            SelectLevel(-1);
            string _wMsg = string.Format(LocalizationBen10.Get<string>(_localizationKey),
                                            application.Controller.LevelSelect.GetNumRequiredAliensForWorld(_currentWorld),
                                            application.Controller.LevelSelect.GetNumRequiredProtosForWorld(_currentWorld)).ToUpper();

            AzmuthWarning.Show(_wMsg, 10f, true);
            transform.FindChild("bottom_anchor/final_level/azmuth_warning/content").GetComponent<TweenAlpha>().Play(true);
            application.UI.MainMenu.ShowPlay(false);
        } else {
            AzmuthWarning.Hide();
        }

        for (int i = 0; i < _levelItemsList.Count; i++) {
            _levelItem = _levelItemsList[i];
            // Removing the listener before adding it keeps a single subscription per item across
            // repeated calls.
            _levelItem.RemoveListener((System.Enum)OmniverseUIEvent.LevelItemSelect, LevelItemClick);
            _levelItem.AddListener((System.Enum)OmniverseUIEvent.LevelItemSelect, LevelItemClick);

            int _stars = application.Controller.Profile.Score.GetStars(OmniverseApplication.ToLevelID(_currentWorld, i));
            int _score = application.Controller.Profile.Data.GetLevelScore(OmniverseApplication.ToLevelID(_currentWorld, i));

            // A level unlocks when the world is open and it is either the first level or the
            // previous level has at least one star. Example: stars 3, 0, 2 unlock levels 1 and 2
            // but lock level 3, even though it has stars.
            if (!_isWorldLocked) {
                if (i == 0 || _previousStars > 0) {
                    _levelItem.Unlock();
                    _levelItem.SetRank(_stars);
                    _levelItem.SetScore(_score);
                } else
                    _levelItem.Lock();
            } else
                _levelItem.Lock();

            _levelItem.Colorize(_color);
            // Stored even for locked items, so each item checks only its immediate predecessor.
            _previousStars = _stars;

            // Which level is selected depends only on the lock state and p_resetLevel, not on i.
            // Repeating the call on each pass leaves the same final highlight.
            if (_isWorldLocked && _currentWorld != WorldID.Forest) {
                SelectLevel(-1);
            } else if (p_resetLevel) {
                SelectLevel(0);
            } else {
                SelectLevel(CurrentLevelSelected);
            }
        }
    }

    /// <summary>
    /// Plays both bottom panels and the world name in reverse over 0.2 seconds with no delay. These
    /// values stay on the tweens until ShowPlanetInfo changes the durations again.
    /// </summary>
    public void HidePlanetInfo() {
        int _index = m_controller.CurrentIndex;

        var nLeveltween = m_levelInfo.GetComponent<TweenPosition>();
        var _tweenPosition = m_bottomAnchor.transform.FindChild("final_level").GetComponent<UIPanel>().GetComponent<TweenPosition>();
        var _worldName = m_worldName.GetComponent<TweenPosition>();

        nLeveltween.delay = 0f;
        nLeveltween.duration = 0.2f;
        nLeveltween.Play(false);

        _tweenPosition.delay = 0f;
        _tweenPosition.duration = 0.2f;
        _tweenPosition.Play(false);

        _worldName.delay = 0f;
        _worldName.duration = 0.2f;
        _worldName.Play(false);
    }
    #endregion

    #region Callbacks
    private void HoverHandler(GameObject p_go, bool p_isHover) {
        DebugLog("HOVER: " + p_isHover);
        if (p_isHover) {
            SlideForbiden();
        } else {
            SlideAllowed();
        }
    }

    public void SlideForbiden() {
    }

    public void SlideAllowed() {
    }

    private void LevelItemClick(BaseEvent p_evt) {
        // args is an object array whose first element is the clicked LevelItem. An item outside
        // the active list gives index -1, which leaves no button highlighted.
        LevelItem _evt = ((object[])p_evt.args)[0] as LevelItem;
        List<LevelItem> _levelItemsList;
        if (m_worldID == WorldID.Ship)
            _levelItemsList = FinalLevelsList;
        else
            _levelItemsList = LevelsList;
        int _index = _levelItemsList.IndexOf(_evt);
        SelectLevel(_index);
    }

    /// <summary>
    /// Highlights the button at p_level and clears the rest; for the match it stores the index and
    /// fills the level-name and best-score labels. With -1 or an out-of-range index, every button
    /// is cleared while CurrentLevelSelected and both labels keep their old values.
    /// </summary>
    public void SelectLevel(int p_level) {
        LevelItem _levelItem;
        List<LevelItem> _levelItemsList;
        if (m_worldID == WorldID.Ship)
            _levelItemsList = FinalLevelsList;
        else
            _levelItemsList = LevelsList;
        for (int i = 0; i < _levelItemsList.Count; i++) {
            _levelItem = _levelItemsList[i];
            if (i == p_level) {
                _levelItem.Select(true);
                CurrentLevelSelected = i;
                WorldID currentWorld = m_controller.GetCurrentWorld();
                // The key joins the current world's ID with the 1-based level number; for ID 2 and
                // index 0 it is levelName_2.1.
                m_levelName.text = LocalizationBen10.Get<string>("levelName_" + m_worldColors[(int)currentWorld].ID + "." + (i + 1)).ToLower();
                LevelID _currentLevel = OmniverseApplication.ToLevelID(currentWorld, p_level);
                m_bestScore.text = string.Format(Localization.Localize("text_levelSelection_bestScore"), application.Controller.Profile.Data.GetLevelScore(_currentLevel));

            } else {
                _levelItem.Select(false);
            }
        }
    }

    /// <summary>
    /// The arrow handlers only pass the request to the level-select controller's SelectPrevious or
    /// SelectNext.
    /// </summary>
    public void LeftArrowClick() {
        application.Controller.LevelSelect.SelectPrevious();
    }

    public void RightArrowClick() {
        application.Controller.LevelSelect.SelectNext();
    }

    public void SetLeftArrow(bool p_active) {
        m_leftArrowAnchor.gameObject.SetActive(p_active);
    }

    public void SetRightArrow(bool p_active) {
        m_rightArrowAnchor.gameObject.SetActive(p_active);
    }
    #endregion
}
