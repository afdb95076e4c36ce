/*
 * Runs the title screen. Start shows the new-profile button set when the tutorial has not been
 * played, and it loads a localized logo texture. Show fades in the buttons and requests launch
 * content only on the first Show of a run, guarded by a static flag. An Update poll every tenth
 * frame shows the sign-in button only while the player is signed out. PlayClick accepts one click
 * per instance and, depending on tutorial state and on whether level selection exists, loads the
 * tutorial scene, loads the level-selection scene, or fades in place to the root menu.
 */
using UnityEngine;

public class TitleScreen : OmniverseEntity
{
  public string LevelSelectScene = "level_selection";
  public string TutorialScene = "ship_1.1";

  /// <summary>
  /// Static, so once cleared it stays false for new TitleScreen instances and scene reloads for the
  /// rest of the session.
  /// </summary>
  private static bool m_firstLaunch = true;

  /// <summary>
  /// Never reset, so after the first PlayClick this instance ignores further clicks.
  /// </summary>
  private bool m_clickedPlay;

  private UITexture m_gameLogo
  {
    get
    {
      return transform.FindChild("logo/logo").GetComponent<UITexture>();
    }
  }

  private GameObject m_centerMenu
  {
    get
    {
      return transform.FindChild("buttons/center_menu").gameObject;
    }
  }

  private GameObject m_centerMenuNewProfile
  {
    get
    {
      return transform.FindChild("buttons/center_menu_new_profile").gameObject;
    }
  }
  
  private void Start()
  {
    if (!application.Controller.Profile.Data.PlayedTutorial)
    {
      m_centerMenu.SetActive(false);
      m_centerMenuNewProfile.SetActive(true);
    }

    OnLocalize(Localization.instance);
  }

  /// <summary>
  /// Called from Start and from Show; when the localized resource path loads nothing, the logo
  /// keeps its current texture.
  /// </summary>
  private void OnLocalize(Localization loc)
  {
    Texture logoTex = Resources.Load(Localization.Localize("image_gameLogo")) as Texture;
    if (logoTex)
    {
      m_gameLogo.mainTexture = logoTex;
    }
  }

  public void SetCamera()
  {

    UIAnchor buttonPanelLeft = transform.Find("buttons/bottom_left_anchor").GetComponent<UIAnchor>();
    buttonPanelLeft.uiCamera = UICamera.mainCamera;
    buttonPanelLeft.transform.localPosition = Vector3.zero;

    UIAnchor buttonPanelRight = transform.Find("buttons/bottom_right_anchor").GetComponent<UIAnchor>();
    buttonPanelRight.uiCamera = UICamera.mainCamera;
    buttonPanelRight.transform.localPosition = Vector3.zero;

  }

  public void Show()
  {
    gameObject.SetActive(true);

    OnLocalize(Localization.instance);

    TweenAlpha alpha = transform.FindChild("buttons").GetComponent<TweenAlpha>();
    TweenAlpha logoAlpha = transform.FindChild("logo").GetComponent<TweenAlpha>();

    alpha.Play(true);

    if (m_firstLaunch)
    {
      m_firstLaunch = false;
      PlayHavenManagerWrapper.Instance.RequestContent("game_launch");
    }

    // PlayGames Sign In button
    if (PlayGameServices.isSignedIn() == false)
    {
      transform.FindChild("buttons/top_right_anchor/play_games").gameObject.SetActive(true);
    }
  }
  private void Update()
  {
    // Polling on frames 0, 10, 20 and so on keeps the sign-in button in step with sign-in changes
    // made elsewhere.
    if (Time.frameCount % 10 == 0)
    {
      transform.FindChild("buttons/top_right_anchor/play_games").gameObject.SetActive(!PlayGameServices.isSignedIn());
    }
  }
  public void Hide()
  {
    TweenAlpha alpha = transform.FindChild("buttons").GetComponent<TweenAlpha>();
    TweenAlpha logoAlpha = transform.FindChild("logo").GetComponent<TweenAlpha>();

    Remove();
  }

  public void Deactivate()
  {
    gameObject.SetActive(false);
  }

  public void Remove()
  {
    Destroy(gameObject);
  }

  private void NewGameClick()
  {
    application.UI.Modal.ResetProfile.Show();
  }

  private void PlayClick()
  {
    if (m_clickedPlay) { return; }

    m_clickedPlay = true;

    PlayHavenManagerWrapper.Instance.RequestContent("game_play");

    // A played tutorial with no level-select controller loads LevelSelectScene; with a controller,
    // the screen fades in place to the root menu; an unplayed tutorial loads TutorialScene.
    if (application.Controller.Profile.Data.PlayedTutorial && application.Controller.LevelSelect == null)
    {
      application.LoadLevel(LevelSelectScene, true);
    }
    else if (application.Controller.Profile.Data.PlayedTutorial)
    {

      float anim = 0.5f;

      float lastSpeed = TransitionControllerNGUI.instance.FadeSpeed;
      // FadeSpeed becomes 1 / 0.5 = 2 for this transition. The screen changes at 0.5 s, and the
      // earlier speed comes back at 1 s, after the fade-in has had its own 0.5 s.
      TransitionControllerNGUI.instance.FadeSpeed = 1 / anim;

      TransitionControllerNGUI.FadeOut();

      Utils.InvokeLater(anim, delegate()
          {
            application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.RootMenu);
            TransitionControllerNGUI.FadeIn();
          });

      Utils.InvokeLater(anim * 2, delegate()
          {
            TransitionControllerNGUI.instance.FadeSpeed = lastSpeed;
          });

    }
    else
    {
      application.LoadLevel(TutorialScene, true);
    }
  }

  private void MenuClick()
  {
    application.UI.Modal.CartoonMenu.Show();
  }

  private void PrivacyClick()
  {
    PlayHavenManagerWrapper.Instance.RequestContent("game_privacy");

    application.UI.Modal.ShowWebView("http://www.mobilegames.example/mobileapp/privacy.html");
  }

  private void MoreCNClick()
  {
    PlayHavenManagerWrapper.Instance.RequestContent("game_moregames");
  }
  
  private void PlayGamesClick()
  {
    PlayGameServicesWrapper.Instance.CheckSignedIn();
  }
}
