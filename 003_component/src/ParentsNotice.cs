/*
 * Shows the one-time notice to parents, with lowercase localized text, over the shared background.
 * Show activates the object and plays the scale and alpha tweens forward. Hide plays them
 * backward, hides the background and deactivates the object one second later. OkClick just calls
 * Hide.
 */
using UnityEngine;
using System;

public class ParentsNotice : OmniverseEntity
{
	private UIAnchor m_anchor { get { return GetComponent<UIAnchor>(); } }
	private UIPanel m_content { get { return transform.FindChild("content").GetComponent<UIPanel>(); } } 
    private TweenScale m_scale { get { return m_content.GetComponent<TweenScale>(); } } 
    private TweenAlpha m_alpha { get { return m_content.GetComponent<TweenAlpha>(); } } 
    private UILabel m_message { get { return m_content.transform.FindChild("message").GetComponent<UILabel>(); } }  
    private UILabel m_btnText { get { return m_content.transform.FindChild("ok").GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>(); } }    
	/// <summary>
	/// Reaches into ModalsView's "bg" child directly, so the z reset done in
	/// ModalsView.ShowBackground does not happen here.
	/// </summary>
	private UIButton m_bg { get { return application.UI.Modal.transform.FindChild("bg").GetComponent<UIButton>(); } }
    		
	void Start()
	{
		m_anchor.uiCamera = UICamera.mainCamera;
        transform.localPosition = new Vector3( 0,0,-400 );
	}
	
    public void Show()
    {
        transform.gameObject.SetActive( true );

		m_message.text = LocalizationBen10.Get<string>("text_NoticeToParents").ToLower();
		
		m_bg.transform.gameObject.SetActive(true);

        m_scale.Play(true); 
        m_alpha.Play(true);
    }

    public void Hide()
    {        
		m_scale.Play(false);
        m_alpha.Play(false);		
		m_bg.transform.gameObject.SetActive(false);

		// Cancelling before scheduling means repeated Hide calls leave only one Deactivate, one
		// second after the last call, which gives the reverse tweens time to play.
		CancelInvoke("Deactivate");
        Invoke( "Deactivate", 1f );
    }

    private void Deactivate()
    {
        transform.gameObject.SetActive( false );
    }    

	private void OkClick()
	{
		Hide();
	}
}
