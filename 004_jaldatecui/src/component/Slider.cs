/*
 * Implements a scroll-bar style slider made of two child buttons: a track and a slide that moves
 * along it on one axis. The ratio property maps the slide's position to 0..1 over the free travel
 * of the track minus the slide length. Clicking the track sets the ratio directly. Grabbing the
 * slide sets m_isDragActive so that OnUpdate eases the slide toward the mouse every frame,
 * dispatching CHANGE events while it moves. When smooth is above zero, setting ratio at runtime is
 * also animated through the same OnUpdate path instead of jumping.
 */
using UnityEngine;

namespace jaldatec.ui.component
{
    [System.Serializable]
    public class Slider : BaseComponent
    {
        #region Declarations
        public enum Direction
        {
            HORIZONTAL,
            VERTICAL,
        }
        #endregion // Declarations

        #region Inspector
        [SerializeField]
        [HideInInspector]
        Direction m_direction;
        [HideInInspector]
        public float smooth;
        #endregion // Inspector

        #region Attributes
        [SerializeField]
        [HideInInspector]
        Button m_slide;

        [SerializeField]
        [HideInInspector]
        Button m_track;

        [SerializeField]
        [HideInInspector]
        bool m_isDragActive;

        [SerializeField]
        [HideInInspector]
        float m_nextPosition;

        [SerializeField]
        [HideInInspector]
        float m_downPosition;
        #endregion // Attributes

        #region Encapsulation
        public Direction direction
        {
            get
            {
                return m_direction;
            }

            set
            {
                if (m_direction == value) return;

                // The ratio is read before the geometry changes and reapplied afterwards, so the
                // relative position survives the axis switch.
                var rto = ratio;

                m_direction = value;

                var ts = m_slide.size;
                m_slide.reference = (value == Direction.VERTICAL) ? ReferenceFlag.PIVOT_LEFT : ReferenceFlag.PIVOT_TOP;
                m_slide.size = (value == Direction.VERTICAL) ? new Vector2(1, ts.x) : new Vector2(ts.y, 1);

                var vs = size;

                // Both branches swap width and height, so a 20x100 vertical slider becomes 100x20
                // horizontal and swaps back on the reverse change.
                size = (value == Direction.VERTICAL) ? new Vector2(vs.y, vs.x) : new Vector2(vs.y, vs.x);
                ratio = rto;
            }
        }

        public float ratio
        {
            get
            {
                float divisor = 0.0f;
                float pos = 0.0f;

                switch (m_direction)
                {
                    case Direction.VERTICAL:
                        divisor = Mathf.Abs(m_track.rect.height - m_slide.rect.height);
                        pos = m_slide.y;
                        break;

                    case Direction.HORIZONTAL:
                        divisor = Mathf.Abs(m_track.rect.width - m_slide.rect.width);
                        pos = m_slide.x;
                        break;
                }

                // Position divided by free travel: with a track 100 high and a slide 25 high the
                // divisor is 75, so slide.y 30 gives 0.4. A slide as long as the track gives 0.
                return (divisor > 0.0f) ? (pos / divisor) : 0.0f;
            }

            set
            {
                var divisor = 0.0f;
                var pos = 0.0f;
                // Cleared because this target is an absolute slide position with no grab offset,
                // which OnUpdate would otherwise subtract.
                m_downPosition = 0.0f;

                switch (m_direction)
                {
                    case Direction.VERTICAL:
                        divisor = Mathf.Abs(m_track.rect.height - m_slide.rect.height);
                        // The value is clamped to 0..1 first, so with a divisor of 75 a ratio of
                        // 1.2 places the slide at 75.
                        pos = m_nextPosition = Mathf.Clamp01(value)*divisor;

                        if (stage.mode == StageMode.Editor)
                        {
                            m_slide.y = pos;
                        }
                        else
                        {
                            if (smooth <= 0)
                            {
                                m_slide.y = pos;
                                Dispatch(new UIEvent(UIEvent.Type.CHANGE));
                            }
                            else
                            {
                                // With smoothing on, the slide is not moved here; OnUpdate eases
                                // it to m_nextPosition and dispatches the CHANGE events.
                                m_isDragActive = true;
                            }
                            
                        }
                        break;

                    case Direction.HORIZONTAL:
                        divisor = Mathf.Abs(m_track.rect.width - m_slide.rect.width);
                        pos = m_nextPosition = Mathf.Clamp01(value) * divisor;

                        if (stage.mode == StageMode.Editor)
                        {
                            m_slide.x = pos;
                        }
                        else
                        {
                            if (smooth <= 0)
                            {
                                m_slide.x = pos;
                                Dispatch(new UIEvent(UIEvent.Type.CHANGE));
                            }
                            else
                            {
                                m_isDragActive = true;
                            }
                        }
                        break;
                }
            }
        }
        #endregion // Encapsulation

        #region Methods
        /// <summary>
        /// Sizes the slide by how much of the content fits in the visible area. For content 400 and
        /// area 100, r is 4 and becomes 0.25, which lerps to 0.325 of the track. Content that fits,
        /// or an area of zero or less, yields r = 1 and the maximum 0.85.
        /// </summary>
        public void Adjust(float p_content_size, float p_area_size)
        {
            float r = (p_area_size <= 0) ? 0.0f : p_content_size / p_area_size;

            if (r >= 1)
            {
                r = 1 / r;
            }
            else
            {
                r = 1;
            }

            r = Mathf.Lerp(0.15f, 0.85f, r);

            switch (m_direction)
            {
                case Direction.VERTICAL:
                    m_slide.height = m_track.rect.height*r;
                    break;

                case Direction.HORIZONTAL:
                    m_slide.width = m_track.rect.width*r;
                    break;
            }

            // Reapplies the position after the slide length changed: for a non-negative position,
            // reading and writing the ratio keeps it in pixels but caps it at the new free travel.
            ratio = ratio;
        }
        #endregion // Methods

