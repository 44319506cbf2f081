using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace DRADELORTecTerm
{
	public partial class frmMain
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal MenuStrip MenuStrip1;
		internal ToolStripMenuItem ExitToolStripMenuItem;
		internal ToolStripMenuItem InfoToolStripMenuItem;
		internal PictureBox PictureBox1;

		internal System.IO.Ports.SerialPort SerialPort1;
		internal ListBox ListBox1;
		internal GroupBox GroupBox1;
		internal Button btSend;
		internal CheckBox cbCDInfo;
		internal Label Label3;
		internal CheckBox cbCTSInfo;
		internal CheckBox cbDSRInfo;
		internal Panel Panel1;
		internal CheckBox cbDTRInfo;
		internal CheckBox cbRTSInfo;
		internal ListBox ListBox2;
		private System.ComponentModel.IContainer components = null;
		internal StatusStrip StatusStrip1;
		internal ToolStripStatusLabel ToolStripStatusLabel1;
		internal ToolStripStatusLabel ConnectToolStrip;
		internal ToolStripStatusLabel ToolStripStatusLabel3;
		internal ToolStripStatusLabel TimeOutToolStrip;
		internal ToolTip ToolTip1;
		private Timer SendTimer;
		internal Button btSetting;
        internal Button btComport;
		internal CheckBox cbDTRBox;
		internal CheckBox cbRTSBox;
        internal CheckBox cbConnectCOM;
		internal Label Label1;
		internal NumericUpDown ComBox;
        internal Button btLoadCommands;
        internal OpenFileDialog OFileDialog1;
		internal ComboBox cbSendBox;
		private ToolStripMenuItem configToolStripMenuItem;
		private ToolStripMenuItem TimeOutItem;
        internal CheckBox cbESC;
        internal CheckBox cbCR;
        internal CheckBox cbConti;
		private Button btClearListBox;
		private SaveFileDialog SFileDialog1;
		private Button btSaveFile;
		private ToolStripStatusLabel toolStripStatusLabel5;
		private ToolStripStatusLabel TXToolStrip;
		private ToolStripStatusLabel toolStripStatusLabel6;
		private ToolStripStatusLabel toolStripStatusLabel7;
		private ToolStripStatusLabel RXToolStrip;
		private ToolStripStatusLabel RXTXCountToolStrip;
		private GroupBox groupBox2;
		private Button btManual;
		private CheckBox cbSound;
		private Button btStopConti;
		internal NumericUpDown spCommandDelay;
		private Label label2;
		private Label label4;
		private Button btClearCounter;
		private Label lbCounterR;
		private Label lbCounterN;

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.MenuStrip1 = new MenuStrip();
			this.ExitToolStripMenuItem = new ToolStripMenuItem();
			this.configToolStripMenuItem = new ToolStripMenuItem();
			this.TimeOutItem = new ToolStripMenuItem();
			this.InfoToolStripMenuItem = new ToolStripMenuItem();
			this.PictureBox1 = new PictureBox();
			this.SerialPort1 = new System.IO.Ports.SerialPort(this.components);
			this.ListBox1 = new ListBox();
			this.GroupBox1 = new GroupBox();
			this.cbConti = new CheckBox();
			this.cbESC = new CheckBox();
			this.cbCR = new CheckBox();
			this.cbSendBox = new ComboBox();
			this.btSend = new Button();
			this.btStopConti = new Button();
			this.btLoadCommands = new Button();
			this.cbCDInfo = new CheckBox();
			this.Label3 = new Label();
			this.cbCTSInfo = new CheckBox();
			this.cbDSRInfo = new CheckBox();
			this.Panel1 = new Panel();
			this.cbDTRInfo = new CheckBox();
			this.cbRTSInfo = new CheckBox();
			this.ListBox2 = new ListBox();
			this.StatusStrip1 = new StatusStrip();
			this.ToolStripStatusLabel1 = new ToolStripStatusLabel();
			this.ConnectToolStrip = new ToolStripStatusLabel();
			this.ToolStripStatusLabel3 = new ToolStripStatusLabel();
			this.TimeOutToolStrip = new ToolStripStatusLabel();
			this.toolStripStatusLabel5 = new ToolStripStatusLabel();
			this.TXToolStrip = new ToolStripStatusLabel();
			this.toolStripStatusLabel7 = new ToolStripStatusLabel();
			this.RXToolStrip = new ToolStripStatusLabel();
			this.toolStripStatusLabel6 = new ToolStripStatusLabel();
			this.RXTXCountToolStrip = new ToolStripStatusLabel();
			this.ToolTip1 = new ToolTip(this.components);
			this.SendTimer = new Timer(this.components);
			this.btSetting = new Button();
			this.btComport = new Button();
			this.cbDTRBox = new CheckBox();
			this.cbRTSBox = new CheckBox();
			this.cbConnectCOM = new CheckBox();
			this.Label1 = new Label();
			this.ComBox = new NumericUpDown();
			this.OFileDialog1 = new OpenFileDialog();
			this.btClearListBox = new Button();
			this.SFileDialog1 = new SaveFileDialog();
			this.btSaveFile = new Button();
			this.groupBox2 = new GroupBox();
			this.btManual = new Button();
			this.cbSound = new CheckBox();
			this.spCommandDelay = new NumericUpDown();
			this.label2 = new Label();
			this.label4 = new Label();
			this.btClearCounter = new Button();
			this.lbCounterR = new Label();
			this.lbCounterN = new Label();
			this.MenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).BeginInit();
			this.GroupBox1.SuspendLayout();
			this.Panel1.SuspendLayout();
			this.StatusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ComBox).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.spCommandDelay).BeginInit();
			this.SuspendLayout();
			//
			//MenuStrip1
			//
			this.MenuStrip1.Items.AddRange(new ToolStripItem[] { this.ExitToolStripMenuItem, this.configToolStripMenuItem, this.InfoToolStripMenuItem });
			this.MenuStrip1.Location = new System.Drawing.Point(0, 0);
			this.MenuStrip1.Name = "MenuStrip1";
			this.MenuStrip1.Size = new System.Drawing.Size(536, 24);
			this.MenuStrip1.TabIndex = 58;
			this.MenuStrip1.Text = "MenuStrip1";
			//
			//ExitToolStripMenuItem
			//
			this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
			this.ExitToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.ExitToolStripMenuItem.Text = "Exit";
			this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
			//
			//configToolStripMenuItem
			//
			this.configToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.TimeOutItem });
			this.configToolStripMenuItem.Name = "configToolStripMenuItem";
			this.configToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
			this.configToolStripMenuItem.Text = "Config";
			//
			//TimeOutItem
			//
			this.TimeOutItem.Name = "TimeOutItem";
			this.TimeOutItem.Size = new System.Drawing.Size(161, 22);
			this.TimeOutItem.Text = "TimeOut - Delay";
			this.TimeOutItem.Click += new System.EventHandler(this.TimeOutItem_Click);
			//
			//InfoToolStripMenuItem
			//
			this.InfoToolStripMenuItem.Name = "InfoToolStripMenuItem";
			this.InfoToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.InfoToolStripMenuItem.Text = "Info";
			this.InfoToolStripMenuItem.Click += new System.EventHandler(this.InfoToolStripMenuItem_Click);
			//
			//PictureBox1
			//
			this.PictureBox1.ErrorImage = (System.Drawing.Image)resources.GetObject("PictureBox1.ErrorImage");
			this.PictureBox1.Image = (System.Drawing.Image)resources.GetObject("PictureBox1.Image");
			this.PictureBox1.Location = new System.Drawing.Point(315, 27);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new System.Drawing.Size(189, 114);
			this.PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			this.PictureBox1.TabIndex = 64;
			this.PictureBox1.TabStop = false;
			//
			//SerialPort1
			//
			this.SerialPort1.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(this.SerialPort1_ErrorReceived);
			this.SerialPort1.PinChanged += new System.IO.Ports.SerialPinChangedEventHandler(this.SerialPort1_PinChanged);
			this.SerialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.SerialPort1_DataReceived);
			//
			//ListBox1
			//
			this.ListBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ListBox1.HorizontalScrollbar = true;
			this.ListBox1.Location = new System.Drawing.Point(12, 213);
			this.ListBox1.Name = "ListBox1";
			this.ListBox1.ScrollAlwaysVisible = true;
			this.ListBox1.Size = new System.Drawing.Size(519, 147);
			this.ListBox1.TabIndex = 65;
			//
			//GroupBox1
			//
			this.GroupBox1.Controls.Add(this.cbConti);
			this.GroupBox1.Controls.Add(this.cbESC);
			this.GroupBox1.Controls.Add(this.cbCR);
			this.GroupBox1.Controls.Add(this.cbSendBox);
			this.GroupBox1.Controls.Add(this.btSend);
			this.GroupBox1.Controls.Add(this.btStopConti);
			this.GroupBox1.Location = new System.Drawing.Point(9, 98);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size(292, 104);
			this.GroupBox1.TabIndex = 71;
			this.GroupBox1.TabStop = false;
			this.GroupBox1.Text = "Commands";
			//
			//cbConti
			//
			this.cbConti.Location = new System.Drawing.Point(6, 54);
			this.cbConti.Name = "cbConti";
			this.cbConti.Size = new System.Drawing.Size(81, 20);
			this.cbConti.TabIndex = 71;
			this.cbConti.Text = "Continuous";
			this.cbConti.CheckedChanged += new System.EventHandler(this.cbConti_CheckedChanged);
			//
			//cbESC
			//
			this.cbESC.Location = new System.Drawing.Point(6, 86);
			this.cbESC.Name = "cbESC";
			this.cbESC.Size = new System.Drawing.Size(112, 16);
			this.cbESC.TabIndex = 70;
			this.cbESC.Text = "@ - first character";
			//
			//cbCR
			//
			this.cbCR.Checked = true;
			this.cbCR.CheckState = CheckState.Checked;
			this.cbCR.Location = new System.Drawing.Point(118, 87);
			this.cbCR.Name = "cbCR";
			this.cbCR.Size = new System.Drawing.Size(131, 15);
			this.cbCR.TabIndex = 69;
			this.cbCR.Text = "CR - last character";
			//
			//cbSendBox
			//
			this.cbSendBox.BackColor = System.Drawing.SystemColors.Info;
			this.cbSendBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.cbSendBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cbSendBox.Location = new System.Drawing.Point(6, 18);
			this.cbSendBox.Name = "cbSendBox";
			this.cbSendBox.Size = new System.Drawing.Size(278, 24);
			this.cbSendBox.TabIndex = 68;
			this.cbSendBox.Text = "sv";
			this.cbSendBox.KeyPress += new KeyPressEventHandler(this.cbSendBox_KeyPress);
			//
			//btSend
			//
			this.btSend.Enabled = false;
			this.btSend.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.btSend.Location = new System.Drawing.Point(112, 48);
			this.btSend.Name = "btSend";
			this.btSend.Size = new System.Drawing.Size(172, 30);
			this.btSend.TabIndex = 48;
			this.btSend.Text = "Send -> to Reader";
			this.btSend.Click += new System.EventHandler(this.btSend_Click);
			//
			//btStopConti
			//
			this.btStopConti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.btStopConti.Location = new System.Drawing.Point(112, 48);
			this.btStopConti.Name = "btStopConti";
			this.btStopConti.Size = new System.Drawing.Size(172, 30);
			this.btStopConti.TabIndex = 72;
			this.btStopConti.Text = "Stop continues";
			this.btStopConti.UseVisualStyleBackColor = true;
			this.btStopConti.Click += new System.EventHandler(this.btStopConti_Click);
			//
			//btLoadCommands
			//
			this.btLoadCommands.Location = new System.Drawing.Point(310, 178);
			this.btLoadCommands.Name = "btLoadCommands";
			this.btLoadCommands.Size = new System.Drawing.Size(105, 24);
			this.btLoadCommands.TabIndex = 67;
			this.btLoadCommands.Text = "Load Commands";
			this.btLoadCommands.Click += new System.EventHandler(this.btLoadCommands_Click);
			//
			//cbCDInfo
			//
			this.cbCDInfo.AutoCheck = false;
			this.cbCDInfo.Font = new System.Drawing.Font("Tahoma", 9f);
			this.cbCDInfo.Location = new System.Drawing.Point(368, 5);
			this.cbCDInfo.Name = "cbCDInfo";
			this.cbCDInfo.Size = new System.Drawing.Size(50, 16);
			this.cbCDInfo.TabIndex = 48;
			this.cbCDInfo.Text = "CD";
			//
			//Label3
			//
			this.Label3.AutoSize = true;
			this.Label3.Location = new System.Drawing.Point(3, 6);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(139, 13);
			this.Label3.TabIndex = 47;
			this.Label3.Text = "Port interface pinout/signals";
			//
			//cbCTSInfo
			//
			this.cbCTSInfo.AutoCheck = false;
			this.cbCTSInfo.Font = new System.Drawing.Font("Tahoma", 9f);
			this.cbCTSInfo.Location = new System.Drawing.Point(251, 5);
			this.cbCTSInfo.Name = "cbCTSInfo";
			this.cbCTSInfo.Size = new System.Drawing.Size(49, 16);
			this.cbCTSInfo.TabIndex = 46;
			this.cbCTSInfo.Text = "CTS";
			//
			//cbDSRInfo
			//
			this.cbDSRInfo.AutoCheck = false;
			this.cbDSRInfo.Font = new System.Drawing.Font("Tahoma", 9f);
			this.cbDSRInfo.Location = new System.Drawing.Point(309, 5);
			this.cbDSRInfo.Name = "cbDSRInfo";
			this.cbDSRInfo.Size = new System.Drawing.Size(50, 16);
			this.cbDSRInfo.TabIndex = 45;
			this.cbDSRInfo.Text = "DSR";
			//
			//Panel1
			//
			this.Panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.Panel1.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.Panel1.Controls.Add(this.cbCDInfo);
			this.Panel1.Controls.Add(this.Label3);
			this.Panel1.Controls.Add(this.cbCTSInfo);
			this.Panel1.Controls.Add(this.cbDSRInfo);
			this.Panel1.Controls.Add(this.cbDTRInfo);
			this.Panel1.Controls.Add(this.cbRTSInfo);
			this.Panel1.Controls.Add(this.ListBox2);
			this.Panel1.Location = new System.Drawing.Point(8, 392);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(443, 25);
			this.Panel1.TabIndex = 72;
			//
			//cbDTRInfo
			//
			this.cbDTRInfo.AutoCheck = false;
			this.cbDTRInfo.Font = new System.Drawing.Font("Tahoma", 9f);
			this.cbDTRInfo.Location = new System.Drawing.Point(199, 5);
			this.cbDTRInfo.Name = "cbDTRInfo";
			this.cbDTRInfo.Size = new System.Drawing.Size(51, 16);
			this.cbDTRInfo.TabIndex = 44;
			this.cbDTRInfo.Text = "DTR";
			//
			//cbRTSInfo
			//
			this.cbRTSInfo.AutoCheck = false;
			this.cbRTSInfo.Font = new System.Drawing.Font("Tahoma", 9f);
			this.cbRTSInfo.Location = new System.Drawing.Point(150, 5);
			this.cbRTSInfo.Name = "cbRTSInfo";
			this.cbRTSInfo.Size = new System.Drawing.Size(49, 16);
			this.cbRTSInfo.TabIndex = 43;
			this.cbRTSInfo.Text = "RTS";
			//
			//ListBox2
			//
			this.ListBox2.Location = new System.Drawing.Point(206, 4);
			this.ListBox2.Name = "ListBox2";
			this.ListBox2.Size = new System.Drawing.Size(207, 17);
			this.ListBox2.TabIndex = 42;
			this.ListBox2.Visible = false;
			//
			//StatusStrip1
			//
			this.StatusStrip1.Items.AddRange(new ToolStripItem[] { this.ToolStripStatusLabel1, this.ConnectToolStrip, this.ToolStripStatusLabel3, this.TimeOutToolStrip, this.toolStripStatusLabel5, this.TXToolStrip, this.toolStripStatusLabel7, this.RXToolStrip, this.toolStripStatusLabel6, this.RXTXCountToolStrip });
			this.StatusStrip1.Location = new System.Drawing.Point(0, 428);
			this.StatusStrip1.Name = "StatusStrip1";
			this.StatusStrip1.Size = new System.Drawing.Size(536, 22);
			this.StatusStrip1.TabIndex = 73;
			this.StatusStrip1.Text = "StatusStrip1";
			//
			//ToolStripStatusLabel1
			//
			this.ToolStripStatusLabel1.Name = "ToolStripStatusLabel1";
			this.ToolStripStatusLabel1.Size = new System.Drawing.Size(39, 17);
			this.ToolStripStatusLabel1.Text = "Status";
			//
			//ConnectToolStrip
			//
			this.ConnectToolStrip.Name = "ConnectToolStrip";
			this.ConnectToolStrip.Size = new System.Drawing.Size(66, 17);
			this.ConnectToolStrip.Text = "Disconnect";
			//
			//ToolStripStatusLabel3
			//
			this.ToolStripStatusLabel3.Name = "ToolStripStatusLabel3";
			this.ToolStripStatusLabel3.Size = new System.Drawing.Size(36, 17);
			this.ToolStripStatusLabel3.Text = "Delay";
			//
			//TimeOutToolStrip
			//
			this.TimeOutToolStrip.Name = "TimeOutToolStrip";
			this.TimeOutToolStrip.Size = new System.Drawing.Size(31, 17);
			this.TimeOutToolStrip.Text = "1000";
			//
			//toolStripStatusLabel5
			//
			this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
			this.toolStripStatusLabel5.Size = new System.Drawing.Size(63, 17);
			this.toolStripStatusLabel5.Text = "TX (Bytes):";
			//
			//TXToolStrip
			//
			this.TXToolStrip.Name = "TXToolStrip";
			this.TXToolStrip.Size = new System.Drawing.Size(13, 17);
			this.TXToolStrip.Text = "0";
			//
			//toolStripStatusLabel7
			//
			this.toolStripStatusLabel7.Name = "toolStripStatusLabel7";
			this.toolStripStatusLabel7.Size = new System.Drawing.Size(63, 17);
			this.toolStripStatusLabel7.Text = "RX (Bytes):";
			//
			//RXToolStrip
			//
			this.RXToolStrip.Name = "RXToolStrip";
			this.RXToolStrip.Size = new System.Drawing.Size(13, 17);
			this.RXToolStrip.Text = "0";
			//
			//toolStripStatusLabel6
			//
			this.toolStripStatusLabel6.Name = "toolStripStatusLabel6";
			this.toolStripStatusLabel6.Size = new System.Drawing.Size(72, 17);
			this.toolStripStatusLabel6.Text = "Info (TX/RX)";
			//
			//RXTXCountToolStrip
			//
			this.RXTXCountToolStrip.Name = "RXTXCountToolStrip";
			this.RXTXCountToolStrip.Size = new System.Drawing.Size(24, 17);
			this.RXTXCountToolStrip.Text = "0/0";
			//
			//SendTimer
			//
			this.SendTimer.Tick += new System.EventHandler(this.SendTimer_Tick);
			//
			//btSetting
			//
			this.btSetting.Location = new System.Drawing.Point(181, 44);
			this.btSetting.Name = "btSetting";
			this.btSetting.Size = new System.Drawing.Size(103, 23);
			this.btSetting.TabIndex = 68;
			this.btSetting.Text = "Port-Settings";
			this.btSetting.UseVisualStyleBackColor = true;
			this.btSetting.Click += new System.EventHandler(this.btSetting_Click);
			//
			//btComport
			//
			this.btComport.Location = new System.Drawing.Point(181, 16);
			this.btComport.Name = "btComport";
			this.btComport.Size = new System.Drawing.Size(103, 23);
			this.btComport.TabIndex = 67;
			this.btComport.Text = "Show Comports";
			this.btComport.UseVisualStyleBackColor = true;
			this.btComport.Click += new System.EventHandler(this.btComport_Click);
			//
			//cbDTRBox
			//
			this.cbDTRBox.Font = new System.Drawing.Font("Tahoma", 9f);
			this.cbDTRBox.Location = new System.Drawing.Point(11, 46);
			this.cbDTRBox.Name = "cbDTRBox";
			this.cbDTRBox.Size = new System.Drawing.Size(49, 19);
			this.cbDTRBox.TabIndex = 66;
			this.cbDTRBox.Text = "DTR";
			this.cbDTRBox.Click += new System.EventHandler(this.cbDTRBox_Click);
			//
			//cbRTSBox
			//
			this.cbRTSBox.Font = new System.Drawing.Font("Tahoma", 9f);
			this.cbRTSBox.Location = new System.Drawing.Point(69, 46);
			this.cbRTSBox.Name = "cbRTSBox";
			this.cbRTSBox.Size = new System.Drawing.Size(49, 19);
			this.cbRTSBox.TabIndex = 65;
			this.cbRTSBox.Text = "RTS";
			this.cbRTSBox.CheckedChanged += new System.EventHandler(this.cbRTSBox_CheckedChanged);
			this.cbRTSBox.Click += new System.EventHandler(this.cbRTSBox_Click);
			//
			//cbConnectCOM
			//
			this.cbConnectCOM.Location = new System.Drawing.Point(11, 19);
			this.cbConnectCOM.Name = "cbConnectCOM";
			this.cbConnectCOM.Size = new System.Drawing.Size(72, 17);
			this.cbConnectCOM.TabIndex = 62;
			this.cbConnectCOM.Text = "Connect";
			this.cbConnectCOM.CheckedChanged += new System.EventHandler(this.cbConnectCOM_CheckedChanged);
			//
			//Label1
			//
			this.Label1.Location = new System.Drawing.Point(79, 20);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(67, 14);
			this.Label1.TabIndex = 63;
			this.Label1.Text = "Comport:";
			//
			//ComBox
			//
			this.ComBox.Location = new System.Drawing.Point(130, 17);
			this.ComBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.ComBox.Name = "ComBox";
			this.ComBox.Size = new System.Drawing.Size(45, 20);
			this.ComBox.TabIndex = 64;
			this.ComBox.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			//OFileDialog1
			//
			this.OFileDialog1.DefaultExt = "Command.txt";
            this.OFileDialog1.FileName = "OFileDialog1";
			this.OFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			//
			//btClearListBox
			//
			this.btClearListBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btClearListBox.Location = new System.Drawing.Point(9, 363);
			this.btClearListBox.Name = "btClearListBox";
			this.btClearListBox.Size = new System.Drawing.Size(75, 23);
			this.btClearListBox.TabIndex = 74;
			this.btClearListBox.Text = "Clear Listbox";
			this.btClearListBox.UseVisualStyleBackColor = true;
			this.btClearListBox.Click += new System.EventHandler(this.btClearListBox_Click);
			//
			//SFileDialog1
			//
			this.SFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			//
			//btSaveFile
			//
			this.btSaveFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btSaveFile.Location = new System.Drawing.Point(91, 363);
			this.btSaveFile.Name = "btSaveFile";
			this.btSaveFile.Size = new System.Drawing.Size(80, 23);
			this.btSaveFile.TabIndex = 75;
			this.btSaveFile.Text = "Save Listbox";
			this.btSaveFile.UseVisualStyleBackColor = true;
			this.btSaveFile.Click += new System.EventHandler(this.btSaveFile_Click);
			//
			//groupBox2
			//
			this.groupBox2.Controls.Add(this.btSetting);
			this.groupBox2.Controls.Add(this.btComport);
			this.groupBox2.Controls.Add(this.ComBox);
			this.groupBox2.Controls.Add(this.cbDTRBox);
			this.groupBox2.Controls.Add(this.Label1);
			this.groupBox2.Controls.Add(this.cbRTSBox);
			this.groupBox2.Controls.Add(this.cbConnectCOM);
			this.groupBox2.Location = new System.Drawing.Point(9, 25);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(292, 73);
			this.groupBox2.TabIndex = 76;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Communication";
			//
			//btManual
			//
			this.btManual.Location = new System.Drawing.Point(432, 179);
			this.btManual.Name = "btManual";
			this.btManual.Size = new System.Drawing.Size(99, 23);
			this.btManual.TabIndex = 77;
			this.btManual.Text = "Command manual";
			this.btManual.UseVisualStyleBackColor = true;
			this.btManual.Click += new System.EventHandler(this.btManual_Click);
			//
			//cbSound
			//
			this.cbSound.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.cbSound.AutoSize = true;
			this.cbSound.Location = new System.Drawing.Point(459, 397);
			this.cbSound.Name = "cbSound";
			this.cbSound.Size = new System.Drawing.Size(57, 17);
			this.cbSound.TabIndex = 78;
			this.cbSound.Text = "Sound";
			this.cbSound.UseVisualStyleBackColor = true;
			this.cbSound.CheckedChanged += new System.EventHandler(this.cbSound_CheckedChanged);
			//
			//spCommandDelay
			//
			this.spCommandDelay.Location = new System.Drawing.Point(426, 151);
			this.spCommandDelay.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.spCommandDelay.Name = "spCommandDelay";
			this.spCommandDelay.Size = new System.Drawing.Size(55, 20);
			this.spCommandDelay.TabIndex = 79;
			this.spCommandDelay.Value = new decimal(new int[] { 100, 0, 0, 0 });
			this.spCommandDelay.ValueChanged += new System.EventHandler(this.spCommandDelay_ValueChanged);
			//
			//label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(314, 153);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(106, 13);
			this.label2.TabIndex = 80;
			this.label2.Text = "Command Delay (ms)";
			//
			//label4
			//
			this.label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.label4.Location = new System.Drawing.Point(263, 368);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(57, 16);
			this.label4.TabIndex = 83;
			this.label4.Text = "Counter:";
			//
			//btClearCounter
			//
			this.btClearCounter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btClearCounter.Location = new System.Drawing.Point(177, 364);
			this.btClearCounter.Name = "btClearCounter";
			this.btClearCounter.Size = new System.Drawing.Size(80, 23);
			this.btClearCounter.TabIndex = 82;
			this.btClearCounter.Text = "Clear Counter";
			this.btClearCounter.UseVisualStyleBackColor = true;
			this.btClearCounter.Click += new System.EventHandler(this.btClearCounter_Click);
			//
			//lbCounterR
			//
			this.lbCounterR.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lbCounterR.AutoSize = true;
			this.lbCounterR.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.lbCounterR.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.lbCounterR.Location = new System.Drawing.Point(320, 367);
			this.lbCounterR.Name = "lbCounterR";
			this.lbCounterR.Size = new System.Drawing.Size(98, 18);
			this.lbCounterR.TabIndex = 81;
			this.lbCounterR.Text = "9999999999";
			//
			//lbCounterN
			//
			this.lbCounterN.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lbCounterN.AutoSize = true;
			this.lbCounterN.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.lbCounterN.ForeColor = System.Drawing.Color.Red;
			this.lbCounterN.Location = new System.Drawing.Point(428, 368);
			this.lbCounterN.Name = "lbCounterN";
			this.lbCounterN.Size = new System.Drawing.Size(98, 18);
			this.lbCounterN.TabIndex = 84;
			this.lbCounterN.Text = "9999999999";
			//
			//frmMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(536, 450);
			this.Controls.Add(this.lbCounterN);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.btClearCounter);
			this.Controls.Add(this.lbCounterR);
			this.Controls.Add(this.spCommandDelay);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbSound);
			this.Controls.Add(this.btManual);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btSaveFile);
			this.Controls.Add(this.btClearListBox);
			this.Controls.Add(this.btLoadCommands);
			this.Controls.Add(this.StatusStrip1);
			this.Controls.Add(this.Panel1);
			this.Controls.Add(this.GroupBox1);
			this.Controls.Add(this.ListBox1);
			this.Controls.Add(this.PictureBox1);
			this.Controls.Add(this.MenuStrip1);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.Name = "frmMain";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "DRADELOR TecTerm V1.1 (MultiPen)";
			this.FormClosing += new FormClosingEventHandler(this.frmMain_FormClosing);
			this.FormClosed += new FormClosedEventHandler(this.frmMain_FormClosed);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.MenuStrip1.ResumeLayout(false);
			this.MenuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).EndInit();
			this.GroupBox1.ResumeLayout(false);
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			this.StatusStrip1.ResumeLayout(false);
			this.StatusStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.ComBox).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.spCommandDelay).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
