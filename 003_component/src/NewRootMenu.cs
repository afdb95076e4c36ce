/*
 * Fades a root menu in and out under its "content" child and slides two child figures with
 * position tweens as it does so. Show hides ShipStuff, starts the panel at alpha 0, enables the
 * collected UIAnchors and plays the tweens forward. Hide plays the tweens backward and disables
 * the panel after a delay. PlayClick and HomeClick hide the menu before handing over to level
 * selection; HomeClick wraps the change in a fade that lasts one second.
 */
using UnityEngine;

public class NewRootMenu : OmniverseEntity
{
  public Transform ShipStuff;

  /// <summary>
  /// Filled once in Awake with the UIAnchors that are active under this object at that moment; Show
  /// re-enables them.
  /// </summary>
  private UIAnchor[] m_anchors;

  /// <summary>
  /// Looked up on every access, so a missing "content" child fails wherever the property is used.
  /// </summary>
  private TweenAlpha m_alpha
  {
    get
    {
      return transform.FindChild("content").GetComponent<TweenAlpha>();
    }
  }

  private UIPanel m_panel
  {
    get
    {
      return transform.FindChild("content").GetComponent<UIPanel>();
    }
  }

  private void SetAnchorsActive(bool p_active)
  {
    foreach (UIAnchor i in m_anchors)
    {
      i.enabled = p_active;
    }
  }

  public void PlayClick()
  {
    Hide(true);
    application.Controller.LevelSelect.CurrentIndex = 0;
    application.Controller.LevelSelect.ToLevelSelection();
  }

  public void HomeClick()
  {
    TransitionControllerNGUI.FadeOut();
    Hide();
    Utils.InvokeLater(1f, delegate()
    {
      application.Controller.LevelSelect.ShowTitle();
      TransitionControllerNGUI.FadeIn();
    });
  }

  public void Show()
  {

    ShipStuff.gameObject.SetActive(false);

    m_panel.alpha = 0;

    SetAnchorsActive(true);

    transform.localPosition = Vector3.zero;

    transform.FindChild("content/right_anchor/center_menu/ben10").GetComponent<TweenPosition>().Play(true);
    transform.FindChild("content/right_anchor/center_menu/rook").GetComponent<TweenPosition>().Play(true);
    m_panel.gameObject.SetActive(true);
    m_alpha.Play(true);

  }

  public void Hide(bool p_slide = false, bool p_instant = false)
  {
    float alphaDelay = m_alpha.delay;
    float alphaDuration = m_alpha.duration;

    m_alpha.Play(false);
    transform.FindChild("content/right_anchor/center_menu/ben10").GetComponent<TweenPosition>().Play(false);
    transform.FindChild("content/right_anchor/center_menu/rook").GetComponent<TweenPosition>().Play(false);

    // An instant hide disables the panel after exactly the alpha tween's delay plus its duration;
    // otherwise it waits a fixed one second.
    if (p_instant)
    {
      Utils.InvokeLater(m_alpha.delay + m_alpha.duration, delegate
      {
        m_panel.gameObject.SetActive(false);
      });
    }
    else
    {
      Utils.InvokeLater(1f, delegate
      {
        m_panel.gameObject.SetActive(false);
      });
    }

    m_alpha.delay = alphaDelay;
    m_alpha.duration = alphaDuration;
  }

  private void Awake()
  {
    m_anchors = GetComponentsInChildren<UIAnchor>();
  }
  
}
