/*
 * Builds and refreshes the five alien slot views from the profile's AlienSlots and routes slot
 * clicks by state. Locked slots show a warning, empty or filled ones open the alien inventory on
 * the parent DeckSetupScreen, and available ones open a purchase confirmation. Show maps each
 * profile entry to the view at the same index. SwitchAliens writes the chosen alien into the
 * profile, then calls Show to redraw. SelectedSlot is set on every click, and SwitchAliens and
 * PurchaseSuccess both act on it, so a click must come before either.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlienSlotsView : OmniverseEntity
{
    public List<AlienSlotView> SlotsList;
    public AlienSlotView SelectedSlot;
    OmniverseProfile m_profile;
    #region Accessors
    GameObject m_slot
    {
        get
        {
            return transform.FindChild("slots").gameObject;
        }
    }
    AlienSlotView m_slot1
    {
        get
        {
            return m_slot.transform.FindChild("slot_01").GetComponent<AlienSlotView>();
        }
    }
    AlienSlotView m_slot2
    {
        get
        {
            return m_slot.transform.FindChild("slot_02").GetComponent<AlienSlotView>();
        }
    }
    AlienSlotView m_slot3
    {
        get
        {
            return m_slot.transform.FindChild("slot_03").GetComponent<AlienSlotView>();
        }
    }
    AlienSlotView m_slot4
    {
        get
        {
            return m_slot.transform.FindChild("slot_04").GetComponent<AlienSlotView>();
        }
    }
    AlienSlotView m_slot5
    {
        get
        {
            return m_slot.transform.FindChild("slot_05").GetComponent<AlienSlotView>();
        }
    }
    TweenPosition m_pos
    {
        get
        {
            return GetComponent<TweenPosition>();
        }
    }
    /// <summary>
    /// Expects this object to sit two levels under the object that holds the DeckSetupScreen.
    /// </summary>
    DeckSetupScreen m_deck
    {
        get
        {
            return transform.parent.parent.GetComponent<DeckSetupScreen>();
        }
    }
    #endregion
    #region Startup
    void Start()
    {
        m_profile = application.Controller.Profile.Data;

        SlotsList = new List<AlienSlotView>();
        SlotsList.Add(m_slot1);
        SlotsList.Add(m_slot2);
        SlotsList.Add(m_slot3);
        SlotsList.Add(m_slot4);
        SlotsList.Add(m_slot5);
    }
    #endregion

    public void Show()
    {
        // Re-runs Start so the profile reference and slot list are rebuilt before the loop uses
        // them. The loop reads AlienSlots[i] for i from 0 to 4, so the profile needs at least five
        // entries.
        Start();

        for (int i = 0; i < SlotsList.Count; i++)
        {
            AlienSlot data = application.Controller.Profile.Data.AlienSlots[i];
            AlienSlotView view = SlotsList[i];
            // Removing the handler before adding it keeps exactly one handler per view, however
            // often Show runs.
            view.RemoveListener(OmniverseUIEvent.Select, OnSlotClick);
            view.Index = i;

            switch (data.State)
            {
                case Slot.States.Filled:
                    view.Unlock(data.Alien);
                    break;
                case Slot.States.Empty:
                    view.Unlock();
                    break;
                case Slot.States.Locked:
                    view.Lock(false, data.UnlockLevel);
                    break;
                case Slot.States.Available:
                    view.Lock(true, 0);
                    break;
            }

            view.AddListener(OmniverseUIEvent.Select, OnSlotClick);
        }
        transform.gameObject.SetActive(true);
        m_pos.Play(true);
    }

    public void Hide()
    {
        m_pos.Play(false);
    }

    void Destroy()
    {
        transform.gameObject.SetActive(false);
    }

    void OnSlotClick(jaldatec.events.BaseEvent p_evt)
    {
        // The clicked view arrives as element 0 of the args array built by AlienSlotView.OnClick.
        SelectedSlot = (((object[])p_evt.args)[0] as AlienSlotView);
        switch (SelectedSlot.SlotState)
        {
            case Slot.States.Locked:
                application.UI.Modal.ShowGenericBlocking("text_LockedSlotWarning", GenericBlocking.Mode.OKOnly, null);
                break;
            case Slot.States.Empty:
            case Slot.States.Filled:
                if (application.UI.MainMenu.DeckSetup.CheckInventory(GameCardType.AlienForm, false))
                {
                    m_deck.ShowAliensInventory();
                }
                else
                {
                    application.UI.Modal.ShowGenericBlocking("text_NotEnoughCards", GenericBlocking.Mode.YesOrNo, (int p_answer) => {
                        //User pressed Yes
                        if (p_answer == 0)
                        {
                            application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.Azmuth);
                        }
                    });
                }
                break;
            case Slot.States.Available:
                application.UI.Modal.UnlockSlotConfirmation.Show(SelectedSlot.Index, GameCardType.AlienForm);
                // A handler is added for each purchase attempt. PurchaseSuccess removes itself, so
                // later attempts do not stack handlers.
                application.UI.Modal.UnlockSlotConfirmation.AddListener(OmniverseUIEvent.PurchaseSuccess, PurchaseSuccess);
                break;
        }
    }

    public void SwitchAliens(CharacterType p_addedAlien)
    {
        int index = SelectedSlot.Index;
        // The profile is updated first so that the Show call below redraws every slot from the new
        // data.
        m_profile.AlienSlots[index].State = Slot.States.Filled;
        m_profile.AlienSlots[index].Alien = p_addedAlien;
        //clears the special trinket unless it belongs to the added alien
        if (TrinketCard.GetAlienFromID(m_profile.CurrentBenSpecialTrinket) != p_addedAlien)
        {
            m_profile.CurrentBenSpecialTrinket = BenSpecialTrinketID.None;
        }
        SelectedSlot.Unlock(p_addedAlien);
        Show();
        m_deck.ShowAliensInventory(false);
    }

    void PurchaseSuccess(jaldatec.events.BaseEvent p_evt)
    {
        application.UI.Modal.UnlockSlotConfirmation.RemoveListener(OmniverseUIEvent.PurchaseSuccess, PurchaseSuccess);
        // Turns the purchased slot view into an Empty slot, ready to take an alien.
        SelectedSlot.Unlock();
    }
}
