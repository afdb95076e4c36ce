/*
 * IMGUI-drawn text display object whose content lives in a lazily created GUIContent and whose
 * look lives in the inherited GUI style. Assigning text dispatches CHANGE first, and a listener
 * can cancel the assignment with Discard. The font comes either from the style's own font or from
 * the stage's embedded-font registry by alias, style and size, and UpdateState can resize the
 * field to fit its text. OnRender sets up the render or mask matrix, then draws a label or an
 * editable control by type, writes edits back through the text setter and dispatches APPLY on
 * Enter.
 */
using System;
using UnityEngine;
using jaldatec.events;

namespace jaldatec.ui {

    [Serializable]
    public class TextField : ContainerObject
    {
        public enum Type
        {
            DYNAMIC,
            INPUT,
            PASSWORD,
            STRING
        }

        public enum Style
        {
            REGULAR,
            BOLD,
            BOLD_ITALIC,
            THIN,
            THIN_ITALIC,
            MEDIUM,
            MEDIUM_ITALIC,
            ITALIC,
        }

        public enum Align
        {
            LEFT,
            CENTER,
            RIGHT,

            MID_LEFT,
            MID_CENTER,
            MID_RIGHT,

            BOTTOM_LEFT,
            BOTTOM_CENTER,
            BOTTOM_RIGHT
        }

        public enum AutoSize
        {
            NONE,
            WIDTH,
            HEIGHT,
            ALL
        }

        /// <summary>
        /// Hover for text is the plain render rectangle test, replacing whatever the base check
        /// set.
        /// </summary>
        protected override void ValidateMouseOver()
        {
            base.ValidateMouseOver();
            mouseOver = _mouseOverRect;
        }

        [HideInInspector]
        [SerializeField]
        GUIContent m_guiContent;

        /// <summary>
        /// Creates the content on first access, so text can be read before OnBuild runs.
        /// </summary>
        protected GUIContent _guiContent {
            get {
                if (m_guiContent != null)
                    return m_guiContent;

                return m_guiContent = new GUIContent();
            }
        }

        /// <summary>
        /// CHANGE carries the old and new text. If a listener calls Discard during that dispatch,
        /// the value is not stored and the flag is reset, so only that one assignment is cancelled.
        /// </summary>
        public string text {
            get {
                return _guiContent.text;
            }

            set {
                if ( _guiContent.text == value )
                    return;

                if (_guiContent.text != value)
                    Dispatch(new UIEvent(UIEvent.Type.CHANGE, _guiContent.text, value));

                if (m_discardChange)
                {
                    m_discardChange = false;
                    return;
                }

                _guiContent.text = value;
                SetDirtyFlag(DirtyFlag.STATE | DirtyFlag.RENDER);
            }
        }

        [HideInInspector]
        bool m_discardChange;

        /// <summary>
        /// Cancels the next text assignment that reaches the check in the setter, even when it is
        /// called outside a CHANGE handler.
        /// </summary>
        public void Discard()
        {
            m_discardChange = true;
        }

        [HideInInspector]
        public string passwordChar;

        [HideInInspector]
        public int maxLength;

        /// <summary>
        /// Unwrapped single-line width plus 5 pixels; e.g. text measuring 40 pixels reports 45.
        /// </summary>
        public float textWidth {
            get {
                return _gui.CalcSize(_guiContent).x + 5f;
            }
        }

        /// <summary>
        /// Wrapped height at the current render width, so it depends on the width being set first.
        /// </summary>
        public float textHeight {
            get {
                return _gui.CalcHeight(_guiContent, _renderRect.width);
            }
        }

        public Vector2 textSize {
            get {
                return new Vector2(textWidth, textHeight);
            }
        }

        public float lineHeight {
            get {
                return _gui.lineHeight;
            }
        }

        [SerializeField]
        [HideInInspector]
        AutoSize m_autoSize = AutoSize.ALL;

        public AutoSize autoSize {
            get {
                return m_autoSize;
            }

            set {
                m_autoSize = value;
                SetDirtyFlag(DirtyFlag.STATE | DirtyFlag.RENDER);
            }
        }

        [SerializeField]
        [HideInInspector]
        bool m_selectable = false;

        /// <summary>
        /// useGUIEvents turns on when the field is selectable or of INPUT or PASSWORD type; both
        /// this setter and the type setter recompute it, so their order does not matter.
        /// </summary>
        public bool selectable {
            get {
                return m_selectable;
            }

            set {
                m_selectable = value;
                useGUIEvents = (type == Type.INPUT || type == Type.PASSWORD || m_selectable) ? true : false;
            }
        }

