/*
 * Gives game entities an overridable Activate hook that does nothing by default.
 */
using UnityEngine;

public class ActionEntity : GameEntity
{
    public virtual void Activate()
    {
    }
}
