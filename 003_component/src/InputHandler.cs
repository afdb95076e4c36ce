/*
 * Keeps a shared list of touch handlers ordered by priority, and is itself a handler that compares
 * by its Priority. Register appends a handler and re-sorts the list. The static list is not
 * created here, so it must be assigned before Register is first called.
 */
using UnityEngine;

using System.Collections.Generic;

using jaldatec.system;

public class InputHandler : TouchReceiver.IHandler, System.IComparable<TouchReceiver.IHandler>
{
    #region Public

    public static List<TouchReceiver.IHandler> m_AllReceivers;

    #endregion

    #region Private

    private static List<KeyCode> m_ConsumedInput;
    private int m_Priority;

    #endregion

	#region Operators
    
	int System.IComparable<TouchReceiver.IHandler>.CompareTo(TouchReceiver.IHandler y)
	{
		// Orders by Priority in ascending order; equal priorities compare as 0, so List.Sort may
		// leave them in any order.
		if(Priority == y.Priority) return 0;
		if(Priority > y.Priority) return 1;
		return -1;
	}
	#endregion

	#region Properties
	
    public int Priority
    {
        get
        {
            return m_Priority;
        }
        set
        {
            m_Priority = value;
        }
    }

	#endregion

    #region Public Functions

    public void Register(TouchReceiver.IHandler p_handler)
    {
        m_AllReceivers.Add(p_handler);
        // Sorting after each add keeps lower priorities at the front.
        m_AllReceivers.Sort();
    }
    
	public void OnTouchDown(Vector2 p_position)
	{
		int ui;
	}

	public void OnHold(Vector2 p_firstPosition, Vector2 p_position)
	{
		int ui;
	}
    
	public void OnTouchUp(List<Vector2> p_gestures)
	{
		int ui;
   }

    #endregion
}
