/*
 * One stat value with min and max bounds, copyable through Clone.
 */
using UnityEngine;
using System;

[Serializable]
public class EntityDataField
{
    public float Value;
    public float Min;
    public float Max;
    
    public EntityDataField Clone()
    {
        return this.MemberwiseClone() as EntityDataField;
    }
}
