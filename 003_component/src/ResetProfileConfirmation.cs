/*
 * Asks for confirmation before a profile reset, with uppercase localized message and button texts
 * shown over the shared background. Show and Hide play the scale and alpha tweens forward and
 * backward; Hide deactivates the object one second later. Confirming clears the profile data,
 * marks every alien card as blocked, saves, and loads a scene chosen by the current level name.
 */
using UnityEngine;
using System;

public class ResetProfileConfirmation : OmniverseEntity
{
	private UIAnchor m_anchor { get { return GetComponent<UIAnchor>(); } }
	private UIPanel m_content { get { return transform.FindChild("content").GetComponent<UIPanel>(); } } 
    private TweenScale m_scale { get { return m_content.GetComponent<TweenScale>(); } } 
    private TweenAlpha m_alpha { get { return m_content.GetComponent<TweenAlpha>(); } } 
    private UILabel m_message { get { return m_content.transform.FindChild("message").GetComponent<UILabel>(); } }  
    private UILabel m_btnText { get { return m_content.transform.FindChild("reset_profile").GetComponent<UIImageButton>().transform.FindChild("Label").GetComponent<UILabel>(); } }    
	private UIButton m_bg { get { return application.UI.Modal.transform.FindChild("bg").GetComponent<UIButton>(); } }
    		
	void Start()
	{
		m_anchor.uiCamera = UICamera.mainCamera;
        transform.localPosition = new Vector3( 0,0,-400 );
	}
	
    public void Show()
    {
        transform.gameObject.SetActive( true );

		m_message.text = LocalizationBen10.Get<string>("text_ResetProfileWarning").ToUpper();
		
		m_btnText.text = LocalizationBen10.Get<string>("text_ResetProfile").ToUpper();
		
		m_bg.transform.gameObject.SetActive(true);

        m_scale.Play(true); 
        m_alpha.Play(true);

        // Cancels a Deactivate left by a recent Hide, so reopening within one second of closing
        // keeps the dialog active.
        CancelInvoke( "Deactivate" );
    }

    public void Hide()
    {        
		m_scale.Play(false);
        m_alpha.Play(false);		
		m_bg.transform.gameObject.SetActive(false);

		CancelInvoke("Deactivate");
        Invoke( "Deactivate", 1f );
    }

    private void Deactivate()
    {
        transform.gameObject.SetActive( false );
    }    
	
	
	private void ResetProfileClick()
	{
		// The steps run in order: reset the data, then block the cards, then save, and only then
		// load a scene. This way the saved profile already holds the reset and the blocked cards
		// when the scene changes.
		application.Controller.Profile.Data.Reset();
		
		var alienCards = application.Game.Card.GetAlienCards();
		foreach( AlienCard card in alienCards )
		{
			card.Blocked = true;
		}
		
		application.Controller.Profile.SaveProfile(true);
		
		// From "level_selection" the game goes to "ship_1.1"; from any other scene it goes to
		// "loading". Both loads pass true and an empty string array.
		if(Application.loadedLevelName == "level_selection")
			application.LoadLevel( "ship_1.1", true, new string[0] );
		else
			application.LoadLevel( "loading", true, new string[0] );
	}
	
	private void CloseClick()
	{
		Hide();
	}
}
