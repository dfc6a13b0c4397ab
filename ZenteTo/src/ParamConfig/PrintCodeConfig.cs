/*
 * Pairs an on/off flag with an integer type code, defaulting to off and zero.
 */
namespace ZenteTo.ParamConfig
{
    public class PrintCodeConfig
    {
        public bool IsEnable = false;
        public int FunctionType = 0;
    }
}
