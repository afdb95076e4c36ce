/*
 * Holds the intro movie state that MainController polls. Start sets it to FINISHED at once, so the
 * login step begins right after Start.
 */
#region

using UnityEngine;

#endregion

public class MovieController : MonoBehaviour
{
    #region Nested type: States

    public enum States
    {
        IDLE,
        INIT,
        LOADING_MOVIE,
        PLAY_MOVIE,
        INTRO,
        FINISHED
    }

    #endregion

    #region Variables

    public States State;

    public Texture2D SkipImage;
    private Texture2D m_introImage;
    private float m_imageTimer;

    #endregion

    #region Public Methods

    public void Start()
    {
        State = States.FINISHED;
    }

    #endregion
}
