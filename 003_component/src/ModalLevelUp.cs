/*
 * Shows the level-up view, plays the optional LevelUpSound through the game's effect player and
 * hides the title of the enclosing HUDXpBar. Hide turns the object off at once, with no animation.
 */
using UnityEngine;

public class ModalLevelUp : OmniverseEntity
{
    public AudioClip LevelUpSound;

    public ModalLevelUp()
    {
    }

    GameObject m_particles
    {
        get
        {
            return transform.FindChild("level_up_particle").gameObject;
        }
    }

    UILabel m_text
    {
        get
        {
            return transform.FindChild("text").GetComponent<UILabel>();
        }
    }

    void Start()
    {

    }

    public void Show()
    {
        Start();
        transform.gameObject.SetActive(true);

        if (LevelUpSound)
        {
            application.Game.Environment.Effect.PlaySound(LevelUpSound, 1);
        }

        // FindInParents searches upward from this object, so the view must sit under a HUDXpBar;
        // if none is found, this call fails.
        NGUITools.FindInParents<HUDXpBar>(gameObject).HideTitle();
    }

    public void Hide()
    {
        Deactivate();
    }
    private void Deactivate()
    {
        transform.gameObject.SetActive(false);
    }
}
