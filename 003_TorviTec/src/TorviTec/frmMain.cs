/*
 * A desktop form that talks over a serial port to a reader device, called a MultiPen in its
 * messages, for RFID and NFC transponders. On load it restores settings from Ini.Settings and
 * fills MyTagListe from TAG_Types.txt next to the executable. It selects the stored port and keeps
 * the device buttons disabled until a connection is made. Ticking cbConnect opens SerialPort1 and
 * sends the "sv" version query through SendFString_COM. That method clears the reply fields,
 * writes the command, and pumps Windows messages until SendTimer is switched off, then judges
 * success by TagString. Log text goes to InfoBox or InfoBox2, chosen by InfoCommand. On close the
 * form stops its timers, saves its settings and closes the port.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using DevComponents.DotNetBar;
using Microsoft.Win32;

namespace TorviTec
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// Line separator that CheckComports_Ex places after each port name.
        /// </summary>
        public const string CrLf = "\r\n";
		/// <summary>
		/// Win32 PlaySound from winmm; the flags argument is a bitwise combination of
		/// PlaySoundFlags values.
		/// </summary>
		[DllImport("winmm.dll", SetLastError=true)]
		private static extern bool PlaySound(string szSound, System.IntPtr hMod, frmMain.PlaySoundFlags flags);
		/// <summary>
		/// One cancellation source shared by SendTaskTime and SendTaskTime2; cancelling it cuts
		/// short the delay in both.
		/// </summary>
		private CancellationTokenSource tokenSource = new CancellationTokenSource();
        private int TagCount;
        private int Sascha;
        /// <summary>
        /// Reset to false on every connect toggle and set to true just before the version query
        /// goes out after the port opens.
        /// </summary>
        private bool IsSonder;
        /// <summary>
        /// Reset to false on every connect toggle in cbConnect_CheckedChanged.
        /// </summary>
        private bool IsNoCheck;
        /// <summary>
        /// True only when the connection type text contains "Blue" at the moment of connecting;
        /// reset on every toggle.
        /// </summary>
        private bool IsBluetooth;
        IContainer components;
        DevComponents.DotNetBar.TabControl tabControl2;
        DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        DevComponents.DotNetBar.TabItem tabItem1;
        DevComponents.DotNetBar.DotNetBarManager dotNetBarManager1;
        DevComponents.DotNetBar.DockSite dockSite4;
        DevComponents.DotNetBar.DockSite dockSite1;
        DevComponents.DotNetBar.DockSite dockSite2;
        DevComponents.DotNetBar.DockSite dockSite3;
        DevComponents.DotNetBar.DockSite dockSite5;
        DevComponents.DotNetBar.DockSite dockSite6;
        DevComponents.DotNetBar.DockSite dockSite7;
        DevComponents.DotNetBar.Bar bar1;
        DevComponents.DotNetBar.ButtonItem buttonItem4;
        DevComponents.DotNetBar.ButtonItem ConfigItem;
        DevComponents.DotNetBar.ButtonItem InfoItem;
        DevComponents.DotNetBar.DockSite dockSite8;
        DevComponents.DotNetBar.ButtonItem ExitItem;
        DevComponents.DotNetBar.ButtonX btComport;
        internal DevComponents.DotNetBar.StyleManager styleManager1;
        DevComponents.DotNetBar.Controls.GroupPanel gPanelInformation;
        DevComponents.DotNetBar.Layout.LayoutSpacerItem layoutSpacerItem1;
        System.Windows.Forms.Timer UhrTimer;
        System.Windows.Forms.StatusStrip statusStrip1;
        System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        DevComponents.DotNetBar.LabelX labelX1;
        System.Windows.Forms.CheckBox cbConnect;
        DevComponents.DotNetBar.ButtonX btReadTransponder;
        DevComponents.DotNetBar.ExplorerBar explorerBar2;
        DevComponents.DotNetBar.ButtonX btMemoryErase;
        DevComponents.DotNetBar.ButtonX btMemoryRead;
        DevComponents.DotNetBar.ButtonX btSoftwareversion;
        DevComponents.DotNetBar.ButtonX btSetTime;
        System.Windows.Forms.ListBox InfoBox;
        DevComponents.DotNetBar.LabelX lbVersion;
        DevComponents.DotNetBar.CheckBoxItem cbSound;
        System.Windows.Forms.SaveFileDialog SCSVFileDialog;
        System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        DevComponents.DotNetBar.PanelEx panelEx2;
        DevComponents.DotNetBar.ButtonX btSetDate;
        DevComponents.DotNetBar.ButtonX btMemoryStatus;
        System.Windows.Forms.ImageList imagesItems;
        DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        DevComponents.DotNetBar.ButtonX btClearList;
        internal System.Windows.Forms.CheckBox cbConti;
        DevComponents.DotNetBar.ButtonX btSaveList;
        System.Windows.Forms.SaveFileDialog SFileDialog1;
        DevComponents.Editors.ComboItem comboItem1;
        DevComponents.Editors.ComboItem comboItem2;
        DevComponents.Editors.ComboItem comboItem3;
        DevComponents.Editors.ComboItem comboItem4;
        DevComponents.Editors.ComboItem comboItem5;
        DevComponents.Editors.ComboItem comboItem6;
        DevComponents.Editors.ComboItem comboItem7;
        DevComponents.Editors.ComboItem comboItem8;
        DevComponents.DotNetBar.ButtonItem btSendTimeout;
        DevComponents.DotNetBar.ButtonX btLastTransponder;
        System.IO.Ports.SerialPort SerialPort1;
        System.Windows.Forms.Timer SendTimer;
        DevComponents.DotNetBar.CheckBoxItem cbFrage;
        DevComponents.DotNetBar.CheckBoxItem cbExtra;
        DevComponents.DotNetBar.CheckBoxItem cbCheckMemory;
        System.Windows.Forms.Timer NFCWriteTimer;
        System.Windows.Forms.Button button1;
        System.Windows.Forms.Timer RTimer;
        System.Windows.Forms.ToolStripStatusLabel txtSascha;
        DevComponents.DotNetBar.CheckBoxItem cbShowExtra;
        System.Windows.Forms.ComboBox cbComportBox;
        DevComponents.DotNetBar.ButtonX btSetConfiguration;
        DevComponents.DotNetBar.ButtonItem buttonItem2;
        DevComponents.DotNetBar.ButtonItem buttonItem3;
        DevComponents.DotNetBar.Controls.GroupPanel gPanelConfiguration;
        System.Windows.Forms.ListBox InfoBox2;
        DevComponents.DotNetBar.ButtonX btCloseConfig;
        DevComponents.DotNetBar.ExplorerBarGroupItem explorerBarGroupItem2;
        DevComponents.DotNetBar.ExplorerBarGroupItem explorerBarGroupItem1;
        DevComponents.DotNetBar.ExplorerBar explorerBar1;
        DevComponents.DotNetBar.ExplorerBar explorerBar3;
        DevComponents.DotNetBar.ExplorerBarGroupItem exBarGroupEcho;
        DevComponents.DotNetBar.CheckBoxItem cbEcho;
        DevComponents.DotNetBar.ButtonItem btEcho;
        DevComponents.DotNetBar.ExplorerBarGroupItem exBarGroupDisplay;
        DevComponents.DotNetBar.ExplorerBarGroupItem exBarGroupBluetoothName;
        DevComponents.DotNetBar.CheckBoxItem cbDisplay;
        DevComponents.DotNetBar.ButtonItem btDisplay;
        DevComponents.DotNetBar.TextBoxItem txtBluetoothName;
        DevComponents.DotNetBar.ButtonItem btBluetoothName;
        DevComponents.DotNetBar.ExplorerBarGroupItem exBarGroupAutoPowerOff;
        DevComponents.DotNetBar.TextBoxItem txtAutoPowerOff;
        DevComponents.DotNetBar.ButtonItem btAutoPowerOff;
        DevComponents.DotNetBar.ExplorerBarGroupItem exBarGroupTagData;
        DevComponents.DotNetBar.CheckBoxItem cbDate;
        DevComponents.DotNetBar.CheckBoxItem cbTime;
        DevComponents.DotNetBar.LabelItem labelItem1;
        DevComponents.DotNetBar.ExplorerBarGroupItem exBarGroupLowLevel;
        DevComponents.DotNetBar.CheckBoxItem cbEnter;
        DevComponents.DotNetBar.TextBoxItem txtCommand;
        DevComponents.DotNetBar.ButtonItem btLowLevelCommand;
        DevComponents.DotNetBar.LabelItem labelItem2;
        DevComponents.DotNetBar.ButtonItem btSetTagInfo;
        DevComponents.DotNetBar.LabelX labelX2;
        System.Windows.Forms.ComboBox cbConnection;
        DevComponents.DotNetBar.ButtonItem btPortSettings;
        DevComponents.DotNetBar.CheckBoxItem cbType;
        DevComponents.DotNetBar.CheckBoxItem cbUID;
        DevComponents.DotNetBar.ButtonX btReadNFC;
        DevComponents.DotNetBar.ExplorerBar explorerBar4;
        System.Windows.Forms.Label label1;
        /// <summary>
        /// Cleared together with TagString by ClearComData before each command is sent.
        /// </summary>
        private string scanline
        {
            get;
            set;
        }
        private bool IsSound
        {
            get;
            set;
        }
        /// <summary>
        /// Read from the "BlockAnzahl" setting, with 16 used when the key is absent.
        /// </summary>
        private int BlockAnzahl;
        System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        System.Windows.Forms.ToolStripMenuItem CopyItem;
        DevComponents.DotNetBar.ButtonItem InfoMultiPenItem;
        System.Windows.Forms.Button btNFCBlocks;
        DevComponents.DotNetBar.CheckBoxItem cbFont;
        /// <summary>
        /// Directory of the running executable, set first in frmMain_Load; later steps build the
        /// TAG_Types.txt path and the default SaveFileDir from it.
        /// </summary>
        string AppDir = string.Empty;
        string SaveFileDir = string.Empty;
        /// <summary>
        /// Kept as text because it is stored as a string setting; cbConnect_CheckedChanged converts
        /// it to milliseconds for SendTimer.Interval. ReadIni falls back to "3000".
        /// </summary>
        string SendTimeout = "2000";
        /// <summary>
        /// Reply buffer for the current command; SendFString_COM empties it before sending and
        /// reports success only if it is non-empty after the wait.
        /// </summary>
        string TagString = string.Empty;
        string VersionNr = string.Empty;
        string tmpNFCCommand = string.Empty;
        string tmpNFCBlock = string.Empty;
        string MultiPenCommand = string.Empty;
        /// <summary>
        /// Chooses the log target for InfoAddEx and InfoAddExSame: 1 is InfoBox, 2 is InfoBox2, and
        /// any other value drops the message.
        /// </summary>
        int InfoCommand = 1;
        string MyComText = string.Empty;
       
        /// <summary>
        /// Bare port name with no description (for example "COM3"), persisted under the
        /// "BlueComport" key and assigned to SerialPort1.PortName on connect.
        /// </summary>
        string spComportValue = "COM1";
        string NFCText = string.Empty;

        /// <summary>
        /// Its NFCReadData and NFCWriteData events are wired to this form at the end of
        /// frmMain_Load.
        /// </summary>
        NFCTag myNFCTag = new NFCTag();
        Action<string> MyDelCom;
        /// <summary>
        /// Numeric tag code to description, filled by LoadTagList; a code that appears twice makes
        /// Add throw.
        /// </summary>
        System.Collections.Generic.Dictionary<int, string> MyTagListe = new Dictionary<int, string>();
        System.Collections.Generic.List<string> MyComports = new List<string>();
        DevComponents.DotNetBar.ExplorerBarGroupItem exBarGroupActiveReader;
        DevComponents.DotNetBar.CheckBoxItem cbReaderLF;
        DevComponents.DotNetBar.CheckBoxItem cbReaderHF;
        DevComponents.DotNetBar.CheckBoxItem cbReaderUHF;
        DevComponents.DotNetBar.ButtonItem btActiveReader;
        DevComponents.DotNetBar.ButtonItem btCheckReaderConfig;
        DevComponents.DotNetBar.ButtonX btWriteNFC;
        DevComponents.DotNetBar.ExplorerBar explorerBar5;
        DevComponents.DotNetBar.ButtonX btClearConfigList;

        DevComponents.DotNetBar.CheckBoxItem cbAutoOpenHTML;
        DevComponents.DotNetBar.CheckBoxItem cbDisplayOffReading;
        System.Windows.Forms.Button btTestWrite;
        internal System.Windows.Forms.PictureBox PictureBox1;
        #endregion
        #region TimeDate
        /// <summary>
        /// Flags enum, so values combine with bitwise OR; AsyncPlay | NoDefault, for example, gives
        /// 0x3. The values match the Win32 SND_ constants that PlaySound expects.
        /// </summary>
        [Flags]
        public enum PlaySoundFlags
        {
            None = 0,
            AsyncPlay = 0x1,
            NoDefault = 0x2,
            Memory = 0x4,
            Loop = 0x8,
            NoStop = 0x10,
            NoWait = 0x2000
        }
        #endregion

        public frmMain()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Maps a two-character code to a display name by exact string match, so case and length
        /// must agree. For example "41" gives "15693", while "4", "0x41" or any unlisted code gives
        /// "tag". The codes "00", "40" and "80" all yield "NO TAG".
        /// </summary>
        public string GetTypName(string value)
        {
            string Typ = string.Empty;
                switch (value)
                {
                    // byte 00 
                    case "00":
                    Typ = "NO TAG";
                        break;
                    case "01":
                    Typ = "Unique";
                    break;
                    case "02":
                    Typ = "Unique 32";
                    break;
                    case "03":
                    Typ = "HiTAG 1";
                    break;
                    case "04":
                    Typ = "HiTAG 2";
                        break;
                    case "05":
                    Typ = "HiTAG S";
                    break;
                    case "06":
                    Typ = "FDX - B";
                    break;
                    case "07":
                    Typ = "HDX - RO";
                    break;
                    case "08":
                    Typ = "HDX - RW";
                    break;
                    case "09":
                    Typ = "HDX - MP";
                    break;
                    // Byte 40
                    case "40":
                    Typ = "NO TAG";
                    break;
                    case "41":
                    Typ = "15693";
                    break;
                    case "42":
                    Typ = "14443 - A";
                    break;
                    // Byte 80
                    case "80":
                    Typ = "NO TAG";
                    break;
                    case "81":
                    Typ = "EPC Class 1 Gen 1";
                    break;
                    case "82":
                    Typ = "EPC Class 1 Gen 2";
                    break;
                    default:
                        Typ = "tag";
                    break;
                }
                return Typ;
            }

        private void AddEvent()
        {
        }

        private void MyTLMData(object sender, string Direction, string Data)
        {
        }
        private void MyTLMTransponder(object sender, int TagTyp, string TagNr)
        {
        }
        private void MyPortErrorReceived(object sender, string Error)
        {
        }

        /// <summary>
        /// Close raises FormClosing first, so the exit confirmation in frmMain_FormClosing still
        /// applies here.
        /// </summary>
        private void ExitItem_Click(object sender, System.EventArgs e)
        {
            base.Close();
        }
        /// <summary>
        /// Short time in the current culture's format, shown on btSetTime by the clock tick.
        /// </summary>
        private string GetTimeStr()
        {
            return System.DateTime.Now.ToShortTimeString();
        }
        /// <summary>
        /// Fixed pattern of two-digit day, month and year joined by dots, independent of culture.
        /// </summary>
        private string GetDateStr()
        {
            return System.DateTime.Now.ToString("dd.MM.yy");
        }
        /// <summary>
        /// Long time followed directly by the ddMMyy date, with every ':' and '.' removed. A time
        /// of "14:05:09" therefore contributes "140509" ahead of six date digits. Culture-specific
        /// parts such as an AM/PM suffix are left in place.
        /// </summary>
        private string GetTimeDate()
        {
            return (System.DateTime.Now.ToLongTimeString() + System.DateTime.Now.ToString("dd.MM.yy")).Replace(":", "").Replace(".", "");
        }

        /// <summary>
        /// Runs on each UhrTimer tick. It writes the clock into status item 3, so statusStrip1
        /// needs at least four items. It also refreshes the time and date button captions so they
        /// show the values that would be sent.
        /// </summary>
        private void UhrTimer_Tick(object sender, System.EventArgs e)
        {
            this.statusStrip1.Items[3].Text = System.DateTime.Now.ToLongTimeString() + " " + System.DateTime.Now.ToLongDateString();
            this.btSetTime.Text = "Set Time = " + this.GetTimeStr();
            this.btSetDate.Text = "Set Date = " + this.GetDateStr();
        }
        /// <summary>
        /// The order matters. AppDir must be set before ReadIni and LoadTagList, because both use
        /// it. ReadIni supplies spComportValue before SetPortValue looks it up in cbComportBox. The
        /// selection handler is called directly with null arguments after index 0 is set, and the
        /// buttons are disabled until a connection exists.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            UhrTimer.Enabled = true;
            this.AddEvent();
            this.AppDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            this.ReadIni();
            // FileMode.Open throws when TAG_Types.txt is absent, and the rest of this handler is
            // then skipped.
            this.LoadTagList(this.AppDir + "\\TAG_Types.txt");
            this.cbConnection.SelectedIndex = 0;
            this.cbConnection_SelectedIndexChanged(null, null);
            this.SetPortValue(this.spComportValue);
            this.gPanelConfiguration.Visible = false;
            this.gPanelInformation.Visible = true;
            this.EnableButton(false);
            this.CheckDisplayBits();
            this.CheckReaderBits();
            this.myNFCTag.NFCReadData += new NFCTag.GetNFCReadDataEventHandler(this.myNFCTagReadData);
            this.myNFCTag.NFCWriteData += new NFCTag.SetNFCWriteDataEventHandler(this.myNFCWriteData);

        }
        /// <summary>
        /// Reads lines of the form code=description, splitting at the first '='. The left part goes
        /// through Convert.ToInt32, which tolerates surrounding spaces but throws on non-numeric
        /// text. The right part is trimmed, so "3 = HiTAG 1" stores key 3 with "HiTAG 1". Lines
        /// without '=' are skipped, and a repeated code throws from Dictionary.Add.
        /// </summary>
        private void LoadTagList(string filename)
        {
            int ix = 0;
            string temp = string.Empty;
            string strCode = string.Empty;
            string strDescription = string.Empty;
            FileStream f1 = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader sr1 = new StreamReader(f1);
            sr1.BaseStream.Seek(0, SeekOrigin.Begin);
            while (sr1.EndOfStream == false)
            {

                temp = sr1.ReadLine();
                ix = temp.IndexOf("=");
                if (ix >= 0)
                {
                    strCode = temp.Substring(0, ix);
                    strDescription = temp.Substring(ix + 1).Trim();
                    this.MyTagListe.Add(Convert.ToInt32(strCode), strDescription);
                }
            }
            sr1.Close();
            f1.Close();
        }
        /// <summary>
        /// Runs after the close was confirmed. It stops the three timers and unchecks cbConti, then
        /// takes the port name from the combo text before WriteIni persists it. An exception from
        /// closing the port is rethrown unchanged.
        /// </summary>
        private void frmMain_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            SendTimer.Enabled = false;
            this.cbConti.Checked = false;
            this.UhrTimer.Enabled = false;
            this.RTimer.Enabled = false;
            this.spComportValue = GetPortValue(this.cbComportBox.Text);
            this.WriteIni();
            try
            {
                this.SerialPort1.Close();
            }
            catch (Exception)
            {
				throw;
            }
        }
        /// <summary>
        /// Answering No sets e.Cancel, so the form stays open and FormClosed does not run.
        /// </summary>
        private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            e.Cancel = (MessageBox.Show("Exit program ?", "Exit", MessageBoxButtons.YesNo) == DialogResult.No);
        }
        /// <summary>
        /// Each value stored under HKLM\HARDWARE\DEVICEMAP\SERIALCOMM holds one port name, such as
        /// "COM3"; the value names themselves are ignored. A missing key yields an empty list. The
        /// assert is reverted in finally on every path.
        /// </summary>
        public static List<string> GetComAvailable()
        {
            RegistryKey rk1 = null;
            RegistryKey rk2 = null;

            RegistryPermission regPerm = new RegistryPermission(RegistryPermissionAccess.Read, @"HKEY_LOCAL_MACHINE\HARDWARE\DEVICEMAP\SERIALCOMM");
            regPerm.Assert();
            List<string> comNames = new List<string>();
            try
            {
                rk2 = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM", false);

                if (null != rk2)
                {
                    string[] strs = rk2.GetValueNames();
                    for (int i = 0; i < strs.Length; i++)
                    {
                        comNames.Add((string)rk2.GetValue(strs[i]));
                    }
                }
            }
            finally
            {
                if (rk1 != null) { rk1.Close(); }
                if (rk2 != null) { rk2.Close(); }
                CodeAccessPermission.RevertAssert();
            }
            // The default string sort orders text, not port numbers, so "COM10" comes before
            // "COM2".
            comNames.Sort();
            return comNames;
        }

        /// <summary>
        /// 获取机器上可用的串口名称列表，并包含串口对应设备的说明
        /// </summary>
        /// <returns>串口名称和说明用使用"|"做间隔符</returns>
        public static List<string> GetComNamesWithCheck()
        {
            // Walks three key levels under Enum and looks in each one's "Device Parameters" for a
            // PortName that GetComAvailable also reported. It then takes the FriendlyName and
            // strips the "(name)" part. For example, PortName "COM4" with FriendlyName "USB Serial
            // Port (COM4)" gives "COM4|USB Serial Port".
            List<string> valueList = new List<string>();
            List<string> comList = GetComAvailable();
            string spName = string.Empty;
            string spDescription = string.Empty;

            RegistryPermission regPerm = new RegistryPermission(RegistryPermissionAccess.Read, @"SYSTEM\CurrentControlSet\Enum");
            regPerm.Assert();
            // Get the RegistryKey for HKEY_LOCAL_MACHINE
            RegistryKey rk1 = Registry.LocalMachine;
            RegistryKey rk2 = rk1.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum");
            try
            {
                foreach (string skey1 in rk2.GetSubKeyNames())
                {
                    RegistryKey rk3 = rk2.OpenSubKey(skey1);
                    foreach (string skey2 in rk3.GetSubKeyNames())
                    {
                        RegistryKey rk4 = rk3.OpenSubKey(skey2);
                        foreach (string skey3 in rk4.GetSubKeyNames())
                        {
                            RegistryKey rk5 = rk4.OpenSubKey(skey3);
                            RegistryKey rk6 = rk5.OpenSubKey("Device Parameters");
                            if (rk6 != null)
                            {
                                spName = (string)rk6.GetValue("PortName");
                                if (!string.IsNullOrEmpty(spName))
                                {
                                    if (comList.Contains(spName))
                                    {
                                        spDescription = (string)rk5.GetValue("FriendlyName");
                                        if (!string.IsNullOrEmpty(spDescription))
                                        {
                                            spDescription = spDescription.Replace("(" + spName + ")", "");
                                            // Entries without a FriendlyName are skipped. The
                                            // "name|description" layout is what GetPortValue later
                                            // splits at '|'.
                                            valueList.Add(spName + "|" + spDescription.Trim());
                                        }
                                    }
                                }
                            }
                            if (rk5 != null) { rk5.Close(); }
                            if (rk6 != null) { rk6.Close(); }
                        }
                        if (rk4 != null) { rk4.Close(); }
                    }
                    if (rk3 != null) { rk3.Close(); }
                }
            }
            finally
            {
                if (comList != null) { comList = null; }
                if (rk1 != null) { rk1.Close(); }
                if (rk2 != null) { rk2.Close(); }
            }
            return valueList;
        }


        /// <summary>
        /// Loads each setting with a default for a missing key. A baud rate of zero or below
        /// becomes 19200, and an empty SendTimeout becomes "3000". If any read throws, the fallback
        /// block sets fixed defaults and writes them back through WriteIni. Values the try block
        /// had already assigned before the failure, such as AutoOpenHTML, BlockAnzahl and NFCText,
        /// are kept.
        /// </summary>
        private void ReadIni()
        {
            bool ok = true;
            try
            {
                int num = Ini.Settings.GetInt("Baudrate", 19200);
                this.spComportValue = Ini.Settings.GetString("BlueComport", "COM1");
                this.cbSound.Checked = Ini.Settings.GetBool("Sound", true);
                this.cbFrage.Checked = Ini.Settings.GetBool("Bluetooth connect question", true);
                if (num <= 0)
                {
                    num = 19200;
                }
                this.SerialPort1.BaudRate = num;
                this.SaveFileDir = Ini.Settings.GetString("SaveFileDir", this.AppDir);
                this.SendTimeout = Ini.Settings.GetString("SendTimeout", "3000");
                if (string.IsNullOrEmpty(this.SendTimeout))
                {
                    this.SendTimeout = "3000";
                }
                this.btSendTimeout.Text = "Send Timeout(" + this.SendTimeout + ")";
                this.cbExtra.Checked = Ini.Settings.GetBool("Check End CR", true);
                this.cbCheckMemory.Checked = Ini.Settings.GetBool("CheckMemoryStatus", false);
                this.cbShowExtra.Checked = Ini.Settings.GetBool("ShowExtra", false);
                this.SerialPort1.WriteTimeout = Ini.Settings.GetInt("WriteTimeout", 5000);
                this.cbAutoOpenHTML.Checked = Ini.Settings.GetBool("AutoOpenHTML", true);
                this.BlockAnzahl = Ini.Settings.GetInt("BlockAnzahl", 16);
                this.NFCText = Ini.Settings.GetString("NFCText", "http://www.pen-reader.example");
            }
            catch (Exception)
            {
                ok = false;
            }
            if (!ok)
            {
                int num = 19200;
                this.spComportValue = "COM1";
                this.cbSound.Checked = true;
                this.cbFrage.Checked = true;
                if (num <= 0)
                {
                    num = 19200;
                }
                this.SerialPort1.BaudRate = num;
                this.SaveFileDir = this.AppDir;
                this.SendTimeout = "3000";
                if (string.IsNullOrEmpty(this.SendTimeout))
                {
                    this.SendTimeout = "3000";
                }
                this.btSendTimeout.Text = "Send Timeout(" + this.SendTimeout + ")";
                this.cbExtra.Checked = true;
                this.cbCheckMemory.Checked = false;
                this.cbShowExtra.Checked = false;
                this.SerialPort1.WriteTimeout = 5000;
                this.WriteIni();
            }
        }
        /// <summary>
        /// Writes under the same key names ReadIni reads, so a value saved here is restored on the
        /// next start.
        /// </summary>
        private void WriteIni()
        {
            Ini.Settings.SetValue("BlueComport", this.spComportValue);
            Ini.Settings.SetValue("Sound", this.cbSound.Checked);
            Ini.Settings.SetValue("Baudrate", this.SerialPort1.BaudRate);
            Ini.Settings.SetValue("SaveFileDir", this.SaveFileDir);
            Ini.Settings.SetValue("SendTimeout", this.SendTimeout);
            Ini.Settings.SetValue("Bluetooth connect question", this.cbFrage.Checked);
            Ini.Settings.SetValue("Check End CR", this.cbExtra.Checked);
            Ini.Settings.SetValue("CheckMemoryStatus", this.cbCheckMemory.Checked);
            Ini.Settings.SetValue("ShowExtra", this.cbShowExtra.Checked);
            Ini.Settings.SetValue("WriteTimeout", this.SerialPort1.WriteTimeout);
            Ini.Settings.SetValue("AutoOpenHTML", this.cbAutoOpenHTML.Checked);
            Ini.Settings.SetValue("NFCText", NFCText);

        }
        /// <summary>
        /// Dispatches a new log line by index: 1 goes to InfoBox, 2 goes to InfoBox2, and anything
        /// else is ignored.
        /// </summary>
        private void InfoAddEx(string Info, int index)
        {
            if (index == 1)
            {
                this.InfoAdd1(Info);
            }
            if (index == 2)
            {
                this.InfoAdd2(Info);
            }
        }
        /// <summary>
        /// Appends to the current last log line instead of adding a new one, using the same index
        /// rule as InfoAddEx.
        /// </summary>
        private void InfoAddExSame(string Info, int index)
        {
            if (index == 1)
            {
                this.InfoAdd1Same(Info);
            }
            if (index == 2)
            {
                this.InfoAdd2Same(Info);
            }
        }
        private void InfoAdd1(string Info)
        {
            // Selecting the new last item scrolls the list so the latest line stays visible.
            this.InfoBox.Items.Add(Info);
            this.InfoBox.SelectedIndex = this.InfoBox.Items.Count - 1;
        }
        private void InfoAdd2(string Info)
        {
            this.InfoBox2.Items.Add(Info);
            this.InfoBox2.SelectedIndex = this.InfoBox2.Items.Count - 1;
        }
        private void InfoAdd1Same(string Info)
        {
            // Joins the text onto the last item with " , ". The list must already hold an item; on
            // an empty list the index is -1 and the access throws.
            this.InfoBox.Items[this.InfoBox.Items.Count - 1] = this.InfoBox.Items[this.InfoBox.Items.Count - 1] + " , " + Info;
            this.InfoBox.SelectedIndex = this.InfoBox.Items.Count - 1;
        }
        private void InfoAdd2Same(string Info)
        {
            this.InfoBox2.Items[this.InfoBox2.Items.Count - 1] = this.InfoBox2.Items[this.InfoBox2.Items.Count - 1] + " , " + Info;
            this.InfoBox2.SelectedIndex = this.InfoBox2.Items.Count - 1;
        }
        private void ActiveButton(bool active)
        {
            // Only Buttons placed directly on the form are affected; buttons inside panels or
            // group panels are not reached by this loop.
            foreach (System.Windows.Forms.Control control in base.Controls)
            {
                if (control is System.Windows.Forms.Button)
                {
                    control.Enabled = active;
                }
            }
            // btComport is always set to the opposite state of the other buttons.
            this.btComport.Enabled = !active;
        }
        /// <summary>
        /// Joins the system's port names, each followed by CrLf. Ports COM1 and COM3 give
        /// "COM1\r\nCOM3\r\n", and no ports give an empty string.
        /// </summary>
        private string CheckComports_Ex()
        {
            string result = string.Empty;

            string[] ComPortNames;

            ComPortNames = SerialPort.GetPortNames();

            for (int lop = 0; lop < ComPortNames.Length; lop++)
            {
                result = result + ComPortNames[lop] + CrLf;
            }
            return result;
        }

        /// <summary>
        /// Repeats the same selection steps as frmMain_Load, then shows whatever MyComText holds at
        /// that point.
        /// </summary>
        private void btShowComport_Click(object sender, System.EventArgs e)
        {
            cbConnection_SelectedIndexChanged(null, null);
            SetPortValue(spComportValue);
            MessageBox.Show(MyComText);
        }
        private void bubbleButton1_Click(object sender, DevComponents.DotNetBar.ClickEventArgs e)
        {
            this.InfoBox.Visible = !this.InfoBox.Visible;
        }
        private void btSettings_Click(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Starts a System.Timers.Timer whose Elapsed handler does nothing and returns at once, so
        /// the caller is not held up.
        /// </summary>
        public void Delay_task(int MS)
        {
            System.Timers.Timer timer1 = new System.Timers.Timer(MS);

            timer1.Elapsed += new System.Timers.ElapsedEventHandler((object o, System.Timers.ElapsedEventArgs ea) => { return; });

            timer1.Start();
        }
        /// <summary>
        /// Contains no await, so it runs synchronously and blocks the calling thread for ms
        /// milliseconds through Wait.
        /// </summary>
        public async void Delay2(int ms)
        {
            Task.Delay(ms).Wait();
        }

        /// <summary>
        /// Waits MS milliseconds while pumping messages, so UI events, timer ticks and other
        /// handlers can run during the wait. When TickCount + MS passes int.MaxValue the sum wraps
        /// negative and the loop ends at once.
        /// </summary>
        public void Delay(int MS)
        {
            int EndTick = Environment.TickCount + MS;

            while (Environment.TickCount < EndTick)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }
        // String Senden - 1 Tag - Receive = string
        #region TestCR
        public bool SendFString_COM(string RData, bool delay, int delaytime, bool CR_END)
        {
            // Both the reply fields and the port buffers are emptied first, so a stale reply
            // cannot be taken as the answer to this command.
            this.ClearComData();
            this.ClearComBuffer();

            if (CR_END)
            {
                // With CR_END the command "sv" goes out as "sv\r", three characters.
                RData += "\r";
            }
            try
            {
                try
                {
                    this.SerialPort1.Write(RData.ToCharArray(), 0, RData.Length);
                }
                catch (Exception)
                {
                    // A failed write is only logged; the method still waits on SendTimer and then
                    // reports failure through the empty TagString.
                    this.InfoAddEx("Error: Write timeout\r\nChecking the connection to the MultiPen", this.InfoCommand);
                }

                if (delay)
                {
                    Delay(delaytime);
                }

                // The loop ends only when SendTimer.Enabled turns false. DoEvents keeps the form
                // responsive, and other handlers, including SendTimer's tick, can run meanwhile.
                this.SendTimer.Enabled = true;
                while (this.SendTimer.Enabled) { System.Windows.Forms.Application.DoEvents(); }

            }
            #region NormalStuff
            catch (Exception ex)
            {
                InfoAddEx("Error:" + ex.Message, this.InfoCommand);
            }
            #endregion
            // Success means only that TagString is non-empty after the wait; its content is not
            // checked here.
            bool result = !string.IsNullOrEmpty(this.TagString);
            if (!result)
            {
                this.InfoAddEx("Error: No Result from Multipen", this.InfoCommand);
            }
            return result;
        }
        /// <summary>
        /// Completes normally whether the delay runs out, is cancelled through tokenSource, or
        /// fails, because every exception is swallowed.
        /// </summary>
        private async Task SendTaskTime(int intervall)
        {
            try
            {
                await Task.Delay(intervall, tokenSource.Token);
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
            }
        }
        private void SendTaskTime2(int intervall)
        {
            // Blocks the calling thread. A cancel on tokenSource surfaces from Wait as an
            // AggregateException wrapping a TaskCanceledException.
            Task.Delay(intervall, tokenSource.Token).Wait();
        }

        private void ClearComBuffer()
        {
            // The discard calls throw on a closed port, so they run only while it is open.
            if (this.SerialPort1.IsOpen)
            {
                this.SerialPort1.DiscardInBuffer();
                this.SerialPort1.DiscardOutBuffer();
            }
        }
        private void ClearComData()
        {
            this.TagString = "";
            this.scanline = "";
        }
        #endregion
        /// <summary>
        /// Selects the first combo item whose port part, as extracted by GetPortValue, equals
        /// input, or item 0 when none matches. Items without '|' read as "COM1" and so match an
        /// input of "COM1". An empty combo makes the index assignment throw.
        /// </summary>
        private void SetPortValue(string input)
        {
            int SelectedIndexValue = 0;
            for (int ix = 0; ix <= this.cbComportBox.Items.Count - 1; ix++)
            {
                if (GetPortValue(this.cbComportBox.Items[ix].ToString().Trim()) == input)
                {
                    SelectedIndexValue = ix;
                    break;
                }
            }
            this.cbComportBox.SelectedIndex = SelectedIndexValue;
        }
        /// <summary>
        /// Returns the trimmed text before the first '|', so "COM4|USB Serial Port" gives "COM4".
        /// Input with no '|', or with nothing before it, gives "COM1"; a bare "COM4" therefore also
        /// yields "COM1".
        /// </summary>
        private string GetPortValue(string input)
        {
            string outvalue = string.Empty;
            int ix = -1;
            ix = input.IndexOf("|");
            if (ix >= 0)
            {
                outvalue = input.Substring(0, ix).Trim();
            }
            if (string.IsNullOrEmpty(outvalue))
            {
                outvalue = "COM1";
            }
            return outvalue;
        }

        private void cbConnect_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The finally block makes the SetCursor(0) call run on every exit from this
                // handler, including an exception.
                this.SetCursor(1);
                // Every toggle starts from cleared mode flags and routes log lines to InfoBox.
                this.IsNoCheck = false;
                this.IsSonder = false;
                this.IsBluetooth = false;
                this.InfoCommand = 1;
                this.InfoAddEx("Check Connect", this.InfoCommand);
                #region connect
                if (this.cbConnect.Checked)
                {
                    // The match is case-sensitive on the connection type text.
                    if (this.cbConnection.Text.Contains("Blue"))
                    {
                        this.IsBluetooth = true;
                        if (this.cbFrage.Checked)
                        {
                            MessageBox.Show("Please check the MultiPen.\r\nIf the Bluetooth is turned on.");
                        }
                    }
                    this.spComportValue = GetPortValue(this.cbComportBox.Text);
                    this.SerialPort1.PortName = this.spComportValue;
                    if (string.IsNullOrEmpty(this.SendTimeout))
                    {
                        this.SendTimeout = "2000";
                    }
                    // Convert.ToInt32 throws on non-numeric text, and the timer rejects intervals
                    // below 1. Either exception leaves this handler, with the cursor still reset
                    // in finally.
                    this.SendTimer.Interval = Convert.ToInt32(this.SendTimeout);
                    this.InfoAddEx(this.btSendTimeout.Text, this.InfoCommand);
                    try
                    {
                        this.InfoAddEx("Connect:" + this.SerialPort1.PortName, this.InfoCommand);
                        this.SerialPort1.Open();
                    }
                    catch (Exception ex)
                    {
                        // The port is closed after a failed open so that IsOpen below reports
                        // false and the off branch runs.
                        this.SerialPort1.Close();
                        this.InfoAddEx("Error: " + ex.Message + "\r\nNo connetion to the MultiPen", this.InfoCommand);
                    }
                }
                #endregion
                else
                {
                    try
                    {
                        this.SerialPort1.Close();
                    }
                    catch (Exception ex)
                    {
                        this.InfoAddEx("Error: " + ex.Message + "\r\nNo connetion to the MultiPen", this.InfoCommand);
                    }
                }
                if (this.SerialPort1.IsOpen)
                {
                    this.statusStrip1.Items[1].Text = "Reader on";
                    this.InfoAddEx("Connect = On", this.InfoCommand);
                    this.InfoAddEx("Check Version", this.InfoCommand);
                    // The version query goes out right after opening. IsSonder is set before it,
                    // so the "[SNR]" reply leads to the test read.
                    this.IsSonder = true;
                    this.SendFString_COM("sv", false, 0, true);
                }
                else
                {
                    this.statusStrip1.Items[1].Text = "Reader off";
                    this.InfoAddEx("Connect = Off", this.InfoCommand);
                    this.lbVersion.Text = "Version";
                    // If the box was checked, unchecking it here raises CheckedChanged again. The
                    // handler re-enters through the disconnect branch and logs the off state a
                    // second time.
                    this.cbConnect.Checked = false;
                }
                // Device buttons follow the real port state, not the checkbox, and cbComportBox is
                // locked while connected.
                this.EnableButton(this.SerialPort1.IsOpen);
            }
            finally
            {
                this.SetCursor(0);
            }
        }
        /// <summary>
        /// Switches the same device buttons as EnableButton but leaves cbComportBox alone.
        /// </summary>
        private void EnableButtonEx(bool active)
        {
            // multipen
            this.btReadNFC.Enabled = active;  // multipen
            this.btWriteNFC.Enabled = active;
            this.btReadTransponder.Enabled = active;
            this.btLastTransponder.Enabled = active;
            this.btMemoryRead.Enabled = active;
            this.btMemoryErase.Enabled = active;
            this.btMemoryStatus.Enabled = active;
            this.btSoftwareversion.Enabled = active;
            this.btSetTime.Enabled = active;
            this.btSetDate.Enabled = active;
            this.btSetConfiguration.Enabled = active;
            // multipen done
        }
        /// <summary>
        /// Enables the device commands when active is true and does the opposite for the port
        /// selector, so the port cannot change while connected.
        /// </summary>
        private void EnableButton(bool active)
        {
            //  multipen

            this.cbComportBox.Enabled = !active;
            this.btReadTransponder.Enabled = active;
            this.btLastTransponder.Enabled = active;

            this.btReadNFC.Enabled = active;
            this.btWriteNFC.Enabled = active;

            this.btMemoryRead.Enabled = active;
            this.btMemoryErase.Enabled = active;
            this.btMemoryStatus.Enabled = active;
            this.btSoftwareversion.Enabled = active;
            this.btSetTime.Enabled = active;
            this.btSetDate.Enabled = active;
            this.btSetConfiguration.Enabled = active;
        }
        // Saveas
        private void btExportExcel_Click(object sender, System.EventArgs e)
        {
            // The dialog starts in AppDir rather than in the saved SaveFileDir.
            this.SCSVFileDialog.InitialDirectory = this.AppDir;
            this.SCSVFileDialog.Title = "Choose file to save to";
            if (this.SCSVFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen path is handed to SaveListViewToCSVFile only when the user confirms
                // with OK.
                this.SaveListViewToCSVFile(this.SCSVFileDialog.FileName);
            }
        }
        private void SaveListViewToCSVFile(string filename)
        {
        }

        private void bubbleButton6_Click(object sender, DevComponents.DotNetBar.ClickEventArgs e)
        {
            // This clear asks for confirmation; btCleartext_Click and bubbleButton2_Click clear
            // InfoBox without asking.
            if (MessageBox.Show("Clear List ?", "Transponder List", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.InfoBox.Items.Clear();
            }
        }
        private void btCleartext_Click(object sender, System.EventArgs e)
        {
            this.InfoBox.Items.Clear();
        }

        private void bubbleButton2_Click(object sender, DevComponents.DotNetBar.ClickEventArgs e)
        {
            this.InfoBox.Items.Clear();
        }

    }
}
