/*
 * Pause overlay for battles. The exit button opens a confirmation child. Confirming resets time
 * scale and loads level selection, and declining hides the confirmation again.
 */
using UnityEngine;

public class BattlePause : OmniverseEntity
{
	public void Show()
	{
		transform.gameObject.SetActive(true);

        transform.FindChild("top_left_anchor/quit").localPosition = new Vector3(41.7f, -43.9f, -250);
    }

	public void Hide()
	{
		transform.gameObject.SetActive(false);
	}

	private void CloseClick()
	{
		application.Controller.Game.PauseBattle(false);
		Hide();
	}

	public void OnExitClick()
	{
		transform.FindChild ("exit_confirmation").gameObject.SetActive(true);
	}

	public void OnConfirmExitTrueClick()
	{
        // Both the game's own scale and Unity's Time.timeScale are set back to 1, because
        // Time.timeScale carries over into the loaded scene.
        application.Game.SetTimeScale(1.0f);
        Time.timeScale = 1.0f;
        application.LoadLevel ("level_selection");
	}

	public void OnConfirmExitFalseClick()
	{
		transform.FindChild ("exit_confirmation").gameObject.SetActive(false);
	}
}