        [HideInInspector]
        public Color selectionColor;

        [HideInInspector]
        public bool singleLine;

        [HideInInspector]
        public float cursorSpeed;

        [HideInInspector]
        public Color cursorColor;

        [HideInInspector]
        [SerializeField]
        Type m_type = Type.DYNAMIC;

        /// <summary>
        /// Falls back to black and ignores assignments while no style exists.
        /// </summary>
        public Color textColor {
            get {
                if (_gui != null)
                    return _gui.normal.textColor;

                return Color.black;
            }

            set {
                if (_gui == null)
                    return;

                _gui.normal.textColor = value;
            }
        }

        public Type type {
            get {
                return m_type;
            }

            set {
                m_type = value;
                useGUIEvents = (value == Type.INPUT || value == Type.PASSWORD || selectable) ? true : false;
            }
        }

        [SerializeField]
        [HideInInspector]
        Style m_fontStyle;

        [HideInInspector]
        [SerializeField]
        Align m_aligment = Align.LEFT;

        [SerializeField]
        [HideInInspector]
        bool m_isDynamic = false;

        [HideInInspector]
        [SerializeField]
        string m_fontAlias;

        [HideInInspector]
        [SerializeField]
        int m_fontSize;

        public Style fontStyle {
            get {
                return m_fontStyle;
            }

            set {
                m_fontStyle = value;
                UpdateFont();
            }
        }

        public Align aligment {
            get {
                return m_aligment;
            }

            // Relies on matching value order with TextAnchor: LEFT 0 is UpperLeft, MID_LEFT 3 is
            // MiddleLeft, BOTTOM_RIGHT 8 is LowerRight.
            set {
                m_aligment = value;
                _gui.alignment = (TextAnchor)value;
            }
        }

        public Font asset {
            get {
                return _gui.font;
            }

            set {
                _gui.font = value;
            }
        }

        public string font {
            get {
                return m_fontAlias;
            }

            set {
                m_fontAlias = value;
                UpdateFont();
            }
        }

        public int fontSize {
            get {
                return m_fontSize;
            }

            set {
                m_fontSize = value;
                UpdateFont();
            }
        }

        /// <summary>
        /// Both branches mark state and render dirty. The style-font branch maps Style to
        /// FontStyle, and the THIN and MEDIUM variants fall back to Normal. The embedded branch
        /// asks the stage for the alias/style/size variant; when none exists it clears the font and
        /// resets the size to 0 and the style to Normal, and when one is found the style size and
        /// style are left as they were.
        /// </summary>
        void UpdateFont()
        {
            if (m_isDynamic)
            {
                _gui.font = asset;
                _gui.fontSize = fontSize;

                switch (fontStyle)
                {
                    case Style.BOLD:
                        _gui.fontStyle = FontStyle.Bold;
                        break;

                    case Style.BOLD_ITALIC:
                        _gui.fontStyle = FontStyle.BoldAndItalic;
                        break;

                    case Style.REGULAR:
                        _gui.fontStyle = FontStyle.Normal;
                        break;

                    case Style.ITALIC:
                        _gui.fontStyle = FontStyle.Italic;
                        break;

                    default:
                        _gui.fontStyle = FontStyle.Normal;
                        break;
                }
            }
            else
            {
                var font = stage.GetEmbededFont(this.font, fontStyle, fontSize);
                _gui.font = font;
                if (font == null)
                {
                    _gui.fontSize = 0;
                    _gui.fontStyle = FontStyle.Normal;
                }
            }

            SetDirtyFlag(DirtyFlag.STATE | DirtyFlag.RENDER);
        }

        protected override void PushState()
        {
            base.PushState();
        }

        /// <summary>
        /// Wraps words unless singleLine is set. Before writing an auto-sized axis it clears that
        /// axis's SIZE bit from reference (the XOR runs only when the bit is set), then assigns the
        /// measured size.
        /// </summary>
        protected override void UpdateState()
        {
            _gui.wordWrap = !singleLine;

            switch (m_autoSize)
            {
                case AutoSize.WIDTH:
                    if ((reference & ReferenceFlag.SIZE_X) != 0)
                        reference ^= ReferenceFlag.SIZE_X;
                    width = textWidth;
                    break;

                case AutoSize.HEIGHT:
                    if ((reference & ReferenceFlag.SIZE_Y) != 0)
                        reference ^= ReferenceFlag.SIZE_Y;
                    height = textHeight;
                    break;

                case AutoSize.ALL:
                    if ((reference & ReferenceFlag.SIZE_XY) != 0)
                        reference &= ~ReferenceFlag.SIZE_XY;
                    width = textWidth;
                    height = textHeight;
                    break;
            }

            base.UpdateState();
        }

