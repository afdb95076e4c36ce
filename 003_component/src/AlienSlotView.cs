/*
 * Drives one alien slot widget. Lock and Unlock switch its child objects on and off (alien,
 * locked, unlocked, button and level label), tint the base sprite and record the matching state in
 * SlotState. A parent reads SlotState when this slot dispatches a Select event on click. Child
 * parts are looked up by path on every access and never cached, so the child names must match the
 * object hierarchy.
 */
using System;
using UnityEngine;

public class AlienSlotView : OmniverseEntity
{
    public Slot.States SlotState;
    public CharacterType Character;
    public int Index;

    UISprite m_base
    {
        get
        {
            return transform.FindChild("base").GetComponent<UISprite>();
        }
    }
    GameObject m_alien
    {
        get
        {
            return transform.FindChild("alien").gameObject;
        }
    }
    GameObject m_locked
    {
        get
        {
            return transform.FindChild("locked").gameObject;
        }
    }
    GameObject m_unlocked
    {
        get
        {
            return transform.FindChild("unlocked").gameObject;
        }
    }
    UISprite m_icon
    {
        get
        {
            return transform.FindChild("alien/icon").GetComponent<UISprite> ();
        }
    }
    UILabel m_level
    {
        get
        {
            return transform.FindChild("locked/level").GetComponent<UILabel>();
        }
    }
    TweenAlpha m_blink
    {
        get
        {
            return GetComponent<TweenAlpha>();
        }
    }
    GameObject m_button
    {
        get
        {
            return transform.FindChild("button").gameObject;
        }
    }
    #region Startup
    void Start()
    {
    }
    #endregion

    #region Lock/Unlock
    /// <summary>
    /// Shows the slot as purchasable when p_available is true. Otherwise it shows the slot as
    /// locked, with p_level as the unlock level and the base tinted red. The alien icon is hidden
    /// in both cases.
    /// </summary>
    public void Lock(bool p_available, int p_level = 0)
    {
        m_alien.SetActive(false);
        m_level.text = p_level + string.Empty;
        m_level.transform.gameObject.SetActive(!p_available);

        if (p_available)
        {
            m_locked.SetActive(false);
            m_unlocked.SetActive(true);
            m_button.SetActive(true);
            SlotState = Slot.States.Available;
        }
        else
        {
            m_locked.SetActive(true);
            m_unlocked.SetActive(false);
            m_button.SetActive(false);
            m_base.color = new Color(1f, 0.3f, 0.3f, 1f);
            SlotState = Slot.States.Locked;
        }
    }

    //If it's an empty slot, then p_character = None
    public void Unlock(CharacterType p_character = CharacterType.None)
    {
        m_alien.SetActive(true);
        m_locked.SetActive(false);
        m_unlocked.SetActive(false);
        m_level.transform.gameObject.SetActive(false);
        m_base.color = new Color(1f, 1f, 1f, 1f);
        m_button.SetActive(true);
        // Filled is set first and overwritten below when no character is given. An empty slot
        // therefore ends as Empty, with the icon hidden and the blink tween ping-ponging.
        SlotState = Slot.States.Filled;

        if (p_character == CharacterType.None)
        {
            m_blink.style = UITweener.Style.PingPong;
            m_blink.Play(true);
            SlotState = Slot.States.Empty;
            m_alien.SetActive(false);
        }
        else
        {
            // The icon name is the alien card's Sprite plus a fixed suffix, so a card sprite "x"
            // needs a sprite named "x_hp_portrait" in the atlas.
            m_icon.spriteName = application.Game.Card.GetAlienCard (p_character).Sprite + "_hp_portrait";
            m_blink.style = UITweener.Style.Once;
        }
    }
    #endregion
    void OnClick()
    {
        // Passes this view as the only event argument. The listener casts args to object[] and
        // reads element 0.
        Dispatch(new jaldatec.events.BaseEvent(OmniverseUIEvent.Select, new object[] { this }));
    }
}
