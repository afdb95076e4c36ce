/*
 * Draws a floating virtual analog stick, melee, range and Change buttons with immediate-mode GUI,
 * and shows a marker under each active touch. Update places the stick: a first touch in the left
 * quarter of the screen sets its center, later frames track that touch's position, and lifting all
 * touches hides it. OnGUI draws the background at the center and offsets the stick toward the
 * touch. It also sets the button flags from mouse clicks, or from touches through IsTouchDown.
 */
using UnityEngine;

using jaldatec.system;
public class TouchAnalogReceiver : InputReceiver<TouchAnalogReceiver.IHandler>
{
    #region Public
    public Texture2D AnalogBackground;
    public Texture2D AnalogStick;
    
    public Texture2D ButtonMelee;
    public Texture2D ButtonRange;
    
    public float Smooth;

    #endregion

    #region Private

    /// <summary>
    /// Screen position, in touch coordinates with y pointing up, where the stick appeared.
    /// </summary>
    private Vector2 m_analogCenter;
    /// <summary>
    /// Latest position of the first touch while the stick is visible.
    /// </summary>
    private Vector2 m_analogPosition;
    /// <summary>
    /// Offset from the touch back to the center, rescaled in OnGUI for drawing.
    /// </summary>
    private Vector2 m_analogDirection;

    private bool m_analogVisible;
    private bool m_meleeActive;
    private bool m_rangeActive;
    private bool m_changeActive;
    #endregion
    #region Constructors

    protected override void Awake() 
    {
        base.Awake();

        this.m_analogCenter = Vector2.zero;
        this.m_analogDirection = Vector2.zero;
        this.m_analogVisible = false;
        this.m_meleeActive = false;
        this.m_rangeActive = false;
        this.m_changeActive = false;
    }

    #endregion

