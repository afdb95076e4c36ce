/*
 * Scrolls a content container held inside a mask child. The content bounding, put through the
 * inverse of the content's world matrix and cached once per frame, minus the mask's render size
 * gives the scrollable overflow on each axis. ratio expresses the position as 0 to 1 of that
 * overflow, and scroll as distance from the bounding's minimum edge. Both setters move content at
 * once, or, when smooth is above zero outside the editor, store a target that OnUpdate eases
 * toward. Sliders and the mouse wheel drive ratio, and CHANGE is dispatched as content moves or
 * gains a child.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class Pane : BaseComponent
	{
        #region PROPERTIES
        private int m_frameSample;
        private Rect m_lastLocalBounding;
        private Rect m_localBounding
        {
            get
            {
                // Cached by frame count, so the bounding is computed at most once per frame and
                // later reads in the same frame return that value even if content has moved since.
                if (this.m_frameSample == Time.frameCount) return this.m_lastLocalBounding;
                this.m_frameSample = Time.frameCount;

                Rect l_localBounding = this.content.bounding;
                Vector2 l_min = new Vector2(l_localBounding.xMin, l_localBounding.yMin);
                Vector2 l_max = new Vector2(l_localBounding.xMax, l_localBounding.yMax);
                // Both corners go through the inverse of content's world matrix before being
                // written back into the rectangle.
                Matrix4x4 matrix = this.content.world.inverse;
                l_min = (Vector2)matrix.MultiplyPoint((Vector3)l_min);
                l_max = (Vector2)matrix.MultiplyPoint((Vector3)l_max);
                l_localBounding.xMin = l_min.x;
                l_localBounding.xMax = l_max.x;
                l_localBounding.yMin = l_min.y;
                l_localBounding.yMax = l_max.y;
                return this.m_lastLocalBounding = l_localBounding;
            }
        }
        /// <summary>
        /// Overflow of content beyond the mask; zero or a negative value means the axis cannot
        /// scroll.
        /// </summary>
        public float deltaX { get { Rect l_localBounding = this.m_localBounding; return (l_localBounding.width - this.m_mask.renderRect.width); } }
        public float deltaY { get { Rect l_localBounding = this.m_localBounding; return (l_localBounding.height - this.m_mask.renderRect.height); } }
        public bool hasScrollX { get { return (this.deltaX > 0); } }
        public bool hasScrollY { get { return (this.deltaY > 0); } }
        public float ratioX { get { return this.ratio.x; } set { Vector2 l_ratio = this.ratio; l_ratio.x = value; this.ratio = l_ratio; } }
        public float ratioY { get { return this.ratio.y; } set { Vector2 l_ratio = this.ratio; l_ratio.y = value; this.ratio = l_ratio; } }
        public Vector2 ratio
        {
            get
            {
                Rect l_localBounding = this.m_localBounding;
                float l_deltaX = Mathf.Max(0, l_localBounding.width - this.m_mask.renderRect.width);
                float l_deltaY = Mathf.Max(0, l_localBounding.height - this.m_mask.renderRect.height);
                // Position as a fraction of the overflow: a bounding 500 wide from xMin 0 and a
                // mask 200 wide give deltaX 300, and content.x -150 gives 150/300 = 0.5.
                float l_valueX = (l_deltaX <= 0) ? 0 : Mathf.Clamp01(-(this.content.x + l_localBounding.xMin) / l_deltaX);
                float l_valueY = (l_deltaY <= 0) ? 0 : Mathf.Clamp01(-(this.content.y + l_localBounding.yMin) / l_deltaY);
                return new Vector2(l_valueX, l_valueY);
            }
            set
            {
                Rect l_localBounding = this.m_localBounding;
                float l_deltaX = Mathf.Max(0, l_localBounding.width - this.m_mask.renderRect.width);
                float l_deltaY = Mathf.Max(0, l_localBounding.height - this.m_mask.renderRect.height);
                if (this.stage.mode == Stage.Mode.EDITOR)
                {
                    this.content.x = -(l_localBounding.xMin + Mathf.Clamp01(value.x) * l_deltaX);
                    this.content.y = -(l_localBounding.yMin + Mathf.Clamp01(value.y) * l_deltaY);
                }

                // With no smoothing, content jumps and CHANGE is sent at once; otherwise the
                // target is stored and OnUpdate moves toward it, sending CHANGE as it goes.
                if (this.smooth <= 0)
                {
                    this.content.x = -(l_localBounding.xMin + Mathf.Clamp01(value.x) * l_deltaX);
                    this.content.y = -(l_localBounding.yMin + Mathf.Clamp01(value.y) * l_deltaY);
                    this.Dispatch(new UIEvent(UIEvent.Type.CHANGE));  
                }
                else
                {
                    this.m_nextContentX = -(l_localBounding.xMin + Mathf.Clamp01(value.x) * l_deltaX);
                    this.m_nextContentY = -(l_localBounding.yMin + Mathf.Clamp01(value.y) * l_deltaY);
                    this.m_isActive = true;
                }
                
            }
        }

        public float scrollX { get { return this.scroll.x; } set { Vector2 l_scroll = this.scroll; l_scroll.x = value; this.scroll = l_scroll; } }
        public float scrollY { get { return this.scroll.y; } set { Vector2 l_scroll = this.scroll; l_scroll.y = value; this.scroll = l_scroll; } }
        public Vector2 scroll { 
            get 
            { 
                Rect l_localBounding = this.m_localBounding; 
                // Distance from the bounding's minimum edge: content.x -150 with xMin 0 reads 150.
                return new Vector2(-this.content.x-l_localBounding.xMin, -this.content.y-l_localBounding.yMin); 
            }
            set
            {
                Rect l_localBounding = this.m_localBounding;
                // In the editor content jumps and no CHANGE event is sent.
                if (this.stage.mode == Stage.Mode.EDITOR)
                {
                    this.content.x = -l_localBounding.xMin - value.x;
                    this.content.y = -l_localBounding.yMin - value.y;
                    return;
                }

                if (this.smooth <= 0)
                {
                    this.content.x = -l_localBounding.xMin - value.x;
                    this.content.y = -l_localBounding.yMin - value.y;
                    this.Dispatch(new UIEvent(UIEvent.Type.CHANGE));
                }
                else
                {
                    this.m_nextContentX = -l_localBounding.xMin - value.x;
                    this.m_nextContentY = -l_localBounding.yMin - value.y;
                    this.m_isActive = true;
                }

            }
        }
        /// <summary>
        /// Target content position for eased scrolling; m_isActive stays true until OnUpdate has
        /// reached it.
        /// </summary>
        private float m_nextContentX;
        private float m_nextContentY;
        private bool m_isActive;
        [HideInInspector]
        public float smooth;
        public float scrollStepX;
        public float scrollStepY;
        public bool scrollWheelEnabled;
        [HideInInspector]
        public ContainerObject content;
        [HideInInspector][SerializeField]
        private Mask m_mask;
        #endregion

        #region METHODS
        public void OnHorizontalSlider(UIEvent p_event)
        {
            if(this.stage.mode != Stage.Mode.EDITOR)if (p_event.target is Slider)this.ratioX = p_event.target.Cast<Slider>().ratio;
        }
        public void OnVerticalSlider(UIEvent p_event)
        {
            if (this.stage.mode != Stage.Mode.EDITOR) if (p_event.target is Slider) this.ratioY = p_event.target.Cast<Slider>().ratio;
        }
        protected override void OnUpdate()
        {
            if (this.m_isActive)
            {
                // The blend factor is deltaTime times a rate running from 60 at smooth 0 down to
                // 0.333 at smooth 1. At 60 frames per second and smooth 0.5 it is about 0.0167 ×
                // 30.2 ≈ 0.5, so half the remaining distance is covered each frame. Mathf.Lerp
                // clamps the factor to 1.
                float l_fade = this.stage.deltaTime * Mathf.Lerp(60, 0.333f, this.smooth);
                this.content.x = Mathf.Lerp(this.content.x, this.m_nextContentX, l_fade);
                this.content.y = Mathf.Lerp(this.content.y, this.m_nextContentY,l_fade);
                // CHANGE is sent every frame while either axis is still 1 unit or more from its
                // target. Once both are within 1 unit, the content takes its target and a last
                // CHANGE is sent.
                if (Mathf.Abs(this.m_nextContentX - this.content.x) >= 1) { this.Dispatch(new UIEvent(UIEvent.Type.CHANGE)); return; }
                if (Mathf.Abs(this.m_nextContentY - this.content.y) >= 1) { this.Dispatch(new UIEvent(UIEvent.Type.CHANGE)); return; }
                this.content.x = this.m_nextContentX;
                this.content.y = this.m_nextContentY;
                this.Dispatch(new UIEvent(UIEvent.Type.CHANGE));
                this.m_isActive = false;
            }
        }
        private void OnContentChange(UIEvent p_event)
        {
            // Content gaining a child at runtime is passed on as a CHANGE from the pane itself.
            if (this.stage.mode != Stage.Mode.EDITOR) this.Dispatch(new UIEvent(UIEvent.Type.CHANGE));
        }
        private void OnMouseWheel(UIEvent p_event)
        {
            if (!this.scrollWheelEnabled) return;
            // The wheel acts only while _mouseOverRect is set, and holding left Control moves it
            // to the horizontal axis.
            if (this._mouseOverRect)
            {
                Rect l_localBounding = this.m_localBounding;
                float l_scroll;
                if (this.stage.GetKey(KeyCode.LeftControl))
                {
                    if (this.hasScrollX)
                    {
                        // scrollStepX is turned into a ratio step: a step of 10 over a deltaX of
                        // 300 moves ratioX by about 0.033, up for a positive wheel and down
                        // otherwise, and the ratio setter clamps the result to 0..1.
                        l_scroll = this.scrollStepX / this.deltaX;
                        this.ratioX += (this.stage.wheel > 0) ? l_scroll : -l_scroll;
                    }
                }
                else
                {
                    if (this.hasScrollY)
                    {
                        l_scroll = this.scrollStepY / this.deltaY;
                        this.ratioY += (this.stage.wheel > 0) ? l_scroll : -l_scroll;
                    }
                }
            }
        }
        protected override void OnStart()
        {
            base.OnStart();
            if(this.stage.mode != Stage.Mode.EDITOR)
            {
                this.content.AddListener(UIEvent.Type.ADDED, OnContentChange);
                // The wheel listener sits on the stage, so every wheel event reaches OnMouseWheel
                // and the checks there filter them.
                this.stage.AddListener(UIEvent.Type.MOUSE_WHEEL, OnMouseWheel);
            }
        }
        protected override void OnBuild()
        {
            base.OnBuild();
            // content starts at size zero inside the mask, and the mask is sized against the pane
            // through ReferenceFlag.SIZE_XY.
            this.content = UI.Instantiate<ContainerObject>();
            this.content.name = "content";
            this.content.size = Vector2.zero;
            this.scrollStepX = 10f;
            this.scrollStepY = 10f;
            this.scrollWheelEnabled = true;
            this.m_frameSample = 0;
            this.smooth = 0;
            this.m_isActive = false;
            this.m_nextContentX = 0;
            this.m_nextContentY = 0;
            this.m_lastLocalBounding = new Rect();
            this.m_mask = UI.Instantiate<Mask>();
            this.m_mask.name = "mask";
            this.m_mask.reference = ReferenceFlag.SIZE_XY;
            this.m_mask.size = Vector2.one;
            this.m_mask.AddChild(this.content);
            this.AddChild(this.m_mask);
        }
        #endregion
	}
}
