/*
 * Counts player-layer and hollow-layer colliders inside the trigger. When that count reaches two,
 * it turns off input and the characters' follow behaviour, sets both characters idle, gives each a
 * spot beside the trigger's centre and plays the exit clip. After that, Update keeps steering both
 * characters to their spots every frame. It hides them and the drag gizmo once the clip passes
 * exitFrame, and it calls GameWin when the clip stops playing.
 */
using UnityEngine;

public class ExitTrigger : DefaultTrigger
{
	public AnimationClip exitAnimation;
	public string exitAnimationName;

	public int exitFrame;

	/// <summary>
	/// Matching colliders currently inside: OnTriggerEnter raises the count and OnTriggerExit
	/// lowers it.
	/// </summary>
	int m_playerInside;
	bool m_startedUp;
	Vector3 m_benTarget;
	Vector3 m_rookTarget;

	// Use this for initialization
	void Start () 
	{
		
		m_playerInside = 0;
	}

	void OnTriggerEnter(Collider p_collider)
	{
		// The clip is looked up by exitAnimationName on every enter, which replaces any
		// exitAnimation assigned beforehand.
		exitAnimation = animation.GetClip(exitAnimationName);

		if ((p_collider.gameObject.layer == Ben10Layer.PlayerLayer) || (p_collider.gameObject.layer == Ben10Layer.HollowLayer))
		{
			m_playerInside++;
			if (m_playerInside >= 2)
			{
				application.Game.SetInputActive(false);
				application.Game.Player.Ben10.GetComponent<FollowCharacterBehaviour>().enabled = 
					application.Game.Player.Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
                // The two spots lie 0.75 units on either side of this collider's centre along the
                // trigger's right axis: Ben10 on the right and Rook on the left.
                m_benTarget = collider.bounds.center + 0.75f * transform.right;
                m_rookTarget = collider.bounds.center - 0.75f * transform.right;

                application.Game.Player.Ben10.CurrentState = application.Game.Player.Ben10.CharacterStateIdle;
                application.Game.Player.Rook.CurrentState = application.Game.Player.Rook.CharacterStateIdle;
				m_startedUp = true;
				animation.clip = exitAnimation;
				animation.Play ();
			}
		}
	}

	void OnTriggerExit(Collider p_collider)
	{
		if ((p_collider.gameObject.layer == Ben10Layer.PlayerLayer) || (p_collider.gameObject.layer == Ben10Layer.HollowLayer))
		{
			DebugLog("Player Exit");
			m_playerInside--;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_startedUp)
		{
            if (animation.clip == exitAnimation)
            {
                AnimationState state = animation[animation.clip.name];
                // The frame is elapsed seconds times the clip's frame rate, truncated, so 1.5 s at
                // 30 fps gives frame 45.
                int frame = (int)(state.time * animation.clip.frameRate);
                if (frame >= exitFrame)
                {
                    if (application.Game.Player.Ben10 != null)
                    {
                        application.Game.Player.Ben10.gameObject.SetActive(false);
                    }
                    if (application.Game.Player.Rook != null)
                    {
                        application.Game.Player.Rook.gameObject.SetActive(false);
                    }
                    application.Game.Environment.Effect.TouchDragGizmo.SetActive(false);
                }
                if (!animation.isPlaying)
                {
                    application.Controller.Game.GameWin(null);
                    // Disabling the component stops Update, so GameWin is called only once.
                    enabled = false;
                }
            }

            if (application.Game.Player.Ben10)
            {
                application.Game.Player.Ben10.MoveTarget = m_benTarget;
            }
            if (application.Game.Player.Rook)
            {
                application.Game.Player.Rook.MoveTarget = m_rookTarget;
            }
		}
	}
}
