/*
 * Runs an automatic baler from its main form. It opens the controller port named by BalerPort and
 * reads bytes on a background thread, cutting them into frames and handing each report frame to
 * the UI or state handlers. Commands go out through paramSetting. A result report stores its byte
 * in Results and signals AutoResetEvent. Startup happens in MainForm_Load, which fetches
 * consumable data, connects MQTT on a pool thread and starts a one-shot heartbeat timer that
 * re-arms itself. The two log panes follow today's log files by saved byte offsets, and updates
 * from other threads reach controls through BeginInvoke.
 */
using Atlas;
using Automation.Helper;
using Automation.Properties;
using Automation.SplashScreen;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriVio;
using ZenteTo.FileHelp;

namespace Automation
{
    public partial class MainForm : Form
    {
        #region 字段
        /// <summary>
        /// 打包机（控制器）端口设置，PrinterObject.CreatePrinterObject 的格式（COM/TCP/USB）；
        /// 取自 App.config 的 BalerPort，测试可在建窗体前改它
        /// </summary>
        public static string BalerPort = AppConfigHelp.GetConfigValue("BalerPort") ?? "COM,COM1,115200,None,8,One";
        /// <summary>
        /// 心跳定时器间隔（毫秒），测试可在建窗体前改它
        /// </summary>
        public static double HeartInterval = 60000;

        //标签打印机
        private PrinterHandle printerHandle = new PrinterHandle();
        //打印机固件升级（USB）
        private PrinterHandle firmwarePrinterHandle = new PrinterHandle();
        //打包机（控制器）
        private PrinterHandle balerHandle = new PrinterHandle();
        //打包机异常、警告
        private bool boolException = false;
        private bool boolError = false;
        //复位、运行、停止已发送；启停键已启动
        private bool isReset = false;
        private bool isStart = false;
        private bool isStop = false;
        private bool isButtonStart = false;
        //打包机空闲或准备运行时才查询（打印机速度、传感器）
        private bool isAllowQuery = false;
        //打印机相关的提示框是否弹出
        private bool isPrinterPage = false;
        //打印机已连接
        private bool printerStatus = false;
        //需要上传参数到平台：启动后先上传一次
        private bool isAllowMQTT = true;
        //启动完成
        private bool isInit = false;
        //接收线程是否读取打包机数据；打印机升级时关闭
        private bool isBalerReceived = false;
        //打印机速度，同步给打包机
        private int speed = 12;
        //耗材计数：本次计数、当前产量、基准产量
        private int BagPackingCount = 0;
        private int currentPackingCount = 0;
        private int lastPackingCount = 0;
        //耗材限制状态：0 不限制，其它限制；服务回复前按限制处理
        private int BalerBagStatus = 1;
        private string totalProduceCount = "";
        private string modelName = "";
        private string BalerVersion = "";
        private string strPrinterSetting = "";
        private string CurrentLanguage = "";
        private Thread statusThread = null;
        //打包机回复结果，1 为成功
        private int Results = -1;
        /// <summary>
        /// Set by the receive thread right after Results is written, so anything woken by it
        /// already sees the new result byte.
        /// </summary>
        private AutoResetEvent AutoResetEvent = new AutoResetEvent(false);
        //上一个高亮的按钮（底部的网络日志按钮）
        private Button PreviousButton;
        private MQTTHelper mqttHelper;
        /// <summary>
        /// Runs with AutoReset off and is restarted at the end of each Elapsed, so two heartbeats
        /// never run at once even when the HTTP call outlasts HeartInterval.
        /// </summary>
        private System.Timers.Timer heartTimer;
        //运行日志、通讯日志显示到的文件和位置
        private string runLogPath, netLogPath;
        /// <summary>
        /// -1 means "show only the tail of the file next time"; otherwise it is the byte offset
        /// just past the last whole line shown.
        /// </summary>
        private long runLogPosition, netLogPosition;
        #endregion

