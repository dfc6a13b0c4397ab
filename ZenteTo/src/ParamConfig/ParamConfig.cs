using System.Collections.Generic;
using System.Linq;


namespace ZenteTo.ParamConfig
{
    /// <summary>
    /// 参数组信息
    /// </summary>
    public class ParamGroupConfig
    {
        /// <summary>
        /// 参数组信息排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static ParamGroupConfig[] GetSortArray(List<ParamGroupConfig> list)
        {
            // Copies the list and bubble-sorts the copy by ShowOrder, ascending, with the same
            // rules as the other GetSortArray methods. The list must not be null or contain null
            // items. An empty list gives an empty array.
            ParamGroupConfig[] array = list.ToArray();
            // After each pass the largest remaining ShowOrder sits at index i, so the inner loop
            // shrinks by one each time.
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    // Only a strictly greater ShowOrder swaps, so groups with equal ShowOrder keep
                    // their list order.
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        ParamGroupConfig temp = array[j];
                        array[j] = array[j + 1];
                        array[j + 1] = temp;
                        bSorted = false;
                    }
                }
                // Stops as soon as a pass makes no swap. A sorted list costs one pass.
                if (bSorted)
                {
                    break;
                }
            }

            return array;
        }

        //是否启用
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 0;
        // 全局唯一标识
        public string GUID = "";
        //参数组名称
        public string GroupName = "";
        //系统语言列表
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        //显示顺序
        public int ShowOrder = 0;
        //参数列表
        public List<ParamOptionConfig> ParamList = new List<ParamOptionConfig>();
    }
    /// <summary>
    /// 参数信息
    /// </summary>
    public class ParamOptionConfig
    {
        /// <summary>
        /// 参数信息排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static ParamOptionConfig[] GetSortArray(List<ParamOptionConfig> list)
        {
            // Same stable ascending ShowOrder sort as ParamGroupConfig.GetSortArray. The result is
            // a new array holding the same parameter objects.
            ParamOptionConfig[] array = list.ToArray();
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    // Equal ShowOrder values are never swapped. Example: ShowOrder 2,0,2 gives
                    // 0,2,2 with the two 2s in their original order.
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        ParamOptionConfig temp = array[j];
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
        /// 是否启用
        /// </summary>
        public bool IsEnable = false;
        //功能类型
        public int FunctionType = 1;
        /// <summary>
        /// 参数项全局唯一标识
        /// </summary>
        public string GUID = "";
        /// <summary>
        /// 参数项名称
        /// </summary>
        public string ParamName = "";
        /// <summary>
        /// 系统语言列表
        /// </summary>
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        /// <summary>
        /// 显示顺序
        /// </summary>
        public int ShowOrder = 0;

        /// <summary>
        /// 指令键码
        /// </summary>
        public ushort KeyID = 0;
        /// <summary>
        /// 指令键码类型
        /// </summary>
        public int KeyType = 0;
        /// <summary>
        /// 指令键码编码方式
        /// </summary>
        public string KeyEncode = "";
        /// <summary>
        /// 指令键码长度 固定长度
        /// </summary>
        public int KeyLength = 0;
        /// <summary>
        /// 指令键码参数转换类型
        /// </summary>
        public int KeyScalerType = 0;
        /// <summary>
        /// 指令键码参数转换参数  为0时， 表示不进行转换
        /// </summary>
        public uint KeyScalerParam = 1;
        /// <summary>
        /// 指令值ID
        /// </summary>
        public string ValID = "";
        /// <summary>
        /// 指令值编码方式
        /// </summary>
        public string ValEncode = "";

        public int InputType = 0;
        /// <summary>
        /// Kept in insertion order. HashConfig.GetSortArray gives a ShowOrder-sorted copy.
        /// </summary>
        public List<HashConfig> HashList = new List<HashConfig>();

        /// <summary>
        /// Created with the parameter, so ParamTip is not null on a new instance.
        /// </summary>
        public ParamTipConfig ParamTip = new ParamTipConfig();
        /// <summary>
        /// 有效最小值
        /// </summary>
        public long MinValue = 0L;
        /// <summary>
        /// 有效最大值
        /// </summary>
        public long MaxValue = 0L;

        /// <summary>
        /// 字符串长度限制
        /// </summary>
        public int MaxLength = 0;

        /// <summary>
        /// 兼容性后续处理
        /// </summary>
        public string FollowUp = "";

        /// <summary>
        /// 是否只读不可修改。适用于显示无法指令读取的各种状态信息。
        /// </summary>
        public bool IsReadOnly = false;
        /// <summary>
        /// 适用于部分参数还不允许读取的情况
        /// </summary>
        public bool IsWriteOnly = false;
        /// <summary>
        /// 参数项值是否允许为空  不适用于选择列表，选择列表请使用空选项
        /// </summary>
        public bool IsAllowNull = false;
        /// <summary>
        /// 是否参数绑定
        /// 设置该参数，需要通过绑定的指令_值 获取参数数据，并点击显示，获取输入参数值
        /// </summary>
        public bool IsBind = false;
        /// <summary>
        /// 绑定的参数组ID
        /// </summary>
        public string BindParamGUID = "";
        /// <summary>
        /// 绑定的参数项ID
        /// </summary>
        public string BindParamItemGUID = "";

        /// <summary>
        /// 允许解除绑定的参数GUID列表
        /// </summary>
        public List<string> ParamBindList = new List<string>();

        /// <summary>
        /// 指令参数获取方式
        ///     IsBind = False && InputType = Fixed  执行指令1B 2A GS(E,写： n 0: 可用于为参数赋值 0号打印头  1: 读取  0号打印头 的参数值
        ///     IsBind = True IsBind = False && InputType = Dynamic 执行指令1B 2A GS(E, 写： n M Value(M 是参数项值) 1状态下读取 0号打印头 封装后、表头信息
        ///     IsBind = True && InputType = Fixed 执行指令1B 2A ，写： 0 {M Value(M 是参数项值)} true 参数值类型24时，需要判断数据长度  MaxLength > 0 时 还要判断最大长度
        ///     IsBind = True && InputType = Dynamic 执行指令 1B 2A GS(E,写： n M Value(M 是参数项值) false 1状态下读取 0号打印头 的参数值
        /// </summary>
        public int GetDPIType = 0;

        /// <summary>
        /// 参数范围类型  0 表示直接取值  1 表示取指令值1 2 3 4 转为 1 8 9 10 固定值  2 表示-1 取绝对值 
        /// </summary>
        public int RangeType = 0;

        /// <summary>
        /// Min and Max are int values that sit beside the long MinValue and MaxValue. This class
        /// does not keep the two pairs in step and does not check that Min is at most Max.
        /// </summary>
        public int Min = 0;//最小值
        public int Max = 0;//最大值
    }
    /// <summary>
    /// 下拉选项
    /// </summary>
    public class ComboBoxItem
    {
        /// <summary>
        /// Value is typed object, so value types are boxed. Two items' Values must be compared with
        /// Equals, since == on object compares references.
        /// </summary>
        public object Value;
        public string Text;
        /// <summary>
        /// Returns Text exactly as stored, including null when Text was never set.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
    /// <summary>
    /// 功能设置
    /// </summary>
    public class FunctionConfig
    {
        public bool IsEnable = false; //是否启用
        public int FunctionType = 0; //功能类型
        /// <summary>
        /// Kept in insertion order. FunctionOptionConfig.GetSortArray gives a ShowOrder-sorted
        /// copy.
        /// </summary>
        public List<FunctionOptionConfig> FunctionList = new List<FunctionOptionConfig>(); //功能列表
    }
    /// <summary>
    /// 主功能设置
    /// </summary>
    public class TFunctionConfig
    {
        public bool IsEnable = false; //是否启用
        public int FunctionType = 0; //功能类型
        /// <summary>
        /// Kept in insertion order. TFunctionGroupConfig.GetSortArray gives a ShowOrder-sorted
        /// copy.
        /// </summary>
        public List<TFunctionGroupConfig> TFunctionGroupList = new List<TFunctionGroupConfig>(); //主功能组列表
    }
    public class QueryGroupConfig
    {
        public bool IsEnable = false; //是否启用
        public int FunctionType = 0; //功能类型
        /// <summary>
        /// Kept in insertion order. QueryOptionConfig.GetSortArray gives a ShowOrder-sorted copy.
        /// </summary>
        public List<QueryOptionConfig> ParamList = new List<QueryOptionConfig>(); //查询项列表
    }
    /// <summary>
    /// 功能配置
    /// </summary>
    public class FunctionOptionConfig
    {
        /// <summary>
        /// 功能配置排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static FunctionOptionConfig[] GetSortArray(List<FunctionOptionConfig> list)
        {
            // Same stable ascending ShowOrder sort as the other GetSortArray methods. It returns a
            // new array, and the list must not be null or contain null items.
            FunctionOptionConfig[] array = list.ToArray();
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        FunctionOptionConfig temp = array[j];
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
        public string FunctionName = ""; //参数组名称
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        public int ShowOrder = 0; //显示顺序
        public string Do_Command = ""; //指令
        public string Custom_Command = ""; //自定义方式发送数据
        public bool isShowReceived = false; //是否显示返回值 如果此项为true 则显示打印机返回值；如果此项为false 则不显示打印机返回值，仅显示：操作完成，操作失败
    }

    /// <summary>
    /// 主功能项配置
    /// </summary>
    public class TFunctionOptionConfig
    {
        /// <summary>
        /// 主功能项配置排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static TFunctionOptionConfig[] GetSortArray(List<TFunctionOptionConfig> list)
        {
            // Same stable ascending ShowOrder sort as the other GetSortArray methods. It returns a
            // new array, and the list must not be null or contain null items.
            TFunctionOptionConfig[] array = list.ToArray();
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        TFunctionOptionConfig temp = array[j];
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
        public string TFunctionName = ""; //参数组名称
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        public int ShowOrder = 0; //显示顺序
        public string FilePath = ""; //文件
        public string Command = "";//指令
    }
    /// <summary>
    /// 主功能项组配置
    /// </summary>
    public class TFunctionGroupConfig
    {
        /// <summary>
        /// 主功能项组配置排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static TFunctionGroupConfig[] GetSortArray(List<TFunctionGroupConfig> list)
        {
            // Same stable ascending ShowOrder sort as the other GetSortArray methods. It returns a
            // new array, and the list must not be null or contain null items.
            TFunctionGroupConfig[] array = list.ToArray();
            for (int i = array.Length - 1; i > 0; i--)
            {
                bool bSorted = true;
                for (int j = 0; j < i; j++)
                {
                    if (array[j].ShowOrder > array[j + 1].ShowOrder)
                    {
                        TFunctionGroupConfig temp = array[j];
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
        /// <summary>
        /// Holds the group's items in insertion order. TFunctionOptionConfig.GetSortArray orders
        /// them by ShowOrder.
        /// </summary>
        public List<TFunctionOptionConfig> FunctionList = new List<TFunctionOptionConfig>();
        public string GUID = ""; //全局唯一标识
        public string GroupName = ""; //参数组名称
        public List<LanguageConfig> LanguageList = new List<LanguageConfig>();
        public int ShowOrder = 0; //显示顺序
    }
}
