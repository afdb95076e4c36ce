/*
 * Shows a balloon whose hand moves back and forth between two targets. Show sets the lowercase
 * text, points a PingPong TweenPosition from the first target's x/y to the second's, and places
 * the balloon by the quadrant of its own current local position. Unlike TooltipBaloon, it never
 * activates or deactivates its object. The close button is disabled rather than hidden, and Hide
 * only fades out and dispatches CloseModal.
 */
using UnityEngine;
using System;
using jaldatec.events;

public class TooltipBaloonAnimated : OmniverseEntity
{
	private UIPanel m_content { get { return transform.FindChild("content").GetComponent<UIPanel>(); } }
    private UILabel m_message { get { return m_content.transform.FindChild("message").GetComponent<UILabel>(); } }        
    private TweenAlpha m_alpha { get { return m_content.GetComponent<TweenAlpha>(); } } 
        
    private UIButton m_close { get { return m_content.transform.FindChild("close_btn").GetComponent<UIButton>(); } }
    
    private UIPanel m_hand { get { return transform.FindChild("hand_icon").GetComponent<UIPanel>(); } }
    private TweenAlpha m_handAlpha { get { return m_hand.GetComponent<TweenAlpha>(); } }

	private GameObject m_target_01;
	private GameObject m_target_02;
	
	void Start()
	{
	}
	
    public void Show( string p_message, GameObject p_target1, GameObject p_target2, bool p_hideClose = false )
    {	
        m_message.text = p_message.ToLower();
        
		// Both endpoints take the target's world x and y with the parent's z.
		Vector3 tempPos_01 = new Vector3(p_target1.transform.position.x, p_target1.transform.position.y, transform.parent.transform.position.z);
		Vector3 tempPos_02 = new Vector3(p_target2.transform.position.x, p_target2.transform.position.y, transform.parent.transform.position.z);
		TweenPosition tempTween = m_hand.transform.GetComponent<TweenPosition>();
		tempTween.from = tempPos_01;
		tempTween.to = tempPos_02;
		// The PingPong style keeps the hand moving between the two points instead of stopping at
		// the second one.
		tempTween.style = UITweener.Style.PingPong;
		tempTween.Play(true);
		
		// Uses this object's own local position, which Show never changes, so repeated calls land
		// in the same quadrant unless something else moves the tooltip.
		UpdatePositions( transform.localPosition.x, transform.localPosition.y );

        m_alpha.Play(true);
        m_handAlpha.Play(true);
        
        // isEnabled switches the close button's input off while leaving it in place. TooltipBaloon
        // instead deactivates its close button's GameObject.
        m_close.isEnabled = !p_hideClose;
    }

    public void Hide()
    {
        m_alpha.Play(false);
        m_handAlpha.Play(false);   
        Dispatch( new BaseEvent( OmniverseUIEvent.CloseModal ) );      
    }    
	
	/// <summary>
	/// Uses the same quadrant split as TooltipBaloon but with its own offsets and angles. For
	/// example, x &lt; 0 and y &gt;= 0 gives content at (500, -450) with 360 degrees, the same
	/// orientation as 0 degrees.
	/// </summary>
	private void UpdatePositions( float p_posX, float p_posY )
    {
        Vector3 pos = new Vector3(330, 460, 0);
        Quaternion rot = new Quaternion( 0,0,0,0);

        //Baloon on Right, Arrow on Up
        if( p_posX >= 0 && p_posY >= 0 )
        {
            pos = new Vector3(-500, -450, 0);
            rot = Quaternion.AngleAxis(270, m_hand.transform.forward );
        }
        //Baloon on Right, Arrow on Down
        else if( p_posX >= 0 && p_posY < 0 )
        {
            pos = new Vector3(-330, 400, 0);
            rot = Quaternion.AngleAxis(180, m_hand.transform.forward );
        }
        //Baloon on Left, Arrow on Down
        else if( p_posX < 0 && p_posY < 0 )
        {
            pos = new Vector3(330, 460, 0);
            rot = Quaternion.AngleAxis(0, m_hand.transform.forward );
        }
        //Baloon on Left, Arrow Up
        else if( p_posX < 0 && p_posY >= 0 )
        {
            pos = new Vector3(500, -450, 0);
            rot = Quaternion.AngleAxis(360, m_hand.transform.forward );
        }

        m_content.transform.localPosition = pos;
        m_hand.transform.localRotation = rot;
    }
}
