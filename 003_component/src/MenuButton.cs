/*
 * Tab button state: Select and Lock disable every enabled UIImageButton on the object and show its
 * "selected" child. Deselect and Unlock re-enable them and hide it.
 */
using UnityEngine;

public class MenuButton : OmniverseEntity
{
	Color m_iconColor;

	void SetButtonEnabled(bool p_enabled)
	{
		UIImageButton[] imageButtons = GetComponents<UIImageButton>();
		foreach(UIImageButton button in imageButtons)
		{
			if(button.enabled == false)	continue;

			button.isEnabled = p_enabled;
		}

		transform.FindChild("selected").gameObject.SetActive(!p_enabled);
	}
	
	void Start()
	{
	
	}

	public void Select()
	{
		SetButtonEnabled(false);
	}
	
	public void Deselect()
	{
		SetButtonEnabled(true);
	}

	public void Lock()
	{
		SetButtonEnabled(false);
	}

	public void Unlock()
	{
		SetButtonEnabled(true);
	}
}
