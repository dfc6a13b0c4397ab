/*
 * Plain data classes that together describe one printer model's configuration tree, with
 * ModelConfig at the root holding the command, system, interface, parameter, function, file, other
 * and query sections. Most sections carry an IsEnable flag and a FunctionType number, and every
 * reference field in this file starts with a new object, list or empty string, so a fresh instance
 * has no null members. Item classes that carry ShowOrder also have a static GetSortArray that
 * returns a copy ordered by that value.
 */
using System.Collections.Generic;
using System.Linq;


namespace ZenteTo.ParamConfig
{
    /// <summary>
    /// 系统语言
    /// </summary>
    public class LanguageConfig
    {
        
        /// <summary>
        /// One language entry pairs a language number with its text; the LanguageList fields below
        /// hold one of these per language for an item.
        /// </summary>
        public int LanguageType = 0;
        public string LanguageText = "";
    }

    /// <summary>
    /// 指令配置
    /// </summary>
    public class CommandConfig
    {
        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;

    }
    /// <summary>
    /// 系统配置
    /// </summary>
    public class SystemConfig
    {
        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;

        //Logo配置信息
        public LogoConfig LogoParam = new LogoConfig();
        /// <summary>
        /// 企业简介
        /// </summary>
        public string CustomSummary = "企业简介";
        /// <summary>
        /// 系统语言列表
        /// </summary>
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        //关于配置信息
        public AboutConfig AboutParam = new AboutConfig();
    }
    /// <summary>
    /// 打印机接口参数
    /// </summary>
    public class InterfaceConfig
    {
        /// <summary>
        /// The three interface switches are independent, so any combination of USB, network and
        /// serial can be on at once.
        /// </summary>
        public bool UsbEnable = false;
        public bool NetEnable = false;
        public bool ComEnable = false;
    }

    /// <summary>
    /// 参数设置
    /// </summary>
    public class ParamConfig
    {
        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;
        /// <summary>
        /// Groups are held in insertion order; ParamGroupConfig.GetSortArray gives them in
        /// ShowOrder order without changing this list.
        /// </summary>
        public List<ParamGroupConfig> ParamGroupList = new List<ParamGroupConfig>();

