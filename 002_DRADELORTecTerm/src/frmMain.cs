/*
 * Runs a serial terminal form. The user opens a COM port chosen by number, then picks or types a
 * command and sends it. Each send clears the receive state and the port buffers, may add "@" in
 * front and a CR at the end, writes the text, and then pumps the message loop until SendTimer is
 * disabled. That happens either when ComRec gets a reply line or when the timer ticks as a
 * timeout. Incoming text is gathered on the UI thread in scanline and split on CR, and each line
 * is logged and sorted into the read or the error counter. Settings come from Ini.Settings on load
 * and are written back when the form closes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DRADELORTecTerm
{
	public partial class frmMain : Form
	{

		string ErrorText = String.Empty;

		public frmMain()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Runs once scanline ends in CR. The RX label shows the length of the buffered text, not a
        /// line count. For "1.2:3\r[ERR]\r" the split gives "1.2:3", "[ERR]" and "", so ComRec runs
        /// twice and the trailing empty entry is skipped.
        /// </summary>
        public void MyDataReceivedCOM(object sender, EventArgs e)
        {
            RXToolStrip.Text = scanline.Length.ToString();
            // Text from SerialPort1_DataReceived ends in a CR, so each line it holds gives one
            // entry here.
            string[] RxLines = scanline.Split('\r');
            if (RxLines.Length != 0)
            {
                for (int s = 0; s < RxLines.Length; s++)
                {
                    if (RxLines[s] != "")
                    {
                        ComRec(RxLines[s]);
                        // ComRec has already emptied scanline. The loop still works on the RxLines
                        // copy, so the remaining lines are processed.
                        scanline = "";
                    }
                }
            }
            scanline = scanline.Trim();
            // RXCount counts completed CR-terminated batches, not single lines, so the two-line
            // example above adds only one.
            RXCount++;
            SetRXTXCountToToolStrip();
        }

		private void ErrorChange() {
            InfoAdd("ErrorChange: " + ErrorText);
		}

		string PinText = string.Empty;
		string TagString = string.Empty;
		string AppDir = string.Empty;
        string scanline = "";

		/// <summary>
		/// Disabling SendTimer here ends the wait loop in SendFString_COM, and a non-empty
		/// TagString tells that method a reply came. The first matching branch wins, so a line
		/// holding ".", ":" and "[ERR]" together counts as a read and not as an error. Lines that
		/// match neither are only logged.
		/// </summary>
		private void ComRec(string RecBuff) {
            int i = -1;
            if (RecBuff.Length >0)
			{
				SendTimer.Enabled = false;
				TagString = RecBuff;
                scanline = "";
                InfoAdd(RecBuff);

                //first time response after scan
                if (RecBuff.Contains(".") && RecBuff.Contains(":"))
                {
                    // The counter lives only in the label text, which frmMain_Load and
                    // btClearCounter_Click set to "0" before any parsing happens.
                    i = Convert.ToInt32(lbCounterR.Text);
                    i++;
                    lbCounterR.Text = i.ToString();
                    lbCounterR.Refresh();

                    //play sound signal
                    PlayAudio();
                }
                else if (RecBuff.Contains("[ERR]")) {
                    i = Convert.ToInt32(lbCounterN.Text);
                    i++;
                    lbCounterN.Text = i.ToString();
                    lbCounterN.Refresh();
                }
            }
		}


		private void ExitToolStripMenuItem_Click(object sender, EventArgs e) {
			Close();
		}

		private void InfoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MessageBox.Show("Sample Devices GmbH\r\nwww.sample-devices.example\r\n(c)2016 / (01.06.2016)..C\r\nDRADELOR TecTerm V1.1 (MultiPen)");
		}
		
		/// <summary>
		/// Joins the port names, each followed by CR. COM1 and COM3 give "COM1\rCOM3\r", and no
		/// ports gives an empty message.
		/// </summary>
		private string CheckComports_Ex()
		{
			string[] ports;
			string mtext = string.Empty;

			ports = System.IO.Ports.SerialPort.GetPortNames();

			for (int i = 0; i < ports.Length; i++)
			{
				mtext = mtext + ports[i] + "\r";
			}
			return mtext;
		}

		private void btComport_Click(object sender, EventArgs e)
		{
			MessageBox.Show(CheckComports_Ex());
		}


		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
            // The close is cancelled only when the user answers No.
            e.Cancel = (MessageBox.Show("Exit program ?", "Exit", MessageBoxButtons.YesNo) == DialogResult.No);
        }

		/// <summary>
		/// Ties the controls to the port state: Send and the connect box follow the open state, and
		/// the port number and settings can change only while the port is closed. Setting
		/// cbConnectCOM.Checked raises its CheckedChanged only when the value actually changes.
		/// </summary>
		private void EnableButton(bool active)
		{
			btSend.Enabled = active;
			ComBox.Enabled = !active;
			cbConnectCOM.Checked = active;
			btSetting.Enabled = !active;

            if (active) {
                ConnectToolStrip.Text = "Connect";
            } else {
                ConnectToolStrip.Text = "Disonnect";
            }
		}

		/// <summary>
		/// The port name comes from the number box, so value 3 opens "COM3". RTS and DTR are taken
		/// from their boxes before Open, so the lines are set as soon as the port opens.
		/// </summary>
		private void cbConnectCOM_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (cbConnectCOM.Checked) {
                    InfoAdd("Open Port " + ComBox.Value.ToString());
                    SerialPort1.PortName = "COM" +  ComBox.Value.ToString();
					SerialPort1.RtsEnable = cbRTSBox.Checked;
					SerialPort1.DtrEnable = cbDTRBox.Checked;
					SerialPort1.Open();
				}
				else {
                    InfoAdd("Close Port " + SerialPort1.PortName);
                    SerialPort1.Close();
				}
				EnableButton(SerialPort1.IsOpen);
				// Refreshes the pin indicators. When the port is closed it does nothing, so the
				// indicators keep their last values.
				Pinchange(null, null);
			}
			catch (Exception ex)
			{
                // On a failed open or close the port is closed again and the box is unchecked. If
                // the box was checked, that re-enters this handler's else branch, which logs a
                // second "Close Port" line and closes once more.
                InfoAdd(ex.Message);
                InfoAdd("Close Port " + ComBox.Value.ToString());
                SerialPort1.Close();
				cbConnectCOM.Checked = false;
			}
		}

		private void Pinchange(object sender, EventArgs e)
		{
			if (SerialPort1.IsOpen)
			{
				cbRTSInfo.Checked = SerialPort1.RtsEnable;
				cbDTRInfo.Checked = SerialPort1.DtrEnable;
				cbDSRInfo.Checked = SerialPort1.DsrHolding;
				cbCTSInfo.Checked = SerialPort1.CtsHolding;
				cbCDInfo.Checked = SerialPort1.CDHolding;
			}
		}

		/// <summary>
		/// Adds an entry and selects it, which scrolls the list to the newest line. Null or empty
		/// text is ignored. When the count passes 1000 the whole list is cleared, so the 1001st
		/// entry wipes everything, itself included. Errors are logged through this same method.
		/// </summary>
		private void InfoAdd(string Value) {
			try {
				if (String.IsNullOrEmpty(Value)) {
                    return;
				}
                ListBox1.Items.Add(Value);
				ListBox1.SelectedIndex = ListBox1.Items.Count - 1;
                if (ListBox1.Items.Count > 1000)
                {
                    ListBox1.Items.Clear();
				}
			}
			catch (Exception ex)
			{
				InfoAdd(ex.Message);
			}
		}

		string LoadFileDir = String.Empty;
		string SaveFileDir = String.Empty;
        int TXCount = 0;
        int RXCount = 0;

		/// <summary>
		/// Missing keys fall back to COM1, 9600 baud, a 4000 ms reply timeout, the program folder
		/// for both dialogs, sound off and a 100 ms command delay. AppDir must be set before this
		/// runs. Stored values must fit the ranges of the number boxes, such as 0 to 1000 for the
		/// command delay, or setting Value throws.
		/// </summary>
		private void ReadIni() {
			ComBox.Value = Ini.Settings.GetInt("Comport", 1);
			SerialPort1.BaudRate = Ini.Settings.GetInt("BaudRate", 9600);

			SendTimer.Interval = Ini.Settings.GetInt("DTimer", 4000);
            TimeOutToolStrip.Text = SendTimer.Interval.ToString();

			LoadFileDir = Ini.Settings.GetString("LoadFileDir", AppDir);
			SaveFileDir = Ini.Settings.GetString("SaveFileDir", AppDir);
            
            cbSound.Checked = Ini.Settings.GetBool("Sound", false);
            spCommandDelay.Value = Ini.Settings.GetInt("CommandDelay", 100);
		}

		/// <summary>
		/// Writes back the keys that ReadIni reads. DTimer holds the reply timeout, which may have
		/// been changed through TimeOutItem_Click.
		/// </summary>
		private void WriteIni() {
            Ini.Settings.SetValue("Comport", ComBox.Value);

            Ini.Settings.SetValue("DTimer", SendTimer.Interval);

            Ini.Settings.SetValue("BaudRate", SerialPort1.BaudRate);

            Ini.Settings.SetValue("LoadFileDir", LoadFileDir);
            Ini.Settings.SetValue("SaveFileDir", SaveFileDir);
            Ini.Settings.SetValue("Sound", cbSound.Checked);
            Ini.Settings.SetValue("CommandDelay", (int)spCommandDelay.Value);
		}

		private void LoadToolTip() {
			ToolTip1.SetToolTip(cbDTRBox, "Data Terminal Ready\r\npin 4 on RS232\r\nClick to toggle");
			ToolTip1.SetToolTip(cbRTSBox, "Request To Send\r\npin 7 on RS232\r\nClick to toggle");
			ToolTip1.SetToolTip(cbCTSInfo, "Clear To Send\r\npin 8 on RS232");
			ToolTip1.SetToolTip(cbDSRInfo, "Data Set Ready\r\npin 6 on RS232");
			ToolTip1.SetToolTip(cbDTRInfo, "Data Terminal Ready\r\npin 4 on RS232");
			ToolTip1.SetToolTip(cbRTSInfo, "Request To Send\r\npin 7 on RS232");
			ToolTip1.SetToolTip(cbCDInfo, "Carrier Detect\r\npin 1 on RS232");
		}

		/// <summary>
		/// Order matters here: AppDir is needed for ReadIni's defaults, and ReadIni supplies
		/// LoadFileDir, which GetCommandFile uses to find Command.txt. The counter labels are then
		/// set to "0" so ComRec can parse them.
		/// </summary>
		private void frmMain_Load(object sender, EventArgs e)
		{
			AppDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            ListBox1.Items.Clear();
			ReadIni();
			LoadToolTip();
            GetCommandFile();
            lbCounterR.Text = "0";
            lbCounterN.Text = "0";
		}

		/// <summary>
		/// Stopping the timer and continuous mode lets any running send loop end. The settings are
		/// saved before the port is closed.
		/// </summary>
		private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			SendTimer.Enabled = false;            
            cbConti.Checked = false;
			WriteIni();
			try {
				SerialPort1.Close();
			}
			catch (Exception ex) {
				InfoAdd(ex.Message);
			}
		}

		/// <summary>
		/// The timeout path: the wait in SendFString_COM ends with TagString still empty, so "no
		/// rx" is logged.
		/// </summary>
		private void SendTimer_Tick(object sender, EventArgs e)
        {
            SendTimer.Enabled = false;
        }

		/// <summary>
		/// Busy-waits while pumping messages, so replies and clicks are still handled during the
		/// pause. For MS = 100 it loops until TickCount is 100 past the start. Zero or negative
		/// values return at once.
		/// </summary>
		public void Delay(int MS)
		{
			int ThisMoment;
			if (MS <= 0)
			{
				return;
			}
			else
			{
				ThisMoment = System.Environment.TickCount;
				while (System.Environment.TickCount < ThisMoment + MS)
				{
					Application.DoEvents();
				}
			}
		}
        
		/// <summary>
		/// Only text before "/" is sent, and ";" separates several commands sent one after another.
		/// "a; b ;c / x" becomes "a; b ;c" and sends "a", "b" and "c" in that order. A leading
		/// empty part such as ";x" stops the split and sends ";x" unchanged. The text is read again
		/// on every pass, so edits take effect in continuous mode.
		/// </summary>
		private void btSend_Click(object sender, EventArgs e)
		{
			int p;
            string s = cbSendBox.Text;
			string SString = string.Empty;
			if (SerialPort1.IsOpen & !string.IsNullOrEmpty(s))
            {
				if (cbConti.Checked == true) {
                    // In continuous mode Send is hidden, which shows btStopConti at the same spot
                    // beneath it.
                    btSend.Visible = false;
				}
				try {
					btSend.Enabled = false;
					do {
						s = cbSendBox.Text;
						p = s.IndexOf("/");
						if (p>=0)
                        {
                            s = s.Substring(0, p);
                        }
                        s = s.Trim();
						p = s.IndexOf(";");
						if (p >= 0)
						{
							while (p>=0 )
							{
                                SString = s.Substring(0, p);
                                SString = SString.Trim();
								if (SString.Length > 0)
								{
                                    SendFString_COM(SString);
                                    s = s.Substring(p + 1);
                                    s = s.Trim();
									p = s.IndexOf(";");
                                }
                                else
                                {
                                    p = -1;
                                }
                                //last char
								if (p == -1 & s.Length > 0) SendFString_COM(s);
                            }
                        }
                        else SendFString_COM(s);

                        // Lets a click on Stop uncheck cbConti, which ends the do-while after the
                        // current pass.
                        Application.DoEvents();
                    } while (cbConti.Checked);
				} finally {
					btSend.Enabled = true;
				}
			}
		}

        private void SetRXTXCountToToolStrip() {
            // Shows the counts as "RX/TX", for example "5/7".
            RXTXCountToolStrip.Text = RXCount.ToString() + "/" + TXCount.ToString();
        }
        
        /// <summary>
        /// Writes the whole array and shows its length as the TX byte count of the last send. A
        /// write error is only logged, so the caller still waits for the full timeout.
        /// </summary>
        private void SendFData_COM(char[] RData, int len) {
			try {
                SerialPort1.Write(RData, 0, RData.Length);
                TXToolStrip.Text = RData.Length.ToString();
                TXCount++;
                SetRXTXCountToToolStrip();
            }  catch(Exception ex) {
                InfoAdd(ex.Message);
            }
		}

		public bool SendFString_COM(string RData) {
			bool result = false;
			ClearComData();
            ClearComBuffer();
            if (cbESC.Checked) {
                RData = "@" + RData;
            }
            if (cbCR.Checked) {
                RData += "\r";
            }
            
            InfoAdd("Send -> Reader:" + RData);
            SendFData_COM(RData.ToCharArray(), RData.Length - 1);
            // Enabling the timer starts the reply timeout. ComRec or SendTimer_Tick turns it off,
            // and that is the only way out of the loop below.
            SendTimer.Enabled = true;
            
            while (SendTimer.Enabled) {
                Application.DoEvents();
            }
			result = !string.IsNullOrEmpty(TagString);
            if (!result) {
                InfoAdd("no rx");
            }
            if (cbConti.Checked)
            {
                // In continuous mode each command is followed by the pause set in spCommandDelay,
                // in milliseconds, before the next one.
                Delay(Convert.ToInt32(spCommandDelay.Value));
            }
            return result;
		}

		private void ClearComBuffer() {
			if (SerialPort1.IsOpen) {
				SerialPort1.DiscardInBuffer();
				SerialPort1.DiscardOutBuffer();
			}
		}

		private void ClearComData() {
            TagString = "";
            scanline = "";
        }

		/// <summary>
		/// Runs on a worker thread. PinText keeps the name of the last event. Invoke runs Pinchange
		/// on the UI thread and blocks until it has finished.
		/// </summary>
		private void SerialPort1_PinChanged(object sender, SerialPinChangedEventArgs e) {
			switch (e.EventType)
			{
				case SerialPinChange.Break:
					PinText = "Break";
					break;
				case SerialPinChange.CDChanged:
					PinText = "CDChange";
					break;
				case SerialPinChange.CtsChanged:
					PinText = "CtsChange";
					break;
				case SerialPinChange.DsrChanged:
					PinText = "DsrChange";
					break;
				case SerialPinChange.Ring:
					PinText = "Ring";
					break;
			}
			this.Invoke(new EventHandler(Pinchange));
		}

		private void SerialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e) {
            // DataReceived runs on a worker thread, not the UI thread, and only reads here.
            // BeginInvoke gathers the text on the UI thread until it ends in a CR, then passes the
            // lines on, so "ab" followed by "c\r" becomes "abc". It does not wait for the UI.
            string data = SerialPort1.ReadExisting();
            BeginInvoke(new MethodInvoker(delegate {
                scanline = scanline + data;
                if (scanline.EndsWith("\r")) {
                    if (scanline.Trim().Length > 0) {
                        // MyDataReceivedCOM runs on the UI thread, because it touches controls.
                        MyDataReceivedCOM(this, EventArgs.Empty);
                    }
                }
            }));
		}

		private void SerialPort1_ErrorReceived(object sender, SerialErrorReceivedEventArgs e) {
		}

		/// <summary>
		/// Copies the current port settings into frmConfig and takes them back only on OK. This
		/// button is enabled only while the port is closed, see EnableButton.
		/// </summary>
		private void btSetting_Click(object sender, EventArgs e)
		{            
            var mconfig = new frmConfig();
            mconfig.SetComportSetting(SerialPort1);
            if (mconfig.ShowDialog() == DialogResult.OK) {
                mconfig.GetComportSettings(ref SerialPort1);
			}
			if (mconfig != null) {
                mconfig.Dispose();
                mconfig = null;
			}
		}

		/// <summary>
		/// Edits the reply timeout, which is SendTimer.Interval, through frmInput's number box and
		/// shows it in the status strip. Timer.Interval does not accept values below 1.
		/// </summary>
		private void TimeOutItem_Click(object sender, EventArgs e)
		{            
			var minput = new frmInput();
            minput.spCommandDelay.Value = SendTimer.Interval;
            if (minput.ShowDialog() == DialogResult.OK) {
                SendTimer.Interval = (int)minput.spCommandDelay.Value;
                TimeOutToolStrip.Text = SendTimer.Interval.ToString();
			}
			if (minput != null) {
                minput.Dispose();
                minput = null;
			}
        }

        /// <summary>
        /// Plays a sound through the Windows winmm library. The flags below are passed to that call
        /// as they stand.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);

        [Flags]
        public enum PlaySoundFlags : int
        {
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
        /// Plays Laser.wav from the program folder, only when Sound is checked. SND_ASYNC returns
        /// at once, so the UI does not wait for playback.
        /// </summary>
        internal void PlayAudio() {
            if (cbSound.Checked)
            {
                try
                {
                    PlaySound(AppDir + "\\Laser.wav", IntPtr.Zero, PlaySoundFlags.SND_ASYNC);
                }
                catch (Exception ex)
                {
                    InfoAdd(ex.Message);
                }
            }
        }

		private void cbRTSBox_CheckedChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Click fires after Checked has toggled, so the new state is applied to the port. It is
		/// set even while the port is closed, and the connect handler also copies the box state at
		/// open.
		/// </summary>
		private void cbRTSBox_Click(object sender, EventArgs e)
		{
			if (cbRTSBox.Checked == true) {
				SerialPort1.RtsEnable = true;
                InfoAdd("RTS On");
            } else {
				SerialPort1.RtsEnable = false;
                InfoAdd("RTS OFF");
            }
			PinText = "RTSClick";
			Pinchange(null, null);
		}

		/// <summary>
		/// Works the same way as cbRTSBox_Click, but for the DTR line.
		/// </summary>
		private void cbDTRBox_Click(object sender, EventArgs e)
		{
			if (cbDTRBox.Checked == true) {
				SerialPort1.DtrEnable = true;
                InfoAdd("DTR On");
            } else {
				SerialPort1.DtrEnable = false;
                InfoAdd("DTR OFF");
            }
			PinText = "DTRClick";
			Pinchange(null, null);
		}

		private void SendBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == ControlChars.Cr)
			{
                btSend_Click(null, null);
			}
		}

        
		private void button1_Click(object sender, EventArgs e)
		{
            String text;
			text = "\rTester\rLast \r";
			text = text.Replace("\r", "");            
            InfoAdd(text);

		}
		/// <summary>
		/// File.CreateText replaces any file of that name. Each list entry is written as one line.
		/// </summary>
		private void WriteListBoxToNewFile(string filename)
        {
            StreamWriter logfile = File.CreateText(filename);
            logfile.BaseStream.Seek(0, SeekOrigin.Begin);
            
            for (int i = 0; i <= ListBox1.Items.Count - 1; i++)
            {
                logfile.WriteLine(ListBox1.Items[i].ToString());
            }
            logfile.Close();
        }
        
        private void WriteListBoxToFile(string filename)
        {
            FileStream FS = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write);
            StreamWriter logfile = new StreamWriter(FS);
            logfile.BaseStream.Seek(0, SeekOrigin.Begin);

            for (int i = 0; i <= ListBox1.Items.Count - 1; i++)
            {
                logfile.WriteLine(ListBox1.Items[i].ToString());
            }
            logfile.Close();
            FS.Close();
        }

		/// <summary>
		/// If the file is missing, the combo box is left as it is. Otherwise each line of the file
		/// becomes one item, and the first item is selected so it shows as the current command.
		/// </summary>
		private void GetFileListeIfExists(ref ComboBox MyBox, string filename) {
			if (!File.Exists(filename)) {
                return;
            }            
            var logfile = System.IO.File.OpenText(filename);
            MyBox.Items.Clear();
            while (!logfile.EndOfStream)
            {
                MyBox.Items.Add(logfile.ReadLine());
            }
            logfile.Close();
			if (MyBox.Items.Count > 0)
            {
                MyBox.SelectedIndex = 0;
            }
        }
		private void GetFileListeEx(ref ComboBox MyBox, string filename) {
            FileStream FS = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            var logfile = new StreamReader(FS);
            logfile.BaseStream.Seek(0, SeekOrigin.Begin);

            MyBox.Items.Clear();
            while (!logfile.EndOfStream)
            {
                MyBox.Items.Add(logfile.ReadLine());
            }
            logfile.Close();
            FS.Close();
        }

		/// <summary>
		/// Loads the default Command.txt from the last load folder at startup.
		/// </summary>
		private void GetCommandFile() {
            string filename = LoadFileDir + "\\Command.txt";
            GetFileListeIfExists(ref cbSendBox, filename);
        }
        /// <summary>
        /// Remembers the chosen folder for the next dialog and for WriteIni.
        /// </summary>
        private void btLoadCommands_Click(object sender, EventArgs e)
        {
            OFileDialog1.InitialDirectory = LoadFileDir;
            OFileDialog1.FileName = "Command.txt";
            if (OFileDialog1.ShowDialog() == DialogResult.OK)
            {
                GetFileListeIfExists(ref cbSendBox, OFileDialog1.FileName);
                LoadFileDir = Path.GetDirectoryName(OFileDialog1.FileName);
            }
        }

		/// <summary>
		/// Saves the log to the chosen file and remembers the folder for the next dialog and for
		/// WriteIni.
		/// </summary>
		private void btSaveFile_Click(object sender, EventArgs e)
		{
			SFileDialog1.InitialDirectory = SaveFileDir;
			if (SFileDialog1.ShowDialog() == DialogResult.OK) {
				WriteListBoxToNewFile(SFileDialog1.FileName);
                SaveFileDir = Path.GetDirectoryName(SFileDialog1.FileName);
            }
        }

		private void btClearListBox_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Clear Listbox ?", "Info", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                ListBox1.Items.Clear();
            }
        }

		/// <summary>
		/// Opens the command manual PDF from the program folder with the program Windows has set
		/// for it. Errors are shown in a message box.
		/// </summary>
		private void btManual_Click(object sender, EventArgs e)
		{

            string filename = AppDir + "\\[TLB-30-Commands].pdf";
            try
            {
                Process.Start(filename);                
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

		private void cbSound_CheckedChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Unchecking cbConti ends the send loop after its current pass, and showing Send covers
		/// the stop button again. The uncheck raises cbConti_CheckedChanged, which calls this
		/// method once more. That second run changes nothing.
		/// </summary>
		private void btStopConti_Click(object sender, EventArgs e)
		{
            cbConti.Checked = false;
			btSend.Visible = true;
        }

		/// <summary>
		/// Sends unchecking by hand through the same path as the Stop button, so Send reappears
		/// either way.
		/// </summary>
		private void cbConti_CheckedChanged(object sender, EventArgs e)
		{
			if (!cbConti.Checked)
			{
                btStopConti_Click(null, null);
            }
        }

		private void DelayTimer_Tick(object sender, EventArgs e)
		{

		}

		private void spCommandDelay_ValueChanged(object sender, EventArgs e)
		{

        }

		private void btClearCounter_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Clear Counter ?", "Info", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                lbCounterR.Text = "0";
                lbCounterN.Text = "0";
			}
		}

		/// <summary>
		/// Enter in the command box sends the command, just like the button. btSend_Click does not
		/// use its arguments, so nulls are passed.
		/// </summary>
		private void cbSendBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == ControlChars.Cr) {
                btSend_Click(null, null);
			}
        }

        /// <summary>
        /// Named character constants. The form uses Cr from here to detect the Enter key.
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

            public ControlChars()
            {
            }
        }
    }
}
