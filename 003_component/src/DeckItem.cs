/*
 * Shows a details panel for one game card in the deck setup. Show picks localization keys, display
 * slot and sprite by card category, fills in name, description and owned amount, and hides the
 * equip button when IsLocked finds the card already equipped or blocked by the profile. For an
 * equipped trinket, IsLocked calls AllowUnequip, which sets m_unequipAllowed so OnEquipClick turns
 * the same button into an unequip. OnEquipClick hands the card to the DeckSetup screen or its
 * alien slots, or writes a proto tool into the profile. Every other method reads m_card, so Show
 * must run first.
 */
using System;
using UnityEngine;

public class DeckItem : OmniverseEntity
{
    [SerializeField]
    AudioClip m_errorFX;
    [SerializeField]
    AudioClip m_clickFX;
    GameCard m_card;
    System.Collections.Generic.List<GameCard> m_packs;
    [SerializeField]
    UIAtlas m_cardAtlas;
    [SerializeField]
    UIAtlas m_consumableAtlas;
    OmniverseProfileController m_profile
    {
        get
        {
            return application.Controller.Profile;
        }
    }
    GameObject m_cardSlot
    {
        get
        {
            return transform.FindChild("card_item").gameObject;
        }
    }
    GameObject m_benGearSlot
    {
        get
        {
            return transform.FindChild("gear_ben").gameObject;
        }
    }
    GameObject m_rookGearSlot
    {
        get
        {
            return transform.FindChild("gear_rook").gameObject;
        }
    }
    GameObject m_consumableSlot
    {
        get
        {
            return transform.FindChild("consumables").gameObject;
        }
    }
    public float IntroDelay;
    bool m_unequipAllowed;

