/*
 * Plays its particle system only while the player's focus is its parent. Start checks once, and
 * Update checks again whenever the focus transform changes. With no focus, Update keeps the last
 * state.
 */
using UnityEngine;

public class PlayerIndicator : OmniverseEntity {

	private Transform m_lastFocus;
    private void Update()
    {
        if (application.Game.Player.Focus && application.Game.Player.Focus.transform != m_lastFocus)
        {
            DoUpdate();
            m_lastFocus = application.Game.Player.Focus.transform;
        }
    }

    private void Start() 
	{ 
		DoUpdate(); 
	}

	private void DoUpdate()
	{
		if (application.Game.Player.Focus && application.Game.Player.Focus.transform == transform.parent)
			particleSystem.Play();
		else
		{
			particleSystem.Stop();
			particleSystem.Clear();
		} // end if
	}
}
