/*
 * Turns player input on together with the game's TouchReceiver, or turns player input off and
 * leaves the TouchReceiver as it is, then completes.
 */
using UnityEngine;

    public class TutorialSetInputStep : TutorialStep
    {
        public bool InputEnabled;

        public override void OnExecute()
        {
            if (InputEnabled)
            {
                Module.application.Game.Player.EnableInput();
                Module.application.Game.GetComponent<TouchReceiver>().enabled = true;
            }
            else
            {
                Module.application.Game.Player.DisableInput();
            }
            Complete();
        }
    }
