/*
 * Checks that each service wrapper forwards to its fake native layer by comparing the fake's
 * recorded calls, in order, with an expected list. The logs are static, so the constructor empties
 * them. Frames lets startup code run before calls are made. Sign-in state and platform settings
 * are static too, and each test that needs them sets them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartTests : EngineTest
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts with empty call logs; the
	/// platform and iPhone generation are not reset here.
	/// </summary>
	public PartTests()
	{
		AndroidJavaObject.calls.Clear();
		PlayGameServices.Reset();
		AGSClient.calls.Clear();
		CrittercismAndroid.calls.Clear();
	}

	[Fact]
	public void BangoSessionEventsAndPausesReachTheAgent()
	{
		Application.platform = RuntimePlatform.Android;
		BangoManager bango = BangoManager.Instance;
		Frames(1);
		bango.SendEvent("Shop");
		bango.SendEvent("Gems", "100");
		bango.SendEvent("Buy", "Gems", "100");
		bango.SendClickEvent("Play", "Title");
		bango.onPageView("Title", "Main");
		// Pausing and then resuming records the idle start and end events, and Quit records the
		// session end.
		Engine.Pause(true);
		Engine.Pause(false);
		Engine.Quit();
		// On iOS an iPad gets the iPad key, any other device the iPhone key.
		Application.platform = RuntimePlatform.IPhonePlayer;
		iPhoneSettings.generation = iPhoneGeneration.iPad1Gen;
		// Each Init starts a session with the key for the current generation, and the call is
		// logged at the end of the same Android call list.
		bango.Init();
		iPhoneSettings.generation = iPhoneGeneration.iPhone;
		bango.Init();
		iPhoneSettings.generation = iPhoneGeneration.Unknown;
		const string agent = "com.bango.android.BangoAgent.";
		Assert.Equal(new[]
		{
			agent + "onStartSession(null, YOUR_BANGO_APP_KEY)",
			agent + "onEvent(BGO_APP_SESSION_START)",
			agent + "onEvent(Shop)",
			agent + "onEvent(Gems, 100)",
			agent + "onEvent(Buy, Gems, 100)",
			agent + "onEvent(Click, Play, Title)",
			agent + "onEvent(BGO_APP_PAGEVIEW, Title, Main)",
			agent + "onEvent(BGO_APP_IDLE_START)",
			agent + "onEvent(BGO_APP_IDLE_END)",
			agent + "onEvent(BGO_APP_SESSION_END)",
			agent + "onStartSession(null, YOUR_BANGO_IPAD_APP_KEY)",
			agent + "onStartSession(null, YOUR_BANGO_IPHONE_APP_KEY)"
		}, AndroidJavaObject.calls.Select(c => c.ToString()));
	}

	[Fact]
	public void PlayHavenRequestsReachTheManagerButNotEmptyOnes()
	{
		// No PlayHavenManager exists yet, so this request is not recorded; of the three later
		// requests, the empty and null names are dropped.
		PlayHavenManagerWrapper.Instance.RequestContent("title_screen_reward");
		PlayHavenManager manager = new GameObject("PlayHavenManager").AddComponent<PlayHavenManager>();
		PlayHavenManagerWrapper.Instance.RequestContent("title_screen_reward");
		PlayHavenManagerWrapper.Instance.RequestContent("");
		PlayHavenManagerWrapper.Instance.RequestContent(null);
		Assert.Equal(new[] { "title_screen_reward" }, manager.requests);
	}

	[Fact]
	public void PlayGamesPostsScoresAndAchievementsOnlyWhenSignedIn()
	{
		PlayGameServicesWrapper games = PlayGameServicesWrapper.Instance;
		Frames(1);
		// Before sign-in these reach no call. After it, Score maps to its leaderboard id and Gems
		// passes as is; TrueHero at 100% unlocks, Brainpower increments by 3 and FillErUp records
		// nothing.
		games.PostScore("Score", 120);
		games.ReportAchievement("TrueHero", 1, 100f);
		PlayGameServices.SignIn();
		games.PostScore("Score", 120);
		games.PostScore("Gems", 5);
		games.ReportAchievement("TrueHero", 1, 100f);
		games.ReportAchievement("Brainpower", 3, 40f);
		games.ReportAchievement("FillErUp", 1, 100f);
		Assert.Equal(new[]
		{
			"init(YOUR_CLIENT_ID, True, True, True)",
			"submitScore(YOUR_LEADERBOARD_ID_SCORE, 120)",
			"submitScore(Gems, 5)",
			"unlockAchievement(YOUR_ACHIEVEMENT_ID_TRUE_HERO, True)",
			"incrementAchievement(YOUR_ACHIEVEMENT_ID_BRAINPOWER, 3)"
		}, PlayGameServices.calls);
	}

	[Fact]
	public void PlayGamesShowsOnlyWhenSignedInAndOtherwiseSignsIn()
	{
		PlayGameServicesWrapper games = PlayGameServicesWrapper.Instance;
		Frames(1);
		// With the startup init cleared, the log shows that each show call made while signed out
		// inits again and authenticates instead of showing.
		PlayGameServices.calls.Clear();
		games.ShowAllLeaderboard();
		games.ShowAchievements();
		PlayGameServices.SignIn();
		games.ShowAllLeaderboard();
		games.ShowAchievements();
		Assert.Equal(new[]
		{
			"init(YOUR_CLIENT_ID, True, True, True)",
			"authenticate()",
			"init(YOUR_CLIENT_ID, True, True, True)",
			"authenticate()",
			"showLeaderboards()",
			"showAchievements()"
		}, PlayGameServices.calls);
	}

	[Fact]
	public void GameCenterShowsThroughThePlayGamesManagerAndGameCircleReachesNoService()
	{
		new GameObject("PlayGameServicesManager").AddComponent<PlayGameServicesManager>();
		PlayGameServices.SignIn();
		// Made before the first frame, these add nothing to the log, and the GameCircle calls
		// reach no AGSClient call either.
		GameCenterWrapper.Instance.PostScore("Score", 120);
		GameCenterWrapper.Instance.ReportAchievement("TrueHero", 100f);
		GameCircleWrapper.Instance.PostScore("Score", 120);
		GameCircleWrapper.Instance.ReportAchievement("TrueHero", 1, 100f);
		GameCircleWrapper.Instance.ShowAllLeaderboard();
		GameCircleWrapper.Instance.ShowAchievements();
		Frames(1);
		GameCenterWrapper.Instance.ShowLeaderboards();
		GameCenterWrapper.Instance.ShowAchievements();
		Assert.Equal(new[] { "init(YOUR_APP_ID, True, True, True)", "showLeaderboards()", "showAchievements()" }, PlayGameServices.calls);
		Assert.Empty(AGSClient.calls);
	}

	[Fact]
	public void CrittercismInitInitialisesAndRemovesItself()
	{
		GameObject go = new GameObject("Crittercism");
		go.AddComponent<CrittercismInit>();
		Frames(1);
		Assert.Equal("Init(YOUR_CRITTERCISM_APP_ID, False, False, )", CrittercismAndroid.calls[0]);
		Assert.Null(go.GetComponent<CrittercismInit>());
		// Unity's overloaded comparison treats a destroyed object as null, so this shows the
		// GameObject survives and only the component was removed.
		Assert.True(go != null);
	}
}
