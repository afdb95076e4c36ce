/*
 * Base for the puzzles. It runs the inspector-assigned GameAction lists around the virtual hooks
 * that subclasses override. Begin runs the begin actions, then OnBegin. Success and Fail each run
 * their own list and hook, then the shared complete actions and OnComplete, and both deactivate
 * the object ten seconds later. Only Success notifies the achievement, grants Xp and adds score.
 * Step is the entry point for crystal touches and does nothing here. DisableColliders lets
 * subclasses shut off input on a finished or failed puzzle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jaldatec.system;

public class GamePuzzle : OmniverseEntity
{
	// XP
	public int Xp;
	
	public List<GameAction> BeginActionList;
	public List<GameAction> SuccessActionList;
	public List<GameAction> FailActionList;
	public List<GameAction> CompleteActionList;
	public GameObject Block;

	public void Begin()
	{
		for(int i=0;i<BeginActionList.Count;i++)
		{
			BeginActionList[i].Run();
		}	
		
		OnBegin();
	}

	/// <summary>
	/// Deactivates the puzzle object 10 s after it finishes, leaving time for result animations.
	/// </summary>
	IEnumerator EnsureImDisabled()
	{
		yield return new WaitForSeconds(10);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Order: achievement, success actions, OnSuccess, then complete actions and OnComplete; reward
	/// only when a game controller exists.
	/// </summary>
	public void Success()
	{
		application.Controller.Achievement.Notify(GameEventType.BeatPuzzle, CharacterType.None);
		
		for(int i=0;i<SuccessActionList.Count;i++)
		{
			SuccessActionList[i].Run();
		}
		
		OnSuccess();
		
		for(int i=0;i<CompleteActionList.Count;i++)
		{
			CompleteActionList[i].Run();
		}
		
		OnComplete();
		
		if(application.Controller.Game != null)
		{
			application.Controller.Game.GiveXp(Xp);
			// Score gained is Xp times the profile multiplier. For example, 50 Xp with a
			// multiplier of 2 adds 100.
			application.Controller.Game.Score += Xp * application.Controller.Profile.Score.PuzzleScoreMultiplier;   
		}

		StartCoroutine(EnsureImDisabled());
	}
	
	/// <summary>
	/// Mirrors Success without the achievement or the reward.
	/// </summary>
	public void Fail()
	{
		for(int i=0;i<FailActionList.Count;i++)
		{
			FailActionList[i].Run();
		}
		
		OnFail();	
		
		for(int i=0;i<CompleteActionList.Count;i++)
		{
			CompleteActionList[i].Run();
		}
		
		OnComplete();
		
		StartCoroutine(EnsureImDisabled());
	}	
	
	public void Reset()
	{
		OnReset();
	}
		
	public virtual void OnReset( ) {
	}
	
	public virtual void OnBegin() {
	}

	public virtual void OnSuccess() {
	}

	public virtual void OnFail() {
		
	}

	public virtual void OnComplete() {
	}		
		
	public virtual void Step( CrystalPuzzleElement p_crystal ) {
	}	
	
	/// <summary>
	/// With p_onlyTouch false, every collider is disabled. With it true, only colliders on objects
	/// that also carry a TouchCollider are disabled. Inactive children are not searched.
	/// </summary>
	protected void DisableColliders( bool p_onlyTouch ) {
		Collider[] colliders = GetComponentsInChildren<Collider>();
		foreach(Collider component in colliders) {
			if(!p_onlyTouch || component.GetComponent<TouchCollider>() != null) {
				component.enabled = false;
			}
		}
	}
}
