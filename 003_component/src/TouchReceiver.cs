using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Receives touch / mouse input and redirects for handling.
/// </summary>
public class TouchReceiver : InputReceiver<TouchReceiver.IHandler>
{
    /// <summary>Set containing references to active instances of this class type.</summary>
    private static HashSet<TouchReceiver> m_receivers = new HashSet<TouchReceiver>();
    /// <summary>FSM handling touch and hold events.</summary>
    protected FSM TouchFSM;

    /// <summary>Called when the script instance is being loaded.</summary>
    protected override void Awake()
    {
        // The base class runs its own setup before the state machine exists, so nothing in base
        // Awake can reach TouchFSM.
        base.Awake();

        TouchFSM = new FSM(this);
    }

    /// <summary>
    /// Block all touches regardless of which receiver should receive them.
    /// </summary>
    public static void BlockTouches()
    {
        // Unity-destroyed receivers compare equal to null, so they are pruned before the loop
        // calls into them.
        m_receivers.RemoveWhere(x => x == null);

        foreach (TouchReceiver receiver in m_receivers)
        {
            receiver.BlockAllTouches();
        }
    }

    /// <summary>
    /// Blocks any interaction with the container for this instance.
    /// </summary>
    public void BlockAllTouches()
    {
        // This resets the state to None and blocks new presses until the button is released.
        TouchFSM.BlockTouch();
    }

    /// <summary>Updates this instance every frame.</summary>
    private void Update()
    {
        // Only the left mouse button is read. On touch devices, Unity's mouse emulation is what
        // feeds this.
        TouchFSM.m_IsDown = Input.GetKey(KeyCode.Mouse0);
        TouchFSM.m_TouchPosition = Input.mousePosition;
        TouchFSM.Update();
    }

    /// <summary>Called when the object becomes enabled and active.</summary>
    private void OnEnable()
    {
        m_receivers.Add(this);
    }

    /// <summary>Called when the object becomes disabled.</summary>
    private void OnDisable()
    {
        m_receivers.Remove(this);
    }

    /// <summary>
    /// Clamps a point to keep it at least 16 pixels inside the screen. For example, x = 3 on a
    /// 800-wide screen becomes 16, and x = 795 becomes 784.
    /// </summary>
    private static Vector2 NormalizeScreenPoint(Vector2 p_screenPoint)
    {
        const float borderSize = 16f;

        if (p_screenPoint.x < borderSize)
            p_screenPoint.x = borderSize;
        else if (p_screenPoint.x > Screen.width - borderSize)
            p_screenPoint.x = Screen.width - borderSize;

        if (p_screenPoint.y < borderSize)
            p_screenPoint.y = borderSize;
        else if (p_screenPoint.y > Screen.height - borderSize)
            p_screenPoint.y = Screen.height - borderSize;
        return p_screenPoint;
    }

    /// <summary>Defines a touch handler.</summary>
    public interface IHandler : IComparable<IHandler>
    {
        /// <summary>Priority level.</summary>
        int Priority { get; set; }

        /// <summary>
        /// Called when the user touches / mouse down.
        /// </summary>
        /// <param name="p_position">Screen position.</param>
        void OnTouchDown(Vector2 p_position);

        /// <summary>
        /// Called while the user hold mouse / touch down.
        /// </summary>
        /// <param name="p_firstPosition">First screen position.</param>
        /// <param name="p_position">Current screen position.</param>
        void OnHold(Vector2 p_firstPosition, Vector2 p_position);

        /// <summary>
        /// Called when the user stops the touch / mouse up.
        /// </summary>
        /// <param name="p_positions">Touch positions.</param>
        void OnTouchUp(List<Vector2> p_positions);
    }

    /// <summary>Defines a FSM for touch and hold events.</summary>
    protected class FSM
    {
        /// <summary>
        /// With zero, any positive frame delta moves Down to Hold on the first held frame after the
        /// press.
        /// </summary>
        private const float MIN_TIME_TO_HOLD = 0f;

        public enum State
        {
            None,
            Down,
            Hold,
        }

        private TouchReceiver m_Receiver;
        private State m_CurrentState;

        /// <summary>
        /// Collects every sampled position from press to release. The handler receives this list
        /// itself, and it is cleared right after OnTouchUp returns.
        /// </summary>
        public List<Vector2> m_PositionBuffer;
        private bool m_IsTouchBlocked;

        private float m_ElapsedTouchTime;
        public bool m_IsDown;
        public Vector2 m_TouchPosition;

        public FSM(TouchReceiver p_receiver)
        {
            m_PositionBuffer = new List<Vector2>();
            m_PositionBuffer.Capacity = 10;
            m_Receiver = p_receiver;
        }

        public void BlockTouch()
        {
            m_CurrentState = State.None;
            m_IsTouchBlocked = true;
        }

        /// <summary>
        /// The release position is appended before the handler runs, so OnTouchUp always sees at
        /// least the press and release points.
        /// </summary>
        private void Up()
        {
            m_PositionBuffer.Add(m_TouchPosition);

            m_ElapsedTouchTime = 0f;
            m_CurrentState = State.None;
            // Handlers must copy the list if they keep it, because the next line clears it in
            // place.
            m_Receiver.m_Handler.OnTouchUp(m_PositionBuffer);
            m_PositionBuffer.Clear();
        }

        public void Update()
        {
            // Drops samples left over once the button is up while no press is active, so a new
            // press starts with an empty buffer.
            if (!m_IsDown && m_CurrentState == State.None && m_PositionBuffer.Count > 0)
            {
                m_PositionBuffer.Clear();
            }
            if (!m_IsDown)
            {
                m_IsTouchBlocked = false;
            }

            switch (m_CurrentState)
            {
                case State.None:
                    // A press fires OnTouchDown once on the frame it is first seen. Later frames
                    // only add samples.
                    if (m_IsDown && !m_IsTouchBlocked)
                    {
                        m_CurrentState = State.Down;
                        m_PositionBuffer.Add(m_TouchPosition);
                        m_Receiver.m_Handler.OnTouchDown(m_TouchPosition);
                    }
                    break;

                case State.Down:
                    if (m_IsDown)
                    {
                        m_PositionBuffer.Add(m_TouchPosition);
                        m_ElapsedTouchTime += Time.deltaTime;
                        // Elapsed time is reset only in Up, so a blocked press carries its time
                        // into the next one.
                        if (m_ElapsedTouchTime > MIN_TIME_TO_HOLD)
                        {
                            m_CurrentState = State.Hold;
                        }
                    }
                    else
                    {
                        m_CurrentState = State.None;
                        Up();
                    }
                    break;

                case State.Hold:
                    if (m_IsDown)
                    {
                        m_PositionBuffer.Add(m_TouchPosition);
                        m_ElapsedTouchTime += Time.deltaTime;
                        //Execute action
                        m_Receiver.m_Handler.OnHold(m_PositionBuffer[0], m_TouchPosition);
                    }
                    else
                    {
                        // Up sets the state to None again, so this assignment only matters if Up
                        // is reordered.
                        m_CurrentState = State.None;
                        Up();
                    }
                    break;
            }
        }
    }
}
