namespace ZenteTo.EnumType
{
    /// <summary>
    /// Printer port.
    /// </summary>
    public enum PrinterPort
    {
        /// <summary>
        /// USB is 0, so an uninitialised value means USB.
        /// </summary>
        USB = 0,
        COM,
        NET,
        Serial = COM,
        Ethernet = NET
    }
}
