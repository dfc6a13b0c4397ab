/*
 * Holds an on/off flag and an integer type code, starting as off and zero.
 */
namespace ZenteTo.ParamConfig
{
    public class CompatConfig
    {
        public bool IsEnable = false;
        public int FunctionType = 0;
    };
};
