/*
 * Sends machine parameters to the controller and reads them back, and connects, polls and
 * configures the label printer. When a numeric control is validated, its Name selects a one-byte
 * parameter code, and paramSetting writes that code plus a four-byte value. Remote JSON settings
 * are moved onto the UI thread, set on the same controls, and passed through the same handlers an
 * operator would trigger. The controller and printer values are then read back and posted to the
 * platform. A connect button builds a TCP printer object and starts a background loop that, every
 * ten seconds, reads the printer speed and forwards changes to the controller. The code shares
 * printerHandle, printerStatus, speed, printerModel and the Tag strings of the switch buttons.
 */
using Atlas;
using System.Windows.Forms;
using Main;
using System;
using System.Threading;
using Automation.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TalriVio;
using DorveNor;
using CustomControls;
using System.Text;
using Timer = System.Timers.Timer;
using ZenteTo;
using static Automation.PostHelper;

namespace Automation
{
    public partial class MainForm : Form
    {
        #region 参数设置
        /// <summary>
        /// Runs when a numeric control has been validated. It is also called directly, with e null,
        /// after code changes a control's Value. Every controller parameter goes out with the same
        /// two-byte command 0x00,0x0C, so only the first data byte tells the settings apart.
        /// </summary>
        private void numericUpDown_Validated(object sender, EventArgs e)
        {
            try
            {
                // The controller link is checked before the sender is inspected. So nudPrintSpeed,
                // which goes to the printer and not the controller, is also refused when the
                // controller is unreachable.
                if (!CheckConnect())
                {
                    MessageBox.Show(language.BalerConnectFailed);
                    return;
                }
                // The cast throws InvalidCastException for any sender that is not a NumericUpDown,
                // and the catch below turns that into a message box.
                var num = (NumericUpDown)sender;
                // Payload layout: byte 0 is the parameter code and bytes 1 to 4 hold the integer
                // from ConvertUtil.Int_4byte. Array.Copy copies bytes.Length bytes starting at
                // offset 1, so the array holds a result of at most four bytes.
                var data = new byte[5];
                #region 袋子长度设置
                // A Name not listed here falls through the switch, and nothing is sent. The codes
                // used are 0x00 to 0x12, 0x14, 0x16 and 0x19 to 0x1C. paramSetting_MQTT sends 0x18
                // with this same command as the data of its 获取生产总数 query.
                switch (num.Name)
                {
                    case "nudBagLength":
                        // Casting the decimal Value to int drops any fractional part toward zero,
                        // so 12.9 is sent as 12.
                        int length = (int)num.Value;
                        data[0] = 0x00;
                        var bytes = ConvertUtil.Int_4byte(length);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        // The bag length is written first. The fallback adjustment below runs only
                        // after this call returns.
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "袋子长度设置");
                        // Worked cases: a length of 450 or more sets the fallback control to 20,
                        // exactly 300 sets it to 70, and any other length, such as 400, leaves it
                        // as it is. If 20 or 70 lies outside nudFallbackLength's Minimum and
                        // Maximum, the setter throws, and the catch reports it after the bag
                        // length has already gone out.
                        if (length >= 450)
                        {
                            nudFallbackLength.Value = 20;
                        }
                        else if (length == 300)
                        {
                            nudFallbackLength.Value = 70;
                        }
                        // Assigning Value in code does not raise Validated, so the handler is
                        // called again by hand. The fallback length is resent on every bag length
                        // change, even when neither branch above changed it, and the nested call
                        // repeats the connection check. Example: a length of 450 sends code 0x00
                        // with 450, then code 0x02 with 20.
                        numericUpDown_Validated(nudFallbackLength, null);//设置完袋子长度后直接发送回退长度最新数值
                        break;
                    #endregion
                    #region 封口位置设置
                    case "nudSealingPosition":
                        data[0] = 0x01;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "封口位置设置");
                        break;
                    #endregion
                    #region 回退长度设置
                    case "nudFallbackLength":
                        data[0] = 0x02;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "回退长度设置");
                        break;
                    #endregion
                    #region 加热时间设置
                    case "nudHeatingTime":
                        data[0] = 0x03;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "加热时间设置");
                        break;
                    #endregion
                    #region 光栅灵敏度设置
                    case "nudGratingSensitivity":
                        data[0] = 0x05;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "光栅灵敏度设置");
                        break;
                    #endregion
                    #region 推包时间设置
                    case "nudPushTime":
                        data[0] = 0x06;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "推包时间设置");
                        break;
                    #endregion
                    #region 推杆位置设置
                    case "nudPushrodPosition":
                        data[0] = 0x07;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "推杆位置设置");
                        break;
                    #endregion
                    #region 压合时间设置
                    case "nudPressingTime":
                        data[0] = 0x08;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "压合时间设置");
                        break;
                    #endregion
                    #region 延时封口设置
                    case "nudDelayedSealing":
                        data[0] = 0x09;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "延时封口设置");
                        break;
                    #endregion
                    #region 首件加热设置
                    case "nudFirstPieceHeating":
                        // First-piece heating uses code 0x04 although its case comes after 0x09.
                        // The order of the cases has no effect; only the code byte matters.
                        data[0] = 0x04;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "首件加热设置");
                        break;
                    #endregion
                    #region 推包速度
                    case "nudPushSpeed":
                        // Push speed uses 0x16, which lies outside the run of consecutive codes in
                        // the cases around it. The MQTT key PushingSpeed also ends up here.
                        data[0] = 0x16;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "推包速度");
                        break;
                    #endregion
                    #region 出袋速度设置
                    case "nudBagDischargeSpeed":
                        data[0] = 0x0a;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "出袋速度设置");
                        break;
                    #endregion
                    #region 回卷速度设置
                    case "nudRewindSpeed":
                        data[0] = 0x0b;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "回卷速度设置");
                        break;
                    #endregion
                    #region 拉断速度设置
                    case "nudBreakingSpeed":
                        data[0] = 0x0c;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "拉断速度设置");
                        break;
                    #endregion
                    #region 放膜速度设置
                    case "nudFilmReleaseSpeed":
                        data[0] = 0x0d;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "放膜速度设置");
                        break;
                    #endregion
                    #region 放膜加速度设置
                    case "nudFilmReleaseAcceleration":
                        data[0] = 0x0e;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "放膜加速度设置");
                        break;
                    #endregion
                    #region 放膜减速度设置
                    case "nudFilmReleaseDeceleration":
                        data[0] = 0x0f;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "放膜减速度设置");
                        break;
                    #endregion
                    #region 压袋吹气设置
                    case "nudBagBlowing":
                        data[0] = 0x10;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "压袋吹气设置");
                        break;
                    #endregion
                    #region 吹气开袋设置
                    case "nudBlowAir":
                        data[0] = 0x11;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "吹气开袋设置");
                        break;
                    #endregion
                    #region 延时开袋设置
                    case "nudDelayedBagOpening":
                        data[0] = 0x12;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "延时开袋设置");
                        break;
                    #endregion
                    #region 推杆调试设置
                    case "nudPushrodTest":
                        // Codes 0x13 and 0x15 are used by no case in this switch.
                        data[0] = 0x14;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "推杆调试设置");
                        break;
                    #endregion
                    #region 剥离长度设置
                    case "nudStrippingLength":
                        data[0] = 0x19;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "剥离长度设置");
                        break;
                    #endregion
                    #region 剥离机速度设置
                    case "nudMatchingSpeed":
                        // The MQTT key MatchingSpeed also ends up here, through paramSetting_MQTT
                        // setting nudMatchingSpeed and calling this handler.
                        data[0] = 0x1A;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "配合速度设置");
                        break;
                    #endregion
                    #region 首件加热设置次数
                    case "nudFirstPieceHeatingNum":
                        data[0] = 0x1B;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "首件加热次数设置");
                        break;
                    #endregion
                    #region 首件检查停机延时时间设置
                    case "nudFirstPieceTimeout":
                        data[0] = 0x1C;
                        bytes = ConvertUtil.Int_4byte((int)num.Value);
                        Array.Copy(bytes, 0, data, 1, bytes.Length);
                        paramSetting(new byte[] { 0x00, 0x0C }, data, "首件检查停机延时设置");
                        break;
                    #endregion
                    #region 打印机打印速度设置
                    // Print speed does not use the five-byte payload or the controller command. It
                    // is written to the printer as the text of the decimal value, under the key
                    // "speed".
                    case "nudPrintSpeed":
                        // A missing or disconnected printer makes the method return quietly,
                        // unless isPrinterPage is true, in which case ConnectError is shown.
                        if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                        {
                            if (isPrinterPage)
                                MessageBox.Show(language.ConnectError);
                            return;
                        }
                        // The encoding and key are passed to printerHandle.SetValueParam;
                        // paramSetting_MQTT writes the PrintSpeed key to the printer through this
                        // same key.
                        printerHandle.SetValueParam(Encoding.UTF8, "speed", num.Value.ToString());
                        break;
                        #endregion
                }
            }
            catch (Exception ex)
            {
                // When a remote setting arrives through paramSetting_MQTT, a failure here also
                // opens a message box on the machine.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Tab切换事件获取机器参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Without a controller link, the tab still changes, but no parameters are
                // requested.
                if (!CheckConnect())
                {
                    MessageBox.Show(language.BalerConnectFailed);
                    return;
                }
                // GetParam is queued with BeginInvoke instead of being called here, so it runs
                // after this event handler has returned and reads the SelectedIndex of the tab now
                // shown.
                Action action = () =>
                {
                    GetParam();
                };
                // If the form has no window handle yet, the query is skipped and nothing is
                // queued.
                if (IsHandleCreated)
                    BeginInvoke(action);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// tab顺序
        /// 0--待机页面；
        /// 1--首页；
        /// 2--系统设置页面；
        /// 3--厂家页面；
        /// 4--硬件调试界面;
        /// </summary>
        public void GetParam()
        {
            // If the pause switch's Tag reads true, its click handler runs once before querying,
            // through the same path as a user click. bool.Parse sits outside the try, so a Tag
            // other than "true" or "false" throws to the caller.
            if (bool.Parse(btnPauseDevice.Tag.ToString()))
            {
                // The handler gets null EventArgs, like the other direct handler calls in this
                // file.
                SwitchButton_Click(btnPauseDevice, null);
            }
            try
            {
                // Only tab indices 2 and 3 trigger queries; every other tab does nothing here.
                // Both use command 0x00,0x0E and differ only in the single data byte: 0x01 for tab
                // 2 and 0x02 for tab 3.
                switch (SwitchTabs.SelectedIndex)
                {
                    case 2:
                        paramGetting(new byte[] { 0x00, 0x0E }, new byte[] { 0x01 }, "查询参数设置");
                        break;
                    case 3:
                        // The controller query is sent before the printer check, so it goes out
                        // even when the printer part below returns early.
                        paramGetting(new byte[] { 0x00, 0x0E }, new byte[] { 0x02 }, "厂家参数");
                        #region 打印机参数
                        if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                        {
                            if (isPrinterPage)
                                MessageBox.Show(language.Error6);
                            return;
                        }
                        // The model name is read into a 20-byte buffer under key 4, decoded as
                        // ASCII, and has its NUL padding removed. paramSetting_MQTT and StatusLoop
                        // repeat this read, and each one overwrites the shared printerModel field.
                        byte[] model = new byte[20];
                        printerHandle.GetKeyParam((byte)0, 4, ref model);
                        printerModel = Encoding.ASCII.GetString(model).Replace("\0", "");
                        // For model iQ4, the speed comes from key 202 as a two-byte integer, which
                        // BitConverter reads in the machine's byte order. Any other model is asked
                        // for the text parameter "speed".
                        if ("iQ4" == printerModel)
                        {
                            byte[] speedBytes = new byte[2];
                            printerHandle.GetKeyParam((byte)0, 202, ref speedBytes);
                            // A value outside the control's Minimum and Maximum throws. The catch
                            // below shows that and every other failure.
                            nudPrintSpeed.Value = BitConverter.ToInt16(speedBytes, 0);
                        }
                        else
                        {
                            var speedText = GetPrinterParam("speed");
                            // GetPrinterParam returns an empty string when five reads give
                            // nothing, and then the control keeps its previous value. Non-numeric
                            // text makes int.Parse throw into the catch.
                            if (!string.IsNullOrEmpty(speedText))
                                nudPrintSpeed.Value = int.Parse(speedText);
                        }
                        break;
                        #endregion
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 按钮状态设置
        /// <summary>
        /// Keeps a switch button's state in two places: the image shown and the Tag string "true"
        /// or "false". Other code reads that Tag back: GetParam with bool.Parse, and
        /// paramSetting_MQTT as the uploaded value. So the Tag must stay one of these two strings.
        /// </summary>
        private void setButton(Button button, bool status)
        {
            if (status)
            {
                button.BackgroundImage = Properties.Resources.SlideSwitch_S;
                button.Tag = "true";
            }
            else
            {
                button.BackgroundImage = Properties.Resources.SlideSwitch_n;
                button.Tag = "false";
            }
        }
        #endregion

        #region 上位机设置参数
        /// <summary>
        /// Takes a JSON message and hands its Command dictionary to paramSetting_MQTT. That method
        /// writes to controls, so it must run on the UI thread.
        /// </summary>
        private void OnMessageReceived(string msg)
        {
            // Deserialization runs on the thread that delivered the message, so a JSON error is
            // thrown here, before anything is queued.
            ParamSettings entity = JsonConvert.DeserializeObject<ParamSettings>(msg);

            // BeginInvoke returns at once, so this method does not wait for the settings to be
            // applied or uploaded.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                paramSetting_MQTT(entity.Command);
            }));
        }

        /// <summary>
        /// 参数设置
        /// </summary>
        /// <param name="list"></param>
        private void paramSetting_MQTT(Dictionary<string, string> keyValues)
        {
            try
            {

                // Two passes run over the same dictionary. The first applies every key to the
                // controller or printer, and the second reads the results back and posts them. An
                // exception in either pass jumps to the catch, which ends both: keys after the
                // failing one are not applied, and nothing is uploaded.
                foreach (var keyValue in keyValues)
                {
                    // These fresh, unnamed controls act as markers. Their Name is empty, so after
                    // the switch only the one reassigned to a form control has a non-empty Name,
                    // and that decides which handler runs. A key that matches no case leaves all
                    // three unnamed and does nothing.
                    NumericUpDown num = new NumericUpDown();
                    ComboBox combox = new ComboBox();
                    Button button = new Button();

                    switch (keyValue.Key)
                    {
                        #region 袋子长度设置
                        case "BagLength":
                            num = nudBagLength;
                            // int.Parse throws on non-integer text, and the Value setter throws
                            // outside the control's Minimum and Maximum; either one ends the whole
                            // method through the catch. Example: BagLength "450" sets
                            // nudBagLength, and the handler call after the switch sends it,
                            // followed by a fallback length of 20.
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 封口位置设置
                        case "SealingPosition":
                            num = nudSealingPosition;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 回退长度设置
                        case "FallbackLength":
                            num = nudFallbackLength;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 加热时间设置
                        // Keys are matched case-sensitively and as they stand, for example
                        // "heatingTime" with a lower-case h, and "FirstHeating" for
                        // nudFirstPieceHeating.
                        case "heatingTime":
                            num = nudHeatingTime;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 推包速度
                        case "PushingSpeed":
                            num = nudPushSpeed;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 推包时间设置
                        case "PushTime":
                            num = nudPushTime;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 压合时间设置
                        case "PressingTime":
                            num = nudPressingTime;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 延时封口设置
                        case "DelayedSealing":
                            num = nudDelayedSealing;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 首件加热设置
                        case "FirstHeating":
                            num = nudFirstPieceHeating;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 光栅灵敏度设置
                        case "GratingSensitivity":
                            num = nudGratingSensitivity;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 剥离长度设置
                        case "StrippingLength":
                            num = nudStrippingLength;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 剥离机速度设置
                        case "MatchingSpeed":
                            num = nudMatchingSpeed;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 出袋速度设置
                        case "BagDischargeSpeed":
                            num = nudBagDischargeSpeed;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 回卷速度设置
                        case "RewindSpeed":
                            num = nudRewindSpeed;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 拉断速度设置
                        case "BreakingSpeed":
                            num = nudBreakingSpeed;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 放膜速度设置
                        case "FilmReleaseSpeed":
                            num = nudFilmReleaseSpeed;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 放膜加速度设置
                        case "FilmReleaseAcceleration":
                            num = nudFilmReleaseAcceleration;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 放膜减速度设置
                        case "FilmReleaseDeceleration":
                            num = nudFilmReleaseDeceleration;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 压袋吹气设置
                        case "BagBlowing":
                            num = nudBagBlowing;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 吹气开袋设置
                        case "BlowAir":
                            num = nudBlowAir;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 延时开袋设置
                        case "DelayedBagOpening":
                            num = nudDelayedBagOpening;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion
                        #region 首件加热设置次数
                        case "FirstPieceHeatingNum":
                            num = nudFirstPieceHeatingNum;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 首件检查停机延时时间设置
                        case "FirstPieceTimeout":
                            num = nudFirstPieceTimeout;
                            num.Value = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 推包方向
                        case "PushDirection":
                            combox = cbxPushDirection;
                            // SelectedIndex is set from the number in the message. -1 clears the
                            // selection, and any other index outside the item list throws
                            // ArgumentOutOfRangeException.
                            combox.SelectedIndex = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 封口方式
                        case "SealingMode":
                            combox = cbxSealingMode;
                            combox.SelectedIndex = int.Parse(keyValue.Value);
                            break;
                        #endregion

                        #region 推包开关
                        case "PushPackageStatus":
                            // For the five switch keys, the message value is never read. The
                            // matching button is picked and its click handler is called, whatever
                            // the value says.
                            button = btnBagPushingSwitch;
                            break;
                        #endregion

                        #region 紧包开关
                        case "BagStatus":
                            button = btnTightBag1;
                            break;
                        #endregion

                        #region 面单打印
                        case "FacePrintingStatus":
                            button = btnSheetPrinting;
                            break;
                        #endregion

                        #region 风机常开
                        case "FanContinuous":
                            button = btnFanContinuous;
                            break;
                        #endregion

                        #region 加热开关
                        case "HeatingSwitch":
                            button = btnHeatingSwitch;
                            break;
                        #endregion

                        #region 开机后动作
                        case "ActionAfterStartup"://注意当前需要赋值为小写
                            // Printer keys are written straight to the printer and skip the marker
                            // dispatch below. When the printer is missing or disconnected, they
                            // are dropped without a message and without stopping the loop.
                            if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                            {
                                break;
                            }
                            printerHandle.SetValueParam(Encoding.UTF8, "media_power_up", keyValue.Value.ToLower());
                            break;
                        #endregion

                        #region 重打方式
                        case "ErrorRetype":
                            if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                            {
                                break;
                            }
                            printerHandle.SetValueParam(Encoding.UTF8, "reprint_after_error", keyValue.Value.ToLower());
                            break;
                        #endregion
                        #region 指令集
                        case "TnstructionSet":
                            if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                            {
                                break;
                            }
                            printerHandle.SetValueParam(Encoding.UTF8, "ppl", keyValue.Value.ToLower());
                            break;
                        #endregion
                        #region 打印质量
                        case "PrintDensity":
                            if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                            {
                                break;
                            }
                            // Density and speed are passed on as received, while the three printer
                            // keys above are lower-cased first.
                            printerHandle.SetValueParam(Encoding.UTF8, "density", keyValue.Value);
                            break;
                        #endregion

                        #region 打印速度
                        case "PrintSpeed":
                            if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                            {
                                break;
                            }
                            printerHandle.SetValueParam(Encoding.UTF8, "speed", keyValue.Value);
                            break;
                            #endregion
                    }
                    // At most one of the three markers can have a Name here, so at most one
                    // handler runs per key. Each handler is passed null for its EventArgs.
                    if (!string.IsNullOrEmpty(num.Name))
                    {
                        // This sends the value just assigned. For BagLength, it also resends the
                        // fallback length through the nested call.
                        numericUpDown_Validated(num, null);
                    }
                    else if (!string.IsNullOrEmpty(combox.Name))
                    {
                        ComboBox_SelectedIndexChanged(combox, null);
                    }
                    else if (!string.IsNullOrEmpty(button.Name))
                    {
                        SwitchButton_Click(button, null);
                    }
                }
                #region "获取最新数据"
                // These flags make each upload happen at most once per message, however many
                // matching keys the message holds. A flag is set only after a successful reply, so
                // a failed upload is retried at the next matching key. Example: BagLength and
                // PushTime with a failing first post give two full query-and-post rounds.
                bool baleruploaded = false;
                bool printeruploaded = false;
                foreach (var keyValue in keyValues)
                {
                    switch (keyValue.Key)
                    {
                        case "BagLength":
                        case "SealingPosition":
                        case "FallbackLength":
                        case "heatingTime":
                        case "PushingSpeed":
                        case "PushTime":
                        case "PressingTime":
                        case "DelayedSealing":
                        case "FirstHeating":
                        case "GratingSensitivity":
                        case "PushDirection":
                        case "SealingMode":
                        case "PushPackageStatus":
                        case "BagStatus":
                        case "FacePrintingStatus":
                        case "BagDischargeSpeed":
                        case "RewindSpeed":
                        case "BreakingSpeed":
                        case "FilmReleaseSpeed":
                        case "FilmReleaseAcceleration":
                        case "FilmReleaseDeceleration":
                        case "BagBlowing":
                        case "BlowAir":
                        case "DelayedBagOpening":
                        case "StrippingLength":
                        case "MatchingSpeed":
                        case "FirstPieceHeatingNum":
                        case "FirstPieceTimeout":
                        case "FanContinuous":
                        case "HeatingSwitch":
                            if (baleruploaded)
                                break;
                            // Three queries go out: the two parameter groups that GetParam also
                            // requests, and the 获取生产总数 request, sent with command 0x00,0x0C and
                            // data 0x18.
                            paramGetting(new byte[] { 0x00, 0x0E }, new byte[] { 0x01 }, "查询参数设置");
                            paramGetting(new byte[] { 0x00, 0x0E }, new byte[] { 0x02 }, "厂家参数");
                            paramGetting(new byte[] { 0x00, 0x0C }, new byte[] { 0x18 }, "获取生产总数");
                            // This runs on the UI thread, so the 2000 ms sleep freezes the form.
                            // The controls are read only after the pause.
                            Thread.Sleep(2000);
                            // The upload body has the form {"SerialService": {...}} and holds
                            // every controller value on the form, not only the keys in the
                            // message. Switch states are sent as their Tag strings, and combo
                            // boxes as their selected index.
                            JObject param = new JObject();
                            JObject serialService = new JObject();
                            addParamJobject("PushPackageStatus", btnBagPushingSwitch.Tag.ToString(), ref serialService);
                            addParamJobject("PushDirection", cbxPushDirection.SelectedIndex.ToString(), ref serialService);
                            addParamJobject("BagStatus", btnTightBag1.Tag.ToString(), ref serialService);
                            addParamJobject("SealingMode", cbxSealingMode.SelectedIndex.ToString(), ref serialService);
                            addParamJobject("FacePrintingStatus", btnSheetPrinting.Tag.ToString(), ref serialService);
                            addParamJobject("BagDischargeSpeed", nudBagDischargeSpeed.Value.ToString(), ref serialService);
                            addParamJobject("RewindSpeed", nudRewindSpeed.Value.ToString(), ref serialService);
                            addParamJobject("BreakingSpeed", nudBreakingSpeed.Value.ToString(), ref serialService);
                            addParamJobject("FilmReleaseSpeed", nudFilmReleaseSpeed.Value.ToString(), ref serialService);
                            addParamJobject("FilmReleaseAcceleration", nudFilmReleaseAcceleration.Value.ToString(), ref serialService);
                            addParamJobject("FilmReleaseDeceleration", nudFilmReleaseDeceleration.Value.ToString(), ref serialService);
                            addParamJobject("BagBlowing", nudBagBlowing.Value.ToString(), ref serialService);
                            addParamJobject("BlowAir", nudBlowAir.Value.ToString(), ref serialService);
                            addParamJobject("DelayedBagOpening", nudDelayedBagOpening.Value.ToString(), ref serialService);
                            addParamJobject("StrippingLength", nudStrippingLength.Value.ToString(), ref serialService);
                            addParamJobject("MatchingSpeed", nudMatchingSpeed.Value.ToString(), ref serialService);
                            addParamJobject("FirstPieceHeatingNum", nudFirstPieceHeatingNum.Value.ToString(), ref serialService);
                            addParamJobject("FirstPieceTimeout", nudFirstPieceTimeout.Value.ToString(), ref serialService);

                            addParamJobject("BagLength", nudBagLength.Value.ToString(), ref serialService);
                            addParamJobject("SealingPosition", nudSealingPosition.Value.ToString(), ref serialService);
                            addParamJobject("FallbackLength", nudFallbackLength.Value.ToString(), ref serialService);
                            addParamJobject("heatingTime", nudHeatingTime.Value.ToString(), ref serialService);
                            addParamJobject("GratingSensitivity", nudGratingSensitivity.Value.ToString(), ref serialService);
                            addParamJobject("PushTime", nudPushTime.Value.ToString(), ref serialService);
                            addParamJobject("PressingTime", nudPressingTime.Value.ToString(), ref serialService);
                            addParamJobject("DelayedSealing", nudDelayedSealing.Value.ToString(), ref serialService);
                            addParamJobject("FirstHeating", nudFirstPieceHeating.Value.ToString(), ref serialService);
                            addParamJobject("PushingSpeed", nudPushSpeed.Value.ToString(), ref serialService);
                            addParamJobject("FanContinuous", btnFanContinuous.Tag.ToString(), ref serialService);
                            addParamJobject("HeatingSwitch", btnHeatingSwitch.Tag.ToString(), ref serialService);
                            param.Add("SerialService", serialService);
                            // PostPlatform returns the reply text, which is parsed as TimeResult.
                            // Success needs all three of: code 200, status true, and msg exactly
                            // "success".
                            string result = PostPlatform(urlAttributeInfo, JsonConvert.SerializeObject(param));
                            TimeResult res = JsonConvert.DeserializeObject<TimeResult>(result);
                            if (res.code == 200 && res.status && res.msg == "success")
                            {
                                baleruploaded = true;
                                SimpleLog_sdk.CommunicateLog("上传打包机参数成功");
                            }
                            else
                            {
                                // The reply object is put into the log text by string.Format, so
                                // what appears depends on TimeResult's ToString.
                                SimpleLog_sdk.ExceptionLog(string.Format("上传打包机参数失败，接口回复：{0}", res));
                            }
                            break;
                        #region 打印机参数
                        case "ErrorRetype":
                        case "TnstructionSet":
                        case "PrintDensity":
                        case "PrintSpeed":
                        case "ActionAfterStartup":
                            if (printeruploaded)
                                break;
                            // param, serialService, result and res are declared in the section
                            // above. A switch section's locals are in scope across the whole
                            // switch block, so this section reuses them after giving them fresh
                            // values.
                            param = new JObject();
                            serialService = new JObject();
                            // GetPrinterParam yields an empty string when five reads give nothing.
                            // For density and for a non-iQ4 speed, int.Parse then throws, and the
                            // catch ends the method without posting.
                            addParamJobject("TnstructionSet", GetPrinterParam("ppl").ToLower(), ref serialService);
                            addParamJobject("PrintDensity", int.Parse(GetPrinterParam("density")), ref serialService);
                            byte[] model = new byte[20];
                            printerHandle.GetKeyParam((byte)0, 4, ref model);
                            printerModel = Encoding.ASCII.GetString(model).Replace("\0", "");
                            if ("iQ4" == printerModel)
                            {
                                byte[] speedBytes = new byte[2];
                                printerHandle.GetKeyParam((byte)0, 202, ref speedBytes);
                                addParamJobject("PrintSpeed", BitConverter.ToInt16(speedBytes, 0), ref serialService);
                            }
                            else
                                addParamJobject("PrintSpeed", int.Parse(GetPrinterParam("speed")), ref serialService);
                            addParamJobject("ErrorRetype", GetPrinterParam("reprint_after_error").ToLower(), ref serialService);
                            // Mileage comes back from GetPrinterParam already scaled, as a
                            // two-decimal string. The key "Mileaget" is sent as it stands.
                            addParamJobject("Mileaget", GetPrinterParam("mileage").ToLower(), ref serialService);
                            addParamJobject("ActionAfterStartup", GetPrinterParam("media_power_up").ToLower(), ref serialService);
                            param.Add("SerialService", serialService);
                            result = PostPlatform(urlAttributeInfo, JsonConvert.SerializeObject(param));
                            res = JsonConvert.DeserializeObject<TimeResult>(result);
                            if (res.code == 200 && res.status && res.msg == "success")
                            {
                                printeruploaded = true;
                                SimpleLog_sdk.CommunicateLog("上传打印机参数成功");
                            }
                            else
                            {
                                SimpleLog_sdk.ExceptionLog(string.Format("上传打印机参数失败，接口回复：{0}", res));
                            }
                            break;
                            #endregion
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Failures in this method are only logged, with no message box, and the log line
                // carries the exception message.
                SimpleLog_sdk.ExceptionLog("处理物联网设置异常：" + ex.Message);
            }
        }
        #endregion
        #region 连接打印机
        /// <summary>
        /// Connects the label printer over TCP to an address chosen in FormPrinterConnect. When
        /// printerStatus is already true, it only refreshes the indicator, shows BalerConnected and
        /// returns. The connect itself is queued with BeginInvoke, so it runs on the UI thread
        /// after this handler has finished.
        /// </summary>
        private void btnPrinterConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if (printerStatus)
                {
                    setConnectStatus(true, btnPrinterStatus);

                    MessageBox.Show(language.BalerConnected);
                    return;
                }

                using (FormPrinterConnect dlg = new FormPrinterConnect())
                {
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    // Cancelling or closing the dialog leaves every field as it was.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        Action connectPrinter = () =>
                        {
                            try
                            {
                                SimpleLog_sdk.CommunicateLog("---连接打印机");
                                // The connection string is "TCP", the IP and the port, joined by
                                // commas.
                                strPrinterSetting = $"TCP,{dlg.IP},{dlg.Port}";
                                // The existing handle is disposed and then given the new printer
                                // object, so every other caller in this file keeps using the same
                                // printerHandle instance.
                                printerHandle.Dispose();
                                PrinterObject printer = PrinterObject.CreatePrinterObject(strPrinterSetting);
                                printerHandle.SetPrinter(printer);
                                // The printer counts as connected from here on; if the controller
                                // check below fails, the catch marks it lost again.
                                printerStatus = true;
                                setConnectStatus(true, btnPrinterStatus);
                                lbPrinterIP.Text = string.Format(language.PrinterAddress + "{0}:{1}", dlg.IP, dlg.Port);

                                // The status loop starts only while statusThread is null, and no
                                // code in this file sets it back to null. Later reconnects
                                // therefore reuse the running loop, which reads the printer
                                // through printerHandle on every round.
                                if (statusThread == null)
                                {
                                    if (!CheckConnect())
                                        throw new Exception(language.BalerConnectFailed);
                                    statusThread = new Thread(StatusLoop);
                                    statusThread.IsBackground = true;
                                    statusThread.Start();
                                }
                            }
                            catch (Exception ex)
                            {
                                // speed is reset to 12, the value StatusLoop also uses after a
                                // failure. So the next poll that reads any other speed sends it to
                                // the controller.
                                printerStatus = false;
                                speed = 12;
                                setConnectStatus(false, btnPrinterStatus);
                                lbPrinterIP.Text = language.PrinterAddress;
                                MessageBox.Show(ex.Message);
                            }
                        };
                        if (IsHandleCreated)
                            BeginInvoke(connectPrinter);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the queued action, such as one from the dialog, get the same
                // reset as failures inside it.
                speed = 12;
                printerStatus = false;
                setConnectStatus(false, btnPrinterStatus);
                lbPrinterIP.Text = language.PrinterAddress;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 打印机速度状态
        /// </summary>
        private void StatusLoop()
        {
            // Runs for the life of the process on a background thread, so it does not keep the
            // application from exiting. Polling happens only while isAllowQuery is true; otherwise
            // it checks again once a second.
            while (true)
            {
                if (isAllowQuery)
                {
                    try
                    {
                        // If printerHandle.printer is null, this line throws, and the catch treats
                        // that like a lost printer.
                        if (printerHandle.printer.IsOpen)
                        {
                            // The printer is open but no longer connected: the UI thread is asked
                            // to clear IsOpen and reset the status display. continue skips any
                            // sleep, so the loop checks again at once and stays in this branch
                            // until the queued action has run.
                            if (!printerHandle.printer.IsConnect)
                            {
                                Action markPrinterLost = () =>
                                {
                                    printerHandle.printer.IsOpen = false;
                                    printerStatus = false;
                                    speed = 12;
                                    setConnectStatus(false, btnPrinterStatus);
                                    lbPrinterIP.Text = language.PrinterAddress;
                                };
                                if (IsHandleCreated)
                                    BeginInvoke(markPrinterLost);
                                continue;
                            }
                            string speedtemp = "";
                            // Up to two attempts are made, and the loop stops at the first reading
                            // that parses as an integer. After two failures, speedtemp keeps the
                            // last reading, which may be empty or non-numeric.
                            for (int i = 0; i < 2; i++)
                            {
                                byte[] model = new byte[20];
                                printerHandle.GetKeyParam((byte)0, 4, ref model);
                                printerModel = Encoding.ASCII.GetString(model).Replace("\0", "");
                                if ("iQ4" == printerModel)
                                {
                                    byte[] speedBytes = new byte[2];
                                    printerHandle.GetKeyParam((byte)0, 202, ref speedBytes);
                                    speedtemp = BitConverter.ToInt16(speedBytes, 0).ToString();
                                }
                                else
                                    speedtemp = GetPrinterParam("speed");
                                if (int.TryParse(speedtemp, out int s))
                                {
                                    break;
                                }
                            }
                            // A non-empty reading has three outcomes. Numeric and different from
                            // speed: it is sent. Numeric and equal: nothing happens. Non-numeric:
                            // the loop goes back to the top with no sleep. Example: with speed 12,
                            // a reading of "8" sets speed to 8 and sends one byte 0x08; the next
                            // reading of "8" sends nothing.
                            if (!string.IsNullOrEmpty(speedtemp))
                            {
                                SimpleLog_sdk.CommunicateLog("获取到打印机速度：" + speedtemp);
                                if (!int.TryParse(speedtemp, out int rsp))
                                {
                                    continue;
                                }
                                if (speed != rsp)
                                {
                                    speed = rsp;
                                    // isAllowMQTT is set before every speed Send. The speed
                                    // travels as a single byte, so byte.Parse throws for values
                                    // outside 0 to 255, and the catch then marks the printer lost.
                                    isAllowMQTT = true;
                                    //此处注意单独发送速度的时候一定要单独构建buffsend
                                    Send(new byte[] { 0x00, 0x03 }, new byte[] { 0x00, 0x02 }, new byte[] { byte.Parse(speed.ToString()) }, "********同步速度******");
                                }
                            }
                            else
                            {
                                // With no reading at all, the current speed is sent again, every
                                // ten seconds for as long as the reading stays empty. After a
                                // reset, that value is 12.
                                isAllowMQTT = true;
                                Send(new byte[] { 0x00, 0x03 }, new byte[] { 0x00, 0x02 }, new byte[] { byte.Parse(speed.ToString()) }, "********同步速度******");
                            }
                            // The ten-second wait follows a numeric reading or an empty one. A
                            // non-numeric reading has already gone back to the top without
                            // waiting.
                            Thread.Sleep(10000);
                        }
                        else
                        {
                            // 打印机未打开（未连接或已断开）：每秒再看一次
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception marks the printer as lost and resets speed to 12. The loop
                        // keeps running and tries again a second later.
                        printerStatus = false;
                        speed = 12;
                        setConnectStatus(false, btnPrinterStatus);
                        SimpleLog_sdk.ExceptionLog("获取打印机速度异常，错误代码：" + ex.Message);
                        Thread.Sleep(1000);
                    }
                }
                else
                    Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// 获取打印机参数
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetPrinterParam(string key)
        {
            // Reads one printer parameter as text, making up to five attempts in a row with no
            // pause between them. result stays empty unless a read succeeds. An unknown key runs
            // five empty rounds and returns an empty string. StatusLoop calls this on its
            // background thread, and the other callers call it on the UI thread.
            string result = "";
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            string str = "";
            int count = 0;
            try
            {
                while (true)
                {
                    // The loop ends at the first non-empty str, whether or not GetValueParam
                    // reported success. If the call returned false, result is still empty.
                    if (string.IsNullOrEmpty(str) && count < 5)
                    {
                        count++;
                        switch (key)
                        {
                            // For these keys, the key and raw value go to
                            // ParameterMappingHelper.GetParamName, and its return value becomes
                            // the result.
                            case "ppl":
                            case "com_parity":
                            case "com_flow":
                            case "eth_dhcp":
                                if (printerHandle.GetValueParam(key, encoding, out str))
                                {
                                    result = ParameterMappingHelper.GetParamName(key, str);
                                }
                                break;

                            case "com_baud":
                            case "speed":
                            case "density":
                            case "com_wordlength":
                            case "eth_ip":
                            case "eth_mask":
                            case "eth_gateway":
                            case "eth_mac":
                            case "media_power_up":
                            case "reprint_after_error":
                                if (printerHandle.GetValueParam(key, encoding, out str))
                                {
                                    // Raw values here are trimmed of the three listed control
                                    // characters at both ends only. Any such characters inside the
                                    // text are kept.
                                    result = str.Trim(new char[] { '\u0007', '\0', '\u0012' });
                                }
                                break;

                            case "mileage":
                                if (printerHandle.GetValueParam(key, encoding, out str))
                                {
                                    // The mileage is parsed as a double in the current culture,
                                    // multiplied by 2.54, divided by 100 and formatted with two
                                    // decimals; for example, "1000" gives "25.40". A parse failure
                                    // throws out of the loop.
                                    result = (double.Parse(str) * 2.54 / 100).ToString("0.00");
                                }
                                break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown to the caller. Because this uses throw ex, its stack
                // trace starts again at this line.
                throw ex;
            }
            return result;
        }
        #endregion
    }
}
