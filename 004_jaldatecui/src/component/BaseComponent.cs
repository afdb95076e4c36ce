/*
 * Adds a change hook to ContainerObject: on each display pass, after the base display, OnChange
 * runs whenever the state dirty flag is set.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class BaseComponent : ContainerObject
	{
        #region METHODS
	    protected virtual void OnChange() { }
	    protected override void OnDisplay()
	    {
            base.OnDisplay();
            if(this.isStateDirty)this.OnChange();
	    }
	    protected override void OnBuild()
	    {
            base.OnBuild();
        }
	    #endregion
	}
}
