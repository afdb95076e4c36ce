/*
 * Shows a text balloon with a pointing hand next to a target object. Show moves the tooltip to the
 * target's world x/y and then 500 units along local -z. It picks the balloon offset and hand angle
 * from the quadrant of the resulting local position. Hide fades both parts out, dispatches
 * CloseModal and tries to deactivate after two seconds. ShowPauseTooltip instead shows fixed
 * pause-button text with no close button and hides itself after Duration seconds. The static
 * Instance points at the tooltip that ran Awake last.
 */
using UnityEngine;
using System;
using jaldatec.events;

public class TooltipBaloon : OmniverseEntity
{
	/// <summary>
	/// Set in Awake. If several tooltips exist, the one that woke last is the one stored.
	/// </summary>
	public static TooltipBaloon Instance;
	
    private UIPanel m_content { get { return transform.FindChild("content").GetComponent<UIPanel>(); } }
    private UILabel m_message { get { return m_content.transform.FindChild("message").GetComponent<UILabel>(); } }        
    private TweenAlpha m_alpha { get { return m_content.GetComponent<TweenAlpha>(); } } 
        
    private UIButton m_close { get { return m_content.transform.FindChild("close_btn").GetComponent<UIButton>(); } }
    
    private UIPanel m_hand { get { return transform.FindChild("hand_icon").GetComponent<UIPanel>(); } }
    private TweenAlpha m_handAlpha { get { return m_hand.GetComponent<TweenAlpha>(); } }

	[SerializeField] GameObject m_target;
	
	public float Duration;
	
    void Awake()
	{
		m_zOffset = -500;
		Instance = this;
	}
	
	float m_zOffset;
	
	/// <summary>
	/// Does not activate or move the tooltip, so it uses whatever position and active state it
	/// already has.
	/// </summary>
	public void ShowPauseTooltip()
	{
		m_message.text = LocalizationBen10.Get<string>("tooltip_PauseButton");
		m_close.gameObject.SetActive( false );
		m_alpha.Play( true );
		m_handAlpha.Play(true);
        	
		// Duration is a public field, so the automatic hide delay is set on the component.
		Invoke("Hide", Duration );
	}

    public void Show( string p_message, GameObject p_target, bool p_hideClose = false )
    {
		// Stops a Deactivate still pending from an earlier Hide, so a Show within two seconds of
		// closing is not switched off.
		CancelInvoke("Deactivate");
				
        transform.gameObject.SetActive( true );
		
		m_target = p_target;        
        
		
        m_message.text = p_message.ToUpper();

        // x and y come from the target in world space and z from the parent. Local z is then
        // reduced by 500.
        transform.position = new Vector3(m_target.transform.position.x, m_target.transform.position.y, transform.parent.transform.position.z);
		transform.localPosition -= 500 * Vector3.forward;
		
		// The quadrant is chosen from the local position after the move. A target landing at local
		// (200, -100) takes the second branch: content at (-400, 530) and the hand rotated 70
		// degrees.
		UpdatePositions( transform.localPosition.x, transform.localPosition.y, p_target.transform );

        m_alpha.Play(true);
        m_handAlpha.Play(true);
        
        m_close.gameObject.SetActive( !p_hideClose );
    }

    public void Hide()
    {
        m_alpha.Play(false);
        m_handAlpha.Play(false);   
        Dispatch( new BaseEvent( OmniverseUIEvent.CloseModal ) );      
		
		CancelInvoke("Deactivate");
        Invoke( "Deactivate", 2 );
    }

    private void Deactivate()
    {
		// If the content alpha is still above zero, for example because a new Show faded it back
		// in, the object stays active.
		if( m_content.alpha > 0 )
			return;      
		
        	transform.gameObject.SetActive( false );
    }
    
    private void UpdatePositions( float p_posX, float p_posY, Transform p_target = null  )
    {
        Vector3 pos = new Vector3(330, 460, 0);
        Quaternion rot = new Quaternion( 0,0,0,0);

        // A target named "levelSelection_first_level" skips the quadrant checks and always gets
        // content at (700, -175) with the hand at 280 degrees.
        if( p_target != null && p_target.name == "levelSelection_first_level" )
        {
            pos = new Vector3(700, -175, 0);
            rot = Quaternion.AngleAxis(280, m_hand.transform.forward );            
        }
        else
        {
            DebugLog("POSX: "+p_posX+"  POSY: "+p_posY);
            //Baloon on Right, Arrow on Up
            if( p_posX >= 0 && p_posY >= 0 )
            {
                pos = new Vector3(-500, -430, 0);
                rot = Quaternion.AngleAxis(170, m_hand.transform.forward );           
            }
            //Baloon on Right, Arrow on Down
            else if( p_posX >= 0 && p_posY < 0 )
            {
                pos = new Vector3(-400, 530, 0);
                rot = Quaternion.AngleAxis(70, m_hand.transform.forward );                
            }
            //Baloon on Left, Arrow on Down
            else if( p_posX < 0 && p_posY < 0 )
            {
                pos = new Vector3(430, 520, 0);
                rot = Quaternion.AngleAxis(0, m_hand.transform.forward );
            }
            //Baloon on Left, Arrow Up
            else if( p_posX < 0 && p_posY >= 0 )
            {
                pos = new Vector3(500, -500, 0);
                rot = Quaternion.AngleAxis(250, m_hand.transform.forward );
            }            
        }
        
        m_content.transform.localPosition = pos;
        m_hand.transform.localRotation = rot;
    }
}
