/*
 * Start swaps the main texture of the listed materials for one loaded through a localized key.
 * TriggerGameEnd runs the end sequence: fade out, show the credits, wait for them to close, then
 * ask whether to enable big-head mode. After that it calls GameWin on a game controller and keeps
 * this object through the scene load. When a non-comic scene loads, this object and that
 * controller are destroyed.
 */
using UnityEngine;
using System.Collections;

public class ComicController : OmniverseEntity {
	
	public Material[] MaterialsToChange;
	public string textureKeyName;
	
	private bool m_endTriggered;
	
	private GameController m_gc;

	public GameObject OnSkipAction;

	void Start () {
		foreach(Material m in MaterialsToChange)
			m.mainTexture = Resources.Load(Localization.Localize(textureKeyName)) as Texture;
	}

	public void TriggerGameEnd() {
		// Guard so that repeated triggers start only one end sequence.
		if(m_endTriggered) { return; }
		m_endTriggered = true;
		StartCoroutine(EndGame());
	}

	IEnumerator EndGame() {
		TransitionController.FadeOut();
		yield return new WaitForSeconds(1.0f);
		
		application.UI.Modal.Credits.Show(-500.0f);
		yield return new WaitForSeconds(0.5f);
		TransitionController.FadeIn();
		while (application.UI.Modal.Credits.IsVisible) { yield return null; }
		
		int bigHeadAnswer = -1;
		application.UI.Modal.ShowGenericBlocking("message_enableBigHeadMode", GenericBlocking.Mode.YesOrNo,
			delegate(int p_answer) { bigHeadAnswer = p_answer; });
		
		// -1 marks the answer as pending; the callback replaces it with the chosen answer, and an
		// answer of 0 enables big-head mode.
		while(bigHeadAnswer == -1) { yield return null; }
		
		if(bigHeadAnswer == 0) {
			application.Controller.Profile.BigHeadMode = true;
		}
		
		PlayHavenManagerWrapper.Instance.RequestContent("game_finish");

		application.UI.Modal.Credits.Hide();
		
		m_gc = null;
		m_gc = Assert<GameController>(m_gc);
		m_gc.GameWin("ship_6.3");
		
		transform.parent = null;
		DontDestroyOnLoad(this);
	}

	void OnLevelWasLoaded(){
		if(!Application.loadedLevelName.Contains("comic")){
			Destroy(gameObject);
			if(m_gc)
				Destroy(m_gc.gameObject);
		}
	}
}
