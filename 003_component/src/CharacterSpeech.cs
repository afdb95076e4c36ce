/*
 * Drives a speech bubble through four Show overloads: plain text with an optional close button and
 * modal background, text that hides itself after a delay, the same with close-button control, and
 * a slot-repair prompt that prices a slot from the profile. OnConfirmClick buys that slot with
 * credits. Hide is reached from the close, leave and confirm paths; it dispatches CloseModal,
 * reverses or deactivates, and zeroes the panel alpha. The slot overload stores the index, card
 * type and character that OnConfirmClick reads, so it must run before a confirm click.
 */
using UnityEngine;
using jaldatec.events;
using System;

public class CharacterSpeech : OmniverseEntity
{
    /// <summary>
    /// These three fields are set only by the slot-repair Show. OnConfirmClick uses them to pick
    /// the same slot list and index that the price was read from.
    /// </summary>
    private CharacterType m_character;
    private GameCardType m_type;
    private int m_index;

    public CharacterSpeech()
    {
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

    UIButton m_close
    {
        get
        {
            return m_content.transform.FindChild("close_btn").GetComponent<UIButton>();
        }
    }

    TweenPosition m_pos
    {
        get
        {
            return m_content.GetComponent<TweenPosition>();
        }
    }

    UIButton m_bg
    {
        get
        {
            // The background button is looked up on the shared Modal object, not under this
            // bubble. The Unity null checks below skip it when that child has no UIButton.
            return application.UI.Modal.transform.FindChild("bg").GetComponent<UIButton>();
        }
    }

    void Start()
    {
        // Binding the anchor to the main UI camera lets it place the bubble relative to the
        // screen. The local position is then reset to zero.
        m_anchor.uiCamera = UICamera.mainCamera;
        transform.localPosition = Vector3.zero;
    }

    public void Show(string p_text, bool p_hideClose = false, bool p_showBackground = false)
    {
        transform.gameObject.SetActive(true);
        m_message.text = p_text.ToUpper();

        // When the background is shown, the slide-in is skipped and only the alpha tween plays.
        if (!p_showBackground)
        {
            m_pos.Play(true);
        }

        var a = m_content.GetComponent<TweenAlpha>();

        if (a != null)
        {
            a.Reset();
            a.Play(true);
        }

        m_close.transform.gameObject.SetActive(!p_hideClose);

        if (m_bg)
        {
            m_bg.transform.gameObject.SetActive(p_showBackground);
        }
    }

    /// <summary>
    /// Hide leaves the panel alpha at 0, so this overload and the next one restore it to 1.
    /// CancelInvoke makes a repeat call restart the delay instead of keeping the older one.
    /// </summary>
    public void Show(string p_text, float p_hideTime)
    {
        transform.gameObject.SetActive(true);
        m_message.text = p_text.ToUpper();
        var panel = m_content.GetComponent<UIPanel>();
        if (panel)
        {
            panel.alpha = 1.0f;
        }
        m_pos.Play(true);
        CancelInvoke("Hide");
        Invoke("Hide", p_hideTime);
    }

    public void Show(string p_text, float p_hideTime, bool p_hideClose)
    {
        transform.gameObject.SetActive(true);
        m_message.text = p_text.ToUpper();

        // Resetting the tweens to their start lets the slide-in replay from the beginning, even
        // after an earlier Hide left them reversed.
        m_pos.Reset();

        var panel = m_content.GetComponent<UIPanel>();
        if (panel)
        {
            panel.alpha = 1.0f;
        }

        var alpha = m_content.GetComponent<TweenAlpha>();
        if (alpha)
        {
            alpha.Reset();
        }

        m_pos.Play(true);

        m_close.transform.gameObject.SetActive(!p_hideClose);
        CancelInvoke("Hide");
        Invoke("Hide", p_hideTime);
    }

    public void Show(int p_index, GameCardType p_type, CharacterType p_character = CharacterType.None)
    {
        transform.gameObject.SetActive(true);

        var btn = m_content.transform.FindChild("confirm_btn").gameObject;

        m_index = p_index;
        m_type = p_type;
        m_character = p_character;

        var m_posAlpha = m_content.GetComponent<TweenAlpha>();
        m_posAlpha.Play(true);

        if (m_bg)
        {
            m_bg.transform.gameObject.SetActive(true);
        }

        int price = 0;

        // For Attack, any character other than Ben10 uses the Rook slot list. A card type outside
        // these three leaves the price at 0.
        if (m_type == GameCardType.Alien)
            price = application.Controller.Profile.Data.AlienSlots[p_index].Price.Credits;
        else
            if (m_type == GameCardType.Attack)
            {
                if (m_character == CharacterType.Ben10)
                {
                    price = application.Controller.Profile.Data.Ben10AttackSlots[p_index].Price.Credits;
                }
                else
                {
                    price = application.Controller.Profile.Data.RookAttackSlots[p_index].Price.Credits;
                }
            }
            else
                if (m_type == GameCardType.Consumable)
                {
                    price = application.Controller.Profile.Data.ConsumableSlots[p_index].Price.Credits;
                }

        // A price equal to the balance is allowed. For example, a 500-credit slot with 300 credits
        // shows the not-enough message and hides the confirm button, while 500 against 500 shows
        // the button.
        if (price > application.Controller.Profile.Data.Money.Credits)
        {
            m_message.text = Localization.Localize("message_notEnoughCreditsToFixSlot").ToUpper();
            btn.transform.gameObject.SetActive(false);
        }
        else
        {
            m_message.text = Localization.Localize("message_fixOmnitrixSlot").ToUpper();
            btn.transform.gameObject.SetActive(true);
        }

        m_content.transform.FindChild("price").GetComponent<UILabel>().text = price.ToString();
    }

    public void Hide()
    {
        // CloseModal is dispatched on every Hide call, before any visual change.
        Dispatch(new BaseEvent(OmniverseUIEvent.CloseModal));
        if (m_pos != null)
        {
            m_pos.Play(false);
        }
        else
        {
            transform.gameObject.SetActive(false);
        }

        if (m_bg != null)
        {
            m_bg.transform.gameObject.SetActive(false);
        }

        CancelInvoke("Deactivate");

        var panel = m_content.GetComponent<UIPanel>();
        if (panel)
        {
            panel.alpha = 0.0f;
        }

        var alpha = m_content.GetComponent<TweenAlpha>();
        if (alpha)
        {
            alpha.Reset();
        }

        Deactivate();
    }

    void OnCloseClick()
    {
        Hide();
    }

    void Deactivate()
    {
        transform.gameObject.SetActive(false);
    }

    void OnConfirmClick()
    {
        // SystemError is kept when the stored type matches none of the branches, and then no
        // purchase is attempted.
        var error = OmniverseProfileController.PurchaseError.SystemError;

        if (m_type == GameCardType.Alien)
            error = application.Controller.Profile.PurchaseSlot(
                application.Controller.Profile.Data.AlienSlots[m_index],
                OmniverseProfileController.Currency.Credit);
        else

        if (m_type == GameCardType.Consumable)
        {
            error = application.Controller.Profile.PurchaseSlot(
                application.Controller.Profile.Data.ConsumableSlots[m_index],
                OmniverseProfileController.Currency.Credit);
        }
        else
            if (m_type == GameCardType.Attack)
            {
                if (m_character == CharacterType.Ben10)
                {
                    error = application.Controller.Profile.PurchaseSlot(
                        application.Controller.Profile.Data.Ben10AttackSlots[m_index],
                        OmniverseProfileController.Currency.Credit);
                }
                else
                {
                    error = application.Controller.Profile.PurchaseSlot(
                        application.Controller.Profile.Data.RookAttackSlots[m_index],
                        OmniverseProfileController.Currency.Credit);
                }
            }

        // Only Success dispatches PurchaseSuccess and closes the bubble. Any other result leaves
        // it open, and the money display is refreshed in every case.
        switch (error)
        {
            case OmniverseProfileController.PurchaseError.Success:
                Dispatch(new BaseEvent(OmniverseUIEvent.PurchaseSuccess));
                Hide();
                break;
        }

        application.UI.MainMenu.UpdateMoney();
    }

    void OnLeaveClick()
    {
        Hide();
        // Control passes to level selection after the bubble is closed.
        application.UI.OnLevelSelectionClick();
    }
}