        /// <summary>
        /// The three code arrays are static, so one copy is shared by every ParamConfig instance.
        /// Empty strings are real entries and count toward each array's length.
        /// </summary>
        public static string[] ComboBoxType = { "", "", "", "", "", "100", "106", "108", "109", "", "110", "111", "112", "", "114", "115", "117", "118", "", "120", "121", "126", "", "", "130", "131", "132", "", "", "137", "138", "139", "140", "", "", "", "", "", "", "203", "205", "206", "209", "", "213", "214", "215", "217", "218", "219", "", "", "223", "", "", "", "232", "233", "234", "236", "", "241", "242", "", "", "", "", "", "", "", "300", "301", "302", "303", "304", "305", "306", "", "310", "311", "312", "313", "314", "", "", "320", "321", "", "323", "", "", "", "", "", "", "", "", "", "", "", "", "402", "403", "406", "408", "", "410", "", "415", "416", "418", "419", "420", "421", "422", "423", "424", "425", "429", "431", "432", "433", "434", "435", "436", "", "441", "", "444", "", "", "", "", "", "", "", "", "", "", "", "" };
        public static string[] TextBoxType = { "1", "2", "3", "4", "5", "6", "", "101", "102", "103", "104", "105", "107", "", "", "113", "", "116", "119", "122", "123", "124", "125", "", "127", "128", "129", "133", "134", "135", "136", "", "", "", "", "", "", "201", "202", "", "204", "", "207", "208", "210", "211", "212", "216", "", "220", "221", "", "224", "225", "227", "", "", "", "235", "237", "243", "244", "", "", "", "", "", "307", "308", "309", "", "", "", "", "", "230", "231", "", "", "238", "", "", "", "", "", "", "", "", "315", "316", "", "", "", "", "", "", "", "", "", "", "", "400", "401", "", "405", "407", "409", "", "", "", "412", "413", "", "", "", "426", "427", "428", "", "430", "", "437", "438", "439", "", "", "442", "443", "445", "446", "447", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// ReadOnlyType is much shorter than the other two arrays, so the same index is not valid
        /// in all three.
        /// </summary>
        public static string[] ReadOnlyType = { "", "", "", "", "", "", "", "", "", "", "200", "", "", "", "", "222", "", "226", "228", "229", "", "", "", "", "", "", "", "", "411", "", "417", "", "", "", "", "" };
    }
    /// <summary>
    /// 文件类型参数
    /// </summary>
    public class FileConfig
    {
        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;
        /// <summary>
        /// 字符配置
        /// </summary>
        public FontConfig FontParam = new FontConfig();
        /// <summary>
        /// 自定义字符信息
        /// </summary>
        public VectorConfig VectorParam = new VectorConfig();
        /// <summary>
        /// 图片处理工具
        /// </summary>
        public ImageConfig ImageParam = new ImageConfig();
        /// <summary>
        /// 兼容性配置
        /// </summary>
        public CompatConfig CompatParam = new CompatConfig();
        /// <summary>
        /// 图片文件下载
        /// </summary>
        public DownloadConfig ImageDownloadParam = new DownloadConfig();
        /// <summary>
        /// 模板文件
        /// </summary>
        public DownloadConfig TemplateDownloadParam = new DownloadConfig();
        /// <summary>
        /// 自动打印模板下载
        /// </summary>
        public DownloadConfig AutoTemplateDownloadParam = new DownloadConfig();
    }
    /// <summary>
    /// LOGO_配置
    /// </summary>
    public class LogoConfig
    {
        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;
        //Logo指令串
        public string LogoData = "";
    }
    /// <summary>
    /// 其它功能
    /// </summary>
    public class OtherConfig
    {
        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;
        /// <summary>
        /// 打印文本
        /// </summary>
        public PrintTextConfig PrintTextParam = new PrintTextConfig();
        /// <summary>
        /// 自定义查询
        /// </summary>
        public CustomQueryConfig CustomQueryParam = new CustomQueryConfig();
        /// <summary>
        /// 打印条码
        /// </summary>
        public PrintCodeConfig PrintCodeParam = new PrintCodeConfig();
    }
    /// <summary>
    /// 参数提示信息
    /// </summary>
    public class ParamTipConfig
    {
        /// <summary>
        /// The tip's display text per language is kept in LanguageList, next to the TipName field.
        /// </summary>
        public bool IsEnable = false; //是否启用
        public int FunctionType = 0; //功能类型
        public string TipName = ""; //提示名称
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
    }
    /// <summary>
    /// A query entry of QueryGroupConfig.ParamList; entries are shown in ShowOrder order via
    /// GetSortArray.
    /// </summary>
    public class QueryOptionConfig
    {
        public bool IsEnable = false; //是否启用
        public int FunctionType = 0; //功能类型
        public string command = "";//查询指令对应的下拉列表
        /// <summary>
        /// 自定义参数
        /// </summary>
        public string GUID = ""; //全局唯一标识
        public string QueryItemName = ""; //参数组名称
        public int ShowOrder = 0; //显示顺序
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        /// <summary>
        /// 查询配置排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static QueryOptionConfig[] GetSortArray(List<QueryOptionConfig> list)
        {
            // ToArray copies into a new array, so the caller's list keeps its order; the element
            // objects are the same instances, not copies. A null list throws here.
            QueryOptionConfig[] array = list.ToArray();
            // Bubble sort: each pass moves the largest remaining ShowOrder up to index i. For
            // ShowOrder [3,1,2], pass i=2 gives [1,3,2] then [1,2,3]; pass i=1 makes no swap and
            // stops. An empty or one-item list skips the loop.
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    // Strict greater-than leaves items with equal ShowOrder in their original
                    // relative order.
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        QueryOptionConfig temp = array[j];
                        array[j] = array[j + 1];
                        array[j + 1] = temp;
                        bSorted = false;
                    }
                }
                // A pass with no swap means the rest is already ordered, so later passes are
                // skipped.
                if (bSorted)
                {
                    break;
                }
            }

