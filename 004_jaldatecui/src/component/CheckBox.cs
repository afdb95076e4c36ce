/*
 * A Toggle whose click flips toggle: the base handler first sets the hover or press state, then
 * MOUSE_CLICK inverts the flag.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class CheckBox : Toggle
	{
        #region METHODS
        protected override void OnMouseInteraction(UIEvent p_event)
        {
            base.OnMouseInteraction(p_event);
            switch (p_event.type)
            {
                case UIEvent.Type.MOUSE_CLICK: this.toggle = !this.toggle; break;
            }
        }
        protected override void OnStart()
        {
            base.OnStart();
        }
	    #endregion
	}
}
