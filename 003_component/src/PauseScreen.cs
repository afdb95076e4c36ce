/*
 * A pause menu whose buttons lead to main-menu actions. It has alert badges on the inventory and
 * shop entries, and an exit confirmation panel that either loads level selection or closes again.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : OmniverseEntity
{
    public PauseScreen()
    {
    }

    public void AlertInventory(bool p_show)
    {
        transform.FindChild("right_anchor/grid/1_inventory/alert").gameObject.SetActive(p_show);
    }

    public void AlertStore(bool p_show)
    {
        transform.FindChild("right_anchor/grid/3_shop/alert").gameObject.SetActive(p_show);
    }

    public void OnResumeClick()
    {
        application.UI.MainMenu.OnPlayClick();
    }

    public void OnInventoryClick()
    {
        // Opening the inventory or the store first clears that entry's alert badge.
        AlertInventory(false);
        application.UI.MainMenu.OnDeckSetupClick();
    }

    public void OnStoreClick()
    {
        AlertStore(false);
        application.UI.MainMenu.OnAzmuthClick();
    }

    public void OnSettingsClick()
    {
        application.UI.MainMenu.OnSettingsClick();
    }

    public void OnExitClick()
    {
        transform.FindChild("exit_confirmation").gameObject.SetActive(true);
    }

    public void OnConfirmExitTrueClick()
    {
        // Leaving passes level_selection and an empty argument array to application.LoadLevel.
        application.LoadLevel("level_selection", true, new string[0]);
    }

    public void OnConfirmExitFalseClick()
    {
        transform.FindChild("exit_confirmation").gameObject.SetActive(false);
    }
    
    public void Show()
    {
        StartCoroutine(ShowCR());
    }

    /// <summary>
    /// The yield puts off the MissionsScreen call until the next frame. GetComponentInChildren
    /// finds only active children by default, so that child must be active by then.
    /// </summary>
    IEnumerator ShowCR()
    {
        yield return null;
        GetComponentInChildren<MissionsScreen>().Show(false);
    }
}