        protected override void OnRender()
        {
            var repaint = (Event.current.type == EventType.Repaint);

            // These skin settings are global, so each field applies its own values right before
            // drawing.
            GUI.skin.settings.cursorFlashSpeed = cursorSpeed;
            GUI.skin.settings.cursorColor = cursorColor;
            GUI.skin.settings.selectionColor = selectionColor;

            GL.PushMatrix();
            GL.LoadIdentity();

            // Under a mask, the render matrix's scale and translation are rescaled from screen to
            // mask size, and y is flipped to a bottom-up origin before a pixel matrix is loaded.
            // Without a mask the render matrix becomes GUI.matrix, which OnGUI resets on the next
            // event.
            if (_stack.isMasked)
            {
                var mask = _stack.mask;
                var render = _stack.render;

                float mw = (float)mask.width / (float)Screen.width;
                float mh = (float)mask.height / (float)Screen.height;

                float scX = render.m00 * mw;
                float scY = render.m11 * mh;
                float x = render.m03 * mw;
                float y = render.m13 * mh;

                y = mask.height - y;

                GL.LoadPixelMatrix(-x / scX, (-x + mask.width) / scX, y / scY, (y - mask.height) / scY);
            }
            else
            {
                var matrix = _stack.render;
                GUI.matrix = matrix;
            }

            var inst = text;

            // In edit mode every field draws as a non-selectable DYNAMIC field, so its text cannot
            // be edited in the editor view.
            var type = (stage.mode != Stage.Mode.EDITOR) ? m_type : Type.DYNAMIC;
            var selectable = (stage.mode != Stage.Mode.EDITOR) ? this.selectable : false;

            switch (type)
            {
                case Type.DYNAMIC:
                    // A selectable field uses a TextField on every event so selection input works,
                    // and its result is discarded; otherwise a label is drawn, on Repaint only.
                    if (selectable)
                    {
                        GUI.TextField(_renderRect, inst, _gui);
                    }
                    else if (repaint)
                    {
                        GUI.Label(_renderRect, inst, _gui);
                    }
                    break;

                case Type.INPUT:
                    string s;

                    if (singleLine)
                        s = GUI.TextField(_renderRect, inst, maxLength, _gui);
                    else
                        s = GUI.TextArea(_renderRect, inst, maxLength, _gui);

                    // Edits go through the text setter, so they dispatch CHANGE and can be
                    // cancelled with Discard.
                    if (GUI.changed)
                        text = s;
                    break;

                case Type.PASSWORD:
                    // Only the first character of passwordChar is used; an empty string falls back
                    // to '*'.
                    var c = (passwordChar.Length > 0) ? passwordChar[0] : '*';
                    s = GUI.PasswordField(_renderRect, inst, c, _gui);

                    if (GUI.changed)
                        text = s;
                    break;

                case Type.STRING:
                    if (selectable)
                    {
                        GUI.TextField(_renderRect, inst, _gui);
                    }
                    else if (repaint)
                    {
                        GUI.Label(_renderRect, inst, _gui);
                    }
                    break;
            }

            // Enter in a focused single-line INPUT or PASSWORD field dispatches APPLY.
            if (stage.focus == this)
            {
                if (type == Type.INPUT || type == Type.PASSWORD)
                {
                    if (singleLine)
                    {
                        if (Event.current.type == EventType.KeyDown && Event.current.character == '\n')
                        {
                            Dispatch(new UIEvent(UIEvent.Type.APPLY));
                        }
                    }
                }
            }

            GL.PopMatrix();
        }

        /// <summary>
        /// Resets the defaults; the textColor assignment has an effect only because the base build
        /// has already created the style.
        /// </summary>
        protected override void OnBuild()
        {
            base.OnBuild();

            m_fontAlias = "";
            m_fontSize = 10;
            singleLine = true;
            m_selectable = false;
            m_isDynamic = false;
            m_aligment = Align.LEFT;
            m_autoSize = AutoSize.ALL;
            m_type = Type.DYNAMIC;
            m_discardChange = false;

            passwordChar = "*";
            maxLength = 128;

            _gui.clipping = TextClipping.Clip;

            cursorSpeed = 1f;
            cursorColor = Color.black;
            selectionColor = Color.black;

            textColor = Color.black;

            m_guiContent = new GUIContent();
        }
    }
}
