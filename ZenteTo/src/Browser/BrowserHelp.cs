using System.Diagnostics;

namespace ZenteTo.Browser
{
    /// <summary>
    /// Browser help.
    /// </summary>
    public class BrowserHelp
    {
        /// <summary>
        /// Opens the default browser for url.
        /// </summary>
        /// <param name="strUrl">URL.</param>
        public static void DefaultBrowser(string strUrl)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            // Shell execute hands the string to the registered handler, so a URL opens in the
            // default browser instead of being run as a program.
            psi.UseShellExecute = true;
            psi.FileName = strUrl;
            Process.Start(psi);
        }
    }
}
