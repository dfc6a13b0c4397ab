/*
 * Pairs an enable flag with an integer type code; any int value is accepted.
 */
namespace ZenteTo.ParamConfig
{
    public class PrinterStatusConfig
    {
        public bool IsEnable = false;
        public int FunctionType = 0;
    };
};
