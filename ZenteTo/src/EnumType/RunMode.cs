namespace ZenteTo.EnumType
{
    /// <summary>
    /// Run mode.
    /// </summary>
    public enum RunMode
    {
        /// <summary>
        /// TestMode is 0, so an uninitialised value means TestMode.
        /// </summary>
        TestMode = 0,
        CustomerMode,
        FactoryMode
    };
}
