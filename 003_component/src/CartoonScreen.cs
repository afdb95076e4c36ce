using UnityEngine;

public class CartoonScreen : OmniverseEntity
{
	#region GUIELEMENTS

	private UITexture m_gameLogo
	{
		get
		{
			return transform.FindChild("game_logo").GetComponent<UITexture>();
		}
	}

	private UIAnchor m_topLeftAnchor
	{
		get
		{
			return transform.FindChild("top_left_anchor").GetComponent<UIAnchor>();
		}
	}

	#endregion


	public void Show()
	{
		Texture t_logo = Resources.Load(Localization.Localize("image_gameLogoSmall") + "_sml") as Texture;
		if(t_logo)
		{
			m_gameLogo.mainTexture = t_logo;
		}

		m_topLeftAnchor.transform.localPosition = Vector3.zero;

		transform.gameObject.SetActive(true);

		// Aqui sale el icono de G (de Google+)
		transform.FindChild("leaderboards/icon").GetComponent<UISprite>().spriteName = "google_icon";
		transform.FindChild("achievements/icon").GetComponent<UISprite>().spriteName = "google_icon";
	}

	private void ShowNookMenu()
	{
		transform.FindChild("instructions").position = transform.FindChild("achievements").position;

		transform.FindChild("leaderboards").gameObject.SetActive(false);
		transform.FindChild("achievements").gameObject.SetActive(false);
	}

	public void Hide()
	{
		transform.gameObject.SetActive(false);
	}
	
	private void GameCenterClick()
	{
		application.Controller.Achievement.UpdateAchievementsOnGameCenter();

		PlayHavenManagerWrapper.Instance.RequestContent("game_gamecenter");
		
		PlayGameServicesWrapper.Instance.ShowAchievements();
	}

	private void MoreGamesClick()
	{
		BangoManager.Instance.onPageView("Game", "More games button clicked");
		
		PlayHavenManagerWrapper.Instance.RequestContent("game_moregames");
	}

	private void PrivacyPolicyClick()
	{
		PlayHavenManagerWrapper.Instance.RequestContent("game_privacy");

		application.UI.Modal.ShowWebView("http://www.publisher.example/mobileapp/privacy.html");
		
		Hide();
	}

	private void SettingsClick()
	{
		Invoke("Hide", 0.01f);

		application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.Settings);
	}

	private void CreditsClick()
	{
		Hide();
		application.UI.Modal.Credits.Show();
	}

	private void TermsClick()
	{
		// GENERIC
		application.UI.Modal.ShowWebView("http://www.publisher.example/mobileapp/tos.html");
		
		Hide();
	}

	private void RateClick()
	{
		#if !UNITY_IPHONE
		Application.OpenURL("market://details?id=com.example.game");
		#endif
	}

	private void CloseClick()
	{
		if(Application.loadedLevelName == "start_menu")
			application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.Title);
		
		Hide();
	}

	private void InstructionsClick()
	{
		application.UI.Modal.Instructions.Show();
		Utils.InvokeLater(0.1f, () => Hide());
	}

	private void LeaderboardsClick()
	{
		application.Controller.Achievement.UpdateLeaderboardsOnGameCenter();
		
		PlayHavenManagerWrapper.Instance.RequestContent("game_gamecenter");
		
		PlayGameServicesWrapper.Instance.ShowAllLeaderboard();
	}
}
