/*
 * Turns a button into a single-line text input by adding a TextField child named "field" and
 * forwarding focus to it. The caption string acts as a placeholder: it is shown at half opacity
 * while the text is empty and removed when the field gains focus. Tab group and tab index set on
 * the input are copied onto the field. Mouse and focus events from the field and from the button's
 * content all go through the same OnMouseInteraction handler.
 */
using UnityEngine;

namespace jaldatec.ui.component
{
    [System.Serializable]
    public class TextInput : Button
    {
        [HideInInspector]
        TextField m_field;

        [HideInInspector]
        public string caption;

        #region Encapsulation
        public override string tabGroup
        {
            get
            {
                return base.tabGroup;
            }

            set
            {
                // Keeps the inner field in the same tab group, so tabbing reaches the editable
                // child.
                base.tabGroup = field.tabGroup = value;
            }
        }

        public override int tabIndex
        {
            get
            {
                return base.tabIndex;
            }

            set
            {
                base.tabIndex = field.tabIndex = value;
            }
        }

        public TextField field
        {
            get
            {
                // Finds the child named "field" on first use and caches it; the name set in
                // OnBuild is what makes this lookup work.
                return (null == m_field) ? m_field = this["field"] as TextField : m_field;
            }
        }

        public string text
        {
            get
            {
                return (null != field) ? field.text : "";
            }

            set
            {
                if(field != null)
                    field.text = value;
            }
        }

        public bool isEmpty
        {
            get
            {
                // Text that equals the caption counts as empty, because the placeholder itself is
                // stored in the field's text.
                return string.IsNullOrEmpty(text) || text == caption;
            }
        }
        #endregion

        protected override void OnMouseInteraction(UIEvent p_event)
        {
            base.OnMouseInteraction(p_event);

            switch (p_event.type)
            {
                case UIEvent.Type.MOUSE_DOWN:
                    {
                        if (stage.focus != field)
                        {
                            stage.focus = field;
                        }
                    }
                    break;

                case UIEvent.Type.FOCUS_IN:
                    {
                        if (stage.focus != field)
                        {
                            stage.focus = field;
                        }

                        // Clears the placeholder on focus so the user starts from an empty field
                        // at full opacity.
                        if (text == caption)
                        {
                            text = "";
                            field.alpha = 1;
                        }
                    }
                    break;

                case UIEvent.Type.FOCUS_OUT:
                    {
                        // Restores the faded placeholder when focus leaves an empty field.
                        if (string.IsNullOrEmpty(text))
                        {
                            text = caption;
                            field.alpha = 0.5f;
                        }
                    }
                    break;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Placeholder text and listeners are runtime-only, so editor mode never shows the
            // caption in the field.
            if (stage.mode == StageMode.Editor) return;

            // DEFAULT TEXT
            if (string.IsNullOrEmpty(text))
            {
                text = caption;
                field.alpha = 0.5f;
            }

            field.AddListener(UIEvent.Type.MOUSE_OVER, OnMouseInteraction);
            field.AddListener(UIEvent.Type.MOUSE_OUT, OnMouseInteraction);
            field.AddListener(UIEvent.Type.MOUSE_DOWN, OnMouseInteraction);
            field.AddListener(UIEvent.Type.MOUSE_UP, OnMouseInteraction);
            field.AddListener(UIEvent.Type.FOCUS_OUT, OnMouseInteraction);
            field.AddListener(UIEvent.Type.FOCUS_IN, OnMouseInteraction);
            _content.AddListener(UIEvent.Type.FOCUS_OUT, OnMouseInteraction);
            _content.AddListener(UIEvent.Type.FOCUS_IN, OnMouseInteraction);

            // Moves the field to the last index so it sits in front of the other children.
            ToFront(field);
        }

        protected override void OnBuild()
        {
            base.OnBuild();
            _content.mouseChildren = false;
            mouseChildren = true;

            caption = "";

            m_field = UI.Instantiate<TextField>();

            m_field.type = TextField.Type.INPUT;
            m_field.aligment = TextField.Align.MID_LEFT;
            m_field.autoSize = TextField.AutoSize.NONE;
            m_field.reference = ReferenceFlag.SIZE_XY;

            // Add interpolation
            var margin = m_field.margin;
            margin.xMin = margin.xMax = margin.yMin = margin.yMax = 2;
            m_field.margin = margin;

            m_field.size = Vector2.one;

            m_field.text = "";

            // The field's name is assigned only after it is added; the field getter relies on this
            // name to find it again.
            AddChildAt(numChildren - 1, m_field);
            m_field.name = "field";
        }
    }
}
