namespace ZenteTo.ParamConfig
{
    /// <summary>
    /// Switch and variant number for the custom (vector) character feature.
    /// </summary>
    public class VectorConfig
    {
        public bool IsEnable = false;
        public int FunctionType = 0;
    };
};
