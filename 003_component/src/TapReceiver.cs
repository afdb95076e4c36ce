/*
 * Input receiver whose handler interface takes taps on colliders and move vectors, and which draws
 * an on-screen Change button. OnGUI places a 100 by 100 button near the bottom-right corner and
 * keeps m_changeActive true while it is clicked or touched. IsTouchDown converts touch positions
 * into GUI coordinates to test them against the button.
 */
using UnityEngine;


using jaldatec.system;

public class TapReceiver : InputReceiver<TapReceiver.IHandler>
{
    #region Public

    public float Smooth;

    #endregion

    #region Private

    private bool m_changeActive;

    private bool m_hasClicked;
    private float m_clickTime;
    private Ray m_lastMouseRay;
    private float m_len_to_plane;

    private float m_MoveTimer;
    public float AttackToMoveCooldown;

    private Vector3 m_touchAndDrag;
    private bool swipeGesture = false;
    private bool circleGesture = false;
    private bool pinchGesture = false;
    private bool dualTap = false;
    private bool doubleDualTap = false;
    private bool startedAtCenter;
    private Vector2 m_inputScreenPosition;
    private Vector3 m_inputGroundPosition;


    private Vector3 m_firstClickGroundPosition;
    public float CenterRadius;
    #endregion

    #region Constructors

    protected override void Awake()
    {
        base.Awake();
        m_changeActive = false;
    }

    #endregion

    #region Private Functions

    private void EnemyTargeting()
    {
    }

    private void Move()
    {

    }

    private void Update()
    {
    }


	private void OnGUI()
	{
	    GUI.backgroundColor = Color.white;
		
		Rect l_rectbuttonChange = new Rect();
		l_rectbuttonChange.width = 100;
		l_rectbuttonChange.height = 100;
		l_rectbuttonChange.x = Screen.width - l_rectbuttonChange.width - 10;
		// The GUI origin is at the top-left, so the button's top sits 410 pixels above the bottom
		// edge; on a screen 1080 pixels high it spans y 670 to 770.
		l_rectbuttonChange.y = Screen.height - l_rectbuttonChange.height * 4 - 10;
		// The flag follows the button on every GUI event: true while pressed by mouse or touch,
		// false otherwise.
		if (GUI.Button(l_rectbuttonChange, "Change") || IsTouchDown(l_rectbuttonChange))
		{
			if (!m_changeActive)
			{
				m_changeActive = true;
	        }
		}
		else
		{
			m_changeActive = false;
		}
	}
    
    private bool IsTouchDown(Rect p_area)
    {
        bool l_result = false;
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            Vector2 l_position = Input.touches[i].position;
            // Touch positions start at the bottom-left and GUI rects at the top-left, so y is
            // flipped before Contains is called.
            l_position.y = Screen.height - l_position.y;
            if (p_area.Contains(l_position))
            {
                // Any touch inside the rect with at least one tap counts, and the first match
                // returns at once.
                if(Input.touches[i].tapCount >= 1)
                {
                    return true;
                }
            }
        }
        return l_result;
    }
    #endregion
    #region Nested Types

    public interface IHandler
    {
        void OnTap(Collider p_collider);
        void OnMove(Vector3 p_move);
    }

    #endregion
}
