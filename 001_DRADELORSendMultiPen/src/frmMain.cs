/*
 * Drives a serial RFID reader from a tray-resident form. The port list comes from WMI and registry
 * lookups, which fill cbComportBox. cbConnect opens the chosen port and sends "sv". Every command
 * goes through SendFString_COM, which clears buffers, writes the text plus CR and pumps messages
 * until SendTimer ticks or the first reply chunk stops it. SerialPort1_DataReceived hands each
 * chunk to the UI thread, where scanline is cut at CR into lines that ComRec sorts into errors,
 * version replies, memory status and tag numbers. While the form is hidden, tag numbers are typed
 * into the focused window, and settings are read on load and saved on close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Management;
using Microsoft.Win32;
using System.Text.RegularExpressions;



namespace DRADELORSendMultiPen
{
    public partial class frmMain : Form
    {

        //***************************************************************Public***
        [Flags]
        public enum PlaySoundFlags : int
        {
            /// <summary>
            /// Bit flags for the winmm PlaySound call. [Flags] lets them be combined with |, but
            /// PlayAudio passes only SND_ASYNC, so the call returns while the sound keeps playing.
            /// </summary>
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004
        }
        /// <summary>
        /// Platform import of PlaySound. PlayAudio passes a file path and IntPtr.Zero as the module
        /// handle, and ignores the bool result.
        /// </summary>
        [DllImport("winmm.dll", SetLastError = true)]
        static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);

        /// <summary>
        /// Loaded from the "TimeOut" key, forced to 1 or more by ReadIni and saved back by
        /// WriteIni.
        /// </summary>
        private int TimeOut;
        /// <summary>
        /// Created once and cancelled by MyDataReceivedCOM on every received chunk. A cancelled
        /// source stays cancelled, so each call after the first has no further effect.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Holds one fixed-column reader line split into address, two 8-character time/date fields,
        /// a type code and a 16-character number. The constructor sets empty defaults first and
        /// assigns InputData last, so parsing overwrites the defaults whenever the line is long
        /// enough.
        /// </summary>
        private class tMultiTransponder
        {
            private String fDummy;
            /// <summary>
            /// Raw address text as cut from the line, normally four hex digits; the Adresse getter
            /// converts it on every read.
            /// </summary>
            private String fAdresse;
            public tMultiTransponder(String Input)
            {
                // Defaults must come before InputData below, because lines shorter than 37
                // characters leave these values untouched.
                Adresse = String.Empty;
                Datum = String.Empty;
                Uhrzeit = String.Empty;
                Typ = String.Empty;
                Nummer = String.Empty;
                InputData = Input;
            }
            ~tMultiTransponder()
            {

            }
            public String Dummy
            {
                get { return fDummy; }
                set { fDummy = value; }
            }

            /// <summary>
            /// Write-only. Assigning a line runs SetInputData, which is the only way the parsed
            /// properties get filled from text.
            /// </summary>
            private String InputData
            {
                set { SetInputData(value); }
            }
            // decimal, wird bisher noch nicht benötigt.
            public String Adresse
            {
                // Parses the stored text as base 16 and returns it in decimal; for example "001A"
                // gives "26" and "0000" gives "0".
                get { return Convert.ToInt32(fAdresse, 16).ToString(); }
                set { fAdresse = value; }
            }
            public String Typ { get; set; }
            /// <summary>
            /// Computed on each read from Typ through GetTypName, so it follows any later change to
            /// Typ.
            /// </summary>
            public String TypName { get { return GetTypName(Typ); } }
            public String Frequenzy { get; set; }
            public String Nummer { get; set; }
            public String Datum { get; set; }
            public String Uhrzeit { get; set; }

            /// <summary>
            /// Uses two fixed layouts. A line of 42 or more characters has a 4-character address,
            /// then 8-character fields at offsets 5 and 14, a 2-character type at 23 and a
            /// 16-character number at 26, each after one separator (26 + 16 = 42). A line of 37 to
            /// 41 characters has no address block, so every offset moves left by 5 (21 + 16 = 37).
            /// Shorter lines leave all fields as they were. Any exception is swallowed, so
            /// construction never fails on bad text.
            /// </summary>
            private void SetInputData(String value)
            {
                try
                {
                    // 0000 17:09:19 10/21/16 02 SERIALNUMM
                    if (value.Length >= 42)
                    {
                        this.Adresse = value.Substring(0, 4);
                        this.Datum = value.Substring(5, 8);
                        this.Uhrzeit = value.Substring(14, 8);
                        this.Typ = value.Substring(23, 2);
                        this.Nummer = value.Substring(26, 16);
                    }
                    else if (value.Length >= 37)
                    {
                        // The short layout has no address, so a fixed "0000" is stored and Adresse
                        // then yields "0".
                        this.Adresse = "0000";
                        this.Datum = value.Substring(0, 8);
                        this.Uhrzeit = value.Substring(9, 8);
                        this.Typ = value.Substring(18, 2);
                        this.Nummer = value.Substring(21, 16);
                    }
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Maps the two-character type code to a label. The codes fall into three groups
            /// starting at "00", "40" and "80", and each group's first code means "NO TAG". Unknown
            /// codes, and a null value, reach the default branch and give "tag".
            /// </summary>
            public String GetTypName(String value)
            {
                String result = String.Empty;
                switch (value)
                {
                    case "00":
                        result = "NO TAG"; break;
                    case "01":
                        result = "Unique"; break;
                    case "02":
                        result = "Unique 32"; break;
                    case "03":
                        result = "HiTAG 1"; break;
                    case "04":
                        result = "HiTAG 2"; break;
                    case "05":
                        result = "HiTAG S"; break;
                    case "06":
                        result = "FDX - B"; break;
                    case "07":
                        result = "HDX - RO"; break;
                    case "08":
                        result = "HDX - RW"; break;
                    case "09":
                        result = "HDX - MP"; break;
                    case "40":
                        result = "NO TAG"; break;
                    case "41":
                        result = "15693"; break;
                    case "42":
                        result = "14443 - A"; break;
                    case "80":
                        result = "NO TAG"; break;
                    case "81":
                        result = "EPC Class 1 Gen 1"; break;
                    case "82":
                        result = "EPC Class 1 Gen 2"; break;
                    default:
                        result = "tag"; break;
                }

                return result;
            }
            public override String ToString()
            {
                // Builds the log form of a record; with Nummer "X1", Typ "06" and empty time
                // fields the text is "UID: X1 Typ:06-FDX - B Time: ".
                return "UID: " + Nummer + " Typ:" + Typ + "-" + TypName + " Time:" + Uhrzeit + " " + Datum;
            }

        };

        /// <summary>
        /// Named control characters. SendKeyToFocus appends Cr or Tab from here after a typed tag
        /// number.
        /// </summary>
        public sealed class ControlChars
        {
            public const char Back = '\b';
            public const char Cr = '\r';
            public const string CrLf = "\r\n";
            public const char FormFeed = '\f';
            public const char Lf = '\n';
            public const string NewLine = "\r\n";
            public const char NullChar = '\0';
            public const char Quote = '"';
            public const char Tab = '\t';
            public const char VerticalTab = '\v';
        }


        private List<tMultiTransponder> MultiTransponderList = new List<tMultiTransponder>();

        /// <summary>
        /// Kept as text and converted with Convert.ToInt32 when connecting. It becomes
        /// SendTimer.Interval, the longest time in milliseconds that SendFString_COM waits for a
        /// reply. ReadIni replaces this initial "2000" with the stored value or "3000".
        /// </summary>
        private String SendTimeout = "2000";
        /// <summary>
        /// Also serves as the reply flag. SendFString_COM clears it before writing and counts a
        /// send as successful when it is non-empty afterwards.
        /// </summary>
        private String TagString = string.Empty;         // Empfangene Transpondernummer
        /// <summary>
        /// Last received line that contained "[SNR]"; it is also shown in lbVersion.
        /// </summary>
        private String VersionNr = string.Empty;
        /// <summary>
        /// Executable folder, set in frmMain_Load; PlayAudio looks for Laser.wav there.
        /// </summary>
        String AppDir = string.Empty;
        /// <summary>
        /// Gate for FormClosing. Only the two Exit menu handlers set it to true, just before
        /// calling Close, so a user close without them only hides the window.
        /// </summary>
        bool IsClose;
        String errortext = string.Empty;
        /// <summary>
        /// One of the menu texts "CR", "TAB" or "Nothing". It is saved under "EndChar", while
        /// SendKeyToFocus reads the menu check marks that SetEndChar derives from it.
        /// </summary>
        String EndChar = string.Empty;

        String TagData = string.Empty; // Empfangene nummer verrechnet
        String LastTag = string.Empty;

        /// <summary>
        /// Turned on by btGetVersion_Click and off by ComRec on "[ERR]" or "NO TAG" replies.
        /// ComRec's finally block plays the sound while it is true, and nothing else in this class
        /// sets it back to true.
        /// </summary>
        bool IsSound
        {
            get;
            set;
        }
        /// <summary>
        /// Counts RTimer ticks that found leftover text in scanline; the count is shown in the last
        /// status-strip label.
        /// </summary>
        int Jalnenix;

        /// <summary>
        /// Receive buffer. It is only appended to inside the UI-thread delegate from
        /// SerialPort1_DataReceived, and it is consumed line by line by MyDataReceivedCOM or
        /// CheckReceiveDataExtra.
        /// </summary>
        string scanline { get; set; }
        /// <summary>
        /// Arms the one-time "td" test read. cbConnect_CheckedChanged sets it after opening the
        /// port, and ComRec clears it when the version reply arrives.
        /// </summary>
        bool IsSonder;
        /// <summary>
        /// When true, ComRec drops the next line it gets, which is the reply to the "td" test read,
        /// and then resets the flag.
        /// </summary>
        bool IsNoCheck;
        string MultiPenCommand = String.Empty;

        /// <summary>
        /// Text of all known ports, one per line separated by CR, rebuilt by the two fill methods
        /// and shown by btComport_Click.
        /// </summary>
        String MyComText = string.Empty;
        /// <summary>
        /// Bare port name such as "COM5", taken from a combo entry by GetPortValue. It is saved as
        /// "BlueComport" and used to preselect the combo entry.
        /// </summary>
        string spComportValue = "COM1";

        /// <summary>
        /// Chooses line-based parsing in MyDataReceivedCOM. Nothing in this class changes it, so
        /// the CR-splitting branch is the one taken.
        /// </summary>
        bool cbExtraCheck = true;


        //**********************************************************************************
        public frmMain()
        {
            InitializeComponent();
            Visible = false;
        }

        private void AddEvent()
        {

        }


        private void myOnSerialPortInfo(object sender, String InfoText)
        {
            // Logs with index 0, so the text only appears while the form is visible.
            InfoAdd("OnSerialPortInfo:" + InfoText, 0);
        }

        //***********************************************************************
        void RFID_GetReaderText(string Info_Text)
        {
            // Stores the text in errortext without logging it.
            errortext = Info_Text;

        }

        void RFID_GetUSBErrorText(string value)
        {
            // Logs with index 1, so the error appears even while the form is hidden.
            InfoAdd("Error:" + value, 1);
        }


        /// <summary>
        /// Index 0 adds the entry only while the form is visible, index 1 always adds it, and any
        /// other index adds nothing. Null or empty text is ignored. Selecting the new last item
        /// scrolls the list to it, and any exception is swallowed so logging never breaks the
        /// caller.
        /// </summary>
        public void InfoAdd(string Value, int index)
        {
            try
            {


                if (String.IsNullOrEmpty(Value))
                {
                    return;
                }

                if (index == 0)                                 // nur bei offenem Fenster
                {
                    if (Visible)
                    {
                        InfoBox.Items.Add(Value);
                        InfoBox.SelectedIndex = InfoBox.Items.Count - 1;
                    }
                }
                if (index == 1)                                 // immer
                {
                    InfoBox.Items.Add(Value);
                    InfoBox.SelectedIndex = InfoBox.Items.Count - 1;
                }
            }
            catch (Exception)
            {
                //no Event
            }
        }

        /// <summary>
        /// 0 restores the default cursor and 1 shows the wait cursor; any other value leaves the
        /// cursor unchanged.
        /// </summary>
        public void SetCursor(Int32 Index)
        {
            if (Index == 0)
            {
                Cursor.Current = Cursors.Default;
            }
            if (Index == 1)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        internal void PlayAudio()
        {

            // Plays only while the Sound menu entry is checked.
            if (SoundItem.Checked)
            {
                try
                {
                    PlaySound(AppDir + "\\Laser.wav", IntPtr.Zero, PlaySoundFlags.SND_ASYNC);
                }
                catch (Exception ex)
                {
                    InfoAdd(ex.Message, 1);
                }
            }
        }

        /// <summary>
        /// Types only while the form is hidden. CR wins over TAB, and TAB over Nothing. When no
        /// entry is checked, for example after an unknown stored EndChar, a CR is still appended.
        /// With TAB checked, "1234" is sent as "1234" followed by a tab.
        /// </summary>
        public void SendKeyToFocus(string TagNR)
        {
            if (!Visible)
            {
                if (CRItem.Checked)
                {
                    SendKeys.Send(TagNR + ControlChars.Cr);
                    return;
                }
                if (TabItem.Checked)
                {
                    SendKeys.Send(TagNR + ControlChars.Tab);
                    return;
                }
                if (NothingItem.Checked)
                {
                    SendKeys.Send(TagNR);
                    return;
                }
                SendKeys.Send(TagNR + ControlChars.Cr); //Default with Return
            }
        }

        /// <summary>
        /// Get all Ports from
        /// HKEY_LOCAL_MACHINE\HARDWARE\DEVICEMAP\SERIALCOMM
        /// than seek the FriendlyName in
        /// HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\ ... \ ... \Device Parameters
        /// PortName
        /// </summary>
        /// <returns></returns>
        public static List<string> GetComNamesWithCheck()
        {
            // Walks the three key levels below Enum (enumerator, device, instance) and looks at
            // instances whose "Device Parameters" subkey holds a PortName. A port is kept only if
            // SERIALCOMM currently lists that name and the instance has a FriendlyName, and the
            // result entry is "COMn | FriendlyName". A port found under several instance keys is
            // added once for each key. The list keeps registry order and is not sorted.
            List<string> list = new List<string>();     // OutputList
            List<string> comlist = GetComAvailable();

            string comsAsigned = string.Empty;
            string friendlyName = string.Empty;



            // Asserts registry read permission on the Enum subtree for code access security before
            // the walk.
            new RegistryPermission(RegistryPermissionAccess.Read, @"SYSTEM\CurrentControlSet\Enum").Assert();


            RegistryKey HKEY_LOCAL_MACHINE = Registry.LocalMachine;
            RegistryKey rk1;
            rk1 = HKEY_LOCAL_MACHINE.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum");



            try
            {
                foreach (String s1 in rk1.GetSubKeyNames())
                {
                    RegistryKey rk2;                                    // Sub1 
                    rk2 = rk1.OpenSubKey(s1);

                    foreach (String s2 in rk2.GetSubKeyNames())
                    {
                        RegistryKey rk3;                                // Sub2 
                        rk3 = rk2.OpenSubKey(s2);

                        foreach (String s3 in rk3.GetSubKeyNames())
                        {
                            RegistryKey rk4;                            // Sub3
                            rk4 = rk3.OpenSubKey(s3);
                            RegistryKey rk5;                            // Sub4
                            // Only instance keys of port-type devices are expected to carry this
                            // subkey; when it is missing the instance is skipped.
                            rk5 = rk4.OpenSubKey("Device Parameters");

                            if (rk5 != null)                            // check for usb tto com
                            {

                                comsAsigned = (string)rk5.GetValue("PortName");

                                if (!(string.IsNullOrEmpty(comsAsigned)))
                                {
                                    // Filters the Enum entries against the live SERIALCOMM list,
                                    // so an instance whose port name is not listed there right now
                                    // is not shown.
                                    if (comlist.Contains(comsAsigned))
                                    {
                                        friendlyName = (string)rk4.GetValue("FriendlyName");
                                        if (!(string.IsNullOrEmpty(friendlyName)))
                                        {                                                                                       // Port zusammensetzen
                                            list.Add(comsAsigned + " | " + friendlyName);
                                        }
                                    }
                                }
                            }
                            if (rk4 != null)
                            {
                                rk4.Close();        // sub3
                            }
                            if (rk5 != null)
                            {
                                rk5.Close();        // sub4
                            }
                        }
                        if (rk3 != null)
                        {                                               // sub2
                            rk3.Close();
                        }
                    }
                    if (rk2 != null)
                    {                                                   // sub1
                        rk2.Close();
                    }
                }
            }

            finally
            {
                if (comlist != null)
                {
                    comlist = null;
                }
                if (HKEY_LOCAL_MACHINE != null)
                {
                    HKEY_LOCAL_MACHINE.Close();
                }
                if (rk1 != null)
                {
                    rk1.Close();
                }
            }
            // Returns an empty list when no instance matched; FillComportComboBoxUSB then shows
            // the error entry.
            return list;

        }

        /// <summary>
        /// Retrieves the serial port names from the registry.
        /// </summary>
        /// <returns></returns>


        public static List<string> GetComAvailable()
        {

            RegistryKey HKEY_LOCAL_MACHINE = null;
            RegistryKey rk = null;

            // Each value under SERIALCOMM is one port: the value data is the port name, such as
            // "COM3", and the value name is ignored here.
            List<string> m_comlist = new List<string>();



            // The matching RevertAssert runs in the finally block, so the assert lasts only for
            // this read.
            new RegistryPermission(RegistryPermissionAccess.Read, @"HKEY_LOCAL_MACHINE\HARDWARE\DEVICEMAP\SERIALCOMM").Assert();
            try
            {
                // Opens COMM-Key

                rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM", false);
                if (rk != null)
                {   // Get Ports from Regestry
                    string[] valueName = rk.GetValueNames();
                    for (int index = 0; index < valueName.Length; index++)
                    {
                        m_comlist.Add((string)rk.GetValue(valueName[index]));
                    }
                }
            }
            finally
            {
                if (HKEY_LOCAL_MACHINE != null)
                {               // HKEY_LOCAL_MACHINE.Close() Faild Regestry is Permanend 
                    HKEY_LOCAL_MACHINE.Close();
                }
                if (rk != null)
                {
                    rk.Close();
                }
                CodeAccessPermission.RevertAssert();
            }
            // Plain string sort, so "COM10" comes before "COM2", and the list is {"COM1", "COM10",
            // "COM2"} rather than numeric order.
            m_comlist.Sort();
            return m_comlist;
        }


        //*********************************Port einlesen *****************************
        private void btComport_Click(object sender, EventArgs e)
        {
            // cbConnection index 1 is the USB entry and index 0 the Bluetooth entry, following the
            // item order. Typed text gives index -1, which refills nothing and only shows the last
            // MyComText.
            if (cbConnection.SelectedIndex == 1)
            {
                FillComportComboBoxUSB();
                SetPortValue(spComportValue);
            }
            if (cbConnection.SelectedIndex == 0)
            {
                FillComportComboBoxBluetooth();
                SetPortValue(spComportValue);
            }
            MessageBox.Show(MyComText);         // View Data PORTS
        }



        private String GetPortValue(string input)
        {
            String result = String.Empty;
            Int32 index = -1;
            // Only the first "|" counts. "COM5 | Dev" gives "COM5" and "COM7|Name 'RNI-SPP' "
            // gives "COM7". Text without a bar, such as "COM5" or the error entry, gives "COM1".
            index = input.IndexOf("|");
            if (index >= 0)
            {
                result = input.Substring(0, index).Trim();
            }
            if (String.IsNullOrEmpty(result))
            {
                result = "COM1";
            }
            return result;
        }

        private void SetPortValue(string input)
        {
            // Falls back to the first entry when no entry's port matches. Both fill methods leave
            // at least one entry, the error text when nothing was found, so index 0 exists.
            int forIndex = 0;
            for (int i = 0; i <= cbComportBox.Items.Count - 1; i++)
            {
                if (GetPortValue(cbComportBox.Items[i].ToString().Trim()) == input)
                {
                    forIndex = i;
                    break;
                }
            }
            cbComportBox.SelectedIndex = forIndex;
        }

        private void FillComportComboBoxUSB()
        {
            String[] mystr = null;
            // Unbinds first, because Items.Add below is only allowed while no DataSource is set.
            cbComportBox.DataSource = null;                                 // clear ComboBox (remove old)
            List<string> mylist = GetComNamesWithCheck();
            MyComText = string.Empty;

            for (int i = 0; i <= mylist.Count - 1; i++)
            {
                MyComText = MyComText + mylist[i] + "\r";
            }
            mystr = mylist.ToArray();                             // Convert to Array

            // With no ports the single error entry is shown, and GetPortValue turns it into "COM1"
            // when connecting.
            if (mystr.Length == 0)
            {
                cbComportBox.Items.Add("ERROR: No COM ports exist");
            }
            else
            {
                cbComportBox.DataSource = mystr;
            }
        }


        private void FillComportComboBoxBluetooth()
        {
            // Only the Bluetooth ports found through WMI go into the combo, while MyComText below
            // lists every registry port and marks those that also appear in the combo. The combo
            // must be filled first, because CheckSPP searches its entries.
            String[] mystr = GetBluetoothPort();
            cbComportBox.DataSource = null;                                 // clear ComboBox (remove old)
            if (mystr.Length == 0)
            {
                cbComportBox.Items.Add("ERROR: No COM ports exist");
            }
            else
            {
                cbComportBox.DataSource = mystr;
            }
            //data is from bluetooth

            List<string> mylist = GetComNamesWithCheck();
            MyComText = string.Empty;
            for (int i = 0; i <= mylist.Count - 1; i++)
            {
                if (CheckSPP(mylist[i].Trim()))
                {
                    MyComText = MyComText + mylist[i] + "'SPP'\r";
                }
                else
                {
                    MyComText = MyComText + mylist[i] + "\r";
                }
            }

        }

        /// <summary>
        /// Compares the port part before "|" with the port part of each combo entry. Input without
        /// a bar always gives false.
        /// </summary>
        private bool CheckSPP(String value)
        {
            bool result = false;
            string sValue = string.Empty;
            int index = -1;
            index = value.IndexOf("|");
            if (index >= 0)
            {
                sValue = value.Substring(0, index).Trim();
                for (int i = 0; i < cbComportBox.Items.Count; i++)
                {
                    result = GetPortValue(cbComportBox.Items[i].ToString().Trim()) == sValue;
                    if (result)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Queries every PnP entity through WMI and keeps those whose ClassGuid equals the fixed
        /// GUID. The fifth "&amp;" segment of DeviceID, cut at "_", is read as a hex address; for
        /// "A&amp;B&amp;C&amp;D&amp;00AB12_C0" that is "00AB12". An entry is added only when the
        /// address is above zero and the registry holds a name for it. Entries look like "COM7|Name
        /// 'RNI-SPP' ", or start with "|" when Name holds no COMn.
        /// </summary>
        public static String[] GetBluetoothPort()
        {
            // Gets a list of all Bluetooth serial port resources.
            Regex nameregex = new Regex(@"(COM\d+)");
            var ports = new List<String>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity"))
            {

                foreach (var device in searcher.Get())
                {
                    var name = device["Name"] as string;
                    var classguid = device["ClassGuid"] as string;
                    var deviceid = device["DeviceID"] as string;
                    if (classguid != null && deviceid != null && String.Equals(classguid, "{4d36e978-e325-11ce-bfc1-08002be10318}", StringComparison.InvariantCulture))
                    {
                        // This is a COM Port
                        // Get the BlueTooth address from the hardware ID:
                        var segments = deviceid.Split('&');
                        if (segments.Length >= 5)
                        {
                            var address = segments[4].Split('_')[0];
                            // Takes the first "COM" plus digits in the device name, for example
                            // "COM7" from a name ending in "(COM7)".
                            Match match = nameregex.Match(name);
                            string portName = "";
                            if (match.Success)
                            {
                                portName = match.Groups[1].ToString();  // Dieser port ist der BT Comport  (entspricht dem Comport des Readers )
                            }
                            if (Convert.ToUInt64(address, 16) > 0)
                            {                               // found real spp> add to list
                                string adrname = GetBluetoothRegistryName(address);
                                if (!string.IsNullOrEmpty(adrname))
                                {
                                    ports.Add(portName + "|" + adrname + " 'RNI-SPP' ");
                                }
                            }
                        }
                    }
                }
            }
            return ports.ToArray();


        }

        private static string GetBluetoothRegistryName(string address)
        {
            // Returns an empty string when the device key or its binary "Name" value is missing,
            // and GetBluetoothPort then drops the port.
            var adrName = "";
            var HKLM = @"SYSTEM\CurrentControlSet\Services\BTHPORT\Parameters\Devices";
            var deviceKey = string.Format(@"{0}\{1}", HKLM, address);
            using (RegistryKey btKey = Registry.LocalMachine.OpenSubKey(deviceKey))
            {
                if (null != btKey)
                {
                    var btName = btKey.GetValue("Name") as byte[];
                    if (null != btName)
                    {
                        // The name is stored as bytes. It is decoded as ASCII and trailing NUL
                        // characters are trimmed, so "ABC\0\0" becomes "ABC".
                        adrName = Encoding.ASCII.GetString(btName);
                        adrName = adrName.TrimEnd('\0');     // Entfernt Zeichen "\0"
                    }
                }
            }
            return adrName;
        }

        //***********************************************************************
        private void ReadIni()
        {
            // False means the read failed; defaults are then applied and written back.
            bool IniRead = true;

            try
            {
                // A missing key gives 9600, but a stored value of 0 or below is replaced by 19200
                // in the check below.
                Int32 igBaudrate = Ini.Settings.GetInt("Baudrate", 9600);
                spComportValue = Ini.Settings.GetString("BlueComport", "COM1");

                // These menu items do not toggle themselves, so their check state comes only from
                // here and from their click handlers.
                SoundItem.Checked = Ini.Settings.GetBool("Sound", true);
                cbFrage.Checked = Ini.Settings.GetBool("Bluetooth connect question", true);

                if (igBaudrate <= 0)
                {
                    igBaudrate = 19200;
                }
                SerialPort1.BaudRate = igBaudrate;


                // Falls back to "3000" both when the key is missing and when it holds an empty
                // string.
                SendTimeout = Ini.Settings.GetString("SendTimeout", "3000");
                if (String.IsNullOrEmpty(SendTimeout))
                {
                    SendTimeout = "3000";
                }

                // Milliseconds a serial write may block before SerialPort throws a timeout.
                SerialPort1.WriteTimeout = Ini.Settings.GetInt("WriteTimeout", 5000);
                TimeOut = Ini.Settings.GetInt("TimeOut", 1);
                if (TimeOut <= 0)
                {
                    TimeOut = 1;
                    Ini.Settings.SetValue("TimeOut", TimeOut);
                }
                // Changing Checked raises cbAutoSingle_CheckedChanged, which switches ConnectTimer
                // on or off.
                cbAutoSingle.Checked = Ini.Settings.GetBool("Automatic", false);

                EndChar = Ini.Settings.GetString("EndChar", "CR");
                if (String.IsNullOrEmpty(EndChar))
                {
                    EndChar = "CR";
                    Ini.Settings.SetValue("EndChar", EndChar);
                }
                // Matching is exact, so a stored "cr" checks none of the three entries and
                // SendKeyToFocus falls back to CR.
                SetEndChar(EndChar);
            }
            catch (Exception)
            {
                // Values assigned before the failing read keep their new values; only the ones
                // reset below return to defaults.
                IniRead = false;
            }
            // Resets port, sound, question, baud rate, send timeout and write timeout. WriteIni
            // then stores all nine keys, including whatever TimeOut, Automatic and EndChar hold at
            // that point.
            if (!IniRead)
            {
                Int32 igBaudrate = 9600;
                spComportValue = "COM1";
                SoundItem.Checked = true ;
                cbFrage.Checked = true;

                if (igBaudrate <= 0)
                {
                    igBaudrate = 9600;
                }
                SerialPort1.BaudRate = igBaudrate;


                SendTimeout = "3000";
                if (String.IsNullOrEmpty(SendTimeout))
                {
                    SendTimeout = "3000";
                }

                SerialPort1.WriteTimeout =  5000;
                WriteIni();
            }
        }

        //***********************************************************************
        private void WriteIni()
        {
            // Writes the nine values under the key names ReadIni reads. spComportValue has to be
            // refreshed from the combo text first, as frmMain_FormClosed does.
            Ini.Settings.SetValue("BlueComport", spComportValue);

            Ini.Settings.SetValue("Baudrate", SerialPort1.BaudRate);
            Ini.Settings.SetValue("SendTimeout", SendTimeout);
            Ini.Settings.SetValue("Bluetooth connect question", cbFrage.Checked);
            Ini.Settings.SetValue("WriteTimeout", SerialPort1.WriteTimeout);
            Ini.Settings.SetValue("Sound", SoundItem.Checked);
            Ini.Settings.SetValue("Automatic", cbAutoSingle.Checked);
            Ini.Settings.SetValue("TimeOut", TimeOut);
            Ini.Settings.SetValue("EndChar", EndChar);
        }

        //***********************************************************************
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Order matters: AppDir must be set before any sound plays, and ReadIni must load
            // spComportValue before SetPortValue uses it.
            UhrTimer.Enabled = true;
            AppDir = Path.GetDirectoryName(Application.ExecutablePath);
            ReadIni();
            Tray1.Text = Text;

            // Send and GetVersion stay disabled until cbConnect_CheckedChanged reports an open
            // port.
            EnableButton(false);

            // Enabled even when automatic mode is off. Its ticks then do nothing except re-enable
            // the timer, until unchecking cbAutoSingle turns it off.
            ConnectTimer.Enabled = true;              // Connect on start
            cbConnection.SelectedIndex = 0;                         // Bluetooth
            cbConnection_SelectedIndexChanged(null, null);          // Bluetooth-Ports anzeigen
            SetPortValue(spComportValue);                           // Bluetooth-Port auswählen
        }

        //***********************************************************************
        private void cbConnect_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetCursor(1);
                // Clears the test-read state left by a previous connection before a new attempt.
                IsNoCheck = false;
                IsSonder = false;
                InfoAdd("Check Connect", 1);
                if (cbConnect.Checked)
                {                                                                                                               // Client
                    if (cbFrage.Checked)
                    {
                        MessageBox.Show("Please check the MultiPen.\r\nIf the Bluetooth is turned on.");
                    }

                    spComportValue = GetPortValue(cbComportBox.Text);               // Portwert aus Textbox "COMxx | Name" holen;
                    // PortName can only be set while the port is closed. When ConnectTimer
                    // reconnects, the preceding unchecked pass closes it first.
                    SerialPort1.PortName = spComportValue;

                    if (String.IsNullOrEmpty(SendTimeout))
                    {
                        SendTimeout = "2000";

                    }
                    // For example SendTimeout "3000" makes SendFString_COM wait up to 3 s for a
                    // reply.
                    SendTimer.Interval = Convert.ToInt32(SendTimeout);

                    try
                    {
                        InfoAdd("Connect:" + SerialPort1.PortName, 1);
                        SerialPort1.Open();
                    }
                    catch (Exception ex)
                    {
                        // Closes after a failed Open so the IsOpen check below reports off.
                        SerialPort1.Close();
                        InfoAdd("Error: " + ex.Message + "\r\nNo connetion to the MultiPen", 1);
                    }

                }
                else
                {
                    SerialPort1.Close();
                }

                // On success IsSonder is armed before the version request, so the "[SNR]" reply
                // leads to a "td" test read. On failure the checkbox is reset, which re-enters this
                // handler with Checked false.
                if (SerialPort1.IsOpen)
                {
                    statusStrip1.Items[1].Text = "Reader on";
                    InfoAdd("Connect = On", 1);
                    InfoAdd("Check Version", 1);
                    IsSonder = true;
                    SendFString_COM("sv", false);
                }
                else
                {
                    statusStrip1.Items[1].Text = "Reader off";
                    InfoAdd("Connect = Off", 1);
                    lbVersion.Text = "Version";
                    cbConnect.Checked = false;
                }
                // Buttons follow the real port state, not the checkbox.
                EnableButton(SerialPort1.IsOpen);
            }
            finally
            {
                SetCursor(0);
            }
        }


        //***********************************************************************
        public bool SendFString_COM(string RData, bool delay)
        {
            // Clears old reply text and driver buffers before writing, so only data that arrives
            // after this write can count as the reply.
            ClearComData();
            ClearComBuffer();
            // Every command ends with CR; "sv" goes out as the three characters 's', 'v', CR.
            RData = RData + ControlChars.Cr;
            InfoAdd("> " + RData, 0);
            try
            {
                try
                {
                    SerialPort1.Write(RData.ToArray(), 0, RData.Length);
                }
                catch (Exception)
                {
                    // Any write failure is logged as a timeout, and the wait below still runs,
                    // usually ending with the no-result message.
                    InfoAdd("Error: Write timeout\r\nChecking the connection to the MultiPen", 1);
                }
                if (delay)
                {
                    Delay(1000);
                }
                // Waits until SendTimer ticks after its Interval or MyDataReceivedCOM disables it
                // on the first chunk. DoEvents is what lets the queued receive delegate run. It
                // also dispatches clicks and other handlers, so another send can start inside this
                // loop.
                SendTimer.Enabled = true;
                while (SendTimer.Enabled)
                {
                    Application.DoEvents();
                }
            }
            catch (Exception e)
            {
                InfoAdd("Error:" + e.Message, 1);
            }

            // Any received chunk counts as success, because MyDataReceivedCOM copies the whole
            // buffer into TagString before it looks for a CR.
            bool result = !string.IsNullOrEmpty(TagString);
            if (!result)
            {
                InfoAdd("Error: No Result from Multipen", 1);
            }
            if (cbConti.Checked)
            {
                // In continuous mode this adds a 100 ms pause between rounds.
                Delay(100);
            }
            return result;
        }

        public void Delay_task(Int32 MS)
        {
            System.Timers.Timer aTimer = new System.Timers.Timer(MS);
            aTimer.Elapsed += delegate
            {
                return;
            };
            aTimer.Start();
        }

        //***********************************
        public void Delay(Int32 MS)
        {
            // Busy wait that pumps messages instead of sleeping, so the UI and queued serial data
            // keep running; a value of 1000 loops for about one second.
            int end = Environment.TickCount + MS;
            while (Environment.TickCount < end)
            {
                Application.DoEvents();
            }
        }

        //***********************************************************************
        private void ClearComBuffer()
        {
            // Clear the Data-Coll 
            if (SerialPort1.IsOpen)
            {
                // Only called on an open port, because the discard methods throw on a closed one.
                SerialPort1.DiscardInBuffer();
                SerialPort1.DiscardOutBuffer();
            }
        }

        private void ClearComData()
        {
            TagString = "";
            scanline = "";
        }

        //***********************************************************************
        private void EnableButton(bool active)
        {
            // Only these two buttons depend on the connection state.
            btGetVersion.Enabled = active;
            btSend.Enabled = active;
        }

        //***********************************************************************
        private void btGetVersion_Click(object sender, EventArgs e)
        {
            // Both flags are cleared so the version reply only updates the label and no test read
            // follows.
            IsNoCheck = false;
            IsSonder = false;
            MultiPenCommand = "sv";
            RTimer.Enabled = false;
            lbVersion.Text = "";
            if (!SerialPort1.IsOpen)
            {
                MessageBox.Show("Please connect first.");
            }
            Button btn = sender as Button;
            string cmd = btn.Text;
            // Logs the button's own caption; the command actually written is "sv".
            InfoAdd("> " + cmd, 1);
            try
            {
                // Enables the sound for this reply; ComRec turns it off again if the reply has
                // "[ERR]" or "NO TAG".
                IsSound = true;
                MultiPenCommand = "sv";
                SetCursor(1);
                SendFString_COM("sv", false);
            }
            finally
            {
                SetCursor(0);
            }
        }

        //***********************************************************************
        private void ExitItem_Click(object sender, EventArgs e)
        {
            // Reset first, so answering No still leaves a later user close cancelled by
            // FormClosing.
            IsClose = false;
            if (MessageBox.Show("Exit program ?", "Exit", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                IsClose = true;
                this.Close();
            }
        }

        //***********************************************************************
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Timers are stopped before the port closes, so no tick reconnects or reads during
            // shutdown.
            SendTimer.Enabled = false;
            ConnectTimer.Enabled = false;
            RTimer.Enabled = false;
            // Takes the port shown in the combo, so the saved value follows the last selection
            // even without a connect.
            spComportValue = GetPortValue(cbComportBox.Text);
            WriteIni();
            // Removes the tray icon when the form is gone.
            Tray1.Visible = false;
            try
            {
                SerialPort1.Close();
            }
            catch (Exception)
            {
                throw;
            }
        }

        //***********************************************************************
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window only hides it. The form really closes only when an Exit menu sets
            // IsClose, or when Windows or the program itself closes it.
            e.Cancel = !IsClose && e.CloseReason == CloseReason.UserClosing;
            if (e.Cancel)
            {
                Hide();
            }
        }

        //***********************************************************************
        private void InfoItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("SYRAVO Transponder Technology GmbH" + Environment.NewLine +
                           "Programmed by Jalnenix Taldedex" + Environment.NewLine +
                            "www.transponder-vendor.example" + Environment.NewLine +
                             "(c)2016 / (23.09.2016)..C" + Environment.NewLine +
                            "DRADELOR Send MultiPen V1.1"
                           );
        }

        //***********************************************************************
        private void HideItem_Click(object sender, EventArgs e)
        {
            // Hiding switches the program to typing mode, because ComRec and SendKeyToFocus only
            // send keys while the form is not visible.
            Hide();
        }

        //***********************************************************************
        private void SoundItem_Click(object sender, EventArgs e)
        {
            // MenuItem does not toggle itself; the state is saved as "Sound" by WriteIni.
            SoundItem.Checked = !SoundItem.Checked;
        }

        //***********************************************************************
        private void SetEndChar(String value)
        {
            // Exactly one entry is checked for a known value and none for any other value.
            CRItem.Checked = value == "CR";
            TabItem.Checked = value == "TAB";
            NothingItem.Checked = value == "Nothing";
        }

        //*********************************************************************
        // TrayIcon Control
        //*********************************************************************
        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // While shown, received tag numbers are only logged and no longer typed.
            Show();
        }

        //***********************************************************************
        private void hideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
        }

        //***********************************************************************
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        //***********************************************************************
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IsClose = false;
            if (MessageBox.Show("Exit program ?", "Exit", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                IsClose = true;
                this.Close();
            }
        }

        //***********************************************************************
        private void Tray1_DoubleClick(object sender, EventArgs e)
        {
            if (Visible)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        //***********************************************************************
        private void cbAutoSingle_CheckedChanged(object sender, EventArgs e)
        {
            // Automatic mode only switches the timer; the connect itself happens on its next tick.
            if (cbAutoSingle.Checked)
            {
                ConnectTimer.Enabled = true;
            }
            else
            {
                ConnectTimer.Enabled = false;
            }
        }

        //***********************************************************************
        private void ConnectTimer_Tick(object sender, EventArgs e)
        {
            // Stopped while connecting, because the connect handler can show a message box and
            // pump messages, which would let further ticks run inside this one.
            ConnectTimer.Enabled = false;
            if (cbAutoSingle.Checked)
            {
                // Auto-connect: whenever the port is closed, ticking the box runs
                // cbConnect_CheckedChanged, which opens the port. This retries every ConnectTimer
                // interval (2000 ms).
                if ((!cbConnect.Checked) || (!SerialPort1.IsOpen))
                {
                    cbConnect.Checked = false;              // so that a dropped port is reopened
                    cbConnect.Checked = true;
                    // Once an automatic connect succeeds, the window is hidden so tag numbers
                    // start being typed.
                    if (SerialPort1.IsOpen & this.Visible)
                    {
                        btHide_Click(null, null);          // Dialog ausblenden
                    }
                }
            }
            // Re-enabled on every tick, so the check repeats every 2000 ms for as long as the
            // timer is on.
            ConnectTimer.Enabled = true;
        }

        //*********************************************************************
        private void RFIDTimer_Tick(object sender, EventArgs e)
        {
            // One-shot timer that turns itself off at its first tick.
            RFIDTimer.Enabled = false;
        }

        //***********************************************************************
        private void EndCharItem_Click(object sender, EventArgs e)
        {
            // The menu texts "CR", "TAB" and "Nothing" are the same strings SetEndChar compares
            // and ReadIni stores, so changing a menu caption also changes the saved value.
            EndChar = (sender as MenuItem).Text;
            SetEndChar(EndChar);
        }

        //***********************************************************************
        private void Tray1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Each double click on the tray icon toggles the window between shown and hidden.
            if (Visible)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        //***********************************************************************
        private void gBInterface_Enter(object sender, EventArgs e)
        {

        }

        //***********************************************************************
        private void btSettings_Click(object sender, EventArgs e)
        {
            // The dialog gets this form and the current port settings. Only on OK are the settings
            // copied back through the ref argument, and the dialog is disposed either way.
            frmConfig frmConfigData = new frmConfig(this);
            frmConfigData.SetComportSetting(SerialPort1);

            if (frmConfigData.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                frmConfigData.GetComportSettings(ref SerialPort1);
            }
            if (frmConfigData != null)
            {
                frmConfigData.Dispose();
                frmConfigData = null;
            }
        }


        // Empfang
        //***********************************************************************
        private void SerialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            System.IO.Ports.SerialPort serialPort = (System.IO.Ports.SerialPort)sender;
            // DataReceived runs on a thread-pool thread. Only the read happens here; the buffer
            // append and all control access are marshalled through BeginInvoke, which does not
            // make this thread wait for the UI.
            String data = serialPort.ReadExisting();
            // Captures the text already read, so the UI-thread delegate appends exactly this chunk
            // even if another chunk is read meanwhile.
            MethodInvoker mi = delegate
            {
                scanline += data;                           // add data to ScanLine
                MyDataReceivedCOM(sender, e);
            };
            BeginInvoke(mi);
        }
        //***********************************************************************
        private void UhrTimer_Tick(object sender, EventArgs e)
        {
            // Runs at the default WinForms Timer interval of 100 ms. Items[3] is the fourth status
            // label, so date and time replace "0:00".
            statusStrip1.Items[3].Text = DateTime.Now.ToLongTimeString() + " " + DateTime.Now.ToLongDateString();
        }

        //***********************************************************************
        // Multipen


        public void MyDataReceivedCOM(object sender, EventArgs e)
        {
            // Runs on the UI thread via BeginInvoke from the serial handler. Disabling SendTimer
            // ends the DoEvents wait loop in SendFString_COM, so the first received chunk of a
            // reply releases the sender.
            SendTimer.Enabled = false;                  // for waiting
            tokenSource.Cancel();                       // end task

            // The whole buffer is copied before line splitting, which is what lets SendFString_COM
            // count even a partial line as a reply.
            TagString = scanline;
            if (cbExtraCheck)
            {
                // Only the first complete line is processed here. For "ABC\rDEF", ComRec gets
                // "ABC", scanline keeps "DEF" and the method returns, so "DEF" waits for the next
                // chunk. A buffer starting with CR loses that CR and falls through to RTimer.
                int index = scanline.IndexOf('\r');
                if (index >= 0)
                {
                    String result = scanline.Substring(0, index);
                    scanline = scanline.Remove(0, index + 1);     //Remove the processed
                    if (!string.IsNullOrEmpty(result))
                    {
                        ComRec(result);
                        return;
                    }
                }
                // Leftover text without a handled line is checked by RTimer after 3000 ms.
                RTimer.Enabled = true;

            }
            else
            {
                // Clearing here prevents the same text from being logged again with the next
                // chunk.
                scanline = ""; //Important for not double recieve
                InfoAdd(TagString, 1);
            }
        }


        //***********************************************************************
        private void SendTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: disabling SendTimer ends the wait loop in SendFString_COM after the send
            // timeout.
            SendTimer.Enabled = false;
        }

        //***********************************************************************
        private void RTimer_Tick(object sender, EventArgs e)
        {
            // One-shot timer armed by MyDataReceivedCOM.
            RTimer.Enabled = false;
            // prüft meiste Daten auf gültigkeit
            if (!string.IsNullOrEmpty(scanline))
            {
                CheckReceiveDataExtra();
                // Counts ticks that found text, even when CheckReceiveDataExtra finds no CR in it.
                Jalnenix++;
                txtJalnenix.Text = Jalnenix.ToString();
            }


        }


        //***********************************************************************
        // von RTimer
        //**********************

        public void CheckReceiveDataExtra()
        {
            // Only text containing at least one CR is handled; text without a CR stays for later.
            // "A\rB" sends "A" and then "B" to ComRec and empties scanline, including the last
            // piece that has no CR after it.
            String[] result = scanline.Split('\r');

            if (result.Length > 1)                                  // Neu Zeichen wurden empfangen
            {
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i] != "")
                    {
                        ComRec(result[i]);
                        scanline = "";                              //LastTag 
                    }
                }
            }
        }

        //***********************************************************************
        private void ComRec(string RecBuff)
        {
            try
            {
                // Set by the "[SNR]" branch after "td" is written, so the reply to that test read
                // is neither logged nor typed.
                if (IsNoCheck)                                      // nach einem set no Check
                {
                    IsNoCheck = false;                              // 1. d. Response no response
                    return;
                }
                // Holds only the current line, unlike MyDataReceivedCOM, which copies the whole
                // buffer.
                TagString = RecBuff;                                // nur einmal
                InfoAdd(TagString, 1);



                // Error and no-tag replies return before the tag check, so they are never typed.
                // With IsSound false, the finally block stays silent.
                if (RecBuff.Contains("[ERR]"))
                {
                    IsSound = false;
                    return;
                }

                if (RecBuff.Contains("NO TAG"))
                {
                    IsSound = false;
                    return;
                }


                // A version reply is recognised by its "[SNR]" marker. The test read is sent only
                // when IsSonder is set, which cbConnect_CheckedChanged does after opening the
                // port. It is cleared here, so no later version reply triggers it again.
                if (RecBuff.Contains("[SNR]"))
                {
                    VersionNr = TagString;
                    lbVersion.Text = VersionNr;
                    if (IsSonder)
                    {
                        IsSonder = false;
                        // Written directly instead of through SendFString_COM, so no buffers are
                        // cleared and no wait loop nests inside this receive handler.
                        SerialPort1.Write("td\r");                  // test read, verifying Communication and change Baute
                        IsNoCheck = true;
                    }
                    return;
                }

                // Any other line of 8 or more characters that is no memory status is taken as a
                // tag number. It is typed into the focused window only while the form is hidden.
                if (RecBuff.Length >= 8 && !RecBuff.Contains("Memory Status:"))
                {
                    // The "[ERR]", "NO TAG" and "[SNR]" checks come first, so none of those lines
                    // reaches the keyboard; while visible the number is only logged.
                    if (!Visible)
                    {
                        SendKeyToFocus(TagString);                  // TagString = RecBuff
                    }
                    return;
                }


                //  *** Daten empfangen
                // Memory Status: 0003 of 0064 bytes used
                if (RecBuff.Contains("Memory Status:"))
                {
                    int first, second, third;
                    first = RecBuff.IndexOf(":");
                    second = RecBuff.IndexOf("of");
                    third = RecBuff.IndexOf("b");
                    //Hilfe Daten veranschaulichung ;info wie viele Package in der RAM
                    String result1;
                    String result2;
                    int hexval1;
                    int hexval2;
                    if ((first >= 0) && (second >= 0) && (third >= 0))
                    {
                        // Reads both numbers as hex between ":" and "of" and between "of" and the
                        // first "b". "Memory Status: 0003 of 0064 bytes used" gives "0003" and
                        // "0064", logged as "Count of Tags: 3 of 100".
                        result1 = RecBuff.Substring(first + 1, second - first - 1);
                        result2 = RecBuff.Substring(second + 2, third - second - 2);
                        result1 = result1.Trim();
                        result2 = result2.Trim();
                        hexval1 = Convert.ToInt32(result1, 16);
                        hexval2 = Convert.ToInt32(result2, 16);
                        InfoAdd("Count of Tags: " + hexval1.ToString() + " of " + hexval2.ToString(), 1);
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early returns, so the sound follows whatever
                // IsSound holds at the end.
                if (IsSound)
                {
                    PlayAudio();
                }
            }
        }

        //***********************************************************************
        private void btSend_Click(object sender, EventArgs e)
        {
            String value = cbSendBox.Text;
            // An empty command text gets the same connect message as a closed port.
            if (!SerialPort1.IsOpen | String.IsNullOrEmpty(value))
            {
                InfoAdd("Please first connect the Reader.", 1);
                return;
            }
            if (cbConti.Checked)
            {
                // btStopConti sits under btSend, so hiding Send exposes the Stop button for the
                // running loop.
                btSend.Visible = false;
            }
            try
            {
                btSend.Enabled = false;

                // The text is read again in every round, so edits take effect on the next pass.
                // The loop ends once cbConti is unchecked, which can only happen during the
                // DoEvents calls inside the sends.
                do
                {
                    value = cbSendBox.Text;
                    int index = value.IndexOf("/");          // // removes all after      "sv /test"
                    if (index >= 0)
                    {
                        value = value.Substring(0, index);
                    }
                    value = value.Trim();

                    // Commands separated by ";" are sent one by one. "sv ;td ; tg" sends "sv",
                    // then "td", and when no ";" is left sends the rest "tg". A trailing ";" as in
                    // "sv;" sends only "sv". A leading ";" as in ";sv" ends the split and sends
                    // ";sv" unchanged.
                    index = value.IndexOf(";");
                    if (index >= 0)
                    {
                        while (index >= 0)
                        {
                            String cmd = value.Substring(0, index);
                            cmd = cmd.Trim();
                            if (cmd.Length > 0)
                            {                                       // 1.
                                SendFString_COM(cmd, false);
                                value = value.Substring(index + 1); //sv ;td ; tg
                                value = value.Trim();
                                index = value.IndexOf(";");
                            }
                            else
                            {
                                index = -1;
                            }

                            if (index == -1 & value.Length > 0)     //  2.  letzte befehl(tg) wird noch nach 1. dateneingabe noch ausgeführt
                            {
                                SendFString_COM(value, false);      // Save last Commandos,
                            }
                        }
                    }
                    else
                    {
                        SendFString_COM(value, false);
                    }

                    Application.DoEvents();
                } while (cbConti.Checked);
            }


            finally
            {
                // Re-enables Send after every exit, while its visibility is only restored by
                // btStopConti_Click.
                btSend.Enabled = true;
            }



        }



        //***********************************************************************
        private void btStopConti_Click(object sender, EventArgs e)
        {
            // Unchecking raises cbConti_CheckedChanged, which calls this method again; the second
            // call changes nothing, so the recursion stops there.
            cbConti.Checked = false;
            btSend.Visible = true;

        }

        /// <summary>
        /// Stop Continues
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbConti_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbConti.Checked)
            {
                // Unchecking Continuous by hand has the same effect as the Stop button.
                btStopConti_Click(null, null);
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        //*********************************
        private void btHide_Click(object sender, EventArgs e)
        {
            // Hidden is the working state in which received tag numbers are typed into the focused
            // window.
            Hide();
        }

        //*********************************
        private void cbFrage_Click(object sender, EventArgs e)
        {
            // Toggled by hand; when checked, cbConnect_CheckedChanged shows a reminder before
            // opening the port.
            cbFrage.Checked = !cbFrage.Checked;             // Toggle
        }

        private void TestTimer_Tick(object sender, EventArgs e)
        {
            // One-shot timer that turns itself off at its first tick.
            TestTimer.Enabled = false;
        }


        private void cbConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 lists USB ports and index 0 Bluetooth ports; both then try to reselect the
            // saved port.
            if (cbConnection.SelectedIndex == 1)
            {
                FillComportComboBoxUSB();
                SetPortValue(spComportValue);            // Bluetooth-Port auswählen für new use
            }
            if (cbConnection.SelectedIndex == 0)
            {
                FillComportComboBoxBluetooth();
                SetPortValue(spComportValue);            // Bluetooth-Port auswählen für new use
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void btClearList_Click(object sender, EventArgs e)
        {
            // Only the on-screen log is cleared; buffers and flags stay as they are.
            InfoBox.Items.Clear();
        }

    }
}
