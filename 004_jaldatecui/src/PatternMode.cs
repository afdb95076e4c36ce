/*
 * Bit-flag values: UV is U|V (3), and XY is X|Y (4 + 8 = 12).
 */
namespace jaldatec.ui
{
    public enum PatternMode
    {
        NONE,
        U,
        V,
        UV,
        X = 4,
        Y = 8,
        XY = 12
    }
}