    #region Private Functions
	private void OnGUI()
	{
        // All four textures must be assigned; if any is missing, the whole GUI is skipped, buttons
        // included.
        if(null == this.AnalogBackground) return;
		if (null == this.AnalogStick) return;
        if(null == this.ButtonMelee) return;
        if (null == this.ButtonRange) return;

        if (m_analogVisible)
        {
            Rect l_recAnalogBackground = new Rect();
            l_recAnalogBackground.width = AnalogBackground.width;
            l_recAnalogBackground.height = AnalogBackground.height;
            l_recAnalogBackground.x = m_analogCenter.x - l_recAnalogBackground.width * 0.5f;
            // Touch y runs up from the bottom and GUI y runs down from the top, hence
            // Screen.height minus y.
            l_recAnalogBackground.y = Screen.height - m_analogCenter.y - l_recAnalogBackground.height * 0.5f;
            GUI.DrawTexture(l_recAnalogBackground, AnalogBackground);

            Rect l_rectAnalogStick = new Rect();
            l_rectAnalogStick.width = AnalogStick.width ;
            l_rectAnalogStick.height = AnalogStick.height;
            l_rectAnalogStick.x = m_analogCenter.x - l_rectAnalogStick.width * 0.5f;
            l_rectAnalogStick.y = Screen.height - m_analogCenter.y - l_rectAnalogStick.height * 0.5f;

            // The vector points from the touch toward the center, so the stick's x is decreased
            // and its y increased by it, which moves the stick toward the touch on screen.
            m_analogDirection = m_analogCenter - m_analogPosition;
            float l_analogMagnitude = m_analogDirection.magnitude;
            // Beyond 50 pixels the direction becomes unit length, so the stick stops 50 pixels
            // from the center. Inside that range, scaling by 0.02 maps 0 to 50 pixels onto 0 to 1.
            // For example, a touch 30 pixels right of center gives x of -0.6, and the stick is
            // drawn 30 pixels to the right.
            if(l_analogMagnitude > 50)
            {
                m_analogDirection.Normalize();
            }
            else
            {
                m_analogDirection *= 0.02f;
            }

            l_rectAnalogStick.x -= m_analogDirection.x * 50;
            l_rectAnalogStick.y += m_analogDirection.y * 50;
            
           GUI.DrawTexture(l_rectAnalogStick, AnalogStick);
        }

        // White with zero alpha makes the button backgrounds transparent, leaving only their
        // textures visible.
        GUI.backgroundColor = Color.white * 0;
		
        Rect l_rectMelee = new Rect();
        // The melee button sits 60 pixels from the right edge and 10 from the bottom; the range
        // button sits one button height above it, 10 pixels from the right.
        l_rectMelee.x = Screen.width - ButtonMelee.width - 60;
        l_rectMelee.y = Screen.height - ButtonMelee.height - 10;
        l_rectMelee.width = ButtonMelee.width;
        l_rectMelee.height = ButtonMelee.height;
        if (GUI.Button(l_rectMelee, ButtonMelee) || IsTouchDown(l_rectMelee))
		{
            if (!m_meleeActive)
			{
                m_meleeActive = false;
	        }
		}
		else 
        {
            m_meleeActive = false;
        }

		Rect l_rectRange = new Rect();
        l_rectRange.x = Screen.width - ButtonRange.width - 10;
        l_rectRange.y = Screen.height - ButtonRange.height * 2 - 10;
        l_rectRange.width = ButtonRange.width;
        l_rectRange.height = ButtonRange.height;
        if (GUI.Button(l_rectRange, ButtonRange) || IsTouchDown(l_rectRange))
		{
            if (!m_rangeActive)
			{
                m_rangeActive = false;
	        }
		}
		else
        {
            m_rangeActive = false;
        }

	    GUI.backgroundColor = Color.white;
		
		Rect l_rectbuttonChange = new Rect();
		l_rectbuttonChange.width = 100;
		l_rectbuttonChange.height = 100;
		l_rectbuttonChange.x = Screen.width - l_rectbuttonChange.width - 10;
        // This uses the range button's height, so the Change button's top sits three range-button
        // heights plus 10 pixels above the bottom edge.
        l_rectbuttonChange.y = Screen.height - l_rectRange.height * 3 - 10;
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

        // Draws the stick texture at a fifth of the background's size, centred on each touch and
        // tinted by touch index.
        if (Input.touches.Length > 0)
        {
            Color[] l_colors = { Color.red, Color.yellow, Color.green, Color.cyan, Color.white, Color.magenta };
            for (int i = 0; i < Input.touches.Length; ++i)
            {
                Touch l_touch = Input.touches[i];
                GUI.color = l_colors[i];
                Rect l_rectAnalogStick = new Rect();
                l_rectAnalogStick.width = AnalogBackground.width * 0.2f;
                l_rectAnalogStick.height = AnalogBackground.height * 0.2f;
                l_rectAnalogStick.x = l_touch.position.x - l_rectAnalogStick.width * 0.5f;
                l_rectAnalogStick.y = Screen.height - l_touch.position.y - l_rectAnalogStick.height * 0.5f;
                GUI.DrawTexture(l_rectAnalogStick, AnalogStick);
            }
            // Resets the tint so that later GUI drawing is not coloured.
            GUI.color = Color.white;
        }
    }

    private bool IsTouchDown(Rect p_area)
    {
        bool l_result = false;
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            Vector2 l_position = Input.touches[i].position;
            // Flips touch y into GUI coordinates before testing the rect; the first touch inside
            // it with a tap count of at least one returns true.
            l_position.y = Screen.height - l_position.y;
            if (p_area.Contains(l_position))
            {
                if(Input.touches[i].tapCount >= 1)
                {
                    return true;
                }
            }
        }
        return l_result;
    }

    private void Update()
    {
        Touch[] l_touches = Input.touches;

        if (l_touches.Length > 0)
        {
            if (!m_analogVisible)
            {
				// Only a touch that begins in the left quarter of the screen opens the stick; on a
				// screen 1920 pixels wide, x must be below 480.
				if(l_touches[0].position.x < Screen.width * 0.25f)
				{
					m_analogCenter = l_touches[0].position;
                	m_analogVisible = true;
				}
            }
            else
            {
                // Once the stick is visible, it follows the first touch in the array wherever that
                // touch moves.
                m_analogPosition = l_touches[0].position;
            }
        }
        else
        {
            // With no touches the stick hides, so the next qualifying touch sets a new center.
            m_analogVisible = false;
        }
    }

    #endregion

    #region Nested Types

    public interface IHandler
    {
        void OnFutureMove(int p_direction);

        void OnAnalogChange(Vector2 p_position);
        void OnMeleePressed();
        void OnRangePressed();
    }

    #endregion
}
