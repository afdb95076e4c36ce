/*
 * Tracks the up or down state of a configured set of keys and forwards key events to the handler
 * found by InputReceiver. Each frame, Update reports presses and releases per key, then calls
 * OnKey with this receiver so the handler can query held keys through the indexer.
 */
using UnityEngine;

using System.Collections.Generic;


public class KeyboardReceiver : InputReceiver<KeyboardReceiver.IHandler>
{
    public List<KeyCode> KeySet;

    protected Dictionary<KeyCode, bool> m_keyTable;

    public bool this[KeyCode k]
    {
        get
        {
            // Keys outside KeySet read as not pressed instead of throwing.
            return m_keyTable.ContainsKey(k) ? m_keyTable[k] : false;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        m_keyTable = new Dictionary<KeyCode, bool>();
        foreach (KeyCode k in KeySet)
        {
            m_keyTable[k] = false;
        }
    }
    
    #region Private Functions
    private void Update()
    {
        // While multi-touch is enabled, all keyboard polling and the OnKey call are skipped.
        if(Input.multiTouchEnabled) return;

        foreach (KeyCode k in KeySet)
        {
            if (Input.GetKeyDown(k))
            {
                // The table is updated before the handler is called, so the indexer already shows
                // the new state inside the callback.
                m_keyTable[k] = true;
                m_Handler.OnKeyDown(k);
            }
            if (Input.GetKeyUp(k))
            {
                m_keyTable[k] = false;
                m_Handler.OnKeyUp(k);
            }
        }

        m_Handler.OnKey(this);
    }
    #endregion
    #region Nested Types

    public interface IHandler
    {
        void OnKey(KeyboardReceiver p_receiver);
        void OnKeyDown(KeyCode p_key);
        void OnKeyUp(KeyCode p_key);
    }

    #endregion
}
