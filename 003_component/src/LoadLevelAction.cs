/*
 * When run, ends the stage, turns off input and starts a fade-out. Update then loads Level once
 * the fade has finished.
 */
using System.Collections.Generic;

public class LoadLevelAction : GameAction
{
    public string Level;
    public List<string> Arguments;
	public bool CleanLastScene;
	
	bool m_triggered;

    public override void OnAction()
    {
		// These null checks let the action run even when no game controller or game is present.
		if (application.Controller.Game!=null)
			application.Controller.Game.OnEndingStage();
		
		if (application.Game!=null)
			application.Game.SetInputActive(false);
		
		TransitionControllerNGUI.FadeOut();		
		
        m_triggered = true;
    }
	
	void Update()
	{
		// m_triggered is cleared before loading, so LoadLevel is called once after the fade.
		if (m_triggered && TransitionControllerNGUI.IsFadeOutFinished())
		{
			m_triggered = false;
			application.LoadLevel(Level, CleanLastScene, Arguments.ToArray());
		}
	}
}
