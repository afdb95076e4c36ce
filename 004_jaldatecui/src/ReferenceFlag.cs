namespace jaldatec.ui {
	/// <summary>
	/// Each member is one bit, so flags combine with bitwise OR; the enum has no [Flags] attribute,
	/// so ToString prints combined values as plain numbers, e.g. PIVOT_XY shows as 3.
	/// </summary>
	public enum ReferenceFlag {
		NONE = 0,
		PIVOT_X 	                        = 1 << 0,
		PIVOT_Y                             = 1 << 1,
        /// <summary>
        /// PIVOT_XY is 1 | 2 = 3, covering both pivot axes.
        /// </summary>
        PIVOT_XY                            = ReferenceFlag.PIVOT_X | ReferenceFlag.PIVOT_Y,

        POSITION_X                          = 1 << 2,
		POSITION_Y                          = 1 << 3,
		POSITION_XY                         = ReferenceFlag.POSITION_X | ReferenceFlag.POSITION_Y,

        SIZE_X                              = 1 << 4,
        SIZE_Y                              = 1 << 5,
        SIZE_XY                             = ReferenceFlag.SIZE_X | ReferenceFlag.SIZE_Y,
        // A slider's slide stretches across the other axis: its width (left to right) or height (top to bottom) is a fraction.
        PIVOT_LEFT                          = ReferenceFlag.SIZE_X,
        PIVOT_TOP                           = ReferenceFlag.SIZE_Y,

        MARGIN_LEFT                         = 1 << 6,
        MARGIN_RIGHT                        = 1 << 7,
        MARGIN_TOP                          = 1 << 8,
        MARGIN_BOTTOM                       = 1 << 9,
	};
}
