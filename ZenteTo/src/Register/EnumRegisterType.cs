namespace ZenteTo.Register
{
    /// <summary>
    /// Register type, the one digit a register code carries.
    /// </summary>
    public enum EnumRegisterType
    {
        /// <summary>
        /// A register code with no end date.
        /// </summary>
        Constant = 0
    }
}