        #region View
        protected override void OnUpdate()
        {
            if (m_isDragActive)
            {
                //- UPDATE THE SLIDE INCREMENTAL MOVEMENT
                m_slide.state = "none";

                // GET THE MOUSE POSITION
                float mouse_pos = (m_direction == Direction.VERTICAL) ? m_track.mouseY : m_track.mouseX;
                float slide_pos = (m_direction == Direction.VERTICAL) ? m_slide.y : m_slide.x;

                if (stage.mouseDown)
                {
                    // JITTERY POSITION
                    m_slide.state = "down";
                    m_nextPosition = mouse_pos;
                }

                
                // Remaining distance to the target, after removing the grab offset.
                var delta = m_nextPosition - m_downPosition - slide_pos;

                switch (m_direction)
                {
                    case Direction.VERTICAL:
                        {
                            //- UPDATE SLIDE
                            m_slide.y += delta * Mathf.Clamp01(stage.deltaTime*Mathf.Lerp(60.0f, 0.333f, smooth));

                            //- CLAMP SLIDE
                            if (m_slide.y <= 0)
                            {
                                m_slide.y = 0;
                            }

                            if (m_slide.y >= (m_track.rect.height - m_slide.rect.height))
                            {
                                m_slide.y = (m_track.rect.height - m_slide.rect.height);
                            }
                        }
                        break;

                    case Direction.HORIZONTAL:
                        {
                            // UPDATE SLIDE
                            m_slide.x += delta * Mathf.Clamp01(stage.deltaTime * Mathf.Lerp(60.0f, 0.333f, smooth));

                            // CLAMP SLIDE
                            if (m_slide.x <= 0)
                            {
                                m_slide.x = 0;
                            }

                            if (m_slide.x >= (m_track.rect.width - m_slide.rect.width))
                            {
                                m_slide.x = (m_track.rect.width - m_slide.rect.width);
                            }
                        }
                        break;
                }

                //- DISPATCH CHANGE
                bool smoothActive = Mathf.Abs(delta) > 1;
                if (smoothActive)
                {
                    Dispatch(new UIEvent(UIEvent.Type.CHANGE));
                }

                if (!stage.mouseDown && !smoothActive)
                {
                    m_isDragActive = false;
                    m_slide.state = "none";

                    switch (m_direction)
                    {
                        case Direction.VERTICAL:
                            {
                                //- set final position
                                m_slide.y = m_nextPosition - m_downPosition;
                                if (m_slide.y <= 0)
                                {
                                    m_slide.y = 0;
                                }

                                if (m_slide.y >= (m_track.rect.height - m_slide.rect.height))
                                {
                                    m_slide.y = (m_track.rect.height - m_slide.rect.height);
                                }
                            }   
                            break;

                        case Direction.HORIZONTAL:
                            {
                                m_slide.x = m_nextPosition - m_downPosition;
                                if (m_slide.x <= 0)
                                {
                                    m_slide.x = 0;
                                }

                                if (m_slide.x >= (m_track.rect.width - m_slide.rect.width))
                                {
                                    m_slide.x = (m_track.rect.width - m_slide.rect.width);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on the child's name, so the names given in OnBuild must stay "track" and
        /// "slide".
        /// </summary>
        void OnMouseInteraction(UIEvent p_event)
        {
            switch (p_event.target.name)
            {
                case "track":
                    {
                        // The ratio setter clamps this value to 0..1 and either jumps or starts
                        // the eased move, depending on smooth.
                        ratio = (m_direction == Direction.VERTICAL) ? m_track.relativeMouseY : m_track.relativeMouseX;
                        break;
                    }

                case "slide":
                    {
                        m_isDragActive = true;
                        // Stores where inside the slide the press landed, so the slide does not
                        // jump to put its edge under the cursor.
                        m_downPosition = (m_direction == Direction.VERTICAL) ? m_slide.mouseY : m_slide.mouseX;
                        break;
                    }
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // In editor mode no listeners are attached, so the slider does not react to mouse
            // input there.
            if (stage.mode == StageMode.Editor) return;
            m_track.AddListener(UIEvent.Type.MOUSE_DOWN, OnMouseInteraction);
            m_slide.AddListener(UIEvent.Type.MOUSE_DOWN, OnMouseInteraction);
        }

        protected override void OnBuild()
        {
            base.OnBuild();

            smooth = 0;
            m_isDragActive = false;

            m_slide = UI.Instantiate<Button>();
            m_slide.name = "slide";
            m_slide.reference = ReferenceFlag.SIZE_X;
            m_slide.width = 1;
            m_slide.height = 25;
            // Children are created here and stored in serialized fields, so they are built once
            // and not looked up by name later.
            AddChild(m_slide);

            m_track = UI.Instantiate<Button>();
            m_track.name = "track";
            m_track.reference = ReferenceFlag.SIZE_XY;
            m_track.size = Vector2.one;
            AddChild(m_track);

            size = new Vector2(20, 100);
            // The default is vertical with a 20x100 size, matching the slide's 25-unit height.
            m_direction = Direction.VERTICAL;
        }
        #endregion // View
    }
}
