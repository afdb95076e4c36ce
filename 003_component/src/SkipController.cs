/*
 * Skipping hides the Target object, then activates OnSkipAction and runs its GameAction if it has
 * one. Either reference may be left empty.
 */
#region

using UnityEngine;

#endregion

public class SkipController : MonoBehaviour
{
    #region Variables

    public GameObject Target;

    public Texture2D SkipImage;

    public GameObject OnSkipAction;

    #endregion

    #region Private Methods

    private void Skip()
    {
        if (Target != null) {
            Target.SetActive(false);
        }
        if (OnSkipAction != null) {
            OnSkipAction.SetActive(true);
            var action = OnSkipAction.GetComponent<GameAction>();
            if(action != null) action.Run();
        }
    }

    #endregion
}
