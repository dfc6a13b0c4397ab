/*
 * 升级参数配置类
 * */
namespace ZenteTo.ParamConfig
{
    /// <summary>
    /// Both module objects are created up front, so they start non-null.
    /// </summary>
    public class UpdateConfig
    {
        public bool IsEnable = false;
        public int FunctionType = 0;  // 功能类型  0:固件; 1:WiFi Stick

        // 打印机固件升级 module
        public PrinterUpdateConfig PrinterUpdateParam = new PrinterUpdateConfig();

        // WIFI设备的固件、设置设备、文件类型升级操作 module
        public WiFiUpdateConfig WiFiUpdateParam = new WiFiUpdateConfig();




    }
}
