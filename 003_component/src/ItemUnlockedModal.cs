/*
 * Announces an unlocked item. Show fills in the title, description and picture, slides the content
 * in, plays the voice clip and schedules Hide after seven seconds. Hide slides the content out,
 * and Deactivate turns the object off half a second later. CheckConsumable switches between two
 * layouts: a card image with a frame from the cards atlas, or a separate consumable image and
 * frame.
 */
using UnityEngine;

public class ItemUnlockedModal : OmniverseEntity
{
    /// <summary>
    /// An optional clip, played through the game environment's effect player and only by the
    /// consumable overload.
    /// </summary>
    public AudioClip SoundEffect;
    [SerializeField]
    UIAtlas m_cardsAtlas;
    [SerializeField]
    UIAtlas m_consumablesAtlas;

    public ItemUnlockedModal()
    {
    }

    UIAnchor m_anchor
    {
        get
        {
            return transform.GetComponent<UIAnchor>();
        }
    }

    UIPanel m_content
    {
        get
        {
            return transform.FindChild("content").GetComponent<UIPanel>();
        }
    }

    TweenPosition m_pos
    {
        get
        {
            return m_content.GetComponent<TweenPosition>();
        }
    }

    GameObject m_frame
    {
        get
        {
            return transform.FindChild("content/frame").gameObject;
        }
    }

    UISprite m_frameConsumable
    {
        get
        {
            return transform.FindChild("content/frame_consumable").GetComponent<UISprite>();
        }
    }

    UISprite m_image
    {
        get
        {
            return transform.FindChild("content/image").GetComponent<UISprite>();
        }
    }

    UISprite m_imageConsumable
    {
        get
        {
            return transform.FindChild("content/image_consumable").GetComponent<UISprite>();
        }
    }

    void Start()
    {
        m_anchor.uiCamera = UICamera.mainCamera;
        transform.position = Vector3.zero;
    }

    public void Show(GameCard p_card, string p_text)
    {
        var ltitle = m_content.transform.FindChild("title").GetComponent<UILabel>();

        var title = ltitle.GetComponent<TweenScale>();

        var desc = m_content.transform.FindChild("description").GetComponent<UILabel>();
        desc.text = p_text.ToUpper();

        CheckConsumable(false);

        // Alien and proto-tool cards use the card's sprite name followed by " 1"; for example, a
        // sprite x is shown as "x 1".
        if (p_card is AlienCard || p_card is ProtoToolCard)
        {
            m_image.spriteName = p_card.Sprite + " 1";
        }
        else
        {
            m_image.spriteName = p_card.Sprite;
        }

        ltitle.text = LocalizationBen10.Get<string>("text_Unlocked").ToUpper() + "!";

        transform.gameObject.SetActive(true);

        transform.FindChild("voice").GetComponent<PlaySoundAction>().Run();

        m_pos.Play(true);
        // Cancelling both lets a second unlock shown during display restart the seven-second
        // timer. It also stops an earlier Deactivate from hiding the new panel.
        CancelInvoke("Deactivate");
        CancelInvoke("Hide");
        Invoke("Hide", 7.0f);
    }

    private void CheckConsumable(bool p_isConsumable)
    {
        // In consumable mode the card image is disabled and switched to the consumables atlas, and
        // its sprite name is left as it was.
        if (p_isConsumable)
        {
            m_image.atlas = m_consumablesAtlas;
            m_image.enabled = false;
            m_frame.SetActive(false);

            m_imageConsumable.enabled = true;
            m_frameConsumable.enabled = true;
        }
        else
        {
            m_image.atlas = m_cardsAtlas;
            // This placeholder name is overwritten when Show goes on to set the card's own sprite.
            m_image.spriteName = "available";
            m_image.enabled = true;

            m_frame.SetActive(true);

            m_imageConsumable.enabled = false;
            m_frameConsumable.enabled = false;
        }
    }

    public void Show(bool p_isConsumable, string p_text)
    {
        Debug.Log("Show2 " + p_text);
        // Start is called directly so the anchor camera and position are set before this show, not
        // only when Unity first starts the object.
        Start();
        var ltitle = m_content.transform.FindChild("title").GetComponent<UILabel>();
        var title = ltitle.GetComponent<TweenScale>();

        CheckConsumable(p_isConsumable);

        var desc = m_content.transform.FindChild("description").GetComponent<UILabel>();
        desc.text = p_text.ToUpper();

        ltitle.text = LocalizationBen10.Get<string>("text_Unlocked").ToUpper() + "!";

        transform.gameObject.SetActive(true);

        if (SoundEffect)
        {
            application.Game.Environment.Effect.PlaySound(SoundEffect, 1);
        }

        m_pos.Play(true);
        transform.FindChild("voice").GetComponent<PlaySoundAction>().Run();
        CancelInvoke("Deactivate");
        CancelInvoke("Hide");
        Invoke("Hide", 7.0f);
    }

    public void Hide()
    {
        m_pos.Play(false);
        CancelInvoke("Deactivate");
        // The half-second delay is fixed and is not read from the tween.
        Invoke("Deactivate", 0.5f);
    }

    private void Deactivate()
    {
        var ltitle = m_content.transform.FindChild("title").GetComponent<UILabel>();

        var title = ltitle.GetComponent<TweenScale>();
        transform.gameObject.SetActive(false);
    }
}
