/*
 * Shows a quoted level name that fades in, stays for four seconds and then fades out. The object
 * is turned off one second after the fade-out starts.
 */
using UnityEngine;

public class LevelName : OmniverseEntity
{
    public LevelName()
    {
    }

    UIPanel m_content
    {
        get
        {
            return transform.FindChild("content").GetComponent<UIPanel>();
        }
    }

    TweenAlpha m_alpha
    {
        get
        {
            return m_content.GetComponent<TweenAlpha>();
        }
    }

    void Start()
    {
        var a = GetComponent<UIAnchor>();
        a.uiCamera = UICamera.mainCamera;
        transform.localPosition = Vector3.zero;
    }

    public void Show(string p_levelName)
    {
        transform.gameObject.SetActive(true);

        string msg;

        // A name such as abc is shown in upper case inside double quotes, as "ABC".
        string text = "\"" + p_levelName.ToUpper() + "\"";

        var level = m_content.transform.FindChild("field").GetComponent<UILabel>();
        level.text = text;
        msg = (text);

        m_alpha.Play(true);

        Invoke("Hide", 4.0f);
    }

    void Hide()
    {
        CancelInvoke("Deactivate");
        // The one-second delay lets the fade-out play before the object is turned off.
        Invoke("Deactivate", 1.0f);
        m_alpha.Play(false);
    }

    void Deactivate()
    {
        transform.gameObject.SetActive(false);
    }
}
