/*
 * Typed UI event on top of BaseEvent, exposing the type and target as UI types.
 */
using System;
using jaldatec.events;

namespace jaldatec.ui {

    public class UIEvent : BaseEvent
    {
        /// <summary>
        /// Values start at 100 and count up by one: MOUSE_DOWN is 101 and RESIZE is 128.
        /// </summary>
        public enum Type
        {
            MOUSE_OVER = 100,
            MOUSE_DOWN,
            MOUSE_OUT,
            MOUSE_CLICK,
            MOUSE_MULTI_CLICK,
            MOUSE_UP,
            MOUSE_WHEEL,

            RIGHT_CLICK,
            RIGHT_DOWN,
            RIGHT_UP,

            MIDDLE_CLICK,
            MIDDLE_DOWN,
            MIDDLE_UP,

            KEY_CLICK,
            KEY_DOWN,
            KEY_UP,

            FOCUS_IN,
            FOCUS_OUT,

            SELECT,

            CHANGE,
            APPLY,

            SHOW,
            HIDE,

            OPEN,
            CLOSE,

            ADDED,
            REMOVED,

            DESTROYED,

            RESIZE
        }

        /// <summary>
        /// Extra arguments are passed through unchanged; e.g. TextField sends CHANGE with the old
        /// and new text.
        /// </summary>
        public UIEvent(Type p_type, params object[] p_args) : 
            base( (System.Enum)p_type, p_args ) 
        {

            stopPropagation = false;
        }

        public bool stopPropagation;
        public DisplayObject currentTarget;

        /// <summary>
        /// Unboxes the stored enum back to Type, so it assumes this event was built with a
        /// UIEvent.Type.
        /// </summary>
        public new Type type {
            get {
                return (Type)(object)base.type;
            }
        }

        /// <summary>
        /// Returns null when the base target is not a DisplayObject.
        /// </summary>
        public new DisplayObject target {
            get {
                return base.target as DisplayObject;
            }

            set {
                base.target = value;
            }
        }
    }
}
