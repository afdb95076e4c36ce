/*
 * Shows the startup splash screens, then loads the next scene in build order, and stays alive
 * across scene loads. Start publishes itself as the static instance, asks for the Android
 * expansion file if it is missing, and runs the splash coroutine. That coroutine first polls every
 * 0.2 seconds until the file is present. DestroyAfter lets a caller hand over a load operation so
 * the preloader removes itself when that load completes.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

public class PreloaderController : MonoBehaviour
{
    #region Delegates

    #endregion

    public static PreloaderController instance;

    #region Nested type: SplashScreen

    [System.Serializable]
    public class SplashScreen
    {
        #region Variables

        public GameObject Splash;
        public float Time;

        #endregion
    }

    #endregion

    #region Variables

    public SplashScreen[] splashes;
    public GameObject LoadingGizmo;
    #endregion

    #region Public Methods

    #endregion

    #region Private Methods

    private IEnumerator ShowSplashes()
    {

        while(!CheckForExpansionFile()){
            yield return new WaitForSeconds(0.2f);
        }

        // Each splash hides the previous one; the last stays active until the next scene replaces
        // it.
        for (int i = 0; i < splashes.Length; i++) {
            if (i > 0) {
                splashes[i - 1].Splash.SetActive(false);
            }

            splashes[i].Splash.SetActive(true);

            yield return new WaitForSeconds(splashes[i].Time);
        }

        if(LoadingGizmo)
            LoadingGizmo.SetActive(true);

        Application.LoadLevelAsync(Application.loadedLevel + 1);
    }

    IEnumerator WaitAndDestroy(AsyncOperation p_op)
    {
        yield return p_op;
        Destroy(this.gameObject);
    }

    public void DestroyAfter(AsyncOperation p_op)
    {
        StartCoroutine(WaitAndDestroy(p_op));
    }

    private bool CheckForExpansionFile()
    {
        // Only Android needs the expansion file; other platforms pass at once.
        if (Application.platform == RuntimePlatform.Android) {

            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (mainPath == null) return false;
        }

        return true;
    }

    private void CheckAndDownloadExpansionFile()
    {
        if (Application.platform == RuntimePlatform.Android && !CheckForExpansionFile()) {
            Debug.Log ("fetching OBBs...");
            GooglePlayDownloader.FetchOBB();
        }
    }

    private void Start()
    {
        instance = this;
        DontDestroyOnLoad(this);

        CheckAndDownloadExpansionFile();

        StartCoroutine(ShowSplashes());

        
    }

    #endregion
}
