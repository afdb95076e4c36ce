using System;
using System.Collections.Generic;
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui
{
    /// <summary>
    /// The base of everything a Stage shows: a rect placed in its parent by position, pivot and
    /// scale, sized in pixels or, with the matching reference flag, as a fraction of its parent,
    /// drawn with IMGUI once per Repaint by Display. Events dispatched on it go to its own listeners,
    /// then bubble up through its parents until a listener stops them.
    /// </summary>
    [Serializable]
    public class DisplayObject : MonoBehaviour
    {
        #region Declarations
        /// <summary>
        /// What changed since the last Display, as bit flags.
        /// </summary>
        public enum DirtyFlag
        {
            NONE = 0,
            SIZE = 1 << 0,
            MATERIAL = 1 << 1,
            VERTEX = 1 << 2,
            MATRIX = 1 << 3,
            STATE = 1 << 4,
            RENDER = 1 << 5,
            ALL = SIZE | MATERIAL | VERTEX | MATRIX | STATE | RENDER
        }

        public delegate void Listener(UIEvent p_event);

        /// <summary>
        /// The display state an object works out in each Display from its parent's: where it draws,
        /// in which colour and clip, and whether it shows and takes input.
        /// </summary>
        protected struct Stack
        {
            public bool mouseEnabled;
            public bool tabEnabled;
            public bool inputDirty;
            public bool visible;
            public bool isMasked;
            public Color color;
            public Matrix4x4 render;
            public DirtyFlag dirtyFlag;
            public Rect mask;
            public Rect fullMask;
            public Rect viewport;
            public Vector2 maskScale;
            public Vector2 maskClipScale;

            /// <summary>
            /// The state of the stage's parent: the whole screen, unscaled, white, shown and enabled.
            /// </summary>
            public static Stack identity
            {
                get
                {
                    var screen = new Rect(0f, 0f, Screen.width, Screen.height);

                    return new Stack
                    {
                        mouseEnabled = true,
                        tabEnabled = true,
                        visible = true,
                        color = Color.white,
                        render = Matrix4x4.identity,
                        mask = screen,
                        fullMask = screen,
                        viewport = screen,
                        maskScale = Vector2.one,
                        maskClipScale = Vector2.one
                    };
                }
            }
        }

        /// <summary>
        /// Tweens of the object's position.
        /// </summary>
        public class Motion
        {
            DisplayObject m_target;

            public Motion(DisplayObject p_target)
            {
                m_target = p_target;
            }

            public tween.Frame x(float p_to, float p_duration, tween.Easing p_easing)
            {
                return tween.Add<float>(m_target, "x", p_to, p_duration, p_easing);
            }

            public tween.Frame y(float p_to, float p_duration, tween.Easing p_easing)
            {
                return tween.Add<float>(m_target, "y", p_to, p_duration, p_easing);
            }
        }
        #endregion // Declarations

        #region Attributes
        /// <summary>
        /// Draw order of the objects displayed so far in this Repaint; the Stage resets it.
        /// </summary>
        protected static int _order;

        [SerializeField]
        [HideInInspector]
        string m_name;

        [SerializeField]
        [HideInInspector]
        float m_x;

        [SerializeField]
        [HideInInspector]
        float m_y;

        [SerializeField]
        [HideInInspector]
        float m_width;

        [SerializeField]
        [HideInInspector]
        float m_height;

        [SerializeField]
        [HideInInspector]
        Vector2 m_pivot;

        [SerializeField]
        [HideInInspector]
        float m_sx = 1f;

        [SerializeField]
        [HideInInspector]
        float m_sy = 1f;

        [SerializeField]
        [HideInInspector]
        float m_alpha = 1f;

        [SerializeField]
        [HideInInspector]
        ReferenceFlag m_reference;

        [SerializeField]
        [HideInInspector]
        Rect m_margin;

        [SerializeField]
        [HideInInspector]
        int m_depth;

        [SerializeField]
        [HideInInspector]
        bool m_useGUIEvents;

        DirtyFlag m_dirtyFlag = DirtyFlag.ALL;
        DirtyFlag m_frameDirtyFlag;
        bool m_mouseOver;
        bool m_mouseDown;
        int m_order;
        Dictionary<UIEvent.Type, List<Listener>> m_listeners;

        protected Stack _stack = Stack.identity;

        [SerializeField]
        [HideInInspector]
        protected GUIStyle _gui = new GUIStyle();

        /// <summary>
        /// The local rect drawn in this Display, under the render matrix.
        /// </summary>
        protected Rect _renderRect;

        protected bool _mouseOverRect;

        /// <summary>
        /// The screen rect that this object and everything below it covered in the last Display.
        /// </summary>
        [HideInInspector]
        public Rect bounding;
        #endregion // Attributes

        #region Encapsulation
        /// <summary>
        /// The name that paths and looks go by; UI.Instantiate gives it to the GameObject too.
        /// </summary>
        public new string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public ContainerObject parent
        {
            get { return (transform.parent == null) ? null : transform.parent.GetComponent<ContainerObject>(); }
        }

        /// <summary>
        /// The Stage at the top of the parents; null while the object is on none.
        /// </summary>
        public Stage stage
        {
            get
            {
                var container = parent;
                return (container == null) ? this as Stage : container.stage;
            }
        }

        public float x
        {
            get { return m_x; }
            set { if (m_x == value) return; m_x = value; SetDirtyFlag(DirtyFlag.MATRIX | DirtyFlag.STATE); }
        }

        public float y
        {
            get { return m_y; }
            set { if (m_y == value) return; m_y = value; SetDirtyFlag(DirtyFlag.MATRIX | DirtyFlag.STATE); }
        }

        /// <summary>
        /// Pixels, or with ReferenceFlag.SIZE_X a fraction of the parent's width.
        /// </summary>
        public float width
        {
            get { return m_width; }
            set { if (m_width == value) return; m_width = value; SetDirtyFlag(DirtyFlag.SIZE | DirtyFlag.VERTEX | DirtyFlag.STATE); }
        }

        public float height
        {
            get { return m_height; }
            set { if (m_height == value) return; m_height = value; SetDirtyFlag(DirtyFlag.SIZE | DirtyFlag.VERTEX | DirtyFlag.STATE); }
        }

        public float sx
        {
            get { return m_sx; }
            set { if (m_sx == value) return; m_sx = value; SetDirtyFlag(DirtyFlag.MATRIX | DirtyFlag.STATE); }
        }

        public float sy
        {
            get { return m_sy; }
            set { if (m_sy == value) return; m_sy = value; SetDirtyFlag(DirtyFlag.MATRIX | DirtyFlag.STATE); }
        }

        /// <summary>
        /// 0 to 1; a negative alpha (looks use -0.1) hides the object and takes its input away.
        /// </summary>
        public float alpha
        {
            get { return m_alpha; }
            set { if (m_alpha == value) return; m_alpha = value; SetDirtyFlag(DirtyFlag.MATERIAL | DirtyFlag.STATE); }
        }

        public Vector2 position
        {
            get { return new Vector2(m_x, m_y); }
            set { x = value.x; y = value.y; }
        }

        public Vector2 size
        {
            get { return new Vector2(m_width, m_height); }
            set { width = value.x; height = value.y; }
        }

        public Vector2 scale
        {
            get { return new Vector2(m_sx, m_sy); }
            set { sx = value.x; sy = value.y; }
        }

        /// <summary>
        /// The point of the rect that sits at the position: pixels, or with ReferenceFlag.PIVOT_X
        /// and PIVOT_Y a fraction of the size.
        /// </summary>
        public Vector2 pivot
        {
            get { return m_pivot; }
            set { if (m_pivot == value) return; m_pivot = value; SetDirtyFlag(DirtyFlag.MATRIX | DirtyFlag.VERTEX | DirtyFlag.STATE); }
        }

        /// <summary>
        /// Which of pivot, position, size and margin are fractions rather than pixels.
        /// </summary>
        public ReferenceFlag reference
        {
            get { return m_reference; }
            set { if (m_reference == value) return; m_reference = value; SetDirtyFlag(DirtyFlag.SIZE | DirtyFlag.MATRIX | DirtyFlag.VERTEX | DirtyFlag.STATE); }
        }

        /// <summary>
        /// Insets of the drawn rect: xMin left, xMax right, yMin top, yMax bottom; pixels, or with
        /// the MARGIN_* flags fractions of the size.
        /// </summary>
        public Rect margin
        {
            get { return m_margin; }
            set { if (m_margin == value) return; m_margin = value; SetDirtyFlag(DirtyFlag.VERTEX | DirtyFlag.STATE); }
        }

        /// <summary>
        /// The rect in local pixels, its pivot at the origin.
        /// </summary>
        public Rect rect
        {
            get
            {
                var area = parentArea;
                var w = ((m_reference & ReferenceFlag.SIZE_X) != 0) ? m_width * area.x : m_width;
                var h = ((m_reference & ReferenceFlag.SIZE_Y) != 0) ? m_height * area.y : m_height;
                var px = ((m_reference & ReferenceFlag.PIVOT_X) != 0) ? m_pivot.x * w : m_pivot.x;
                var py = ((m_reference & ReferenceFlag.PIVOT_Y) != 0) ? m_pivot.y * h : m_pivot.y;

                return new Rect(-px, -py, w, h);
            }
        }

        /// <summary>
        /// The rect less the margins.
        /// </summary>
        public Rect renderRect
        {
            get
            {
                var r = rect;
                var w = r.width;
                var h = r.height;

                r.xMin += ((m_reference & ReferenceFlag.MARGIN_LEFT) != 0) ? m_margin.xMin * w : m_margin.xMin;
                r.xMax -= ((m_reference & ReferenceFlag.MARGIN_RIGHT) != 0) ? m_margin.xMax * w : m_margin.xMax;
                r.yMin += ((m_reference & ReferenceFlag.MARGIN_TOP) != 0) ? m_margin.yMin * h : m_margin.yMin;
                r.yMax -= ((m_reference & ReferenceFlag.MARGIN_BOTTOM) != 0) ? m_margin.yMax * h : m_margin.yMax;

                return r;
            }
        }

        /// <summary>
        /// Local pixels to the parent's: position (pixels, or with POSITION_X and POSITION_Y a
        /// fraction of the parent's size) and scale.
        /// </summary>
        public Matrix4x4 matrix
        {
            get
            {
                var area = parentArea;
                var px = ((m_reference & ReferenceFlag.POSITION_X) != 0) ? m_x * area.x : m_x;
                var py = ((m_reference & ReferenceFlag.POSITION_Y) != 0) ? m_y * area.y : m_y;

                return Matrix4x4.TRS(new Vector3(px, py, 0f), Quaternion.identity, new Vector3(m_sx, m_sy, 1f));
            }
        }

        /// <summary>
        /// Local pixels to screen pixels (y down).
        /// </summary>
        public Matrix4x4 world
        {
            get
            {
                var container = parent;
                return (container == null) ? matrix : container.world * matrix;
            }
        }

        /// <summary>
        /// The screen box around the rect.
        /// </summary>
        public Rect screenRect
        {
            get
            {
                var r = rect;
                var m = world;
                var a = m.MultiplyPoint(new Vector3(r.xMin, r.yMin, 0f));
                var b = m.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0f));

                return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
            }
        }

        /// <summary>
        /// Draw order in the last Repaint, parents before their children.
        /// </summary>
        public int order
        {
            get { return m_order; }
        }

        public virtual bool mouseOver
        {
            get { return m_mouseOver; }
            set { m_mouseOver = value; }
        }

        public virtual bool mouseDown
        {
            get { return m_mouseDown; }
            set { m_mouseDown = value; }
        }

        /// <summary>
        /// The mouse in local pixels, as of the last Display.
        /// </summary>
        protected Vector2 mouse { get; set; }

        public float mouseX
        {
            get { return mouse.x; }
        }

        public float mouseY
        {
            get { return mouse.y; }
        }

        /// <summary>
        /// The mouse across the rect, 0 at its left edge and 1 at its right.
        /// </summary>
        public float relativeMouseX
        {
            get { var r = rect; return (r.width != 0f) ? (mouse.x - r.x) / r.width : 0f; }
        }

        public float relativeMouseY
        {
            get { var r = rect; return (r.height != 0f) ? (mouse.y - r.y) / r.height : 0f; }
        }

        /// <summary>
        /// True for the Display that follows a state change.
        /// </summary>
        public bool isStateDirty
        {
            get { return (m_frameDirtyFlag & DirtyFlag.STATE) != 0; }
        }

        /// <summary>
        /// The object takes the IMGUI events (not only Repaint), for input fields: it names its
        /// control and the Stage calls its OnRender for each event.
        /// </summary>
        protected bool useGUIEvents
        {
            get { return m_useGUIEvents; }
            set { m_useGUIEvents = value; }
        }

        public Motion motion
        {
            get { return new Motion(this); }
        }

        /// <summary>
        /// The size that SIZE, POSITION and PIVOT fractions refer to: the parent's, or the screen's.
        /// </summary>
        Vector2 parentArea
        {
            get
            {
                var container = parent;
                if (container == null)
                    return new Vector2(Screen.width, Screen.height);

                var r = container.rect;
                return new Vector2(r.width, r.height);
            }
        }

        /// <summary>
        /// The IMGUI control name: the depths from the stage down, e.g. "0.2.1".
        /// </summary>
        string controlName
        {
            get
            {
                var container = parent;
                return ((container == null) ? "" : container.controlName + ".") + m_depth;
            }
        }
        #endregion // Encapsulation

        #region Methods
        public T Cast<T>() where T : DisplayObject
        {
            return this as T;
        }

        public DirtyFlag GetDirtyFlag()
        {
            return m_frameDirtyFlag;
        }

        protected void SetDirtyFlag(DirtyFlag p_flag)
        {
            m_dirtyFlag |= p_flag;
        }

        protected void ForceRefresh()
        {
            SetDirtyFlag(DirtyFlag.ALL);
        }

        public void AddListener(UIEvent.Type p_type, Listener p_listener)
        {
            if (m_listeners == null)
                m_listeners = new Dictionary<UIEvent.Type, List<Listener>>();

            List<Listener> list;
            if (!m_listeners.TryGetValue(p_type, out list))
                m_listeners[p_type] = list = new List<Listener>();

            if (!list.Contains(p_listener))
                list.Add(p_listener);
        }

        public void RemoveListener(UIEvent.Type p_type, Listener p_listener)
        {
            List<Listener> list;
            if (m_listeners != null && m_listeners.TryGetValue(p_type, out list))
                list.Remove(p_listener);
        }

        /// <summary>
        /// Calls the listeners of this object, then of each parent up to the stage, with
        /// currentTarget set to the object being called, until one sets stopPropagation. The target
        /// is this object unless a listener retargets the event.
        /// </summary>
        public void Dispatch(UIEvent p_event)
        {
            if (p_event.target == null)
                p_event.target = this;

            for (var it = this; it != null && !p_event.stopPropagation; it = it.parent)
            {
                p_event.currentTarget = it;

                List<Listener> list;
                if (it.m_listeners == null || !it.m_listeners.TryGetValue(p_event.type, out list))
                    continue;

                foreach (var listener in list.ToArray())
                    listener(p_event);
            }
        }

        /// <summary>
        /// Sets the object up when it is made by code (UI.Instantiate); an object of a scene was
        /// built when the scene was made.
        /// </summary>
        public void Build()
        {
            OnBuild();
        }
        #endregion // Methods

        #region Statics
        protected static Stack GetDisplayState(DisplayObject p_target)
        {
            return (p_target == null) ? Stack.identity : p_target._stack;
        }

        protected static int GetDepth(DisplayObject p_target)
        {
            return p_target.m_depth;
        }

        /// <summary>
        /// Records the child's index in its parent's list, which orders it when the list is built
        /// again from the transform and names its IMGUI control.
        /// </summary>
        protected static void SetChildHierarchyName(DisplayObject p_child, int p_index)
        {
            p_child.m_depth = p_index;
        }

        protected static void SetChildDirty(DisplayObject p_child, DirtyFlag p_flag)
        {
            p_child.SetDirtyFlag(p_flag);
        }

        /// <summary>
        /// Dispatches ADDED on a child just put in a container; it bubbles to the container.
        /// </summary>
        protected static void SetAdded(DisplayObject p_child)
        {
            p_child.Dispatch(new UIEvent(UIEvent.Type.ADDED));
        }

        /// <summary>
        /// Takes a child its container dropped out of the transform hierarchy, or destroys it. The
        /// destruction is immediate so that the child cannot come back when the container's list
        /// is built again from its transform.
        /// </summary>
        protected static void SetRemoveFlag(DisplayObject p_child, bool p_remove, bool p_destroy)
        {
            if (!p_remove)
                return;

            if (p_destroy)
                DestroyImmediate(p_child.gameObject);
            else
                p_child.transform.parent = null;
        }

        /// <summary>
        /// Focus moves to or from an object: its IMGUI control takes the keyboard (or gives it to
        /// the stage's "$void$" control), and it gets FOCUS_IN or FOCUS_OUT.
        /// </summary>
        protected static void SetFocus(InteractiveObject p_target, bool p_focus)
        {
            GUI.FocusControl(p_focus ? p_target.controlName : "$void$");
            p_target.Dispatch(new UIEvent(p_focus ? UIEvent.Type.FOCUS_IN : UIEvent.Type.FOCUS_OUT));
        }

        /// <summary>
        /// Lets an object that takes IMGUI events handle the current one, outside Display.
        /// </summary>
        protected static void InvokeOnRender(DisplayObject p_target)
        {
            if (p_target == null)
                return;

            GUI.color = p_target._stack.color;
            GUI.SetNextControlName(p_target.controlName);
            p_target.OnRender();
        }
        #endregion // Statics

        #region View
        /// <summary>
        /// One Repaint of the object and, through OnDisplay, of what is below it: its state from
        /// its parent's, the mouse, its bounding, then OnUpdate, OnRender (if shown) and OnDisplay
        /// between PushState and PopState; last its parent takes in the result.
        /// </summary>
        public void Display()
        {
            m_frameDirtyFlag = m_dirtyFlag;
            m_dirtyFlag = DirtyFlag.NONE;
            m_order = _order++;

            UpdateState();
            UpdateMouse();
            GenerateBounding();
            PushState();

            OnUpdate();

            if (_stack.visible)
            {
                if (m_useGUIEvents)
                    GUI.SetNextControlName(controlName);

                OnRender();
            }

            OnDisplay();
            PopState();

            if (m_useGUIEvents && _stack.visible)
                stage.RegisterOnStageGUI(this);

            var container = parent;
            if (container != null)
                container.RetroDisplay(this);
        }

        protected virtual void UpdateState()
        {
            var parentStack = GetDisplayState(parent);

            _stack = parentStack;
            _stack.render = parentStack.render * matrix;
            _stack.color.a = parentStack.color.a * Mathf.Clamp01(m_alpha);
            _stack.visible = parentStack.visible && m_alpha >= 0f;
            _stack.dirtyFlag = parentStack.dirtyFlag | m_frameDirtyFlag;

            _renderRect = renderRect;
        }

        protected virtual void UpdateMouse()
        {
            mouse = world.inverse.MultiplyPoint(Stage.screenMouse);
            _mouseOverRect = rect.Contains(mouse);

            ValidateMouseOver();
        }

        protected virtual void ValidateMouseOver()
        {
            mouseOver = _mouseOverRect;
        }

        protected virtual void GenerateBounding()
        {
            bounding = screenRect;
        }

        /// <summary>
        /// The viewport follows the clip, in pixels from the bottom left; drawing takes the colour.
        /// </summary>
        protected virtual void PushState()
        {
            var m = _stack.mask;
            _stack.viewport = new Rect(m.x, Screen.height - m.yMax, m.width, m.height);

            GUI.color = _stack.color;
        }

        protected virtual void PopState()
        {
            GUI.color = GetDisplayState(parent).color;
        }

        protected virtual void RetroDisplay(DisplayObject p_child)
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnRender()
        {
        }

        protected virtual void OnDisplay()
        {
        }
        #endregion // View

        #region Unity lifecycle
        public virtual void Start()
        {
            OnStart();
            OnInitialize();
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnBuild()
        {
            m_name = GetType().Name;
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnInitialize()
        {
        }
        #endregion // Unity lifecycle
    }
}
