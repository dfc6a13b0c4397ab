/*
 * Kinds of printer query, numbered from 1, so 0 matches no member.
 */
namespace ZenteTo.EnumType
{
    /// <summary>
    /// Query type.
    /// </summary>
    public enum QueryType
    {
        PrintMileage = 1,
        FirmwareCrc,        
        PrinterStatus,
        PrinterStatus1,
        PrinterStatus2,
    }
}
