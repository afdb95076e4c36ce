/*
 * Shows a short message in a panel that slides in with its TweenPosition. The panel slides back
 * out after three seconds, or sooner when the close button is pressed.
 */
using UnityEngine;

public class AzmuthModal : OmniverseEntity
{
    public AzmuthModal()
    {
    }

    UILabel m_message
    {
        get
        {
            return transform.FindChild("message").GetComponent<UILabel>();
        }
    }

    TweenPosition m_pos
    {
        get
        {
            return GetComponent<TweenPosition>();
        }
    }

    UIButton m_close
    {
        get
        {
            return transform.FindChild("close").GetComponent<UIButton>();
        }
    }

    UILabel m_baloonText
    {
        get
        {
            return transform.FindChild("baloon_txt").GetComponent<UILabel>();
        }
    }

    UISprite m_baloon
    {
        get
        {
            return transform.FindChild("baloon").GetComponent<UISprite>();
        }
    }

    public string Message
    {
        set
        {
            m_message.text = value;
        }
    }

    void Start()
    {

    }

    public void Show(string p_msg)
    {
        Message = p_msg;

        m_pos.Play(true);
        Invoke("Hide", 3.0f);
    }

    public void Hide()
    {
        m_pos.Play(false);
    }

    public void CloseClick()
    {
        // Dropping the scheduled Hide stops the reverse tween from playing again three seconds
        // later, after the user has already closed the panel.
        CancelInvoke("Hide");
        Hide();
    }
}
