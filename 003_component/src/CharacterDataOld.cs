/*
 * Older character asset that stores each stat as a value with min and max bounds, plus a DataType
 * tag saying which kind of character it describes. Set and Copy move every public EntityDataField
 * between two instances by name, using the Reflection helper. Each field is cloned, so the
 * receiving asset gets its own field object.
 */
using UnityEngine;
using System;
using System.Reflection;


using jaldatec.system;

[Serializable]
public class CharacterDataOld : ScriptableObject
{
    public enum DataType
    {
        Ben10,
        AlienForm,
        Rook,
        RookWeapon,
        Enemy,
    }

    public string WebResourceURL;
    public DataType Type;
    public EntityDataField MoveSpeed;
    public EntityDataField BaseHealth;
    public EntityDataField BaseDefense;
    public EntityDataField BaseAttackROF;
    public EntityDataField BaseAttackPower;
    public EntityDataField BaseAttackRange;
    public EntityDataField SpecialAttack1ROF;
    public EntityDataField SpecialAttack1Power;
    public EntityDataField SpecialAttack1Range;
    public EntityDataField SpecialAttack2ROF;
    public EntityDataField SpecialAttack2Power;
    public EntityDataField SpecialAttack2Range;
    public EntityDataField AlienTime;
    public EntityDataField HPIncrementPerCard;
    public EntityDataField ManaIncrementPerCard;
    public EntityDataField DefenseIncrementPerCard;
    
    public void Set(CharacterDataOld p_target)
    {
        // GetFields with no arguments returns only public fields, so private members are never
        // copied.
        FieldInfo[] l_info = this.GetType().GetFields();
        foreach (FieldInfo l_field in l_info)
        {
            // Skips every field not exactly of type EntityDataField, such as WebResourceURL and
            // Type.
            if (l_field.FieldType != typeof(EntityDataField)) continue;

            // Pulls values from p_target into this instance; Copy runs the same loop in the
            // opposite direction.
            Reflection<object>.Set(this, l_field.Name, Reflection<object>.Get<EntityDataField>(p_target, l_field.Name).Clone());
        }
    }
    
    public void Copy(CharacterDataOld p_target)
    {
        FieldInfo[] l_info = this.GetType().GetFields();
        foreach (FieldInfo l_field in l_info)
        {
            if (l_field.FieldType != typeof(EntityDataField)) continue;
            
            Reflection<object>.Set(p_target, l_field.Name, Reflection<object>.Get<EntityDataField>(this, l_field.Name).Clone());
        }
    }
    
    public void Upload()
    {
    }
    
    public void Load()
    {
        
    }
    
    public string Serialize()
    {
        return string.Empty;
    }
    
    public void Unserialize(string p_data)
    {
    }
}
