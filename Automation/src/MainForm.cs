/*
 * Decodes status frames from the baler and shows them on this form. Fault and warning bit fields
 * become log text and a status label. A single state code repaints the start, stop and reset
 * buttons and sets the flags isStart, isStop, isReset, isButtonStart and isAllowQuery. Parameter
 * records fill NumericUpDown controls, switch buttons and combo boxes. ButtonClick reads those
 * same flags, together with boolException and boolError, before it sends commands through
 * balerHandle or paramSetting. Most decoders wrap their work in an Action and post it with
 * BeginInvoke, so they can be called from a receiving thread; they post nothing while the window
 * handle does not exist.
 */
using Atlas;
using Main;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Automation.Properties;

namespace Automation
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// 截取byte数组从指定位置开始后面的元素组成新的byte数组,含skip位
        /// </summary>
        private void byteSkip(ref byte[] byteSource, int intSkip)
        {
            // Replaces the caller's array with a copy that starts at index intSkip, and the
            // element at intSkip is kept. For example, a 10-byte source with intSkip 3 becomes a
            // 7-byte array holding source[3] through source[9]. If intSkip equals the length, the
            // result is an empty array.
            byte[] bytRet = new byte[0];
            try
            {
                // If intSkip is greater than the length, the size is negative and creating the
                // array throws. A negative intSkip makes Array.Copy throw. Either exception leaves
                // the method.
                bytRet = new byte[byteSource.Length - intSkip];
                Array.Copy(byteSource, intSkip, bytRet, 0, byteSource.Length - intSkip);
            }
            catch (Exception)
            {
                throw;
            }
            // The assignment comes after the try block, so the caller's reference is left
            // unchanged whenever the copy throws.
            byteSource = bytRet;
        }

        /// <summary>
        /// 异常状态
        /// </summary>
        /// <param name="code"></param>
        private void AbnormalStateResults(byte[] code)
        {
            try
            {
                // The whole decode runs on the UI thread. It writes to the status label, to
                // rtbErrorLog and to boolException, and balerWarning also reads and writes these.
                Action action = new Action(() =>
                {

                    string strException = "";
                    // The colour passed to Log starts at 100. It changes to 1 only when no fault
                    // bit is cleared and no warning is active.
                    int color = 100;
                    // Bytes 0 and 1 are read but not checked, and any byte after index 3 is
                    // ignored. In byte 2 only bits 0 to 3 are tested; in byte 3 all eight are. A
                    // bit equal to 0 appends its message, so a set bit means no fault in that
                    // position.
                    for (int i = 0; i < code.Length; i++)
                    {
                        byte[] bytBit = Main.ConvertUtil.toBitArray(code[i]);

                        switch (i)
                        {
                            case 0:
                                break;
                            case 1:
                                break;
                            case 2:
                                // Bit 3 of byte 2 is reported with ErrorMsg12, not with the next
                                // message number.
                                if (bytBit[0] == 0) strException += language.ErrorMsg1 + Environment.NewLine;
                                if (bytBit[1] == 0) strException += language.ErrorMsg2 + Environment.NewLine;
                                if (bytBit[2] == 0) strException += language.ErrorMsg3 + Environment.NewLine;
                                if (bytBit[3] == 0) strException += language.ErrorMsg12 + Environment.NewLine;
                                break;
                            case 3:
                                if (bytBit[0] == 0) strException += language.ErrorMsg4 + Environment.NewLine;
                                if (bytBit[1] == 0) strException += language.ErrorMsg5 + Environment.NewLine;
                                if (bytBit[2] == 0) strException += language.ErrorMsg6 + Environment.NewLine;
                                if (bytBit[3] == 0) strException += language.ErrorMsg7 + Environment.NewLine;
                                if (bytBit[4] == 0) strException += language.ErrorMsg8 + Environment.NewLine;
                                if (bytBit[5] == 0) strException += language.ErrorMsg9 + Environment.NewLine;
                                if (bytBit[6] == 0) strException += language.ErrorMsg10 + Environment.NewLine;
                                if (bytBit[7] == 0) strException += language.ErrorMsg11 + Environment.NewLine;
                                break;

                        }
                    }
                    // The text stays empty when every checked bit is 1. It is also empty when the
                    // frame is shorter than 3 bytes, because then no bit is checked and the frame
                    // counts as normal.
                    if (string.IsNullOrEmpty(strException))
                    {
                        color = 1;
                        strException = language.Normal;
                        boolException = false;
                        // boolError is the warning flag kept by balerWarning. While a warning is
                        // active, clearing the fault still shows the warning label, and the colour
                        // goes back to 100.
                        if (boolError)
                        {
                            color = 100;
                            SetLabelStatus(language.DeviceWaring, false);
                        }
                        else
                            SetLabelStatus(language.DeviceProperly, true);
                    }
                    else
                    {
                        // Any cleared bit sets boolException. ButtonClick then refuses start and
                        // stop with Error2 until a frame with all bits set arrives.
                        SetLabelStatus(language.DeviceAbnormality, false);
                        boolException = true;
                    }
                    // Fault text is always written to rtbErrorLog. The "Normal" text is written
                    // only when no warning is active, so an active warning's entry is not followed
                    // by a normal line.
                    if (!boolException)
                    {
                        if (!boolError)
                            Log(strException, rtbErrorLog, color);
                    }
                    else
                        Log(strException, rtbErrorLog, color);

                    // Both file logs are written for every frame, normal frames included, and the
                    // communicate line adds the resulting boolException value.
                    SimpleLog_sdk.ExceptionLog("Exception", strException);
                    SimpleLog_sdk.CommunicateLog($"---打包机异常：{strException}{boolException.ToString()}");
                });
                // Without a window handle the action is never posted and the frame is lost. The
                // surrounding try only covers creating and posting the action. Anything that
                // throws inside it runs later on the UI thread, outside this catch.
                if (IsHandleCreated)
                    BeginInvoke(action);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 警告
        /// </summary>
        /// <param name="code"></param>
        private void balerWarning(byte[] code)
        {
            // Unlike the other decoders, this one runs straight on the caller's thread and calls
            // SetLabelStatus and Log without posting to the UI thread.
            string strError = "";
            int color = 100;
            // Only bits 0 to 4 of byte 0 are checked; any other byte goes to the default branch.
            // Each bit equal to 0 appends one warning message.
            for (int i = 0; i < code.Length; i++)
            {
                byte[] bytBit = Main.ConvertUtil.toBitArray(code[i]);
                switch (i)
                {
                    case 0:
                        if (bytBit[0] == 0) strError += language.Waring1 + Environment.NewLine;
                        if (bytBit[1] == 0) strError += language.Waring2 + Environment.NewLine;
                        if (bytBit[2] == 0) strError += language.Waring3 + Environment.NewLine;
                        if (bytBit[3] == 0) strError += language.Waring4 + Environment.NewLine;
                        if (bytBit[4] == 0) strError += language.Waring5 + Environment.NewLine;
                        break;
                    default:
                        break;
                }
            }
            // This mirrors AbnormalStateResults with the two flags swapped. When the warning
            // clears while boolException is still set, the label keeps showing the abnormality and
            // the colour stays 100.
            if (string.IsNullOrEmpty(strError))
            {
                color = 1;
                strError = language.Normal;
                boolError = false;
                if (boolException)
                {
                    color = 100;
                    SetLabelStatus(language.DeviceAbnormality, false);
                }
                else
                    SetLabelStatus(language.DeviceProperly, true);
            }
            else
            {
                // boolError set here makes AbnormalStateResults show the warning label instead of
                // "properly" when a fault clears.
                boolError = true;
                SetLabelStatus(language.DeviceWaring, false);
            }
            // Warning text is always logged. The normal text is logged only if no fault is active
            // either.
            if (!boolError)
            {
                if (!boolException)
                    Log(strError, rtbErrorLog, color);
            }
            else
                Log(strError, rtbErrorLog, color);

            // Both file logs are written on every call, whatever the outcome.
            SimpleLog_sdk.ExceptionLog("Error", strError);
            SimpleLog_sdk.CommunicateLog($"---打包机警告：{strError}");
        }

        /// <summary>
        /// 打包机基本状态
        /// </summary>
        /// <param name="code"></param>
        private void StateResults(byte code)
        {
            // The try only covers posting; exceptions inside the posted delegate are not caught
            // here.
            try
            {
                // The state code is applied on the UI thread because it changes button images and
                // text.
                if (IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        string strState = "";
                        // isAllowQuery is cleared for every state code and set again only for 0
                        // and 255. Unknown codes clear it too.
                        isAllowQuery = false;
                        // Codes 0, 1, 2 and 255 change buttons and flags. Codes 3 to 14 only write
                        // a runtime log entry. Any other code changes nothing apart from clearing
                        // isAllowQuery and writing the final communicate log.
                        switch (code)
                        {
                            case 0:
                                //更换状态到空闲
                                isAllowQuery = true;
                                // Code 0 returns every button to its idle look and clears isReset,
                                // isStart and isStop. It also sets isButtonStart, which
                                // ButtonClick requires before it will send start or stop.
                                strState = language.DeviceStart;
                                btnDeviceStop.BackgroundImage = Resources.ButtonBackground;
                                btnDeviceStop.Text = language.DeviceStop;
                                btnDeviceStart.BackgroundImage = Resources.ButtonBackground;
                                btnDeviceStart.Text = language.DeviceRun;
                                btnReset.Text = language.Reset;
                                btnReset.BackgroundImage = Resources.ButtonBackground5;
                                isReset = false;
                                isStart = false;
                                isStop = false;
                                isButtonStart = true;

                                SimpleLog_sdk.RunTimeLog("打包机状态", "空闲");
                                RefreshLog();
                                break;
                            // With isStart true, a later click on start only repaints the button
                            // as running. isStop false still lets a stop click through.
                            case 1:
                                //更换状态到正在运行
                                strState = language.Runing;
                                btnDeviceStart.BackgroundImage = Resources.Button_Green;
                                btnDeviceStart.Text = language.Runing;
                                isReset = false;
                                isStart = true;
                                isStop = false;

                                SimpleLog_sdk.RunTimeLog("打包机状态", "开始运行");
                                RefreshLog();
                                break;
                            // Code 2 sets both isStart and isStop, so start and stop clicks send
                            // nothing until another state code clears them.
                            case 2:
                                //更换状态到准备暂停
                                strState = language.PreparingToStop;
                                btnDeviceStart.BackgroundImage = Resources.Button_Green;
                                btnDeviceStart.Text = language.Runing;
                                btnDeviceStop.BackgroundImage = Resources.Button_Yellow;
                                btnDeviceStop.Text = language.PreparingToStop;
                                isReset = false;
                                isStart = true;
                                isStop = true;

                                SimpleLog_sdk.RunTimeLog("打包机状态", "等待暂停");
                                RefreshLog();
                                break;
                            case 3:
                                //定位中
                                SimpleLog_sdk.RunTimeLog("打包机状态", "定位中");
                                RefreshLog();
                                break;
                            case 4:
                                //贴标中
                                SimpleLog_sdk.RunTimeLog("打包机状态", "贴标中");
                                RefreshLog();
                                break;
                            case 5:
                                //走袋中
                                SimpleLog_sdk.RunTimeLog("打包机状态", "走袋中");
                                RefreshLog();
                                break;
                            case 6:
                                //吹气中
                                SimpleLog_sdk.RunTimeLog("打包机状态", "吹气中");
                                RefreshLog();
                                break;
                            case 7:
                                //等待封口
                                SimpleLog_sdk.RunTimeLog("打包机状态", "等待封口");
                                RefreshLog();
                                break;
                            case 8:
                                //推杆中
                                SimpleLog_sdk.RunTimeLog("打包机状态", "推杆中");
                                RefreshLog();
                                break;
                            case 9:
                                //加热中
                                SimpleLog_sdk.RunTimeLog("打包机状态", "加热中");
                                RefreshLog();
                                break;
                            case 10:
                                SimpleLog_sdk.RunTimeLog("打包机状态", "回退中");
                                RefreshLog();
                                break;
                            case 11:
                                SimpleLog_sdk.RunTimeLog("打包机状态", "回杆中");
                                RefreshLog();
                                break;
                            case 12:
                                SimpleLog_sdk.RunTimeLog("打包机状态", "传送中");
                                RefreshLog();
                                break;
                            case 13:
                                SimpleLog_sdk.RunTimeLog("打包机状态", "等待打印");
                                RefreshLog();
                                break;
                            case 14:
                                SimpleLog_sdk.RunTimeLog("打包机状态", "14，待定义");
                                RefreshLog();
                                break;
                            // Code 255 restores the idle button look but sets isStart and isStop
                            // and clears isButtonStart. ButtonClick therefore answers start and
                            // stop with Error3 until code 0 arrives. strState stays empty here.
                            case 255:
                                //更换状态到准备运行
                                isAllowQuery = true;
                                btnDeviceStop.BackgroundImage = Resources.ButtonBackground;
                                btnDeviceStop.Text = language.DeviceStop;
                                btnDeviceStart.BackgroundImage = Resources.ButtonBackground;
                                btnDeviceStart.Text = language.DeviceRun;
                                btnReset.Text = language.Reset;
                                btnReset.BackgroundImage = Resources.ButtonBackground5;
                                isReset = false;
                                isStart = true;
                                isStop = true;
                                isButtonStart = false;

                                SimpleLog_sdk.RunTimeLog("打包机状态", "启停键未启动");
                                RefreshLog();
                                break;
                            default:
                                break;

                        }

                        // The flags are logged after this update. For codes other than 0, 1 and 2
                        // the state text in this line is empty.
                        SimpleLog_sdk.CommunicateLog($"---打包机状态：{strState}，复位{isReset.ToString()}开始{isStart.ToString()}停止{isStop.ToString()}启停{isButtonStart.ToString()}");
                    }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 设置按钮状态
        /// </summary>
        /// <param name="code"></param>
        private void SetButtonStatus(byte[] code)
        {
            // The new Button is only a placeholder. Every branch that reaches setButton first
            // replaces it with a form control.
            Button button = new Button();
            Action action = new Action(() =>
             {
                 try
                 {
                     // code[0] selects the target and code[1] carries its value. Codes 6 to 15, 17
                     // and 19 to 21 select a switch button. Codes 16 and 18 set a combo box index
                     // directly. Any other code does nothing.
                     int index = code[0];
                     switch (index)
                     {
                         case 6:
                             button = btnRubberWheelForward;
                             break;
                         case 7:
                             button = btnRubberWheelReversal;
                             break;
                         case 8:
                             button = btnPushRodSwitch;
                             break;
                         case 9:
                             button = btnSealingHeating;
                             break;
                         case 10:
                             button = btnRubberWheelSwitch;
                             break;
                         case 11:
                             button = btnPushingTransport;
                             break;
                         case 12:
                             button = btnBlowAir;
                             break;
                         case 13:
                             button = btnTightBag;
                             break;
                         case 14:
                             button = btnFanSwitch;
                             break;
                         case 15:
                             button = btnBagPushingSwitch;
                             break;
                         case 16:
                             // An index outside the combo box's item range throws
                             // ArgumentOutOfRangeException. That exception is caught below and
                             // only logged.
                             cbxPushDirection.SelectedIndex = code[1];
                             return;
                         case 17:
                             button = btnTightBag1;
                             break;
                         case 18:
                             cbxSealingMode.SelectedIndex = code[1];
                             return;
                         case 19:
                             button = btnSheetPrinting;
                             break;
                         case 20:
                             button = btnFanContinuous;
                             break;
                         case 21:
                             button = btnHeatingSwitch;
                             break;
                         default:
                             return;
                     }
                     // Only a value of exactly 1 turns the switch on; 0, 2 or any other value
                     // turns it off.
                     if (code[1] == 1)
                         setButton(button, true);
                     else
                         setButton(button, false);
                 }
                 catch (Exception ex)
                 {
                     // A frame shorter than 2 bytes also ends here, through an index exception,
                     // and no control is changed.
                     SimpleLog_sdk.ExceptionLog("获取参数异常" + ex.Message);
                 }


             });
            if (IsHandleCreated)
                BeginInvoke(action);
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="code"></param>
        private void SetParamTextbox(byte[] code)
        {
            // The frame is one control byte followed by four value bytes, and ByteArrayToInt turns
            // those four bytes into the number.
            try
            {
                Action action = new Action(() =>
                 {
                     try
                     {
                         NumericUpDown nuds = new NumericUpDown();
                         // Codes 7, 19 and 21, and any code above 28, reach the default branch and
                         // change nothing.
                         int index = code[0];
                         switch (index)
                         {
                             case 0:
                                 nuds = nudBagLength;
                                 break;
                             case 1:
                                 nuds = nudSealingPosition;
                                 break;
                             case 2:
                                 nuds = nudFallbackLength;
                                 break;
                             case 3:
                                 nuds = nudHeatingTime;
                                 break;
                             case 4:
                                 nuds = nudFirstPieceHeating;
                                 break;
                             case 5:
                                 nuds = nudGratingSensitivity;
                                 break;
                             case 6:
                                 nuds = nudPushTime;
                                 break;
                             case 8:
                                 nuds = nudPressingTime;
                                 break;
                             case 9:
                                 nuds = nudDelayedSealing;
                                 break;
                             case 10:
                                 nuds = nudBagDischargeSpeed;
                                 break;
                             case 11:
                                 nuds = nudRewindSpeed;
                                 break;
                             case 12:
                                 nuds = nudBreakingSpeed;
                                 break;
                             case 13:
                                 nuds = nudFilmReleaseSpeed;
                                 break;
                             case 14:
                                 nuds = nudFilmReleaseAcceleration;
                                 break;
                             case 15:
                                 nuds = nudFilmReleaseDeceleration;
                                 break;
                             case 16:
                                 nuds = nudBagBlowing;
                                 break;
                             case 17:
                                 nuds = nudBlowAir;
                                 break;
                             case 18:
                                 nuds = nudDelayedBagOpening;
                                 break;
                             case 20:
                                 nuds = nudPushrodTest;
                                 break;
                             case 22:
                                 nuds = nudPushSpeed;
                                 break;
                             case 23:
                                 // Code 23 carries the production count. It is always shown in
                                 // lbProduceCount, and the packing arithmetic runs only while
                                 // BalerBagStatus is 1.
                                 lbProduceCount.Text = Main.ConvertUtil.ByteArrayToInt(code.Skip(1).Take(4).ToArray()).ToString();
                                 if (BalerBagStatus == 1)
                                 {
                                     //--------比较数值大小获得单次数量
                                     currentPackingCount = int.Parse(lbProduceCount.Text);
                                     // A baseline of 0 means none has been taken yet. The first
                                     // count becomes the baseline and BagPackingCount starts at 0.
                                     // lastPackingCount is not changed again in this method.
                                     if (lastPackingCount == 0)
                                     {
                                         lastPackingCount = currentPackingCount;
                                         BagPackingCount = 0;
                                     }
                                     else
                                     {
                                         // The count is measured from the baseline, not from the
                                         // previous frame. With a baseline of 120, a reading of
                                         // 135 gives 15 and a reading of 140 gives 20.
                                         BagPackingCount = currentPackingCount - lastPackingCount;
                                     }
                                     //----每满10个时更新后台数据
                                     if (BagPackingCount != 0 && BagPackingCount % 10 == 0)
                                     {
                                         if (!getBalerConsume(BagPackingCount, true))
                                         {
                                             // This posts the stop click with BeginInvoke, so the
                                             // stop runs after this action returns. ButtonClick
                                             // can still refuse it when boolException is set or
                                             // isButtonStart is false.
                                             ButtonClick(btnDeviceStop, null);
                                             MessageBox.Show(language.UpdateDataError);
                                         }
                                     }

                                     SimpleLog_sdk.ExceptionLog($"打包机数量：{currentPackingCount.ToString()}，当前计数{BagPackingCount.ToString()}");


                                 }
                                 return;
                             case 24:
                                 // Code 24 stores the total count as text in totalProduceCount. No
                                 // control is updated.
                                 totalProduceCount = Main.ConvertUtil.ByteArrayToInt(code.Skip(1).Take(4).ToArray()).ToString();
                                 return;
                             case 25:
                                 nuds = nudStrippingLength;
                                 break;
                             case 26:
                                 nuds = nudMatchingSpeed;
                                 break;
                             case 27:
                                 nuds = nudFirstPieceHeatingNum;
                                 break;
                             case 28:
                                 nuds = nudFirstPieceTimeout;
                                 break;
                             default:
                                 return;
                         }

                         // NumericUpDown.Value throws ArgumentOutOfRangeException for a number
                         // outside Minimum to Maximum. The control then keeps its old value and
                         // the catch below logs the error.
                         nuds.Value = Main.ConvertUtil.ByteArrayToInt(code.Skip(1).Take(4).ToArray());
                     }
                     catch (Exception ex)
                     {
                         SimpleLog_sdk.ExceptionLog("获取参数异常" + ex.Message);
                         // This line reads bytes 1 to 4 as hexadecimal so the raw value that
                         // failed appears in the log.
                         SimpleLog_sdk.ExceptionLog($"获取数据异常：控制位{code[0]},数据：{code[1].ToString("x2")} {code[2].ToString("x2")} {code[3].ToString("x2")} {code[4].ToString("x2")}");
                     }
                 });
                // Without a window handle the frame is dropped. The outer catch below only covers
                // creating and posting the action.
                if (IsHandleCreated)
                    BeginInvoke(action);
            }
            catch (Exception)
            {
                SimpleLog_sdk.ExceptionLog($"获取数据异常：控制位{code[0]},数据：{code[1].ToString("x2")} {code[2].ToString("x2")} {code[3].ToString("x2")} {code[4].ToString("x2")}");
            }

        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="code"></param>
        private void SetParamAll(byte[] code)
        {
            // index and isSetBagLength are captured by the lambda. index carries the position
            // through the loop, and the catch handler also reads it to report the record where
            // parsing stopped.
            int index = 0;
            //避免出现相同控制码参数影响覆盖使用
            bool isSetBagLength = false;//单张面单长度
            try
            {
                Action action = new Action(() =>
                 {
                     try
                     {
                         // The buffer is read as a run of 5-byte records, each a control byte plus
                         // four value bytes. For example, [3,a,b,c,d,22,e,f,g,h] sets
                         // nudHeatingTime from a to d and index becomes 5. nudPushSpeed is then
                         // set from e to h and index becomes 10, which ends the loop.
                         while (index < code.Length)
                         {
                             NumericUpDown nuds = new NumericUpDown();
                             bool isNum = true;
                             int ControlNum = code[index];
                             switch (ControlNum)
                             {
                                 case 0:
                                     // Only the first record with control byte 0 sets
                                     // nudBagLength. Any later one in the same buffer is stepped
                                     // over, 5 bytes at a time.
                                     if (isSetBagLength)
                                     {
                                         index += 5;
                                         continue;
                                     }
                                     nuds = nudBagLength;
                                     isSetBagLength = true;
                                     break;
                                 case 1:
                                     nuds = nudSealingPosition;
                                     break;
                                 case 2:
                                     nuds = nudFallbackLength;
                                     break;
                                 case 3:
                                     nuds = nudHeatingTime;
                                     break;
                                 case 4:
                                     nuds = nudFirstPieceHeating;
                                     break;
                                 case 5:
                                     nuds = nudGratingSensitivity;
                                     break;
                                 case 6:
                                     nuds = nudPushTime;
                                     break;
                                 case 7:
                                     // Codes 7, 19 and 21 are consumed as full records but nothing
                                     // is set.
                                     index += 5;
                                     continue;
                                 case 8:
                                     nuds = nudPressingTime;
                                     break;
                                 case 9:
                                     nuds = nudDelayedSealing;
                                     break;
                                 case 10:
                                     nuds = nudBagDischargeSpeed;
                                     break;
                                 case 11:
                                     nuds = nudRewindSpeed;
                                     break;
                                 case 12:
                                     nuds = nudBreakingSpeed;
                                     break;
                                 case 13:
                                     nuds = nudFilmReleaseSpeed;
                                     break;
                                 case 14:
                                     nuds = nudFilmReleaseAcceleration;
                                     break;
                                 case 15:
                                     nuds = nudFilmReleaseDeceleration;
                                     break;
                                 case 16:
                                     nuds = nudBagBlowing;
                                     break;
                                 case 17:
                                     nuds = nudBlowAir;
                                     break;
                                 case 18:
                                     nuds = nudDelayedBagOpening;
                                     break;
                                 case 19:
                                 case 21:
                                     index += 5;
                                     continue;
                                 case 20:
                                     nuds = nudPushrodTest;
                                     break;
                                 case 22:
                                     nuds = nudPushSpeed;
                                     break;
                                 case 23:
                                     // Unlike SetParamTextbox, code 23 here only updates the
                                     // label. BagPackingCount is not computed and getBalerConsume
                                     // is not called.
                                     lbProduceCount.Text = Main.ConvertUtil.ByteArrayToInt(code.Skip(1 + index).Take(4).ToArray()).ToString();
                                     index += 5;
                                     continue;
                                 case 24:
                                     totalProduceCount = Main.ConvertUtil.ByteArrayToInt(code.Skip(1 + index).Take(4).ToArray()).ToString();
                                     index += 5;
                                     continue;
                                 case 25:
                                     nuds = nudStrippingLength;
                                     break;
                                 case 26:
                                     nuds = nudMatchingSpeed;
                                     break;
                                 case 27:
                                     nuds = nudFirstPieceHeatingNum;
                                     break;
                                 case 28:
                                     nuds = nudFirstPieceTimeout;
                                     break;
                                 // Codes not in the numeric table fall through to the switch and
                                 // combo-box table below.
                                 default:
                                     isNum = false;
                                     break;
                             }
                             if (isNum)
                             {
                                 try
                                 {
                                     // If the value is out of the control's range, the inner catch
                                     // still advances 5 bytes, so one bad value does not stop the
                                     // records after it.
                                     nuds.Value = Main.ConvertUtil.ByteArrayToInt(code.Skip(1 + index).Take(4).ToArray());
                                     index += 5;
                                 }
                                 catch (Exception)
                                 {
                                     index += 5;
                                 }
                             }
                             else
                             {
                                 Button button = new Button();
                                 bool isBoolean = true;
                                 switch (ControlNum)
                                 {
                                     case 29:
                                         button = btnBagPushingSwitch;
                                         break;
                                     case 30:
                                         // An index out of range here throws before index
                                         // advances. The outer catch then ends the loop and the
                                         // remaining records are not applied.
                                         cbxPushDirection.SelectedIndex = Main.ConvertUtil.ByteArrayToInt(code.Skip(1 + index).Take(4).ToArray());
                                         index += 5;
                                         continue;
                                     case 31:
                                         button = btnTightBag1;
                                         break;
                                     case 32:
                                         cbxSealingMode.SelectedIndex = Main.ConvertUtil.ByteArrayToInt(code.Skip(1 + index).Take(4).ToArray());
                                         index += 5;
                                         continue;
                                     case 33:
                                         button = btnSheetPrinting;
                                         //---面单打印（本条记录的值）
                                         if (Main.ConvertUtil.ByteArrayToInt(code.Skip(1 + index).Take(4).ToArray()) == 1)
                                             isPrinterPage = false;
                                         else
                                             isPrinterPage = true;

                                         SimpleLog_sdk.ExceptionLog("面单打印状态："+isPrinterPage.ToString());
                                         break;
                                     case 34:
                                         button = btnFanContinuous;
                                         break;
                                     case 35:
                                         button = btnHeatingSwitch;
                                         break;

                                     // A control byte in neither table moves index by only one
                                     // byte. The loop then tries the next byte as a control byte.
                                     default:
                                         isBoolean = false;
                                         break;
                                 }

                                 // For an unknown byte the value stays 0, so setButton is called
                                 // with false on the placeholder Button created for this pass.
                                 int value = 0;
                                 if (isBoolean)
                                 {
                                     value = Main.ConvertUtil.ByteArrayToInt(code.Skip(1 + index).Take(4).ToArray());
                                     index += 5;
                                 }
                                 else
                                 {
                                     index++;
                                 }

                                 // As in SetButtonStatus, only exactly 1 counts as on.
                                 if (value == 1)
                                     setButton(button, true);
                                 else
                                     setButton(button, false);
                             }
                         }

                     }
                     catch (Exception ex)
                     {
                         SimpleLog_sdk.ExceptionLog("获取参数异常" + ex.Message);
                         // If the buffer ends partway through a record, reading code[1 + index] to
                         // code[4 + index] for this message can itself throw. That exception
                         // escapes the handler.
                         SimpleLog_sdk.ExceptionLog($"获取数据异常：控制位{code[index]},数据：{code[1 + index].ToString("x2")} {code[2 + index].ToString("x2")} {code[3 + index].ToString("x2")} {code[4 + index].ToString("x2")}");
                     }
                 });
                // Without a window handle the whole buffer is dropped. The outer catch only covers
                // posting the action.
                if (IsHandleCreated)
                    BeginInvoke(action);
            }
            catch (Exception)
            {
                SimpleLog_sdk.ExceptionLog($"获取数据异常：控制位{code[index]},数据：{code[1 + index].ToString("x2")} {code[2 + index].ToString("x2")} {code[3 + index].ToString("x2")} {code[4 + index].ToString("x2")}");
            }

        }
        #region 按键事件
        /// <summary>
        /// btnReset、btnDeviceStart、btnDeviceStop、btnManualSealing
        /// btnProdeceCountClear、
        /// btnFactoryReset、btnFactoryReset1、
        /// btnPrintTestPage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClick(object sender, EventArgs e)
        {
            // The handler always posts its work with BeginInvoke, even when it is called from the
            // UI thread. A call from code therefore runs after the current UI work finishes.
            try
            {
                Action action = new Action(() =>
                 {
                     // sender must be a Button. The cast sits outside the inner try, so any other
                     // sender makes the posted action throw.
                     Button btn = (Button)sender;
                     try
                     {
                         // These two calls give press feedback first: the pressed image, a 50 ms
                         // pause, then the released image. They run before the connection check,
                         // so the feedback appears even when the baler is unreachable.
                         ButtonClick(btn);
                         ButtonClickSet(btn);
                         // When CheckConnect returns false, every case is skipped and only the
                         // connection failure message is shown.
                         if (!CheckConnect())
                         {
                             MessageBox.Show(language.BalerConnectFailed);
                             return;
                         }
                         switch (btn.Name)
                         {
                             case "btnReset":
                                 // The resetting look is applied before the isReset check, so a
                                 // repeat click repaints the button but sends nothing. isStart and
                                 // isStop stay set until a state code clears them, which blocks
                                 // start and stop in the meantime.
                                 btn.Text = language.Reseting;
                                 btn.BackgroundImage = Resources.Button_Yellows;
                                 if (isReset)
                                 {
                                     return;
                                 }
                                 isReset = true;
                                 isStop = true;
                                 isStart = true;
                                 paramSetting(new byte[] { 0x00, 0x0b }, new byte[] { 0x00, 0x01 }, "打包机复位");
                                 break;
                             case "btnDeviceStart":
                                 // Start is refused while a fault is active, and also when the
                                 // last state code was 255, because that code clears
                                 // isButtonStart.
                                 if (boolException)
                                 {
                                     MessageBox.Show(language.Error2);
                                     return;
                                 }
                                 if (!isButtonStart)
                                 {
                                     MessageBox.Show(language.Error3);
                                     return;
                                 }
                                 //当数据异常时，会停止打包机，然后继续报告、启动打包机时
                                 if (!getBalerConsume(BagPackingCount, true))
                                 {
                                     ButtonClick(btnDeviceStop, null);
                                     MessageBox.Show(language.UpdateDataError);
                                     return;
                                 }

                                 // When already running, the button is only repainted and no
                                 // command is sent.
                                 if (isStart)
                                 {
                                     btnDeviceStart.BackgroundImage = Resources.Button_Green;
                                     btnDeviceStart.Text = language.Runing;
                                     return;
                                 }

                                 // speed goes through ToString and byte.Parse, so it must be a
                                 // whole number from 0 to 255. Any other value throws, and the
                                 // catch below shows the exception message.
                                 balerHandle.SendCommand(new byte[] { 0x00, 0x03 }, new byte[] { 0x00, 0x02 }, new byte[] { byte.Parse(speed.ToString()) });
                                 // This pause blocks the UI thread for half a second before the
                                 // queued frames are processed.
                                 Thread.Sleep(500);
                                 // A fault the speed command caused is posted to this thread: take it in first.
                                 Application.DoEvents();
                                 if (boolException)
                                 {
                                     MessageBox.Show(language.Error2);
                                     return;
                                 }
                                 // isStart is set before the run command is sent, so a second
                                 // click cannot send it again while the first is pending.
                                 isStart = true;
                                 balerHandle.SendCommand(new byte[] { 0x00, 0x01 }, new byte[] { 0x00, 0x0b }, new byte[] { 0x01, 0x01 });
                                 break;
                             case "btnDeviceStop":
                                 if (boolException)
                                 {
                                     MessageBox.Show(language.Error2);
                                     return;
                                 }
                                 if (!isButtonStart)
                                 {
                                     MessageBox.Show(language.Error3);
                                     return;
                                 }
                                 // A pending stop, or the preparing-to-stop state, makes further
                                 // stop clicks do nothing.
                                 if (isStop) return;
                                 isStop = true;
                                 paramSetting(new byte[] { 0x00, 0x0b }, new byte[] { 0x02, 0x01 }, language.DeviceStop);
                                 break;
                             case "btnManualSealing":
                                 paramSetting(new byte[] { 0x00, 0x0b }, new byte[] { 0x03, 0x01 }, "手动封口");
                                 break;
                             case "btnProdeceCountClear":
                                 if (MessageBox.Show(language.ClearProduceCount, language.Tips, MessageBoxButtons.YesNo) == DialogResult.Yes)
                                 {
                                    
                                     // The label is zeroed only after the user confirms with Yes,
                                     // and before the clear command goes out.
                                     lbProduceCount.Text = "0";
                                     paramSetting(new byte[] { 0x00, 0x0b }, new byte[] { 0x04, 0x01 }, "产量计数清零");
                                 }
                                 break;
                             case "btnFactoryReset":
                                 paramSetting(new byte[] { 0x00, 0x0d }, new byte[] { 0x01 }, "参数设置恢复出厂设置");
                                 break;
                             case "btnFactoryReset1":
                                 paramSetting(new byte[] { 0x00, 0x0d }, new byte[] { 0x02 }, "厂家参数恢复出厂设置");
                                 break;
                             case "btnPrintTestPage":
                                 btn.BackgroundImage = Resources.ButtonBackground2;
                                 // Without a connected printer, the error message appears only
                                 // when isPrinterPage is true. The failure is written to the log
                                 // in every case.
                                 if (printerHandle.printer == null || !printerHandle.printer.IsConnect)
                                 {
                                     if (isPrinterPage)
                                         MessageBox.Show(language.Error5);

                                    

                                     SimpleLog_sdk.ExceptionLog("打印测试页失败，打印机未连接");
                                 }
                                 else
                                 {
                                     printerHandle.DoAction("configguration_page");
                                 }
                                 // A short pause before the normal image is restored. The next
                                 // line sets the same image that ButtonClickSet already applied.
                                 Thread.Sleep(20);
                                 btn.BackgroundImage = Resources.ButtonBackground;
                                 break;
                         }
                     }
                     catch (Exception ex)
                     {
                         // Exceptions from commands or parsing inside the action are shown to the
                         // user as a message box.
                         MessageBox.Show(ex.Message);
                     }



                 });
                // Without a window handle the click is discarded silently.
                if (IsHandleCreated)
                    BeginInvoke(action);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Applies the pressed image for the buttons that have one. btnProdeceCountClear and any
        /// unlisted button keep their current image; panel1 is still repainted.
        /// </summary>
        private void ButtonClick(Button button)
        {
            try
            {
                switch (button.Name)
                {
                    case "btnManualSealing":
                        button.BackgroundImage = Resources.ButtonBackground2;
                        break;
                    case "btnProdeceCountClear":
                        break;
                    case "btnFactoryReset":
                        button.BackgroundImage = Resources.ButtonBackground2;
                        break;
                    case "btnFactoryReset1":
                        button.BackgroundImage = Resources.ButtonBackground2;
                        break;
                    case "btnPrintTestPage":
                        button.BackgroundImage = Resources.ButtonBackground2;
                        break;
                    default:
                        break;
                }
                // Refresh repaints synchronously, so the pressed image is drawn before
                // ButtonClickSet blocks the UI thread.
                this.panel1.Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Restores each button's resting image after a short pause. The two factory-reset buttons
        /// rest on ButtonBackground3, while the other listed ones return to ButtonBackground.
        /// </summary>
        private void ButtonClickSet(Button button)
        {
            try
            {
                // The 50 ms sleep runs on the UI thread and keeps the pressed image visible. It
                // also delays every click, including ones for buttons this method does not
                // repaint.
                Thread.Sleep(50);
                switch (button.Name)
                {
                    case "btnManualSealing":
                        button.BackgroundImage = Resources.ButtonBackground;
                        break;
                    case "btnProdeceCountClear":
                        break;
                    case "btnFactoryReset":
                        button.BackgroundImage = Resources.ButtonBackground3;
                        break;
                    case "btnFactoryReset1":
                        button.BackgroundImage = Resources.ButtonBackground3;
                        break;
                    case "btnPrintTestPage":
                        button.BackgroundImage = Resources.ButtonBackground;
                        break;
                    default:
                        break;
                }
                this.panel1.Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
