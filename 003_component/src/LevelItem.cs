/*
 * A level-select tile that reads its child widgets by name, switches between locked and unlocked
 * looks, shows score and star rank, and turns a click into a level selection. Awake records the
 * children to hide when locked and Start builds the star list, so SetRank works only after Start
 * has run. Lock and Unlock reverse each other over the same children. OnClick reports a locked
 * level or dispatches the selection and then starts play shortly afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelItem : OmniverseEntity
{
    /// <summary>
    /// Filled in Start in the order star_1, star_2, star_3, so SetRank lights the stars from the
    /// first one onward.
    /// </summary>
    private List<UISprite> m_starsList;

    public bool IsLocked;
    private List<GameObject> m_allButLock;

    public LevelItem()
    {
    }

    /// <summary>
    /// Every getter below looks its child up by name on each access and caches nothing, so each
    /// named child must exist under this transform.
    /// </summary>
    private Transform m_content
    {
        get
        {
            return transform;
        }
    }

    private UISprite m_base
    {
        get
        {
            return m_content.transform.FindChild("base").GetComponent<UISprite>();
        }
    }

    private UISprite m_star_1
    {
        get
        {
            return m_content.transform.FindChild("star_1").GetComponent<UISprite>();
        }
    }

    private UISprite m_star_2
    {
        get
        {
            return m_content.transform.FindChild("star_2").GetComponent<UISprite>();
        }
    }

    private UISprite m_star_3
    {
        get
        {
            return m_content.transform.FindChild("star_3").GetComponent<UISprite>();
        }
    }

    private GameObject m_lock
    {
        get
        {
            return m_content.transform.FindChild("lock").gameObject;
        }
    }

    private UISprite m_selected
    {
        get
        {
            return m_content.transform.FindChild("base_selected").GetComponent<UISprite>();
        }
    }

    private UILabel m_number
    {
        get
        {
            return m_content.transform.FindChild("number").GetComponent<UILabel>();
        }
    }

    private UILabel m_score
    {
        get
        {
            return m_content.transform.FindChild("score").GetComponent<UILabel>();
        }
    }

    private UIImageButton m_button
    {
        get
        {
            return m_content.transform.FindChild("button").GetComponent<UIImageButton>();
        }
    }

    private void Awake()
    {
        m_allButLock = new List<GameObject>();
        // Only children active at this moment are recorded, so Unlock reactivates just these. The
        // lock is left out, so Lock can show it while hiding the rest.
        foreach (Transform transform in base.transform)
        {
            if (transform != m_lock.transform && transform.gameObject.activeSelf)
            {
                m_allButLock.Add(transform.gameObject);
            }
        }
    }

    private void Start()
    {
        m_starsList = new List<UISprite>();
        m_starsList.Add(m_star_1);
        m_starsList.Add(m_star_2);
        m_starsList.Add(m_star_3);
    }

    public void Colorize(Color p_color)
    {
    }

    public void Lock()
    {
        IsLocked = true;
        m_star_1.alpha = 0f;
        m_star_2.alpha = 0f;
        m_star_3.alpha = 0f;
        m_lock.gameObject.SetActive(true);
        // The null check covers Lock being called before Awake has built the list.
        if (m_allButLock != null)
        {
            foreach (GameObject gameObject in m_allButLock)
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(false);
                }
            }
        }
        // Hidden on its own even when it is not in the recorded list, for example if it was
        // inactive at Awake.
        m_score.gameObject.SetActive(false);
    }

    public void Unlock()
    {
        IsLocked = false;
        m_star_1.alpha = 1f;
        m_star_2.alpha = 1f;
        m_star_3.alpha = 1f;
        m_lock.gameObject.SetActive(false);
        if (m_allButLock != null)
        {
            foreach (GameObject gameObject in m_allButLock)
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(true);
                }
            }
        }
        m_score.gameObject.SetActive(true);
        // Only Unlock sets the button state; Lock leaves it as it is.
        m_button.isEnabled = true;
    }

    public void SetScore(int p_score)
    {
        // Pads to at least six digits: 4250 gives "004250", and 1234567 stays "1234567".
        m_score.text = p_score.ToString("000000");
    }

    public void SetRank(int p_rank)
    {
        // With p_rank 2, stars one and two turn opaque white and star three turns black at 0.4
        // alpha. A rank of 0 dims all three, and 3 or more lights all three.
        for (int i = 0; i < m_starsList.Count; i++)
        {
            UISprite uisprite = m_starsList[i];
            if (i < p_rank)
            {
                uisprite.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                uisprite.color = new Color(0f, 0f, 0f, 0.4f);
            }
        }
    }

    public void Select(bool p_select)
    {
        if (IsLocked)
        {
            return;
        }
    }

    public void OnClick()
    {
        if (IsLocked)
        {
            // The warning appears only when this level is locked but its world is not.
            if (!this.application.Controller.LevelSelect.CurrentWorldLocked)
            {
                this.application.UI.MainMenu.LevelSelection.AzmuthWarning.Show(Localization.Localize("message_locked_level"), 8f, true);
            }
        }
        else
        {
            this.application.UI.MainMenu.LevelSelection.AzmuthWarning.Hide();
        }
        // Even after the warning has been handled, locked items stop here and dispatch nothing.
        if (IsLocked)
        {
            return;
        }
        // The selection event carries this item as its only argument, and play is requested 0.1
        // seconds later through InvokeLater.
        base.Dispatch(new jaldatec.events.BaseEvent(OmniverseUIEvent.LevelItemSelect, new object[]
        {
            this
        }));
        Utils.InvokeLater(0.1f, new Utils.InvokeLaterFunc(delegate ()
        {
            this.application.UI.MainMenu.OnPlayClick();
        }));
    }
}
