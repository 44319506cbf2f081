namespace DRADELORSendMultiPen
{
    partial class frmMain
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.Tray1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.ExitItem = new System.Windows.Forms.MenuItem();
            this.ConfigItem = new System.Windows.Forms.MenuItem();
            this.SoundItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.CRItem = new System.Windows.Forms.MenuItem();
            this.TabItem = new System.Windows.Forms.MenuItem();
            this.NothingItem = new System.Windows.Forms.MenuItem();
            this.cbFrage = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.btSettings = new System.Windows.Forms.MenuItem();
            this.InfoItem = new System.Windows.Forms.MenuItem();
            this.HideItem = new System.Windows.Forms.MenuItem();
            this.ConnectTimer = new System.Windows.Forms.Timer(this.components);
            this.RFIDTimer = new System.Windows.Forms.Timer(this.components);
            this.gBInterface = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbConnection = new System.Windows.Forms.ComboBox();
            this.cbComportBox = new System.Windows.Forms.ComboBox();
            this.btComport = new System.Windows.Forms.Button();
            this.cbConnect = new System.Windows.Forms.CheckBox();
            this.lbVersion = new System.Windows.Forms.Label();
            this.btGetVersion = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbAutoSingle = new System.Windows.Forms.CheckBox();
            this.InfoBox = new System.Windows.Forms.ListBox();
            this.SerialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.txtJalnenix = new System.Windows.Forms.ToolStripStatusLabel();
            this.UhrTimer = new System.Windows.Forms.Timer(this.components);
            this.SendTimer = new System.Windows.Forms.Timer(this.components);
            this.RTimer = new System.Windows.Forms.Timer(this.components);
            this.cbSendBox = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbConti = new System.Windows.Forms.CheckBox();
            this.btSend = new System.Windows.Forms.Button();
            this.btStopConti = new System.Windows.Forms.Button();
            this.btHide = new System.Windows.Forms.Button();
            this.TestTimer = new System.Windows.Forms.Timer(this.components);
            this.btClearList = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.gBInterface.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Tray1
            // 
            this.Tray1.ContextMenuStrip = this.contextMenuStrip1;
            this.Tray1.Icon = ((System.Drawing.Icon)(resources.GetObject("Tray1.Icon")));
            this.Tray1.Text = "notifyIcon1";
            this.Tray1.Visible = true;
            this.Tray1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Tray1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showDialogToolStripMenuItem,
            this.hideDialogToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(141, 76);
            // 
            // showDialogToolStripMenuItem
            // 
            this.showDialogToolStripMenuItem.Name = "showDialogToolStripMenuItem";
            this.showDialogToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.showDialogToolStripMenuItem.Text = "Show Dialog";
            this.showDialogToolStripMenuItem.Click += new System.EventHandler(this.showToolStripMenuItem_Click);
            // 
            // hideDialogToolStripMenuItem
            // 
            this.hideDialogToolStripMenuItem.Name = "hideDialogToolStripMenuItem";
            this.hideDialogToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.hideDialogToolStripMenuItem.Text = "Hide Dialog";
            this.hideDialogToolStripMenuItem.Click += new System.EventHandler(this.hideToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(137, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ExitItem,
            this.ConfigItem,
            this.InfoItem,
            this.HideItem});
            // 
            // ExitItem
            // 
            this.ExitItem.Index = 0;
            this.ExitItem.Text = "Exit";
            this.ExitItem.Click += new System.EventHandler(this.ExitItem_Click);
            // 
            // ConfigItem
            // 
            this.ConfigItem.Index = 1;
            this.ConfigItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.SoundItem,
            this.menuItem1,
            this.cbFrage,
            this.menuItem3,
            this.btSettings});
            this.ConfigItem.Text = "Config";
            // 
            // SoundItem
            // 
            this.SoundItem.Index = 0;
            this.SoundItem.Text = "Sound";
            this.SoundItem.Click += new System.EventHandler(this.SoundItem_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.CRItem,
            this.TabItem,
            this.NothingItem});
            this.menuItem1.Text = "Terminator Character";
            // 
            // CRItem
            // 
            this.CRItem.Index = 0;
            this.CRItem.Text = "CR";
            this.CRItem.Click += new System.EventHandler(this.EndCharItem_Click);
            // 
            // TabItem
            // 
            this.TabItem.Index = 1;
            this.TabItem.Text = "TAB";
            this.TabItem.Click += new System.EventHandler(this.EndCharItem_Click);
            // 
            // NothingItem
            // 
            this.NothingItem.Index = 2;
            this.NothingItem.Text = "Nothing";
            this.NothingItem.Click += new System.EventHandler(this.EndCharItem_Click);
            // 
            // cbFrage
            // 
            this.cbFrage.Index = 2;
            this.cbFrage.Text = "Bluetooth question before connect";
            this.cbFrage.Click += new System.EventHandler(this.cbFrage_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 3;
            this.menuItem3.Text = "-";
            // 
            // btSettings
            // 
            this.btSettings.Index = 4;
            this.btSettings.Text = "Port Settings";
            this.btSettings.Click += new System.EventHandler(this.btSettings_Click);
            // 
            // InfoItem
            // 
            this.InfoItem.Index = 2;
            this.InfoItem.Text = "Info";
            this.InfoItem.Click += new System.EventHandler(this.InfoItem_Click);
            // 
            // HideItem
            // 
            this.HideItem.Index = 3;
            this.HideItem.Text = "Hide";
            this.HideItem.Click += new System.EventHandler(this.HideItem_Click);
            // 
            // ConnectTimer
            // 
            this.ConnectTimer.Interval = 2000;
            this.ConnectTimer.Tick += new System.EventHandler(this.ConnectTimer_Tick);
            // 
            // RFIDTimer
            // 
            this.RFIDTimer.Interval = 1;
            this.RFIDTimer.Tick += new System.EventHandler(this.RFIDTimer_Tick);
            // 
            // gBInterface
            // 
            this.gBInterface.Controls.Add(this.label1);
            this.gBInterface.Controls.Add(this.cbConnection);
            this.gBInterface.Controls.Add(this.cbComportBox);
            this.gBInterface.Controls.Add(this.btComport);
            this.gBInterface.Controls.Add(this.cbConnect);
            this.gBInterface.Controls.Add(this.lbVersion);
            this.gBInterface.Controls.Add(this.btGetVersion);
            this.gBInterface.Location = new System.Drawing.Point(7, 12);
            this.gBInterface.Name = "gBInterface";
            this.gBInterface.Size = new System.Drawing.Size(311, 121);
            this.gBInterface.TabIndex = 37;
            this.gBInterface.TabStop = false;
            this.gBInterface.Text = "Interface";
            this.gBInterface.Enter += new System.EventHandler(this.gBInterface_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 101;
            this.label1.Text = "Connection:";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // cbConnection
            // 
            this.cbConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.cbConnection.FormattingEnabled = true;
            this.cbConnection.Items.AddRange(new object[] {
            "Bluetooth - Comport SPP",
            "USB - Virtual Port RS232"});
            this.cbConnection.Location = new System.Drawing.Point(76, 18);
            this.cbConnection.Name = "cbConnection";
            this.cbConnection.Size = new System.Drawing.Size(211, 21);
            this.cbConnection.TabIndex = 100;
            this.cbConnection.Text = "Bluetooth - Comport SPP";
            this.cbConnection.SelectedIndexChanged += new System.EventHandler(this.cbConnection_SelectedIndexChanged);
            // 
            // cbComportBox
            // 
            this.cbComportBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbComportBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbComportBox.FormattingEnabled = true;
            this.cbComportBox.Location = new System.Drawing.Point(6, 46);
            this.cbComportBox.Name = "cbComportBox";
            this.cbComportBox.Size = new System.Drawing.Size(281, 23);
            this.cbComportBox.TabIndex = 99;
            // 
            // btComport
            // 
            this.btComport.Location = new System.Drawing.Point(83, 74);
            this.btComport.Name = "btComport";
            this.btComport.Size = new System.Drawing.Size(100, 23);
            this.btComport.TabIndex = 4;
            this.btComport.Text = "Show Comport";
            this.btComport.UseVisualStyleBackColor = true;
            this.btComport.Click += new System.EventHandler(this.btComport_Click);
            // 
            // cbConnect
            // 
            this.cbConnect.AutoSize = true;
            this.cbConnect.Location = new System.Drawing.Point(6, 78);
            this.cbConnect.Name = "cbConnect";
            this.cbConnect.Size = new System.Drawing.Size(66, 17);
            this.cbConnect.TabIndex = 1;
            this.cbConnect.Text = "Connect";
            this.cbConnect.UseVisualStyleBackColor = true;
            this.cbConnect.CheckedChanged += new System.EventHandler(this.cbConnect_CheckedChanged);
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.Location = new System.Drawing.Point(3, 99);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(45, 13);
            this.lbVersion.TabIndex = 20;
            this.lbVersion.Text = "Version:";
            // 
            // btGetVersion
            // 
            this.btGetVersion.Location = new System.Drawing.Point(189, 74);
            this.btGetVersion.Name = "btGetVersion";
            this.btGetVersion.Size = new System.Drawing.Size(100, 23);
            this.btGetVersion.TabIndex = 19;
            this.btGetVersion.Text = "GetVersion";
            this.btGetVersion.UseVisualStyleBackColor = true;
            this.btGetVersion.Click += new System.EventHandler(this.btGetVersion_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(324, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(124, 75);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 38;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // cbAutoSingle
            // 
            this.cbAutoSingle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAutoSingle.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.cbAutoSingle.Location = new System.Drawing.Point(7, 195);
            this.cbAutoSingle.Name = "cbAutoSingle";
            this.cbAutoSingle.Size = new System.Drawing.Size(286, 18);
            this.cbAutoSingle.TabIndex = 39;
            this.cbAutoSingle.Tag = "2";
            this.cbAutoSingle.Text = "Automatic - (auto connect) ";
            this.cbAutoSingle.CheckedChanged += new System.EventHandler(this.cbAutoSingle_CheckedChanged);
            // 
            // InfoBox
            // 
            this.InfoBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InfoBox.Location = new System.Drawing.Point(2, 217);
            this.InfoBox.Name = "InfoBox";
            this.InfoBox.Size = new System.Drawing.Size(439, 134);
            this.InfoBox.TabIndex = 40;
            // 
            // SerialPort1
            // 
            this.SerialPort1.DtrEnable = true;
            this.SerialPort1.RtsEnable = true;
            this.SerialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.SerialPort1_DataReceived);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4,
            this.txtJalnenix});
            this.statusStrip1.Location = new System.Drawing.Point(0, 354);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(446, 22);
            this.statusStrip1.TabIndex = 95;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(42, 17);
            this.toolStripStatusLabel1.Text = "Status:";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(61, 17);
            this.toolStripStatusLabel2.Text = "Reader off";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(37, 17);
            this.toolStripStatusLabel3.Text = "Time:";
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Size = new System.Drawing.Size(28, 17);
            this.toolStripStatusLabel4.Text = "0:00";
            // 
            // txtJalnenix
            // 
            this.txtJalnenix.Name = "txtJalnenix";
            this.txtJalnenix.Size = new System.Drawing.Size(13, 17);
            this.txtJalnenix.Text = "0";
            // 
            // UhrTimer
            // 
            this.UhrTimer.Tick += new System.EventHandler(this.UhrTimer_Tick);
            // 
            // SendTimer
            // 
            this.SendTimer.Tick += new System.EventHandler(this.SendTimer_Tick);
            // 
            // RTimer
            // 
            this.RTimer.Interval = 3000;
            this.RTimer.Tick += new System.EventHandler(this.RTimer_Tick);
            // 
            // cbSendBox
            // 
            this.cbSendBox.BackColor = System.Drawing.SystemColors.Info;
            this.cbSendBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbSendBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cbSendBox.Location = new System.Drawing.Point(6, 17);
            this.cbSendBox.Name = "cbSendBox";
            this.cbSendBox.Size = new System.Drawing.Size(177, 24);
            this.cbSendBox.TabIndex = 96;
            this.cbSendBox.Text = "sv";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbConti);
            this.groupBox1.Controls.Add(this.cbSendBox);
            this.groupBox1.Controls.Add(this.btSend);
            this.groupBox1.Controls.Add(this.btStopConti);
            this.groupBox1.Location = new System.Drawing.Point(7, 140);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(441, 49);
            this.groupBox1.TabIndex = 97;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Command";
            // 
            // cbConti
            // 
            this.cbConti.Location = new System.Drawing.Point(189, 19);
            this.cbConti.Name = "cbConti";
            this.cbConti.Size = new System.Drawing.Size(81, 20);
            this.cbConti.TabIndex = 98;
            this.cbConti.Text = "Continuous";
            this.cbConti.CheckedChanged += new System.EventHandler(this.cbConti_CheckedChanged);
            // 
            // btSend
            // 
            this.btSend.Enabled = false;
            this.btSend.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSend.Location = new System.Drawing.Point(273, 12);
            this.btSend.Name = "btSend";
            this.btSend.Size = new System.Drawing.Size(154, 30);
            this.btSend.TabIndex = 97;
            this.btSend.Text = "Send -> to Reader";
            this.btSend.Click += new System.EventHandler(this.btSend_Click);
            // 
            // btStopConti
            // 
            this.btStopConti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btStopConti.Location = new System.Drawing.Point(274, 11);
            this.btStopConti.Name = "btStopConti";
            this.btStopConti.Size = new System.Drawing.Size(152, 30);
            this.btStopConti.TabIndex = 99;
            this.btStopConti.Text = "Stop continues";
            this.btStopConti.UseVisualStyleBackColor = true;
            this.btStopConti.Click += new System.EventHandler(this.btStopConti_Click);
            // 
            // btHide
            // 
            this.btHide.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btHide.ForeColor = System.Drawing.Color.Blue;
            this.btHide.Location = new System.Drawing.Point(324, 93);
            this.btHide.Name = "btHide";
            this.btHide.Size = new System.Drawing.Size(124, 31);
            this.btHide.TabIndex = 98;
            this.btHide.Text = "Hide Dialog";
            this.btHide.UseVisualStyleBackColor = true;
            this.btHide.Click += new System.EventHandler(this.btHide_Click);
            // 
            // TestTimer
            // 
            this.TestTimer.Interval = 4000;
            this.TestTimer.Tick += new System.EventHandler(this.TestTimer_Tick);
            // 
            // btClearList
            // 
            this.btClearList.Location = new System.Drawing.Point(330, 192);
            this.btClearList.Name = "btClearList";
            this.btClearList.Size = new System.Drawing.Size(101, 21);
            this.btClearList.TabIndex = 99;
            this.btClearList.Text = "Clear List";
            this.btClearList.UseVisualStyleBackColor = true;
            this.btClearList.Click += new System.EventHandler(this.btClearList_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 376);
            this.Controls.Add(this.btClearList);
            this.Controls.Add(this.btHide);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cbAutoSingle);
            this.Controls.Add(this.InfoBox);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.gBInterface);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DRADELOR Send MultiPen V1.1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.gBInterface.ResumeLayout(false);
            this.gBInterface.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

            
        }

        #endregion

        private System.Windows.Forms.NotifyIcon Tray1;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem ExitItem;
        private System.Windows.Forms.MenuItem ConfigItem;
        private System.Windows.Forms.MenuItem SoundItem;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem CRItem;
        private System.Windows.Forms.MenuItem TabItem;
        private System.Windows.Forms.MenuItem NothingItem;
        private System.Windows.Forms.MenuItem InfoItem;
        private System.Windows.Forms.MenuItem HideItem;
        private System.Windows.Forms.Timer ConnectTimer;
        private System.Windows.Forms.Timer RFIDTimer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem showDialogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideDialogToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.GroupBox gBInterface;
        private System.Windows.Forms.Button btComport;
        private System.Windows.Forms.CheckBox cbConnect;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Button btGetVersion;
        private System.Windows.Forms.PictureBox pictureBox1;
        internal System.Windows.Forms.CheckBox cbAutoSingle;
        internal System.Windows.Forms.ListBox InfoBox;
        private System.Windows.Forms.ComboBox cbComportBox;
        private System.Windows.Forms.MenuItem cbFrage;
        private System.Windows.Forms.MenuItem btSettings;
        private System.IO.Ports.SerialPort SerialPort1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripStatusLabel txtJalnenix;
        private System.Windows.Forms.Timer UhrTimer;
        private System.Windows.Forms.Timer SendTimer;
        private System.Windows.Forms.Timer RTimer;
        internal System.Windows.Forms.ComboBox cbSendBox;
        private System.Windows.Forms.GroupBox groupBox1;
        internal System.Windows.Forms.Button btSend;
        private System.Windows.Forms.MenuItem menuItem3;
        internal System.Windows.Forms.CheckBox cbConti;
        private System.Windows.Forms.Button btStopConti;
        private System.Windows.Forms.Button btHide;
        private System.Windows.Forms.Timer TestTimer;
        private System.Windows.Forms.ComboBox cbConnection;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btClearList;


    }

}
