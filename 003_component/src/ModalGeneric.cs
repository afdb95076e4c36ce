/*
 * Places a message panel on one of eight screen sides or corners by setting the anchor side and an
 * offset for the content, then fades it in. The other three Show overloads each do one extra step:
 * cast an int to a position, load an image, or set the close button. They then call the overload
 * with a fade-out time using two arguments, so it gets 0 and never hides on its own. Hide fades
 * out, deactivates after half a second and dispatches CloseModal.
 */
using UnityEngine;
using jaldatec.events;

public class ModalGeneric : OmniverseEntity
{
    public ModalGeneric()
    {
    }

    /// <summary>
    /// Values count up from 0 in declaration order, so the int overload maps 0 to None, 1 to Left
    /// and 8 to BottomRight.
    /// </summary>
    public enum ModalPosition
    {
        None,
        Left,
        Right,
        Top,
        TopLeft,
        TopRight,
        Bottom,
        BottomLeft,
        BottomRight
    }

    UIAnchor m_anchor
    {
        get
        {
            return transform.GetComponent<UIAnchor>();
        }
    }

    GameObject m_content
    {
        get
        {
            return transform.FindChild("content").gameObject;
        }
    }

    UILabel m_message
    {
        get
        {
            return m_content.transform.FindChild("message").GetComponent<UILabel>();
        }
    }

    UILabel m_symbol
    {
        get
        {
            return m_content.transform.FindChild("symbol").GetComponent<UILabel>();
        }
    }

    UISprite m_base
    {
        get
        {
            return m_content.transform.FindChild("base").GetComponent<UISprite>();
        }
    }

    UIButton m_close
    {
        get
        {
            return m_content.transform.FindChild("close_btn").GetComponent<UIButton>();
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
        m_anchor.uiCamera = UICamera.mainCamera;
        transform.localPosition = Vector3.zero;
    }

    public void Show(string p_message, int p_pos)
    {
        transform.gameObject.SetActive(true);
        ModalPosition pos = (ModalPosition)p_pos;
        Show(p_message, pos);
    }

    public void Show(string p_message, ModalPosition p_pos, bool p_hideClose)
    {
        transform.gameObject.SetActive(true);
        Show(p_message, p_pos);
        // This runs after the inner Show has turned the close button on, so the flag given here
        // decides the final state.
        m_close.transform.gameObject.SetActive(!p_hideClose);
    }

    public void Show(string p_message, string p_image, ModalPosition p_pos)
    {
        transform.gameObject.SetActive(true);
        var img = m_content.transform.FindChild("image").GetComponent<UITexture>();
        // When no Texture2D is found at that Resources path, the cast gives null and the image
        // gets no texture.
        img.mainTexture = Resources.Load(p_image, typeof(Texture2D)) as Texture2D;

        Show(p_message, p_pos);
    }

    public void Show(string p_message, ModalPosition p_pos, float p_fadeOutTime = 0)
    {
        transform.gameObject.SetActive(true);

        m_close.transform.gameObject.SetActive(true);

        // Alpha starts at 0, so the fade-in begins from invisible even if a previous fade-out was
        // cut off.
        m_alpha.alpha = 0;

        // Offsets point inward from the anchored edge. Bottom lifts the content by 300, Left moves
        // it 420 to the right, and the right-side positions use -450. None matches no case and
        // keeps the previous anchor side and content position.
        switch (p_pos)
        {
            case ModalPosition.Bottom:
                m_anchor.side = UIAnchor.Side.Bottom;
                m_content.transform.localPosition = new Vector3(0, 300, 0);
                break;
            case ModalPosition.BottomLeft:
                m_anchor.side = UIAnchor.Side.BottomLeft;
                m_content.transform.localPosition = new Vector3(400, 200, 0);
                break;
            case ModalPosition.BottomRight:
                m_anchor.side = UIAnchor.Side.BottomRight;
                m_content.transform.localPosition = new Vector3(-450, 200, 0);
                break;
            case ModalPosition.Top:
                m_anchor.side = UIAnchor.Side.Top;
                m_content.transform.localPosition = new Vector3(0, -300, 0);
                break;
            case ModalPosition.TopLeft:
                m_anchor.side = UIAnchor.Side.TopLeft;
                m_content.transform.localPosition = new Vector3(420, -300, 0);
                break;
            case ModalPosition.TopRight:
                m_anchor.side = UIAnchor.Side.TopRight;
                m_content.transform.localPosition = new Vector3(-450, -300, 0);
                break;
            case ModalPosition.Left:
                m_anchor.side = UIAnchor.Side.Left;
                m_content.transform.localPosition = new Vector3(420, 0, 0);
                break;
            case ModalPosition.Right:
                m_anchor.side = UIAnchor.Side.Right;
                m_content.transform.localPosition = new Vector3(-450, 0, 0);
                break;
        }

        m_alpha.Play(true);

        CancelInvoke("Deactivate");
        CancelInvoke("Hide");
        // A time of zero means Hide is never scheduled, and the panel stays until the close button
        // is pressed.
        if (p_fadeOutTime != 0)
        {
            Invoke("Hide", p_fadeOutTime);
        }

        m_message.text = p_message.ToUpper();
    }

    public void Hide()
    {
        CancelInvoke("Deactivate");
        Invoke("Deactivate", 0.5f);
        m_alpha.Play(false);

        Dispatch(new BaseEvent(OmniverseUIEvent.CloseModal));
    }

    void OnCloseClick()
    {
        TouchReceiver.BlockTouches();
        Hide();
    }

    private void Deactivate()
    {
        transform.gameObject.SetActive(false);
    }
}