        public MainForm()
        {
            InitializeComponent();
            PreviousButton = btnNetStatus;
            // Only a configured DeviceId replaces PostHelper.deviceId; if it is empty,
            // HeartTimer_Elapsed skips the heartbeat post.
            string deviceId = AppConfigHelp.GetConfigValue("DeviceId");
            if (deviceId != null)
                PostHelper.deviceId = deviceId;

            //语言
            CurrentLanguage = Default.ReadDefaultLanguage();
            language.GetXMLValue(CurrentLanguage);
            LoadLanguage();
            ChangeLang();
            //参数配置列表
            InitParamList();
            // The designer sets btnExpoMode.Tag to "false", so the sample-scan box starts
            // disabled; bool.Parse throws on any Tag other than "true" or "false".
            tbxExpo.Enabled = bool.Parse(btnExpoMode.Tag.ToString());

            this.Load += MainForm_Load;
            // Stops the heartbeat and detaches the MQTT handler before the port handle is
            // disposed; the receive loop ends on its own once IsDisposed turns true.
            this.Disposed += (s, e) =>
            {
                if (heartTimer != null)
                    heartTimer.Stop();
                if (mqttHelper != null)
                    mqttHelper.MessageReceivedEvent -= OnMessageReceived;
                balerHandle.Dispose();
            };
        }

        /// <summary>
        /// 窗口句柄建好后连接打包机（它连上时报告的状态要显示在窗口上），再做联网部分：耗材状态、软件更新、MQTT，
        /// 然后关闭启动画面、开启心跳。启动期间取数据失败时 getBalerConsumeStatus 直接关窗，不再问是否退出，
        /// 所以退出确认到启动完成后才接上。
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // InitializeComponent already subscribed MainForm_FormClosing, so it has to be
            // detached here for startup closes to skip the confirmation.
            this.FormClosing -= MainForm_FormClosing;
            try
            {
                OpenBaler();
                getBalerConsumeStatus();
                // getBalerConsumeStatus may have closed the form; the finally block still runs but
                // does not reattach the closing handler.
                if (IsDisposed)
                    return;
                getBalerConsume(0);
                InitAbout();
                AutomaticDetection();
                // The MQTT lookup is a blocking HTTP call, so it runs off the UI thread; its
                // failures are only logged.
                Task.Run(() => ConnectMqtt());

                SimpleLog_sdk.RunTimeLog("程序", language.ProgramInitializationOver);
                RefreshLog();
                Splasher.Close();
                isInit = true;

                heartTimer = new System.Timers.Timer(HeartInterval);
                heartTimer.AutoReset = false;
                heartTimer.Elapsed += HeartTimer_Elapsed;
                heartTimer.Start();
            }
            finally
            {
                if (!IsDisposed)
                    this.FormClosing += MainForm_FormClosing;
            }
        }

        /// <summary>
        /// Mono 关窗（WM_CLOSE）时调用它校验所有子控件，每个参数框都触发 Validated：
        /// 全部参数再发给打包机一遍，未连接时逐个弹框。.NET 关窗不这样做，这里也不校验。
        /// </summary>
        public override bool ValidateChildren()
        {
            return true;
        }

        #region 打包机通讯
        /// <summary>
        /// 打开打包机端口并开始接收；失败时记日志并显示在状态栏，程序照常运行
        /// </summary>
        private void OpenBaler()
        {
            try
            {
                // A bad port string or a port that will not open throws into the catch, and then
                // no receive thread is started.
                balerHandle.SetPrinter(PrinterObject.CreatePrinterObject(BalerPort));
                // Set before the thread starts so the first loop pass already reads instead of
                // idling.
                isBalerReceived = true;
                SimpleLog_sdk.CommunicateLog("---连接打包机成功：" + BalerPort);
                Thread balerThread = new Thread(BalerReceive);
                // As a background thread it does not keep the process alive after the form closes.
                balerThread.IsBackground = true;
                balerThread.Start();
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.ExceptionLog(string.Format("{0}：{1} {2}", language.BalerConnectFailed1, BalerPort, ex.Message));
                SetLabelStatus(language.BalerConnectFailed1, false);
                Log(language.BalerConnectFailed1, rtbErrorLog, 100);
            }
        }

        private bool CheckConnect()
        {
            return balerHandle.printer != null && balerHandle.printer.IsOpen;
        }

