/*
 * Asset describing a tool weapon: its type, single and dual weapon objects with their names, a
 * mana bonus and its attacks. Enable shows only the single object, while Disable hides both.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponData : ScriptableObject
{
    public ProtoToolType Type;
    public string WeaponName;
    public string WeaponNameDual;
    public GameObject Weapon;
    public GameObject WeaponDual;
    public List<AttackData> AttackList;
    public float ManaBonus;

    #region Functions

    public void Enable()
    {
        if (Weapon != null)
        {
            Weapon.SetActive(true);
        }
    }

    public void Disable()
    {
        if (Weapon != null)
        {
            Weapon.SetActive(false);
        }

        if (WeaponDual != null)
        {
            WeaponDual.SetActive(false);
        }
    }

    public AttackData GetAttack(AttackType p_type)
    {
        // Returns the first attack of the given type, or null if none matches.
        return AttackList.Find(it => it.Type == p_type);
    }

    #endregion
}