            return array;
        }
    }
    /// <summary>
    /// 参数值选项配置
    /// </summary>
    public class HashConfig
    {

        /// <summary>
        /// 参数值选项排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static HashConfig[] GetSortArray(List<HashConfig> list)
        {
            // Same copy-then-bubble-sort as QueryOptionConfig.GetSortArray, keyed on
            // HashConfig.ShowOrder and keeping ties in list order.
            HashConfig[] array = list.ToArray();
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        HashConfig temp = array[j];
                        array[j] = array[j + 1];
                        array[j + 1] = temp;
                        bSorted = false;
                    }
                }
                if (bSorted)
                {
                    break;
                }
            }

            return array;
        }

        public bool IsEnable = false; //是否启用
        public int FunctionType = 0; //功能类型
        public string GUID = ""; //全局唯一标识


        public string HashName = ""; //参数组名称
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        public int ShowOrder = 0;
        /// <summary>
        /// HashValue is the value this option stands for; HashName and LanguageList give its
        /// displayed label.
        /// </summary>
        public string HashValue = ""; //查询项AA_BB类型指令
        /// <summary>
        /// ItemBindList holds string entries tied to this option and starts empty.
        /// </summary>
        public List<string> ItemBindList = new List<string>();
    }
    public class ModelConfig
    {
        /// <summary>
        /// 依ShowOrder重新排序参数组
        /// </summary>
        /// <returns></returns>
        public static ModelConfig[] GetSortArray(List<ModelConfig> list)
        {
            // Orders models by ShowOrder with the same stable early-exit bubble sort; the input
            // list is left unchanged.
            ModelConfig[] array = list.ToArray();
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        ModelConfig temp = array[j];
                        array[j] = array[j + 1];
                        array[j + 1] = temp;
                        bSorted = false;
                    }
                }
                if (bSorted)
                {
                    break;
                }
            }

            return array;
        }
        /// <summary>
        /// Root object of the tree; each section below is created with its defaults, so callers can
        /// read nested fields without null checks on a new instance.
        /// </summary>
        public string ModelName = "";
        public string UtilityVersion = "";
        public int DefaultLanguage = 0;
        public int RunMode = 0;
        public int ShowOrder = 0;
        public CommandConfig CommandParam = new CommandConfig();
        public SystemConfig SystemParam = new SystemConfig();
        public InterfaceConfig InterfaceParam = new InterfaceConfig();
        public ParamConfig SettingParam = new ParamConfig();
        public FunctionConfig FunctionParam = new FunctionConfig();
        public TFunctionConfig TFunctionParam = new TFunctionConfig();
        /// <summary>
        /// UpdateConfig, FileConfig and OtherConfig start with their nested sub-sections already
        /// created, as their own initializers show.
        /// </summary>
        public UpdateConfig UpdateParam = new UpdateConfig();
        public FileConfig FileParam = new FileConfig();
        public OtherConfig OtherParam = new OtherConfig();
        public QueryGroupConfig QueryGroupParam = new QueryGroupConfig();
    }
    /// <summary>
    /// 自定义查询
    /// </summary>
    public class CustomQueryConfig
    {
        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;
        /// <summary>
        /// 纸卷里程信息
        /// </summary>
        public PrintMileageConfig PrintMileageParam = new PrintMileageConfig();
        /// <summary>
        /// 固件CRC校验码
        /// </summary>
        public FirmwareCrcConfig FirmwareCrcParam = new FirmwareCrcConfig();
        /// <summary>
        /// 打印机状态信息
        /// </summary>
        public PrinterStatusConfig PrinterStatusParam = new PrinterStatusConfig();
        /// <summary>
        /// 打印机状态信息
        /// </summary>
        public PrinterStatusConfig PrinterStatusParam1 = new PrinterStatusConfig();
        /// <summary>
        /// 打印机状态信息
        /// </summary>
        public PrinterStatusConfig PrinterStatusParam2 = new PrinterStatusConfig();
    }
    public class AboutConfig
    {
        public bool IsEnable = false; //是否启用
        public int FunctionType = 0;
        public string AboutWarning = ""; //版权提示字段
        public List<LanguageConfig> WarningLanguage = new List<LanguageConfig>();
        public string AboutHomepage = "";
        public string AboutEmail = "";
        public string AboutPhone = "";
    }
}
