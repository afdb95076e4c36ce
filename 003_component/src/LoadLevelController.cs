/*
 * Loads the scene named by TargetLevel.Target asynchronously as soon as this controller loads.
 * OnLoad copies the target and the arguments into its own list and requests "game_finish" content
 * when coming from "comic_end".
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

public class LoadLevelController : BaseController
{
	#region Variables

	public string Target;
	
	public List<string> Args;
	
	public float MinimumLoadTime;
    #endregion

    #region Public Methods

    public override void OnLoad()
    {
        Target = TargetLevel.Target;
        Args = new List<string>(TargetLevel.Args);
        if(TargetLevel.From.Equals("comic_end")) {
            PlayHavenManagerWrapper.Instance.RequestContent("game_finish");
        }
        Load();
    }

    #endregion

    #region Private Methods

    private IEnumerator LoadLevel()
    {
        yield return Application.LoadLevelAsync(Target);
    }   

    private void Load()
    {
        StartCoroutine(LoadLevel());
    }

    public void OnGUI()
    {
    }

    #endregion
}
