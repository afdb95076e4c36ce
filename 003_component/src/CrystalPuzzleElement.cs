/*
 * A single touchable crystal that reports touches to its owning puzzle and plays blink feedback on
 * itself and its Cap. Whether it accepts touches is whether the first Collider among its children
 * is enabled. Activate plays the hit sound and forwards to Puzzle.Step, so a crystal without a
 * Puzzle only makes the sound. Blink drives the same clip on both objects, with speed and freeze
 * options used by the puzzles.
 */
using UnityEngine;

public class CrystalPuzzleElement : ActionEntity
{
	public GamePuzzle Puzzle;			
	public AnimationClip BlinkAnimation;
	public GameObject Cap;
	public AudioClip Sound;
	public AudioClip HitSound;
	public Transform FeedbackPosition;
	public GameEffect Feedback;
	public PuzzlePillar Pillar;
	
	void Awake() {
		base.Awake();
		gameObject.AddComponent<AudioSource>();
	}
	
	public void Enable()
	{
		// Only the first collider found is toggled. With no collider, Enable and Disable do
		// nothing and IsEnabled returns false.
		Collider box = GetComponentInChildren<Collider>();
		if(box != null) {
			box.enabled = true;
		}
	}	
	
	public void Disable()
	{
		Collider box = GetComponentInChildren<Collider>();
		if(box != null) {
			box.enabled = false;
		}
	}
	
	public bool IsEnabled()
	{
		Collider box = GetComponentInChildren<Collider>();
		if(box != null) {
			return box.enabled;
		}
		return false;
	}	
	
	public void Blink()
	{
		Blink(false, true, false);
	}
	
	public void BlinkFast()
	{
		Blink(true, true, false);
		// The camera follows each crystal only in an ordered CrystalPuzzle, where crystals are
		// shown one at a time.
		if(application != null && Puzzle is CrystalPuzzle && ((CrystalPuzzle)Puzzle).OrderMatters) {
			CameraView view = application.Game.Camera.View;
			if(view != null) {
				DebugLog("MoveCamera to " + this);
				view.MoveCamera(transform.position, false);
			}
		}
	}
	
	public void Blink( bool p_fast, bool p_sound, bool p_stayOn=false )
	{
		animation.Play( BlinkAnimation.name );
		Cap.animation.Play( BlinkAnimation.name );
		AnimationState state = Cap.animation[ BlinkAnimation.name ];
		
		// The fast speed of 10 is applied to the Cap's clip state only.
		state.normalizedSpeed = p_fast ? 10 : 1;
		
		if(p_sound) {
			audio.PlayOneShot(Sound);	
		}
		
		// Staying on freezes both clips at their midpoint by zeroing their speed.
		if(p_stayOn) {
			animation[ BlinkAnimation.name ].normalizedTime = 0.5f;
			animation[ BlinkAnimation.name ].normalizedSpeed = 0;
			
			Cap.animation[ BlinkAnimation.name ].normalizedTime = 0.5f;
			Cap.animation[ BlinkAnimation.name ].normalizedSpeed = 0;
		}
	}
	
	public void OnClick() {
		DebugLog("OnClick");	
		if(Feedback != null) {
			Object.Instantiate( Feedback, FeedbackPosition.position, FeedbackPosition.rotation );
		}
	}
	
	public override void Activate()
	{
		DebugLog("Enter [" + name + "]["+Puzzle+"]");
		
		if(HitSound != null) {
			audio.PlayOneShot(HitSound);
		}
		
		// Puzzle.Step decides what a touch means: sequence checking in CrystalPuzzle, a hit flag
		// in WhackAMolePuzzle.
		if(Puzzle != null) {
			Puzzle.Step(this);
		}
	}
}