        /// <summary>
        /// 接收线程：读打包机数据，按帧分发
        /// </summary>
        private void BalerReceive()
        {
            // Kept outside the loop, so bytes of a frame split across two reads stay in the buffer
            // until the rest arrives.
            List<byte> buffer = new List<byte>();
            while (!IsDisposed)
            {
                try
                {
                    // Reads the handle once so the open check and ReadData act on the same object.
                    PrinterObject printer = balerHandle.printer;
                    if (!isBalerReceived || printer == null || !printer.IsOpen)
                    {
                        // Idles while reading is paused (for example during a printer upgrade) or
                        // the port is down.
                        Thread.Sleep(100);
                        continue;
                    }
                    byte[] bytes = printer.ReadData();
                    if (bytes == null || bytes.Length == 0)
                    {
                        // A short wait on an empty read keeps the loop from spinning at full CPU.
                        Thread.Sleep(20);
                        continue;
                    }
                    buffer.AddRange(bytes);
                    byte[] type, control, data;
                    while (CommandHelper.TryTakeFrame(buffer, out type, out control, out data))
                    {
                        SimpleLog_sdk.CommunicateLog("接收数据<<<<<<<<<<<" + BitConverter.ToString(CommandHelper.GetSendData(type, control, data)).Replace("-", " "));
                        BalerFrame(type, control, data);
                    }
                }
                catch (Exception ex)
                {
                    SimpleLog_sdk.ExceptionLog("接收打包机数据异常：" + ex.Message);
                    // Waits one second after an error so a failing port does not flood the
                    // exception log.
                    Thread.Sleep(1000);
                }
            }
        }

        private void BalerFrame(byte[] type, byte[] control, byte[] data)
        {
            // Only report frames (the ReportType pair) with at least one data byte are handled;
            // everything else is dropped silently, and control[1] picks the handler.
            if (type[0] != CommandHelper.ReportType[0] || type[1] != CommandHelper.ReportType[1] || data.Length == 0)
                return;
            switch (control[1])
            {
                case CommandHelper.ReportResult:
                    Results = data[0];
                    AutoResetEvent.Set();
                    break;
                case CommandHelper.ReportState:
                    StateResults(data[0]);
                    break;
                case CommandHelper.ReportFault:
                    AbnormalStateResults(data);
                    break;
                case CommandHelper.ReportWarning:
                    // Marshalled to the UI thread; a warning that arrives before the window handle
                    // exists is dropped.
                    if (IsHandleCreated)
                        BeginInvoke(new Action(() => balerWarning(data)));
                    break;
                case CommandHelper.ReportSwitch:
                    SetButtonStatus(data);
                    break;
                case CommandHelper.ReportParam:
                    SetParamTextbox(data);
                    break;
                case CommandHelper.ReportParamAll:
                    SetParamAll(data);
                    break;
                case CommandHelper.ReportVersion:
                    // Trailing NUL padding is cut off, so data "ABC\0\0" is stored as "ABC".
                    BalerVersion = Encoding.ASCII.GetString(data).TrimEnd('\0');
                    SimpleLog_sdk.CommunicateLog("---打包机版本：" + BalerVersion);
                    break;
            }
        }

        /// <summary>
        /// 发命令给打包机（类型 00 01），打包机未连接时只记日志
        /// </summary>
        private void paramSetting(byte[] control, byte[] data, string msg)
        {
            if (!CheckConnect())
            {
                SimpleLog_sdk.CommunicateLog(string.Format("---{0}失败，打包机未连接", msg));
                return;
            }
            // 00 01 is the command frame type used for every outgoing setting and query.
            Send(new byte[] { 0x00, 0x01 }, control, data, msg);
        }

        /// <summary>
        /// 查询打包机参数：同 paramSetting 发出，打包机以参数帧回复
        /// </summary>
        private void paramGetting(byte[] control, byte[] data, string msg)
        {
            // Queries use the same frame type; the answer comes back later through the receive
            // thread as a ReportParam or ReportParamAll frame.
            paramSetting(control, data, msg);
        }
        #endregion

