namespace ZenteTo.EnumType
{
    /// <summary>
    /// Command set.
    /// </summary>
    public enum CommandSet
    {
        /// <summary>
        /// Numbering starts at 1, so 0, the default value, is not a named member.
        /// </summary>
        ESC = 1,
        CPCL,
        TSPL,
        ZPL,
        EPL,
    }
}
