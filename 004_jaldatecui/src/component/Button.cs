/*
 * Turns an InteractiveComponent into a push button whose states are Sprite children named "none",
 * "over" and "down". Mouse events heard on the content container go to OnMouseInteraction, which
 * sets state. The state setter passes the name through ValidateState, which falls back to a state
 * that exists. OnBuild creates "none", and OnStart, outside the editor, shows it and adds the
 * listeners.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class Button : InteractiveComponent
	{
        #region PROPERTIES
        public override string tabGroup { get { return this._content.tabGroup; } set { this._content.tabGroup = value; } }
        public override int tabIndex { get { return this._content.tabIndex; } set { this._content.tabIndex = value; } }
        #endregion

        #region METHODS
        /// <summary>
        /// Falls back along down → over → none when a state child is missing: with only "none" and
        /// "over" present, "down" becomes "over"; any other name passes unchanged.
        /// </summary>
        protected override string ValidateState(string p_state)
        {
            string l_state = p_state;
            ContainerObject l_content = this._content;
            switch(l_state)
            {
                case "over": if (l_content[l_state] == null) l_state = "none"; break;
                case "down": if(l_content[l_state] == null) { l_state = "over"; if(l_content[l_state]==null) l_state = "none"; } break;
            }
            return l_state;
        }
        protected virtual void OnMouseInteraction(UIEvent p_event)
        {
            // Sets the event's target to the button instead of the content container the listener
            // was registered on.
            p_event.target = this;
            switch (p_event.type)
            {
                case UIEvent.Type.MOUSE_OVER: this.state = "over"; break;
                case UIEvent.Type.MOUSE_OUT: this.state = "none"; break;
                case UIEvent.Type.MOUSE_DOWN: this.state = "down"; break;
                case UIEvent.Type.MOUSE_UP: this.state = "over"; break;
                case UIEvent.Type.MOUSE_CLICK:
                case UIEvent.Type.MOUSE_MULTI_CLICK: break;
            }
        }
        public Sprite AddState(string p_alias)
        {
            // Returns null when AddState<Sprite> does not produce a Sprite, for example when a
            // non-Sprite child already holds this alias.
            Sprite l_state = this.AddState<Sprite>(p_alias) as Sprite;
            if (l_state == null) return l_state;
            // The "none" state is shown and moved to the front of the content; every other state
            // starts hidden at -0.1.
            l_state.alpha = (p_alias == "none") ? 1 : -0.1f;
            if (p_alias == "none") this._content.ToFront(l_state);
            return l_state;
        }
        protected override void OnStart()
        {
            base.OnStart();
            if (this.stage.mode != Stage.Mode.EDITOR)
            {
                // Smooth is zeroed for the first state so "none" appears at once instead of
                // fading, then restored.
                float l_smooth = this.smooth;
                this.smooth = 0;
                this.state = "none";
                this.smooth = l_smooth;
                this._content.AddListener(UIEvent.Type.MOUSE_OVER, OnMouseInteraction);
                this._content.AddListener(UIEvent.Type.MOUSE_OUT, OnMouseInteraction);
                this._content.AddListener(UIEvent.Type.MOUSE_DOWN, OnMouseInteraction);
                this._content.AddListener(UIEvent.Type.MOUSE_UP, OnMouseInteraction);
                this._content.AddListener(UIEvent.Type.MOUSE_CLICK, OnMouseInteraction);
            }
        }
        protected override void OnBuild()
        {
            base.OnBuild();
            this.AddState("none");
        }
	    #endregion
	}
}