        #region 开关
        /// <summary>
        /// 滑动开关：切换状态并发给打包机（00 0B [序号, 0|1]），成功后显示新状态。
        /// 展会模式只在本机，开时样票扫码框可用。
        /// </summary>
        private void SwitchButton_Click(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                // The Tag holds the shown state as text, so a Tag of "false" makes this click
                // request "on".
                bool status = !bool.Parse(btn.Tag.ToString());
                byte index;
                switch (btn.Name)
                {
                    // Expo mode is local only, so it changes even with no controller connected.
                    case "btnExpoMode":
                        setButton(btn, status);
                        tbxExpo.Enabled = status;
                        return;
                    case "btnPauseDevice": index = 5; break;
                    case "btnRubberWheelForward": index = 6; break;
                    case "btnRubberWheelReversal": index = 7; break;
                    case "btnPushRodSwitch": index = 8; break;
                    case "btnSealingHeating": index = 9; break;
                    case "btnRubberWheelSwitch": index = 10; break;
                    case "btnPushingTransport": index = 11; break;
                    case "btnBlowAir": index = 12; break;
                    case "btnTightBag": index = 13; break;
                    case "btnFanSwitch": index = 14; break;
                    case "btnBagPushingSwitch": index = 15; break;
                    case "btnTightBag1": index = 17; break;
                    case "btnSheetPrinting": index = 19; break;
                    case "btnFanContinuous": index = 20; break;
                    case "btnHeatingSwitch": index = 21; break;
                    // Buttons not listed here are ignored.
                    default:
                        return;
                }
                if (!CheckConnect())
                {
                    MessageBox.Show(language.BalerConnectFailed);
                    return;
                }
                // The data is [switch number, state]; for example, turning btnBlowAir on sends
                // control 00 0B with data [12, 1].
                paramSetting(new byte[] { 0x00, 0x0b }, new byte[] { index, (byte)(status ? 1 : 0) }, string.Format("开关{0}：{1}", btn.Name, status));
                // The button changes only when the last recorded result is 1; otherwise it keeps
                // its old state.
                if (Results == 1)
                    setButton(btn, status);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 状态显示与日志
        private void setConnectStatus(bool status, Button button)
        {
            if (button.InvokeRequired)
            {
                // From a worker thread the update is posted back to the UI thread; before the
                // handle exists, the update is skipped.
                if (IsHandleCreated)
                    button.BeginInvoke(new Action(() => setConnectStatus(status, button)));
                return;
            }
            button.BackgroundImage = status ? Resources.Button_Green : Resources.ButtonBackground;
            button.Text = status ? language.Connected : language.Disconnected;
        }

        /// <summary>
        /// 状态栏：正常绿色，异常、警告红色
        /// </summary>
        private void SetLabelStatus(string text, bool isNormal)
        {
            if (lbStatus.InvokeRequired)
            {
                lbStatus.BeginInvoke(new Action(() => SetLabelStatus(text, isNormal)));
                return;
            }
            lbStatus.Text = text;
            lbStatus.ForeColor = isNormal ? Color.Green : Color.Red;
        }

        /// <summary>
        /// 在日志框末尾加一行带时间的记录；color 1 为正常（绿），100 为异常（红）
        /// </summary>
        private void Log(string msg, RichTextBox rtb, int color)
        {
            if (rtb.InvokeRequired)
            {
                rtb.BeginInvoke(new Action(() => Log(msg, rtb, color)));
                return;
            }
            rtb.SelectionStart = rtb.TextLength;
            // Any color code other than 1 or 100 falls back to the box's normal text color.
            rtb.SelectionColor = color == 1 ? Color.Green : (color == 100 ? Color.Red : rtb.ForeColor);
            // A null message is written as empty text, and trailing whitespace is trimmed so each
            // entry takes exactly one line.
            rtb.AppendText(string.Format("{0} {1}{2}", DateTime.Now.ToString("HH:mm:ss"), (msg ?? "").TrimEnd(), Environment.NewLine));
            rtb.ScrollToCaret();
        }

        /// <summary>
        /// 运行日志（今天的）新写的部分加到待机页的日志框
        /// </summary>
        private void RefreshLog()
        {
            ShowLog(rtbRunLog, SimpleLog_sdk.RunTime, ref runLogPath, ref runLogPosition);
            rtbRunLog.SelectionStart = rtbRunLog.TextLength;
            rtbRunLog.ScrollToCaret();
        }

        /// <summary>
        /// 通讯日志（今天的）新写的部分加到网络日志页；startIndex 返回新内容的开头
        /// </summary>
        private void RefreshNetLog(ref int startIndex)
        {
            startIndex = ShowLog(rtbNetLog, SimpleLog_sdk.Communicate, ref netLogPath, ref netLogPosition);
        }

        /// <summary>
        /// 把日志文件从上次读到的位置起的整行加到日志框；换了一天（新文件）先清空日志框，第一次只显示文件最后 LogTail 字节里的整行。
        /// 返回新内容在日志框里的开头
        /// </summary>
        private int ShowLog(RichTextBox rtb, string kind, ref string path, ref long position)
        {
            // The first view of a file shows at most its last 32 KB.
            const int LogTail = 32 * 1024;
            string today = SimpleLog_sdk.GetLogPath(kind);
            // A different path means a new day's file, so the old text is cleared and the file is
            // shown from its tail again.
            if (today != path)
            {
                path = today;
                position = -1;
                rtb.Clear();
            }
            int start = rtb.TextLength;
            // No file yet: nothing is shown and the saved position stays as it is.
            if (!File.Exists(path))
                return start;
            byte[] bytes;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                long length = fs.Length;
                // Tail mode covers the first read and a file that shrank below the saved offset.
                bool tail = position < 0 || position > length;
                if (tail)
                    position = Math.Max(0, length - LogTail);
                bytes = new byte[length - position];
                fs.Position = position;
                int read = 0, n;
                while (read < bytes.Length && (n = fs.Read(bytes, read, bytes.Length - read)) > 0)
                    read += n;
                //从中间开始时跳过半行；只取到最后一个换行
                int first = tail && position > 0 ? Array.IndexOf(bytes, (byte)'\n', 0, read) + 1 : 0;
                // last is one past the final newline, so with 50 bytes read and the last newline
                // at index 39, last is 40 and bytes 40 to 49 wait for the next call.
                int last = read == 0 ? 0 : Array.LastIndexOf(bytes, (byte)'\n', read - 1, read) + 1;
                if (last <= first)
                {
                    // No whole line was found, so tail mode is kept for the next call instead of
                    // saving an offset.
                    if (tail)
                        position = -1;
                    return start;
                }
                // The position advances only to the end of the last whole line, so a half-written
                // line is read again once it is complete.
                position += last;
                // Cutting at 0x0A never splits a UTF-8 character, because continuation bytes are
                // never 0x0A.
                rtb.AppendText(Encoding.UTF8.GetString(bytes, first, last - first));
            }
            // The returned start is the box length before this append and after any clear, which
            // lets RefreshNetLog point at the new text.
            return start;
        }
        #endregion

