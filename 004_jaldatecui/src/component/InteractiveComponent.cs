/*
 * Keeps named state children inside a content container and shows one at a time. AddState creates
 * the children, and the first one added becomes visible and current. The state setter runs the
 * requested name through the overridable ValidateState and then swaps visibility. At runtime the
 * swap goes through OnStateOut and OnStateIn, which set alpha at once or tween it over smooth.
 * With no stage or in the editor, every child's alpha is reset directly.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class InteractiveComponent : BaseComponent
	{
        #region PROPERTIES
        [HideInInspector]
        public float smooth;
        [SerializeField]
        [HideInInspector]
        private string m_state;
        public virtual string state { 
            get { return this.m_state; } 
            set 
            {

                // Without a stage or in the editor no tweens run: the matching child gets alpha 1
                // and all the others -0.1.
                if (null == this.stage)
                {
                    this.m_state = this.ValidateState(value);
                    for(int i = 0; i < this._content.numChildren; i++) this._content[i].alpha = (this._content[i].name == this.m_state) ? 1 : -0.1f;
                    return;
                }
                else if (this.stage.mode == Stage.Mode.EDITOR)
                {
                    this.m_state = this.ValidateState(value);
                    for (int i = 0; i < this._content.numChildren; i++) this._content[i].alpha = (this._content[i].name == this.m_state) ? 1 : -0.1f;
                    return;
                }

                // At runtime only the previous state and the new one are touched; other children
                // keep whatever alpha they have.
                if (this.m_state != "" && this.m_state != null)
                {
                    DisplayObject l_currentState = this.GetState(this.m_state);
                    if (l_currentState != null) this.OnStateOut(l_currentState);
                }

                this.m_state = this.ValidateState(value);

                if(this.m_state != "" && this.m_state != null)
                {
                    DisplayObject l_currentState = this.GetState(this.m_state);
                    if(l_currentState != null) this.OnStateIn(l_currentState);
                }
                return; 
            } 
        }
        [HideInInspector][SerializeField]
	    protected ContainerObject _content;
        #endregion

        #region METHODS
        protected virtual string ValidateState(string p_state) { return p_state; }
        protected void OnStateIn(DisplayObject p_state)
        {
            if (this.smooth <= 0)
            {
                p_state.alpha = 1;
                return;
            }
            // A running alpha tween on this child is killed first, so the new fade replaces it
            // instead of running alongside it.
            tween.Kill(p_state, "alpha");
            tween.Add<float>(p_state, "alpha", 1, this.smooth, Cubic.Out);
        }
        protected void OnStateOut(DisplayObject p_state)
        {
            if(this.smooth <= 0)
            {
                p_state.alpha = -0.1f;
                return;
            }
            tween.Kill(p_state, "alpha");
            tween.Add<float>(p_state, "alpha", -0.1f, this.smooth, Cubic.In);
        }
	    public DisplayObject GetState(string p_alias)
	    {
	        if(this._content==null) return null;
	        return this._content[p_alias];
	    }
	    public virtual DisplayObject AddState<T>(string p_alias) where T : DisplayObject
	    {
            // An existing child with this alias is returned as is, whatever its type, so repeated
            // calls do not duplicate a state.
            DisplayObject l_state = this._content[p_alias];
            if (l_state != null) return l_state;
            l_state = UI.Instantiate<T>() as DisplayObject;
            l_state.name = p_alias;
            l_state.reference = ReferenceFlag.SIZE_XY;
            l_state.size = Vector2.one;
            // The first state added to an empty content is made visible and current; later states
            // start hidden.
            l_state.alpha = (this._content.numChildren <= 0) ? 1 : -0.1f;
            if (this._content.numChildren <= 0) this.m_state = p_alias;
            this._content.AddChild(l_state);
            return l_state;
	    }
	    protected void RemoveState(string p_alias)
	    {
            DisplayObject l_state = this.GetState(p_alias);
            if (l_state == null) return;
	        this._content.RemoveChild(l_state,true);
	    }
	    protected override void OnStart()
        {
            base.OnStart();
            if (this.stage.mode != Stage.Mode.EDITOR)
            {
                for (int i = 0; i < this._content.numChildren; i++)
                {
                    DisplayObject l_child = this._content[i];
                    if (l_child == null) continue;
                    // At runtime Sprite states without a texture are removed, and i steps back so
                    // the child that moves into the freed index is not skipped.
                    if(l_child is Sprite)if(l_child.Cast<Sprite>().texture == null) { this._content.RemoveChild(l_child, true);i--; }
                }
            }
        }
	    protected override void OnBuild()
	    {
            base.OnBuild();
            this.m_state = "";
            this._content = UI.Instantiate<ContainerObject>();
            this._content.reference = ReferenceFlag.SIZE_XY;
            this._content.size = Vector2.one;
            this._content.mouseChildren = false;
            this.smooth = 0;
            this.AddChild(this._content);
            this._content.name = "content";
	    }
	    #endregion
	}
}
