/*
 * Base class for input components. In Awake it finds the first MonoBehaviour on the same
 * GameObject that implements T and keeps it as m_Handler for subclasses to notify.
 */
using UnityEngine;


using jaldatec.system;

public class InputReceiver<T> : OmniverseEntity
{
    #region Public

    public bool HUD;

    #endregion

    #region Protected

    protected T m_Handler;
    
    #endregion

    #region Protected Functions

    protected virtual void Awake()
    {
        MonoBehaviour[] l_scripts = GetComponents<MonoBehaviour>();
        foreach (MonoBehaviour s in l_scripts)
        {
            if (!(s is T)) continue;
            // If no component matches, m_Handler keeps its default value.
            m_Handler = (T)(object)s;
            break;
        }
    }

    #endregion
}