        #region 平台
        /// <summary>
        /// 从平台 getMqttServer 取 MQTT 服务器地址和账号并连接，收到的消息交给 OnMessageReceived
        /// </summary>
        private void ConnectMqtt()
        {
            try
            {
                string text = PostHelper.PostPlatform(PostHelper.urlGetMqttServer, "");
                PostHelper.LinkResult link = JsonConvert.DeserializeObject<PostHelper.LinkResult>(text);
                // If any part of the reply is missing, the reply is logged and mqttHelper stays
                // null, so the Disposed handler has nothing to detach.
                if (link == null || !link.status || link.data == null || string.IsNullOrEmpty(link.data.link_info))
                {
                    SimpleLog_sdk.ExceptionLog("获取MQTT服务器失败，接口回复：" + text);
                    return;
                }
                // link_info is itself a JSON string, so it is deserialized a second time to get
                // the connection details.
                PostHelper.ConnectParam param = JsonConvert.DeserializeObject<PostHelper.ConnectParam>(link.data.link_info);
                mqttHelper = new MQTTHelper();
                // The handler is attached before ConnectServer so it is already in place when the
                // first message arrives.
                mqttHelper.MessageReceivedEvent += OnMessageReceived;
                mqttHelper.ConnectServer(param.username, param.password, param.url, param.port);
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.ExceptionLog("获取MQTT服务器异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 心跳（1 打包机已连接，0 未连接），有需要时上传参数
        /// </summary>
        private void HeartTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Without a device id there is no heartbeat post, but the parameter upload and the
                // timer restart below still happen.
                if (!string.IsNullOrEmpty(PostHelper.deviceId))
                {
                    string text = PostHelper.PostHeart(CheckConnect() ? "1" : "0");
                    // A null or malformed reply throws and is logged in the catch below as a
                    // heartbeat exception.
                    PostHelper.TimeResult res = JsonConvert.DeserializeObject<PostHelper.TimeResult>(text);
                    // A heartbeat counts as sent only when code is 200, status is true and msg is
                    // exactly "success".
                    if (res.code == 200 && res.status && res.msg == "success")
                        SimpleLog_sdk.CommunicateLog("发送心跳成功");
                    else
                        SimpleLog_sdk.ExceptionLog(string.Format("发送心跳失败，接口回复：{0}", text));
                }
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.ExceptionLog("发送心跳异常：" + ex.Message);
            }
            // The flag starts true, so the first tick uploads the parameters; it is cleared before
            // the upload, so one set of the flag gives exactly one upload.
            if (isAllowMQTT)
            {
                isAllowMQTT = false;
                uploadParams();
            }
            // This restart is what makes the heartbeat repeat; once the form is disposed the timer
            // stays stopped.
            if (!IsDisposed)
                heartTimer.Start();
        }
        #endregion
    }
}
