/*
 * Shows the end-of-level screen. Show sends a negative score straight to the game-over panel;
 * otherwise LevelEndCR steps through the missions panel, an optional reward modal and sale pop-up,
 * then the results panel with its stat rows revealed in turn. When the coroutine ends it sets
 * m_showing, after which Update counts the shown score up to the stored one and lights stars as
 * thresholds are passed. Hide stops the count and destroys the object, and OnDestroy releases the
 * background texture Show loaded.
 */
using UnityEngine;
using System.Collections;

public class EndGameScreen : OmniverseEntity
{
	public float MissionScreenDelay = 3.0f;

	public GameCard RewardCard;

	/// <summary>
	/// These properties search the hierarchy on every access without caching, so a renamed child
	/// gives a null reference where it is used.
	/// </summary>
	private UIAnchor m_center_anchor { get { return transform.FindChild("center_anchor").GetComponent<UIAnchor>(); } }
	private UIAnchor m_bottom_right_anchor { get { return transform.FindChild("bottom_right_anchor").GetComponent<UIAnchor>(); } }
	private GameObject m_content { get { return transform.FindChild("level_complete").gameObject; } }
	private GameObject m_screen0 { get { return m_content.transform.Find("_screen0").gameObject; } }
	private GameObject m_screen1 { get { return m_content.transform.Find("_screen1").gameObject; } }
	private GameObject m_bg { get { return transform.Find("center_anchor/content").gameObject; } }
	private SaleScreen m_sale { get { return m_content.transform.Find("sale_pop_up").GetComponent<SaleScreen>(); } }
	private GameObject m_gameOver { get { return transform.FindChild("game_over").gameObject; } }
	private UILabel m_score { get { return m_content.transform.Find("_screen1/center_anchor/score").GetComponent<UILabel>(); } }

	private int m_playerScore;
	private int m_star2;
	private int m_star3;
	private int m_scoreCount;
	private int m_stars;
	private bool m_showing;

	// '""#__< SET CAMERA >__#""'
	public void SetCamera ()
	{
		m_center_anchor.uiCamera = UICamera.mainCamera;
		m_center_anchor.transform.localPosition = Vector3.zero;

		m_bottom_right_anchor.uiCamera = UICamera.mainCamera;
		m_bottom_right_anchor.transform.localPosition = Vector3.zero;

		m_content.transform.Find("_screen1/left_anchor").GetComponent<UIAnchor>().uiCamera = UICamera.mainCamera;
		m_content.transform.Find("_screen1/left_anchor").localPosition = Vector3.zero;
	}

	// '""#__< SHOW >__#""'
	public void Show (int p_score, int p_star2, int p_star3, bool p_showButtons = true)
	{
		m_bg.SetActive(true);

		application.UI.MainMenu.ShowPause(false);

		// Only the non-negative branch stores the score and star thresholds that Update reads.
		if (p_score < 0)
		{
			p_showButtons = false;
			ShowGameOver();
		}
		else
		{
			p_showButtons = false;
			m_playerScore = p_score;
			m_star2 = p_star2;
			m_star3 = p_star3;
			StartCoroutine(LevelEndCR());
		}

		m_bottom_right_anchor.transform.gameObject.SetActive(p_showButtons);

		LoadBG(true);
	}

	private void LoadBG (bool p_load)
	{
		// sharedMaterial is the material asset itself, so the texture set or cleared here applies
		// to every renderer using it.
		Material l_material = transform.Find("center_anchor/content/background_dots").renderer.sharedMaterial;
		if (p_load)
		{
			l_material.SetTexture("_MainTex", Resources.Load("grey_base_02") as Texture);
		}
		else
		{
			Texture t = l_material.GetTexture("_MainTex");
			l_material.SetTexture("_MainTex", null);
			Resources.UnloadAsset(t);
		}
	}

	private GameObject GetStat (int p_stat)
	{
		return m_content.transform.Find("_screen1/center_anchor/stats").GetChild(p_stat).gameObject;
	}

	private void PlayAllTweens (GameObject p_target, bool p_forward)
	{
		foreach (UITweener tween in p_target.GetComponents<UITweener>())
		{
			tween.Play(p_forward);
		}
	}

