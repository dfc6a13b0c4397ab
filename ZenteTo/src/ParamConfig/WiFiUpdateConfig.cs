namespace ZenteTo.ParamConfig
{
    /// <summary>
    /// Switch and variant number for the WiFi device update feature.
    /// </summary>
    public class WiFiUpdateConfig
    {
        public bool IsEnable = false;
        public int FunctionType = 0;
    };
};
