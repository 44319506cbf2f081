namespace TorviTec
{
    partial class frmMain
    {
        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.ExitItem = new DevComponents.DotNetBar.ButtonItem();
            this.ConfigItem = new DevComponents.DotNetBar.ButtonItem();
            this.cbSound = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbFrage = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbExtra = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbCheckMemory = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbShowExtra = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbAutoOpenHTML = new DevComponents.DotNetBar.CheckBoxItem();
            this.btSendTimeout = new DevComponents.DotNetBar.ButtonItem();
            this.btPortSettings = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem4 = new DevComponents.DotNetBar.ButtonItem();
            this.InfoItem = new DevComponents.DotNetBar.ButtonItem();
            this.InfoMultiPenItem = new DevComponents.DotNetBar.ButtonItem();
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.cbConnection = new System.Windows.Forms.ComboBox();
            this.cbComportBox = new System.Windows.Forms.ComboBox();
            this.btComport = new DevComponents.DotNetBar.ButtonX();
            this.cbConnect = new System.Windows.Forms.CheckBox();
            this.lbVersion = new DevComponents.DotNetBar.LabelX();
            this.gPanelInformation = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.btReadTransponder = new DevComponents.DotNetBar.ButtonX();
            this.btMemoryRead = new DevComponents.DotNetBar.ButtonX();
            this.btMemoryErase = new DevComponents.DotNetBar.ButtonX();
            this.btMemoryStatus = new DevComponents.DotNetBar.ButtonX();
            this.btSoftwareversion = new DevComponents.DotNetBar.ButtonX();
            this.btSetTime = new DevComponents.DotNetBar.ButtonX();
            this.btSetDate = new DevComponents.DotNetBar.ButtonX();
            this.btLastTransponder = new DevComponents.DotNetBar.ButtonX();
            this.btReadNFC = new DevComponents.DotNetBar.ButtonX();
            this.btWriteNFC = new DevComponents.DotNetBar.ButtonX();
            this.cbConti = new System.Windows.Forms.CheckBox();
            this.btSetConfiguration = new DevComponents.DotNetBar.ButtonX();
            this.btNFCBlocks = new System.Windows.Forms.Button();
            this.btTestWrite = new System.Windows.Forms.Button();
            this.InfoBox = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CopyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btSaveList = new DevComponents.DotNetBar.ButtonX();
            this.btClearList = new DevComponents.DotNetBar.ButtonX();
            this.gPanelConfiguration = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.explorerBar1 = new DevComponents.DotNetBar.ExplorerBar();
            this.exBarGroupEcho = new DevComponents.DotNetBar.ExplorerBarGroupItem();
            this.cbEcho = new DevComponents.DotNetBar.CheckBoxItem();
            this.btEcho = new DevComponents.DotNetBar.ButtonItem();
            this.exBarGroupDisplay = new DevComponents.DotNetBar.ExplorerBarGroupItem();
            this.cbDisplay = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbFont = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbDisplayOffReading = new DevComponents.DotNetBar.CheckBoxItem();
            this.btDisplay = new DevComponents.DotNetBar.ButtonItem();
            this.exBarGroupAutoPowerOff = new DevComponents.DotNetBar.ExplorerBarGroupItem();
            this.txtAutoPowerOff = new DevComponents.DotNetBar.TextBoxItem();
            this.btAutoPowerOff = new DevComponents.DotNetBar.ButtonItem();
            this.exBarGroupBluetoothName = new DevComponents.DotNetBar.ExplorerBarGroupItem();
            this.txtBluetoothName = new DevComponents.DotNetBar.TextBoxItem();
            this.btBluetoothName = new DevComponents.DotNetBar.ButtonItem();
            this.explorerBar3 = new DevComponents.DotNetBar.ExplorerBar();
            this.exBarGroupTagData = new DevComponents.DotNetBar.ExplorerBarGroupItem();
            this.cbDate = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbTime = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbType = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbUID = new DevComponents.DotNetBar.CheckBoxItem();
            this.btSetTagInfo = new DevComponents.DotNetBar.ButtonItem();
            this.exBarGroupLowLevel = new DevComponents.DotNetBar.ExplorerBarGroupItem();
            this.labelItem2 = new DevComponents.DotNetBar.LabelItem();
            this.txtCommand = new DevComponents.DotNetBar.TextBoxItem();
            this.cbEnter = new DevComponents.DotNetBar.CheckBoxItem();
            this.btLowLevelCommand = new DevComponents.DotNetBar.ButtonItem();
            this.explorerBar4 = new DevComponents.DotNetBar.ExplorerBar();
            this.exBarGroupActiveReader = new DevComponents.DotNetBar.ExplorerBarGroupItem();
            this.cbReaderLF = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbReaderHF = new DevComponents.DotNetBar.CheckBoxItem();
            this.cbReaderUHF = new DevComponents.DotNetBar.CheckBoxItem();
            this.btActiveReader = new DevComponents.DotNetBar.ButtonItem();
            this.btCheckReaderConfig = new DevComponents.DotNetBar.ButtonItem();
            this.InfoBox2 = new System.Windows.Forms.ListBox();
            this.btCloseConfig = new DevComponents.DotNetBar.ButtonX();
            this.btClearConfigList = new DevComponents.DotNetBar.ButtonX();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.txtSascha = new System.Windows.Forms.ToolStripStatusLabel();
            this.UhrTimer = new System.Windows.Forms.Timer(this.components);
            this.SendTimer = new System.Windows.Forms.Timer(this.components);
            this.RTimer = new System.Windows.Forms.Timer(this.components);
            this.NFCWriteTimer = new System.Windows.Forms.Timer(this.components);
            this.SerialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.SFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SCSVFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.bar1.SuspendLayout();
            this.groupPanel1.SuspendLayout();
            this.gPanelInformation.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.gPanelConfiguration.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExitItem,
            this.ConfigItem,
            this.buttonItem4});
            this.bar1.Name = "bar1";
            // 
            // ExitItem
            // 
            this.ExitItem.Name = "ExitItem";
            this.ExitItem.Text = "Exit";
            this.ExitItem.Click += new System.EventHandler(this.ExitItem_Click);
            // 
            // ConfigItem
            // 
            this.ConfigItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbSound,
            this.cbFrage,
            this.cbExtra,
            this.cbCheckMemory,
            this.cbShowExtra,
            this.cbAutoOpenHTML,
            this.btSendTimeout,
            this.btPortSettings});
            this.ConfigItem.Name = "ConfigItem";
            this.ConfigItem.Text = "Config";
            // 
            // cbSound
            // 
            this.cbSound.Name = "cbSound";
            this.cbSound.Text = "Sound";
            // 
            // cbFrage
            // 
            this.cbFrage.Name = "cbFrage";
            this.cbFrage.Text = "Bluetooth question before connect";
            // 
            // cbExtra
            // 
            this.cbExtra.Name = "cbExtra";
            this.cbExtra.Text = "Check End CR";
            // 
            // cbCheckMemory
            // 
            this.cbCheckMemory.Name = "cbCheckMemory";
            this.cbCheckMemory.Text = "Check memory status";
            // 
            // cbShowExtra
            // 
            this.cbShowExtra.Name = "cbShowExtra";
            this.cbShowExtra.Text = "Show extra (Tag-Typ)";
            // 
            // cbAutoOpenHTML
            // 
            this.cbAutoOpenHTML.Name = "cbAutoOpenHTML";
            this.cbAutoOpenHTML.Text = "Open NFC web address";
            // 
            // btSendTimeout
            // 
            this.btSendTimeout.Name = "btSendTimeout";
            this.btSendTimeout.Text = "Send Timeout";
            this.btSendTimeout.Click += new System.EventHandler(this.btSendTimeout_Click);
            // 
            // btPortSettings
            // 
            this.btPortSettings.Name = "btPortSettings";
            this.btPortSettings.Text = "Port settings";
            this.btPortSettings.Click += new System.EventHandler(this.btPortSettings_Click);
            // 
            // buttonItem4
            // 
            this.buttonItem4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.InfoItem,
            this.InfoMultiPenItem});
            this.buttonItem4.Name = "buttonItem4";
            this.buttonItem4.Text = "Info";
            // 
            // InfoItem
            // 
            this.InfoItem.Name = "InfoItem";
            this.InfoItem.Text = "Info";
            this.InfoItem.Click += new System.EventHandler(this.InfoItem_Click);
            // 
            // InfoMultiPenItem
            // 
            this.InfoMultiPenItem.Name = "InfoMultiPenItem";
            this.InfoMultiPenItem.Text = "Info MultiPen";
            this.InfoMultiPenItem.Click += new System.EventHandler(this.InfoMultiPenItem_Click);
            // 
            // groupPanel1
            // 
            this.groupPanel1.Controls.Add(this.labelX1);
            this.groupPanel1.Controls.Add(this.cbConnection);
            this.groupPanel1.Controls.Add(this.cbComportBox);
            this.groupPanel1.Controls.Add(this.btComport);
            this.groupPanel1.Controls.Add(this.cbConnect);
            this.groupPanel1.Controls.Add(this.lbVersion);
            this.groupPanel1.Location = new System.Drawing.Point(8, 30);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(704, 84);
            this.groupPanel1.TabStop = false;
            this.groupPanel1.Text = "Interface";
            // 
            // labelX1
            // 
            this.labelX1.Location = new System.Drawing.Point(8, 22);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(70, 20);
            this.labelX1.Text = "Connection:";
            // 
            // cbConnection
            // 
            this.cbConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConnection.Items.AddRange(new object[] {
            "Bluetooth - Comport SPP",
            "USB - Virtual Port RS232"});
            this.cbConnection.Location = new System.Drawing.Point(80, 20);
            this.cbConnection.Name = "cbConnection";
            this.cbConnection.Size = new System.Drawing.Size(200, 21);
            this.cbConnection.SelectedIndexChanged += new System.EventHandler(this.cbConnection_SelectedIndexChanged);
            // 
            // cbComportBox
            // 
            this.cbComportBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbComportBox.Location = new System.Drawing.Point(290, 20);
            this.cbComportBox.Name = "cbComportBox";
            this.cbComportBox.Size = new System.Drawing.Size(290, 21);
            this.cbComportBox.SelectedIndexChanged += new System.EventHandler(this.cbComportBox_SelectedIndexChanged);
            // 
            // btComport
            // 
            this.btComport.Location = new System.Drawing.Point(590, 18);
            this.btComport.Name = "btComport";
            this.btComport.Size = new System.Drawing.Size(104, 25);
            this.btComport.Text = "Show Comport";
            this.btComport.Click += new System.EventHandler(this.btShowComport_Click);
            // 
            // cbConnect
            // 
            this.cbConnect.Location = new System.Drawing.Point(8, 50);
            this.cbConnect.Name = "cbConnect";
            this.cbConnect.Size = new System.Drawing.Size(80, 22);
            this.cbConnect.Text = "Connect";
            this.cbConnect.CheckedChanged += new System.EventHandler(this.cbConnect_CheckedChanged);
            // 
            // lbVersion
            // 
            this.lbVersion.Location = new System.Drawing.Point(90, 52);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(600, 20);
            this.lbVersion.Text = "Version";
            // 
            // gPanelInformation
            // 
            this.gPanelInformation.Controls.Add(this.btReadTransponder);
            this.gPanelInformation.Controls.Add(this.btMemoryRead);
            this.gPanelInformation.Controls.Add(this.btMemoryErase);
            this.gPanelInformation.Controls.Add(this.btMemoryStatus);
            this.gPanelInformation.Controls.Add(this.btSoftwareversion);
            this.gPanelInformation.Controls.Add(this.btSetTime);
            this.gPanelInformation.Controls.Add(this.btSetDate);
            this.gPanelInformation.Controls.Add(this.btLastTransponder);
            this.gPanelInformation.Controls.Add(this.btReadNFC);
            this.gPanelInformation.Controls.Add(this.btWriteNFC);
            this.gPanelInformation.Controls.Add(this.cbConti);
            this.gPanelInformation.Controls.Add(this.btSetConfiguration);
            this.gPanelInformation.Controls.Add(this.btNFCBlocks);
            this.gPanelInformation.Controls.Add(this.btTestWrite);
            this.gPanelInformation.Controls.Add(this.InfoBox);
            this.gPanelInformation.Controls.Add(this.btSaveList);
            this.gPanelInformation.Controls.Add(this.btClearList);
            this.gPanelInformation.Location = new System.Drawing.Point(8, 120);
            this.gPanelInformation.Name = "gPanelInformation";
            this.gPanelInformation.Size = new System.Drawing.Size(704, 410);
            this.gPanelInformation.TabStop = false;
            this.gPanelInformation.Text = "Information";
            // 
            // reader buttons: Tag selects the pen command in btReadTransponder_Click
            // 
            this.SetReaderButton(this.btReadTransponder, "btReadTransponder", "Read Transponder", "1", 0);
            this.SetReaderButton(this.btMemoryRead, "btMemoryRead", "Memory Read", "2", 1);
            this.SetReaderButton(this.btMemoryErase, "btMemoryErase", "Memory Erase", "3", 2);
            this.SetReaderButton(this.btMemoryStatus, "btMemoryStatus", "Memory Status", "4", 3);
            this.SetReaderButton(this.btSoftwareversion, "btSoftwareversion", "Software Version", "5", 4);
            this.SetReaderButton(this.btSetTime, "btSetTime", "Set Time", "6", 5);
            this.SetReaderButton(this.btSetDate, "btSetDate", "Set Date", "7", 6);
            this.SetReaderButton(this.btLastTransponder, "btLastTransponder", "Last Transponder", "8", 7);
            this.SetReaderButton(this.btReadNFC, "btReadNFC", "Read NFC", "9", 8);
            this.SetReaderButton(this.btWriteNFC, "btWriteNFC", "Write NFC", "10", 9);
            this.btReadTransponder.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btMemoryRead.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btMemoryErase.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btMemoryStatus.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btSoftwareversion.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btSetTime.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btSetDate.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btLastTransponder.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btReadNFC.Click += new System.EventHandler(this.btReadTransponder_Click);
            this.btWriteNFC.Click += new System.EventHandler(this.btWriteNFC_Click);
            // 
            // cbConti
            // 
            this.cbConti.Location = new System.Drawing.Point(8, 290);
            this.cbConti.Name = "cbConti";
            this.cbConti.Size = new System.Drawing.Size(150, 22);
            this.cbConti.Text = "Continuous";
            // 
            // btSetConfiguration
            // 
            this.btSetConfiguration.Location = new System.Drawing.Point(8, 318);
            this.btSetConfiguration.Name = "btSetConfiguration";
            this.btSetConfiguration.Size = new System.Drawing.Size(150, 28);
            this.btSetConfiguration.Text = "Configuration";
            this.btSetConfiguration.Click += new System.EventHandler(this.btSetConfiguration_Click);
            // 
            // btNFCBlocks
            // 
            this.btNFCBlocks.Location = new System.Drawing.Point(8, 352);
            this.btNFCBlocks.Name = "btNFCBlocks";
            this.btNFCBlocks.Size = new System.Drawing.Size(72, 24);
            this.btNFCBlocks.Text = "NFC blocks";
            this.btNFCBlocks.Click += new System.EventHandler(this.btNFCBlocks_Click);
            // 
            // btTestWrite
            // 
            this.btTestWrite.Location = new System.Drawing.Point(86, 352);
            this.btTestWrite.Name = "btTestWrite";
            this.btTestWrite.Size = new System.Drawing.Size(72, 24);
            this.btTestWrite.Text = "Write 05";
            this.btTestWrite.Click += new System.EventHandler(this.btTestWrite_Click);
            // 
            // InfoBox
            // 
            this.InfoBox.ContextMenuStrip = this.contextMenuStrip1;
            this.InfoBox.HorizontalScrollbar = true;
            this.InfoBox.Location = new System.Drawing.Point(166, 20);
            this.InfoBox.Name = "InfoBox";
            this.InfoBox.Size = new System.Drawing.Size(530, 350);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CopyItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // CopyItem
            // 
            this.CopyItem.Name = "CopyItem";
            this.CopyItem.Text = "Copy";
            this.CopyItem.Click += new System.EventHandler(this.CopyItem_Click);
            // 
            // btSaveList
            // 
            this.btSaveList.Location = new System.Drawing.Point(166, 376);
            this.btSaveList.Name = "btSaveList";
            this.btSaveList.Size = new System.Drawing.Size(100, 26);
            this.btSaveList.Text = "Save List";
            this.btSaveList.Click += new System.EventHandler(this.btSaveList_Click);
            // 
            // btClearList
            // 
            this.btClearList.Location = new System.Drawing.Point(272, 376);
            this.btClearList.Name = "btClearList";
            this.btClearList.Size = new System.Drawing.Size(100, 26);
            this.btClearList.Text = "Clear List";
            this.btClearList.Click += new System.EventHandler(this.btClearList_Click);
            // 
            // gPanelConfiguration
            // 
            this.gPanelConfiguration.Controls.Add(this.explorerBar4);
            this.gPanelConfiguration.Controls.Add(this.explorerBar3);
            this.gPanelConfiguration.Controls.Add(this.explorerBar1);
            this.gPanelConfiguration.Controls.Add(this.InfoBox2);
            this.gPanelConfiguration.Controls.Add(this.btCloseConfig);
            this.gPanelConfiguration.Controls.Add(this.btClearConfigList);
            this.gPanelConfiguration.Location = new System.Drawing.Point(8, 120);
            this.gPanelConfiguration.Name = "gPanelConfiguration";
            this.gPanelConfiguration.Size = new System.Drawing.Size(899, 410);
            this.gPanelConfiguration.TabStop = false;
            this.gPanelConfiguration.Text = "Configuration";
            // 
            // explorerBar1
            // 
            this.explorerBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exBarGroupEcho,
            this.cbEcho,
            this.btEcho,
            this.exBarGroupDisplay,
            this.cbDisplay,
            this.cbFont,
            this.cbDisplayOffReading,
            this.btDisplay,
            this.exBarGroupAutoPowerOff,
            this.txtAutoPowerOff,
            this.btAutoPowerOff,
            this.exBarGroupBluetoothName,
            this.txtBluetoothName,
            this.btBluetoothName});
            this.explorerBar1.Name = "explorerBar1";
            this.explorerBar1.Size = new System.Drawing.Size(235, 390);
            // 
            // Echo
            // 
            this.exBarGroupEcho.Text = "Echo";
            this.cbEcho.Name = "cbEcho";
            this.cbEcho.Text = "Echo";
            this.cbEcho.Click += new System.EventHandler(this.cbEcho_Click);
            this.btEcho.Name = "btEcho";
            this.btEcho.Text = "Set Echo Off";
            this.btEcho.Click += new System.EventHandler(this.btEcho_Click);
            // 
            // Display
            // 
            this.exBarGroupDisplay.Text = "Display";
            this.cbDisplay.Name = "cbDisplay";
            this.cbDisplay.Tag = "RIGHT";
            this.cbDisplay.Text = "Set Display RIGHT";
            this.cbDisplay.Click += new System.EventHandler(this.cbDisplay_Click);
            this.cbFont.Name = "cbFont";
            this.cbFont.Tag = "SMALL";
            this.cbFont.Text = "Set Font SMALL";
            this.cbFont.Click += new System.EventHandler(this.cbFont_Click);
            this.cbDisplayOffReading.Name = "cbDisplayOffReading";
            this.cbDisplayOffReading.Tag = "OFF";
            this.cbDisplayOffReading.Text = "Reading Display OFF";
            this.cbDisplayOffReading.Click += new System.EventHandler(this.cbDisplayOffReading_Click);
            this.btDisplay.Name = "btDisplay";
            this.btDisplay.Text = "Set Display";
            this.btDisplay.Click += new System.EventHandler(this.btDisplay_Click);
            // 
            // Auto power off
            // 
            this.exBarGroupAutoPowerOff.Text = "Auto power off (min)";
            this.txtAutoPowerOff.Name = "txtAutoPowerOff";
            this.txtAutoPowerOff.Text = "0A";
            this.btAutoPowerOff.Name = "btAutoPowerOff";
            this.btAutoPowerOff.Text = "Set Auto power off";
            this.btAutoPowerOff.Click += new System.EventHandler(this.btAutoPowerOff_Click);
            // 
            // Bluetooth name
            // 
            this.exBarGroupBluetoothName.Text = "Bluetooth name";
            this.txtBluetoothName.Name = "txtBluetoothName";
            this.txtBluetoothName.Text = "MultiPen";
            this.btBluetoothName.Name = "btBluetoothName";
            this.btBluetoothName.Text = "Set Bluetooth name ";
            this.btBluetoothName.Click += new System.EventHandler(this.btBluetoothName_Click);
            // 
            // explorerBar3
            // 
            this.explorerBar3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exBarGroupTagData,
            this.cbDate,
            this.cbTime,
            this.cbType,
            this.cbUID,
            this.btSetTagInfo,
            this.exBarGroupLowLevel,
            this.labelItem2,
            this.txtCommand,
            this.cbEnter,
            this.btLowLevelCommand});
            this.explorerBar3.Name = "explorerBar3";
            this.explorerBar3.Size = new System.Drawing.Size(205, 390);
            // 
            // Tag info
            // 
            this.exBarGroupTagData.Text = "Tag info";
            this.cbDate.Name = "cbDate";
            this.cbDate.Text = "Date";
            this.cbTime.Name = "cbTime";
            this.cbTime.Text = "Time";
            this.cbType.Name = "cbType";
            this.cbType.Text = "Type";
            this.cbUID.Checked = true;
            this.cbUID.Name = "cbUID";
            this.cbUID.Text = "UID";
            this.cbUID.Click += new System.EventHandler(this.cbUID_Click);
            this.btSetTagInfo.Name = "btSetTagInfo";
            this.btSetTagInfo.Text = "Set Tag info";
            this.btSetTagInfo.Click += new System.EventHandler(this.btSetTagInfo_Click);
            // 
            // Low-level command
            // 
            this.exBarGroupLowLevel.Text = "Low-level command";
            this.labelItem2.Text = "Commands (';' between)";
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Text = "sv";
            this.txtCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCommand_KeyPress);
            this.cbEnter.Checked = true;
            this.cbEnter.Name = "cbEnter";
            this.cbEnter.Text = "Enter (CR) at end";
            this.btLowLevelCommand.Name = "btLowLevelCommand";
            this.btLowLevelCommand.Text = "Send";
            this.btLowLevelCommand.Click += new System.EventHandler(this.btLowLevelCommand_Click);
            // 
            // explorerBar4
            // 
            this.explorerBar4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exBarGroupActiveReader,
            this.cbReaderLF,
            this.cbReaderHF,
            this.cbReaderUHF,
            this.btActiveReader,
            this.btCheckReaderConfig});
            this.explorerBar4.Name = "explorerBar4";
            this.explorerBar4.Size = new System.Drawing.Size(185, 390);
            // 
            // Active reader
            // 
            this.exBarGroupActiveReader.Text = "Active Reader";
            this.cbReaderLF.Name = "cbReaderLF";
            this.cbReaderLF.Text = "LF";
            this.cbReaderLF.Click += new System.EventHandler(this.cbReaderLF_Click);
            this.cbReaderHF.Name = "cbReaderHF";
            this.cbReaderHF.Text = "HF";
            this.cbReaderHF.Click += new System.EventHandler(this.cbReaderHF_Click);
            this.cbReaderUHF.Name = "cbReaderUHF";
            this.cbReaderUHF.Text = "UHF";
            this.cbReaderUHF.Click += new System.EventHandler(this.cbReaderUHF_Click);
            this.btActiveReader.Name = "btActiveReader";
            this.btActiveReader.Text = "Set Reader";
            this.btActiveReader.Click += new System.EventHandler(this.btActiveReader_Click);
            this.btCheckReaderConfig.Name = "btCheckReaderConfig";
            this.btCheckReaderConfig.Text = "Check Reader Config";
            this.btCheckReaderConfig.Click += new System.EventHandler(this.btCheckReaderConfig_Click);
            // 
            // InfoBox2
            // 
            this.InfoBox2.HorizontalScrollbar = true;
            this.InfoBox2.Location = new System.Drawing.Point(635, 20);
            this.InfoBox2.Name = "InfoBox2";
            this.InfoBox2.Size = new System.Drawing.Size(256, 350);
            // 
            // btCloseConfig
            // 
            this.btCloseConfig.Location = new System.Drawing.Point(635, 376);
            this.btCloseConfig.Name = "btCloseConfig";
            this.btCloseConfig.Size = new System.Drawing.Size(150, 26);
            this.btCloseConfig.Text = "Close Configuration";
            this.btCloseConfig.Click += new System.EventHandler(this.btCloseConfig_Click);
            // 
            // btClearConfigList
            // 
            this.btClearConfigList.Location = new System.Drawing.Point(791, 376);
            this.btClearConfigList.Name = "btClearConfigList";
            this.btClearConfigList.Size = new System.Drawing.Size(100, 26);
            this.btClearConfigList.Text = "Clear List";
            this.btClearConfigList.Click += new System.EventHandler(this.btClearConfigList_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4,
            this.txtSascha});
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabel1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.toolStripStatusLabel1.Text = "Status:";
            this.toolStripStatusLabel2.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.toolStripStatusLabel2.Text = "Reader off";
            this.toolStripStatusLabel3.Text = "Time:";
            this.toolStripStatusLabel4.Text = "0:00";
            this.txtSascha.Text = "0";
            // 
            // timers
            // 
            this.UhrTimer.Interval = 1000;
            this.UhrTimer.Tick += new System.EventHandler(this.UhrTimer_Tick);
            this.SendTimer.Interval = 2000;
            this.SendTimer.Tick += new System.EventHandler(this.SendTimer_Tick);
            this.RTimer.Interval = 3000;
            this.RTimer.Tick += new System.EventHandler(this.RTimer_Tick);
            this.NFCWriteTimer.Interval = 100;
            this.NFCWriteTimer.Tick += new System.EventHandler(this.NFCWriteTimer_Tick);
            // 
            // SerialPort1
            // 
            this.SerialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.SerialPort1_DataReceived);
            // 
            // SFileDialog1
            // 
            this.SFileDialog1.DefaultExt = "txt";
            this.SFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(915, 562);
            this.Controls.Add(this.gPanelConfiguration);
            this.Controls.Add(this.gPanelInformation);
            this.Controls.Add(this.groupPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.bar1);
            this.MainMenuStrip = this.bar1;
            this.Name = "frmMain";
            this.Text = "DRADELOR MultiPen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.bar1.ResumeLayout(false);
            this.groupPanel1.ResumeLayout(false);
            this.gPanelInformation.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.gPanelConfiguration.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Places a reader button in the left column of the information panel.
        /// </summary>
        private void SetReaderButton(DevComponents.DotNetBar.ButtonX button, string name, string text, string tag, int row)
        {
            button.Location = new System.Drawing.Point(8, 20 + row * 27);
            button.Name = name;
            button.Size = new System.Drawing.Size(150, 25);
            button.Tag = tag;
            button.Text = text;
        }

        #endregion
    }
}
