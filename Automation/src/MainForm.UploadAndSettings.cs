/*
 * Gathers the packing machine's settings from the form's controls, and the label printer's
 * settings from the printer itself, and posts them as JSON to a platform through PostHelper. It
 * also sends single commands to the machine and waits for a reply, and confirms exit before
 * closing. Further handlers check for and download program updates, and flash printer firmware on
 * a background thread. It also switches the interface language, prints sample labels from scanned
 * codes, and saves and reloads named parameter sets through InitParamHelper. Send shares Results
 * and AutoResetEvent with whatever receives the machine's replies, and the firmware upgrade shares
 * isBalerReceived and btnUpdate with DownloadAction_Printer.
 */
using Atlas;
using MQTTnet;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CommunicationTools.Helper;
using System.IO.Ports;
using System.Threading;
using System.IO;

namespace Automation
{
    public partial class MainForm : Form
    {
        #region 上传参数
        /// <summary>
        /// Runs three stages in a fixed order: the device info post, the machine parameter post,
        /// then the printer parameter post. One try block covers all three, so the first exception
        /// ends the method and skips every later stage.
        /// </summary>
        private void uploadParams()
        {
            try
            {
                #region 查询参数设置
                // With no device id, nothing is queried and nothing is posted.
                if (string.IsNullOrEmpty(PostHelper.deviceId))
                    return;
                paramGetting(new byte[] { 0x00, 0x0E }, new byte[] { 0x01 }, "查询参数设置");
                paramGetting(new byte[] { 0x00, 0x0E }, new byte[] { 0x02 }, "厂家参数");
                paramGetting(new byte[] { 0x00, 0x0C }, new byte[] { 0x18 }, "获取生产总数");
                // The three queries are issued first, then the thread blocks for 4000 ms before
                // the controls and fields below are read, giving their replies time to arrive.
                Thread.Sleep(4000);
                #endregion

                #region 上传打包机设备信息
                JObject jsonValue = new JObject();
                {
                    JObject DevicePosterValue = new JObject();
                    DevicePosterValue.Add("SoftwareVersion", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    DevicePosterValue.Add("FirmwareVersion", BalerVersion);
                    string strText = PostHelper.PostDeviceInfo(PostHelper.urlEquipmentInfo, Newtonsoft.Json.JsonConvert.SerializeObject(DevicePosterValue));
                    PostHelper.TimeResult timeResult = Newtonsoft.Json.JsonConvert.DeserializeObject<PostHelper.TimeResult>(strText);
                    // Success needs all three at once: code 200, status true and msg exactly
                    // "success". Any other reply is logged with timeResult formatted into the
                    // message.
                    if (timeResult.code == 200 && timeResult.status && timeResult.msg == "success")
                    {
                        SimpleLog_sdk.CommunicateLog("上传打包机设备信息成功");
                    }
                    else
                    {
                        SimpleLog_sdk.ExceptionLog(string.Format("上传打包机设备信息失败，接口回复：{0}", timeResult));
                    }
                }
                #endregion

                #region 上传参数
                jsonValue = new JObject();
                {
                    JObject ParamValue = new JObject();
                    // bool.Parse needs the button's Tag to read "True" or "False" in any casing.
                    // Any other Tag throws and aborts the whole upload through the outer catch.
                    addParamJobject("PushPackageStatus", bool.Parse(btnBagPushingSwitch.Tag.ToString()), ref ParamValue);
                    // Sends the selected index as text, so an empty selection is sent as "-1".
                    addParamJobject("PushDirection", cbxPushDirection.SelectedIndex.ToString(), ref ParamValue);
                    addParamJobject("BagStatus", bool.Parse(btnTightBag1.Tag.ToString()), ref ParamValue);
                    addParamJobject("SealingMode", cbxSealingMode.SelectedIndex.ToString(), ref ParamValue);
                    addParamJobject("FacePrintingStatus", bool.Parse(btnSheetPrinting.Tag.ToString()), ref ParamValue);
                    // NumericUpDown.Value is a decimal and is sent as its ToString text, for
                    // example 12.5 becomes "12.5" under a culture that uses a point.
                    addParamJobject("BagDischargeSpeed", nudBagDischargeSpeed.Value.ToString(), ref ParamValue);
                    addParamJobject("RewindSpeed", nudRewindSpeed.Value.ToString(), ref ParamValue);
                    addParamJobject("BreakingSpeed", nudBreakingSpeed.Value.ToString(), ref ParamValue);
                    addParamJobject("FilmReleaseSpeed", nudFilmReleaseSpeed.Value.ToString(), ref ParamValue);
                    addParamJobject("FilmReleaseAcceleration", nudFilmReleaseAcceleration.Value.ToString(), ref ParamValue);
                    addParamJobject("FilmReleaseDeceleration", nudFilmReleaseDeceleration.Value.ToString(), ref ParamValue);
                    addParamJobject("BagBlowing", nudBagBlowing.Value.ToString(), ref ParamValue);
                    addParamJobject("BlowAir", nudBlowAir.Value.ToString(), ref ParamValue);
                    addParamJobject("DelayedBagOpening", nudDelayedBagOpening.Value.ToString(), ref ParamValue);
                    addParamJobject("StrippingLength", nudStrippingLength.Value.ToString(), ref ParamValue);
                    addParamJobject("MatchingSpeed", nudMatchingSpeed.Value.ToString(), ref ParamValue);
                    addParamJobject("FirstPieceHeatingNum", nudFirstPieceHeatingNum.Value.ToString(), ref ParamValue);
                    addParamJobject("FirstPieceTimeout", nudFirstPieceTimeout.Value.ToString(), ref ParamValue);
                    addParamJobject("BagLength", nudBagLength.Value.ToString(), ref ParamValue);
                    addParamJobject("SealingPosition", nudSealingPosition.Value.ToString(), ref ParamValue);
                    addParamJobject("FallbackLength", nudFallbackLength.Value.ToString(), ref ParamValue);
                    addParamJobject("heatingTime", nudHeatingTime.Value.ToString(), ref ParamValue);
                    addParamJobject("GratingSensitivity", nudGratingSensitivity.Value.ToString(), ref ParamValue);
                    addParamJobject("PushTime", nudPushTime.Value.ToString(), ref ParamValue);
                    addParamJobject("PressingTime", nudPressingTime.Value.ToString(), ref ParamValue);
                    addParamJobject("DelayedSealing", nudDelayedSealing.Value.ToString(), ref ParamValue);
                    addParamJobject("FirstHeating", nudFirstPieceHeating.Value.ToString(), ref ParamValue);
                    addParamJobject("PushingSpeed", nudPushSpeed.Value.ToString(), ref ParamValue);
                    addParamJobject("FanContinuous", bool.Parse(btnFanContinuous.Tag.ToString()), ref ParamValue);
                    addParamJobject("HeatingSwitch", bool.Parse(btnHeatingSwitch.Tag.ToString()), ref ParamValue);
                    // Sends the label's displayed text as it stands, without parsing it.
                    addParamJobject("ProduceCount", lbProduceCount.Text, ref ParamValue);
                    // The declared type of totalProduceCount decides which addParamJobject
                    // overload is used, and so the JSON type of its value.
                    addParamJobject("TotalProduceCount", totalProduceCount, ref ParamValue);
                    addParamJobject("ModelName",modelName, ref ParamValue);
                    addParamJobject("BalerVersion", BalerVersion, ref ParamValue);
                    // All parameters sit under one "SerialService" key, for example
                    // {"SerialService":{"BagLength":{"value":"300","time":...}}}.
                    jsonValue.Add("SerialService", ParamValue);
                    string strText = PostHelper.PostPlatform(PostHelper.urlAttributeInfo, Newtonsoft.Json.JsonConvert.SerializeObject(jsonValue));
                    PostHelper.TimeResult timeResult = Newtonsoft.Json.JsonConvert.DeserializeObject<PostHelper.TimeResult>(strText);
                    if (timeResult.code == 200 && timeResult.status && timeResult.msg == "success")
                    {
                        SimpleLog_sdk.CommunicateLog("上传打包机参数成功");
                    }
                    else
                    {
                        SimpleLog_sdk.ExceptionLog(string.Format("上传打包机参数失败，接口回复：{0}", timeResult));
                    }
                }
                #endregion

                #region 上传打印机参数
                // If the printer is missing or disconnected, the method returns here, after the
                // machine parameters have already been posted. The message box appears only while
                // isPrinterPage is true, but the log entry is always written.
                if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                {
                    if (isPrinterPage) MessageBox.Show("请确认打印机是否连接，否则打印机参数无法获取");
                    SimpleLog_sdk.ExceptionLog("上传打印机参数失败，打印机未连接");
                    return;
                }
                jsonValue = new JObject();
                {
                    JObject ParamValue = new JObject();
                    // Key strings such as "TnstructionSet" are sent exactly as written.
                    addParamJobject("TnstructionSet", GetPrinterParam("ppl").ToLower(), ref ParamValue);
                    // int.Parse throws if the printer's density reply is not an integer, which
                    // ends the printer upload in the outer catch.
                    addParamJobject("PrintDensity", int.Parse(GetPrinterParam("density")), ref ParamValue);

                    // GetKeyParam fills the 20-byte buffer. The ASCII text has its NUL padding
                    // removed, so a short model name padded with zeros still compares equal, and
                    // the result is stored in printerModel for use elsewhere.
                    byte[] model = new byte[20];
                    printerHandle.GetKeyParam(0x00, 0x04, ref model);
                    printerModel = System.Text.Encoding.ASCII.GetString(model).Replace("\0", "");
                    // This is an exact, case-sensitive match. For "iQ4" the speed is read as two
                    // raw bytes with BitConverter, which uses machine byte order; on little-endian
                    // hardware {0x05, 0x00} gives 5.
                    if ("iQ4" == printerModel)
                    {
                        byte[] speedBytes = new byte[2];
                        printerHandle.GetKeyParam(0x00, 202, ref speedBytes);
                        addParamJobject("PrintSpeed", BitConverter.ToInt16(speedBytes, 0), ref ParamValue);
                    }
                    else
                        addParamJobject("PrintSpeed", int.Parse(GetPrinterParam("speed")), ref ParamValue);

                    addParamJobject("ComRaud", GetPrinterParam("com_baud").ToLower(), ref ParamValue);
                    addParamJobject("ComDatabits", GetPrinterParam("com_wordlength").ToLower(), ref ParamValue);
                    addParamJobject("ComParity", GetPrinterParam("com_parity").ToLower(), ref ParamValue);
                    addParamJobject("ComFlow", GetPrinterParam("com_flow").ToLower(), ref ParamValue);
                    addParamJobject("DHCP", GetPrinterParam("eth_dhcp").ToLower(), ref ParamValue);
                    addParamJobject("ETHIP", GetPrinterParam("eth_ip").ToLower(), ref ParamValue);
                    addParamJobject("ETHGateway", GetPrinterParam("eth_gateway").ToLower(), ref ParamValue);
                    addParamJobject("ETHMAC", GetPrinterParam("eth_mac").ToLower(), ref ParamValue);
                    addParamJobject("ETHMask", GetPrinterParam("eth_mask").ToLower(), ref ParamValue);
                    addParamJobject("ErrorRetype", GetPrinterParam("reprint_after_error").ToLower(), ref ParamValue);
                    addParamJobject("Mileaget", GetPrinterParam("mileage").ToLower(), ref ParamValue);
                    addParamJobject("ActionAfterStartup", GetPrinterParam("media_power_up").ToLower(), ref ParamValue);
                    jsonValue.Add("SerialService", ParamValue);

                    string strText = PostHelper.PostPlatform(PostHelper.urlAttributeInfo, Newtonsoft.Json.JsonConvert.SerializeObject(jsonValue));
                    PostHelper.TimeResult timeResult = Newtonsoft.Json.JsonConvert.DeserializeObject<PostHelper.TimeResult>(strText);
                    if (timeResult.code == 200 && timeResult.status && timeResult.msg == "success")
                    {
                        SimpleLog_sdk.CommunicateLog("上传打印机参数成功");
                    }
                    else
                    {
                        SimpleLog_sdk.ExceptionLog(string.Format("上传打印机参数失败，接口回复：{0}", timeResult));
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and any stage not yet reached is not
                // retried.
                SimpleLog_sdk.ExceptionLog("获取参数上传异常，错误代码：" + ex.Message);
            }
        }
        /// <summary>
        /// The three overloads differ only in the value type, which keeps the JSON value a string,
        /// a boolean or an integer. Each call stamps its own time from DateTime.Now. JObject.Add
        /// throws ArgumentException if a key is added twice to the same object.
        /// </summary>
        private void addParamJobject(string key, string val, ref JObject jObject)
        {
            JObject paramObject = new JObject();
            paramObject.Add("value", val);
            paramObject.Add("time", PostHelper.GetTimeStamp(DateTime.Now));
            jObject.Add(key, paramObject);
        }
        private void addParamJobject(string key, bool val, ref JObject jObject)
        {
            JObject paramObject = new JObject();
            paramObject.Add("value", val);
            paramObject.Add("time", PostHelper.GetTimeStamp(DateTime.Now));
            jObject.Add(key, paramObject);
        }
        private void addParamJobject(string key, int val, ref JObject jObject)
        {
            JObject paramObject = new JObject();
            paramObject.Add("value", val);
            paramObject.Add("time", PostHelper.GetTimeStamp(DateTime.Now));
            jObject.Add(key, paramObject);
        }
        #endregion

        #region 指令设置

        /// <summary>
        /// A shared handler for several combo boxes, chosen by control Name; any other name sends
        /// nothing.
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbx = (ComboBox)sender;
            // The cast is unchecked, so SelectedIndex -1 becomes 255. Index 1 on cbxPushDirection
            // sends parameter bytes {0x10, 0x01}.
            byte selectValue = (byte)cbx.SelectedIndex;
            switch (cbx.Name)
            {
                case "cbxPushDirection":
                    paramSetting(new byte[] { 0, 11 }, new byte[] { 0x10, selectValue }, "推包方向");
                    break;
                case "cbxSealingMode":
                    paramSetting(new byte[] { 0, 11 }, new byte[] { 0x12, selectValue }, "封口模式");
                    break;
            }
        }
        /// <summary>
        /// Results is set to -1 and the event is reset before sending, so an earlier reply or
        /// signal cannot count for this command. WaitOne blocks the caller for up to 3000 ms.
        /// Results is read only after the signal, so it must be written before AutoResetEvent is
        /// set, and only the value 1 counts as success.
        /// </summary>
        private void Send(byte[] control, byte[] controlCharacter, byte[] param, string msg)
        {
            Results = -1;
            AutoResetEvent.Reset();
            balerHandle.SendCommand(control, controlCharacter, param);
            if (AutoResetEvent.WaitOne(3000))
            {
                if (Results == 1)
                {
                    SimpleLog_sdk.CommunicateLog(string.Format("---{0}成功", msg));
                }
                else
                {
                    SimpleLog_sdk.CommunicateLog(string.Format("---{0}失败", msg));
                }
            }
            else
                SimpleLog_sdk.CommunicateLog(string.Format("---{0}失败，等待回复超时", msg));
        }

        /// <summary>
        /// Answering No sets e.Cancel and keeps the form open. Because the catch is empty, any
        /// exception on the Yes path leaves e.Cancel false, and the form still closes.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (MessageBox.Show(language.isExit, language.Tips, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The consumption call comes first. The reset command follows only while the
                    // machine's port is open.
                    getBalerConsume(BagPackingCount, false);
                    //发送结束打包机
                    if (balerHandle.printer!= null && balerHandle.printer.IsOpen)
                    {
                        paramSetting(new byte[] { 0x00, 0x0b }, new byte[] { 0x00, 0x01 }, "打包机复位");
                    }
                }
                else
                    e.Cancel = true;
            }
            catch (Exception)
            {
            }

        }

