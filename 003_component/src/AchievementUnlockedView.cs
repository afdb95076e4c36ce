/*
 * Shows an achievement banner. Show fills in the icon and the localized title, plays the content
 * tween forward, turns the particle effect on once that tween ends, and schedules Hide after four
 * seconds. Hide reverses the tween, and Deactivate switches off the effect and the object after
 * the same duration.
 */
using UnityEngine;

public class AchievementUnlockedView : OmniverseEntity
{
    public AchievementUnlockedView()
    {
    }

    GameObject m_content
    {
        get
        {
            return transform.FindChild("content").gameObject;
        }
    }

    GameObject m_effect
    {
        get
        {
            return transform.FindChild("content/achievement_particle").gameObject;
        }
    }

    UISprite m_icon
    {
        get
        {
            return m_content.transform.FindChild("icon").GetComponent<UISprite>();
        }
    }

    UILabel m_title
    {
        get
        {
            return m_content.transform.FindChild("title").GetComponent<UILabel>();
        }
    }

    void Start()
    {
    }

    public void Show(string p_spriteName, string p_title)
    {
        m_icon.spriteName = p_spriteName;
        m_title.text = Localization.Localize(p_title).ToUpper();

        gameObject.SetActive(true);

        m_content.GetComponent<UITweener>().Play(true);

        // The effect waits one full tween duration, so the particles start only after the banner
        // has finished coming in.
        Utils.InvokeLater(m_content.GetComponent<UITweener>().duration, delegate
        {
            m_effect.SetActive(true);
        });

        // Cancelling both pending calls lets a second Show restart the four-second timer instead
        // of being cut short by the earlier schedule.
        CancelInvoke("Deactivate");
        CancelInvoke("Hide");
        Invoke("Hide", 4.0f);
    }

    public void Hide()
    {
        m_content.GetComponent<UITweener>().Play(false);
        Invoke("Deactivate", m_content.GetComponent<UITweener>().duration);
    }

    private void Deactivate()
    {
        m_effect.SetActive(false);
        gameObject.SetActive(false);
    }
}
