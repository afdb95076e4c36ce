/*
 * Places child display objects in a column or row and recomputes the placement lazily. Setting
 * layout, fitElements, padding or offset, a state change, a CHANGE event from the content
 * container, or a resized child in a non-uniform layout marks the layout dirty. The next OnDisplay
 * then runs OnLayout once before the base display. OnLayout steps each child along the main axis,
 * can force uniform cell sizes and wrap to a new row or column, and moves children at once or by
 * tween.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class Collection : BaseComponent
	{
        #region PROPERTIES
        /// <summary>
        /// Set by the layout setters and events; cleared in OnDisplay after OnLayout runs and in
        /// OnBuild.
        /// </summary>
        private bool m_isLayoutDirty;
        [HideInInspector][SerializeField]
        private Layout m_layout;
        public Layout layout { get { return this.m_layout; } set { this.m_layout = value; this.m_isLayoutDirty = true; } }
        [SerializeField][HideInInspector]
        private bool m_fitElements;
        public bool fitElements { get { return this.m_fitElements; } set { this.m_fitElements = value; this.m_isLayoutDirty = true; } }
        private Vector2 m_padding;
        public Vector2 padding { get { return this.m_padding; } set { this.m_padding = value; this.m_isLayoutDirty = true; } }
        private Vector2 m_offset;
        public Vector2 offset { get { return this.m_offset; } set { this.m_offset = value; this.m_isLayoutDirty = true; } }
        [HideInInspector]
        public float smooth;
        [HideInInspector][SerializeField]
	    protected ContainerObject _content;
        /// <summary>
        /// OnLayout tests these one bit at a time: bit 0 picks the vertical axis, bits 1 and 2 the
        /// positive x and y directions, and bit 3 uniform cell sizes.
        /// </summary>
        public enum Layout
        {
            VERTICAL    = (1 << 0), HORIZONTAL = ~(1 << 0),
            POSITIVE_X  = (1 << 1), NEGATIVE_X = ~(1 << 1),
            POSITIVE_Y  = (1 << 2), NEGATIVE_Y = ~(1 << 2),
            UNIFORM     = (1 << 3), FREE = ~(1 << 3)
        }
        #endregion

        #region METHODS
	    protected override void OnChange()
        {
            this.m_isLayoutDirty = true;
	    }
	    protected override void OnDisplay()
	    {
            if (this.m_isLayoutDirty)
            {
                this.OnLayout();
                this.m_isLayoutDirty = false;
            }
            base.OnDisplay();
        }
        protected virtual void OnLayout()
        {
            if(this.numChildren <= 0) return;
            bool _vertical = ((this.layout & Layout.VERTICAL) != 0);
            bool _positiveX = ((this.layout & Layout.POSITIVE_X) != 0);
            bool _positiveY = ((this.layout & Layout.POSITIVE_Y) != 0);
            bool _uniform = ((this.layout & Layout.UNIFORM) != 0);
            // In a horizontal negative-x run the first child starts at minus its own width, so its
            // right edge sits on zero with the zero pivot set in the loop; vertical negative-y
            // runs do the same on y.
            float x = _vertical ? 0 : _positiveX ? 0 : -this[0].rect.width;
            float y = !_vertical ? 0 : _positiveY ? 0 : -this[0].rect.height;
            float free = 0;
            float next = 0;
            for (int i = 0; i < this.numChildren; i++)
            {
                DisplayObject child = this[i];
                DisplayObject nextChild = ((i == numChildren-1) ? null : this[i + 1]);
                child.reference = ReferenceFlag.NONE;
                child.pivot = Vector2.zero;
                // In the editor, or with smooth at zero, each child jumps to its slot; otherwise a
                // Cubic.Out tween moves each axis whose value differs.
                if (this.stage.mode == Stage.Mode.EDITOR)
                {
                    child.x = x;
                    child.y = y;
                }
                else if (this.smooth <= 0) 
                {
                    child.x = x;
                    child.y = y;
                }
                else
                {
                    if (Mathf.Abs(child.x - x) > 0) child.motion.x(x, this.smooth, Cubic.Out);
                    if (Mathf.Abs(child.y - y) > 0) child.motion.y(y, this.smooth, Cubic.Out);
                }
                
                if (!_vertical)
                {
                    if (_uniform)
                    {
                        // Uniform cells take offset.x as width and the collection's full height;
                        // the vertical branch mirrors this with offset.y and full width.
                        if (Mathf.Abs(child.width - this.offset.x) > 0) child.width = this.offset.x;
                        if (Mathf.Abs(child.height - this.rect.height) > 0) child.height = this.rect.height;
                    }
                    free = Mathf.Max(free, child.rect.height);
                    next = _positiveX ? ((_uniform ? this.offset.x : child.rect.width)+this.padding.x) : -((_uniform ? this.offset.x : child.rect.width) + this.padding.x);
                    x += next;
                    // The wrap test looks one step ahead. With offset.x 20, padding 0 and render
                    // width 50, the first child sits at 0 and x becomes 20 (20+20=40, no wrap);
                    // the second sits at 20 and x becomes 40 (40+20=60 > 50), so x resets to 0 and
                    // y moves on by free, the tallest child in that row.
                    if (this.fitElements) if (Mathf.Abs(x + next) > this.renderRect.width) { x = _positiveX ? 0 : ((nextChild) ? -nextChild.rect.width : 0); y += _positiveY ? free : -free; free = 0; }
                }
                else
                {
                    if (_uniform)
                    {
                        if (Mathf.Abs(child.height - this.offset.y) > 0) child.height = this.offset.y;
                        if (Mathf.Abs(child.width - this.rect.width) > 0) child.width = this.rect.width;
                    }
                    free = Mathf.Max(free, child.rect.width);
                    next = _positiveY ? ((_uniform ? this.offset.y : child.rect.height)+this.padding.y) : -((_uniform ? this.offset.y : child.rect.height) + this.padding.y);
                    y += next;
                    if (this.fitElements) if(Mathf.Abs(y + next) > this.renderRect.height) { y = _positiveY ? 0 : ((nextChild) ? -nextChild.rect.height : 0); x += _positiveX ? free : -free; free = 0; }
                }
            }
        }
	    protected override void OnHierarchyChange()
	    {
            bool l_uniform = ((this.layout & Layout.UNIFORM) != 0);
            // Uniform layouts set child sizes themselves, so only non-uniform ones relayout when a
            // child carries the SIZE dirty flag.
            if (!l_uniform)for (int i = 0; i < this.numChildren; i++) if ((this[i].GetDirtyFlag() & DirtyFlag.SIZE) != 0) this.m_isLayoutDirty = true;
	    }
	    protected void OnContentChange(UIEvent p_event)
	    {
            this.m_isLayoutDirty = true;
	    }
	    protected override void OnStart()
        {
            base.OnStart();
	        if(this.stage.mode != Stage.Mode.EDITOR)
	        {
                this.m_isLayoutDirty = true;
                this._content.AddListener(UIEvent.Type.CHANGE, OnContentChange);
            } 
	    }
	    protected override void OnBuild()
	    {
            base.OnBuild();
            this.m_isLayoutDirty = false;
            // Defaults are a column growing toward positive x and y in 20 by 20 uniform cells,
            // with no padding, no wrapping and no tween.
            this.m_layout = Layout.VERTICAL | Layout.POSITIVE_X | Layout.POSITIVE_Y | Layout.UNIFORM;
            this.m_fitElements = false;
            this.m_padding = Vector2.zero;
            this.m_offset = Vector2.one * 20;
            this._content = UI.Instantiate<ContainerObject>();
            this._content.reference = ReferenceFlag.SIZE_XY;
            this._content.size = Vector2.one;
            this.smooth = 0;
            this.AddChild(this._content);
            this._content.name = "content";
        }
	    #endregion
	}
}
