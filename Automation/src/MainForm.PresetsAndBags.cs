/*
 * Loads stored machine parameters into the settings controls, manages named parameter presets, and
 * keeps the bag counter in step with a remote consumption service. setParamValue copies one stored
 * value from InitParamHelper into the matching NumericUpDown, ComboBox or toggle button, then runs
 * that control's own handler so the value takes the same path as a user edit. getBalerConsume and
 * getBalerConsumeStatus post requests through PostHelper, branch on ResultCode in the JSON reply
 * and pass their control changes to the UI thread with Invoke; both write BalerBagStatus and the
 * bag controls. AutomaticDetection runs an update check on a background task, and the other
 * handlers delete presets, open the bag dialog and show the network log tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using TalriVio;
using ZenteTo;
using System.Threading;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Reflection;
using System.Timers;
using System.Windows.Forms.DataVisualization.Charting;
using Timer = System.Timers.Timer;
using Automation.Properties;
using System.Text;
using Newtonsoft.Json;
using System.Net;
using System.Collections.Specialized;
using CommunicationTools.Helper;
using Automation.SplashScreen;
using System.Security.Cryptography;
using DorveNor;

namespace Automation
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Applies the stored value named by key to its control. Numeric keys fill a NumericUpDown,
        /// PushDirection and SealingMode fill a ComboBox, and keys starting with "btn" may toggle a
        /// switch button. An unknown key matches no case, so every placeholder below keeps an empty
        /// Name and no handler runs.
        /// </summary>
        private void setParamValue(string key)
        {
            // A value that int.Parse or bool.Parse cannot read, or a combo index outside the list,
            // throws here. The empty catch at the end then ends the call quietly, leaving the
            // control and its handler untouched.
            try
            {
                // These new controls are placeholders with an empty Name. Each case swaps one of
                // them for the real form control, and the dispatch after the switch picks the
                // handler by checking which Name is no longer empty.
                System.Windows.Forms.NumericUpDown nudTemp = new NumericUpDown();
                ComboBox cbxTemp = new ComboBox();
                System.Windows.Forms.Button btnTemp = new Button();
                // intTemp holds the parsed stored value. bolTemp is read from the button's Tag and
                // bolTemp1 from the stored setting.
                int intTemp = 0;
                bool bolTemp = false, bolTemp1 = false;
                switch (key)
                {
                    case "BagLength":
                        nudTemp = this.nudBagLength;
                        // The stored setting is a string, so it is parsed first. Non-numeric text
                        // throws and is swallowed by the outer catch.
                        intTemp = int.Parse(InitParamHelper.BagLength);
                        // The value is clamped before assignment because NumericUpDown.Value
                        // throws for anything outside Minimum..Maximum. For example, a stored 5000
                        // with Maximum 1000 becomes 1000, and -3 with Minimum 0 becomes 0.
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        // Setting Value only changes the display. numericUpDown_Validated, called
                        // after the switch, carries the value on from there.
                        nudTemp.Value = intTemp;
                        break;
                    case "SealingPosition":
                        nudTemp = this.nudSealingPosition;
                        intTemp = int.Parse(InitParamHelper.SealingPosition);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    // Each numeric case below repeats the same parse, clamp and assign steps,
                    // changing only the control and the InitParamHelper field it reads.
                    case "FallbackLength":
                        nudTemp = this.nudFallbackLength;
                        intTemp = int.Parse(InitParamHelper.FallbackLength);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "HeatingTime":
                        nudTemp = this.nudHeatingTime;
                        intTemp = int.Parse(InitParamHelper.HeatingTime);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "PushSpeed":
                        nudTemp = this.nudPushSpeed;
                        intTemp = int.Parse(InitParamHelper.PushSpeed);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "PushTime":
                        nudTemp = this.nudPushTime;
                        intTemp = int.Parse(InitParamHelper.PushTime);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "PressingTime":
                        nudTemp = this.nudPressingTime;
                        intTemp = int.Parse(InitParamHelper.PressingTime);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "DelayedSealing":
                        nudTemp = this.nudDelayedSealing;
                        intTemp = int.Parse(InitParamHelper.DelayedSealing);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "FirstPieceHeating":
                        nudTemp = this.nudFirstPieceHeating;
                        intTemp = int.Parse(InitParamHelper.FirstPieceHeating);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "GratingSensitivity":
                        nudTemp = this.nudGratingSensitivity;
                        intTemp = int.Parse(InitParamHelper.GratingSensitivity);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "StrippingLength":
                        nudTemp = this.nudStrippingLength;
                        intTemp = int.Parse(InitParamHelper.StrippingLength);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "MatchingSpeed":
                        nudTemp = this.nudMatchingSpeed;
                        intTemp = int.Parse(InitParamHelper.MatchingSpeed);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "BagDischargeSpeed":
                        nudTemp = this.nudBagDischargeSpeed;
                        intTemp = int.Parse(InitParamHelper.BagDischargeSpeed);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "RewindSpeed":
                        nudTemp = this.nudRewindSpeed;
                        intTemp = int.Parse(InitParamHelper.RewindSpeed);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "BreakingSpeed":
                        nudTemp = this.nudBreakingSpeed;
                        intTemp = int.Parse(InitParamHelper.BreakingSpeed);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "FilmReleaseSpeed":
                        nudTemp = this.nudFilmReleaseSpeed;
                        intTemp = int.Parse(InitParamHelper.FilmReleaseSpeed);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "FilmReleaseAcceleration":
                        nudTemp = this.nudFilmReleaseAcceleration;
                        intTemp = int.Parse(InitParamHelper.FilmReleaseAcceleration);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "FilmReleaseDeceleration":
                        nudTemp = this.nudFilmReleaseDeceleration;
                        intTemp = int.Parse(InitParamHelper.FilmReleaseDeceleration);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "BagBlowing":
                        nudTemp = this.nudBagBlowing;
                        intTemp = int.Parse(InitParamHelper.BagBlowing);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "BlowAir":
                        nudTemp = this.nudBlowAir;
                        intTemp = int.Parse(InitParamHelper.BlowAir);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "DelayedBagOpening":
                        nudTemp = this.nudDelayedBagOpening;
                        intTemp = int.Parse(InitParamHelper.DelayedBagOpening);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "FirstPieceHeatingNum":
                        nudTemp = this.nudFirstPieceHeatingNum;
                        intTemp = int.Parse(InitParamHelper.FirstPieceHeatingNum);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "FirstPieceTimeout":
                        nudTemp = this.nudFirstPieceTimeout;
                        intTemp = int.Parse(InitParamHelper.FirstPieceTimeout);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    case "PrintSpeed":
                        nudTemp = this.nudPrintSpeed;
                        intTemp = int.Parse(InitParamHelper.PrintSpeed);
                        if (intTemp > nudTemp.Maximum)
                            intTemp = (int)nudTemp.Maximum;
                        else if (intTemp < nudTemp.Minimum)
                            intTemp = (int)nudTemp.Minimum;
                        nudTemp.Value = intTemp;
                        break;
                    // Combo settings are stored as an item index and are not clamped. An index
                    // past the last item makes the SelectedIndex assignment throw, and the catch
                    // ends the call.
                    case "PushDirection":
                        cbxTemp = this.cbxPushDirection;
                        intTemp = int.Parse(InitParamHelper.PushDirection);
                        // SelectedIndex is set directly. ComboBox_SelectedIndexChanged is then
                        // invoked by hand after the switch rather than relied on as an event.
                        cbxTemp.SelectedIndex = intTemp;
                        break;
                    case "SealingMode":
                        cbxTemp = this.cbxSealingMode;
                        intTemp = int.Parse(InitParamHelper.SealingMode);
                        cbxTemp.SelectedIndex = intTemp;
                        break;
                    // Toggle buttons keep their on/off state as "True"/"False" text in Tag. If Tag
                    // is null or holds other text, the parse throws.
                    case "btnBagPushingSwitch":
                        btnTemp = this.btnBagPushingSwitch;
                        //当前值是否正确
                        bolTemp = bool.Parse(btnTemp.Tag.ToString());
                        bolTemp1 = bool.Parse(InitParamHelper.BagPushingSwitch);
                        // When the button already matches the stored value, btnTemp is put back to
                        // a nameless placeholder, so SwitchButton_Click is skipped. A click on a
                        // matching button would flip it away from the stored state. Only a
                        // mismatch reaches the click that toggles it.
                        if (bolTemp == bolTemp1)
                            btnTemp = new System.Windows.Forms.Button();
                        break;
                    case "btnTightBag1":
                        btnTemp = this.btnTightBag1;
                        //当前值是否正确
                        bolTemp = bool.Parse(btnTemp.Tag.ToString());
                        bolTemp1 = bool.Parse(InitParamHelper.TightBag1);
                        if (bolTemp == bolTemp1)
                            btnTemp = new System.Windows.Forms.Button();
                        break;
                    case "btnSheetPrinting":
                        btnTemp = this.btnSheetPrinting;
                        //当前值是否正确
                        bolTemp = bool.Parse(btnTemp.Tag.ToString());
                        bolTemp1 = bool.Parse(InitParamHelper.SheetPrinting);
                        if (bolTemp == bolTemp1)
                            btnTemp = new System.Windows.Forms.Button();
                        break;
                    case "btnFanContinuous":
                        btnTemp = this.btnFanContinuous;
                        //当前值是否正确
                        bolTemp = bool.Parse(btnTemp.Tag.ToString());
                        bolTemp1 = bool.Parse(InitParamHelper.FanContinuous);
                        if (bolTemp == bolTemp1)
                            btnTemp = new System.Windows.Forms.Button();
                        break;
                    case "btnHeatingSwitch":
                        btnTemp = this.btnHeatingSwitch;
                        //当前值是否正确
                        bolTemp = bool.Parse(btnTemp.Tag.ToString());
                        bolTemp1 = bool.Parse(InitParamHelper.HeatingSwitch);
                        if (bolTemp == bolTemp1)
                            btnTemp = new System.Windows.Forms.Button();
                        break;
                    case "btnExpoMode":
                        btnTemp = this.btnExpoMode;
                        //当前值是否正确
                        bolTemp = bool.Parse(btnTemp.Tag.ToString());
                        bolTemp1 = bool.Parse(InitParamHelper.ExpoMode);
                        if (bolTemp == bolTemp1)
                            btnTemp = new System.Windows.Forms.Button();
                        break;
                }
                // Only one of the three can carry a form control's Name, because each case sets
                // just one of them. The else-if chain therefore fires exactly that control's
                // handler, passing null EventArgs, or none at all.
                if (!string.IsNullOrEmpty(nudTemp.Name))
                    this.numericUpDown_Validated(nudTemp, null);
                else if (!string.IsNullOrEmpty(cbxTemp.Name))
                    this.ComboBox_SelectedIndexChanged(cbxTemp, null);
                else if (!string.IsNullOrEmpty(btnTemp.Name))
                    this.SwitchButton_Click(btnTemp, null);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes the preset currently named in cmbParamList and reloads the list so the deleted
        /// entry disappears from the drop-down.
        /// </summary>
        private void btnDeleteConfig_Click(object sender, EventArgs e)
        {
            // With no preset text there is nothing to delete. The user is prompted to choose one
            // and nothing is called.
            if (string.IsNullOrEmpty(this.cmbParamList.Text))
            {
                MessageBox.Show(language.ParamConfigSelete);
                return;
            }
            // The confirmation shows the preset name appended to the prompt, and deletion happens
            // only on Yes.
            if (MessageBox.Show(language.ParamConfigDelete + this.cmbParamList.Text, language.Tips,
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                InitParamHelper.DeleteConfig(this.cmbParamList.Text);
                // InitParamList runs after the delete so the combo reflects what InitParamHelper
                // now holds.
                this.InitParamList();
            }
        }
        /// <summary>
        /// Opens the add-bag dialog and then refreshes the remaining-bag display from the service.
        /// </summary>
        private void btnAddBag_Click(object sender, EventArgs e)
        {
            FormAddBag frm = new FormAddBag();
            // ShowDialog blocks until the dialog closes, so the refresh below sees whatever the
            // dialog changed.
            frm.ShowDialog();
            // A count of 0 only queries the current number. Because count is 0, the packing
            // counters are not reset.
            getBalerConsume(0, true);
        }
        /// <summary>
        /// Sends count as num to the consumption service and applies the returned bag number to the
        /// UI. It returns true for result codes 200 and 220. Any other code, a failed post, or an
        /// unreadable reply returns false and changes nothing.
        /// </summary>
        private bool getBalerConsume(int count = 0, bool isShowTips = true)
        {
            bool isSuccess = false;
            try
            {
                PostHelper.DecBalerConsume t = new PostHelper.DecBalerConsume();
                // The request is a PostHelper.DecBalerConsume filled field by field. The timestamp
                // comes from the current time and sn from PostHelper.deviceId.
                t.signature = "";
                t.requestType = "Consume";
                t.fun = "decBalerConsume";
                t.appId = PostHelper.appID;
                t.timestamp = PostHelper.GetTimeStamp(DateTime.Now);
                t.num = count.ToString();
                t.sn = PostHelper.deviceId;
                string r = PostHelper.PostConsume(t);
                // If r is not valid JSON for ConsumeReturn, or data is missing, the exception
                // falls to the catch and the method returns false.
                var Mydata = JsonConvert.DeserializeObject<PostHelper.ConsumeReturn>(r);
                // Code 200 carries the remaining number in data.num. All control work is wrapped
                // in a delegate so it runs on the UI thread.
                if (Mydata.ResultCode == 200)
                {
                    //成功
                    Action updateControls = delegate ()
                    {
                        lbBagCount.Text = Mydata.data.num.ToString();
                        // A non-zero count means bags were reported. lastPackingCount takes the
                        // current total and BagPackingCount restarts at 0, so the next report
                        // counts from here.
                        if (count != 0)
                        {
                            lastPackingCount = currentPackingCount;
                            BagPackingCount = 0;
                        }
                        // With no bags left and tips allowed, the splash is closed, the device is
                        // stopped through the Stop button's handler, Start is disabled, and the
                        // window is brought forward before the message. With isShowTips false, num
                        // 0 only falls to the else branch and enables Start.
                        if (Mydata.data.num == 0 && isShowTips)
                        {
                            SplashScreen.Splasher.Close();
                            ButtonClick(btnDeviceStop, null);
                            btnDeviceStart.Enabled = false;
                            this.WindowState = FormWindowState.Normal;
                            this.Activate();
                            MessageBox.Show(language.BalerConsumeOut);
                        }
                        else
                            btnDeviceStart.Enabled = true;
                        // This is a low-stock warning for 1 to 14 remaining. For example, num 10
                        // enables Start above and then shows this message, while num 15 shows
                        // nothing.
                        if (Mydata.data.num < 15 && isShowTips && Mydata.data.num != 0)
                        {
                            SplashScreen.Splasher.Close();
                            this.WindowState = FormWindowState.Normal;
                            this.Activate();
                            MessageBox.Show(language.BalerConsumeOuting);
                        }
                    };
                    // Invoke is skipped when the form has no window handle yet. In that case the
                    // UI is not updated, yet the method still returns true.
                    if (this.IsHandleCreated)
                        this.Invoke(updateControls);
                    isSuccess = true;
                }
                //过期
                else if (Mydata.ResultCode == 220)
                {
                    // Code 220 sets BalerBagStatus to 0 before the UI update. The bag button,
                    // count and its label are hidden, the count reads "999999", and Start is
                    // enabled, matching the status-0 branch of getBalerConsumeStatus.
                    this.BalerBagStatus = 0;
                    Action updateControls = delegate ()
                    {
                        btnAddBag.Visible = lbBagCount.Visible = this.label64.Visible = false;
                        lbBagCount.Text = "999999";
                        btnDeviceStart.Enabled = true;
                    };
                    if (this.IsHandleCreated)
                        this.Invoke(updateControls);
                    isSuccess = true;
                }
            }
            catch (Exception)
            {

            }
            // isSuccess stays false unless one of the two recognised result codes was handled.
            return isSuccess;
        }
        /// <summary>
        /// Asks the service whether bag control applies to this device and stores the answer in
        /// BalerBagStatus. Status 0 hides the bag counter and enables Start. Any other status shows
        /// the add-bag button, resets the count to "0" and disables Start until a later consumption
        /// query fills it in.
        /// </summary>
        private void getBalerConsumeStatus()
        {
            try
            {
                PostHelper.checkBalerControl t = new PostHelper.checkBalerControl();
                t.signature = "";
                t.requestType = "Consume";
                t.fun = "checkBalerControl";
                t.appId = PostHelper.appID;
                t.timestamp = PostHelper.GetTimeStamp(DateTime.Now);
                t.sn = PostHelper.deviceId;
                string r = PostHelper.PostConsume(t);
                var Mydata = JsonConvert.DeserializeObject<PostHelper.checkBalerStatus>(r);
                // Result codes other than 200 leave BalerBagStatus and the controls as they were.
                if (Mydata.ResultCode == 200)
                {
                    // The status is stored before Invoke, so code that reads BalerBagStatus sees
                    // the new value even when the form has no handle and the UI update is skipped.
                    this.BalerBagStatus = Mydata.data.status;
                    //成功
                    Action updateControls = delegate ()
                    {
                        if (this.BalerBagStatus == 0)
                        {
                            btnAddBag.Visible = lbBagCount.Visible = this.label64.Visible = false;
                            lbBagCount.Text = "999999";
                            btnDeviceStart.Enabled = true;
                        }
                        else
                        {

                            // Only the add-bag button is made visible here. lbBagCount and label64
                            // keep whatever visibility they already had.
                            btnAddBag.Visible = true;
                            lbBagCount.Text = "0";
                            btnDeviceStart.Enabled = false;
                        }

                    };
                    if (this.IsHandleCreated)
                        this.Invoke(updateControls);
                }
            }
            catch (Exception)
            {
                // A failed request or unreadable reply closes the splash, reports the failure and
                // closes the form only while isInit is false. Once isInit is true, the failure is
                // ignored silently.
                if (!isInit)
                {
                    SplashScreen.Splasher.Close();
                    MessageBox.Show(language.GetDataFail);
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Starts a background check for a newer release and exits the application after
        /// downloading one that is marked forced.
        /// </summary>
        private void AutomaticDetection()
        {
            // The task is created cold and started explicitly below, so the check never blocks the
            // UI thread.
            System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    // The check waits three seconds before its first request.
                    System.Threading.Thread.Sleep(3000);
                    string VersionNo, FileName, VersionUrl;
                    bool ForcedUpdate;
                    // RenewI reports through its out parameters the available version number, its
                    // download URL, a file name and whether the update is forced. A false return
                    // skips the rest.
                    if (Administration.helper.PostRequest.RenewI(out VersionNo, out VersionUrl, out FileName, out ForcedUpdate))
                    {
                        // Both conditions must hold: CheckUpdate must accept VersionNo and the
                        // update must be forced. An optional update is not downloaded here.
                        if (Administration.helper.Update.CheckUpdate(VersionNo) && ForcedUpdate)
                        {
                            // The application exits only when the download reports success. A
                            // failed download, or any exception in the task, leaves it running.
                            if (Administration.helper.HttpDown.HttpDownloadUpdate(VersionUrl))
                                Application.Exit();
                        }
                    }
                }
                catch (Exception) { }
            });
            t.Start();
        }

        //屏幕右下角通知日志
        private void btnNetStatus_Click(object sender, EventArgs e)
        {
            // Opens the network log tab with the caret placed at a position chosen by
            // RefreshNetLog.
            try
            {
                // startIndex begins at 0 and is passed by ref, so RefreshNetLog can supply the
                // caret position used just after.
                int startIndex = 0;
                // PreviousButton is reset to its Btn_n image when the log tab is opened.
                PreviousButton.BackgroundImage = Resources.Btn_n;
                RefreshNetLog(ref startIndex);
                // Focus is given after SelectionStart is set, so the caret shows at that position
                // in the log box.
                this.rtbNetLog.SelectionStart = startIndex;
                this.rtbNetLog.Focus();
                // Index 7 is the tab that holds rtbNetLog. Any exception here is swallowed and the
                // current tab stays.
                SwitchTabs.SelectedIndex = 7;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Disposal follows the standard Windows Forms pattern. Designer components are released
        /// only on an explicit dispose and only when the container was created, and base.Dispose
        /// always runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
