/*
 * Destroys Target when the action runs, either at once or after a delay of Time seconds.
 */
using System;
using UnityEngine;

public class DestroyAction : GameAction
{
    public UnityEngine.Object Target;
    public float Time;

    public override void OnAction ()
    {
        if (Target == null)
        {
            return;
        }

        // A Time of zero or below destroys Target at once, while 2.5 destroys it 2.5 seconds
        // later.
        if (Time > 0)
        {
            GameObject.Destroy(Target, Time);
        }
        else
        {
            GameObject.Destroy(Target);
        }
    }
}
