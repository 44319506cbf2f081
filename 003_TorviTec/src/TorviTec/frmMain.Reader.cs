/*
 * Runs a serial-connected reader handheld from a WinForms form. Button handlers set
 * MultiPenCommand, build short text commands and send them through SendFString_COM; the reply is
 * then routed by that value. Reply bytes arrive on the serial worker thread and are posted to the
 * UI thread. There they collect in scanline, are split on carriage returns and go line by line to
 * ComRec, which logs them, parses version, memory and configuration replies and advances the NFC
 * state held in myNFCTag. RTimer and NFCWriteTimer are one-shot timers: the first retries parsing
 * of a partial line, the second turns a stored payload into 8-character block writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Media;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Ports;
using System.Management;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Threading;


using System.Diagnostics;



namespace TorviTec
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Index 0 restores the default cursor and 1 shows the wait cursor. Any other value leaves
        /// the cursor as it is.
        /// </summary>
        public void SetCursor(int Index)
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

        /// <summary>
        /// Shared handler for several command buttons: the sender's Tag (1 to 10) picks the
        /// command. The body repeats while cbConti is checked. Cases 2 to 10 uncheck it, so only
        /// tag 1, or a tag with no case, can repeat.
        /// </summary>
        private void btReadTransponder_Click(object sender, EventArgs e)
        {
            // Resets myNFCTag before every run so the nfc1/nfc2/nfc3 branches in ComRec start from
            // the state Clear leaves.
            myNFCTag.Clear();
            // A leftover IsNoCheck would make ComRec drop the next reply line. IsSonder is cleared
            // so a version reply does not send an extra "td".
            IsNoCheck = false;
            IsSonder = false;
            // Default route for replies until one of the cases below overrides it.
            MultiPenCommand = "sv";

            // Stops any pending retry of buffered data so it does not run in the middle of the new
            // command.
            RTimer.Enabled = false;
            // Value 1 sends log lines to the information list and keeps ComRec out of its
            // configuration branch, which handles InfoCommand 2.
            InfoCommand = 1;

            // Runs after the state resets, so a click without a connection still clears the NFC
            // and flag state.
            if (!SerialPort1.IsOpen)
            {
                MessageBox.Show("Please connect first.");
                return;
            }

            // Convert.ToInt32 turns a null Tag into 0, which matches no case. A Tag that is not
            // numeric throws here, before the try block.
            int MyIndex = Convert.ToInt32(((Control)sender).Tag);
            string MyText = ((Control)sender).Text;

            InfoAddEx("> " + MyText,InfoCommand);
            
            
            // The finally re-enables the buttons and restores the cursor however the loop ends,
            // including on an exception.
            try
            {
                do
                {

                    // Reset on each pass. ComRec clears it on errors or NO TAG, and its finally
                    // plays the sound only while the flag is still true.
                    IsSound = true;
                    TagCount = 0;
                    switch (MyIndex)
                    {
                        case 1: //Get Tag / Transponder
                            // MultiPenCommand is set before the send so that replies arriving
                            // afterwards are routed by the new value.
                            MultiPenCommand = "td";
                            SetCursor(1);
                            EnableButtonEx(false);

                            //Send Command to DL
                            SendFString_COM("td", false, 0, true);

                            break;
                        case 2: //Get List of Tags
                            // Clears the log before the list arrives. ComRec skips the tag-type
                            // line for "md", so the list is not interleaved with type lines.
                            InfoAddEx("Get the Transponder-List",InfoCommand);
                            MultiPenCommand = "md";
                            IsSound = false;
                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            InfoBox.Items.Clear();
                            SendFString_COM("md", false, 0, true);
                            break;
                        case 3: //Erase Memory
                            MultiPenCommand = "me";

                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            // On No nothing is sent, but the finally still re-enables the buttons.
                            DialogResult result1 = MessageBox.Show("Do you want to erase the Transponder-List ?", "Erase Memory", MessageBoxButtons.YesNo);
                            if (result1 == DialogResult.Yes)
                            {
                                SetCursor(1);
                                SendFString_COM("me", false, 0, true);
                            }
                            break;
                        case 4: //Get Memory Status
                            MultiPenCommand = "ms";

                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            SetCursor(1);
                            SendFString_COM("ms", false, 0, true);
                            break;
                        case 5: //Get Softwareversion
                            MultiPenCommand = "sv";

                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            SetCursor(1);
                            SendFString_COM("sv", false, 0, true);
                            break;
                        case 6: //Set Time
                            MultiPenCommand = "st";

                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            SetCursor(1);
                            // The command is "st" plus whatever GetTimeStr formats, for example
                            // "st " followed by the time text.
                            SendFString_COM("st " + GetTimeStr(), false, 0, true);
                            break;
                        case 7: //Set Date
                            MultiPenCommand = "sd";

                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            SetCursor(1);
                            SendFString_COM("sd " + GetDateStr(), false, 0, true);
                            break;

                        case 8: //Get last read Tag / Transponder
                            MultiPenCommand = "mr";

                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            SetCursor(1);
                            SendFString_COM("mr", false, 0, true);
                            break;
                        case 9: //Read NFC
                            IsSound = false;
                            EnableButtonEx(false);
                            cbConti.Checked = false;
                            SetCursor(1);

                            // With "nfc1", ComRec stores the next non-error reply as
                            // myNFCTag.TagID and sets Start. That flag later lets the "nfc2" reply
                            // lines be collected.
                            MultiPenCommand = "nfc1";
                            SendFString_COM("td", false, 0, true);

                            // On a Bluetooth link this waits through Delay(1000) so the reply can
                            // reach TagString before it is inspected below.
                            if (IsBluetooth)
                            {
                                Delay(1000);
                            }

                            // TagString holds the last raw reply set by MyDataReceivedCOM or
                            // ComRec. If it is empty, this case logs nothing.
                            if (!String.IsNullOrEmpty(TagString))
                            {
                                if (TagString.Contains("[TAG]"))
                                {
                                    // Only a tag whose third dash-separated field is "42" counts
                                    // as NFC.
                                    if (IsNFCTag(TagString))
                                    {
                                        MultiPenCommand = "nfc2";
                                        InfoAddEx("Read NdefMessage...", 1);
                                        // BlockAnzahl is written as two uppercase hex digits. For
                                        // example, 16 gives "tr 00 10". The reply lines feed
                                        // myNFCTag.ReceiveStr until a line containing "." sets
                                        // End.
                                        SendFString_COM("tr 00 " + BlockAnzahl.ToString("X2"), false, 0, true);
                                        if (IsBluetooth)
                                        {
                                            Delay(1000);
                                        }
                                    }
                                    else
                                    {
                                        InfoAddEx("No NFC Tag found", 1);
                                    }
                                }
                                else
                                {
                                    InfoAddEx("No NFC Tag found", 1);
                                }
                            }
                            break;
                        case 10: //Write NFC
                            IsSound = false;
                            EnableButtonEx(false);
                            cbConti.Checked = false;

                            SetCursor(1);

                            MultiPenCommand = "nfc1";
                            SendFString_COM("td", false, 0, true);

                            if (!String.IsNullOrEmpty(TagString))
                            {
                                // Write mode only checks that the reply is not the "[ERR]: NO TAG"
                                // error. It then reads the fixed range "tr 00 10" under "nfc2".
                                if (!TagString.Contains("[ERR]: NO TAG"))
                                {
                                    MultiPenCommand = "nfc2";
                                    // Schaue ob DRADELOR-NFC oder Fremde vorhanden ist
                                    SendFString_COM("tr 00 10", false, 0, true);
                                }
                                else
                                {
                                    InfoAddEx("No NFC Tag found", 1);
                                }
                            }


                            break;
                    }

                    // at end of processing
                    Application.DoEvents();

                    // Pauses 100 ms between continuous reads. The loop condition is read again
                    // afterwards, so unchecking cbConti during DoEvents stops the repetition.
                    if (cbConti.Checked)
                    {
                        Delay(100);
                    }

                } while (cbConti.Checked);
            }
            finally
            {
                EnableButtonEx(true);
                SetCursor(0);
            }
        }

        /// <summary>
        /// When isnfc is false, Data is only logged. When it is true, Data is logged, may be opened
        /// in the default browser, and is kept in NFCText.
        /// </summary>
        private void myNFCTagReadData(object sender, string Data, Boolean isnfc)
        {
            if (isnfc) // NE-Standard
            {
                InfoAddEx("NFC found",1);
                InfoAddEx(Data, 1);

                if (cbAutoOpenHTML.Checked)
                {
                    Uri nfcUri;
                    // TryCreate with UriKind.Absolute rejects relative text, and the scheme test
                    // limits Process.Start to http and https addresses. Other schemes or file
                    // paths read from a tag are not launched.
                    if (Uri.TryCreate(Data, UriKind.Absolute, out nfcUri)
                        && (nfcUri.Scheme == Uri.UriSchemeHttp || nfcUri.Scheme == Uri.UriSchemeHttps))
                    {
                        System.Diagnostics.Process.Start(nfcUri.AbsoluteUri);
                    }
                }

                // Only NFC payloads replace NFCText. Non-NFC messages leave the previous value in
                // place.
                NFCText = Data;
            }
            else
            {
                InfoAddEx(Data, 1);
            }
        }

        /// <summary>
        /// Only stores the payload and start block and starts the one-shot timer; the "tw" commands
        /// are sent from NFCWriteTimer_Tick.
        /// </summary>
        private void myNFCWriteData(object sender, string Data, string Blocknr, string Blocklength)
        {
            tmpNFCCommand = Data;
            tmpNFCBlock = Blocknr;
            // Tick clears Enabled first, so each Enable gives one write pass. If the timer is
            // already pending, the pass uses whichever payload and block were stored last.
            NFCWriteTimer.Enabled = true;
        }

        /// <summary>
        /// Sends the string with the same arguments as the button commands.
        /// </summary>
        private void SendDataToNFC(String nfcdata)
        {
            SendFString_COM(nfcdata, false, 0, true);
        }

        /// <summary>
        /// Appends "00" pairs until the length is a multiple of 8. For example, "ABCDEF" (6)
        /// becomes "ABCDEF00". "0102030405" (10) gains three pairs and becomes 16 characters. Input
        /// already a multiple of 8 comes back unchanged. If anything throws, the catch returns the
        /// unpadded input held in myresult.
        /// </summary>
        private String GetFillUp(String data)
        {
            String myresult = data;
            try
            {
                do
                {

                    if (data.Length % 8 == 0)
                    {
                        myresult = data;
                        break;
                    }
                    data = data + "00";
                } while (true);
            }
            catch (Exception)
            {

            }
            return myresult;
        }

        private void CheckNFCData(String tagString)
        {
            int MyLength = tagString.Length;
            char[] MyChar = tagString.ToCharArray();

        }

        private void InfoItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("SYRAVO Transponder Technology GmbH\r\nwww.syravo.example\r\n(c)2017 / (19.01.2017 1931)\r\nDRADELOR MultiPen V1.4\r" + GetTimeDate());
        }

        private void btClearList_Click(object sender, EventArgs e)
        {
            InfoBox.Items.Clear();
        }

        private void bar1_ItemClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// FileMode.Create truncates an existing file or creates a new one, so earlier contents are
        /// replaced.
        /// </summary>
        private void WriteListBoxToFile(String filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            StreamWriter writer = new StreamWriter(fs);
            writer.BaseStream.Seek(0, SeekOrigin.Begin);
            for (int i = 0; i < InfoBox.Items.Count; i++)
            {
                // WriteLine(object) writes each item's ToString text as one line.
                writer.WriteLine(InfoBox.Items[i]);
            }
            // Closing the writer flushes its buffer into fs and closes fs too, before the explicit
            // fs.Close.
            writer.Close();
            fs.Close();
        }

        private void btSaveList_Click(object sender, EventArgs e)
        {
            // show dialog to save
            SFileDialog1.InitialDirectory = SaveFileDir;
            // SaveFileDir is updated only after OK and after the file has been written, so the
            // next dialog opens in the folder last saved to.
            if (SFileDialog1.ShowDialog() == DialogResult.OK)
            {
                WriteListBoxToFile(SFileDialog1.FileName);
                SaveFileDir = Path.GetDirectoryName(SFileDialog1.FileName);
            }
        }

        private void comboBoxItem1_ComboBoxTextChanged(object sender, EventArgs e)
        {
        }

        private void comboBoxItem1_TextChanged(object sender, EventArgs e)
        {

        }

        private void comboBoxItem1_SubItemsChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {

        }

        private void comboBoxItem1_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// SendTimeout is kept as a string. It is parsed with Convert.ToInt32 to fill the dialog,
        /// and the chosen value is shown in the button text, for example "Send Timeout(250)".
        /// </summary>
        private void btSendTimeout_Click(object sender, EventArgs e)
        {
            frmInput MyForm = new frmInput();
            MyForm.spCommandDelay.Value = Convert.ToInt32(SendTimeout);
            if (MyForm.ShowDialog(this) == DialogResult.OK)
            {
                SendTimeout = MyForm.spCommandDelay.Value.ToString();
                btSendTimeout.Text = "Send Timeout(" + SendTimeout + ")";
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // explicitly.
            if (MyForm != null)
            {
                MyForm.Dispose();
                MyForm = null;
            }
        }

        private void SendTimer_Tick(object sender, EventArgs e)
        {
            // Disables itself on the first tick. MyDataReceivedCOM also stops this timer whenever
            // reply data arrives, so a tick happens only if no data came while it was enabled.
            SendTimer.Enabled = false;
        }

        /// <summary>
        /// Runs on the serial port's worker thread, which only reads. BeginInvoke appends the new
        /// text to scanline and runs MyDataReceivedCOM on the UI thread, where controls and timers
        /// may be touched, without making this thread wait for it.
        /// </summary>
        private void SerialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Reading happens on the worker thread, and the captured text travels in the closure.
            // BeginInvoke runs posted delegates in posting order, so chunks are appended to
            // scanline in arrival order.
            string data = ((SerialPort)sender).ReadExisting();

            MethodInvoker mi = delegate()
            {
                scanline += data;
                MyDataReceivedCOM(sender, e);
            };
            BeginInvoke(mi);
        }

        /// <summary>
        /// Runs on the UI thread for each received chunk. TagString gets the whole buffer before
        /// any splitting, so code that polls TagString sees the raw text, which may hold several
        /// lines. Without cbExtra the text is only logged, ComRec never runs and no NFC state
        /// advances.
        /// </summary>
        public void MyDataReceivedCOM(object sender, EventArgs e)
        {
            SendTimer.Enabled = false;

            // Signals cancellation on tokenSource's token each time data arrives, before parsing.
            tokenSource.Cancel();
            
            TagString = scanline;

            if (cbExtra.Checked)
            {

                // Only '\r' separates lines. A '\n' that follows it stays at the front of the next
                // segment, and ComRec's Contains tests still find their markers.
                String[] result = scanline.Split('\r');
                if (result.Length > 2) // Receive-Buffer-Overflow (32)
                {
                    // Two or more '\r' characters in the buffer: every non-empty segment goes to
                    // ComRec, including a trailing fragment. For example, "A\rB\rC" sends "A", "B"
                    // and "C". "A\rB\r" sends "A" and "B".
                    for (int i = 0; i < result.Length; i++)
                    {
                        if (result[i] != "")
                        {
                            ComRec(result[i]);

                            // Cleared inside the loop, but later passes still read from the result
                            // array.
                            scanline = "";
                        }
                    }
                }
                else
                {
                    // At most one '\r': only the text before it is handled. For example, "AB\rC"
                    // sends "AB" and leaves "C" in scanline.
                    int sIndex = scanline.IndexOf('\r');
                    if (sIndex >= 0)
                    {
                        String MyPoint = scanline.Substring(0, sIndex);
                        scanline = scanline.Remove(0, (sIndex + 1));

                        if (!String.IsNullOrEmpty(MyPoint))
                        {
                            ComRec(MyPoint);
                        }
                        else
                        {
                            // An empty first line, as in "\rX", or a buffer with no '\r' at all
                            // starts RTimer, whose tick retries through CheckReceiveDataExtra.
                            RTimer.Enabled = true;
                        }

                    }
                    else
                    {
                        RTimer.Enabled = true;                       
                    }
                }
            }
            else
            {
                scanline = "";
                InfoAddEx(TagString, InfoCommand);
            }
        }

        /// <summary>
        /// Called from RTimer_Tick. It needs at least one '\r'. "AB\r" splits to ["AB",""], sends
        /// "AB" to ComRec and clears scanline. "AB" alone stays buffered until more data arrives.
        /// </summary>
        public void CheckReceiveDataExtra()
        {
            String[] result = scanline.Split('\r');
            if (result.Length > 1) // Receive Data exists
            {
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i] != "")
                    {
                        ComRec(result[i]);
                        scanline = "";
                    }
                }
            }
        }

        /// <summary>
        /// Reads the hex count between the first ':' and the first "of". For example, "Memory
        /// Status: 1A of 200 b" yields "1A", which is 26. It returns 0 when the marker or any
        /// delimiter is missing.
        /// </summary>
        private int GetTransponderAnzahl(String input)
        {
            int result = 0;
            if (input.Contains("Memory Status:"))
            {
                int posColon = input.IndexOf(":");
                int posOf = input.IndexOf("of");
                int posB = input.IndexOf("b");
                if (posColon >= 0 && posOf >= 0 && posB >= 0)
                {
                    result = Convert.ToInt32(input.Substring(posColon + 1, posOf - posColon - 1).Trim(), 16);
                }
            }
            return result;
        }

        /// <summary>
        /// The checks run in a fixed order. The one-line skip comes first, then configuration mode,
        /// then error, version and memory replies, which each return early, then the NFC states,
        /// and last the optional tag type. The finally plays the sound after early returns too,
        /// with IsSound as left by earlier code.
        /// </summary>
        private void ComRec(String RecBuff)
        {
            try
            {
                // Drops exactly one line without logging or parsing it. This is the line that
                // follows the internal "td" sent in the version branch below.
                if (IsNoCheck)
                {
                    IsNoCheck = false;
                    return;
                }

                TagString = RecBuff;
                InfoAddEx(TagString, InfoCommand);

                // In configuration mode only "cr 08" and "cr 09" replies are parsed; the text
                // after the first ':' is passed on. For example, "[C08]:1F" passes "1F" to
                // SetReaderBits.
                if (InfoCommand == 2) // Configuration
                {
                    if (MultiPenCommand == "cr 08" && RecBuff.Contains("[C08]:"))
                    {
                        String readerBits = RecBuff.Substring(RecBuff.IndexOf(":") + 1);
                        SetReaderBits(readerBits);
                    }
                    if (MultiPenCommand == "cr 09" && RecBuff.Contains("[C09]:"))
                    {
                        String readerCheckBits = RecBuff.Substring(RecBuff.IndexOf(":") + 1);
                        SetReaderCheckBits(readerCheckBits);
                    }
                    return;
                }

                // This test must come before the general "[ERR]" test, because "[ERR]:000" also
                // contains "[ERR]". Here it counts as success and keeps the sound on.
                if (RecBuff.Contains("[ERR]:000"))
                {
                    InfoAddEx("- NO ERROR - ", InfoCommand);
                    return;
                }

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

                // The whole line becomes the version text. With IsSonder set, "td\r" is written
                // straight to the port instead of through SendFString_COM, and IsNoCheck hides the
                // next line.
                if (RecBuff.Contains("[SNR]"))
                {
                    VersionNr = TagString;
                    lbVersion.Text = VersionNr;
                    if (IsSonder)
                    {
                        SerialPort1.Write("td\r");
                        IsNoCheck = true;
                    }
                    return;
                }

                // The count sits between the first '(' and "of", and the maximum between "of" and
                // the first 'b', both in hex. For example, "[MEM] (1A of 3E8 b)" logs "Count of
                // Tags: 26 of 1000". Text that is not hex makes Convert.ToInt32 throw; with no
                // catch, the exception leaves after the finally.
                if (RecBuff.Contains("[MEM]"))
                {
                    int posStart = RecBuff.IndexOf("(");
                    int posOf = RecBuff.IndexOf("of");
                    int posB = RecBuff.IndexOf("b");
                    if (posStart >= 0 && posOf >= 0 && posB >= 0)
                    {
                        String countStr = RecBuff.Substring(posStart + 1, posOf - posStart - 1).Trim();
                        String maxStr = RecBuff.Substring(posOf + 2, posB - posOf - 2).Trim();
                        int count = Convert.ToInt32(countStr, 16);
                        int max = Convert.ToInt32(maxStr, 16);
                        InfoAddEx("Count of Tags: " + count.ToString() + " of " + max.ToString(), InfoCommand);
                    }
                    return;
                }

                // The first usable reply under "nfc1" becomes the tag ID and marks the exchange as
                // started. The return skips the tag-type line for it.
                if (MultiPenCommand == "nfc1" && myNFCTag != null)
                {
                    IsSound = false;
                    if (!String.IsNullOrEmpty(TagString) && !TagString.Contains("[ERR]: NO TAG"))
                    {
                        myNFCTag.Start = true;
                        myNFCTag.TagID = TagString;
                        return;
                    }
                }

                // Lines count only after nfc1 has set Start. A line containing "." marks the end
                // of the read and turns the sound back on. There is no return, so the tag-type
                // step below can still run.
                if (MultiPenCommand == "nfc2")
                {
                    IsSound = false;
                    if (myNFCTag != null && myNFCTag.Start)
                    {
                        myNFCTag.ReceiveStr = RecBuff;
                        if (RecBuff.Contains("."))
                        {
                            myNFCTag.End = true;
                            IsSound = true;
                        }
                    }
                }

                // Same as nfc2, except that the final "." line also sets WriteStart.
                if (MultiPenCommand == "nfc3")
                {
                    IsSound = false;
                    if (myNFCTag != null && myNFCTag.Start)
                    {
                        myNFCTag.ReceiveStr = RecBuff;
                        if (RecBuff.Contains("."))
                        {
                            myNFCTag.WriteStart = true;
                            myNFCTag.End = true;
                            IsSound = true;
                        }
                    }
                }

                // The tag type comes from the third dash-separated field; for example, a field of
                // "42" is passed to GetTypName. It is skipped for the "md" list.
                if (cbShowExtra.Checked && MultiPenCommand != "md")
                {
                    String[] parts = RecBuff.Split('-');
                    if (parts.Length > 2)
                    {
                        InfoAddExSame("Tag-Typ:" + GetTypName(parts[2]), InfoCommand);
                    }
                }
            }
            finally
            {
                if (IsSound)
                {
                    PlayAudio();
                }
            }
        }

        /// <summary>
        /// Example: "A-B-42-C" splits into four parts with parts[2] equal to "42", so the result is
        /// true. Fewer than three parts gives false.
        /// </summary>
        private Boolean IsNFCTag(String value)
        {
            String[] parts = value.Split('-');
            return parts.Length > 2 && parts[2] == "42";
        }

        /// <summary>
        /// Plays Laser.wav from AppDir with the AsyncPlay flag, and only while cbSound is checked.
        /// An exception is logged rather than passed on.
        /// </summary>
        internal void PlayAudio()
        {
            if (cbSound.Checked)
            {
                try
                {
                    PlaySound(AppDir + "\\Laser.wav", IntPtr.Zero, PlaySoundFlags.AsyncPlay);
                }
                catch (Exception ex)
                {
                    InfoAddEx(ex.Message, InfoCommand);
                }
            }
        }

        /// <summary>
        /// One write pass: it turns itself off, pads the payload, then sends one "tw" command per
        /// 8-character chunk.
        /// </summary>
        private void NFCWriteTimer_Tick(object sender, EventArgs e)
        {
            NFCWriteTimer.Enabled = false;
            // Send the next Command
            String nfcString = String.Empty;
            int start = 0;
            int block = 0;
            int counterData = 0;
            // tmpNFCBlock is parsed as a decimal string, so "4" means block 4.
            int MyTmpNFCBlock = Convert.ToInt32(tmpNFCBlock);

            if (tmpNFCCommand.Length % 8 != 0)
            {
                tmpNFCCommand = GetFillUp(tmpNFCCommand);
            }

            // If padding did not reach a multiple of 8, for example after GetFillUp's catch, no
            // block is sent.
            if (tmpNFCCommand.Length % 8 == 0)
            {
                block = tmpNFCCommand.Length / 8;
                for (int i = 1; i <= block; i++)
                {
                    counterData++;
                    nfcString = tmpNFCCommand.Substring(start, 8);
                    start = start + 8;
                    // Each chunk goes to the start block plus its index, in two uppercase hex
                    // digits. For example, start "4" with "0102030405060708" sends "tw 04 01
                    // 01020304" and then "tw 05 01 05060708".
                    InfoAdd1("tw " + (MyTmpNFCBlock + i - 1).ToString("X2") + " 01 " + nfcString);
                    // A failed send only leaves out "=OK" for that block; the remaining blocks are
                    // still sent.
                    if (SendFString_COM("tw " + (MyTmpNFCBlock + i - 1).ToString("X2") + " 01 " + nfcString, true, 100, true))
                    {
                        InfoAdd1("=OK");
                    }

                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        private void RTimer_Tick(object sender, EventArgs e)
        {
            // Turns itself off like the other timers. It retries buffered text left by
            // MyDataReceivedCOM, and each retry that found text raises a counter shown in a text
            // box.
            RTimer.Enabled = false; // Ext. Host
            if (!String.IsNullOrEmpty(scanline))
            {
                CheckReceiveDataExtra();
                Sascha++;
                txtSascha.Text = Sascha.ToString();
            }
        }

        private void groupPanel1_Click(object sender, EventArgs e)
        {

        }

        private void panelEx2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the combo box from GetBluetoothPort and builds MyComText from
        /// GetComNamesWithCheck, one name per line. Names that CheckSPP matches against a combo box
        /// entry get "'SPP'" added.
        /// </summary>
        private void FillComportComboBoxBluetooth()
        {
            String[] comport = GetBluetoothPort();

            // DataSource must be null before Items.Clear or Items.Add; a bound ComboBox does not
            // allow changes to Items.
            cbComportBox.DataSource = null;

            // Einlesen der COM-Ports in die Combo-box
            if (comport.Length == 0)
            {
                cbComportBox.Items.Clear();
                cbComportBox.Items.Add("ERROR: No COM ports exist");
            }
            else
            {
                cbComportBox.DataSource = comport;
            }

            // This has to run after the combo box is filled, because CheckSPP scans its items.
            List<String> names = GetComNamesWithCheck();
            MyComText = string.Empty;
            for (int i = 0; i <= names.Count - 1; i++)
            {
                if (CheckSPP(names[i].Trim()))
                {
                    MyComText = MyComText + names[i] + "'SPP'" + "\r";
                }
                else
                {
                    MyComText = MyComText + names[i] + "\r";
                }
            }
        }

        /// <summary>
        /// Binds the combo box and MyComText to the same list from GetComNamesWithCheck. When the
        /// list is empty, a single error entry is shown instead.
        /// </summary>
        private void FillComportComboBoxUSB()
        {
            String[] comport = null;

            cbComportBox.DataSource = null;

            List<String> names = GetComNamesWithCheck();
            MyComText = string.Empty;
            for (int i = 0; i <= names.Count - 1; i++)
            {
                MyComText = MyComText + names[i] + "\r";
            }

            comport = names.ToArray();

            // Einlesen der COM-Ports in die Combo-box
            if (comport.Length == 0)
            {
                cbComportBox.Items.Clear();
                cbComportBox.Items.Add("ERROR: No COM ports exist");
            }
            else
            {
                cbComportBox.DataSource = comport;
            }
        }

        /// <summary>
        /// Takes the trimmed text before '|', for example "COM22" from "COM22 | name". It returns
        /// true at the first combo box item whose GetPortValue result equals that text. It returns
        /// false when there is no '|' or no match.
        /// </summary>
        private Boolean CheckSPP(String value)
        {
            Boolean result = false;             // kein RN-SPP
            String comnr = String.Empty;        // z.B COM22
            int pos = -1;

            pos = value.IndexOf("|");
            if (pos >= 0)
            {
                comnr = value.Substring(0, pos).Trim();
                for (int i = 0; i <= cbComportBox.Items.Count - 1; i++)
                {
                    result = (GetPortValue(cbComportBox.Items[i].ToString().Trim()) == comnr);
                    if (result)
                    {
                        break; // Schleife verlassen
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Queries WMI Win32_PnPEntity and keeps entries whose ClassGuid equals the fixed GUID. The
        /// fifth '&amp;'-separated part of DeviceID, cut at '_', is read as a hex address; for
        /// example, "A1B2_C3" gives "A1B2". Only addresses that are non-zero and have a registry
        /// name are added, as "COMn|name 'RNI-SPP' ".
        /// </summary>
        public static String[] GetBluetoothPort()
        {

            Regex regex = new Regex(@"(COM\d+)");

            List<string> ports = new List<string>();

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity"))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    string name = mo["Name"] as string;
                    string classGuid = mo["ClassGuid"] as string;
                    string deviceID = mo["DeviceID"] as string;
                    if (classGuid != null
                     && deviceID != null
                     && string.Equals(classGuid, "{4d36e978-e325-11ce-bfc1-08002be10318}", StringComparison.InvariantCulture))
                    {
                        string[] idParts = deviceID.Split('&');
                        if (idParts.Length >= 5)
                        {
                            string address = idParts[4].Split('_')[0];
                            Match match = regex.Match(name);
                            // If the device name holds no "COMn" text, com stays empty and the
                            // entry starts with '|'.
                            String com = "";
                            if (match.Success)
                                com = match.Groups[1].ToString();

                            if (Convert.ToUInt64(address, 16) > 0)
                            {
                                String RNSPP = GetBluetoothRegistryName(address);
                                if (!string.IsNullOrEmpty(RNSPP))
                                {

                                    ports.Add(com + "|" + RNSPP + " 'RNI-SPP' ");
                                }
                            }
                        }
                    }
                }
            }
            return ports.ToArray();
            
        }

        /// <summary>
        /// Opens HKLM\...\BTHPORT\Parameters\Devices\&lt;address&gt; and decodes its binary "Name"
        /// value as ASCII, with trailing NUL characters trimmed. It returns an empty string when
        /// the key is missing or the value is not a byte array.
        /// </summary>
        private static string GetBluetoothRegistryName(string address)
        {
            String result = "";
            const string BthDevicesKeyName =
                @"SYSTEM\CurrentControlSet\Services\BTHPORT\Parameters\Devices";
            string rfcommPath = string.Format(@"{0}\{1}", BthDevicesKeyName, address);

            using (RegistryKey rfcommKey = Registry.LocalMachine.OpenSubKey(rfcommPath))
            {
                if (rfcommKey != null)
                {
                    byte[] nameBytes = rfcommKey.GetValue("Name") as byte[];
                    if (nameBytes != null)
                    {
                        result = Encoding.ASCII.GetString(nameBytes);
                        result = result.TrimEnd('\0');
                    }
                }
            }

            return result;
        }

        private void cbComportBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbConfigCommand_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbConfigName_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enables or disables the ten main command buttons together.
        /// </summary>
        private void ConfigButton(bool active)
        {
            btReadTransponder.Enabled = active;
            btReadNFC.Enabled = active;
            btWriteNFC.Enabled = active;
            btLastTransponder.Enabled = active;
            btMemoryErase.Enabled = active;
            btMemoryRead.Enabled = active;
            btMemoryStatus.Enabled = active;
            btSoftwareversion.Enabled = active;
            btSetDate.Enabled = active;
            btSetTime.Enabled = active;
        }

        private void btSetConfiguration_Click(object sender, EventArgs e)
        {
            // The information panel always shows the opposite of the configuration panel.
            // InfoCommand 2 while configuration is visible sends replies to ComRec's configuration
            // branch.
            gPanelConfiguration.Visible = !gPanelConfiguration.Visible;
            gPanelInformation.Visible = !gPanelConfiguration.Visible;

            ConfigButton(false);

            if (gPanelConfiguration.Visible)
            {
                InfoCommand = 2;
            }
            else
            {
                InfoCommand = 1;
                EnableButton(SerialPort1.IsOpen);
            }
        }

        private void btCloseConfig_Click(object sender, EventArgs e)
        {
            // Same toggle as btSetConfiguration_Click, but the command buttons are enabled first.
            // EnableButton then sets the final state when the panel closes.
            gPanelConfiguration.Visible = !gPanelConfiguration.Visible;
            gPanelInformation.Visible = !gPanelConfiguration.Visible;

            ConfigButton(true);

            if (gPanelConfiguration.Visible)
            {
                InfoCommand = 2;
            }
            else
            {
                InfoCommand = 1;
                EnableButton(SerialPort1.IsOpen);
            }
        }

        private void cbEcho_Click(object sender, EventArgs e)
        {
            // The button text follows the check box and shows which echo setting the next click
            // will send.
            if (cbEcho.Checked)
            {
                btEcho.Text = "Set Echo On";
            }
            else
            {
                btEcho.Text = "Set Echo Off";
            }
        }

        /// <summary>
        /// Reads the three check boxes as bits: display 1, font 2 and display-off-while-reading 4.
        /// Exactly one of the eight tests matches. For example, display and off-reading give 1+4 =
        /// "05". It also updates the display button and group captions.
        /// </summary>
        private String CheckDisplayBits()
        {
            String result = "00";
            if (!cbDisplay.Checked && !cbFont.Checked && !cbDisplayOffReading.Checked)
            {
                result = "00";
            }

            if (cbDisplay.Checked && !cbFont.Checked && !cbDisplayOffReading.Checked)
            {
                result = "01";
            }

            if (!cbDisplay.Checked && cbFont.Checked && !cbDisplayOffReading.Checked)
            {
                result = "02";
            }

            if (cbDisplay.Checked && cbFont.Checked && !cbDisplayOffReading.Checked)
            {
                result = "03";
            }

            if (!cbDisplay.Checked && !cbFont.Checked && cbDisplayOffReading.Checked)
            {
                result = "04";
            }

            if (cbDisplay.Checked && !cbFont.Checked && cbDisplayOffReading.Checked)
            {
                result = "05";
            }

            if (!cbDisplay.Checked && cbFont.Checked && cbDisplayOffReading.Checked)
            {
                result = "06";
            }

            if (cbDisplay.Checked && cbFont.Checked && cbDisplayOffReading.Checked)
            {
                result = "07";
            }


            btDisplay.Text = "Set Display " + cbDisplay.Tag + " " + cbFont.Tag + " " + cbDisplayOffReading.Tag;
            exBarGroupDisplay.Text = "Display[" + result + "]";

            return result;
        }

        private void cbDisplay_Click(object sender, EventArgs e)
        {
            if (cbDisplay.Checked)
            {
                cbDisplay.Text = "Set Display LEFT";
                // The Tag supplies the word that CheckDisplayBits puts into the button text.
                cbDisplay.Tag = "LEFT";
            }
            else
            {
                cbDisplay.Text = "Set Display RIGHT";
                cbDisplay.Tag = "RIGHT";
            }
            CheckDisplayBits();
        }

        private void cbFont_Click(object sender, EventArgs e)
        {
            if (cbFont.Checked)
            {
                cbFont.Text = "Set Font BIG";
                cbFont.Tag = "BIG";
            }
            else
            {
                cbFont.Text = "Set Font SMALL";
                cbFont.Tag = "SMALL";
            }
            CheckDisplayBits();
        }

        private void cbDisplayOffReading_Click(object sender, EventArgs e)
        {
            if (cbDisplayOffReading.Checked)
            {
                cbDisplayOffReading.Text = "Reading Display ON";
                cbDisplayOffReading.Tag = "ON";
            }
            else
            {
                cbDisplayOffReading.Text = "Reading Display OFF";
                cbDisplayOffReading.Tag = "OFF";
            }
            CheckDisplayBits();
        }

        /// <summary>
        /// Sends "cw 0E,01" when cbEcho is checked and "cw 0E,00" otherwise. The finally logs OK or
        /// ERROR from the send result; an exception leaves result false, so ERROR is logged and the
        /// button is enabled again.
        /// </summary>
        private void btEcho_Click(object sender, EventArgs e)
        {
            Boolean result = false;
            InfoCommand = 2;
            InfoAddEx(btEcho.Text, InfoCommand);
            InfoAddEx("Wait...", 2);
            try
            {
                btEcho.Enabled = false;
                if (cbEcho.Checked)
                {
                    InfoAdd2("> cw 0E,01");
                    result = SendFString_COM("cw 0E,01", true, 100, true);
                }
                else
                {
                    InfoAdd2("> cw 0E,00");
                    result = SendFString_COM("cw 0E,00", true, 100, true);
                }
            }
            finally
            {
                if (result)
                {
                    InfoAddEx(btEcho.Text + " = OK", InfoCommand);
                }
                else
                {
                    InfoAddEx("ERROR", 2);
                }
                btEcho.Enabled = true;
            }
        }

        private void btDisplay_Click(object sender, EventArgs e)
        {
            Boolean result = false;
            // Called for its two-digit code, which is sent as "cw 03,XX". The call also refreshes
            // the button caption logged next.
            String DisplayString = CheckDisplayBits();
            InfoCommand = 2;
            InfoAddEx(btDisplay.Text, InfoCommand);
            InfoAddEx("Wait...", 2);
            try
            {
                btDisplay.Enabled = false;
                result = SendFString_COM("cw 03," + DisplayString, false, 0, true);
            }
            finally
            {
                if (result)
                {
                    InfoAddEx(btDisplay.Text + " = OK", InfoCommand);
                }
                else
                {
                    InfoAddEx("ERROR", 2);
                }
                btDisplay.Enabled = true;
            }
        }

        private void btAutoPowerOff_Click(object sender, EventArgs e)
        {
            Boolean result = false;
            // The text box content is appended unchanged to "cw 04,".
            String autoPowerOff = txtAutoPowerOff.Text;
            InfoCommand = 2;
            InfoAddEx(btAutoPowerOff.Text, InfoCommand);
            InfoAddEx("Wait...", 2);
            try
            {
                btAutoPowerOff.Enabled = false;
                InfoAdd2("> cw 04," + autoPowerOff);
                result = SendFString_COM("cw 04," + autoPowerOff, true, 100, true);
            }
            finally
            {
                if (result)
                {
                    InfoAddEx(btAutoPowerOff.Text + " = OK", InfoCommand);
                }
                else
                {
                    InfoAddEx("ERROR", 2);
                }
                btAutoPowerOff.Enabled = true;
            }
        }

        /// <summary>
        /// Runs four commands in order, each only when the reply left in TagString holds the
        /// expected token. "$$$" needs CMD, "s-," and "sy,0001" need AOK, and "---" needs END.
        /// Returns true only when all four got their token.
        /// </summary>
        private Boolean SetBluetoothName(String BTName)
        {
            int cnt = 0;
            Boolean result = false;
            InfoCommand = 2;
            InfoAdd2("> $$$");
            // Unlike the three later commands, "$$$" is sent with the last argument false.
            result = SendFString_COM("$$$", false, 0, false);
            //* "CMD<\r><\n>", or "ERR<\r><\n>" 
            if (result && TagString.Contains("CMD"))
            {
                InfoAdd2("> s-," + BTName);
                result = SendFString_COM("s-," + BTName, false, 0, true);
                                                                           // sets ASCII string as the configuration setting.This
                                                                           // string is advertised as the local name of the module
                if (result && TagString.Contains("AOK"))
                {      
                    InfoAdd2("> sy,0001");
                    result = SendFString_COM("sy,0001", false, 0, true);
                    if (result && TagString.Contains("AOK"))
                    {
                        InfoAdd2("> ---");
                        result = SendFString_COM("---", false, 0, true);
                        if (result && TagString.Contains("END"))
                        {
                            // Return compares cnt with 666, which is set only here. Any failed
                            // step leaves cnt at 1, so the method returns false.
                            cnt = 666;
                        }
                        else
                        {
                            cnt++;
                        }
                    }
                    else
                    {
                        cnt++;
                    }
                }
                else
                {
                    cnt++;
                }
            }
            else
            {
                cnt++;
            }
            return cnt == 666;
        }

        private void btBluetoothName_Click(object sender, EventArgs e)
        {
            InfoCommand = 2;
            InfoAddEx(btBluetoothName.Text + txtBluetoothName.Text, InfoCommand);
            InfoAddEx("Wait...", 2);

            // A false result from any of the four steps is logged as a single "ERROR".
            if (SetBluetoothName(txtBluetoothName.Text))
            {
                InfoAddEx(btBluetoothName.Text + " = OK", InfoCommand);
            }
            else
            {
                InfoAddEx("ERROR", InfoCommand);
            }
        }

        /// <summary>
        /// Sends the text as one command, or as several separated by ';'. For example, "sv; td ;ms"
        /// sends "sv", then "td", then "ms". Only the last part is logged with "&gt; ".
        /// cbEnter.Checked is passed as the last send argument.
        /// </summary>
        private void btLowLevelCommand_Click(object sender, EventArgs e)
        {
            int pos;
            String MyString = txtCommand.Text;
            String MyCommand = String.Empty;
            try
            {
                InfoCommand = 2;
                pos = MyString.IndexOf(";");
                if (pos >= 0) // Separator exists
                {
                    while (pos >= 0)
                    {
                        MyCommand = MyString.Substring(0, pos);
                        MyCommand = MyCommand.Trim();
                        if (MyCommand.Length > 0)
                        {
                            MultiPenCommand = MyCommand;
                            SendFString_COM(MultiPenCommand, false, 0, cbEnter.Checked);
                            MyString = MyString.Substring(pos + 1);
                            MyString = MyString.Trim();
                            pos = MyString.IndexOf(";");
                        }
                        else
                        {
                            pos = -1;
                        }

                        if (pos == -1 & MyString.Length > 0)
                        {
                            MultiPenCommand = MyString;
                            InfoAddEx("> " + MultiPenCommand, InfoCommand);
                            SendFString_COM(MultiPenCommand, false, 0, cbEnter.Checked);
                        }
                    }
                }
                else
                {
                    MultiPenCommand = MyString;
                    InfoAddEx("> " + MultiPenCommand, InfoCommand);
                    SendFString_COM(MultiPenCommand, false, 0, cbEnter.Checked);
                }
                // Stops any continuous read loop in btReadTransponder_Click.
                cbConti.Checked = false;
                SetCursor(1);
            }
            finally
            {
                SetCursor(0);
            }
        }

        private void txtCommand_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Char 13 is Enter; it runs the send handler with null arguments, which that handler
            // does not read.
            if (e.KeyChar == 13)
            {
                btLowLevelCommand_Click(null, null);
            }
        }

        private void btPortSettings_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current port settings. On OK, GetComportSettings receives
            // SerialPort1 by ref, so it can change the port object or assign a new one to the
            // field.
            frmConfig frmConfigData = new frmConfig(this);
            frmConfigData.SetComportSetting(SerialPort1);
            if (frmConfigData.ShowDialog() == DialogResult.OK)
            {
                frmConfigData.GetComportSettings(ref SerialPort1);
            }

            // ShowDialog does not dispose the form, so it is disposed here.
            if (frmConfigData != null)
            {
                frmConfigData.Dispose();
                frmConfigData = null;
            }
        }
    }
}
