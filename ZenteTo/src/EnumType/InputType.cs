namespace ZenteTo.EnumType
{
    /// <summary>
    /// Input type.
    /// </summary>
    public enum InputType
    {
        /// <summary>
        /// Numbering starts at 1, so 0, the default value, is not a named member.
        /// </summary>
        TextBox = 1,
        ComboBox,
        IpBox,
        MacBox
    }
}