    #region Native Functions
    void Start()
    {
        // Forces a unit local scale when the item starts, whatever scale it was created with.
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
    #endregion

    #region Public Functions
    public void Show(GameCard p_card)
    {
        // Stored first because UpdateAmountOwned and IsLocked below both read m_card.
        m_card = p_card;
        //Caches the keys used to fetch name and description
        //Also the reference to the slot used to show it
        string nameKey = string.Empty;
        string descriptionKey = string.Empty;
        GameObject _slot = null;
        // The localization keys use the card's own Sprite, while _sprite may gain a suffix for the
        // image.
        string _sprite = p_card.Sprite;

        switch (p_card.Category)
        {
            case GameCardType.AlienForm:
                nameKey = "alienName_";
                descriptionKey = "alienDescription_";
                UpdateAmountOwned(true);
                _slot = m_cardSlot;
                // Alien and proto tool images use the card sprite name followed by " 1", so "x"
                // becomes "x 1".
                _sprite += " 1";
                break;
            case GameCardType.Attack:
                nameKey = "cardName_";
                descriptionKey = "cardDescription_";
                UpdateAmountOwned();
                _slot = m_cardSlot;
                break;
            case GameCardType.ProtoTool:
                nameKey = "protoName_";
                descriptionKey = "protoDescription_";
                UpdateAmountOwned(true);
                _slot = m_cardSlot;
                _sprite += " 1";
                break;
            case GameCardType.Consumable:
                nameKey = "consumableName_";
                descriptionKey = "consumableDescription_";
                UpdateAmountOwned();
                _slot = m_consumableSlot;
                break;
            case GameCardType.Trinket:
                nameKey = "trinketName_";
                descriptionKey = "trinketDescription_";
                UpdateAmountOwned(true);
                if (((TrinketCard)p_card).Type == CharacterType.Ben10)
                {
                    _slot = m_benGearSlot;
                }
                else if (((TrinketCard)p_card).Type == CharacterType.Rook)
                {
                    _slot = m_rookGearSlot;
                }
                else
                {
                    // Trinkets for neither Ben10 nor Rook reuse the Ben gear slot, with its frame
                    // switched to a generic one.
                    _slot = m_benGearSlot;
                    _slot.transform.FindChild("frame").GetComponent<UISprite>().spriteName = "gear_generic_empty";
                }
                break;
        }
        _slot.SetActive(true);

        UISprite sprite = _slot.transform.FindChild("img").GetComponent<UISprite>();
        sprite.spriteName = _sprite;
        sprite.MakePixelPerfect();
        // Keys are a prefix plus the card's unsuffixed Sprite. For example, an attack card with
        // sprite "x" reads "cardName_x" and "cardDescription_x".
        transform.FindChild("item_name").GetComponent<UILabel>().text = LocalizationBen10.Get<string>(nameKey + p_card.Sprite).ToUpper();
        transform.FindChild("item_info").GetComponent<UILabel>().text = LocalizationBen10.Get<string>(descriptionKey + p_card.Sprite).ToUpper();
        GameObject equipButton = transform.FindChild("equip").gameObject;
        equipButton.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationBen10.Get<string>("text_Equip").ToUpper();

        // The equip button is hidden only when IsLocked returns true. An equipped trinket returns
        // false, so its button stays available for unequipping.
        if (IsLocked())
        {
            equipButton.SetActive(false);
        }
        Intro();
    }

    void Intro()
    {
        gameObject.SetActive(true);
    }

    void Outro()
    {
    }

    public void Hide()
    {
        Remove();
    }

    void Remove()
    {
        Destroy(gameObject);
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Hides the card frame for consumables and trinkets and shows it for card-based categories,
    /// then returns the atlas to use. Any other category falls back to the card atlas.
    /// </summary>
    UIAtlas GetAtlas()
    {
        GameObject _slot = transform.FindChild("card_item/frame").gameObject;
        switch (m_card.Category)
        {
            case GameCardType.Consumable: //Inventory equipables are ProtoTools, Gear and Cards (AlienForms & Attacks)
            case GameCardType.Trinket:
                _slot.SetActive(false);
                return m_consumableAtlas;

            case GameCardType.AlienForm: //Inventory equipables are ProtoTools, Gear and Cards (AlienForms & Attacks)
            case GameCardType.ProtoTool:
            case GameCardType.Attack:
                _slot.SetActive(true);
                return m_cardAtlas;
        }
        return m_cardAtlas;
    }

    /// <summary>
    /// p_hide blanks the label for categories that have no count. Otherwise ownedText is a format
    /// string whose placeholder receives the owned amount of an attack card (for its player) or a
    /// consumable.
    /// </summary>
    public void UpdateAmountOwned(bool p_hide = false)
    {
        UILabel amountOwnedLabel = transform.FindChild("amount_owned").GetComponent<UILabel>();
        if (p_hide)
        {
            amountOwnedLabel.text = string.Empty;
            return;
        }

        string ownedText = Localization.Localize("text_azmuthLab_alreadyOwned").ToUpper();
        if (m_card.Category == GameCardType.Attack)
        {
            if (((AttackCard)m_card).Player == CharacterType.Ben10)
            {
                amountOwnedLabel.text = string.Format(ownedText, m_profile.Data.GetBen10AttackCardAmount(((AttackCard)m_card).Type));
            }
            else
            {
                amountOwnedLabel.text = string.Format(ownedText, m_profile.Data.GetRookAttackCardAmount(((AttackCard)m_card).Type));
            }
        }
        else if (m_card.Category == GameCardType.Consumable)
        {
            amountOwnedLabel.text = string.Format(ownedText, m_profile.Data.GetConsumableAmount(((ConsumableCard)m_card).ID));
        }
        // Reset followed by Play restarts the colour tween from its start on every update.
        amountOwnedLabel.GetComponent<TweenColor>().Reset();
        amountOwnedLabel.GetComponent<TweenColor>().Play(true);
    }

    void ApplyEquipped()
    {
        UILabel equipMessage = transform.FindChild("message").GetComponent<UILabel>();
        equipMessage.text = LocalizationBen10.Get<string>("text_Equipped").ToUpper();
        transform.FindChild("check").gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns true when the card is already equipped, marking it with ApplyEquipped, or when a
    /// trinket cannot be equipped, marking it with a red message. The check mark is cleared first,
    /// so only the branches below can turn it back on.
    /// </summary>
    bool IsLocked()
    {
        UILabel message = transform.FindChild("message").GetComponent<UILabel>();
        transform.FindChild("check").gameObject.SetActive(false);
        switch (m_card.Category)
        {
            case GameCardType.AlienForm:
                foreach (AlienSlot i in m_profile.Data.AlienSlots)
                {
                    // An alien counts as equipped only when a Filled slot holds the same alien
                    // type.
                    if (i.State == Slot.States.Filled && i.Alien == ((AlienCard)m_card).Type)
                    {
                        ApplyEquipped();
                        return true;
                    }
                }
                break;
            case GameCardType.Attack:
                // Attack cards are matched only against the slot list of their own player.
                if (((AttackCard)m_card).Player == CharacterType.Ben10)
                {
                    foreach (AttackSlot i in m_profile.Data.Ben10AttackSlots)
                    {
                        if (i.State == Slot.States.Filled && i.Type == ((AttackCard)m_card).Type)
                        {
                            ApplyEquipped();
                            return true;
                        }
                    }
                }
                if (((AttackCard)m_card).Player == CharacterType.Rook)
                {
                    foreach (AttackSlot j in m_profile.Data.RookAttackSlots)
                    {
                        if (j.State == Slot.States.Filled && j.Type == ((AttackCard)m_card).Type)
                        {
                            ApplyEquipped();
                            return true;
                        }
                    }
                }
                break;
            case GameCardType.ProtoTool:
                // A proto tool counts as equipped when it matches the profile's CurrentProtoTool.
                if (((ProtoToolCard)m_card).Type == m_profile.Data.CurrentProtoTool)
                {
                    ApplyEquipped();
                    return true;
                }
                break;
            case GameCardType.Trinket:
                if (((TrinketCard)m_card).Type == CharacterType.Ben10)
                {
                    // A Ben10 trinket is blocked while the alien it needs is missing from every
                    // alien slot.
                    if (!CheckTrinket())
                    {
                        message.text = LocalizationBen10.Get<string>("message_alienNotEquiped").ToUpper();
                        message.color = new Color(1f, 0f, 0f, 1f);
                        transform.FindChild("_base").GetComponent<UISprite>().color = new Color(1f, 0f, 0f, 0.6862745f);
                        return true;
                    }
                    // An equipped Ben10 trinket is not locked; AllowUnequip relabels the button
                    // instead.
                    if (((TrinketCard)m_card).BenTrinket == m_profile.Data.CurrentBenSpecialTrinket)
                    {
                        AllowUnequip();
                    }
                }
                if (((TrinketCard)m_card).Type == CharacterType.Rook)
                {
                    // A Rook trinket is blocked when the weapon it maps to is already the current
                    // proto tool.
                    if (TrinketCard.GetWeaponFromID(((TrinketCard)m_card).RookTrinket) == m_profile.Data.CurrentProtoTool)
                    {
                        message.text = LocalizationBen10.Get<string>("message_weaponAlreadyEquipped").ToUpper();
                        message.color = new Color(1f, 0f, 0f, 1f);
                        transform.FindChild("_base").GetComponent<UISprite>().color = new Color(1f, 0f, 0f, 0.6862745f);
                        return true;
                    }
                    if (((TrinketCard)m_card).RookTrinket == m_profile.Data.CurrentRookSpecialTrinket)
                    {
                        AllowUnequip();
                    }
                }
                if (((TrinketCard)m_card).Type == CharacterType.None)
                {
                    // Generic trinkets are never blocked; they only offer an unequip when they are
                    // currently equipped.
                    if (((TrinketCard)m_card).GenericTrinket == m_profile.Data.CurrentGenericTrinket)
                    {
                        AllowUnequip();
                    }
                }
                break;
            case GameCardType.Consumable:
                foreach (ConsumableSlot i in m_profile.Data.ConsumableSlots)
                {
                    // A consumable counts as equipped when a Filled slot holds the same ID.
                    if (i.State == Slot.States.Filled && i.ID == ((ConsumableCard)m_card).ID)
                    {
                        ApplyEquipped();
                        return true;
                    }
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Sets the flag that OnEquipClick checks, shows the check mark and the button, relabels the
    /// button Unequip and copies the background_unequip child's colour onto the button background.
    /// </summary>
    void AllowUnequip()
    {
        m_unequipAllowed = true;
        transform.FindChild("check").gameObject.SetActive(true);
        GameObject equipButton = transform.FindChild("equip").gameObject;
        equipButton.SetActive(true);
        equipButton.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationBen10.Get<string>("text_Unequip").ToUpper();
        equipButton.transform.FindChild("background").GetComponent<UISprite>().color = equipButton.transform.FindChild("background_unequip").GetComponent<UISprite>().color;
    }

    /// <summary>
    /// Dispatches by category. For trinkets, m_unequipAllowed decides between clearing the trinket
    /// with null and equipping this card.
    /// </summary>
    void OnEquipClick()
    {
        PlaySound(m_clickFX);
        switch (m_card.Category)
        {
            case GameCardType.AlienForm:
                // Alien cards go to AlienSlotsView.SwitchAliens, which acts on that view's
                // SelectedSlot, so a slot must have been clicked first.
                application.UI.MainMenu.DeckSetup.AlienSlots.SwitchAliens(((AlienCard)m_card).Type);
                break;
            case GameCardType.Attack:
                application.UI.MainMenu.DeckSetup.EquipCard(m_card);
                break;
            case GameCardType.Trinket:
                if (m_unequipAllowed)
                {
                    application.UI.MainMenu.DeckSetup.SwitchTrinket(null);
                }
                else
                {
                    application.UI.MainMenu.DeckSetup.SwitchTrinket(m_card);
                }
                break;
            case GameCardType.Consumable:
                application.UI.MainMenu.DeckSetup.EquipConsumable(m_card);
                break;
            case GameCardType.ProtoTool:
                // Proto tools are written straight into the profile, then the stats view is
                // refreshed through OnStatsButtonClick.
                m_profile.Data.CurrentProtoTool = ((ProtoToolCard)m_card).Type;
                application.UI.MainMenu.DeckSetup.OnStatsButtonClick();
                break;
        }
    }

    /// <summary>
    /// For a Ben10 trinket, returns true when any alien slot's Alien equals the alien the trinket
    /// needs, whatever the slot's state. For other trinkets the requirement stays None, so a slot
    /// holding None satisfies it. A trinket of type None always passes.
    /// </summary>
    bool CheckTrinket()
    {
        //Checks whether the alien required by the trinket is in one of the alien slots
        CharacterType _alienRequirement = CharacterType.None;
        if (((TrinketCard)m_card).Type == CharacterType.Ben10)
        {
            _alienRequirement = TrinketCard.GetAlienFromID(((TrinketCard)m_card).BenTrinket);
        }
        foreach (AlienSlot i in m_profile.Data.AlienSlots)
        {
            if (_alienRequirement == i.Alien)
            {
                return true;
            }
        }
        if (((TrinketCard)m_card).Type == CharacterType.None)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true as soon as the card's category has a free place: an Empty attack, consumable or
    /// alien slot, or no current trinket of the card's kind. Otherwise it returns false.
    /// </summary>
    bool CheckEmptySlots()
    {
        //Checks if the equip button was pressed without an empty slot available
        bool _foundEmpty = false;

        switch (m_card.Category)
        {
            case GameCardType.Attack:
                AttackSlot[] _ben10Slots = m_profile.Data.Ben10AttackSlots;
                AttackSlot[] _rookSlots = m_profile.Data.RookAttackSlots;
                for (int i = 0; i < _ben10Slots.Length; i++)
                {
                    // Reads the Rook array with the Ben10 indices, so RookAttackSlots must be at
                    // least as long as Ben10AttackSlots.
                    if (_ben10Slots[i].State == Slot.States.Empty || _rookSlots[i].State == Slot.States.Empty)
                    {
                        return true;
                    }
                }
                break;
            case GameCardType.Consumable:
                ConsumableSlot[] _consumableSlot = m_profile.Data.ConsumableSlots;
                for (int i = 0; i < _consumableSlot.Length; i++)
                {
                    if (_consumableSlot[i].State == Slot.States.Empty)
                    {
                        return true;
                    }
                }
                break;
            case GameCardType.AlienForm:
                foreach (AlienSlot i in application.Controller.Profile.Data.AlienSlots)
                {
                    if (i.State == Slot.States.Empty)
                    {
                        return true;
                    }
                }
                break;
            case GameCardType.Trinket:
                // Each trinket kind has a single current value in the profile, so a free place
                // means that value is None.
                if (((TrinketCard)m_card).Type == CharacterType.Ben10 &&
                    m_profile.Data.CurrentBenSpecialTrinket == BenSpecialTrinketID.None)
                {
                    return true;
                }
                if (((TrinketCard)m_card).Type == CharacterType.Rook &&
                    m_profile.Data.CurrentRookSpecialTrinket == RookSpecialTrinketID.None)
                {
                    return true;
                }
                if (((TrinketCard)m_card).Type == CharacterType.None &&
                    m_profile.Data.CurrentGenericTrinket == GenericTrinketID.None)
                {
                    return true;
                }
                break;
        }
        return _foundEmpty;
    }

    /// <summary>
    /// Each link of the chain is tested before use, so a missing application, game, environment or
    /// effect player skips the sound rather than throwing.
    /// </summary>
    void PlaySound(AudioClip p_clip)
    {
        if (!application)
        {
            return;
        }

        if (!application.Game)
        {
            return;
        }

        if (!application.Game.Environment)
        {
            return;
        }

        if (!application.Game.Environment.Effect)
        {
            return;
        }

        application.Game.Environment.Effect.PlaySound(p_clip, 1f);
    }
    #endregion
}