	private IEnumerator LevelEndCR ()
	{
		m_screen0.SetActive(true);
		PlayAllTweens(m_screen0, true);
		yield return null;

		MissionsScreen l_missions = m_screen0.GetComponentInChildren<MissionsScreen>();
		l_missions.Show(true);
		yield return new WaitForSeconds(MissionScreenDelay);

		if (l_missions.AllCompleted)
		{
			// The coroutine then polls the modal each frame, pausing until the player dismisses
			// the reward.
			application.UI.Modal.ShowNewItem("mission_reward", GameCardType.Collectable, l_missions.Reward);
			while (application.UI.Modal.NewItem.gameObject.activeInHierarchy) yield return null;

			l_missions.CollectGems();
			yield return new WaitForSeconds(MissionScreenDelay);
		}
		PlayAllTweens(m_screen0, false);

		Utils.InvokeLater(1.0f, delegate ()
		{
			m_screen0.SetActive(false);
		});

		yield return new WaitForSeconds(0.2f);

		// The loops below block until the sale pop-up and any new-item modal are both closed.
		m_sale.CheckIfShouldShow();
		while (m_sale.gameObject.activeInHierarchy) yield return null;

		while (application.UI.Modal.NewItem.gameObject.activeInHierarchy) yield return null;
		m_screen1.SetActive(true);

		if (Application.loadedLevelName == "comic_end")
		{
			m_screen1.transform.FindChild("right_anchor/grid").gameObject.SetActive(false);
			m_screen1.transform.FindChild("right_anchor/grid_postGame").gameObject.SetActive(true);
		}

		PlayAllTweens(m_screen1, true);

		// All five rows are hidden, then enabled one per 0.2 s, about a second in total.
		for (int i = 0; i < 5; i++) GetStat(i).SetActive(false);
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(0.2f);
			GetStat(i).SetActive(true);
		}
		m_showing = true;
		// Counting restarts from zero, and star 1 is lit regardless of score.
		m_scoreCount = 0;
		ShowStar(1);
	}

	public void ShowButtons (bool p_levelSelection, bool p_replay, bool p_azmuth)
	{
		GameObject l_levelSelectionButton = transform.FindChild("game_over/center_anchor/left_anchor/quit").gameObject;
		GameObject l_replayButton = transform.FindChild("game_over/center_anchor/grid/0_tryAgain").gameObject;
		GameObject l_azmuthButton = transform.FindChild("game_over/center_anchor/grid/1_inventory").gameObject;
		GameObject l_storeButton = transform.FindChild("game_over/center_anchor/grid/3_shop").gameObject;

		l_levelSelectionButton.SetActive(p_levelSelection);
		l_replayButton.SetActive(p_replay);
		l_azmuthButton.SetActive(p_azmuth);
		// The store button shares the p_azmuth flag with the inventory button.
		l_storeButton.SetActive(p_azmuth);
	}

	public void OnLevelSelectionClick ()
	{
		application.UI.OnLevelSelectionClick();
	}
	
	public void OnReplayClick ()
	{
		application.UI.OnReplayClick();
	}
	
	public void OnNextLevelClick ()
	{
		// Scene names containing ".7", and comic_end, go back to level selection; otherwise the
		// next name in ReadSceneNames.Scenes loads, and a name absent from that list gives IndexOf
		// -1, loading Scenes[0].
		if (Application.loadedLevelName.Contains(".7") || Application.loadedLevelName == "comic_end")
		{
			application.LoadLevel("level_selection");
		}
		else
		{
			int l_index = System.Array.IndexOf(ReadSceneNames.Scenes, Application.loadedLevelName);
			application.LoadLevel(ReadSceneNames.Scenes[l_index+1]);
		}
	}

	public void OnInventoryClick ()
	{
		application.UI.MainMenu.OnDeckSetupClick();
	}
	
	public void OnStoreClick ()
	{
		application.UI.MainMenu.OnAzmuthClick();
	}
	
	public void OnAzmuthClick ()
	{
		application.UI.OnPlayClick();
	}

	private void ShowGameOver ()
	{
		LoadBG(true);
		m_content.SetActive(false);
		m_gameOver.SetActive(true);
	}

	private void ShowStar (int p_star)
	{
		m_stars = p_star;

		// Deactivating then reactivating restarts the particle; p_star builds the child names, so
		// 2 gives star_particle_02 and star_02.
		GameObject l_particle = m_content.transform.Find("_screen1/center_anchor/star_particle_0"+p_star).gameObject;
		l_particle.SetActive(false);
		l_particle.SetActive(true);

		UISprite l_star = m_content.transform.Find("_screen1/center_anchor/star_0"+p_star).GetComponent<UISprite>();
		TweenColor l_tween = l_star.GetComponent<TweenColor>();

		l_tween.Reset();
		l_tween.Play(true);
	}

	private void Update ()
	{
		if (!m_showing) return;

		// The step shrinks as the gap closes: 100 while more than 101 remain, 10 while more than
		// 11, else 1, so the count never passes the score. For 250: 100, 200, then tens to 240,
		// then ones to 250, 16 frames in all.
		if (m_scoreCount < m_playerScore)
		{
			int l_speed = m_playerScore - m_scoreCount;
			if (l_speed > 101)
			{
				m_scoreCount += 100;
			}
			else if (l_speed > 11)
			{
				m_scoreCount += 10;
			}
			else
			{
				m_scoreCount ++;
			}
		}
		// Padded to seven digits, so 250 shows as 0000250.
		m_score.text = Localization.Localize("text_endGame_score").ToUpper() + " " + m_scoreCount.ToString("0000000");

		// A count past both thresholds lights star 2 and star 3 in the same frame; m_stars keeps
		// either from firing twice.
		if (m_scoreCount >= m_star2 && m_stars < 2)
		{
			ShowStar(2);
		}

		if (m_scoreCount >= m_star3 && m_stars < 3)
		{
			ShowStar(3);
		}
	}

	public void Hide ()
	{
		m_showing = false;
		m_content.SetActive(false);
		m_bottom_right_anchor.transform.gameObject.SetActive(false);

		// Destruction is delayed 0.5 s through Invoke; OnDestroy then unloads the background
		// texture.
		Invoke("Remove", 0.5f);
	}

	private void Remove ()
	{
		Destroy(transform.gameObject);
	}

	private void OnDestroy ()
	{
		LoadBG(false);
	}
}
