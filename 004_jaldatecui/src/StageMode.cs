namespace jaldatec.ui
{
    /// <summary>
    /// Names the stage modes that callers compare Stage.mode with.
    /// </summary>
    public static class StageMode
    {
        public const Stage.Mode Editor = Stage.Mode.EDITOR;
    }
}