        #endregion

        #region 程序更新

        /// <summary>
        /// The button stays hidden while the download runs. Its URL comes from the Tag that
        /// InitAbout stored. The button is shown again whenever the download returns false or
        /// throws.
        /// </summary>
        private void btnRenew_Click(object sender, EventArgs e)
        {
            try
            {
                btnRenew.Visible = false;
                string url = ((Button)sender).Tag.ToString();
                // Application.Exit passes through MainForm_FormClosing, so answering No there
                // keeps the program running, and the following line shows the button again.
                if (Administration.helper.HttpDown.HttpDownloadUpdate(url))
                    Application.Exit();
            }
            catch
            { }
            btnRenew.Visible = true;
        }
        /// <summary>
        /// Asks for the latest number and URL, and shows the update button only when CheckUpdate
        /// accepts that number. An exception leaves the button's visibility as it was.
        /// </summary>
        private void InitAbout()
        {
            try
            {
                string No, url;
                Administration.helper.PostRequest.Renew(out No, out url);
                if (Administration.helper.Update.CheckUpdate(No))
                {
                    btnRenew.Visible = true;
                    btnRenew.Tag = url;
                }
                else
                    btnRenew.Visible = false;
            }
            catch
            { }

        }

        #endregion

        #region 打印机升级
        /// <summary>
        /// Only .bin files are offered. The chosen path goes into tbxSelectFile_Printer, which
        /// btnUpdate_Click reads.
        /// </summary>
        private void btnSelectFile_Printer_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog OpenFileBin = new OpenFileDialog();
                OpenFileBin.Filter = "bin Files(*.bin)|*.bin";
                if (OpenFileBin.ShowDialog() == DialogResult.OK)
                {
                    this.tbxSelectFile_Printer.Text = OpenFileBin.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// An empty or blank path only shows a prompt. Otherwise it sets up a USB printer object,
        /// hides btnUpdate, clears isBalerReceived and starts the flashing on a background thread,
        /// so the UI thread is not blocked. A background thread does not keep the process alive at
        /// exit.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                string FilePath = tbxSelectFile_Printer.Text.Trim();
                if (string.IsNullOrEmpty(FilePath))
                {
                    MessageBox.Show(language.SelectFile);
                    return;
                }

                //构建连接类，使用USB
                TalriVio.PrinterObject printerObject = TalriVio.PrinterObject.CreatePrinterObject("USB");
                //设置通信方式
                this.firmwarePrinterHandle.SetPrinter(printerObject);
                //报错下载 状态监控
                btnUpdate.Visible = false;
                isBalerReceived = false;
                // Clearing the delegates before subscribing keeps repeated upgrades from stacking
                // several DownloadAction_Printer handlers.
                this.firmwarePrinterHandle.ClearDelegate();
                this.firmwarePrinterHandle.DownloadAction += new PrinterHandle.DownloadActionDelegate(this.DownloadAction_Printer);
                this.firmwarePrinterHandle.StopFlag = false;
                // DownloadFile_Printer reads only element 1, the file path.
                object[] Param = new object[] { 0, FilePath };
                Thread DownloadFileThread = new Thread(new ParameterizedThreadStart(this.DownloadFile_Printer));
                DownloadFileThread.IsBackground = true;
                DownloadFileThread.Start(Param);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Invoke runs the lambda on the UI thread and blocks the calling thread until it finishes.
        /// By the code, every status other than Download_Start and DownloadSuccess shows btnUpdate
        /// again and sets isBalerReceived back to true.
        /// </summary>
        private void DownloadAction_Printer(ZenteTo.EnumType.DownloadStatus ActionType, object ActionParam)
        {
            this.Invoke(new System.Action(() =>
            {
                // 开始和进度之外的状态都表示升级结束（成功、失败、异常或停止）：按钮恢复，打包机数据照常接收
                if (ActionType != ZenteTo.EnumType.DownloadStatus.Download_Start && ActionType != ZenteTo.EnumType.DownloadStatus.DownloadSuccess)
                {
                    btnUpdate.Visible = true;
                    isBalerReceived = true;
                }
            }));

        }
        /// <summary>
        /// ModelIndex is fixed at 0, so every call takes the PrinterUpdate_Bin branch. Nothing here
        /// shows btnUpdate again; only DownloadAction_Printer does that, so an exception here
        /// leaves the button hidden unless a status callback arrives.
        /// </summary>
        private void DownloadFile_Printer(Object Param)
        {
            try
            {

                Object[] obj = Param as Object[];
                int ModelIndex = 0;     //路标 选择打印模式
                string FilePath = (string)obj[1];
                switch (ModelIndex)
                {
                    case 0:     //通用升级模式
                        firmwarePrinterHandle.PrinterUpdate_Bin(FilePath);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }
        #endregion

        #region 设置
        /// <summary>
        /// Only shows the success message; nothing is sent or saved here.
        /// </summary>
        private void btnSetting_Click(object sender, EventArgs e)
        {
            MessageBox.Show(language.SettingSuccessed);
        }

        /// <summary>
        /// If the default language cannot be loaded, a warning is shown and Localization.HasLang is
        /// set to false.
        /// </summary>
        private void LoadLanguage()
        {
            if (!Localization.Load(Default._DefaultLanguage))
            {
                MessageBox.Show(language.CantLoad, language.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Localization.HasLang = false;
            }
        }
        /// <summary>
        /// The case order must match the index-to-tag mapping in cbxLanguage_SelectedIndexChanged.
        /// Changing SelectedIndex raises that handler with the current tag, and LanguageSet then
        /// does nothing because the tag already matches. An unknown CurrentLanguage leaves the
        /// combo box unchanged.
        /// </summary>
        private void ChangeLang()
        {
            Localization.RefreshFormLanguage(this);
            switch (CurrentLanguage)
            {
                case "zh-CN":
                    cbxLanguage.SelectedIndex = 0;
                    break;
                case "zh-TW":
                    cbxLanguage.SelectedIndex = 1;
                    break;
                case "en-US":
                    cbxLanguage.SelectedIndex = 2;
                    break;
                case "pt-BR":
                    cbxLanguage.SelectedIndex = 3;
                    break;
            }
        }
        /// <summary>
        /// 选择语言/combobox改变
        /// </summary>
        private void cbxLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 2 gives "en-US". A selection of -1 or any index above 3 returns without
            // changing anything.
            string tag = "";
            switch (cbxLanguage.SelectedIndex)
            {
                case 0:
                    tag = "zh-CN";
                    break;
                case 1:
                    tag = "zh-TW";
                    break;
                case 2:
                    tag = "en-US";
                    break;
                case 3:
                    tag = "pt-BR";
                    break;
                default:
                    return;
            }
            LanguageSet(tag);
        }
        private void LanguageSet(string tag)
        {
            if (!CurrentLanguage.Equals(tag))
            {
                // The choice is written before the restart question, so answering No still stores
                // it for the next start.
                Default.WriteDefaultLanguage(tag);
                DialogResult result = MessageBox.Show(language.Restart, language.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Application.Exit raises FormClosing, so the exit confirmation in
                    // MainForm_FormClosing is shown at this point too; answering No there keeps
                    // this process and starts no other.
                    System.ComponentModel.CancelEventArgs exit = new System.ComponentModel.CancelEventArgs();
                    Application.Exit(exit);
                    if (!exit.Cancel)
                        System.Diagnostics.Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location);
                }
            }
        }
        /// <summary>
        /// Sends the selected sensor type index as a single byte, and blocks for up to 3 s inside
        /// Send. When isAllowQuery is false, only a tip is shown.
        /// </summary>
        private void btnGetCurrentStatus_Click(object sender, EventArgs e)
        {
            if (isAllowQuery)
                Send(new byte[] { 0, 0 }, new byte[] { 0x00, 0x08 }, new byte[] { (byte)cbxSensorType.SelectedIndex }, "获取打包机传感器侦测值");
            else
                MessageBox.Show(language.QuerySensorTips);
        }

        #endregion

        #region 样票打印
        /// <summary>
        /// Runs on every text change but acts only at exactly six characters. For example "123456"
        /// sends Demo/Demo1.prn from the program folder. Any other six-character code clears the
        /// box, and that nested TextChanged sees length 0 and does nothing.
        /// </summary>
        private void tbxExpo_TextChanged(object sender, EventArgs e)
        {
            string barcode = tbxExpo.Text;
            string zpl = "";
            //扫描输入的数字为六位数时，执行打印
            if (barcode.Length == 6)
            {
                string path = "";
                switch (barcode)
                {
                    case "123456":
                        path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Demo", "Demo1.prn");
                        // A missing template returns without clearing the box, so the scanned code
                        // stays in it.
                        if (!File.Exists(path))
                        {
                            MessageBox.Show("模板文件丢失，请确认");
                            return;
                        }
                        break;
                    case "234567":
                        path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Demo", "Demo2.prn");
                        if (!File.Exists(path))
                        {
                            MessageBox.Show("模板文件丢失，请确认");
                            return;
                        }
                        break;
                    default:
                        tbxExpo.Text = "";
                        return;
                }
                // The whole file is read as text and sent unchanged as print data.
                zpl = File.ReadAllText(path);
                printerHandle.sendPrintData(zpl);
                tbxExpo.Text = "";
            }

        }
        #endregion

        #region 参数配置
        /// <summary>
        /// The duplicate check compares with case-sensitive string equality against the listed
        /// names. "DEFAULT" is never listed, so it passes this check. After saving, the new set is
        /// loaded with GetInitValue and the list is rebuilt.
        /// </summary>
        private void btnSaveParamConfig_Click(object sender, EventArgs e)
        {
            using (FormParamSave frm = new FormParamSave())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    foreach (var item in cmbParamList.Items)
                    {
                        if (item.ToString() == frm.paramName)
                        {
                            MessageBox.Show(language.SameNameError);
                            return;
                        }
                    }
                    paramName = frm.paramName;
                    saveParams();
                    InitParamHelper.GetInitValue(paramName);
                    InitParamList();
                }
            }
        }
        /// <summary>
        /// 保存参数文件
        /// </summary>
        private void saveParams()
        {
            try
            {
                // Reads only the direct children of tabPage3 and tabPage4. A NumericUpDown is
                // saved only when its Tag gives a non-empty key. The combo boxes and toggle
                // buttons are written afterwards under fixed keys.
                foreach (var item in tabPage3.Controls)
                {
                    NumericUpDown nudTemp = item as NumericUpDown;
                    if (nudTemp != null)
                    {
                        if (nudTemp.Tag != null)
                        {
                            string key = nudTemp.Tag.ToString();
                            if (!string.IsNullOrEmpty(key))
                                InitParamHelper.WriteParams(paramName, key, nudTemp.Value.ToString());
                        }
                    }
                }
                foreach (var item in tabPage4.Controls)
                {
                    NumericUpDown nudTemp = item as NumericUpDown;
                    if (nudTemp != null)
                    {
                        if (nudTemp.Tag != null)
                        {
                            string key = nudTemp.Tag.ToString();
                            if (!string.IsNullOrEmpty(key))
                                InitParamHelper.WriteParams(paramName, key, nudTemp.Value.ToString());
                        }
                    }
                }
                // Because the catch is empty, an exception at any point leaves the set partly
                // written, with no message.
                InitParamHelper.WriteParams(paramName, "PushDirection", cbxPushDirection.SelectedIndex.ToString());
                InitParamHelper.WriteParams(paramName, "SealingMode", cbxSealingMode.SelectedIndex.ToString());
                InitParamHelper.WriteParams(paramName, "BagPushingSwitch", btnBagPushingSwitch.Tag.ToString());
                InitParamHelper.WriteParams(paramName, "TightBag1", btnTightBag1.Tag.ToString());
                InitParamHelper.WriteParams(paramName, "SheetPrinting", btnSheetPrinting.Tag.ToString());
                InitParamHelper.WriteParams(paramName, "FanContinuous", btnFanContinuous.Tag.ToString());
                InitParamHelper.WriteParams(paramName, "HeatingSwitch", btnHeatingSwitch.Tag.ToString());
                InitParamHelper.WriteParams(paramName, "ExpoMode", btnExpoMode.Tag.ToString());
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 加载参数文件
        /// </summary>
        private void InitParamList()
        {
            // Rebuilds the list from InitParamHelper.paramNameList and hides "DEFAULT". The box
            // text is set only when paramName is among the names.
            cmbParamList.Items.Clear();
            foreach (var item in InitParamHelper.paramNameList)
            {
                if (item != "DEFAULT")
                    cmbParamList.Items.Add(item);
                if (item == paramName)
                    cmbParamList.Text = paramName;
            }

        }
        /// <summary>
        /// 下拉菜单-》参数配置列表
        /// </summary>
        private void cmbParamList_DropDown(object sender, EventArgs e)
        {
            // Rebuilt on every opening, so the list matches paramNameList at that moment.
            InitParamList();
        }
        /// <summary>
        /// 使用参数配置
        /// </summary>
        private void btnUseConfig_Click(object sender, EventArgs e)
        {
            // The confirmation text is ParamConfigUse followed by the selected name. The named set
            // is loaded first, and setParams then applies it to the controls.
            if (MessageBox.Show(language.ParamConfigUse + cmbParamList.Text, language.Tips, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                InitParamHelper.GetInitValue(cmbParamList.Text);
                setParams();
            }
        }
        /// <summary>
        /// Walks the direct children of both tab pages. A NumericUpDown is keyed by its Tag, and a
        /// Button is keyed by its Name, not its Tag. Three keys are applied explicitly at the end.
        /// </summary>
        private void setParams()
        {
            foreach (var item in tabPage3.Controls)
            {
                NumericUpDown nudTemp = item as NumericUpDown;
                Button btnTemp = item as Button;
                if (nudTemp != null)
                {
                    if (nudTemp.Tag != null)
                    {
                        string key = nudTemp.Tag.ToString();
                        if (!string.IsNullOrEmpty(key))
                            setParamValue(key);
                    }
                }
                else if (btnTemp != null)
                {
                    setParamValue(btnTemp.Name);
                }
            }
            foreach (var item in tabPage4.Controls)
            {
                NumericUpDown nudTemp = item as NumericUpDown;
                Button btnTemp = item as Button;
                if (nudTemp != null)
                {
                    if (nudTemp.Tag != null)
                    {
                        string key = nudTemp.Tag.ToString();
                        if (!string.IsNullOrEmpty(key))
                            setParamValue(key);
                    }
                }
                else if (btnTemp != null)
                {
                    setParamValue(btnTemp.Name);
                }
            }
            setParamValue("PushDirection");//设置选择框
            setParamValue("SealingMode");//设置选择框
            setParamValue("FallbackLength");//赋值方式特殊
        }
    
        #endregion
    }
}
