/*
 * Fills five mission slots from the controller's current missions and reveals them on a timer. It
 * lights one progress bar segment per completed mission and shows the reward for the current
 * block. CollectGems claims the reward and fetches new missions, then refreshes: the slots shrink
 * and are shown slowly again after 0.5 s.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using jaldatec.system;

public class MissionsScreen : OmniverseEntity
{
	[HideInInspector]
	public bool AllCompleted = false;

	#region unity methods
	public void Start()
	{

	    
	}

    /// <summary>
    /// Parameterless entry point so Invoke can call the slow show by name.
    /// </summary>
    public void ShowSlowly()
    {
        Show(true);
    }

	public void Show(bool p_slowly = false)
	{
		gameObject.SetActive(true);

		UpdateReward();

		List<Mission> missionList = application.Controller.Achievement.GetCurrentMissions();
		Mission missionData = null;

		int missionCount = 0;

		// Every slot is shrunk to near zero scale before the timed reveals start.
		for(int i=0; i<5; i++)
		{
			var mission = transform.FindChild("mission_" + i).GetComponent<MissionView>();
			mission.transform.localScale = 0.001f * Vector3.one;
		}
		
		float delay = 0.5f;
		if(!p_slowly)
		{
			delay = 0.0f;
		}

		int m_index=0;
		for (int i = 0; i < 5; i ++)
		{
			// Slow shows run at 0.1, 0.6, 1.1, 1.6 and 2.1 s, and otherwise all five run at 0.1 s.
			// The callbacks advance the shared m_index rather than reading i, so each run handles
			// the next slot in the order the runs happen.
			Timer.Run(0.1f + i * delay, () =>
			{
				MissionView mission = transform.FindChild("mission_" + m_index).GetComponent<MissionView>();
				
				if (m_index < missionList.Count)
				{
					missionData = missionList[m_index];
				}
				else
				{
					missionData = null;
				}

				

				// Slots beyond the mission list are deactivated.
				if(missionData == null)
				{
					// inactive missions is because the user doesnt have more missions to complete
					mission.transform.gameObject.SetActive(false);
				}
				else
				{
					mission.transform.gameObject.SetActive(true);
					mission.Description = Localization.Localize(missionData.Description).ToUpper();
					mission.IsComplete = missionData.IsComplete;
					mission.Step       = missionData.Step;
					mission.Total      = missionData.Total;

					if (missionData.IsComplete)
					{
						missionCount++;
					}

					// missionCount is shared too, so the progress bar shows the running count of
					// completed missions handled so far.
					UpdateProgress(missionCount);

					mission.Show();
				}
				
				m_index++;
                // Set only when all five handled missions are complete; nothing here clears it.
                if(missionCount == 5)
                {
                    AllCompleted = true;
                }
			});
		}

		
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	#endregion
	
    private Color[] m_fillColors;

    /// <summary>
    /// The first call stores each fill's original colour. Later calls turn the first p_missions
    /// fills white and restore the rest, so 2 whitens fills 0 and 1.
    /// </summary>
    private void UpdateProgress(int p_missions)
    {
        if (m_fillColors == null)
        {
            m_fillColors = new Color[5];
            for (int i = 0; i < 5; i++)
            {
                m_fillColors[i] = transform.FindChild("progress/fill_" + i).gameObject.GetComponent<UISprite>().color;
            }
        }
        for (int i = 0; i < 5; i++)
        {
            var currentFill = transform.FindChild("progress/fill_" + i).gameObject.GetComponent<UISprite>();
            currentFill.color = i < p_missions ? new Color(1f,1f,1f,1f) : m_fillColors[i];
        }
    }
	private void UpdateReward()
	{
		// A collect_gems object beside this screen wins over the one under progress.
		Transform collectgemsTransform = transform.parent.FindChild("collect_gems");
	    
		if (collectgemsTransform == null)
		{
			collectgemsTransform = transform.FindChild("progress/collect_gems");
		}

		int block = application.Controller.Profile.Data.CurrentMissionBlock;

		Debug.Log("block=" + block + " collect=" + collectgemsTransform);
		// update reward
		collectgemsTransform.transform.FindChild("Label").GetComponent<UILabel>().text =  application.Controller.Achievement.GetMissionBlockReward(block).ToString();
	}
	
	private void EnableReward(bool p_enable)
	{
		UIButton collectBtn = transform.FindChild("progress/collect_gems").GetComponent<UIButton>();
		collectBtn.isEnabled = p_enable;
		int block = application.Controller.Profile.Data.CurrentMissionBlock;
		// update reward
		collectBtn.transform.FindChild("Label").GetComponent<UILabel>().text =  application.Controller.Achievement.GetMissionBlockReward(block).ToString();
	}


	#region Buttons Events
	public void CollectGems()
	{
		application.Controller.Achievement.RetrieveCompletedMissionsReward();
		
		application.Controller.Achievement.GetNewMissions();

		//update on main menu
		application.UI.MainMenu.UpdateMoney();
		Refresh();
	}
	#endregion

	public int Reward
	{
	    get { return application.Controller.Achievement.GetMissionBlockReward(application.Controller.Achievement.GetCurrentMissions()[0].Block);  }
	}

	public void Refresh()
	{
		for (int i=0; i<5; i++)
		{
			MissionView mission = transform.FindChild("mission_" + i).GetComponent<MissionView>();
			mission.Hide();
		}
		
		// Cancelling first keeps repeated refreshes from queuing several slow shows.
		CancelInvoke("ShowSlowly");
        Invoke("ShowSlowly", 0.5f);	    
	}
}
