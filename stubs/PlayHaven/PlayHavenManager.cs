// Stand-in for the PlayHaven SDK's PlayHavenManager, written for this port: the scene component
// through which the game asks for an ad placement's content. There is no ad service here: each
// content request is recorded in requests, and no reward comes unless a test calls GiveReward.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayHavenManager : MonoBehaviour
{
	/// <summary>
	/// The manager of the scene, set when it wakes.
	/// </summary>
	public static PlayHavenManager instance { get; private set; }

	/// <summary>
	/// Called with the request's id and the reward when a placement rewards the player.
	/// </summary>
	public event Action<int, PlayHaven.Reward> OnRewardGiven;

	#region Stand-in control
	/// <summary>
	/// The placements asked for so far, oldest first.
	/// </summary>
	public readonly List<string> requests = new List<string>();

	/// <summary>
	/// The placement of request p_requestId rewards the player.
	/// </summary>
	public void GiveReward(int p_requestId, PlayHaven.Reward p_reward)
	{
		if (OnRewardGiven != null) OnRewardGiven(p_requestId, p_reward);
	}
	#endregion

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Asks for the content of the placement.
	/// </summary>
	public void ContentRequest(string p_placement)
	{
		requests.Add(p_placement);
	}
}
