/*
 * Instructions modal whose close button reopens the cartoon menu, then hides itself 0.1 seconds
 * later.
 */
using UnityEngine;

public class InstructionsScreen : OmniverseEntity
{
	private void CloseClick()
	{
		application.UI.Modal.CartoonMenu.Show();
		Utils.InvokeLater(0.1f, () => Hide());
	}

	public void Show()
	{
		transform.gameObject.SetActive(true);
	}

	public void Hide()
	{
		transform.gameObject.SetActive(false);
	}
}
