/*
 * Records the focused player on execute and completes when focus later moves to an allowed
 * character. Mode is a bit set in which Any (3) covers both Ben10 (1) and Rook (2).
 */
using System.Collections.Generic;
using UnityEngine;
using jaldatec.system;

    public class TutorialWaitFocusChangeStep : TutorialStep, IUpdateable
    {
        public enum ModeFlag
        {
            Ben10 = 1,
            Rook = 2,
            Any = 3
        }

        public ModeFlag Mode = ModeFlag.Any;
        public PlayerActor Current;

        public override void OnExecute()
        {
            jaldatec.system.Activity.Add(this);
            Current = Module.application.Game.Player.Focus;
        }

        public override void OnComplete()
        {
            jaldatec.system.Activity.Remove(this);
        }

        public void OnUpdate()
        {
            if (Current != Module.application.Game.Player.Focus)
            {
                // The new focus is stored even when it doesn't match, so with Mode Rook a switch
                // to Ben10 waits for a further change.
                Current = Module.application.Game.Player.Focus;
                if ((Mode&ModeFlag.Rook) != 0 && Current is RookActor)
                {
                    Complete();
                    return;
                }
                if ((Mode & ModeFlag.Ben10) != 0 && Current is Ben10Actor)
                {
                    Complete();
                    return;
                }
            }
        }
    }
