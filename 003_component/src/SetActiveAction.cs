/*
 * When run, sets Target active or inactive according to Active; an unset Target makes it do
 * nothing.
 */
using UnityEngine;

    
    public class SetActiveAction : GameAction
    {
        public GameObject Target;
        public bool Active;

        public override void OnAction()
        {
            if(Target ==null)
            {
                return;
            }
            Target.SetActive(Active);
        }
        
    }
