/*
 * Declares nine input states, numbered 0 through 8 in declaration order.
 */
namespace jaldatec.ui
{
    public enum InputState
    {
        NONE,
        OVER,
        DOWN,
        HOLD,
        STAY,
        OUT,
        UP,
        CLICK,
        MULTI_CLICK
    }
}
