/*
 * Root display container that drives the whole UI from Unity's OnGUI callback. Each IMGUI event
 * updates a key table indexed by KeyCode, the modifiers, the wheel and the pointer (emulated from
 * touches when multi-touch is on). Repaint events also swap the per-frame GUI registration buffer,
 * update timing, detect screen resizes and run Display. Other events give registered objects their
 * IMGUI pass. Focus changes are buffered and applied only during Repaint, and OnResize fits the
 * stage to the screen by scale mode and alignment and rebuilds the orthographic camera. The stage
 * also keeps a sorted registry of embedded fonts keyed by alias, style and size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jaldatec.events;

namespace jaldatec.ui
{
    [ExecuteInEditMode]
    [Serializable]
    public class Stage : ContainerObject
    {
        /// <summary>
        /// L/R/T/B are single bits and the corner values are their sums (TL = 1 + 4 = 5); OnResize
        /// tests L before R and T before B, and CENTER (0) yields 0.5 on both axes.
        /// </summary>
        public enum Align
        {
            CENTER = 0,
            L = 1,
            R = 2,
            T = 4,
            B = 8,
            TL = 5,
            BL = 9,
            TR = 6,
            BR = 10
        }

        public enum ScaleMode
        {
            NO_SCALE,
            STRETCH,
            FIT,
            FIXED
        }

        [Serializable]
        public class Atlas
        {
            public List<Texture2D> list;
            public int border;
        }

        /// <summary>
        /// One embedded font variant; the id string is the key used by every lookup on the stage.
        /// </summary>
        [Serializable]
        public class FontEmbedData
        {
            public string alias;
            public string sourcePath;
            public string exportPath;
            public Font font;

            public TextField.Style style;

            public int size;

            /// <summary>
            /// E.g. alias "title", style BOLD_ITALIC, size 12 gives "title_bold_italic_12".
            /// </summary>
            public string id
            {
                get { return alias + "_" + style.ToString().ToLower() + "_" + size; }
            }
        }

        /// <summary>
        /// EDITOR and NONE share the value 0, so a test against either one matches the same mode.
        /// </summary>
        public enum Mode
        {
            EDITOR,
            NONE = EDITOR, // outside play: the callers that test NONE mean edit mode
            PLAY,
            INSPECTOR
        }

        public interface IEditor
        {
            void OnStageGUI();
        }

        /// <summary>
        /// INSPECTOR is kept once assigned; any other stored value is ignored and the mode follows
        /// Application.isPlaying, so assigning PLAY or EDITOR changes nothing the getter returns.
        /// </summary>
        public Mode mode {
            get {
                if (m_mode == Mode.INSPECTOR)
                    return m_mode;

                return (!Application.isPlaying) ? Mode.EDITOR : Mode.PLAY;
            }

            set {
                m_mode = value;
            }
        }

        private Mode m_mode = Mode.PLAY;

        [HideInInspector]
        public List<FontEmbedData> embedList;

        [HideInInspector]
        public string embedFolder;

        /// <summary>
        /// Built lazily on the first GetEmbededFont call outside edit mode; entries added to
        /// embedList afterwards are not copied in, because nothing shown rebuilds it.
        /// </summary>
        private Dictionary<string, Font> m_embedTable;

        public Atlas atlas;
        /// <summary>
        /// Shared pointer position in GUI coordinates, written by UpdateMouse or by the touch
        /// emulation in OnGUI.
        /// </summary>
        public static Vector2 screenMouse;
        public static Material defaultMaterial;
        public static Material graphicsMaterial;

        /// <summary>
        /// Both timing values are updated once per Repaint from real time, so they are unaffected
        /// by Time.timeScale.
        /// </summary>
        [HideInInspector]
        public float elapsedTime;

        [HideInInspector]
        public float deltaTime;

        /// <summary>
        /// Objects registered during the current frame; each Repaint moves them into m_OnStageGUI
        /// and empties this list, so a registration lasts one frame.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        List<DisplayObject> m_OnStageGUIBuffer;

        [SerializeField]
        [HideInInspector]
        List<DisplayObject> m_OnStageGUI;

        /// <summary>
        /// m_focus is the applied focus; m_nextFocus is the requested one, which UpdateFocus copies
        /// over during Repaint.
        /// </summary>
        [HideInInspector]
        InteractiveObject m_focus;

        InteractiveObject m_nextFocus;

        /// <summary>
        /// Remembers that Tab is held so that one press moves focus only once.
        /// </summary>
        bool m_tabDown;

        /// <summary>
        /// Filled during Display and consumed, then cleared, by OnDisplay on the same pass.
        /// </summary>
        [HideInInspector]
        public List<InteractiveObject> inputQueue;

        [HideInInspector]
        public InteractiveObject inputTop = null;

        /// <summary>
        /// Set by a ScrollWheel event and zeroed after the next Repaint display, so the value
        /// survives until that Repaint reads it.
        /// </summary>
        [HideInInspector]
        public int wheel;

        EventModifiers m_modifiers;

        /// <summary>
        /// One flag per numeric KeyCode value; Mouse0–Mouse2 hold the button states.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        List<bool> m_key;

        /// <summary>
        /// Touch debounce counter, clamped to the range -4..4 in OnGUI.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        int m_touchFrameCount;

        [HideInInspector]
        public IEditor editor;

        /// <summary>
        /// Design resolution used by PLAY-mode scaling; a value of 0 or less is replaced by the
        /// screen size on resize.
        /// </summary>
        [HideInInspector]
        public int movieWidth;

        [HideInInspector]
        public int movieHeight;

        /// <summary>
        /// Last screen size seen, compared on each Repaint to trigger OnResize.
        /// </summary>
        float m_lastWidth;

        float m_lastHeight;

        [HideInInspector]
        public ScaleMode scaleMode;

        [HideInInspector]
        public Align aligment;

        public Matrix4x4 cameraProjection;

        /// <summary>
        /// Copies embedList into a dictionary keyed by id; a later entry with an equal id would
        /// overwrite an earlier one.
        /// </summary>
        void BuildEmbedTable()
        {
            m_embedTable = new Dictionary<string, Font>();

            for (int i = 0; i < embedList.Count; ++i)
            {
                var data = embedList[i];
                m_embedTable[data.id] = data.font;
            }
        }

        /// <summary>
        /// Rejects a duplicate alias/style/size triple with a log message. Otherwise it appends the
        /// entry and re-sorts the list by alias, then lower-cased style name, then ascending size,
        /// so sizes 8 and 12 of one alias and style end up adjacent in that order.
        /// </summary>
        public void EmbedFont(FontEmbedData p_data)
        {
            foreach (var data in embedList)
            {
                if (data.alias == p_data.alias && data.style == p_data.style && data.size == p_data.size)
                {
                    Debug.Log("EmbedFont> Font " + p_data.id + " already embeded!");
                    return;
                }
            }

            embedList.Add(p_data);

            embedList.Sort((a, b) =>
            {
                if (a.alias != b.alias)
                    return String.Compare(a.alias, b.alias);

                if (a.style.ToString().ToLower() != b.style.ToString().ToLower())
                    return String.Compare(a.style.ToString().ToLower(), b.style.ToString().ToLower());

                if (a.size != b.size)
                    return (a.size < b.size) ? -1 : 1;

                return 0;
            });
        }

        /// <summary>
        /// Linear search by id; returns null when no entry matches.
        /// </summary>
        public FontEmbedData GetEmbededFontData(string p_font, TextField.Style p_style, int p_size)
        {
            var id = p_font + "_" + p_style.ToString().ToLower() + "_" + p_size;

            foreach (var data in embedList)
            {
                if (data.id == id)
                    return data;
            }

            return null;
        }

        /// <summary>
        /// In edit mode it scans embedList directly, so newly embedded fonts show up at once; in
        /// other modes it uses the cached table. Returns null when the id is unknown.
        /// </summary>
        public Font GetEmbededFont(string p_font, TextField.Style p_style, int p_size)
        {
            var id = p_font + "_" + p_style.ToString().ToLower() + "_" + p_size;

            if (stage.mode != Mode.EDITOR)
            {
                if (m_embedTable == null)
                    BuildEmbedTable();

                if (!m_embedTable.ContainsKey(id))
                    return null;

                return m_embedTable[id];
            }
            else
            {
                foreach (var data in embedList)
                {
                    if (data.id == id)
                        return data.font;
                }

                return null;
            }
        }

        /// <summary>
        /// One-shot registration: the target receives InvokeOnRender on non-Repaint events after
        /// the next Repaint and must register again each frame to keep receiving it.
        /// </summary>
        public void RegisterOnStageGUI(DisplayObject p_target)
        {
            m_OnStageGUIBuffer.Add(p_target);
        }

        /// <summary>
        /// The getter returns the pending focus, not the applied one. Setting a new value turns
        /// useGUILayout on so that layout events reach OnGUI until the next OnGUI pass turns it off
        /// again.
        /// </summary>
        public InteractiveObject focus {
            get {
                return m_nextFocus;
            }

            set {
                if (m_nextFocus == value)
                    return;

                m_nextFocus = value;
                useGUILayout = true;
            }
        }

        /// <summary>
        /// Applies a pending focus change only on Repaint, removing focus from the old target
        /// before giving it to the new one.
        /// </summary>
        void UpdateFocus()
        {
            if (m_focus == m_nextFocus)
                return;

            if (Event.current.type != EventType.Repaint)
                return;

            if (m_focus != null)
                DisplayObject.SetFocus(m_focus, false);

            m_focus = m_nextFocus;

            if (m_focus != null)
                DisplayObject.SetFocus(m_focus, true);
        }

        /// <summary>
        /// Runs on every key down and key up; it acts only on the transition to pressed and passes
        /// the Shift state to UpdateTabStep to pick the next focus.
        /// </summary>
        void CheckTab()
        {
            var tab = m_key[(int)KeyCode.Tab];
            if (!tab)
            {
                m_tabDown = false;
                return;
            }

            if (m_tabDown)
                return;

            m_tabDown = true;

            var shift = GetModifier(EventModifiers.Shift);
            focus = InteractiveObject.UpdateTabStep(focus, shift);
        }

        public bool GetModifier(EventModifiers p_modifier)
        {
            return ((m_modifiers & p_modifier) != 0);
        }

        public bool GetKey(KeyCode p_key)
        {
            return m_key[(int)p_key];
        }

        /// <summary>
        /// Pressed state comes only from the key table; assignments are ignored.
        /// </summary>
        public override bool mouseDown {
            get {
                return GetKey(KeyCode.Mouse0);
            }

            set {
            }
        }

        /// <summary>
        /// Hover is the plain rectangle test; assignments are ignored.
        /// </summary>
        public override bool mouseOver {
            get {
                return _mouseOverRect;
            }

            set {
            }
        }

        /// <summary>
        /// With multi-touch enabled the pointer is left to the touch emulation in OnGUI instead of
        /// the IMGUI mouse position.
        /// </summary>
        protected override void UpdateMouse()
        {
            if (!Input.multiTouchEnabled)
                screenMouse = mouse = Event.current.mousePosition;

            base.UpdateMouse();
        }

        /// <summary>
        /// After the base display pass, each queued object updates its input. A held primary button
        /// while inputTop is not under the pointer moves focus back to the stage. Clearing the
        /// queue lets the next pass rebuild it.
        /// </summary>
        protected override void OnDisplay()
        {
            base.OnDisplay();

            for (var i = 0; i < inputQueue.Count; ++i)
            {
                var obj = inputQueue[i];
                obj.UpdateInput();
            }

            if (mouseDown && !inputTop.mouseOver)
                focus = stage;

            inputQueue.Clear();
        }

        public void OnGUI()
        {
            GL.PushMatrix();
            GL.LoadIdentity();

            // Resets GUI.matrix to identity, because text fields leave their render matrix in it.
            var m = GUI.matrix;
            m.m00 = m.m11 = m.m22 = m.m33 = 1f;
            m.m01 = m.m02 = m.m03 = m.m10 = m.m12 = m.m13 = m.m20 = m.m21 = m.m23 = m.m30 = m.m32 = m.m31 = 0f;
            GUI.matrix = m;

            // True only for Repaint; display and the wheel reset run on that event alone.
            var isLayout = (Event.current.type == EventType.Repaint);

            switch (Event.current.type)
            {
                // Returns early but still pops the matrix pushed above to keep the GL stack
                // balanced.
                case EventType.Ignore:
                    GL.PopMatrix();
                    return;

                // Mouse buttons 0, 1 and 2 are stored in the Mouse0, Mouse1 and Mouse2 slots of
                // the key table.
                case EventType.MouseDown:
                    if (Event.current.button == 0)
                        m_key[(int)KeyCode.Mouse0] = true;

                    else if (Event.current.button == 1)
                        m_key[(int)KeyCode.Mouse1] = true;

                    else if (Event.current.button == 2)
                        m_key[(int)KeyCode.Mouse2] = true;

                    m_modifiers = Event.current.modifiers;
                    break;

                case EventType.MouseUp:
                    if (Event.current.button == 0)
                        m_key[(int)KeyCode.Mouse0] = false;

                    else if (Event.current.button == 1)
                        m_key[(int)KeyCode.Mouse1] = false;

                    else if (Event.current.button == 2)
                        m_key[(int)KeyCode.Mouse2] = false;

                    m_modifiers = Event.current.modifiers;
                    break;

                case EventType.KeyDown:
                    // Keyboard events carrying a mouse KeyCode are skipped so they cannot
                    // overwrite the button slots.
                    if (Event.current.keyCode != KeyCode.Mouse0 &&
                        Event.current.keyCode != KeyCode.Mouse1 &&
                        Event.current.keyCode != KeyCode.Mouse2)
                    {
                        m_key[(int)Event.current.keyCode] = true;
                        m_modifiers = Event.current.modifiers;

                        CheckTab();

                        // Using the Tab event stops IMGUI from moving its own keyboard focus; the
                        // rest of this pass is skipped.
                        if (Event.current.keyCode == KeyCode.Tab || Event.current.character == '\t')
                        {
                            Event.current.Use();

                            GL.PopMatrix();
                            return;
                        }
                    }
                    break;

                case EventType.KeyUp:
                    if (Event.current.keyCode != KeyCode.Mouse0 &&
                        Event.current.keyCode != KeyCode.Mouse1 &&
                        Event.current.keyCode != KeyCode.Mouse2)
                    {
                        m_key[(int)Event.current.keyCode] = false;
                        m_modifiers = Event.current.modifiers;

                        CheckTab();
                    }
                    break;

                case EventType.ScrollWheel:
                    // The cast truncates toward zero: a delta of 2.7 becomes 2 and -0.5 becomes 0.
                    wheel = (int)Event.current.delta.y;
                    m_modifiers = Event.current.modifiers;
                    break;

                case EventType.Repaint:

                    DisplayObject._order = 0;

                    // Swaps this frame's registrations in and starts an empty buffer for the next
                    // frame.
                    m_OnStageGUI.Clear();
                    m_OnStageGUI.AddRange(m_OnStageGUIBuffer);
                    m_OnStageGUIBuffer.Clear();

                    deltaTime = Time.realtimeSinceStartup - elapsedTime;
                    elapsedTime = Time.realtimeSinceStartup;

                    // The width is tested first: if width and height both change, only m_lastWidth
                    // is stored here, and the height change triggers a second OnResize on the next
                    // Repaint.
                    if (Mathf.Abs(m_lastWidth - Screen.width) > 0f)
                    {
                        OnResize();
                        m_lastWidth = Screen.width;
                    }
                    else
                    if (Mathf.Abs(m_lastHeight - Screen.height) > 0f)
                    {
                        OnResize();
                        m_lastHeight = Screen.height;
                    }

                    // Touch emulation: the counter rises while a finger is down and falls
                    // otherwise, clamped to ±4. From 0 the button reads pressed on the second
                    // touched Repaint (count 2) and released once the count drops to 1. At -4 the
                    // pointer is parked at (-1000, -1000), off-screen.
                    if (Input.multiTouchEnabled)
                    {
                        var dt = 4;

                        m_touchFrameCount = (Input.touchCount > 0) ? (m_touchFrameCount + 1) : (m_touchFrameCount - 1);
                        m_key[(int)KeyCode.Mouse0] = m_touchFrameCount >= 2;

                        if (m_touchFrameCount >= dt)
                            m_touchFrameCount = dt;

                        if (m_touchFrameCount <= -dt)
                        {
                            m_touchFrameCount = -dt;
                            screenMouse = mouse = new Vector2(-1000f, -1000f);
                        }
                        else if (Input.touchCount > 0)
                        {
                            var p = Input.touches[0].position;
                            // Touch positions have their origin at the bottom left, while GUI
                            // coordinates have it at the top left, so y is flipped.
                            p.y = Screen.height - p.y;
                            screenMouse = mouse = p;
                        }
                    }
                    break;
            }

            // A named 1×1 button is drawn off-screen on every event, before any other control.
            GUI.SetNextControlName("$void$");
            GUI.Button(new Rect(-10, -10, 1f, 1f), "");

            // Focus is applied before display so this Repaint already draws the new focus state;
            // layout events are then turned off again.
            UpdateFocus();
            useGUILayout = false;

            // Display runs only on Repaint, while registered objects get their IMGUI pass on the
            // other events outside edit mode so their controls receive input.
            if (isLayout)
                Display();

            if (mode != Mode.EDITOR && !isLayout)
            {
                foreach (var i in m_OnStageGUI)
                    InvokeOnRender(i);
            }

            if (mode == Mode.EDITOR)
            {
                if (editor != null)
                    editor.OnStageGUI();
            }

            if (isLayout)
                wheel = 0;

            GL.PopMatrix();
        }

        /// <summary>
        /// Adds a camera on first use, then always resets an orthographic projection with (0, 0) at
        /// the top left and y growing downward, matching GUI coordinates.
        /// </summary>
        void AssertCamera()
        {
            if (null == camera)
            {
                gameObject.AddComponent<Camera>();
                camera.orthographicSize = 1f;
                camera.near = 0.0001f;
                camera.far = 10000f;
                camera.clearFlags = CameraClearFlags.Depth;
                camera.backgroundColor = new Color(0, 0, 0, 0);
            }

            camera.projectionMatrix = Matrix4x4.Ortho(0, width, height, 0, camera.near, camera.far);
        }

        /// <summary>
        /// EDITOR fills the screen. INSPECTOR fills it below a 2-pixel offset, minus 25 pixels of
        /// height. Other modes scale the design size, then align the result and rebuild the camera.
        /// A RESIZE event is dispatched in every mode.
        /// </summary>
        void OnResize()
        {
            if (mode == Mode.EDITOR)
            {
                width = Screen.width;
                height = Screen.height;

                AssertCamera();
            }
            else
            if (mode == Mode.INSPECTOR)
            {
                y = 2f;
                width = Screen.width;
                height = Screen.height-25;

                AssertCamera();
            }
            else
            {
                if (movieWidth <= 0)
                    movieWidth = Screen.width;

                if (movieHeight <= 0)
                    movieHeight = Screen.height;

                var dispW = 0f;
                var dispH = 0f;

                switch (scaleMode)
                {
                    case ScaleMode.NO_SCALE:

                        dispW = width = Screen.width;
                        dispH = height = Screen.height;
                        x = y = 0;
                        sx = sy = 1;
                        break;

                    case ScaleMode.STRETCH:

                        width = movieWidth;
                        height = movieHeight;
                        dispW = Screen.width;
                        dispH = Screen.height;
                        x = 0;
                        y = 0;
                        sx = (float)Screen.width / (float)movieWidth;
                        sy = (float)Screen.height / (float)movieHeight;
                        break;

                    // Uses the smaller axis ratio for both axes. E.g. design 800×600 on a 1024×600
                    // screen: sx = 1.28, sy = 1; 800 × 1 < 1024, so sx = sy = 1. The size stays
                    // 800×600 and centering gives x = (1024 − 800) × 0.5 = 112.
                    case ScaleMode.FIT:

                        width = movieWidth;
                        height = movieHeight;
                        var targW = (float)Screen.width;

                        sx = (float)Screen.width / (float)movieWidth;
                        sy = (float)Screen.height / (float)movieHeight;
                        x = y = 0;

                        if (width * sy < targW)
                            sx = sy;

                        else
                            sy = sx;

                        // Unlike STRETCH, FIT stores the scaled display size in width and height.
                        width = dispW = width * sx;
                        height = dispH = height * sy;
                        break;

                    case ScaleMode.FIXED:

                        dispW = width = movieWidth;
                        dispH = height = movieHeight;
                        x = y = 0;
                        sx = sy = 1;
                        break;
                }

                // Alignment fraction per axis: 0 pins to the left or top edge, 1 to the right or
                // bottom edge, and 0.5 centers.
                var alignW = ((aligment & Align.L) != 0) ? 0.0f : ((aligment & Align.R) != 0) ? 1f : 0.5f;
                var alignH = ((aligment & Align.T) != 0) ? 0.0f : ((aligment & Align.B) != 0) ? 1f : 0.5f;

                x = (Screen.width - dispW) * alignW;
                y = (Screen.height - dispH) * alignH;

                AssertCamera();
            }

            Dispatch(new UIEvent(UIEvent.Type.RESIZE));
        }

        [SerializeField]
        [HideInInspector]
        List<DisplayObject> m_garbage;

        public void DestroyChild(DisplayObject p_child)
        {
            m_garbage.Add(p_child);
        }

        /// <summary>
        /// Clears all keys and resets the transform, then sizes the stage before the base start
        /// runs.
        /// </summary>
        public override void Start()
        {
            for (int i = 0; i < m_key.Count; ++i)
                m_key[i] = false;

            useGUILayout = false;
            pivot = Vector2.zero;
            position = Vector2.zero;
            scale = Vector2.one;

            OnResize();
            base.Start();
        }

        protected override void OnBuild()
        {
            base.OnBuild();

            m_OnStageGUIBuffer = new List<DisplayObject>();
            m_OnStageGUI = new List<DisplayObject>();
            m_key = new List<bool>();
            inputQueue = new List<InteractiveObject>();

            // 420 slots, addressed by the numeric KeyCode value in GetKey and OnGUI.
            for (int i = 0; i < 420; ++i)
                m_key.Add(false);

            m_garbage = new List<DisplayObject>();

            deltaTime = 0f;

            m_tabDown = false;

            elapsedTime = Time.realtimeSinceStartup;
        }
    }
}
