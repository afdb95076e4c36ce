/*
 * Runs the login step after the intro movie. Once the movie is finished, Update shows the login UI
 * to players who are not logged in and not mid-login, and hides it otherwise. When a profile is
 * logged in, it loads the title or tutorial scene depending on whether the tutorial was played.
 * Login subscribes Logged to profile loading and opens the login window through an external call;
 * playing as a guest loads the scene at once.
 */
#region

using UnityEngine;

#endregion

public class MainController : BaseController
{
    #region Variables

    public MovieController Movie;

    public string TutorialScene;
    public string TitleScene;

    public LoginScreen LoginUI;    

    private bool m_login;
    private bool m_enabledButtons;
    private bool m_trackedInit;
    #endregion

    #region Public Methods

    #endregion

    #region Private Methods

    private void Start()
    {
        m_login = false;
    }

    public void OnGUI()
    {
    }

    public void LoginButton()
    {
        Login();
    }

    public void PlayAsGuestButton()
    {
        CNGameTracking.Track("START");

        Logged(false);
    }

    private void Login()
    {
        ProfileLoader.Instance.OnProfileLoaded += Logged;
        m_login = true;
		Application.ExternalCall("AchievementModule.onOpenWindow", "login");
    }

    private void Logged(bool p_logged)
    {
        if (application.Controller.Profile.Data.PlayedTutorial) {
            application.LoadLevel(TitleScene, true);
        } else {
            application.LoadLevel(TutorialScene, true);
        }
    }

    protected void Update()
    {
        if (Movie.State != MovieController.States.FINISHED)
            return;

        // Tracked once, on the first frame after the movie finishes.
        if (!m_trackedInit) {
            m_trackedInit = true;
            CNGameTracking.Track("INIT");
        }

        if (ProfileController.IsLogged || m_login) {
            if (m_enabledButtons) {
                m_enabledButtons = false;
                LoginUI.Hide();
            }
        } else {
            if (!m_enabledButtons) {
                m_enabledButtons = true;
                LoginUI.Show();
            }
        }

        if (!ProfileController.IsLogged) return;

        Logged(true);
    }

    #endregion
}
