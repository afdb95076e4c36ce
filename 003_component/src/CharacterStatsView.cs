/*
 * Writes five integer stats as text into fields of the sibling ContainerObject, looked up by key.
 * Awake captures that container, so SetStats only works after Awake has run.
 */
using jaldatec.ui;
using UnityEngine;

public class CharacterStatsView : OmniverseEntity
{
    [HideInInspector]
    public ContainerObject Container;

    string m_str
    {
        set
        {
            Container["strenght"].Cast<TextField>().text = value;
        }
    }

    string m_def
    {
        set
        {
            Container["defense"].Cast<TextField>().text = value;
        }
    }

    string m_speed
    {
        set
        {
            Container["speed"].Cast<TextField>().text = value;
        }
    }

    string m_hp
    {
        set
        {
            Container["hp"].Cast<TextField>().text = value;
        }
    }

    string m_mp
    {
        set
        {
            Container["mp"].Cast<TextField>().text = value;
        }
    }
    #region Unity Scripting
    void Awake()
    {
        Container = GetComponent<ContainerObject>();
    }
    #endregion


    /// <summary>
    /// Each value goes through a setter that indexes Container by its key. For example, p_hp 120
    /// sets the "hp" field's text to "120".
    /// </summary>
    public void SetStats(int p_str, int p_def, int p_speed, int p_hp, int p_mp)
    {
        m_str = p_str.ToString();
        m_def = p_def.ToString();
        m_speed = p_speed.ToString();
        m_hp = p_hp.ToString();
        m_mp = p_mp.ToString();
    }
}
