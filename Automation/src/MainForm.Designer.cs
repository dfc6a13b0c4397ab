namespace Automation
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SwitchTabs = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.lbStatus = new System.Windows.Forms.Label();
            this.btnPrinterStatus = new System.Windows.Forms.Button();
            this.lbPrinterIP = new System.Windows.Forms.Label();
            this.btnSetting = new System.Windows.Forms.Button();
            this.btnNetStatus = new System.Windows.Forms.Button();
            this.btnRenew = new System.Windows.Forms.Button();
            this.rtbRunLog = new System.Windows.Forms.RichTextBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnDeviceStart = new System.Windows.Forms.Button();
            this.btnDeviceStop = new System.Windows.Forms.Button();
            this.btnManualSealing = new System.Windows.Forms.Button();
            this.btnProdeceCountClear = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lbProduceCount = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.lbBagCount = new System.Windows.Forms.Label();
            this.btnAddBag = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxExpo = new System.Windows.Forms.TextBox();
            this.rtbErrorLog = new System.Windows.Forms.RichTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudBagLength = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudSealingPosition = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudFallbackLength = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudHeatingTime = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.nudFirstPieceHeating = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.nudGratingSensitivity = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudPushTime = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudPressingTime = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.nudDelayedSealing = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.nudPushSpeed = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.cbxPushDirection = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbxSealingMode = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.btnBagPushingSwitch = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.btnTightBag1 = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.btnSheetPrinting = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.btnExpoMode = new System.Windows.Forms.Button();
            this.btnFactoryReset = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbParamList = new System.Windows.Forms.ComboBox();
            this.btnSaveParamConfig = new System.Windows.Forms.Button();
            this.btnUseConfig = new System.Windows.Forms.Button();
            this.btnDelectConfig = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.nudBagDischargeSpeed = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.nudRewindSpeed = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.nudBreakingSpeed = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.nudFilmReleaseSpeed = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.nudFilmReleaseAcceleration = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.nudFilmReleaseDeceleration = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.nudBagBlowing = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.nudBlowAir = new System.Windows.Forms.NumericUpDown();
            this.label28 = new System.Windows.Forms.Label();
            this.nudDelayedBagOpening = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.nudStrippingLength = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.nudMatchingSpeed = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.nudFirstPieceHeatingNum = new System.Windows.Forms.NumericUpDown();
            this.label32 = new System.Windows.Forms.Label();
            this.nudFirstPieceTimeout = new System.Windows.Forms.NumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.nudPrintSpeed = new System.Windows.Forms.NumericUpDown();
            this.label34 = new System.Windows.Forms.Label();
            this.btnFanContinuous = new System.Windows.Forms.Button();
            this.label35 = new System.Windows.Forms.Label();
            this.btnHeatingSwitch = new System.Windows.Forms.Button();
            this.btnFactoryReset1 = new System.Windows.Forms.Button();
            this.label36 = new System.Windows.Forms.Label();
            this.btnRubberWheelForward = new System.Windows.Forms.Button();
            this.label37 = new System.Windows.Forms.Label();
            this.btnRubberWheelReversal = new System.Windows.Forms.Button();
            this.label38 = new System.Windows.Forms.Label();
            this.btnPushRodSwitch = new System.Windows.Forms.Button();
            this.label39 = new System.Windows.Forms.Label();
            this.btnSealingHeating = new System.Windows.Forms.Button();
            this.label40 = new System.Windows.Forms.Label();
            this.btnRubberWheelSwitch = new System.Windows.Forms.Button();
            this.label41 = new System.Windows.Forms.Label();
            this.btnPushingTransport = new System.Windows.Forms.Button();
            this.label42 = new System.Windows.Forms.Label();
            this.btnBlowAir = new System.Windows.Forms.Button();
            this.label43 = new System.Windows.Forms.Label();
            this.btnTightBag = new System.Windows.Forms.Button();
            this.label44 = new System.Windows.Forms.Label();
            this.btnFanSwitch = new System.Windows.Forms.Button();
            this.label45 = new System.Windows.Forms.Label();
            this.btnPauseDevice = new System.Windows.Forms.Button();
            this.label46 = new System.Windows.Forms.Label();
            this.nudPushrodTest = new System.Windows.Forms.NumericUpDown();
            this.label47 = new System.Windows.Forms.Label();
            this.cbxSensorType = new System.Windows.Forms.ComboBox();
            this.btnGetCurrenStatus = new System.Windows.Forms.Button();
            this.btnPrinterConnect = new System.Windows.Forms.Button();
            this.btnPrintTestPage = new System.Windows.Forms.Button();
            this.label48 = new System.Windows.Forms.Label();
            this.tbxSelectFile_Printer = new System.Windows.Forms.TextBox();
            this.btnSelectFile_Printer = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.label49 = new System.Windows.Forms.Label();
            this.cbxLanguage = new System.Windows.Forms.ComboBox();
            this.rtbNetLog = new System.Windows.Forms.RichTextBox();
            this.panel1.SuspendLayout();
            this.SwitchTabs.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tabPage8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBagLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSealingPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFallbackLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeatingTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstPieceHeating)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGratingSensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPressingTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayedSealing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBagDischargeSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRewindSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBreakingSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilmReleaseSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilmReleaseAcceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilmReleaseDeceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBagBlowing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlowAir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayedBagOpening)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStrippingLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMatchingSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstPieceHeatingNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstPieceTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrintSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushrodTest)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.SwitchTabs);
            this.panel1.Controls.Add(this.lbStatus);
            this.panel1.Controls.Add(this.btnPrinterStatus);
            this.panel1.Controls.Add(this.lbPrinterIP);
            this.panel1.Controls.Add(this.btnSetting);
            this.panel1.Controls.Add(this.btnNetStatus);
            this.panel1.Controls.Add(this.btnRenew);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1024, 640);
            // 
            // SwitchTabs
            // 
            this.SwitchTabs.Controls.Add(this.tabPage1);
            this.SwitchTabs.Controls.Add(this.tabPage2);
            this.SwitchTabs.Controls.Add(this.tabPage3);
            this.SwitchTabs.Controls.Add(this.tabPage4);
            this.SwitchTabs.Controls.Add(this.tabPage5);
            this.SwitchTabs.Controls.Add(this.tabPage6);
            this.SwitchTabs.Controls.Add(this.tabPage7);
            this.SwitchTabs.Controls.Add(this.tabPage8);
            this.SwitchTabs.Location = new System.Drawing.Point(0, 0);
            this.SwitchTabs.Name = "SwitchTabs";
            this.SwitchTabs.Size = new System.Drawing.Size(1024, 590);
            this.SwitchTabs.SelectedIndexChanged += new System.EventHandler(this.SwitchTabs_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.rtbRunLog);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(1016, 564);
            this.tabPage1.Text = "待机";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnReset);
            this.tabPage2.Controls.Add(this.btnDeviceStart);
            this.tabPage2.Controls.Add(this.btnDeviceStop);
            this.tabPage2.Controls.Add(this.btnManualSealing);
            this.tabPage2.Controls.Add(this.btnProdeceCountClear);
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.lbProduceCount);
            this.tabPage2.Controls.Add(this.label64);
            this.tabPage2.Controls.Add(this.lbBagCount);
            this.tabPage2.Controls.Add(this.btnAddBag);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.tbxExpo);
            this.tabPage2.Controls.Add(this.rtbErrorLog);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(1016, 564);
            this.tabPage2.Text = "首页";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.nudBagLength);
            this.tabPage3.Controls.Add(this.label4);
            this.tabPage3.Controls.Add(this.nudSealingPosition);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.nudFallbackLength);
            this.tabPage3.Controls.Add(this.label6);
            this.tabPage3.Controls.Add(this.nudHeatingTime);
            this.tabPage3.Controls.Add(this.label7);
            this.tabPage3.Controls.Add(this.nudFirstPieceHeating);
            this.tabPage3.Controls.Add(this.label8);
            this.tabPage3.Controls.Add(this.nudGratingSensitivity);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Controls.Add(this.nudPushTime);
            this.tabPage3.Controls.Add(this.label10);
            this.tabPage3.Controls.Add(this.nudPressingTime);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.nudDelayedSealing);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Controls.Add(this.nudPushSpeed);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.cbxPushDirection);
            this.tabPage3.Controls.Add(this.label14);
            this.tabPage3.Controls.Add(this.cbxSealingMode);
            this.tabPage3.Controls.Add(this.label15);
            this.tabPage3.Controls.Add(this.btnBagPushingSwitch);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.btnTightBag1);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.btnSheetPrinting);
            this.tabPage3.Controls.Add(this.label18);
            this.tabPage3.Controls.Add(this.btnExpoMode);
            this.tabPage3.Controls.Add(this.btnFactoryReset);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.cmbParamList);
            this.tabPage3.Controls.Add(this.btnSaveParamConfig);
            this.tabPage3.Controls.Add(this.btnUseConfig);
            this.tabPage3.Controls.Add(this.btnDelectConfig);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(1016, 564);
            this.tabPage3.Text = "参数设置";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label20);
            this.tabPage4.Controls.Add(this.nudBagDischargeSpeed);
            this.tabPage4.Controls.Add(this.label21);
            this.tabPage4.Controls.Add(this.nudRewindSpeed);
            this.tabPage4.Controls.Add(this.label22);
            this.tabPage4.Controls.Add(this.nudBreakingSpeed);
            this.tabPage4.Controls.Add(this.label23);
            this.tabPage4.Controls.Add(this.nudFilmReleaseSpeed);
            this.tabPage4.Controls.Add(this.label24);
            this.tabPage4.Controls.Add(this.nudFilmReleaseAcceleration);
            this.tabPage4.Controls.Add(this.label25);
            this.tabPage4.Controls.Add(this.nudFilmReleaseDeceleration);
            this.tabPage4.Controls.Add(this.label26);
            this.tabPage4.Controls.Add(this.nudBagBlowing);
            this.tabPage4.Controls.Add(this.label27);
            this.tabPage4.Controls.Add(this.nudBlowAir);
            this.tabPage4.Controls.Add(this.label28);
            this.tabPage4.Controls.Add(this.nudDelayedBagOpening);
            this.tabPage4.Controls.Add(this.label29);
            this.tabPage4.Controls.Add(this.nudStrippingLength);
            this.tabPage4.Controls.Add(this.label30);
            this.tabPage4.Controls.Add(this.nudMatchingSpeed);
            this.tabPage4.Controls.Add(this.label31);
            this.tabPage4.Controls.Add(this.nudFirstPieceHeatingNum);
            this.tabPage4.Controls.Add(this.label32);
            this.tabPage4.Controls.Add(this.nudFirstPieceTimeout);
            this.tabPage4.Controls.Add(this.label33);
            this.tabPage4.Controls.Add(this.nudPrintSpeed);
            this.tabPage4.Controls.Add(this.label34);
            this.tabPage4.Controls.Add(this.btnFanContinuous);
            this.tabPage4.Controls.Add(this.label35);
            this.tabPage4.Controls.Add(this.btnHeatingSwitch);
            this.tabPage4.Controls.Add(this.btnFactoryReset1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(1016, 564);
            this.tabPage4.Text = "厂家设置";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.label36);
            this.tabPage5.Controls.Add(this.btnRubberWheelForward);
            this.tabPage5.Controls.Add(this.label37);
            this.tabPage5.Controls.Add(this.btnRubberWheelReversal);
            this.tabPage5.Controls.Add(this.label38);
            this.tabPage5.Controls.Add(this.btnPushRodSwitch);
            this.tabPage5.Controls.Add(this.label39);
            this.tabPage5.Controls.Add(this.btnSealingHeating);
            this.tabPage5.Controls.Add(this.label40);
            this.tabPage5.Controls.Add(this.btnRubberWheelSwitch);
            this.tabPage5.Controls.Add(this.label41);
            this.tabPage5.Controls.Add(this.btnPushingTransport);
            this.tabPage5.Controls.Add(this.label42);
            this.tabPage5.Controls.Add(this.btnBlowAir);
            this.tabPage5.Controls.Add(this.label43);
            this.tabPage5.Controls.Add(this.btnTightBag);
            this.tabPage5.Controls.Add(this.label44);
            this.tabPage5.Controls.Add(this.btnFanSwitch);
            this.tabPage5.Controls.Add(this.label45);
            this.tabPage5.Controls.Add(this.btnPauseDevice);
            this.tabPage5.Controls.Add(this.label46);
            this.tabPage5.Controls.Add(this.nudPushrodTest);
            this.tabPage5.Controls.Add(this.label47);
            this.tabPage5.Controls.Add(this.cbxSensorType);
            this.tabPage5.Controls.Add(this.btnGetCurrenStatus);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(1016, 564);
            this.tabPage5.Text = "硬件调试";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.btnPrinterConnect);
            this.tabPage6.Controls.Add(this.btnPrintTestPage);
            this.tabPage6.Controls.Add(this.label48);
            this.tabPage6.Controls.Add(this.tbxSelectFile_Printer);
            this.tabPage6.Controls.Add(this.btnSelectFile_Printer);
            this.tabPage6.Controls.Add(this.btnUpdate);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(1016, 564);
            this.tabPage6.Text = "打印机";
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.label49);
            this.tabPage7.Controls.Add(this.cbxLanguage);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(1016, 564);
            this.tabPage7.Text = "系统";
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.rtbNetLog);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Size = new System.Drawing.Size(1016, 564);
            this.tabPage8.Text = "网络日志";
            // 
            // lbStatus
            // 
            this.lbStatus.Location = new System.Drawing.Point(10, 605);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(300, 21);
            // 
            // btnPrinterStatus
            // 
            this.btnPrinterStatus.Location = new System.Drawing.Point(320, 598);
            this.btnPrinterStatus.Name = "btnPrinterStatus";
            this.btnPrinterStatus.Size = new System.Drawing.Size(90, 32);
            this.btnPrinterStatus.Text = "打印机";
            // 
            // lbPrinterIP
            // 
            this.lbPrinterIP.Location = new System.Drawing.Point(420, 605);
            this.lbPrinterIP.Name = "lbPrinterIP";
            this.lbPrinterIP.Size = new System.Drawing.Size(260, 21);
            this.lbPrinterIP.Text = "打印机地址：";
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(690, 598);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(100, 32);
            this.btnSetting.Text = "设置";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // btnNetStatus
            // 
            this.btnNetStatus.Location = new System.Drawing.Point(800, 598);
            this.btnNetStatus.Name = "btnNetStatus";
            this.btnNetStatus.Size = new System.Drawing.Size(100, 32);
            this.btnNetStatus.Text = "网络状态";
            this.btnNetStatus.BackgroundImage = global::Automation.Properties.Resources.Btn_n;
            this.btnNetStatus.Click += new System.EventHandler(this.btnNetStatus_Click);
            // 
            // btnRenew
            // 
            this.btnRenew.Location = new System.Drawing.Point(910, 598);
            this.btnRenew.Name = "btnRenew";
            this.btnRenew.Size = new System.Drawing.Size(100, 32);
            this.btnRenew.Text = "软件更新";
            this.btnRenew.Visible = false;
            this.btnRenew.Click += new System.EventHandler(this.btnRenew_Click);
            // 
            // rtbRunLog
            // 
            this.rtbRunLog.Location = new System.Drawing.Point(10, 10);
            this.rtbRunLog.Name = "rtbRunLog";
            this.rtbRunLog.Size = new System.Drawing.Size(990, 540);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(20, 20);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(150, 60);
            this.btnReset.Text = "复位";
            this.btnReset.BackgroundImage = global::Automation.Properties.Resources.ButtonBackground5;
            this.btnReset.Click += new System.EventHandler(this.ButtonClick);
            // 
            // btnDeviceStart
            // 
            this.btnDeviceStart.Location = new System.Drawing.Point(190, 20);
            this.btnDeviceStart.Name = "btnDeviceStart";
            this.btnDeviceStart.Size = new System.Drawing.Size(150, 60);
            this.btnDeviceStart.Text = "运行";
            this.btnDeviceStart.BackgroundImage = global::Automation.Properties.Resources.ButtonBackground;
            this.btnDeviceStart.Click += new System.EventHandler(this.ButtonClick);
            // 
            // btnDeviceStop
            // 
            this.btnDeviceStop.Location = new System.Drawing.Point(360, 20);
            this.btnDeviceStop.Name = "btnDeviceStop";
            this.btnDeviceStop.Size = new System.Drawing.Size(150, 60);
            this.btnDeviceStop.Text = "停止";
            this.btnDeviceStop.BackgroundImage = global::Automation.Properties.Resources.ButtonBackground;
            this.btnDeviceStop.Click += new System.EventHandler(this.ButtonClick);
            // 
            // btnManualSealing
            // 
            this.btnManualSealing.Location = new System.Drawing.Point(20, 100);
            this.btnManualSealing.Name = "btnManualSealing";
            this.btnManualSealing.Size = new System.Drawing.Size(150, 60);
            this.btnManualSealing.Text = "手动封口";
            this.btnManualSealing.BackgroundImage = global::Automation.Properties.Resources.ButtonBackground;
            this.btnManualSealing.Click += new System.EventHandler(this.ButtonClick);
            // 
            // btnProdeceCountClear
            // 
            this.btnProdeceCountClear.Location = new System.Drawing.Point(190, 100);
            this.btnProdeceCountClear.Name = "btnProdeceCountClear";
            this.btnProdeceCountClear.Size = new System.Drawing.Size(150, 60);
            this.btnProdeceCountClear.Text = "产量清零";
            this.btnProdeceCountClear.Click += new System.EventHandler(this.ButtonClick);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 190);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 21);
            this.label1.Text = "产量：";
            // 
            // lbProduceCount
            // 
            this.lbProduceCount.Location = new System.Drawing.Point(130, 190);
            this.lbProduceCount.Name = "lbProduceCount";
            this.lbProduceCount.Size = new System.Drawing.Size(100, 21);
            this.lbProduceCount.Text = "0";
            // 
            // label64
            // 
            this.label64.Location = new System.Drawing.Point(20, 230);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(100, 21);
            this.label64.Text = "剩余袋数：";
            // 
            // lbBagCount
            // 
            this.lbBagCount.Location = new System.Drawing.Point(130, 230);
            this.lbBagCount.Name = "lbBagCount";
            this.lbBagCount.Size = new System.Drawing.Size(100, 21);
            this.lbBagCount.Text = "0";
            // 
            // btnAddBag
            // 
            this.btnAddBag.Location = new System.Drawing.Point(240, 224);
            this.btnAddBag.Name = "btnAddBag";
            this.btnAddBag.Size = new System.Drawing.Size(100, 32);
            this.btnAddBag.Text = "充值";
            this.btnAddBag.Click += new System.EventHandler(this.btnAddBag_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(20, 280);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 21);
            this.label2.Text = "样票扫码：";
            // 
            // tbxExpo
            // 
            this.tbxExpo.Location = new System.Drawing.Point(130, 276);
            this.tbxExpo.Name = "tbxExpo";
            this.tbxExpo.Size = new System.Drawing.Size(210, 21);
            this.tbxExpo.TextChanged += new System.EventHandler(this.tbxExpo_TextChanged);
            // 
            // rtbErrorLog
            // 
            this.rtbErrorLog.Location = new System.Drawing.Point(530, 20);
            this.rtbErrorLog.Name = "rtbErrorLog";
            this.rtbErrorLog.Size = new System.Drawing.Size(470, 530);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(20, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(150, 21);
            this.label3.Text = "袋子长度";
            // 
            // nudBagLength
            // 
            this.nudBagLength.Location = new System.Drawing.Point(180, 20);
            this.nudBagLength.Name = "nudBagLength";
            this.nudBagLength.Size = new System.Drawing.Size(100, 21);
            this.nudBagLength.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudBagLength.Tag = "BagLength";
            this.nudBagLength.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(20, 56);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(150, 21);
            this.label4.Text = "封口位置";
            // 
            // nudSealingPosition
            // 
            this.nudSealingPosition.Location = new System.Drawing.Point(180, 56);
            this.nudSealingPosition.Name = "nudSealingPosition";
            this.nudSealingPosition.Size = new System.Drawing.Size(100, 21);
            this.nudSealingPosition.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudSealingPosition.Tag = "SealingPosition";
            this.nudSealingPosition.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(20, 92);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(150, 21);
            this.label5.Text = "回退长度";
            // 
            // nudFallbackLength
            // 
            this.nudFallbackLength.Location = new System.Drawing.Point(180, 92);
            this.nudFallbackLength.Name = "nudFallbackLength";
            this.nudFallbackLength.Size = new System.Drawing.Size(100, 21);
            this.nudFallbackLength.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudFallbackLength.Tag = "FallbackLength";
            this.nudFallbackLength.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(20, 128);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(150, 21);
            this.label6.Text = "加热时间";
            // 
            // nudHeatingTime
            // 
            this.nudHeatingTime.Location = new System.Drawing.Point(180, 128);
            this.nudHeatingTime.Name = "nudHeatingTime";
            this.nudHeatingTime.Size = new System.Drawing.Size(100, 21);
            this.nudHeatingTime.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudHeatingTime.Tag = "HeatingTime";
            this.nudHeatingTime.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(20, 164);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(150, 21);
            this.label7.Text = "首件加热";
            // 
            // nudFirstPieceHeating
            // 
            this.nudFirstPieceHeating.Location = new System.Drawing.Point(180, 164);
            this.nudFirstPieceHeating.Name = "nudFirstPieceHeating";
            this.nudFirstPieceHeating.Size = new System.Drawing.Size(100, 21);
            this.nudFirstPieceHeating.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudFirstPieceHeating.Tag = "FirstPieceHeating";
            this.nudFirstPieceHeating.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(20, 200);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(150, 21);
            this.label8.Text = "光栅灵敏度";
            // 
            // nudGratingSensitivity
            // 
            this.nudGratingSensitivity.Location = new System.Drawing.Point(180, 200);
            this.nudGratingSensitivity.Name = "nudGratingSensitivity";
            this.nudGratingSensitivity.Size = new System.Drawing.Size(100, 21);
            this.nudGratingSensitivity.Tag = "GratingSensitivity";
            this.nudGratingSensitivity.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(20, 236);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(150, 21);
            this.label9.Text = "推包时间";
            // 
            // nudPushTime
            // 
            this.nudPushTime.Location = new System.Drawing.Point(180, 236);
            this.nudPushTime.Name = "nudPushTime";
            this.nudPushTime.Size = new System.Drawing.Size(100, 21);
            this.nudPushTime.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudPushTime.Tag = "PushTime";
            this.nudPushTime.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(350, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(150, 21);
            this.label10.Text = "压合时间";
            // 
            // nudPressingTime
            // 
            this.nudPressingTime.Location = new System.Drawing.Point(510, 20);
            this.nudPressingTime.Name = "nudPressingTime";
            this.nudPressingTime.Size = new System.Drawing.Size(100, 21);
            this.nudPressingTime.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudPressingTime.Tag = "PressingTime";
            this.nudPressingTime.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(350, 56);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(150, 21);
            this.label11.Text = "延时封口";
            // 
            // nudDelayedSealing
            // 
            this.nudDelayedSealing.Location = new System.Drawing.Point(510, 56);
            this.nudDelayedSealing.Name = "nudDelayedSealing";
            this.nudDelayedSealing.Size = new System.Drawing.Size(100, 21);
            this.nudDelayedSealing.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudDelayedSealing.Tag = "DelayedSealing";
            this.nudDelayedSealing.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(350, 92);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(150, 21);
            this.label12.Text = "推包速度";
            // 
            // nudPushSpeed
            // 
            this.nudPushSpeed.Location = new System.Drawing.Point(510, 92);
            this.nudPushSpeed.Name = "nudPushSpeed";
            this.nudPushSpeed.Size = new System.Drawing.Size(100, 21);
            this.nudPushSpeed.Tag = "PushSpeed";
            this.nudPushSpeed.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(350, 128);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(150, 21);
            this.label13.Text = "推包方向";
            // 
            // cbxPushDirection
            // 
            this.cbxPushDirection.Location = new System.Drawing.Point(510, 128);
            this.cbxPushDirection.Name = "cbxPushDirection";
            this.cbxPushDirection.Size = new System.Drawing.Size(100, 21);
            this.cbxPushDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPushDirection.Items.AddRange(new object[] { "向左推", "向右推" });
            this.cbxPushDirection.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(350, 164);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(150, 21);
            this.label14.Text = "封口模式";
            // 
            // cbxSealingMode
            // 
            this.cbxSealingMode.Location = new System.Drawing.Point(510, 164);
            this.cbxSealingMode.Name = "cbxSealingMode";
            this.cbxSealingMode.Size = new System.Drawing.Size(100, 21);
            this.cbxSealingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSealingMode.Items.AddRange(new object[] { "自动封口", "手动封口" });
            this.cbxSealingMode.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(680, 20);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(150, 21);
            this.label15.Text = "推包开关";
            // 
            // btnBagPushingSwitch
            // 
            this.btnBagPushingSwitch.Location = new System.Drawing.Point(840, 16);
            this.btnBagPushingSwitch.Name = "btnBagPushingSwitch";
            this.btnBagPushingSwitch.Size = new System.Drawing.Size(60, 30);
            this.btnBagPushingSwitch.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnBagPushingSwitch.Tag = "false";
            this.btnBagPushingSwitch.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(680, 56);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(150, 21);
            this.label16.Text = "紧包开关";
            // 
            // btnTightBag1
            // 
            this.btnTightBag1.Location = new System.Drawing.Point(840, 52);
            this.btnTightBag1.Name = "btnTightBag1";
            this.btnTightBag1.Size = new System.Drawing.Size(60, 30);
            this.btnTightBag1.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnTightBag1.Tag = "false";
            this.btnTightBag1.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(680, 92);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(150, 21);
            this.label17.Text = "面单打印";
            // 
            // btnSheetPrinting
            // 
            this.btnSheetPrinting.Location = new System.Drawing.Point(840, 88);
            this.btnSheetPrinting.Name = "btnSheetPrinting";
            this.btnSheetPrinting.Size = new System.Drawing.Size(60, 30);
            this.btnSheetPrinting.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnSheetPrinting.Tag = "false";
            this.btnSheetPrinting.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(680, 128);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(150, 21);
            this.label18.Text = "展会模式";
            // 
            // btnExpoMode
            // 
            this.btnExpoMode.Location = new System.Drawing.Point(840, 124);
            this.btnExpoMode.Name = "btnExpoMode";
            this.btnExpoMode.Size = new System.Drawing.Size(60, 30);
            this.btnExpoMode.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnExpoMode.Tag = "false";
            this.btnExpoMode.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // btnFactoryReset
            // 
            this.btnFactoryReset.Location = new System.Drawing.Point(680, 180);
            this.btnFactoryReset.Name = "btnFactoryReset";
            this.btnFactoryReset.Size = new System.Drawing.Size(150, 40);
            this.btnFactoryReset.Text = "恢复出厂设置";
            this.btnFactoryReset.BackgroundImage = global::Automation.Properties.Resources.ButtonBackground3;
            this.btnFactoryReset.Click += new System.EventHandler(this.ButtonClick);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(20, 300);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(150, 21);
            this.label19.Text = "参数配置";
            // 
            // cmbParamList
            // 
            this.cmbParamList.Location = new System.Drawing.Point(180, 300);
            this.cmbParamList.Name = "cmbParamList";
            this.cmbParamList.Size = new System.Drawing.Size(150, 21);
            this.cmbParamList.DropDown += new System.EventHandler(this.cmbParamList_DropDown);
            // 
            // btnSaveParamConfig
            // 
            this.btnSaveParamConfig.Location = new System.Drawing.Point(350, 294);
            this.btnSaveParamConfig.Name = "btnSaveParamConfig";
            this.btnSaveParamConfig.Size = new System.Drawing.Size(100, 32);
            this.btnSaveParamConfig.Text = "保存配置";
            this.btnSaveParamConfig.Click += new System.EventHandler(this.btnSaveParamConfig_Click);
            // 
            // btnUseConfig
            // 
            this.btnUseConfig.Location = new System.Drawing.Point(460, 294);
            this.btnUseConfig.Name = "btnUseConfig";
            this.btnUseConfig.Size = new System.Drawing.Size(100, 32);
            this.btnUseConfig.Text = "使用配置";
            this.btnUseConfig.Click += new System.EventHandler(this.btnUseConfig_Click);
            // 
            // btnDelectConfig
            // 
            this.btnDelectConfig.Location = new System.Drawing.Point(570, 294);
            this.btnDelectConfig.Name = "btnDelectConfig";
            this.btnDelectConfig.Size = new System.Drawing.Size(100, 32);
            this.btnDelectConfig.Text = "删除配置";
            this.btnDelectConfig.Click += new System.EventHandler(this.btnDeleteConfig_Click);
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(20, 20);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(150, 21);
            this.label20.Text = "出袋速度";
            // 
            // nudBagDischargeSpeed
            // 
            this.nudBagDischargeSpeed.Location = new System.Drawing.Point(180, 20);
            this.nudBagDischargeSpeed.Name = "nudBagDischargeSpeed";
            this.nudBagDischargeSpeed.Size = new System.Drawing.Size(100, 21);
            this.nudBagDischargeSpeed.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudBagDischargeSpeed.Tag = "BagDischargeSpeed";
            this.nudBagDischargeSpeed.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(20, 56);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(150, 21);
            this.label21.Text = "回卷速度";
            // 
            // nudRewindSpeed
            // 
            this.nudRewindSpeed.Location = new System.Drawing.Point(180, 56);
            this.nudRewindSpeed.Name = "nudRewindSpeed";
            this.nudRewindSpeed.Size = new System.Drawing.Size(100, 21);
            this.nudRewindSpeed.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudRewindSpeed.Tag = "RewindSpeed";
            this.nudRewindSpeed.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(20, 92);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(150, 21);
            this.label22.Text = "拉断速度";
            // 
            // nudBreakingSpeed
            // 
            this.nudBreakingSpeed.Location = new System.Drawing.Point(180, 92);
            this.nudBreakingSpeed.Name = "nudBreakingSpeed";
            this.nudBreakingSpeed.Size = new System.Drawing.Size(100, 21);
            this.nudBreakingSpeed.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudBreakingSpeed.Tag = "BreakingSpeed";
            this.nudBreakingSpeed.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(20, 128);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(150, 21);
            this.label23.Text = "放膜速度";
            // 
            // nudFilmReleaseSpeed
            // 
            this.nudFilmReleaseSpeed.Location = new System.Drawing.Point(180, 128);
            this.nudFilmReleaseSpeed.Name = "nudFilmReleaseSpeed";
            this.nudFilmReleaseSpeed.Size = new System.Drawing.Size(100, 21);
            this.nudFilmReleaseSpeed.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudFilmReleaseSpeed.Tag = "FilmReleaseSpeed";
            this.nudFilmReleaseSpeed.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(20, 164);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(150, 21);
            this.label24.Text = "放膜加速度";
            // 
            // nudFilmReleaseAcceleration
            // 
            this.nudFilmReleaseAcceleration.Location = new System.Drawing.Point(180, 164);
            this.nudFilmReleaseAcceleration.Name = "nudFilmReleaseAcceleration";
            this.nudFilmReleaseAcceleration.Size = new System.Drawing.Size(100, 21);
            this.nudFilmReleaseAcceleration.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudFilmReleaseAcceleration.Tag = "FilmReleaseAcceleration";
            this.nudFilmReleaseAcceleration.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(20, 200);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(150, 21);
            this.label25.Text = "放膜减速度";
            // 
            // nudFilmReleaseDeceleration
            // 
            this.nudFilmReleaseDeceleration.Location = new System.Drawing.Point(180, 200);
            this.nudFilmReleaseDeceleration.Name = "nudFilmReleaseDeceleration";
            this.nudFilmReleaseDeceleration.Size = new System.Drawing.Size(100, 21);
            this.nudFilmReleaseDeceleration.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudFilmReleaseDeceleration.Tag = "FilmReleaseDeceleration";
            this.nudFilmReleaseDeceleration.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(20, 236);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(150, 21);
            this.label26.Text = "压袋吹气";
            // 
            // nudBagBlowing
            // 
            this.nudBagBlowing.Location = new System.Drawing.Point(180, 236);
            this.nudBagBlowing.Name = "nudBagBlowing";
            this.nudBagBlowing.Size = new System.Drawing.Size(100, 21);
            this.nudBagBlowing.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudBagBlowing.Tag = "BagBlowing";
            this.nudBagBlowing.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(350, 20);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(150, 21);
            this.label27.Text = "吹气开袋";
            // 
            // nudBlowAir
            // 
            this.nudBlowAir.Location = new System.Drawing.Point(510, 20);
            this.nudBlowAir.Name = "nudBlowAir";
            this.nudBlowAir.Size = new System.Drawing.Size(100, 21);
            this.nudBlowAir.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudBlowAir.Tag = "BlowAir";
            this.nudBlowAir.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(350, 56);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(150, 21);
            this.label28.Text = "延时开袋";
            // 
            // nudDelayedBagOpening
            // 
            this.nudDelayedBagOpening.Location = new System.Drawing.Point(510, 56);
            this.nudDelayedBagOpening.Name = "nudDelayedBagOpening";
            this.nudDelayedBagOpening.Size = new System.Drawing.Size(100, 21);
            this.nudDelayedBagOpening.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudDelayedBagOpening.Tag = "DelayedBagOpening";
            this.nudDelayedBagOpening.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(350, 92);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(150, 21);
            this.label29.Text = "剥离长度";
            // 
            // nudStrippingLength
            // 
            this.nudStrippingLength.Location = new System.Drawing.Point(510, 92);
            this.nudStrippingLength.Name = "nudStrippingLength";
            this.nudStrippingLength.Size = new System.Drawing.Size(100, 21);
            this.nudStrippingLength.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudStrippingLength.Tag = "StrippingLength";
            this.nudStrippingLength.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(350, 128);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(150, 21);
            this.label30.Text = "配合速度";
            // 
            // nudMatchingSpeed
            // 
            this.nudMatchingSpeed.Location = new System.Drawing.Point(510, 128);
            this.nudMatchingSpeed.Name = "nudMatchingSpeed";
            this.nudMatchingSpeed.Size = new System.Drawing.Size(100, 21);
            this.nudMatchingSpeed.Tag = "MatchingSpeed";
            this.nudMatchingSpeed.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(350, 164);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(150, 21);
            this.label31.Text = "首件加热次数";
            // 
            // nudFirstPieceHeatingNum
            // 
            this.nudFirstPieceHeatingNum.Location = new System.Drawing.Point(510, 164);
            this.nudFirstPieceHeatingNum.Name = "nudFirstPieceHeatingNum";
            this.nudFirstPieceHeatingNum.Size = new System.Drawing.Size(100, 21);
            this.nudFirstPieceHeatingNum.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nudFirstPieceHeatingNum.Tag = "FirstPieceHeatingNum";
            this.nudFirstPieceHeatingNum.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(350, 200);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(150, 21);
            this.label32.Text = "首件检查停机延时";
            // 
            // nudFirstPieceTimeout
            // 
            this.nudFirstPieceTimeout.Location = new System.Drawing.Point(510, 200);
            this.nudFirstPieceTimeout.Name = "nudFirstPieceTimeout";
            this.nudFirstPieceTimeout.Size = new System.Drawing.Size(100, 21);
            this.nudFirstPieceTimeout.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudFirstPieceTimeout.Tag = "FirstPieceTimeout";
            this.nudFirstPieceTimeout.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(350, 236);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(150, 21);
            this.label33.Text = "打印速度";
            // 
            // nudPrintSpeed
            // 
            this.nudPrintSpeed.Location = new System.Drawing.Point(510, 236);
            this.nudPrintSpeed.Name = "nudPrintSpeed";
            this.nudPrintSpeed.Size = new System.Drawing.Size(100, 21);
            this.nudPrintSpeed.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudPrintSpeed.Tag = "PrintSpeed";
            this.nudPrintSpeed.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(680, 20);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(150, 21);
            this.label34.Text = "风机常开";
            // 
            // btnFanContinuous
            // 
            this.btnFanContinuous.Location = new System.Drawing.Point(840, 16);
            this.btnFanContinuous.Name = "btnFanContinuous";
            this.btnFanContinuous.Size = new System.Drawing.Size(60, 30);
            this.btnFanContinuous.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnFanContinuous.Tag = "false";
            this.btnFanContinuous.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(680, 56);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(150, 21);
            this.label35.Text = "加热开关";
            // 
            // btnHeatingSwitch
            // 
            this.btnHeatingSwitch.Location = new System.Drawing.Point(840, 52);
            this.btnHeatingSwitch.Name = "btnHeatingSwitch";
            this.btnHeatingSwitch.Size = new System.Drawing.Size(60, 30);
            this.btnHeatingSwitch.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnHeatingSwitch.Tag = "false";
            this.btnHeatingSwitch.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // btnFactoryReset1
            // 
            this.btnFactoryReset1.Location = new System.Drawing.Point(680, 180);
            this.btnFactoryReset1.Name = "btnFactoryReset1";
            this.btnFactoryReset1.Size = new System.Drawing.Size(150, 40);
            this.btnFactoryReset1.Text = "恢复出厂设置";
            this.btnFactoryReset1.BackgroundImage = global::Automation.Properties.Resources.ButtonBackground3;
            this.btnFactoryReset1.Click += new System.EventHandler(this.ButtonClick);
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(20, 20);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(150, 21);
            this.label36.Text = "胶轮正转";
            // 
            // btnRubberWheelForward
            // 
            this.btnRubberWheelForward.Location = new System.Drawing.Point(180, 16);
            this.btnRubberWheelForward.Name = "btnRubberWheelForward";
            this.btnRubberWheelForward.Size = new System.Drawing.Size(60, 30);
            this.btnRubberWheelForward.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnRubberWheelForward.Tag = "false";
            this.btnRubberWheelForward.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(20, 56);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(150, 21);
            this.label37.Text = "胶轮反转";
            // 
            // btnRubberWheelReversal
            // 
            this.btnRubberWheelReversal.Location = new System.Drawing.Point(180, 52);
            this.btnRubberWheelReversal.Name = "btnRubberWheelReversal";
            this.btnRubberWheelReversal.Size = new System.Drawing.Size(60, 30);
            this.btnRubberWheelReversal.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnRubberWheelReversal.Tag = "false";
            this.btnRubberWheelReversal.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(20, 92);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(150, 21);
            this.label38.Text = "推杆开关";
            // 
            // btnPushRodSwitch
            // 
            this.btnPushRodSwitch.Location = new System.Drawing.Point(180, 88);
            this.btnPushRodSwitch.Name = "btnPushRodSwitch";
            this.btnPushRodSwitch.Size = new System.Drawing.Size(60, 30);
            this.btnPushRodSwitch.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnPushRodSwitch.Tag = "false";
            this.btnPushRodSwitch.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(20, 128);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(150, 21);
            this.label39.Text = "封口加热";
            // 
            // btnSealingHeating
            // 
            this.btnSealingHeating.Location = new System.Drawing.Point(180, 124);
            this.btnSealingHeating.Name = "btnSealingHeating";
            this.btnSealingHeating.Size = new System.Drawing.Size(60, 30);
            this.btnSealingHeating.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnSealingHeating.Tag = "false";
            this.btnSealingHeating.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(20, 164);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(150, 21);
            this.label40.Text = "胶轮开关";
            // 
            // btnRubberWheelSwitch
            // 
            this.btnRubberWheelSwitch.Location = new System.Drawing.Point(180, 160);
            this.btnRubberWheelSwitch.Name = "btnRubberWheelSwitch";
            this.btnRubberWheelSwitch.Size = new System.Drawing.Size(60, 30);
            this.btnRubberWheelSwitch.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnRubberWheelSwitch.Tag = "false";
            this.btnRubberWheelSwitch.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(20, 200);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(150, 21);
            this.label41.Text = "推包输送";
            // 
            // btnPushingTransport
            // 
            this.btnPushingTransport.Location = new System.Drawing.Point(180, 196);
            this.btnPushingTransport.Name = "btnPushingTransport";
            this.btnPushingTransport.Size = new System.Drawing.Size(60, 30);
            this.btnPushingTransport.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnPushingTransport.Tag = "false";
            this.btnPushingTransport.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(20, 236);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(150, 21);
            this.label42.Text = "吹气";
            // 
            // btnBlowAir
            // 
            this.btnBlowAir.Location = new System.Drawing.Point(180, 232);
            this.btnBlowAir.Name = "btnBlowAir";
            this.btnBlowAir.Size = new System.Drawing.Size(60, 30);
            this.btnBlowAir.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnBlowAir.Tag = "false";
            this.btnBlowAir.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(350, 20);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(150, 21);
            this.label43.Text = "紧包";
            // 
            // btnTightBag
            // 
            this.btnTightBag.Location = new System.Drawing.Point(510, 16);
            this.btnTightBag.Name = "btnTightBag";
            this.btnTightBag.Size = new System.Drawing.Size(60, 30);
            this.btnTightBag.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnTightBag.Tag = "false";
            this.btnTightBag.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(350, 56);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(150, 21);
            this.label44.Text = "风机开关";
            // 
            // btnFanSwitch
            // 
            this.btnFanSwitch.Location = new System.Drawing.Point(510, 52);
            this.btnFanSwitch.Name = "btnFanSwitch";
            this.btnFanSwitch.Size = new System.Drawing.Size(60, 30);
            this.btnFanSwitch.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnFanSwitch.Tag = "false";
            this.btnFanSwitch.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(350, 92);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(150, 21);
            this.label45.Text = "暂停设备";
            // 
            // btnPauseDevice
            // 
            this.btnPauseDevice.Location = new System.Drawing.Point(510, 88);
            this.btnPauseDevice.Name = "btnPauseDevice";
            this.btnPauseDevice.Size = new System.Drawing.Size(60, 30);
            this.btnPauseDevice.BackgroundImage = global::Automation.Properties.Resources.SlideSwitch_n;
            this.btnPauseDevice.Tag = "false";
            this.btnPauseDevice.Click += new System.EventHandler(this.SwitchButton_Click);
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(350, 128);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(150, 21);
            this.label46.Text = "推杆调试";
            // 
            // nudPushrodTest
            // 
            this.nudPushrodTest.Location = new System.Drawing.Point(510, 128);
            this.nudPushrodTest.Name = "nudPushrodTest";
            this.nudPushrodTest.Size = new System.Drawing.Size(100, 21);
            this.nudPushrodTest.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudPushrodTest.Validated += new System.EventHandler(this.numericUpDown_Validated);
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(350, 164);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(150, 21);
            this.label47.Text = "传感器";
            // 
            // cbxSensorType
            // 
            this.cbxSensorType.Location = new System.Drawing.Point(510, 164);
            this.cbxSensorType.Name = "cbxSensorType";
            this.cbxSensorType.Size = new System.Drawing.Size(100, 21);
            this.cbxSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSensorType.Items.AddRange(new object[] { "光栅传感器", "推杆传感器", "封口传感器", "膜料传感器" });
            // 
            // btnGetCurrenStatus
            // 
            this.btnGetCurrenStatus.Location = new System.Drawing.Point(620, 158);
            this.btnGetCurrenStatus.Name = "btnGetCurrenStatus";
            this.btnGetCurrenStatus.Size = new System.Drawing.Size(80, 32);
            this.btnGetCurrenStatus.Text = "查询";
            this.btnGetCurrenStatus.Click += new System.EventHandler(this.btnGetCurrentStatus_Click);
            // 
            // btnPrinterConnect
            // 
            this.btnPrinterConnect.Location = new System.Drawing.Point(20, 20);
            this.btnPrinterConnect.Name = "btnPrinterConnect";
            this.btnPrinterConnect.Size = new System.Drawing.Size(150, 40);
            this.btnPrinterConnect.Text = "连接打印机";
            this.btnPrinterConnect.Click += new System.EventHandler(this.btnPrinterConnect_Click);
            // 
            // btnPrintTestPage
            // 
            this.btnPrintTestPage.Location = new System.Drawing.Point(190, 20);
            this.btnPrintTestPage.Name = "btnPrintTestPage";
            this.btnPrintTestPage.Size = new System.Drawing.Size(150, 40);
            this.btnPrintTestPage.Text = "打印测试页";
            this.btnPrintTestPage.BackgroundImage = global::Automation.Properties.Resources.ButtonBackground;
            this.btnPrintTestPage.Click += new System.EventHandler(this.ButtonClick);
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(20, 90);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(150, 21);
            this.label48.Text = "固件文件";
            // 
            // tbxSelectFile_Printer
            // 
            this.tbxSelectFile_Printer.Location = new System.Drawing.Point(180, 86);
            this.tbxSelectFile_Printer.Name = "tbxSelectFile_Printer";
            this.tbxSelectFile_Printer.Size = new System.Drawing.Size(400, 21);
            // 
            // btnSelectFile_Printer
            // 
            this.btnSelectFile_Printer.Location = new System.Drawing.Point(590, 82);
            this.btnSelectFile_Printer.Name = "btnSelectFile_Printer";
            this.btnSelectFile_Printer.Size = new System.Drawing.Size(100, 32);
            this.btnSelectFile_Printer.Text = "选择文件";
            this.btnSelectFile_Printer.Click += new System.EventHandler(this.btnSelectFile_Printer_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(700, 82);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(100, 32);
            this.btnUpdate.Text = "升级";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(20, 20);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(150, 21);
            this.label49.Text = "语言";
            // 
            // cbxLanguage
            // 
            this.cbxLanguage.Location = new System.Drawing.Point(180, 20);
            this.cbxLanguage.Name = "cbxLanguage";
            this.cbxLanguage.Size = new System.Drawing.Size(150, 21);
            this.cbxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLanguage.Items.AddRange(new object[] { "简体中文", "繁體中文", "English", "Português" });
            this.cbxLanguage.SelectedIndexChanged += new System.EventHandler(this.cbxLanguage_SelectedIndexChanged);
            // 
            // rtbNetLog
            // 
            this.rtbNetLog.Location = new System.Drawing.Point(10, 10);
            this.rtbNetLog.Name = "rtbNetLog";
            this.rtbNetLog.Size = new System.Drawing.Size(990, 540);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1024, 640);
            this.Controls.Add(this.panel1);
            this.Name = "MainForm";
            this.Text = "自动打包机";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.tabPage8.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.SwitchTabs.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBagLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSealingPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFallbackLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeatingTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstPieceHeating)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGratingSensitivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPressingTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayedSealing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBagDischargeSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRewindSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBreakingSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilmReleaseSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilmReleaseAcceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilmReleaseDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBagBlowing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlowAir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayedBagOpening)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStrippingLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMatchingSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstPieceHeatingNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstPieceTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrintSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushrodTest)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl SwitchTabs;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Button btnPrinterStatus;
        private System.Windows.Forms.Label lbPrinterIP;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.Button btnNetStatus;
        private System.Windows.Forms.Button btnRenew;
        private System.Windows.Forms.RichTextBox rtbRunLog;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnDeviceStart;
        private System.Windows.Forms.Button btnDeviceStop;
        private System.Windows.Forms.Button btnManualSealing;
        private System.Windows.Forms.Button btnProdeceCountClear;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbProduceCount;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.Label lbBagCount;
        private System.Windows.Forms.Button btnAddBag;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxExpo;
        private System.Windows.Forms.RichTextBox rtbErrorLog;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudBagLength;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudSealingPosition;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudFallbackLength;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudHeatingTime;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown nudFirstPieceHeating;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown nudGratingSensitivity;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudPushTime;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudPressingTime;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nudDelayedSealing;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudPushSpeed;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbxPushDirection;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbxSealingMode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnBagPushingSwitch;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btnTightBag1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button btnSheetPrinting;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button btnExpoMode;
        private System.Windows.Forms.Button btnFactoryReset;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cmbParamList;
        private System.Windows.Forms.Button btnSaveParamConfig;
        private System.Windows.Forms.Button btnUseConfig;
        private System.Windows.Forms.Button btnDelectConfig;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nudBagDischargeSpeed;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.NumericUpDown nudRewindSpeed;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.NumericUpDown nudBreakingSpeed;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown nudFilmReleaseSpeed;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown nudFilmReleaseAcceleration;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown nudFilmReleaseDeceleration;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.NumericUpDown nudBagBlowing;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.NumericUpDown nudBlowAir;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.NumericUpDown nudDelayedBagOpening;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown nudStrippingLength;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.NumericUpDown nudMatchingSpeed;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.NumericUpDown nudFirstPieceHeatingNum;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.NumericUpDown nudFirstPieceTimeout;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.NumericUpDown nudPrintSpeed;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Button btnFanContinuous;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Button btnHeatingSwitch;
        private System.Windows.Forms.Button btnFactoryReset1;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Button btnRubberWheelForward;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button btnRubberWheelReversal;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Button btnPushRodSwitch;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Button btnSealingHeating;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Button btnRubberWheelSwitch;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Button btnPushingTransport;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Button btnBlowAir;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Button btnTightBag;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Button btnFanSwitch;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Button btnPauseDevice;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.NumericUpDown nudPushrodTest;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.ComboBox cbxSensorType;
        private System.Windows.Forms.Button btnGetCurrenStatus;
        private System.Windows.Forms.Button btnPrinterConnect;
        private System.Windows.Forms.Button btnPrintTestPage;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox tbxSelectFile_Printer;
        private System.Windows.Forms.Button btnSelectFile_Printer;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ComboBox cbxLanguage;
        private System.Windows.Forms.RichTextBox rtbNetLog;
    }
}
