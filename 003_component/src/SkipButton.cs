/*
 * A skip button for tutorial steps. Show sets its label to the localized "text_Skip", activates it
 * and stores the step and module components. OnSkip stops the step's audio, completes the module's
 * current step, skips the camera's level sweep when one is present, and hides the button. A null
 * argument to Show leaves the previously stored step or module in place.
 */
using UnityEngine;

public class SkipButton : OmniverseEntity
{
	private TutorialModule m_moduleToSkip;
	private TutorialStep m_stepToSkip;
	
	void Start()
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		anchor.uiCamera = UICamera.mainCamera;
		// Resets the anchored object to the parent's origin once, at start.
		anchor.transform.localPosition = Vector3.zero;
	}
	
	public void Show( GameObject moduleToSkip, GameObject stepToSkip )
	{
		string txt = transform.FindChild("Button").transform.FindChild("Label").GetComponent<UILabel>().text;
		txt = LocalizationBen10.Get<string>("text_Skip");
		transform.FindChild("Button").transform.FindChild("Label").GetComponent<UILabel>().text = txt;
		
		transform.gameObject.SetActive(true);
		
		if( stepToSkip != null )
			m_stepToSkip = stepToSkip.GetComponent<TutorialStep>();
		
		if( moduleToSkip != null )
			m_moduleToSkip = moduleToSkip.GetComponent<TutorialModule>();
	}
	
	public void Hide()
	{
		transform.gameObject.SetActive(false);
	}
	
	private void OnSkip()
	{
		// A step is stopped only if it has an audio component; the Unity object check is false
		// when there is none.
		if( m_stepToSkip != null && m_stepToSkip.audio )
		{
			m_stepToSkip.audio.Stop();
		}
		
		if( m_moduleToSkip != null )
		{
			m_moduleToSkip.CompleteCurrentStep();
		}
		
		// The sweep is skipped only if the game camera has a CameraLevelSweep component.
		CameraLevelSweep levelSweep = application.Game.Camera.GetComponent<CameraLevelSweep>();
		if( levelSweep != null )
		{
			levelSweep.Skip();
		}
		
		Hide();
	}
}
