/*
 * Drives a serial transponder reader with text commands. Each public operation first picks a reply
 * parser by setting TLMCommand. SendTagString then writes the command, with an optional '@' prefix
 * and always ending in '\r', and pumps the Windows Forms message loop until DelayTimer is switched
 * off. Bytes arrive on the port's event thread in SerialPort1_DataReceived_org_ex and collect in
 * sb_scanlist until the buffer ends with '\r'. They are then posted to the UI thread, where
 * ComRecNeu parses them by TLMCommand, stores the result in fTagString, stops DelayTimer and
 * raises TLMData or TLMTransponder. If no matching reply comes, DelayTimer's own Tick ends the
 * wait after TimeOut milliseconds. SelectTag must succeed before most reads and before any write
 * is sent, since it sets the fIsTagSelect and fTagType that ReadTagData and WriteTagData check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
 
namespace BT_LF
{
    /// <summary>
    /// Derives from Form to own a window handle and message loop: Invoke and BeginInvoke from the
    /// serial threads need the handle, and the Windows Forms timers tick only while messages are
    /// pumped. Init creates the handle without showing the form.
    /// </summary>
    public class BT_LF : Form
    {
        #region local variables

        string _DLLVersion = "BT_LF V1.6";
        /// <summary>
        /// Opened and closed only through Active. The settings properties write straight into it,
        /// and SerialPort refuses a PortName change while the port is open.
        /// </summary>
        SerialPort SerialPort1 = new SerialPort();
        /// <summary>
        /// Works as the wait flag for SendTagString. Enabling it starts a wait, which ends when
        /// either its Tick (after TimeOut ms, 2000 by default) or ComRecNeu (after a matching
        /// reply) sets Enabled to false.
        /// </summary>
        System.Windows.Forms.Timer DelayTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Only its Interval is used, through PowerOnTime; DeInit switches it off.
        /// </summary>
        System.Windows.Forms.Timer PowerTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Selects how ComRecNeu reads the next reply. 99 and 10 take the reply raw. 0 to 7 and 55
        /// parse tag numbers for SelectTag. 11, 31, 41, 51, 61 and 71 parse block reads, and 12,
        /// 32, 42, 52, 62 and 72 take write replies raw. Init sets 99.
        /// </summary>
        int TLMCommand = -1;
        /// <summary>
        /// Result channel between ComRecNeu and the waiting caller. SendTagString clears it before
        /// each send, and a non-empty value after the wait counts as an answer.
        /// </summary>
        string fTagString = "";   
        /// <summary>
        /// Text buffer for the manual read path (CheckReceiveData, MyDataReceivedCOM). The senders
        /// clear it before each command.
        /// </summary>
        string scanline = "";
        /// <summary>
        /// Accumulates chunks on the serial event thread until the buffered text ends with '\r'.
        /// Only SerialPort1_DataReceived_org_ex touches it.
        /// </summary>
        System.Text.StringBuilder sb_scanlist = new System.Text.StringBuilder();    
        /// <summary>
        /// Set by SelectTag before anything is sent, so it holds the last requested type even when
        /// the select fails.
        /// </summary>
        int fTagType = -1;
        /// <summary>
        /// Sent after "0x" in the "tl" login that SelectTag(7) issues. ChangeTitanPassword leaves
        /// this value as it is.
        /// </summary>
        string fTitanPassword = "00000000";
        /// <summary>
        /// Sent after "0x" in the "h2ap" login of SelectTag(5). ChangeHitag2Password overwrites it
        /// with the old password and, after a successful write, with the new one.
        /// </summary>
        string fHitag2Password = "4D494B52";
        /// <summary>
        /// Four hex digits. They come from index 20 of a mode 4 or 41 reply, or from GetHDXCRC when
        /// WriteTagData builds an "xmp" command.
        /// </summary>
        string fHDXCRC = "";
        /// <summary>
        /// Set to true only by the select-mode parsers in ComRecNeu, and reset at the start of
        /// every SelectTag.
        /// </summary>
        bool fIsTagSelect = false;
        /// <summary>
        /// Milliseconds SendFData_COM pumps messages after a write, only when the caller passes
        /// sDelay = true.
        /// </summary>
        int fSystemDelay = 100;
        /// <summary>
        /// Raw "hv" reply of a type 1 select, trimmed. Mode 1 returns it byte-pair reversed.
        /// </summary>
        string HitagUID = "";
        /// <summary>
        /// First 8-character field after "+ " in the "h2ap" reply, or the mode 55 number. Mode 5
        /// accepts a reply only if it equals this or Hitag2Challenge.
        /// </summary>
        string Hitag2UID = "";
        string Hitag2Challenge = "";
        /// <summary>
        /// Written by the Active setter and by HitagS.
        /// </summary>
        string fLastException = "";
        /// <summary>
        /// Text for the last SerialError kind, or "No" for kinds not listed. ErrorChange passes it
        /// to PortErrorReceived.
        /// </summary>
        string fErrorReceived = "";
        string fPinInfo = "";
        public delegate void dataReceived(object sender, SerialPortEventArgs arg);        
        string tString = String.Empty;
        byte terminator = 0x0D;

        #endregion

        #region public methodes and properties

        /// <summary>
        /// All setup happens in Init. The window handle it creates must exist before any serial
        /// event handler calls Invoke.
        /// </summary>
        public BT_LF()
        {
            Init();
        }
        /// <summary>
        /// Component.Dispose suppresses finalization, so this runs only for instances that were
        /// never disposed.
        /// </summary>
        ~BT_LF()
        {
            this.DeInit();
        }
        /// <summary>
        /// DeInit sets SerialPort1 to null, so the null check makes a second Dispose skip DeInit.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && SerialPort1 != null)
            {
                this.DeInit();
            }
            base.Dispose(disposing);
        }

        public string dummy { get; set; }

        public string TitanPassword
        {
            set { fTitanPassword = value; }
            get { return fTitanPassword; }
        }
        public string Hitag2Password
        {
            set { fHitag2Password = value; }
            get { return fHitag2Password; }
        }
        public string HDXCRC
        {
            set { fHDXCRC = value; }
            get { return fHDXCRC; }
        }
        /// <summary>
        /// Is -1 until the first SelectTag. Pair it with IsTagSelect, because a failed select still
        /// updates it.
        /// </summary>
        public int GetLastTransponderTyp
        {
            get { return fTagType; }
        }
        /// <summary>
        /// Holds the last parsed reply of any command, not only tag numbers: a block read, a raw
        /// write reply or an error text.
        /// </summary>
        public string GetLastTransponderNr
        {
            get { return fTagString; }
        }
        /// <summary>
        /// True only after a select-mode reply was parsed. It is cleared at the start of each
        /// SelectTag, and read and write replies leave it unchanged.
        /// </summary>
        public bool IsTagSelect
        {
            get { return fIsTagSelect; }
        }
        /// <summary>
        /// Writes PowerTimer.Interval directly; Windows Forms timers reject values below 1 with
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int PowerOnTime
        {
            set { PowerTimer.Interval = value; }
            get { return PowerTimer.Interval; }
        }
        /// <summary>
        /// Upper limit in milliseconds of every SendTagString wait, and so of each command without
        /// a reply; the same lower bound of 1 applies.
        /// </summary>
        public int TimeOut
        {
            set { DelayTimer.Interval = value; }
            get { return DelayTimer.Interval; }
        }
        public int SystemDelay
        {
            set { fSystemDelay = value; }
            get { return fSystemDelay; }
        }
        public string DLLVersion
        {
            get { return _DLLVersion; }
        }
        public string LastException
        {
            get { return fLastException; }
        }
        /// <summary>
        /// Returns false while the port is closed, because reading pin states of a closed
        /// SerialPort throws InvalidOperationException; CDInfo and DSRInfo follow the same rule.
        /// </summary>
        public bool CTSInfo
        {
            get
            {
                if (SerialPort1.IsOpen)
                {
                    return SerialPort1.CtsHolding;
                }
                else
                {
                    return false;
                }
            }
        }
        public bool CDInfo
        {
            get
            {
                if (SerialPort1.IsOpen)
                {
                    return SerialPort1.CDHolding;
                }
                else
                {
                    return false;
                }
            }
        }
        public bool DSRInfo
        {
            get
            {
                if (SerialPort1.IsOpen)
                {
                    return SerialPort1.DsrHolding;
                }
                else
                {
                    return false;
                }
            }
        }
        public bool DTR
        {
            set { SerialPort1.DtrEnable = value; }
            get { return SerialPort1.DtrEnable; }
        }
        public bool RTS
        {
            set { SerialPort1.RtsEnable = value; }
            get { return SerialPort1.RtsEnable; }
        }
        public StopBits StopBits
        {
            set { SerialPort1.StopBits = value; }
            get { return SerialPort1.StopBits; }
        }
        public int DataBits
        {
            set { SerialPort1.DataBits = value; }
            get { return SerialPort1.DataBits; }
        }
        public Handshake Handshake
        {
            set { SerialPort1.Handshake = value; }
            get { return SerialPort1.Handshake; }
        }
        public Parity Parity
        {
            set { SerialPort1.Parity = value; }
            get { return SerialPort1.Parity; }
        }
        public int BaudRate
        {
            set { SerialPort1.BaudRate = value; }
            get { return SerialPort1.BaudRate; }
        }
        /// <summary>
        /// SerialPort throws InvalidOperationException when PortName is set on an open port, and
        /// this setter does not catch it.
        /// </summary>
        public string Comport
        {
            set { SerialPort1.PortName = value; }            
            get { return SerialPort1.PortName; }
        }
        /// <summary>
        /// Applies to SerialPort.Write in SendFData_COM. A write timeout there is shown in a
        /// message box and not rethrown.
        /// </summary>
        public int WriteTimeOut
        {
            set { SerialPort1.WriteTimeout = value; }
            get { return SerialPort1.WriteTimeout; }
        }
        /// <summary>
        /// Applies to the blocking Read in SerialPort1_DataReceived; ReadExisting in the attached
        /// handler never waits for data.
        /// </summary>
        public int ReadTimeOut
        {
            set { SerialPort1.ReadTimeout = value; }
            get { return SerialPort1.ReadTimeout; }
        }      
        /// <summary>
        /// False=no start character, true="@" is the first character
        /// </summary>
        public bool StartDigit { set; get; }
        /// <summary>
        /// Open and Close errors are caught and kept in LastException, so read Active back to learn
        /// whether the port really opened. Opening an already open port also lands there.
        /// </summary>
        public bool Active
        {
            set
            {
                if (value == true)
                {                    
                    try
                    {
                        SerialPort1.Open();
                    }
                    catch(Exception ex)
                    {
                        fLastException = ex.Message;
                    }
                }
                else
                {
                    try
                    {
                        SerialPort1.Close();
                    }
                    catch (Exception ex)
                    {
                        fLastException = ex.Message;
                    }
                }
            }
            get { return SerialPort1.IsOpen; }
        }

        /// <summary>
        /// Direction is "&gt;" for each outgoing command as the caller passed it, without prefix or
        /// '\r'. It is "&lt;" for each received message, terminator included. Raised on the UI
        /// thread.
        /// </summary>
        public event GetTLMDataEventHandler TLMData;
        public delegate void GetTLMDataEventHandler(object sender, string Direction, string Data);

        /// <summary>
        /// Raised only by the select-mode parsers (modes 0 to 7 and 55), with the current fTagType
        /// and the parsed number.
        /// </summary>
        public event GetTLMTransponderEventHandler TLMTransponder;
        public delegate void GetTLMTransponderEventHandler(object sender, int TagTyp, string TagNr);

        /// <summary>
        /// Raised through Invoke, so the serial event thread blocks until every handler has
        /// returned.
        /// </summary>
        public event GetPortErrorReceivedEventHandler PortErrorReceived;
        public delegate void GetPortErrorReceivedEventHandler(object sender, string Error);

        public event GetPortPinChangedEventHandler PortPinChanged;
        public delegate void GetPortPinChangedEventHandler(object sender, string PinInfo);

        #endregion

        #region Event METHODS

        /// <summary>
        /// Of the receive handlers, only SerialPort1_DataReceived_org_ex is attached to the port.
        /// DelayTimer's Tick ends SendTagString waits on timeout.
        /// </summary>
        void AddEvents()
        {
            //SerialPort
            SerialPort1.DataReceived += new SerialDataReceivedEventHandler(SerialPort1_DataReceived_org_ex);
            SerialPort1.PinChanged += new SerialPinChangedEventHandler(SerialPort1_PinChanged);
            SerialPort1.ErrorReceived += new SerialErrorReceivedEventHandler(SerialPort1_ErrorReceived);
            //Timer
            DelayTimer.Tick += new EventHandler(DelayTimer_Tick);
        }
        private void SetTransponderInfo(int TagTyp, string TagNr)
        {
            if (TLMTransponder != null)
            {
                TLMTransponder(this, TagTyp, TagNr);
            }
        }
        /// <summary>
        /// Runs on the UI thread for both directions; the event is skipped when nobody has
        /// subscribed.
        /// </summary>
        private void SetReaderText(string Direction, string data)
        {
            if (TLMData != null)
            {
                TLMData(this, Direction, data);
            }
        }

        

        /// <summary>
        /// Carries one received string as ReceivedData, settable only by the constructor.
        /// </summary>
        public class SerialPortEventArgs : EventArgs
        {
            public SerialPortEventArgs(string data)
            {
                ReceivedData = data;
            }
 
            public string ReceivedData { get; private set; }
        }
        /// <summary>
        /// Splits scanline at '\r' and parses each piece. For "+ 0123456789\r- 1" the pieces "+
        /// 0123456789" and "- 1" both reach ComRecNeu, in that order.
        /// </summary>
        public void MyDataReceivedCOM(object sender, EventArgs e )
        {
            string[] ArrayStr = scanline.Split('\r');
            
            // A length above 1 means at least one '\r' has arrived. Without one, the text stays in
            // scanline for the next read.
            if (ArrayStr.Length > 1)
            {
                for (int i = 0; i < ArrayStr.Length; i++)
                {
                    string RecBuff = ArrayStr[i];
                    if (RecBuff != "")
                    {
                        // Any non-empty piece is parsed, including a partial one after the last
                        // '\r', and scanline is then emptied.
                        ComRecNeu(RecBuff);
                        scanline = "";
                    }
                }
            }

            // Strips leading and trailing whitespace from text still waiting for its '\r'.
            scanline = scanline.Trim();
        }
        /// <summary>
        /// Passes the whole of scanline as one message, without splitting or clearing it.
        /// </summary>
        private void MyDataReceivedAll(object sender, EventArgs e)
        {
            ComRecNeu(scanline);
        }
        /// <summary>
        /// Parses one received message on the UI thread. The message can contain the trailing '\r'
        /// and, from SerialPort1_DataReceived_org_ex, several lines at once. Each branch that
        /// accepts a reply stops DelayTimer, which releases the waiting SendTagString. A reply that
        /// matches no branch leaves the timer running, so the caller waits the full TimeOut with
        /// fTagString unchanged.
        /// </summary>
        private void ComRecNeu(string RecBuff)
        {
            int pos = 0;
            string s = string.Empty;

            // An empty message is neither logged nor parsed.
            if (RecBuff.Length > 0)
            {
               SetReaderText("<", RecBuff);
                // Raw mode, used by SendDataToReader and by the first step of the types 1, 5 and 7
                // selects. Every reply, errors included, becomes the result unchanged, '\r'
                // included, because this test comes first.
                if (TLMCommand == 99)
                {
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff;
                    return;
                }
                // In every mode except raw, this error ends the wait with its text; Trim removes
                // the terminator.
                if (RecBuff.IndexOf("Error: 54") >= 0)
                {
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff.Trim();
                    return;
                }
                // Status replies containing "- 1" to "- 6" anywhere end the wait with their raw
                // text in every mode except raw. This runs before the per-command parsers, so such
                // a reply is never read as data. "- 12" also matches here, through "- 1".
                if ((RecBuff.IndexOf("- 1") >= 0) || (RecBuff.IndexOf("- 2") >= 0) || (RecBuff.IndexOf("- 3") >= 0) || (RecBuff.IndexOf("- 4") >= 0) || (RecBuff.IndexOf("- 5") >= 0) || (RecBuff.IndexOf("- 6") >= 0))
                {
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff;
                    return;
                }
                // Version mode for GetVersion: any reply is taken whole.
                if (TLMCommand == 10)
                {
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff;
                    return;
                }
                ///////////////////////////////////////////
                if (TLMCommand == 0)
                {
                    // Mode 0 serves select types 0 and 8. pos is one past the first space, so "+
                    // 0123456789" gives pos 2 and the 10 characters "0123456789"; a shorter reply
                    // makes Substring throw.
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        fTagString = RecBuff.Substring(pos, 10);
                        fIsTagSelect = true;
                        SetTransponderInfo(fTagType, fTagString);
                        return;
                    }
                }
                else if (TLMCommand == 1)
                {
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        // The "hS" reply only signals success; the number comes from the earlier
                        // "hv" reply. If HitagUID is under 8 characters, the timer is already off
                        // while fTagString is still empty, so SendTagString returns false.
                        if (HitagUID.Length >= 8)
                        {
                            // Reverses the order of the first four byte pairs: "11223344" becomes
                            // "44332211".
                            s = HitagUID.Substring(6, 2) + HitagUID.Substring(4, 2) + HitagUID.Substring(2, 2) + HitagUID.Substring(0, 2);
                            fTagString = s;
                            fIsTagSelect = true;
                            SetTransponderInfo(fTagType, fTagString);
                            return;
                        }
                    }
                }
                else if (TLMCommand == 2)
                {
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        // Mode 2 takes 16 characters after the first space, so the reply needs at
                        // least 18 characters when it starts with "+ ".
                        fTagString = RecBuff.Substring(pos, 16);
                        fIsTagSelect = true;
                        SetTransponderInfo(fTagType, fTagString);
                        return;
                    }
                }
                else if (TLMCommand == 3)
                {
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        // Mode 3 takes 8 characters after the first space. HitagS also sets this
                        // mode for its "hS" reply.
                        fTagString = RecBuff.Substring(pos, 8);
                        fIsTagSelect = true;
                        SetTransponderInfo(fTagType, fTagString);
                        return;
                    }
                }
                else if (TLMCommand == 4)
                {
                    //HDX Tag
                    // 6F2500425C3C
                    // + m 000050DC6F2500426C74
                    if ((RecBuff.IndexOf("+ r") >= 0) || (RecBuff.IndexOf("+ m") >= 0) || (RecBuff.IndexOf("+ w") >= 0))
                    {
                        DelayTimer.Enabled = false;
                        // Fixed offsets: the letter at index 2, 16 characters at index 4, and a
                        // 4-character CRC at index 20. The reply must be at least 24 characters
                        // long or Substring throws.
                        fTagString = RecBuff.Substring(2, 1) + RecBuff.Substring(4, 16);
                        // Traced on the sample in the comment above: "+ m 000050DC6F2500426C74"
                        // gives fTagString "m000050DC6F250042" and fHDXCRC "6C74".
                        fHDXCRC = RecBuff.Substring(20, 4);
                        fIsTagSelect = true;
                        SetTransponderInfo(fTagType, fTagString);
                        return;
                    }
                }
                else if (TLMCommand == 5)
                {
                    //Hitag2
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        // Guards Substring for replies that start with "+ " (pos 2 plus 8
                        // characters). A reply of 9 characters or fewer still stops the timer, but
                        // leaves fTagString empty, so the caller sees no answer.
                        if (RecBuff.Length >= 10)
                        {
                            s = RecBuff.Substring(pos, 8);
                            // Accepts the reply only when the 8 characters after its first space
                            // equal one of the two values captured from the h2ap reply.
                            if ((s == Hitag2UID) || (s == Hitag2Challenge))
                            {
                                fTagString = s;
                                // The event is raised before fIsTagSelect is set, so handlers
                                // still read IsTagSelect as false at that moment.
                                SetTransponderInfo(fTagType, fTagString);
                                fIsTagSelect = true;
                                return;
                            }
                            else
                            {
                                // A well-formed reply with another number is turned into "- 1";
                                // the timer is already off, so SelectTag returns "- 1" at once.
                                fTagString = "- 1";
                                return;
                            }                           
                        }
                    }
                }
                else if (TLMCommand == 55)
                {
                    //Hitag2
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        // Keeps the number in Hitag2UID as well, so a later mode 5 reply can be
                        // compared against it.
                        Hitag2UID = RecBuff.Substring(pos, 8);
                        fTagString = Hitag2UID.Trim();
                        fIsTagSelect = true;
                        SetTransponderInfo(fTagType, fTagString);
                        return;
                    }
                }
                else if (TLMCommand == 6)
                {
                    //EM 4305
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        // Same 8-character rule as mode 3, here for select type 6; mode 7 below
                        // uses it too.
                        fTagString = RecBuff.Substring(pos, 8);
                        fIsTagSelect = true;
                        SetTransponderInfo(fTagType, fTagString);
                        return;
                    }
                }
                else if (TLMCommand == 7)
                {
                    //EM4450 / EM4550
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        fTagString = RecBuff.Substring(pos, 8);
                        fIsTagSelect = true;
                        SetTransponderInfo(fTagType, fTagString);
                        return;
                    }

                    if (RecBuff.IndexOf("- 3") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        fTagString = "- 3";
                        return;
                    }
                }
                ////////////////

                else if (TLMCommand == 11)
                {
                    //Hitag 1
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        // The read modes 11, 31, 51, 61 and 71 take the 8 characters after the
                        // first space. Unlike select modes, they neither set fIsTagSelect nor
                        // raise TLMTransponder.
                        fTagString = RecBuff.Substring(pos, 8);
                        return;
                    }
                }
                else if (TLMCommand == 31)
                {
                    //Q5
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        fTagString = RecBuff.Substring(pos, 8);                        
                        return;
                    }
                }
                else if (TLMCommand == 41)
                {
                    //HDX Tag
                    if ((RecBuff.IndexOf("+ r") >= 0) || (RecBuff.IndexOf("+ m") >= 0))
                    {
                        DelayTimer.Enabled = false;
                        // Unlike mode 4, the letter at index 2 is dropped and a "+ w" reply is not
                        // accepted. 16 data characters come from index 4 and the CRC from index
                        // 20, so the reply needs at least 24 characters.
                        fTagString = RecBuff.Substring(4, 16);
                        fHDXCRC = RecBuff.Substring(20, 4);
                        return;
                    }
                }
                else if (TLMCommand == 51)
                {
                    //Hitag2
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        fTagString = RecBuff.Substring(pos, 8);                       
                        return;
                    }
                }
                else if (TLMCommand == 61)
                {
                    //EM4305
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        fTagString = RecBuff.Substring(pos, 8);                        
                        return;
                    }
                }
                else if (TLMCommand == 71)
                {
                    //Titan
                    if (RecBuff.IndexOf("+ ") >= 0)
                    {
                        DelayTimer.Enabled = false;
                        pos = RecBuff.IndexOf(" ") + 1;
                        fTagString = RecBuff.Substring(pos, 8);                        
                        return;
                    }
                }
                else if (TLMCommand == 12)
                {
                    //Hitag1
                    DelayTimer.Enabled = false;
                    // The write modes 12, 32, 42, 52, 62 and 72 take any reply whole, so
                    // WriteTagData returns the reader's raw text with its terminator.
                    fTagString = RecBuff;                    
                    return;
                }
                else if (TLMCommand == 32)
                {
                    //Q5                   
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff;                   
                    return;
                }
                else if (TLMCommand == 42)
                {
                    DelayTimer.Enabled = false;
                    if (RecBuff.IndexOf("+") >= 0)
                    {
                        fTagString = "+";
                    }
                    fTagString = RecBuff;
                    return;
                }
                else if (TLMCommand == 52)
                {
                    //Hitag2                    
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff;
                    return;
                }
                else if (TLMCommand == 62)
                {
                    //EM4305                    
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff;
                    return;
                }
                else if (TLMCommand == 72)
                {
                    //Titan                   
                    DelayTimer.Enabled = false;
                    fTagString = RecBuff;
                    return;
                }
                ////////////////

            }
        }

        #endregion

        #region private METHODS

        /// <summary>
        /// Runs a type 1 select without SendTagString. It sends "hv" with WriteLine, which appends
        /// SerialPort.NewLine ("\n" by default) after the '\r'. It then reads the raw reply, sends
        /// "hS" in mode 3 and returns with DelayTimer running instead of waiting. Exceptions go to
        /// fLastException, and no TLMData "&gt;" events are raised.
        /// </summary>
        private void HitagS()
        {
            try
            {
                fTagString = "";
                HitagUID = "";
                TLMCommand = 99;
                scanline = "";

                //get id number
                //get id number 
                // "HL" is first send, reply back is nothing    
                //now send "HV" (get data) for reply back "00165C40" (HITAG uid number)
                //now send "HS" for reply back  
                if (StartDigit)
                {
                    SerialPort1.WriteLine("@hv\r");
                }
                else
                {
                    SerialPort1.WriteLine("hv\r");
                }
                // Thread.Sleep blocks the UI thread, so a reply posted by BeginInvoke during those
                // 200 ms is parsed only by the second DoEvents. A reply later than that leaves
                // HitagUID empty.
                Application.DoEvents();
                Thread.Sleep(200);
                Application.DoEvents();
                if (!string.IsNullOrEmpty(fTagString))
                {                   
                    HitagUID = fTagString.Trim();
                }
                // The "hS" reply is parsed later, whenever the caller's message loop runs, and
                // lands in fTagString as 8 characters.
                TLMCommand = 3;
                scanline = "";
                if (StartDigit)
                {
                    SerialPort1.WriteLine("@hS\r");
                }
                else
                {
                    SerialPort1.WriteLine("hS\r");
                }
                DelayTimer.Enabled = true;
            }
            catch(Exception ex)
            {
                fLastException = ex.Message;
            }
        }

        /// <summary>
        /// Writes all characters of RData. With sDelay, Delay pumps messages for SystemDelay ms, so
        /// a reply may already be parsed during this pause. Write errors, such as a closed port or
        /// a write timeout, only show a message box, and SendTagString then waits its full TimeOut.
        /// </summary>
        private void SendFData_COM(char[] RData, int len, bool sDelay)
        {
            try
            {
                SerialPort1.Write(RData, 0, RData.Length);
                if (sDelay)
                {
                    Delay(fSystemDelay);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Sends one command and blocks the caller, while still pumping messages, until a reply is
        /// parsed or TimeOut passes. Returns true when fTagString is non-empty at that point. It
        /// must run on the UI thread, since both the reply dispatch and the timer Tick arrive
        /// through the message loop. Only one command may be outstanding, because TLMCommand and
        /// fTagString are shared.
        /// </summary>
        private bool SendTagString(string RData, bool sDelay)
        {
            SetReaderText(">", RData);
            
            fTagString = "";
            scanline = "";
            // "sv" goes out as "@sv\r" with StartDigit and as "sv\r" without it.
            if (StartDigit)
            {
                RData = "@" + RData + "\r";
            }
            else
            {
                RData = RData + "\r";
            }
            SendFData_COM(RData.ToCharArray(), RData.Length - 1, sDelay);
            // DoEvents also processes user input, so a UI action during this wait can start
            // another command that reuses the same state.
            DelayTimer.Enabled = true;
            while (DelayTimer.Enabled == true)
            {
                Application.DoEvents();
            }
            return !string.IsNullOrEmpty(fTagString);            
        }
        /// <summary>
        /// Takes exactly 16 hex digits; any other length returns "". Digits 0 to 7 become hi32 and
        /// digits 8 to 15 become lo32. Non-hex characters throw FormatException from Convert.
        /// </summary>
        private string GetHDXCRC(string HDXData)
        {
            string s1 = null;
            string s2 = null;
            long a1=0;
            long a2 = 0;
            long lo = 0;
            string sCRC = "";

            if (HDXData.Length != 16)
            {                
                return sCRC;
            }
            s1 = HDXData.Substring(0, 8);
            s2 = HDXData.Substring(8, 8);
            // Digits above 7FFFFFFF give a negative int, which is sign-extended into the long.
            // compute_crc reads only bits 0 to 31, so the result is the same.
            a1 = Convert.ToInt32(s1, 16);
            a2 = Convert.ToInt32(s2, 16);
            lo = compute_crc(a1, a2);
            // The CRC never exceeds 0xFFFF, so "X4" always yields exactly four hex digits.
            sCRC = lo.ToString("X4");
            return sCRC;

        }
        /// <summary>
        /// Bitwise CRC over 64 bits, least significant bit first. It starts at 0 and uses 0x8408,
        /// the bit-reflected form of the CCITT polynomial 0x1021. All 32 bits of lo32 are fed
        /// before hi32, and after n shifts bit 0 holds original bit n.
        /// </summary>
        private long compute_crc(long hi32, long lo32)
        {
            long crc;

            int n, carry;
            
            crc = 0;
            for (n = 0; n <= 31; n++)
            {

                // If the incoming bit differs from the CRC's low bit, shift and XOR the
                // polynomial; otherwise only shift. A right shift never moves bits above 15 into
                // the CRC.
                if (((lo32 ^ crc) & 1) == 1)
                {
                    crc = crc >> 1;
                    crc = crc ^ 0x8408;
                }
                else
                {
                    crc = crc >> 1;
                }
                lo32 = lo32 >> 1;
            };


            for (n = 0; n <= 31; n++)
            {

                if (((hi32 ^ crc) & 1) == 1)
                {
                    crc = crc >> 1;
                    crc = crc ^ 0x8408;
                }
                else
                {
                    crc = crc >> 1;
                }
                hi32 = hi32 >> 1;
            };
            return crc;
        }
        /// <summary>
        /// Removes the first '\r', then the first '\n', then the first remaining "\r\n".
        /// "a\r\nb\r\n" becomes "a\nb\r\n", then "ab\r\n", then "ab".
        /// </summary>
        private string DeleteChars(string Value)
        {
            int z = 0;

            z = Value.IndexOf('\r');
            if (z != -1)
            {
                Value = Value.Remove(z, 1);
            }
            z = Value.IndexOf('\n');
            if (z != -1)
            {
                Value = Value.Remove(z, 1);
            }
            z = Value.IndexOf("\r\n");
            if (z != -1)
            {
                Value = Value.Remove(z, 2);
            }
            return Value;
        }

        #endregion

        #region public

        /// <summary>
        /// Each port name is followed by '\r', for example "COM1\rCOM3\r". With no ports the result
        /// is "".
        /// </summary>
        public string GetComports()
        {
            string fComPorts = "";
            string[] coms = System.IO.Ports.SerialPort.GetPortNames();
            for (int i = 0; i < coms.Length; i++)
            {
                fComPorts = fComPorts + coms[i] + '\r';
            }
            return fComPorts;
        }
        /// <summary>
        /// Codes not listed give "". Codes 5 and 55 share one text.
        /// </summary>
        public string GetTransponderTyp(int TagTyp)
        {
            string fTagTyp = "";

            switch (TagTyp)
            {
                case -1:
                    fTagTyp = "none";
                    break;
                case 0:
                    fTagTyp = "EM 41xx (UNIQUE) - RO";
                    break;
                case 1:
                    fTagTyp = "HITAG S - RW";
                    break;
                case 2:
                    fTagTyp = "FDX-B ISO 11784/5-RW";
                    break;
                case 3:
                    fTagTyp = "Q5 / 5557 -- RW";
                    break;
                case 4:
                    fTagTyp = "HDX Transponder (TI)-RW";
                    break;
                case 5:
                    fTagTyp = "HITAG 2 - RW";
                    break;
                case 6:
                    fTagTyp = "EM 4305 - RW";
                    break;
                case 7:
                    fTagTyp = "EM4450/4550 (TITAN)-RW";
                    break;
                case 8:
                    fTagTyp = "PSK - RO";
                    break;
                case 55:
                    fTagTyp = "HITAG 2 - RW";
                    break;
            }
            
            return fTagTyp;
        }

        /// <summary>
        /// Returns "- 9" for types 0 and 2 without sending anything. Otherwise it returns "- 1"
        /// when not selected, "- 3" for the wrong data length, "- 2" when no reply comes before
        /// TimeOut, or the reader's raw reply. Types not listed return "".
        /// </summary>
        public string WriteTagData(int TagType, string Block, string Data)
        {
            string fRValue = "";
		
            switch (TagType)
            {
                case 0:
                    fRValue = "- 9";
                    break;
                case 1:
                    // TLMCommand is set before the selection test, so it changes even when nothing
                    // is sent.
                    TLMCommand = 12;
                    if (IsTagSelect)
                    {
                        if (Data.Length != 8)
                        {
                            fRValue = "- 3";
                            return fRValue;
                        }
                        // Block "4" with Data "0A0B0C0D" becomes the command "hw 4 0x0A0B0C0D".
                        if (SendTagString("hw " + Block + " 0x" + Data, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }
                    break;
                case 2:
                    fRValue = "- 9";
                    break;
                case 3:
                    TLMCommand = 32;
                    if (IsTagSelect)
                    {
                        if (Data.Length != 8)
                        {
                            fRValue = "- 3";
                            return fRValue;
                        }
                        if (SendTagString("qw " + Block + " 0x" + Data, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                        
                    break;
                case 4:
                    TLMCommand = 42;
                    if (IsTagSelect)
                    {
                        if (Data.Length != 16)
                        {
                            fRValue = "- 3";
                            return fRValue;
                        }
                        // The CRC is computed here from the 16 data digits and appended as a third
                        // argument. It also replaces the public HDXCRC value.
                        HDXCRC = GetHDXCRC(Data);
                        if (SendTagString("xmp " + Block + " 0x" + Data + " 0x" + HDXCRC, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                     
                    break;
                case 5:
                    TLMCommand = 52;
                    if (IsTagSelect)
                    {
                        if (Data.Length != 8)
                        {
                            fRValue = "- 3";
                            return fRValue;
                        }
                        if (SendTagString("h2w " + Block + " 0x" + Data, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                    
                    break;
                case 6:
                    TLMCommand = 62;
                    if (IsTagSelect)
                    {
                        if (Data.Length != 8)
                        {
                            fRValue = "- 3";
                            return fRValue;
                        }
                        if (SendTagString("vw " + Block + " 0x" + Data, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                        
                    break;
                case 7:
                    TLMCommand = 72;
                    if (IsTagSelect)
                    {
                        if (Data.Length != 8)
                        {
                            fRValue = "- 3";
                            return fRValue;
                        }
                        if (SendTagString("t2w " + Block + " 0x" + Data, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                        
                    break;
            }
            return fRValue;
        }
        /// <summary>
        /// Returns "- 1" when not selected, "- 2" when no reply comes before TimeOut, or the parsed
        /// 8-character block. Types not listed return "".
        /// </summary>
        public string ReadTagData(int TagType, string Block)
        {
            string fRValue = "";

            switch (TagType)
            {
                case 1:
                    TLMCommand = 11;
                    if (IsTagSelect)
                    {
                        if (SendTagString("hr " + Block, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                        
                    break;
                case 3:
                    TLMCommand = 31;
                    if (IsTagSelect)
                    {
                        if (SendTagString("qr " + Block, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                       
                    break;
                case 4:
                    TLMCommand = 41;
                    // Type 4 skips the selection test and returns "- 1" when the wait ends without
                    // a result.
                    if (SendTagString("xmg " + Block, false))
                    {
                        fRValue = fTagString;
                    }
                    else
                    {
                        fRValue = "- 1";
                    }
                    break;
                case 5:
                    TLMCommand = 51;
                    if (IsTagSelect)
                    {
                        if (SendTagString("h2r " + Block, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }
                    break;
                case 6:
                    TLMCommand = 61;
                    if (IsTagSelect)
                    {
                        if (SendTagString("vr " + Block, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                        
                    break;
                case 7:
                    TLMCommand = 71;
                    if (IsTagSelect)
                    {
                        if (SendTagString("tr " + Block, false))
                        {
                            fRValue = fTagString;
                        }
                        else
                        {
                            fRValue = "- 2";
                        }
                    }
                    else
                    {
                        fRValue = "- 1";
                    }                        
                    break;
            }
                        
            return fRValue;
        }
        /// <summary>
        /// Tries SelectTag for types 0 to 8 in order and stops at the first that sets fIsTagSelect.
        /// GetLastTransponderTyp then names the type found; type 55 is not tried. Each type that
        /// gets no reply costs a full TimeOut. On a closed port every try returns at once and the
        /// result is false.
        /// </summary>
        public bool CheckTransponderTyp()
        {
            bool fRValue = false;

            for (int i = 0; i <= 8; i++)
            {
                this.SelectTag(i);
                fRValue = fIsTagSelect;
                if (fRValue == true)
                {
                    return fRValue;
                }
            }
            return fRValue;
        }
        /// <summary>
        /// Sends three commands in raw mode, one after another, each waiting for its reply or
        /// TimeOut. Their replies are discarded, and the method returns true in every case.
        /// </summary>
        public bool RefreshHitag()
        {
            bool fRValue = true;

            SendDataToReader("l0", false);
            SendDataToReader("sd 50", false);
            SendDataToReader("l1", false);

            return fRValue;
        }
        /// <summary>
        /// Returns "- 99" when the port is closed or the command gets no reply. Otherwise it
        /// returns the parsed tag number or the reader's status text. fIsTagSelect and fTagType are
        /// updated before the port check, so even a call on a closed port clears the selection.
        /// </summary>
        public string SelectTag(int TagType)
        {
            string fRValue = "- 99";
            fIsTagSelect = false;
            fTagType = TagType;
            if (!Active)
            {
                return fRValue;
            }
            switch (fTagType)
            {
                // Types 8 and 0 both use mode 0 and differ only in the command sent.
                case 8:
                    //PSK
                    TLMCommand = 0;
                    fTagString = "";
                    if (SendTagString("rt", false))
                    {
                        fRValue = fTagString;
                    }
                    break;
                case 0:
                    TLMCommand = 0;
                    fTagString = "";
                    if (SendTagString("ru", false))
                    {
                        fRValue = fTagString;
                    }                    
                    break;
                case 1:
                    fTagString = "";
                    HitagUID = "";
                    // Step one in raw mode stores the "hv" reply as HitagUID. Step two sends "hS"
                    // in mode 1, which on success returns that number byte-pair reversed.
                    TLMCommand = 99;
                    scanline = "";

                    //"HL" is first send, reply back is nothing    
                    //now send "HV" (get data) for reply back "00165C40" (HITAG uid number)
                    //now send "HS" for reply back                
                    if (SendTagString("hv", false))
                    {
                        //hier könnte auch UID zurückgegeben werden
                        if (!string.IsNullOrEmpty(fTagString))
                        {
                            HitagUID = fTagString.Trim();
                        }
                        else
                        {
                            fRValue = "- 1"; //no tag
                            return fRValue;
                        }
                        TLMCommand = 1;
                        if (SendTagString("hS", false))
                        {
                            fRValue = fTagString;                                                        
                        };                        
                    }
                    break;
                case 2:
                    TLMCommand = 2;
                    if (SendTagString("rz", false))//read fdx-b transponder
                    {
                        fRValue = fTagString;                                               
                    }
                    break;
                case 3:
                    TLMCommand = 3;
                    if (SendTagString("qr0", false)) //Q5
                    {                        
                        fRValue = fTagString;                        
                    }
                    break;
                case 4:
                    TLMCommand = 4;
                    // Cleared first so that a CRC from an earlier tag cannot remain when this
                    // select fails.
                    fHDXCRC = "";
                    if (SendTagString("xmr", false)) //HDX                           
                    {                        
                        fRValue = fTagString;                      
                    }
                    break;
                case 5:
                     // Three steps: the "h2ap" login in raw mode, extraction of the two
                     // 8-character fields, then "h2r 0 " in mode 5. Mode 5 accepts the reply only
                     // if it repeats one of those fields.
                     Hitag2UID = "";
                    //Hitag2 F066DBE4
                    fTagString = "";
                    TLMCommand = 99;
                    scanline = "";

                    if (SendTagString("h2ap 0x" + Hitag2Password + " 0", false)) 
                    //erhält man
                    //"+ " + UID + " " + Random Challenge (für nächsten Schritt benötigt)
                    //"+ " + "01137DEF" + " " + "2674A267" (für reader 01137DEF ist seine UID, 2674A267 ist die random challenge für’s authen)
                    {
                        // The raw login reply must contain "+". A status such as "- 3" lacks it
                        // and makes the result "- 1".
                        if (!string.IsNullOrEmpty(fTagString) & fTagString.IndexOf("+") >= 0)
                        {
                            // For a reply shaped "+ AAAAAAAA BBBBBBBB" (19 characters), the UID is
                            // taken from index 2 and the challenge from index 11. A shorter "+"
                            // reply keeps the values from the previous select.
                            if(fTagString.Length >= 19)
                            {
                                Hitag2UID = fTagString.Substring(2, 8);
                                Hitag2Challenge = fTagString.Substring(11, 8);
                            }          
                            TLMCommand = 5;
                            //authenticiert reader/tag, hiermit
                            //kommt "+ UID UID" (UID des authentif. Tag!)
                            if (SendTagString("h2r 0 ", false))//Hitag2
                            {
                                fRValue = fTagString;
                            }
                        }
                        else
                        {
                            fRValue = "- 1"; //no tag
                        }
                        // A reader error reply overrides whatever result the steps above produced.
                        if (fTagString.IndexOf("Error: 54") >= 0)
                        {
                            fRValue = fTagString;
                        }
                    }
                    break;
                case 55:
                    TLMCommand = 55;
                    fTagString = "";
                    if (SendTagString("h2y", false)) //Hitag2
                    {
                        fRValue = fTagString;
                    }
                    break;
                case 6:
                    TLMCommand = 6;
                    if (SendTagString("vr0", false)) //EM4305   24
                    {                        
                        fRValue = fTagString;                        
                    }
                    break;
                case 7:
                    fTagString = "";
                    TLMCommand = 99;
                    scanline = "";
                    // The raw "tl" login reply decides the path. With a "+" it goes on to read
                    // block 32 in mode 7; without one, the reader's reply itself, such as "- 1",
                    // is returned.
                    if (SendTagString("tl 0x" + TitanPassword, false)) //TITAN/EM 4450/EM 4550 reader soll sich auf Tag einstellen
                    {
                        if (fTagString.IndexOf("+") >= 0)
                        {
                            TLMCommand = 7;                           
                            if (SendTagString("tr 32 ", false))
                            {
                                fRValue = fTagString;                            
                            }
                        }
                        else
                        {
                            fRValue = fTagString;
                        }
                    }
                    break;
            }
            return fRValue;
        }
        public string ChangeHitag2Password(string OldPassword, string NewPassword)
        {
            string fRValue = "";

            // Both passwords must be 8 characters long; otherwise "" is returned and nothing is
            // sent or changed.
            if (OldPassword.Length != 8)
            {                 
                return fRValue;
            }
            if (NewPassword.Length != 8)
            {              
                return fRValue;
            }
            
            //aktuell nur diesen access
            Hitag2Password = OldPassword;
            
            // The login is sent with OldPassword, which Hitag2Password keeps if the select or the
            // write fails.
            fRValue = this.SelectTag(5);
            // Any result containing '-' stops here, including "- 99" for a closed port or no
            // reply.
            if (fRValue.IndexOf("-") >= 0)
            {
                return fRValue;
            }
            // Block "1" is written in mode 52, so the reply is raw. A reply containing "+" counts
            // as success and makes NewPassword the login password for later selects.
            fRValue = this.WriteTagData(5, "1", NewPassword);
            if (fRValue.IndexOf("+") >= 0)
            {
                Hitag2Password = NewPassword;
            }
            return fRValue;
        }
        public string ChangeTitanPassword(string OldPassword, string NewPassword)
        {
            string fRValue = "";
            string sTitanPassword = null;
            string sNewTitanPassword = null;
            
            
           
            // Both passwords must be 8 characters long; otherwise "" is returned without sending.
            if (OldPassword.Length != 8)
            {               
                return fRValue;
            }
            if (NewPassword.Length != 8)
            {              
                return fRValue;
            }
            
            sTitanPassword = "0x" + OldPassword;
            sNewTitanPassword = "0x" + NewPassword; //das eigentliche Command: ts[set]; angeben des Passwortes für password write
            
            // Sent in raw mode with one command, "ts 0x<old> 0x<new>". The raw reply, or "" on
            // timeout or a closed port, is returned.
            fRValue = SendDataToReader("ts " + sTitanPassword + " " + sNewTitanPassword, false);                    
            return fRValue;
        }


        //************************************************************************
        //Conversion Functions

        private byte[] ASCIIToByteArray(string str)
        {
            // ASCIIEncoding turns each character outside 0 to 127 into '?'.
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();

            return asciiEncoding.GetBytes(str);

        }
        public string ByteArrayToASCII(byte[] arr)
        {
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();

            return asciiEncoding.GetString(arr, 0, arr.Length);

        }
        /// <summary>
        /// Writes "" into every element, from the lower to the upper bound.
        /// </summary>
        public void ClearStringArray(ref string[] src)
        {
            for (int i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
            {
                src[i] = "";
            }
        }
        public void ClearCharArray(ref char[] src)
        {
            for (int i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
            {
                src[i] = '\0';
            }
        }
        public void ClearByteArray(ref byte[] src)
        {
            for (int i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
            {
                src[i] = 0x0;
            }
        }

        /// <summary>
        /// Reverses the characters: "ABC" becomes "CBA".
        /// </summary>
        public string GetInverted(string Data)
        {
            string DataInverted = string.Empty;

            for (int count = Data.Length - 1; count >= 0; count--)
            {
                DataInverted = DataInverted + Data[count];
            }
            return DataInverted;
        }

        /// <summary>
        /// Both bounds are inclusive. Bytes {0x01, 0xAB} with 0 and 1 give "01AB", and
        /// GetByteDataBufferToHexInverted gives "AB01".
        /// </summary>
        public string GetByteDataBufferToHex(byte[] Src, int BStart, int BStop)
        {
            string RetVal = string.Empty;

            for (int count = BStart; count <= BStop; count++)
            {
                RetVal += Src[count].ToString("X2");
            }
            return RetVal;
        }
        public string GetByteDataBufferToHexInverted(byte[] Src, int BStart, int BStop)
        {
            string RetVal = string.Empty;

            for (int count = BStop; count >= BStart; count--)
            {
                RetVal += Src[count].ToString("X2");
            }
            return RetVal;
        }
        /// <summary>
        /// Converts the first DataLen bytes; a DataLen of 0 gives "".
        /// </summary>
        public string GetByteBufferToHex(byte[] Src, int DataLen)
        {
            string RetVal = string.Empty;

            for (int count = 0; count <= DataLen - 1; count++)
            {
                RetVal += Src[count].ToString("X2");
            }
            return RetVal;
        }

        public string ASCIIToHex(string Input)
        {
            StringBuilder Tmp = new StringBuilder();
            foreach (char c in Input)
            {
                // Characters above 255 produce more than two hex digits, so the output is no
                // longer two digits per character.
                Tmp.Append(Convert.ToInt32(c).ToString("X2"));
            }

            return Tmp.ToString();
        }

        public string HexToASCII(string Input)
        {
            StringBuilder Tmp = new StringBuilder();

            // Reads pairs while two characters remain, so an odd trailing digit is ignored: a
            // 5-digit input yields 2 characters.
            for (int a = 0; a <= Input.Length - 2; a = a + 2)
            {
                Tmp.Append(Convert.ToChar(Convert.ToByte(Input.Substring(a, 2), 16)));

            }
            return Tmp.ToString();
        }

        public int HexToInt(string Input)
        {
            return Convert.ToInt32(Input, 16);
        }

        /// <summary>
        /// An odd-length input throws ArgumentOutOfRangeException from Substring at its last
        /// character.
        /// </summary>
        public byte[] HexToByteArray(string input)
        {
            byte[] c;
            int j = 0;
            c = new byte[input.Length / 2];
            for (int i = 0; i <= input.Length - 1; i = i + 2)
            {
                c[j] = Convert.ToByte(input.Substring(i, 2), 16);
                j++;

            }
            return c;
        }
        public string ByteToHex(byte[] src)
        {
            string ret = string.Empty;
            for (int i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
            {
                ret = ret + src[i].ToString("X2");
            }
            return ret;
        }

        public byte[] GetASCIIByte(string src)
        {
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();

            return asciiEncoding.GetBytes(src);

        }
        /// <summary>
        /// Returns a fixed 256-byte buffer padded with zeros. Longer input throws
        /// IndexOutOfRangeException, and the byte cast keeps only the low 8 bits of each character.
        /// </summary>
        public byte[] GetASCIIByteFix(string src)
        {
            byte[] val = new byte[256];

            for (int i = 0; i <= src.Length - 1; i++)
            {
                val[i] = (byte)Convert.ToChar(src.Substring(i, 1));
            }
            return val;
        }
        public char[] GetASCIIChar(string src)
        {
            return src.ToCharArray();
        }
        /// <summary>
        /// An empty string returns true, and '\n' counts as a valid character.
        /// </summary>
        public bool IsHex(string text)
        {
            return text.All(c => "0123456789abcdefABCDEF\n".Contains(c));
        }

        

        #endregion

        #region INTERFACE ReaderDataBase

        public string GetVersion()
        {
            string fRValue = "";

            // Returns "" when the port is closed or no reply comes before TimeOut. A reply
            // "abc\r\n" loses "\n" and then "\r", giving "abc".
            if (Active)
            {
                TLMCommand = 10;
                if (SendTagString("sv", false))
                {
                    fRValue = fTagString;
                    // '\n' is removed whenever present, but '\r' only when it is not the first
                    // character.
                    if (fRValue.IndexOf('\n') >= 0)
                    {
                        fRValue = fRValue.Replace("\n", "");
                    }
                    if (fRValue.IndexOf('\r') > 0)
                    {                        
                        fRValue = fRValue.Replace("\r", "");
                        fRValue = fRValue.Trim();
                    }
                }
            }
            return fRValue;
        }
       
        /// <summary>
        /// TLMCommand is set to raw mode even when the port is closed. The result is the raw reply,
        /// or "" on timeout or a closed port.
        /// </summary>
        public string SendDataToReader(string Command, bool sDelay)
        {
            string fRValue = "";
            TLMCommand = 99;
            if (!Active)
            {
                return fRValue;
            }
            if (SendTagString(Command, sDelay))
            {
                fRValue = fTagString;
            }
            return fRValue;
        }

        #endregion

        #region private methodes

      
        public void Delay(int MS)
        {
            //use this instead of Thread.Sleep(MS), calling Application.DoEvents()
            //while processing delay
            int End = System.Environment.TickCount + MS;
            // The end time uses unchecked int arithmetic. When TickCount + MS passes int.MaxValue,
            // End wraps negative and the loop exits at once.
            while (System.Environment.TickCount < End)
            {
                Application.DoEvents();
            }
        }        
        /// <summary>
        /// Runs the manual read path on the calling thread. It blocks in SerialPort.Read until data
        /// arrives or ReadTimeOut passes.
        /// </summary>
        public void CheckReceiveData()
        {
            SerialPort1_DataReceived(null, null);
        }
        private void SerialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Reads up to ReadBufferSize bytes, decodes them as ASCII and appends them to
            // scanline. Invoke then has MyDataReceivedCOM split and parse them on the UI thread.
            byte[] loByteData = new byte[SerialPort1.ReadBufferSize];
            int liNumRead;

            liNumRead = SerialPort1.Read(loByteData, 0, loByteData.Length);

            scanline = scanline + Encoding.ASCII.GetString(loByteData, 0, liNumRead);

            Invoke(new EventHandler(MyDataReceivedCOM));
        }
        /// <summary>
        /// Applies the split from MyDataReceivedCOM to RText instead of scanline, and still clears
        /// and trims scanline.
        /// </summary>
        private void SetText(string RText)
        {
            //dieser string muss entsprechend geparst werden, da hier immer 
            //mehrere strings gleichzeitig kommen können
            
            string[] ArrayStr = RText.Split('\r');
            if (ArrayStr.Length > 1)
            {
                for (int i = 0; i < ArrayStr.Length; i++)
                {
                    string RecBuff = ArrayStr[i];
                    if (RecBuff != "")
                    {
                        ComRecNeu(RecBuff);
                        scanline = "";
                    }
                }
            }

            scanline = scanline.Trim();
        }
        /// <summary>
        /// BeginInvoke target of the attached receive handler, so ComRecNeu always runs on the UI
        /// thread.
        /// </summary>
        private void InsertMessage(string message)
        {
            ComRecNeu(message);
        }
        /// <summary>
        /// Runs on the port's event thread. It collects text until the buffer ends with '\r' and
        /// then posts all of it as one message, so two lines arriving together reach ComRecNeu as
        /// one string.
        /// </summary>
        private void SerialPort1_DataReceived_org_ex(object sender, SerialDataReceivedEventArgs e)
        {          
            string data = SerialPort1.ReadExisting();            
            if (!string.IsNullOrEmpty(data))
            {
                // Everything from the first NUL onward in this chunk is dropped.
                if (data.IndexOf(ControlChars.NullChar) > -1)
                {
                    data = data.Substring(0, data.IndexOf(ControlChars.NullChar));
                }
                                
                sb_scanlist.Append(data);
                if(sb_scanlist.ToString().EndsWith("\r"))
                {
                    // The string is built before Clear, so the queued call keeps its text even
                    // though the buffer is emptied right after.
                    BeginInvoke(new Action<string>(InsertMessage), sb_scanlist.ToString());
                    sb_scanlist.Clear();
                }
            }
        }
        /// <summary>
        /// Appends to scanline and, once a '\r' is present, posts scanline with each '\r' turned
        /// into NUL and trailing NULs trimmed. scanline itself is left for the senders to clear.
        /// </summary>
        private void SerialPort1_DataReceived_org(object sender, SerialDataReceivedEventArgs e)
        {
            scanline = scanline + SerialPort1.ReadExisting();                        
            if (scanline.IndexOf(ControlChars.Cr) >= 0)
            {
                scanline = scanline.Replace(ControlChars.Cr, ControlChars.NullChar);                                
                scanline = scanline.TrimEnd(ControlChars.NullChar);
                if (scanline.Length > 0)
                {
                    BeginInvoke(new Action<string>(InsertMessage), scanline);
                }

            }
        }
        private void SerialPort1_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            fErrorReceived = "No";
            switch (e.EventType)
            {
                case SerialError.Frame:
                    fErrorReceived = "Frame";
                    break;
                case SerialError.Overrun:
                    fErrorReceived = "Overun";
                    break;
                case SerialError.RXOver:
                    fErrorReceived = "RXOver";
                    break;
                case SerialError.TXFull:
                    fErrorReceived = "TXFull";
                    break;


            }
            // Invoke waits for the UI thread, so the serial event thread is held until
            // PortErrorReceived handlers finish.
            Invoke(new EventHandler(ErrorChange));
        }
        /// <summary>
        /// Records the pin text in fPinInfo and raises PortPinChanged on the UI thread.
        /// </summary>
        private void SerialPort1_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            switch (e.EventType)
            {
                case SerialPinChange.Break:
                    fPinInfo = "Break..";
                    break;
                case SerialPinChange.CDChanged:
                    fPinInfo = "CD Changed (Carrier Detect)";
                    break;
                case SerialPinChange.CtsChanged:
                    fPinInfo = "CTS Changed (Clear to Send)";
                    break;
                case SerialPinChange.DsrChanged:
                    fPinInfo = "DSR Changed (Data Set Ready)";
                    break;
                case SerialPinChange.Ring:
                    fPinInfo = "Ring..";
                    break;
            }
            // BeginInvoke does not wait, so PinChanged reads whatever fPinInfo holds when it runs.
            BeginInvoke(new EventHandler(PinChanged));
        }
        private void ErrorChange(object sender, EventArgs e)
        {
            if (PortErrorReceived != null)
            {
                PortErrorReceived(this, fErrorReceived);
            }
        }
        private void PinChanged(object sender, EventArgs e)
        {
            if (PortPinChanged != null)
            {
                PortPinChanged(this, fPinInfo);
            }
        }
        /// <summary>
        /// Timeout path: switching the timer off ends the SendTagString loop, and the result is
        /// whatever fTagString holds, usually "".
        /// </summary>
        private void DelayTimer_Tick(object sender, EventArgs e)
        {
            DelayTimer.Enabled = false;
        }
        #endregion

        #region INIT/DeInit

        private void Init()
        {
            //Handle erstellen, wichtig für Invoke();
            this.CreateHandle();
            //Events
            AddEvents();
            //SerialPort1
            SerialPort1.BaudRate = 9600;
            // Defaults are 9600 baud, 8 data bits, no parity, one stop bit, DTR and RTS off, on
            // COM1. Change them through the port properties before setting Active to true.
            SerialPort1.DataBits = 8;
            SerialPort1.Parity = Parity.None;
            SerialPort1.StopBits = StopBits.One;
            SerialPort1.DtrEnable = false;
            SerialPort1.RtsEnable = false;
            SerialPort1.PortName = "COM1";
            //Timer
            DelayTimer.Interval = 2000;
            PowerTimer.Interval = 2000;
            // Starts in raw mode, so replies that arrive before any command are stored unparsed.
            TLMCommand = 99;
            SystemDelay = 100;
        }
        /// <summary>
        /// Runs from the finalizer or from Dispose. After this SerialPort1 and DelayTimer are null,
        /// so port properties and commands throw NullReferenceException.
        /// </summary>
        private void DeInit()
        {
            DelayTimer.Enabled = false;
            // Closes the port through the Active setter, so a close error goes to fLastException
            // instead of stopping the cleanup.
            Active=false;
            PowerTimer.Enabled = false;
            SerialPort1.Dispose();
            DelayTimer.Dispose();
            SerialPort1 = null;
            DelayTimer = null;
        }

        #endregion

        #region CODE COMPONENT ARTS GENERATED METHODS

        /// <summary>
        /// Sets only AutoScaleMode and Name inside a layout suspension.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BT_LF
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "BT_LF";
            this.ResumeLayout(false);
        }

        #endregion


        private delegate void SetTextCallback(string text);
        /// <summary>
        /// Named character constants; the receive handlers use NullChar and Cr from here.
        /// </summary>
        public sealed class ControlChars
        {
            public const char NullChar = '\0';
            public const char Back = '\x0008';
            public const char Tab = '\t';
            public const char VerticalTab = '\v';
            public const char Cr = '\r';
            public const char Lf = '\n';
            public const char Quote = '"';
            public const char FormFeed = '\f';
            public const string CrLf = "\r\n";
            public const string NewLine = "\r\n";
            public ControlChars()
            {

            }
        }
    }
}
