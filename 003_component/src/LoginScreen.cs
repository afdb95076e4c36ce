/*
 * Fades the login screen in or out with its TweenAlpha and fills the login, guest and warning
 * labels with localized text on each show. The two click handlers forward to the main controller's
 * login and guest actions.
 */
using UnityEngine;

public class LoginScreen : OmniverseEntity {
    private TweenAlpha m_alpha {
        get { return GetComponent<TweenAlpha>(); }
    }

    /// <summary>
    /// The labels are reassigned on every Show, so a language change takes effect the next time the
    /// screen appears.
    /// </summary>
    public void Show() {
        m_alpha.Play(true);

        UIButton _login = transform.FindChild("login_btn").GetComponent<UIButton>();
        UIButton _guest = transform.FindChild("guest_btn").GetComponent<UIButton>();

        string _text;
        _text = LocalizationBen10.Get<string>("text_Login");
        _login.transform.Find("Label").GetComponent<UILabel>().text = _text;
        _text = LocalizationBen10.Get<string>("text_PlayAsGuest");
        _guest.transform.Find("Label").GetComponent<UILabel>().text = _text;

        _text = LocalizationBen10.Get<string>("text_LoginWarning");
        transform.Find("warning").GetComponent<UILabel>().text = _text;
    }

    public void Hide() {
        m_alpha.Play(false);
    }

    void OnLoginClick() {
        application.Controller.Main.LoginButton();
    }
    void OnGuestClick() {
        application.Controller.Main.PlayAsGuestButton();
    }
}
