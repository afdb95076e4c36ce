/*
 * On Awake, checks whether the profile records the RP tutorial as played and destroys the scene
 * objects listed for that case. A first run also sets gems to 9. Half a second later it resets the
 * mission block to 0 and clears and redraws missions. FinishTutorial sets the flag that sends
 * later loads down the played branch.
 */
using System.Collections.Generic;
using UnityEngine;

public class RPTutorial : OmniverseEntity
{
    public List<GameObject> DestroyOnTutorialNotDone;
    public List<GameObject> DestroyOnTutorialDone;

    private void Awake()
    {
        if (application.Controller.Profile.Data.PlayedRPTutorial)
        {
            foreach (var l_obj in DestroyOnTutorialDone)
            {
                Destroy(l_obj);
            }
        }
        else
        {
            application.Controller.Profile.Data.Money.Gems = 9;

            foreach (var l_obj in DestroyOnTutorialNotDone)
            {
                Destroy(l_obj);
            }

            Utils.InvokeLater(0.5f, () =>
            {
                application.Controller.Profile.Data.CurrentMissionBlock = 0;
                application.Controller.Achievement.ResetMissions();
                application.Controller.Achievement.GetNewMissions();
            });
        }
    }

    public void FinishTutorial()
    {
        application.Controller.Profile.Data.PlayedRPTutorial = true;
    }
}
