/*
 * A blocking dialog that shows a localized message with either a single OK button or a Yes/No
 * pair. It turns on the shared modal background and scales and fades its content in. The pressed
 * button hides the dialog and reports to the stored callback: 0 for OK or Yes, 1 for No. Each Show
 * moves the background's first child 100 units back and each Hide moves it forward again, so the
 * two calls must stay paired.
 */
using UnityEngine;

public class GenericBlocking : OmniverseEntity
{
    /// <summary>
    /// When true, the background stays on after an OK click; Yes and No clicks hide it either way.
    /// </summary>
    public bool KeepBgOn = false;

    public enum Mode
    {
        OKOnly,
        YesOrNo
    }

    public delegate void Callback(int p_answer);

    private Callback m_callback;

    UIAnchor m_anchor
    {
        get
        {
            return GetComponent<UIAnchor>();
        }
    }

    UIPanel m_content
    {
        get
        {
            return transform.FindChild("content").GetComponent<UIPanel>();
        }
    }

    protected TweenScale m_scale
    {
        get
        {
            return m_content.GetComponent<TweenScale>();
        }
    }

    protected TweenAlpha m_alpha
    {
        get
        {
            return m_content.GetComponent<TweenAlpha>();
        }
    }

    UILocalize m_message
    {
        get
        {
            return m_content.transform.FindChild("message").GetComponent<UILocalize>();
        }
    }

    protected GameObject m_ok
    {
        get
        {
            return m_content.transform.Find("ok").gameObject;
        }
    }

    protected GameObject m_yes
    {
        get
        {
            return m_content.transform.Find("yes").gameObject;
        }
    }

    protected GameObject m_no
    {
        get
        {
            return m_content.transform.Find("no").gameObject;
        }
    }

    UIButton m_bg
    {
        get
        {
            return application.UI.Modal.transform.FindChild("bg").GetComponent<UIButton>();
        }
    }

    void Start()
    {
        m_anchor.uiCamera = UICamera.mainCamera;
        transform.localPosition = new Vector3(0f, 0f, -400f);
    }

    /// <summary>
    /// The general Show would overwrite these captions with the defaults, so this overload passes
    /// overrideCaptions as true to keep the custom keys.
    /// </summary>
    public void Show(string p_messageKey, string p_button0key, string p_button1key, Callback p_callback = null)
    {
        m_yes.transform.FindChild("Label").GetComponent<UILocalize>().key = p_button0key;
        m_no.transform.FindChild("Label").GetComponent<UILocalize>().key = p_button1key;

        Show(p_messageKey, Mode.YesOrNo, p_callback, true);
    }

    public void Show(string p_messageKey, Mode p_mode = Mode.OKOnly, Callback p_callback = null, bool overrideCaptions = false)
    {
        transform.gameObject.SetActive(true);

        m_message.key = p_messageKey;
        if (!overrideCaptions)
        {
            m_ok.transform.FindChild("Label").GetComponent<UILocalize>().key = "text_ok";
            m_yes.transform.FindChild("Label").GetComponent<UILocalize>().key = "text_yes";
            m_no.transform.FindChild("Label").GetComponent<UILocalize>().key = "text_no";
        }

        switch (p_mode)
        {
            case Mode.OKOnly:
                m_ok.SetActive(true);
                m_yes.SetActive(false);
                m_no.SetActive(false);
                break;
            case Mode.YesOrNo:
                m_ok.SetActive(false);
                m_yes.SetActive(true);
                m_no.SetActive(true);
                break;
        }

        m_callback = p_callback;

        m_bg.transform.gameObject.SetActive(true);

        m_scale.Play(true);
        m_alpha.Play(true);

        // The z offset moves by -100 on each Show. Two Shows without a Hide leave the child 200
        // units back.
        application.UI.Modal.m_bg.transform.GetChild(0).localPosition -= 100f * Vector3.forward;

        CancelInvoke("Deactivate");
    }

    public void Hide(bool p_considerKeepBgOn = false)
    {
        m_scale.Play(false);
        m_alpha.Play(false);

        // The background is hidden unless KeepBgOn and p_considerKeepBgOn are both true, and only
        // OkClick passes true.
        if (!KeepBgOn || !p_considerKeepBgOn)
        {
            m_bg.transform.gameObject.SetActive(false);
        }

        application.UI.Modal.m_bg.transform.GetChild(0).localPosition += 100f * Vector3.forward;

        CancelInvoke("Deactivate");
        // Deactivate waits for the fade-out duration. Cancelling first keeps only one deactivation
        // pending.
        Invoke("Deactivate", m_alpha.duration);
    }

    private void Deactivate()
    {
        transform.gameObject.SetActive(false);
    }

    protected void OkClick()
    {
        // Hide runs before the callback, so a callback that calls Show again cancels the pending
        // Deactivate and the dialog stays visible.
        Hide(true);
        if (m_callback != null)
        {
            m_callback(0);
        }
    }

    void YesClick()
    {
        Hide();
        if (m_callback != null)
        {
            m_callback(0);
        }
    }

    void NoClick()
    {
        Hide();
        if (m_callback != null)
        {
            m_callback(1);
        }
    }
}
