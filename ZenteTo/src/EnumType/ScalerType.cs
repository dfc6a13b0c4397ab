/*
 * Arithmetic operations plus Hex, numbered from None at 0 to Hex at 5.
 */
namespace ZenteTo.EnumType
{
    /// <summary>
    /// Scaler type.
    /// </summary>
    public enum ScalerType
    {
        None = 0,
        Add,
        Subtract,
        Multiply,
        Divide,
        Hex
    }
}
