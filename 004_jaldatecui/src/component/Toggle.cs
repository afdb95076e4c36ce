/*
 * Turns a button into a two-state toggle by prefixing the visual state name with "toggle_" while
 * the toggle is on. ValidateState maps a state to its toggled variant and falls back to simpler
 * variants when a state sprite is missing. AddState builds the state sprites, showing only the
 * resting state for the current flag. OnBuild adds a "toggle_none" state next to the base button's
 * states.
 */
using UnityEngine;

namespace jaldatec.ui.component
{
    [System.Serializable]
    public class Toggle : Button, IToggle
    {
        #region Attributes
        [SerializeField]
        [HideInInspector]
        bool m_toggle;
        #endregion // Attributes

        #region Encapsulation
        public bool toggle
        {
            get
            {
                return m_toggle;
            }

            set
            {
                m_toggle = value;
                // Passes the current state back through the state setter so it is re-derived with
                // the new prefix.
                state = state;
            }
        }

        #endregion // Encapsulation

        #region Methods
        protected override string ValidateState(string p_state)
        {
            var state = base.ValidateState(p_state);

            // Removes any existing prefix before adding one, so turning the toggle off turns
            // "toggle_over" back into "over".
            state = (m_toggle ? "toggle_" : "")+state.Replace("toggle_","");

            // VALIDATE
            switch (state)
            {
                // When the toggle is on and there is no "toggle_over" sprite, the state falls back
                // to "toggle_none".
                case "toggle_over":
                    if (_content["toggle_over"] == null)
                    {
                        // GO TO NONE
                        state = "toggle_none";
                    }
                    break;

                case "toggle_down":
                    {
                        // "toggle_down" falls back to "toggle_over" when that sprite exists,
                        // otherwise to "toggle_none".
                        if (_content["toggle_" + "down"] == null)
                        {
                            // GO TO OVER
                            state = "toggle_" + "over";
                            if (_content["toggle_" + "over"] == null)
                            {
                                state = "toggle_" + "none";
                            }
                        }
                    }
                    break;
            }
            return state;
        }

        public override DisplayObject AddState<T>(string p_alias)
        {
            // Builds a Sprite state whatever T the caller asked for.
            var state = base.AddState<Sprite>(p_alias) as Sprite;

            if (state == null) return state;

            var alias = (m_toggle ? "toggle_" : "") + "none";

            // Only the resting state for the current flag ("toggle_none" when on, "none" when off)
            // is visible and brought to the front; the other states get alpha -0.1.
            state.alpha = (p_alias == alias) ? 1.0f : -0.1f;
            if (p_alias == alias)
            {
                _content.ToFront(state);
            }
            return state;
        }
        #endregion // Methods

        #region View
        protected override void OnBuild()
        {
            base.OnBuild();
            AddState("toggle_none");
        }
        #endregion // View
    }
}
