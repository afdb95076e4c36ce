/*
 * Puts a timer string into its "time" child label. Show activates the object; Hide deactivates it
 * at once.
 */
using UnityEngine;

public class HUDTimeDisplay : OmniverseEntity {

	public string Timer
	{
		set { transform.FindChild("time").GetComponent<UILabel>().text = value; }
	}

	public void Show()
	{
		CancelInvoke("Deactivate");

		transform.gameObject.SetActive(true);
	}

	public void Hide()
	{
		Deactivate();
	}

	private void Deactivate()
	{
		transform.gameObject.SetActive(false);
	}
}
