/*
 * Each property fetches its PNG by name from the assembly's embedded resources through Load. Every
 * call hands the caller an independent Bitmap, which the caller owns and should dispose.
 */
using System.Drawing;
using System.IO;

namespace Automation.Properties
{
    /// <summary>
    /// 按钮和开关的背景图。原图缺失，Images 下的 PNG 是单色的空白占位图
    /// （嵌入资源名 Automation.Properties.Images.&lt;名称&gt;.png），换上原图时只需替换文件。
    /// 和设计器生成的资源类一样，每次取用得到一个新的 Bitmap。
    /// </summary>
    internal class Resources
    {
        internal static Bitmap SlideSwitch_S { get { return Load("SlideSwitch_S"); } }
        internal static Bitmap SlideSwitch_n { get { return Load("SlideSwitch_n"); } }
        internal static Bitmap ButtonBackground { get { return Load("ButtonBackground"); } }
        internal static Bitmap ButtonBackground2 { get { return Load("ButtonBackground2"); } }
        internal static Bitmap ButtonBackground3 { get { return Load("ButtonBackground3"); } }
        internal static Bitmap ButtonBackground5 { get { return Load("ButtonBackground5"); } }
        internal static Bitmap Button_Green { get { return Load("Button_Green"); } }
        internal static Bitmap Button_Yellow { get { return Load("Button_Yellow"); } }
        internal static Bitmap Button_Yellows { get { return Load("Button_Yellows"); } }
        internal static Bitmap Btn_n { get { return Load("Btn_n"); } }

        /// <summary>
        /// The short name becomes the resource name, so "Btn_n" becomes
        /// "Automation.Properties.Images.Btn_n.png". The lookup is case-sensitive. A name that is
        /// not embedded gives a null stream, and the Bitmap constructor rejects that with an
        /// exception.
        /// </summary>
        private static Bitmap Load(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("Automation.Properties.Images." + name + ".png"))
            {
                // Bitmap 要求流在图的生命周期内一直打开，这里复制一份后关闭流
                using (Bitmap bitmap = new Bitmap(stream))
                    return new Bitmap(bitmap);
            }
        }
    }
}
