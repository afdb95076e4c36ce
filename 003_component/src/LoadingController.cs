
/*
 * Once loading reports completion, keeps the screen from sleeping, then either loads "main"
 * through the application or loads TitleScene asynchronously so the preloader destroys itself
 * after that load finishes.
 */
using UnityEngine;

public class LoadingController : BaseController
{
    #region Variables

    public string TutorialScene;
    
    public string TitleScene;

    public bool SkipMainScene  = true;

    #endregion

    #region Public Methods

    public override void OnLoad()
    {

    }

    public void LoadComplete()
    {
        Load();
    }

    public void Load()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!SkipMainScene) {
            application.LoadLevel("main");
        } else {
            var op = Application.LoadLevelAsync(TitleScene);
            if (PreloaderController.instance) {
                PreloaderController.instance.DestroyAfter(op);
            }
        }
    }

    #endregion
}
