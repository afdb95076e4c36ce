/*
 * Runs a reaction puzzle as a per-frame state machine over PillarOrder. First every pillar rises,
 * blinks its crystal and lowers, and input is re-enabled while they lower. Then each pillar in
 * turn rises at PillarSpeed with its crystal enabled. A touch reaches Step, which disables that
 * crystal and sets m_hit. The hit is checked during both raising and lowering and triggers a
 * blink. A pillar that finishes lowering without a hit fails the puzzle; after the last pillar is
 * hit, the puzzle succeeds. Every pillar's Crystal field must be set, because OnBegin and
 * OnSuccess dereference it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WhackAMolePuzzle : GamePuzzle
{
	public float PillarSpeed;
	public enum States
	{
		RaisingAllPillars,
		BlinkingAllPillars,
		LoweringAllPillars,
		RaisingCurrentPillar,
		BlinkingCurrentPillar,
		LoweringCurrentPillar,
		Finished,
	}
	
	public AnimationClip RaiseAnimation;
	public AnimationClip LowerAnimation;
	
	public List<PuzzlePillar> PillarOrder;
	
	public int CurrentPillar;
	
	public States State;
	
	/// <summary>
	/// Set by Step and cleared when the next pillar rises; it means the current pillar was hit.
	/// </summary>
	private bool m_hit;
	/// <summary>
	/// Position in the lower clip when a hit arrived during lowering. A nonzero value stops
	/// LowerCurrentPillar from restarting the crossfade after the blink.
	/// </summary>
	private float m_lowerHitTime;
	
	void Start() {
		foreach(CrystalPuzzleElement component in GetComponentsInChildren<CrystalPuzzleElement>()) {
			component.Disable();
		}
	}

	void PlayPillarsAnimation( string p_animation )
	{
		foreach(PuzzlePillar pillar in PillarOrder) {
			pillar.animation.Play(p_animation);	
		}
	}
	
	/// <summary>
	/// Checks every pillar in PillarOrder, not only the current one, so a transition waits for all
	/// of them.
	/// </summary>
	bool IsPillarAnimationPlaying()
	{
		foreach(PuzzlePillar pillar in PillarOrder) {
			if(pillar.animation.isPlaying) {
				return true;	
			}
		}
		return false;
	}
	
	public override void OnBegin()
	{
		animation.Play("setup");
		foreach( PuzzlePillar pillar in GetComponentsInChildren<PuzzlePillar>() ) {
			pillar.Crystal.Puzzle = this;
			pillar.Crystal.Disable();
			
			pillar.animation.Play( RaiseAnimation.name );
		}
		
		application.Game.Player.DisableInput();
		
		State = States.RaisingAllPillars;
	}

	public override void OnSuccess()
	{
		animation.Play("success");
		
		foreach(PuzzlePillar pillar in PillarOrder) {
			pillar.Crystal.Blink(true, true, true);
		}
		if (Block!=null)
			Block.SetActive(false);
	}

	public override void OnFail()
	{
		DisableColliders(false);
		enabled = false;
		animation.Play("failure");
	}	
	
	public override void Step( CrystalPuzzleElement p_crystal )
	{
		p_crystal.Disable();
		
		m_hit = true;
	}

	
	void RaiseCurrentPillar()
	{
		m_hit = false;
		m_lowerHitTime = 0;
		PillarOrder[CurrentPillar].animation.Play( RaiseAnimation.name );
		PillarOrder[CurrentPillar].animation[ RaiseAnimation.name ].speed = PillarSpeed;
		PillarOrder[CurrentPillar].Crystal.Enable();
	}
	
	void BlinkCurrentPillar()
	{
		PillarOrder[CurrentPillar].Crystal.Blink();
	}
	
	void LowerCurrentPillar()
	{
		// After a hit during lowering, the lower animation is left running instead of crossfading
		// again.
		if(m_lowerHitTime != 0) {
			return;
		}
		PillarOrder[CurrentPillar].animation.CrossFade( LowerAnimation.name );
		PillarOrder[CurrentPillar].animation[ LowerAnimation.name ].speed = PillarSpeed;
	}
	
	/// <summary>
	/// Each state waits for animations to end before advancing. The Finished state has no case, so
	/// Update does nothing further.
	/// </summary>
	void Update() {
		switch(State) {
		case States.RaisingAllPillars: 
			if(!IsPillarAnimationPlaying()) {
				foreach( PuzzlePillar pillar in GetComponentsInChildren<PuzzlePillar>() ) {
					pillar.Crystal.Blink();
				}
				
				State = States.BlinkingAllPillars;
			}
			break;
		case States.BlinkingAllPillars:
			if(!IsPillarAnimationPlaying()) {
				foreach( PuzzlePillar pillar in GetComponentsInChildren<PuzzlePillar>() ) {
					pillar.animation.Play( LowerAnimation.name );
				}
				application.Game.Player.EnableInput();
				State = States.LoweringAllPillars;
			}
			break;
		case States.LoweringAllPillars:
			if(!IsPillarAnimationPlaying()) {
				RaiseCurrentPillar();
				State = States.RaisingCurrentPillar;
			}
			break;
		case States.RaisingCurrentPillar:
			// A hit while rising interrupts with a blink; otherwise the pillar starts lowering
			// once it is fully up.
			if(m_hit) {
				BlinkCurrentPillar();
				State = States.BlinkingCurrentPillar;
			} else if(!IsPillarAnimationPlaying()) {
				LowerCurrentPillar();	
				State = States.LoweringCurrentPillar;
			}
			break;
		case States.BlinkingCurrentPillar:
			if( !PillarOrder[CurrentPillar].Crystal.IsAnimationPlaying() ) {
				LowerCurrentPillar();
				State = States.LoweringCurrentPillar;
			}
			break;
		case States.LoweringCurrentPillar:
			// Records only the first hit during lowering, then blinks. Because m_lowerHitTime
			// stays nonzero, the puzzle returns here and waits for the animation to end.
			if(m_hit && m_lowerHitTime == 0) {
				m_lowerHitTime = PillarOrder[CurrentPillar].animation[ LowerAnimation.name ].time;
				BlinkCurrentPillar();
				State = States.BlinkingCurrentPillar;
			} else if(!IsPillarAnimationPlaying()) {
				// The pillar went down untouched, so the puzzle fails.
				if( !m_hit ) {
					Fail();
					State = States.Finished;	
				} else {
					CurrentPillar++;
					// For example, with three pillars, hitting index 2 makes CurrentPillar 3,
					// which ends the puzzle with Success.
					if( CurrentPillar >= PillarOrder.Count ) {
						State = States.Finished;
						Success();
					} else {
						RaiseCurrentPillar();
						State = States.RaisingCurrentPillar;
					}
				}
			}
			break;
		}
	}
}
