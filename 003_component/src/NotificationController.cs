/*
 * Queues unlock pop-ups when the profile's level changes and shows them one at a time. Each frame,
 * Update calls CheckNotifications, which compares the profile level with the last level seen. On a
 * change, CheckSlots enqueues a title for each slot unlocking at the new level, and CheckGameCards
 * enqueues each card unlocking at it. Update then dequeues the next entry when nothing is showing,
 * or once NotificationInterval seconds have passed since the last one, and passes it to the
 * item-unlocked modal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotificationController : OmniverseEntity
{
    /// <summary>
    /// One queued pop-up. A null GameCard marks a slot unlock, which is shown with its title and
    /// the consumable flag.
    /// </summary>
    private class Notification
    {
        public string Title;
        public GameCard GameCard;

        public bool IsConsumable;
        public bool IsFlashSale;
    }
    /// <summary>
    /// Seconds a pop-up stays before the next queued entry replaces it.
    /// </summary>
    public float NotificationInterval = 8f;
    private int m_lastFlashSaleCount = -1;

    /// <summary>
    /// Last profile level seen. It starts at the level read in Awake, so the starting level
    /// triggers nothing.
    /// </summary>
    private int m_previousLevel;

    /// <summary>
    /// Seconds since the current pop-up was shown; it only advances while the queue is not empty.
    /// </summary>
    private float m_Time;
    private float m_NextNotification;

    /// <summary>
    /// True while a queued pop-up counts as on screen. It is cleared once the queue is empty, so
    /// the next entry shows at once.
    /// </summary>
    private bool m_isShowing;

    private Queue<Notification> m_notificationQueue;

    private AlienCard m_lastAlienCardDisplayed;

    private ScoreController m_score;
    public void Awake()
    {
        // Awake reads the profile without the checks CheckLevelUp makes, so the profile must
        // already exist at this point.
        m_previousLevel = application.Controller.Profile.Level;
        m_notificationQueue = new Queue<Notification>();
        m_NextNotification = 0;
        m_isShowing = false;
    }

    private void Start()
    {
        m_score = application.Controller.Profile.Score;
    }

    public void Update()
    {
        CheckNotifications();

        if (m_notificationQueue != null && m_notificationQueue.Count > 0)
        {
            // With the default interval of 8, the first entry shows at once because m_isShowing is
            // false, and a second entry waits until m_Time reaches 8.
            if (m_Time >= NotificationInterval || !m_isShowing)
            {
                Notification notification = m_notificationQueue.Dequeue();
                ShowItemUnlocked(notification.Title, notification.GameCard, notification.IsConsumable);
                m_Time = 0;
                m_isShowing = true;
            }

            // After the last dequeue, the next frame sees an empty queue and clears m_isShowing.
            // An entry enqueued after that shows on its first frame, whatever m_Time holds.
            m_Time += Time.deltaTime;
        }
        else
        {
            m_isShowing = false;
        }

    }

    public void CheckNotifications()
    {
        CheckLevelUp();
    }
    public void CheckLevelUp()
    {
        // If application, its Controller or the Profile is missing, the check is skipped and
        // m_previousLevel is left unchanged.
        if (!application) return;
        if (!application.Controller) return;
        if (!application.Controller.Profile) return;

        // Only the level just reached is checked for unlocks; levels skipped over in a jump of
        // several levels are not.
        if (m_previousLevel != application.Controller.Profile.Level)
        {
            int actualLevel = application.Controller.Profile.Level;
            CheckSlots(actualLevel);
            CheckGameCards();
            m_previousLevel = actualLevel;
        }
    }
    private void CheckSlots(int p_level)
    {

        // All four slot tables are scanned the same way. Slot i unlocking exactly at p_level
        // yields a key with suffix i + 1, so the first slot uses suffix 1. An UnlockLevel of 0 or
        // less never notifies.
        for (int i = 0; i < application.Controller.Profile.Ben10AttackSlotsPriceAndLevel.GetLength(0); i++)
        {
            if (p_level == application.Controller.Profile.Ben10AttackSlotsPriceAndLevel[i].UnlockLevel
                && application.Controller.Profile.Ben10AttackSlotsPriceAndLevel[i].UnlockLevel > 0)
            {
                string name = "slotName_benAttackSlot_" + (i + 1);
                string title = LocalizationBen10.Get<string>(name);
                Notification notification = new Notification() { Title = title };
                m_notificationQueue.Enqueue(notification);

            }
        }

        for (int i = 0; i < application.Controller.Profile.RookAttackSlotsPriceAndLevel.GetLength(0); i++)
        {
            if (p_level == application.Controller.Profile.RookAttackSlotsPriceAndLevel[i].UnlockLevel
                && application.Controller.Profile.RookAttackSlotsPriceAndLevel[i].UnlockLevel > 0)
            {
                string name = "slotName_rookAttackSlot_" + (i + 1);
                string title = LocalizationBen10.Get<string>(name);
                Notification notification = new Notification() { Title = title };
                m_notificationQueue.Enqueue(notification);

            }
        }

        for (int i = 0; i < application.Controller.Profile.ConsumableSlotsPriceAndLevel.GetLength(0); i++)
        {
            if (p_level == application.Controller.Profile.ConsumableSlotsPriceAndLevel[i].UnlockLevel
                && application.Controller.Profile.ConsumableSlotsPriceAndLevel[i].UnlockLevel > 0)
            {
                string name = "slotName_consumableSlot_" + (i + 1);
                string title = LocalizationBen10.Get<string>(name);
                // Only consumable slots set IsConsumable, which is passed to the slot variant of
                // the modal's Show.
                Notification notification = new Notification() { Title = title, IsConsumable = true };
                m_notificationQueue.Enqueue(notification);
            }
        }
        for (int i = 0; i < application.Controller.Profile.AlienSlotsPriceAndLevel.GetLength(0); i++)
        {
            if (p_level == application.Controller.Profile.AlienSlotsPriceAndLevel[i].UnlockLevel
                && application.Controller.Profile.AlienSlotsPriceAndLevel[i].UnlockLevel > 0)
            {
                string name = "slotName_alienSlot_" + (i + 1);
                string title = LocalizationBen10.Get<string>(name);
                Notification notification = new Notification() { Title = title };
                m_notificationQueue.Enqueue(notification);
            }
        }
    }

    private void CheckGameCards()
    {
        int actualLevel = application.Controller.Profile.Level;

        List<GameCard> gameCardList = application.Game.Card.GameCardList;
        foreach (GameCard gameCard in gameCardList)
        {
            // Cards with an UnlockingLevel of 0 or less never notify.
            if (actualLevel == gameCard.UnlockingLevel
                && gameCard.UnlockingLevel > 0)
            {

                AttackCard attackCard = gameCard as AttackCard;
                if (attackCard)
                {
                    // Attack cards notify only when their Quantity is exactly 1; all other cards
                    // notify whatever their quantity.
                    if (attackCard.Quantity == 1)
                    {
                        UnblockGameCard(gameCard);
                    }
                }
                else
                {
                    UnblockGameCard(gameCard);
                }
            }
        }
    }

    /// <summary>
    /// Builds the localization key from the card sprite, with a different prefix for alien and
    /// ProtoTool categories, and queues a card pop-up.
    /// </summary>
    public void UnblockGameCard(GameCard p_card)
    {
        string name = "cardName_" + p_card.Sprite;
        if (p_card.Category == GameCardType.AlienForm)
            name = "alienName_" + p_card.Sprite;
        else if (p_card.Category == GameCardType.ProtoTool)
            name = "protoName_" + p_card.Sprite;

        string title = LocalizationBen10.Get<string>(name);
        Notification notification = new Notification() { Title = title, GameCard = p_card };
        m_notificationQueue.Enqueue(notification);
    }

    public void ShowItemUnlocked(string p_title, GameCard p_game_card, bool p_isConsumable)
    {
        // Slot unlocks carry no card, so they use the Show overload that takes the consumable
        // flag; card unlocks pass the card itself.
        if (p_game_card == null)
        {
            application.UI.Modal.ItemUnlocked.Show(p_isConsumable, p_title);
        }
        else
        {
            application.UI.Modal.ItemUnlocked.Show(p_game_card, p_title);
        }
    }

    /// <summary>
    /// Finds the first alien card unlocked at the current level that the player can pay for in
    /// credits or gems, where a price of 0 in a currency does not count. The card must also differ
    /// from the last one recorded; it is then recorded in m_lastAlienCardDisplayed.
    /// </summary>
    public void CheckAliensAvailableToBuy()
    {

        List<AlienCard> cardList = application.Game.Card.GetCardsFromType<AlienCard>();
        foreach (AlienCard card in cardList)
        {
            if (card.UnlockingLevel <= application.Controller.Profile.Level &&
                (
                (application.Controller.Profile.Data.Money.Credits >= card.Price.Credits && card.Price.Credits > 0)
                    || (application.Controller.Profile.Data.Money.Gems >= card.Price.Gems && card.Price.Gems > 0))
                )
            {
                // Stops at the first affordable card that differs from the recorded one; if the
                // recorded card is the only affordable one, nothing changes.
                if (m_lastAlienCardDisplayed != card)
                {
                    m_lastAlienCardDisplayed = card;
                    break;
                }
            }
        }
    }
}
