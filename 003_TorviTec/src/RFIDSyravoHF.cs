/*
 * Drives an HF RFID reader over a serial port with text commands that end in CR, and each command
 * waits for its reply. Each public command sets HFCommand, then SendTagString writes the line and
 * pumps Windows messages until the timer runs out or a reply arrives. Received chunks pass from
 * the DataReceived handler to the UI thread. There MyDataReceivedAll logs each line, and ComRecNeu
 * stores it, reads any error code and, for the two UID queries, splits tagged fields into the ISO
 * or MIF properties. The remaining public methods convert between hex, ASCII text and byte arrays
 * and do not touch the port.
 */
using System;
using System.Text;//
using System.IO.Ports;
using System.Windows.Forms;

/// <summary>
/// The form is never shown; it supplies the window handle that BeginInvoke needs to bring serial
/// data onto the UI thread. Each command blocks until a reply line arrives or TimeOut runs out.
/// </summary>
public class RFIDSyravoHF : System.Windows.Forms.Form
	{


		#region declaration
		string _Version = "V1.0";
		/// <summary>
		/// Direction is "&gt;" for a line sent to the reader and "&lt;" for a reply line.
		/// </summary>
		public delegate void GetOnHFDataEventHandler(object sender, string Direction, string Data);
		/// <summary>
		/// Carries either a connect or disconnect notice with the port name, or the message of an
		/// exception from opening or closing the port.
		/// </summary>
		public delegate void GetOnSerialPortInfoEventHandler(object sender, string Error);
		/// <summary>
		/// Set only when opening or closing the port fails; a command that times out leaves it
		/// unchanged.
		/// </summary>
		string fLastException = string.Empty;
		string scanline = string.Empty;
		/// <summary>
		/// Holds the last complete reply line; empty means nothing has arrived since the last send,
		/// which SendTagString reports as failure.
		/// </summary>
		string fReceiveStr = string.Empty;
		/// <summary>
		/// Selects how ComRecNeu parses the reply: 2 and 3 fill the ISO or MIF fields, while 1, 10,
		/// 11, 20, 21 and 99 keep the reply only as raw text.
		/// </summary>
		int HFCommand = -1;
		
		//error
		int fErrorID = -1;
		/// <summary>
		/// Holds the whole reply line that carried the last parsed [ERR]: tag; later commands
		/// without such a tag leave it unchanged.
		/// </summary>
		string fErrorText = string.Empty;
		
		//iso
		string fTyp_iso = string.Empty;
		string fUID_iso = string.Empty;
		string fDSF_iso = string.Empty;
		string fTiF_iso = string.Empty;
		/// <summary>
		/// Byte-pair-reversed copy of fUID_iso, built by GetRevNr_ISO; empty unless the UID has at
		/// least 16 characters.
		/// </summary>
		string fUIDRev_iso = string.Empty;

		//mif
		string fTyp_mif = string.Empty;
		string fUID_mif = string.Empty;
		string fUIDRev_mif = string.Empty;

		private System.IO.Ports.SerialPort SerialPort1 = new System.IO.Ports.SerialPort();
		/// <summary>
		/// Acts as the reply timeout: it is enabled at each send and disabled either by its own
		/// tick or by an arriving reply, and its Enabled flag is what SendTagString waits on.
		/// </summary>
		private System.Windows.Forms.Timer DelayTimer = new System.Windows.Forms.Timer();
		#endregion
		#region verwalter

		public RFIDSyravoHF()
			{
				Init();
			
			}

		~RFIDSyravoHF()
			{
			DeInit();
			
			}

		/// <summary>
		/// DeInit nulls SerialPort1, so the null check keeps a second Dispose from running DeInit
		/// again.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if (disposing && SerialPort1 != null)
				{
				DeInit();
				}
			base.Dispose(disposing);
			}

		#endregion
		#region definition

		public event GetOnHFDataEventHandler OnHFData;
		public event GetOnSerialPortInfoEventHandler OnSerialPortInfo;

		#endregion
		#region properties


		public string Typ_ISO
			{
			get { return fTyp_iso; }
			}

		public string UIDRevNr_ISO
			{
			get { return fUIDRev_iso; }
			}

		public string UIDNr_ISO
			{
			get { return fUID_iso; }
			}

		public string DSF_ISO
			{
			get { return fDSF_iso; }
			}

		public string TiF_ISO
			{
			get { return fTiF_iso; }
			}

		public string Typ_MIF
			{
			get { return fTyp_mif; }
			}

		public string UIDRevNr_MIF
			{
			get { return fUIDRev_mif; }
			}

		public string UIDNr_MIF
			{
			get { return fUID_mif; }
			}

		public string DLLVersion
			{
			get { return _Version; }
			}

		public string LastException
			{
			get { return fLastException; }
			}

		public int ErrorID
			{
			get { return fErrorID; }
			}

		public string ErrorText
			{
			get { return fErrorText; }
			}

		/// <summary>
		/// Milliseconds SendTagString waits for a reply, 2000 after Init; the WinForms timer
		/// rejects values below 1 with ArgumentOutOfRangeException.
		/// </summary>
		public int TimeOut
			{
			get
				{
				return DelayTimer.Interval;
				}
			set
				{
				DelayTimer.Interval = value;
				}
			}

		/// <summary>
		/// This and the next two line-state readers return false when the port is closed, instead
		/// of querying it.
		/// </summary>
		public bool CTSInfo
			{
			get
				{
				if (SerialPort1.IsOpen)
					{
					return SerialPort1.CtsHolding;
					}
				return false;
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
				return false;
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
				return false;
				}
			}

		/// <summary>
		/// Setting DTR or RTS before opening is overridden: Active raises both after opening and
		/// drops both before closing.
		/// </summary>
		public bool DTR
			{
			get
				{
				return SerialPort1.DtrEnable;
				}
			set
				{
				SerialPort1.DtrEnable = value;
				}
			}

		public bool RTS
			{
			get
				{
				return SerialPort1.RtsEnable;
				}
			set
				{
				SerialPort1.RtsEnable = value;
				}
			}

		public System.IO.Ports.StopBits StopBits
			{
			get
				{
				return SerialPort1.StopBits;
				}
			set
				{
				SerialPort1.StopBits = value;
				}
			}

		public int DataBits
			{
			get
				{
				return SerialPort1.DataBits;
				}
			set
				{
				SerialPort1.DataBits = value;
				}
			}

		public System.IO.Ports.Handshake Handshake
			{
			get
				{
				return SerialPort1.Handshake;
				}
			set
				{
				SerialPort1.Handshake = value;
				}
			}

		public System.IO.Ports.Parity Parity
			{
			get
				{
				return SerialPort1.Parity;
				}
			set
				{
				SerialPort1.Parity = value;
				}
			}

		public int BaudRate
			{
			get
				{
				return SerialPort1.BaudRate;
				}
			set
				{
				SerialPort1.BaudRate = value;
				}
			}

		/// <summary>
		/// SerialPort throws InvalidOperationException if PortName is changed while the port is
		/// open, so set Active to false first.
		/// </summary>
		public string Comport
			{
			get
				{
				return SerialPort1.PortName;
				}
			set
				{
				SerialPort1.PortName = value;
				}
			}

		/// <summary>
		/// Active overwrites both timeouts with 1000 ms each time it opens the port, so values set
		/// earlier are lost.
		/// </summary>
		public int WriteTimeOut
			{
			get
				{
				return SerialPort1.WriteTimeout;
				}
			set
				{
				SerialPort1.WriteTimeout = value;
				}
			}

		public int ReadTimeOut
			{
			get
				{
				return SerialPort1.ReadTimeout;
				}
			set
				{
				SerialPort1.ReadTimeout = value;
				}
			}

		/// <summary>
		/// Open and close failures do not throw: they go to LastException and OnSerialPortInfo, and
		/// the connect or disconnect notice is raised only on success.
		/// </summary>
		public bool Active
			{
			get
				{
				return SerialPort1.IsOpen;
				}
			set
				{
				if (value)
					{
						try
						{
						SerialPort1.ReadTimeout = 1000;
						SerialPort1.WriteTimeout = 1000;
						SerialPort1.Open();
						SerialPort1.DtrEnable = true;
						SerialPort1.RtsEnable = true;
						}
					catch (Exception e)
						{
						fLastException = e.Message;
						SetSerialPortInfo(fLastException);
						return;
						}
					SetSerialPortInfo("Connect:" + SerialPort1.PortName);
					}
				else
					{
						try
						{
						SerialPort1.DtrEnable = false;
						SerialPort1.RtsEnable = false;
						SerialPort1.Close();
						}
					catch (Exception e)
						{
						fLastException = e.Message;
						SetSerialPortInfo(fLastException);
						return;
						}
					SetSerialPortInfo("Disconnect:" + SerialPort1.PortName);
					}
				}
			}
		#endregion
		#region methoden
		/// <summary>
		/// DataReceived feeds the reply path and Tick ends the wait in SendTagString; both handlers
		/// are attached once, from Init.
		/// </summary>
		private void AddEvents()
			{
			SerialPort1.DataReceived += new SerialDataReceivedEventHandler(SerialPort1_DataReceived);
			DelayTimer.Tick += new EventHandler(DelayTimer_Tick);
			}
		//Service
		public string GetVersion()
			{
			// Sends "sv" and returns the raw reply, or an empty string on timeout or a closed
			// port.
			string myRet = "";
			HFCommand = 1;
			if (SendTagString("sv") == true)
				{
				myRet = fReceiveStr;
				}
			return myRet;
			}

		//Tag
		public bool GetUID_MIF()
			{
			// True only when ErrorID is 0 after the reply: either ComRecNeu found both [Typ]: and
			// [UID]:, or the reply carried [ERR]:0000; clearing first sets ErrorID to -1, so a
			// reply with neither counts as failure.
			bool myRet = false;
			HFCommand = 3;
			ClearVariable_MIF();
			if (SendTagString("md") == true)
				{
				myRet = ErrorID == 0;
				}
			return myRet;
			}

		public bool GetUID_ISO()
			{
			// Works like GetUID_MIF, but ComRecNeu needs all four tags [Typ]:, [UID]:, [DSF]: and
			// [TiF]: to set ErrorID to 0.
			bool myRet = false;
			HFCommand = 2;
			ClearVariable_ISO();
			if (SendTagString("id") == true)
				{
				myRet = ErrorID == 0;
				}
			return myRet;
			}



		private void ClearVariable_MIF()
			{
			fTyp_mif = "";
			fUID_mif = "";
			fUIDRev_mif = "";
			fErrorID = -1;
			}

		private void ClearVariable_ISO()
			{
			fTyp_iso = "";
			fUID_iso = "";
			fDSF_iso = "";
			fTiF_iso = "";
			fUIDRev_iso = "";
			fErrorID = -1;
			}


		/// <summary>
		/// Runs on a thread-pool thread, which only reads; the chunks collect on the UI thread
		/// until a CR arrives, and the next send clears anything left without one.
		/// </summary>
		private void SerialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
			{
			// ReadExisting returns whatever has arrived so far, which may be part of a line or
			// several lines.
			string data = SerialPort1.ReadExisting();
			// BeginInvoke relies on the handle from Init and does not wait, so closing the port
			// on the UI thread cannot block on this thread.
			this.BeginInvoke(new MethodInvoker(delegate
				{
				scanline += data;
				int pos = scanline.IndexOf('\r');
				if (pos >= 0)
					{
					// Removes every CR, not just the first, so "AB\rCD" becomes "ABCD"; scanline
					// is not reset here, so later chunks append to this text and raise it again at
					// the next CR.
					scanline = scanline.Replace("\r", "");
					// A chunk holding only a CR leaves an empty line and raises nothing.
					if (scanline.Length > 0)
						{
						MyDataReceivedAll(this, EventArgs.Empty);
						}
					}
				}));
			}


		private void DelayTimer_Tick(object sender, EventArgs e)
			{
			// Switching the timer off is the timeout signal that ends the wait loop in
			// SendTagString.
			DelayTimer.Enabled = false;
			}

		private void SetSerialPortInfo(string InfoText)
			{
			if (OnSerialPortInfo != null)
				{
				OnSerialPortInfo(this, InfoText);
				}
			}

		private void SetReaderText(string Direction, string data)
			{
			if (OnHFData != null)
				{
				OnHFData(this, Direction, data);
				}
			}

		/// <summary>
		/// Logs the line with direction "&lt;" before parsing it, so OnHFData handlers see the raw
		/// reply before the properties change.
		/// </summary>
		private void MyDataReceivedAll(object sender, EventArgs e)
			{
			SetReaderText("<", scanline);
			ComRecNeu(scanline);
			}


		private void ComRecNeu(string RecBuff)
			{
			if (RecBuff.Length > 0)
				{
				// Stopping the timer here ends the wait early, so a command returns as soon as one
				// line arrives.
				DelayTimer.Enabled = false;
				fReceiveStr = RecBuff;
				// CheckErrorID runs for every command before the field parsing, so a successful
				// UID parse replaces any parsed error code with 0.
				CheckErrorID(fReceiveStr);
				if(HFCommand == 2)
					{
					int TypPos = fReceiveStr.IndexOf("[Typ]:");
					int UIDPos = fReceiveStr.IndexOf("[UID]:");
					int DSFPos = fReceiveStr.IndexOf("[DSF]:");
					int TiFPos = fReceiveStr.IndexOf("[TiF]:");
					if (TypPos >= 0 & UIDPos >= 0 & DSFPos >= 0 & TiFPos >= 0)
						{
						// Each field spans from its tag's end to the next tag, and the type starts
						// at index 6, so the reply must begin with [Typ]: and keep this tag order,
						// or Substring gets a negative length and throws. For example, "[Typ]:X
						// [UID]:E004 [DSF]:00 [TiF]:01" gives "X", "E004", "00" and "01".
						fTyp_iso = fReceiveStr.Substring(6, UIDPos - 6).Trim();
						fUID_iso = fReceiveStr.Substring(UIDPos + 6, DSFPos - UIDPos - 6).Trim();
						fDSF_iso = fReceiveStr.Substring(DSFPos + 6, TiFPos - DSFPos - 6).Trim();
						fTiF_iso = fReceiveStr.Substring(TiFPos + 6).Trim();

						fUIDRev_iso = GetRevNr_ISO(fUID_iso);
						fErrorID = 0;
						}
					}
				if(HFCommand == 3)
					{
					int TypPos = fReceiveStr.IndexOf("[Typ]:");
					int UIDPos = fReceiveStr.IndexOf("[UID]:");
					if(TypPos >= 0 & UIDPos >= 0)
						{
						fTyp_mif = fReceiveStr.Substring(6, UIDPos - 6).Trim();
						// The MIF UID runs to the end of the line without Trim, so any trailing
						// spaces stay in it and count toward GetRevNr_MIF's length check.
						fUID_mif = fReceiveStr.Substring(UIDPos + 6);
						fUIDRev_mif = GetRevNr_MIF(fUID_mif);
						fErrorID = 0;
						}
					}
				}
			}

		private void CheckErrorID(string Input)
			{
			int iErr = Input.IndexOf("[ERR]:");
			if (iErr >= 0)
				{
				try
					{
					// Reads exactly four characters after the tag as a decimal number, so
					// "[ERR]:0012" gives 12; fewer than four characters or non-digits land in the
					// catch and give -1, without updating ErrorText.
					fErrorID = Convert.ToInt32(Input.Substring(iErr + 6, 4));
					fErrorText = Input;
					}
				catch (Exception)
					{
					fErrorID = -1;
					}
				}
			}

		/// <summary>
		/// Reverses the order of the first eight two-character pairs, so "0102030405060708" becomes
		/// "0807060504030201"; shorter input gives an empty string, and characters past index 15
		/// are dropped.
		/// </summary>
		private string GetRevNr_ISO(string tmpUID)
			{
			string myRet = "";
			if (tmpUID.Length >= 16)
				{
				myRet = tmpUID.Substring(14, 2) + tmpUID.Substring(12, 2) + tmpUID.Substring(10, 2) + tmpUID.Substring(8, 2) + tmpUID.Substring(6, 2) + tmpUID.Substring(4, 2) + tmpUID.Substring(2, 2) + tmpUID.Substring(0, 2);
				}
			return myRet;
			}

		/// <summary>
		/// Applies the same pair reversal as GetRevNr_ISO, to the MIF UID.
		/// </summary>
		private string GetRevNr_MIF(string tmpUID)
			{
			string myRet = "";
			if (tmpUID.Length >= 16)
				{
				myRet = tmpUID.Substring(14, 2) + tmpUID.Substring(12, 2) + tmpUID.Substring(10, 2) + tmpUID.Substring(8, 2) + tmpUID.Substring(6, 2) + tmpUID.Substring(4, 2) + tmpUID.Substring(2, 2) + tmpUID.Substring(0, 2);
				}
			return myRet;
			}

		/// <summary>
		/// BlockNr and BlockLength are read as hex. The loop looks for "[Bxx]:" markers with two
		/// uppercase hex digits, for every block from BlockNr through BlockNr plus BlockLength, and
		/// joins the eight characters after each marker it finds. For example, "0A" and "02" look
		/// for [B0A]:, [B0B]: and [B0C]:. Non-hex input throws FormatException, and a marker
		/// followed by fewer than eight characters makes Substring throw.
		/// </summary>
		public string GetSplitBlockData(string BlockNr, string BlockLength, string BlockData)
			{
			string myRet = "";
			int iBlockNr = Convert.ToInt32(BlockNr, 16);
			int iBlockLen = Convert.ToInt32(BlockLength, 16);
			int maxBlock = iBlockNr + iBlockLen;
			int iFind;
			for (int b = iBlockNr; b <= maxBlock; b++)
				{
				iFind = BlockData.IndexOf("[B" +  b.ToString("X2") + "]:");
				if(iFind >= 0)
					{
					myRet = myRet + BlockData.Substring(iFind + 6,8);
					}
				}
			return myRet;
			}

		/// <summary>
		/// Sends "iw[" BlockNr "," BlockLength "]" followed by the data, with the arguments
		/// inserted as given. It returns the raw reply, and ErrorID changes only if that reply has
		/// an [ERR]: tag.
		/// </summary>
		public string WriteTagBlock_ISO(string BlockNr, string BlockLength, string Blockdata)
			{
			string myRet = string.Empty;
			HFCommand = 11;
			if (SendTagString("iw[" + BlockNr + "," + BlockLength + "]" + Blockdata) == true)
				{
				myRet = fReceiveStr;
				}
			return myRet;
			}

		/// <summary>
		/// Sends for example "ir[00,02]"; GetSplitBlockData can pull [Bxx]: fields out of the
		/// returned text.
		/// </summary>
		public string ReadTagBlock_ISO(string BlockNr, string BlockLength)
			{
			string myRet = string.Empty;
			HFCommand = 10;
			if (SendTagString("ir[" + BlockNr + "," + BlockLength + "]") == true)
				{
				myRet = fReceiveStr;
				}
			return myRet;
			}

		/// <summary>
		/// Works like WriteTagBlock_ISO, with the "mw" prefix.
		/// </summary>
		public string WriteTagBlock_MIF(string BlockNr, string BlockLength, string Blockdata)
			{
			string myRet = string.Empty;
			HFCommand = 21;
			if (SendTagString("mw[" + BlockNr + "," + BlockLength + "]" + Blockdata) == true)
				{
				myRet = fReceiveStr;
				}
			return myRet;
			}

		/// <summary>
		/// Works like ReadTagBlock_ISO, with the "mr" prefix.
		/// </summary>
		public string ReadTagBlock_MIF(string BlockNr, string BlockLength)
			{
			string myRet = string.Empty;
			HFCommand = 20;
			if (SendTagString("mr[" + BlockNr + "," + BlockLength + "]") == true)
				{
				myRet = fReceiveStr;
				}
			return myRet;
			}

		private void SendFData_COM(char[] RData, int len)
			{
			SerialPort1.Write(RData, 0, RData.Length);
			}

		private bool SendTagString(string RData)
			{
			bool myRet = false;
				// With the port closed it returns false at once, and no OnHFData event is raised.
				if (Active == false)
					{
					return myRet;
					}
			SetReaderText(">",RData);
			// Clearing both buffers before writing keeps a late or partial earlier reply from
			// being taken as this command's answer.
			fReceiveStr = "";
			scanline = "";
			// CR is the reader's line end; the text logged above does not include it.
			RData = RData + "\r";
			SendFData_COM(RData.ToCharArray(), RData.Length - 1);
			DelayTimer.Enabled = true;
			// DoEvents lets the BeginInvoke from DataReceived and the timer tick run on this thread.
			// Other UI events can also run during the wait.
			while (DelayTimer.Enabled == true)
				{
				System.Windows.Forms.Application.DoEvents();
				}
			// Any non-empty reply counts as success, including one carrying an [ERR]: tag, so
			// callers must check ErrorID or the text.
			if (!string.IsNullOrEmpty(fReceiveStr))
				{
				myRet = true;
				}
			return myRet;
			}

		/// <summary>
		/// Sends a caller-built command with CR appended; HFCommand 99 means the reply is only
		/// stored, not split into fields.
		/// </summary>
		public string SendDataToReader(string Command)
			{
			string myRet = "";
			HFCommand = 99;
			if (SendTagString(Command) == true)
				{
				myRet = fReceiveStr;
				}
			return myRet;
			}


		private void Init()
			{
			// Forces a handle so BeginInvoke works without showing the form. Defaults are COM1 at
			// 9600 8N1, with DTR/RTS off until Active is set.
			this.CreateHandle();
			AddEvents();
			SerialPort1.BaudRate = 9600;
			SerialPort1.DataBits = 8;
			SerialPort1.Parity = System.IO.Ports.Parity.None;
			SerialPort1.StopBits = System.IO.Ports.StopBits.One;
			SerialPort1.DtrEnable = false;
			SerialPort1.RtsEnable = false;
			SerialPort1.PortName = "COM1";
			DelayTimer.Interval = 2000;
			}

		/// <summary>
		/// Stops the timer, closes the port through Active, which drops DTR and RTS and raises the
		/// disconnect notice, then disposes both objects and nulls them. After this, members that
		/// use SerialPort1 or DelayTimer throw NullReferenceException.
		/// </summary>
		private void DeInit()
			{
			DelayTimer.Enabled = false;
			Active = false;
			SerialPort1.Dispose();
			DelayTimer.Dispose();
			SerialPort1 = null;
			DelayTimer = null;
			}

		/// <summary>
		/// Encoding.ASCII turns every character above 0x7F into '?'.
		/// </summary>
		private byte[] ASCIIToByteArray(string str)
			{
			return Encoding.ASCII.GetBytes(str);
			}

		/// <summary>
		/// Bytes above 0x7F decode as '?'.
		/// </summary>
		public string ByteArrayToASCII(byte[] arr)
			{
			return Encoding.ASCII.GetString(arr, 0, arr.Length);
			}

		/// <summary>
		/// Sets each element to an empty string and keeps the array length.
		/// </summary>
		public void ClearStringArray(ref string[] src)
			{
			int i;
			for (i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
				{
				src[i] = "";
				}
			}

		public void ClearCharArray(ref char[] src)
			{
			int i;
			for (i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
				{
				// NullChar comes from the nested ControlChars class below.
				src[i] = ControlChars.NullChar;
				}
			}

		public void ClearByteArray(ref byte[] src)
			{
			int i;
			for (i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
				{
				src[i] = 0;
				}
			}

		/// <summary>
		/// Reverses single characters, unlike GetRevNr_ISO, which swaps pairs: "0102" becomes
		/// "2010".
		/// </summary>
		public string GetInverted(string Data)
			{
			string myRet = string.Empty;
			for (int i = Data.Length - 1; i >= 0; i--)
				{
				myRet = myRet + Data[i];
				}
			return myRet;
			}

		/// <summary>
		/// BStart and BStop are inclusive indexes, so bytes 01 AB 0F with 0 and 1 give "01AB".
		/// </summary>
		public string GetByteDataBufferToHex(byte[] Src, int BStart, int BStop)
			{
			string mystr = string.Empty;
			for (int i = BStart; i <= BStop; i++)
				{
				mystr = mystr + Src[i].ToString("X2");
				}
			return mystr;
			}

		/// <summary>
		/// Reads the same inclusive range from BStop down, so the example above gives "AB01".
		/// </summary>
		public string GetByteDataBufferToHexInverted(byte[] Src, int BStart, int BStop)
			{
			string mystr = string.Empty;
			for (int i = BStop; i >= BStart; i--)
				{
				mystr = mystr + Src[i].ToString("X2");
				}
			return mystr;
			}

		/// <summary>
		/// Converts the first DataLen bytes; a DataLen of 0 gives an empty string.
		/// </summary>
		public string GetByteBufferToHex(byte[] Src, int DataLen)
			{
			string mystr = string.Empty;
			for (int i = 0; i <= DataLen - 1; i++)
				{
				mystr = mystr + Src[i].ToString("X2");
				}
			return mystr;
			}

		/// <summary>
		/// Each character becomes its code in at least two uppercase hex digits, so "A1" gives
		/// "4131"; codes above 0xFF produce more than two digits.
		/// </summary>
		public string ASCIIToHex(string Input)
			{
			//String in Hex umwandeln
			StringBuilder sb = new StringBuilder();
			char c;
			for (int i = 0; i < Input.Length; i++)
				{
				c = Input[i];
				sb.Append(Convert.ToInt32(c).ToString("X2"));
				}
			return sb.ToString();
			}

		/// <summary>
		/// Reads two digits at a time and ignores a trailing odd digit, so "414" gives "A".
		/// </summary>
		public string HexToASCII(string Input)
			{
			//Hex in String umwandeln
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i <= Input.Length - 2; i += 2)
				{
				sb.Append(Convert.ToChar(Convert.ToByte(Input.Substring(i, 2), 16)));
				}
			return sb.ToString();
			}

		/// <summary>
		/// With base 16, Convert.ToInt32 reads eight-digit values whose top bit is set as negative:
		/// "FFFFFFFF" gives -1.
		/// </summary>
		public int HexToInt(string Input)
			{
			//Hex in Integer umwandeln Vorsicht, nicht positiv negativ beachtet!
			return Convert.ToInt32(Input, 16);
			}



		/// <summary>
		/// The array holds Length/2 bytes; odd-length input throws at the last lone digit, because
		/// Substring still asks for two characters there.
		/// </summary>
		public byte[] HexToByteArray(string input)
			{
			byte[] result;
			int index = 0;
			result = new byte[input.Length / 2];
			for (int i = 0; i <= input.Length - 1; i += 2)
				{
				result[index] = Convert.ToByte(input.Substring(i, 2), 16);
				index += 1;
				}
			return result;
			}

		/// <summary>
		/// Writes every byte as two uppercase hex digits, in array order.
		/// </summary>
		public string ByteToHex(byte[] src)
			{
			string myRet = string.Empty;
			for (int i = src.GetLowerBound(0); i <= src.GetUpperBound(0); i++)
				{
				myRet = myRet + src[i].ToString("X2");
				}
			return myRet;
			}

		public byte[] GetASCIIByte(string src)
			{
			return Encoding.ASCII.GetBytes(src);
			}

		/// <summary>
		/// Always returns 256 bytes, with unused ones left at zero. Each character is cast to byte,
		/// which keeps only its low eight bits, and input over 256 characters throws
		/// IndexOutOfRangeException.
		/// </summary>
		public byte[] GetASCIIByteFix(string src)
			{
			byte[] Buff = new byte[256];
			for (int i = 0; i <= src.Length - 1; i++)
				{
				Buff[i] = (byte)Convert.ToChar(src.Substring(i, 1));
				}
			return Buff;
			}

		public char[] GetASCIIChar(string src)
			{
			return src.ToCharArray();
			}

		#region helper
		/// <summary>
		/// Character constants; ClearCharArray uses NullChar.
		/// </summary>
		public sealed class ControlChars
			{

			public const char Back = '\u0008';

			public const char Cr = '\r';

			public const string CrLf = "\r\n";

			public ControlChars()
				{
				}

			public const char FormFeed = '\u000C';

			public const char Lf = '\n';

			public const string NewLine = "\r\n";

			public const char NullChar = '\0';

			public const char Quote = '\"';

			public const char Tab = '\t';

			public const char VerticalTab = '\u000B';
			}
		#endregion
		#endregion
	}
