/*
 * Supplies combo-box choices from a fixed table whose rows are grouped by a category key.
 * GetConfigType scans every row of ConfigType. For each row whose first column equals strKey, it
 * adds an item with the second column as Value and the third as Text, keeping table order.
 */
using System.Collections.Generic;

namespace ZenteTo.ParamConfig
{
    public class TypeConfig
    {
        public static List<ComboBoxItem> GetConfigType(string strKey)
        {
            List<ComboBoxItem> types = new List<ComboBoxItem>();
            for (int i = 0; i < ConfigType.GetLength(0); i++)
            {
                // An ordinal string match. An unknown key returns an empty list, never null. For
                // example, "9" yields Value "0" with Text "带头", then Value "1" with Text "不带头".
                if (ConfigType[i, 0] == strKey)
                {
                    types.Add(new ComboBoxItem()
                    {
                        Value = ConfigType[i, 1],
                        Text = ConfigType[i, 2],
                    });
                }
            }

            return types;
        }


        /// <summary>
        /// Columns are category key, item value and display text. Values repeat across categories,
        /// and row order sets list order, so category 4 lists value "4" before "3".
        /// </summary>
        public static string[,] ConfigType = new string[,] {   
           {"1","1","bin升级"},
            {"1","2","dfu升级"},
            {"1","3","ymodem升级"},
            {"1","4", "img升级"},
            {"1","5","ext4升级"},
            {"2","1","do格式指令"},
            {"2","2","自定义指令"},
            {"3","1","getkey/setkey格式指令"},
            {"3","2","getval/setval格式指令"},
            {"4","1","字库下载方式1（1K）"},
            {"4","2","字库下载方式1（2K）"},
            {"4","4","字库下载方式1（4K）"},
            {"4","3", "字库下载方式2"},
            {"5","1","临时打印里程方式1待修改（N31）"},
            //打印指令类型
            {"6","1","ESC"},
            {"6","2","CPCL"},
            {"6","3","TSPL"},
            {"6","4", "ZPL"},
            {"6","5", "EPL"},
            //查询客户是否已经购买条形码/二维码业务
            {"7","1", "5字节格式"},
            {"7","2", "20字节格式"},
            {"7","3","1b 68"},
            {"7","4", "1b 21 3f"},
            //自定义指令类型
            {"8","1", "配置文件"},
            {"8","2", "16进制指令"},
            {"9","0","带头"},
            {"9","1","不带头"},
            {"10","0" ,"不读取"},
            {"10","1","指令1"}

        };
    }
}
