/*
 * Extends the generic blocking dialog to host a native web view over the area of the dialog's
 * collider. Show sets the OK button's localization key and opens the dialog in OK-only mode. It
 * then turns the collider's world bounds into screen-edge insets, loads the URL, and reveals the
 * view after the dialog's alpha tween duration. OkClick dismisses the view and hides "bg" before
 * the base handler runs.
 */
using UnityEngine;

public class WebView : GenericBlocking
{
  private UniWebView m_web;

  private void Awake()
  {
    m_web = GetComponentInChildren<UniWebView>();
  }

  public void Show(string p_url, string p_buttonKey, Callback p_callback = null)
  {
    m_ok.transform.FindChild("Label").GetComponent<UILocalize>().key = p_buttonKey;

    Show(string.Empty, Mode.OKOnly, p_callback, true);

    Vector3 min = UICamera.mainCamera.WorldToScreenPoint(m_web.collider.bounds.min);
    Vector3 max = UICamera.mainCamera.WorldToScreenPoint(m_web.collider.bounds.max);

    Debug.Log("bounds are min=" + min + " max=" + max);

    Debug.Log("load URL: " + p_url);

    m_web.url = p_url;
    m_web.Load();

    // Screen points count y up from the bottom while insets are measured from each edge, so top is
    // Screen.height - max.y and right is Screen.width - max.x; with a height of 768 and max.y of
    // 700, the top inset is 68.
    m_web.insets = new UniWebViewEdgeInsets(
      Mathf.RoundToInt(Screen.height - max.y), 
      Mathf.RoundToInt(min.x), 
      Mathf.RoundToInt(min.y), 
      Mathf.RoundToInt(Screen.width - max.x));

    // Showing only after the alpha tween's duration lets the native view appear once the dialog
    // has faded in.
    Utils.InvokeLater(m_alpha.duration, delegate()
    {
      m_web.Show();
    });

  }

  protected virtual void OkClick()
  {
    m_web.Dismiss();
    transform.FindChild("bg").gameObject.SetActive(false);
    base.OkClick();
  }
}
