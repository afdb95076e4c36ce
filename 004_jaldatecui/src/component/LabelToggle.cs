/*
 * A LabelButton with a second set of states prefixed "toggle_", which is used while toggle is
 * true.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class LabelToggle : LabelButton, IToggle
	{
        #region PROPERTIES
        [SerializeField]
        [HideInInspector]
        private bool m_toggle;
        /// <summary>
        /// Reassigning state reruns ValidateState, so the shown child switches between the plain
        /// set and the toggle_ set.
        /// </summary>
        public bool toggle { get { return this.m_toggle; } set { this.m_toggle = value; this.state = this.state; } }
        #endregion

        #region METHODS
        public override DisplayObject AddState<T>(string p_alias)
        {
            Sprite l_state = base.AddState<Sprite>(p_alias) as Sprite;
            if (l_state == null) return null;
            // The shown state is the none state that matches the current toggle.
            string l_none = (this.m_toggle ? "toggle_" : "") + "none";
            l_state.alpha = (p_alias == l_none) ? 1 : -0.1f;
            if (p_alias == l_none) this._content.ToFront(l_state);
            return l_state;
        }
        protected override string ValidateState(string p_state)
        {
            // The plain-name fallback runs first and the prefix is applied afterwards. With toggle
            // true and only "none", "over" and "toggle_none" present, "down" becomes "over", then
            // "toggle_over", which is missing, so the result is "toggle_none".
            p_state = base.ValidateState(p_state);
            string l_state = p_state;
            l_state = (this.m_toggle ? "toggle_" : "")+l_state.Replace("toggle_", "");
            ContainerObject l_content = this._content;
            switch (l_state)
            {
                case "toggle_over": if (l_content[l_state] == null) l_state = "toggle_none"; break;
                case "toggle_down": if (l_content[l_state] == null) { l_state = "toggle_over"; if (l_content[l_state] == null) l_state = "toggle_none"; } break;
            }
            return l_state;
        }
        protected override void OnBuild()
        {
            base.OnBuild();
            this.AddState("toggle_none");
        }
	    #endregion
	}
}
