/*
 * Holds an enable flag and integer type code; no range check applies.
 */
namespace ZenteTo.ParamConfig
{
    public class PrintMileageConfig
    {
        public bool IsEnable = false;
        public int FunctionType = 0;
    };
};
