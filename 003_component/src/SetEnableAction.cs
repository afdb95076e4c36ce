/*
 * When run, enables or disables the Target component according to Active; an unset Target makes it
 * do nothing.
 */
using UnityEngine;

    public class SetEnableAction : GameAction
    {
        public MonoBehaviour Target;
        public bool Active;

        public override void OnAction()
        {
            if(Target ==null)
            {
                return;
            }
            Target.enabled = Active;
        }
    }
