/*
 * Runs a memory puzzle in which the crystals in PuzzleList are first shown in sequence and the
 * player must then touch them, each touch arriving here through Step from a CrystalPuzzleElement.
 * OnBegin links the crystals to this puzzle, disables them and locks input. OnSetupComplete plays
 * the demonstration, then restores the crystals, input and the room timer. With OrderMatters, a
 * touch out of sequence fails at once. Without it, any PuzzleList.Count touches succeed. Update
 * fails the puzzle if the room timer runs out while m_myTimerHasStarted is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jaldatec.system;

public class CrystalPuzzle : GamePuzzle
{
	public List<CrystalPuzzleElement> PuzzleList;
	public List<CrystalPuzzleElement> Crystals;
	
	public bool OrderMatters = true;
	
	public int CurrentCrystal;
	
	private bool m_myTimerHasStarted = false;
	
	void Awake() {
		gameObject.AddComponent<FramePlayerTarget>();
	}
	
	public override void OnBegin()
	{
		base.OnBegin();
		
		CurrentCrystal = 0;
		
		animation.Play("setup");
		
		// Children are searched only when no crystals were assigned. A preset PuzzleList is kept,
		// and it is filled from the found crystals only when it is empty too.
		if(Crystals == null || Crystals.Count == 0) {
			Crystals = new List<CrystalPuzzleElement>(GetComponentsInChildren<CrystalPuzzleElement>(true));
			if(PuzzleList == null || PuzzleList.Count == 0) {
				PuzzleList = new List<CrystalPuzzleElement>(Crystals);
			}
		}
		
		foreach(CrystalPuzzleElement crystal in Crystals) {
			crystal.Puzzle = this;
			crystal.Disable();
		}
		
		if(application != null) {
			application.Game.SetInputActive(false);
			application.Game.Player.Ben10.Target = null;
			application.Game.Player.Rook.Target = null;
			application.Game.Player.Ben10.ResetMoveTarget();
			application.Game.Player.Rook.ResetMoveTarget();
			
			// In unordered mode the camera aims at the average crystal position. For example,
			// crystals at x=0 and x=4 give x=2. Ordered mode instead moves the camera per crystal
			// in BlinkFast.
			if(!OrderMatters && Crystals != null && Crystals.Count > 0) {
				Vector3 pos = Vector3.zero;
				foreach(CrystalPuzzleElement crystal in Crystals) {
					pos += crystal.transform.position;
				}
				pos /= Crystals.Count;
							
				CameraView view = application.Game.Camera.View;
				if(view != null) {
					DebugLog("MoveCamera to " + this);
					view.MoveCamera(pos, 22,5,false);
				}
			}
		}
		application.Game.Trigger.SetRoomTimer();
		application.Game.Trigger.ShowTimer();
		m_myTimerHasStarted = true;
	}

	public override void OnFail()
	{
		base.OnFail();
		
		animation.Play("failure");
		application.Game.Trigger.StopTimer();
	}

	public override void OnSuccess()
	{
		base.OnSuccess();
		
		Timer.Run(1,()=>{
			animation.Play("success");
		});
		application.Game.Trigger.StopTimer();
		if (Block!=null)
			Block.SetActive(false);
	}

	public override void Step( CrystalPuzzleElement p_crystal )
	{
		// Touches after the last expected one are ignored, so Success is reached once.
		if( CurrentCrystal >= PuzzleList.Count ) {
			return;
		}
		
		if( p_crystal != PuzzleList[CurrentCrystal] && OrderMatters ) {
			// A wrong touch disables only touch colliders (DisableColliders(true)), while success
			// and timeout disable every collider.
			Fail();
			DisableColliders(true);
			return;
		}
		
		if(OrderMatters) {
			p_crystal.Blink();
		} else {
			p_crystal.Blink(true, true, true);
			p_crystal.GetComponentInChildren<TouchCollider>().gameObject.SetActive(false);
		}
		
		CurrentCrystal++;
		
		if( CurrentCrystal >= PuzzleList.Count ) {
			Success();
			DisableColliders(false);
			// Clearing the flag keeps Update's timeout check from failing a puzzle that is already
			// solved.
			m_myTimerHasStarted = false;
		}
	}

	/// <summary>
	/// Demonstration sequence. Ordered mode waits 1.5 s after each crystal; unordered mode blinks
	/// them all at once. With four ordered crystals, input returns after 1 + 4×1.5 + 0.5 = 7.5 s.
	/// </summary>
	protected IEnumerator OnSetupCompleteCR()
	{
		yield return new WaitForSeconds(1);
		foreach(CrystalPuzzleElement crystal in PuzzleList) {
			crystal.BlinkFast();
			if(OrderMatters) {
				yield return new WaitForSeconds(1.5f);
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		foreach(CrystalPuzzleElement crystal in Crystals) {
			crystal.Enable();
			crystal.Blink(true, false, false);
		}
		
		if(application != null) {
			application.Game.SetInputActive(true);
			application.Game.SetRoomCameraActive(true);
			application.Game.Trigger.StartTimer();
		}
		
		// Reactivates every TouchCollider object, including inactive ones such as those hidden by
		// unordered touches.
		foreach(TouchCollider touch in GetComponentsInChildren<TouchCollider>(true)) {
			touch.gameObject.SetActive(true);
		}
	}

	public virtual void OnSetupComplete() {
		StartCoroutine(OnSetupCompleteCR());
	}	
	
	
	void Update() {
		// The Timer > 0 test means the timeout applies only when the room timer has a length.
		if (m_myTimerHasStarted && application.Game.Trigger.Timer > 0 && application.Game.Trigger.IsTimerFinished) {
			Fail();			
			DisableColliders(false);
			// Disabling the component stops Update, so Fail runs only once.
			enabled = false;
			m_myTimerHasStarted = false;
		}
	}
}
