/*
 * Drives a settings panel whose sound, voice-over, omni and big-head checkboxes mirror flags on
 * the profile. Which right-hand group holds the first three boxes depends on KilledPsychobos,
 * while the big-head box is always read from the post-game group. Start copies profile values into
 * the boxes. OnActivate copies all four back, mutes audio when sound is off, notifies achievements
 * and sends a sound on or off click event. Show and Hide play the content tweens and show or hide
 * the language list, and Hide also destroys the whole object half a second later.
 */
using UnityEngine;

public class SettingsScreen : OmniverseEntity
{
  private UIAnchor m_anchor
  {
    get
    {
      return GetComponent<UIAnchor>();
    }
  }

  private UIPanel m_content
  {
    get
    {
      return transform.FindChild("content").GetComponent<UIPanel>();
    }
  }

  private TweenScale m_scale
  {
    get
    {
      return m_content.GetComponent<TweenScale>();
    }
  }

  private TweenAlpha m_alpha
  {
    get
    {
      return m_content.GetComponent<TweenAlpha>();
    }
  }

  private Transform m_buttons
  {
    get
    {
      return m_content.transform.FindChild("_buttons").GetComponent<Transform>();
    }
  }

  private GameObject m_rightPreGame
  {
    get
    {
      return m_content.transform.FindChild("_right").gameObject;
    }
  }

  private GameObject m_rightPostGame
  {
    get
    {
      return m_content.transform.FindChild("_right_postGame").gameObject;
    }
  }

  /// <summary>
  /// Evaluated on every access, so if KilledPsychobos changes while the screen is open, the
  /// checkboxes are read from the other group from then on.
  /// </summary>
  private GameObject m_right
  {
    get
    {
      return application.Controller.Profile.Data.KilledPsychobos ? m_rightPostGame : m_rightPreGame;
    }
  }

  private UICheckbox m_fxCheck
  {
    get
    {
      return m_right.transform.FindChild("0_sfx/fx_check").GetComponent<UICheckbox>();
    }
  }

  private UICheckbox m_voiceCheck
  {
    get
    {
      return m_right.transform.FindChild("1_voiceover/fx_check").GetComponent<UICheckbox>();
    }
  }

  private UICheckbox m_omniCheck
  {
    get
    {
      return m_right.transform.FindChild("2_omnilink/fx_check").GetComponent<UICheckbox>();
    }
  }

  private UICheckbox m_bigHeadCheck
  {
    get
    {
      return m_rightPostGame.transform.FindChild("3_bighead/fx_check").GetComponent<UICheckbox>();
    }
  }

  private void Start()
  {
    m_anchor.uiCamera = UICamera.mainCamera;
    transform.localPosition = Vector3.zero;

    // Only the group chosen now is activated; the other keeps the active state it has in the
    // scene.
    m_right.SetActive(true);

    m_fxCheck.isChecked = application.Controller.Profile.Sound;
    m_voiceCheck.isChecked = application.Controller.Profile.VoiceOvers;
    m_omniCheck.isChecked = application.Controller.Profile.OmniLink;
    m_bigHeadCheck.isChecked = application.Controller.Profile.BigHeadMode;
  }

  public void Show()
  {
    m_scale.Play(true);
    m_alpha.Play(true);

    m_content.transform.FindChild("language").GetComponent<LanguageSettings>().Show();

  }

  public void Hide()
  {
    m_scale.Play(false);
    m_alpha.Play(false);

    m_content.transform.FindChild("language").GetComponent<LanguageSettings>().Hide();

    // The reverse tweens get 0.5 seconds to play before Remove destroys the object, so a hidden
    // instance cannot be shown again.
    Invoke("Remove", 0.5f);
  }

  private void Remove()
  {
    Destroy(gameObject);
  }

  private void FxCheckCHange()
  {
    m_fxCheck.isChecked = application.Controller.Profile.Data.Music;
  }

  private void MusicCheckCHange()
  {
  }

  private void ResetProfileClick()
  {
    application.UI.Modal.ResetProfile.Show();
  }

  private void CNMenuClick()
  {
    application.UI.Modal.CartoonMenu.Show();
  }

  private void SaveGameClick()
  {
    DebugLog("SAVE");

    if (application.Controller.Profile != null)
    {
      application.Controller.Profile.SaveProfile();
    }

    // The saved message appears even when there is no profile to save.
    application.UI.Modal.ShowGenericBlocking("message_gameSaved", GenericBlocking.Mode.OKOnly, null);
  }

  private void OnActivate()
  {
    // All four boxes are read on every call, so each OnActivate rewrites every profile flag, not
    // only the one that changed.
    AudioController.Mute(!m_fxCheck.isChecked);
    application.Controller.Profile.Sound = m_fxCheck.isChecked;
    application.Controller.Profile.VoiceOvers = m_voiceCheck.isChecked;
    application.Controller.Profile.OmniLink = m_omniCheck.isChecked;
    application.Controller.Profile.BigHeadMode = m_bigHeadCheck.isChecked;

    application.Controller.Achievement.Notify(GameEventType.ChangeSettings);

    if (application.Controller.Profile.Sound)
    {
      BangoManager.Instance.SendClickEvent("Home", "SFX on");
    }
    else
    {
      BangoManager.Instance.SendClickEvent("Home", "SFX off");
    }
  }

  public void CloseClick()
  {
    Hide();
    // Hide starts the fade and the scheduled destroy before the main menu switches back to
    // LastScreen.
    application.UI.MainMenu.ChangeScreen(application.UI.MainMenu.LastScreen);
  }

  private void ExitConfirmationCallback(int p_answer)
  {
    // Answer 0 is treated as confirmation and loads "start_menu"; any other answer leaves the game
    // where it is.
    if (p_answer == 0)
    {
      application.LoadLevel("start_menu", true, "start_menu");
    }
  }

  private void HomeClick()
  {
    application.UI.Modal.ShowGenericBlocking("message_leaveGameWarning", GenericBlocking.Mode.YesOrNo, ExitConfirmationCallback);
  }

}
