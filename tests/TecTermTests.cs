/*
 * Runs the terminal form the way its program start does and drives it against a simulated pen on
 * serial ports. The tests cover command sending and splitting, reply logging and counters, pin
 * options, dialogs, file and list actions, and settings saved on exit. Start points the static
 * settings at a fresh file, clears captured messages and sets Yes as the reply to questions before
 * the form is built and shown. Stop closes the form under that same reply. Controls and handlers
 * are reached through Priv by their field and method names, and the shared "pen" xUnit collection
 * keeps these tests from running in parallel with the other form's tests.
 */
extern alias tecterm;
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using frmMain = tecterm::DRADELORTecTerm.frmMain;
using Ini = tecterm::Ini;
using frmInput = tecterm::frmInput;

namespace MultiPen.Tests
{
    /// <summary>002 DRADELORTecTerm, started as Program.cs starts it, against the simulated pen.</summary>
    [Collection("pen")]
    public class TecTermTests
    {
        static frmMain Start(string xml = null)
        {
            // Set before the form is created; the first test compares the command box with
            // Command.txt taken from the folder of this same assembly.
            SerialHost.Patches.ExecutablePath = typeof(frmMain).Assembly.Location;
            // The settings file must be chosen and read before the form is constructed, because
            // the form picks up values such as DTimer while starting; a DTimer of 1500 shows as
            // "1500" in the status bar.
            Ini.Settings.FilePath = Rig.NewSettingsFile(xml);
            Ini.Settings.Read();
            // Cleared so that Rig.Messages.Last() in a test refers to a message the test itself
            // caused.
            Rig.Messages.Clear();
            Rig.Answer = DialogResult.Yes;
            var form = new frmMain();
            form.Show();
            // Lets the load-time events queued by Show run before the test touches the form.
            Rig.Pump(100);
            return form;
        }

        static void Stop(frmMain form)
        {
            // Yes is set again in case a test changed the answer, so a close that asks first still
            // goes through; the exit test shows that No keeps the form open.
            Rig.Answer = DialogResult.Yes;
            form.Close();
            form.Dispose();
        }

        static T Get<T>(frmMain form, string name) { return Priv.Get<T>(form, name); }
        static SerialPort Port(frmMain form) { return Get<SerialPort>(form, "SerialPort1"); }
        static string[] Lines(frmMain form) { return Get<ListBox>(form, "ListBox1").Items.Cast<object>().Select(o => o.ToString()).ToArray(); }
        /// <summary>
        /// Keeps only log lines that start with the 15-character "Send -&gt; Reader:" prefix, cuts
        /// the prefix off and joins the rest with "|"; sending td and then xx gives "td\r|xx\r".
        /// </summary>
        static string Sent(frmMain form) { return string.Join("|", Lines(form).Where(l => l.StartsWith("Send -> Reader:")).Select(l => l.Substring(15))); }

        static void Connect(frmMain form, int port = 5)
        {
            Get<NumericUpDown>(form, "ComBox").Value = port;
            Get<CheckBox>(form, "cbConnectCOM").Checked = true;
        }

        /// <summary>
        /// Calls the click handler directly, then pumps for 100 ms so the simulated replies reach
        /// the list.
        /// </summary>
        static void Send(frmMain form, string text)
        {
            Get<ComboBox>(form, "cbSendBox").Text = text;
            Priv.Call(form, "btSend_Click", null, EventArgs.Empty);
            Rig.Pump(100);
        }

        [Fact]
        public void StartFillsTheCommandBoxFromCommandTxtAndReadsSettings()
        {
            var form = Start("<app key=\"DTimer\" value=\"1500\" />");
            try
            {
                ComboBox box = Get<ComboBox>(form, "cbSendBox");
                Assert.Equal(File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "Command.txt")), box.Items.Cast<string>());
                Assert.Equal("sv / software version", box.Text);
                Assert.Equal("1500", Get<ToolStripStatusLabel>(form, "TimeOutToolStrip").Text);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ShowComportsListsThePortNames()
        {
            var form = Start();
            try
            {
                Priv.Call(form, "btComport_Click", null, EventArgs.Empty);
                // The port list arrives as one message joined by '\r'. Ordinal sorting puts
                // "COM10" before "COM5" because '1' sorts before '5', and the expected empty
                // string is a split piece with no name in it.
                Assert.Equal(new[] { "", "COM10", "COM5", "COM6", "COM7", "COM8" }, Rig.Messages.Last().Split('\r').OrderBy(p => p, StringComparer.Ordinal));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ConnectWithRtsShowsPinsLocksSettingsAndDisconnects()
        {
            var form = Start();
            try
            {
                // RTS is chosen before connecting; the cbRTSInfo and cbDTRInfo boxes then mirror
                // the pins of the open port.
                Get<CheckBox>(form, "cbRTSBox").Checked = true;
                Connect(form);
                Assert.True(Port(form).IsOpen);
                Assert.Equal("COM5", Port(form).PortName);
                Assert.True(Get<CheckBox>(form, "cbRTSInfo").Checked);
                Assert.False(Get<CheckBox>(form, "cbDTRInfo").Checked);
                // Port settings stay locked while the port is open and unlock again once unticking
                // closes it.
                Assert.False(Get<Button>(form, "btSetting").Enabled);
                Assert.Equal("Connect", Get<ToolStripStatusLabel>(form, "ConnectToolStrip").Text);
                Get<CheckBox>(form, "cbConnectCOM").Checked = false;
                Assert.False(Port(form).IsOpen);
                Assert.True(Get<Button>(form, "btSetting").Enabled);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void APortThatCannotOpenGivesItsMessageAndUnticks()
        {
            var form = Start();
            try
            {
                // Port 9 cannot be opened in the simulation. The form logs an open attempt and a
                // close attempt, unticks the box and shows the disconnected text, spelled as the
                // form spells it.
                Connect(form, 9);
                Assert.False(Get<CheckBox>(form, "cbConnectCOM").Checked);
                Assert.Equal(new[] { "Open Port 9", "Close Port 9" }, Lines(form).Where(l => l.EndsWith("Port 9")));
                Assert.Equal("Disonnect", Get<ToolStripStatusLabel>(form, "ConnectToolStrip").Text);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void SendListsRepliesAndCountsReadsErrorsAndBytes()
        {
            var form = Start();
            try
            {
                Connect(form);
                // The text is split at ';', each piece is trimmed and sent with a CR, and the part
                // from " / " onward is not sent, so three commands go out as "td\r|xx\r|ms\r".
                Send(form, "td; xx; ms / remark");
                Assert.Equal("td\r|xx\r|ms\r", Sent(form));
                Assert.Contains(Lines(form), l => l.StartsWith("[TAG]:", StringComparison.Ordinal));
                Assert.Contains("[ERR]:001", Lines(form));
                // Of the three replies one is a tag and one is [ERR]:001; each counter takes one
                // of them, while the status bar shows three sent and three received.
                Assert.Equal("1", Get<Label>(form, "lbCounterR").Text);
                Assert.Equal("1", Get<Label>(form, "lbCounterN").Text);
                Assert.Equal("3/3", Get<ToolStripStatusLabel>(form, "RXTXCountToolStrip").Text);
                Assert.Equal("3", Get<ToolStripStatusLabel>(form, "TXToolStrip").Text);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void EscPutsTheAtFirstAndWithoutCrNoReplyComes()
        {
            // A short DTimer keeps the wait for a reply that never comes brief.
            var form = Start("<app key=\"DTimer\" value=\"300\" />");
            try
            {
                Connect(form);
                Get<CheckBox>(form, "cbESC").Checked = true;
                Send(form, "sv");
                Assert.Equal("@sv\r", Sent(form));
                Assert.Contains(Lines(form), l => l.StartsWith("[SNR]"));
                Get<CheckBox>(form, "cbESC").Checked = false;
                // Without the CR the simulated pen gives no answer, and after the reply timeout
                // the form logs "no rx".
                Get<CheckBox>(form, "cbCR").Checked = false;
                Send(form, "sv");
                Assert.Equal("no rx", Lines(form).Last());
                // A lone CR ends the command left open on the port before the form is closed.
                Port(form).Write("\r");
                Rig.Pump(200);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void AnEmptySegmentSendsTheRestWhole()
        {
            var form = Start("<app key=\"DTimer\" value=\"300\" />");
            try
            {
                Connect(form);
                // After "a", the empty piece between the two semicolons ends the splitting, so the
                // remainder ";b" is sent as one command.
                Send(form, "a;;b");
                Assert.Equal("a\r|;b\r", Sent(form));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ContinuousRepeatsWithTheCommandDelayUntilStopAndEnterSends()
        {
            var form = Start();
            try
            {
                Connect(form);
                Get<NumericUpDown>(form, "spCommandDelay").Value = 200;
                Get<CheckBox>(form, "cbConti").Checked = true;
                var stop = new Timer { Interval = 1000 };
                // This timer fires during the continuous loop and calls the stop button's handler
                // after about a second.
                stop.Tick += (s, e) => { stop.Stop(); Priv.Call(form, "btStopConti_Click", null, EventArgs.Empty); };
                stop.Start();
                int start = Environment.TickCount;
                Send(form, "sv; ms");
                int sends = Lines(form).Count(l => l == "Send -> Reader:sv\r");
                // The upper bound assumes each round of sv and ms takes at least two 200 ms
                // delays: at most one round per 400 ms elapsed, plus the first round.
                Assert.InRange(sends, 2, 1 + (Environment.TickCount - start) / 400);
                Assert.Equal(sends, Lines(form).Count(l => l == "Send -> Reader:ms\r"));
                Assert.True(Get<Button>(form, "btSend").Visible);
                Get<ComboBox>(form, "cbSendBox").Text = "ms";
                // Enter in the command box sends just as the button does; ms is answered with a
                // [MEM] line.
                Priv.Call(form, "cbSendBox_KeyPress", null, new KeyPressEventArgs('\r'));
                Assert.StartsWith("[MEM]:", Lines(form).Last());
            }
            finally { Stop(form); }
        }

        [Fact]
        public void RtsAndDtrToggleWhileConnected()
        {
            var form = Start();
            try
            {
                Connect(form);
                Get<CheckBox>(form, "cbDTRBox").Checked = true;
                // Setting Checked from code does not raise Click, so the Click handler is called
                // by hand after each change.
                Priv.Call(form, "cbDTRBox_Click", null, EventArgs.Empty);
                Assert.True(Port(form).DtrEnable);
                Assert.True(Get<CheckBox>(form, "cbDTRInfo").Checked);
                Get<CheckBox>(form, "cbDTRBox").Checked = false;
                Priv.Call(form, "cbDTRBox_Click", null, EventArgs.Empty);
                Get<CheckBox>(form, "cbRTSBox").Checked = true;
                Priv.Call(form, "cbRTSBox_Click", null, EventArgs.Empty);
                Assert.False(Port(form).DtrEnable);
                Assert.True(Port(form).RtsEnable);
                Assert.Equal(new[] { "DTR On", "DTR OFF", "RTS On" }, Lines(form).Where(l => l.StartsWith("DTR") || l.StartsWith("RTS")));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void PortSettingsChangeTheBaudRateOnOk()
        {
            var form = Start();
            try
            {
                // Rig.OnDialog answers the settings dialog: it finds cbBaudRate, enters 38400 and
                // confirms with OK.
                Rig.OnDialog = d => { ((Form)d).Controls.Find("cbBaudRate", false)[0].Text = "38400"; return DialogResult.OK; };
                Priv.Call(form, "btSetting_Click", null, EventArgs.Empty);
                Assert.Equal(38400, Port(form).BaudRate);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void TimeOutDialogSetsTheReplyTimeout()
        {
            var form = Start();
            try
            {
                // The dialog starts at 4000, the value in use when the settings file has no
                // DTimer; 1500 then reaches both the SendTimer interval and the status label.
                Rig.OnDialog = d => { Assert.Equal(4000, ((frmInput)d).spCommandDelay.Value); ((frmInput)d).spCommandDelay.Value = 1500; return DialogResult.OK; };
                Priv.Call(form, "TimeOutItem_Click", null, EventArgs.Empty);
                Assert.Equal(1500, Get<Timer>(form, "SendTimer").Interval);
                Assert.Equal("1500", Get<ToolStripStatusLabel>(form, "TimeOutToolStrip").Text);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void LoadSaveAndClearWithQuestions()
        {
            var form = Start();
            try
            {
                string commands = Path.Combine(Rig.Run, "mine.txt");
                File.WriteAllLines(commands, new[] { "ms", "mr" });
                Rig.OnDialog = d => { ((FileDialog)d).FileName = commands; return DialogResult.OK; };
                Priv.Call(form, "btLoadCommands_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "ms", "mr" }, Get<ComboBox>(form, "cbSendBox").Items.Cast<string>());
                Priv.Call(form, "InfoAdd", "kept line");
                string saved = Path.Combine(Rig.Run, "saved.txt");
                Rig.OnDialog = d => { ((FileDialog)d).FileName = saved; return DialogResult.OK; };
                Priv.Call(form, "btSaveFile_Click", null, EventArgs.Empty);
                Assert.Equal(Lines(form), File.ReadAllLines(saved));
                // Clearing asks first: No leaves the log as it is, Yes empties it.
                Rig.Answer = DialogResult.No;
                Priv.Call(form, "btClearListBox_Click", null, EventArgs.Empty);
                Assert.NotEmpty(Lines(form));
                Rig.Answer = DialogResult.Yes;
                Priv.Call(form, "btClearListBox_Click", null, EventArgs.Empty);
                Assert.Empty(Lines(form));
                // The counter text is set by hand so that the reset to "0" after the "Clear
                // Counter ?" question can be seen.
                Get<Label>(form, "lbCounterR").Text = "4";
                Priv.Call(form, "btClearCounter_Click", null, EventArgs.Empty);
                Assert.Equal("Clear Counter ?", Rig.Messages.Last());
                Assert.Equal("0", Get<Label>(form, "lbCounterR").Text);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void CommandManualReachesTheOpener()
        {
            var form = Start();
            try
            {
                Priv.Call(form, "btManual_Click", null, EventArgs.Empty);
                // The manual is passed to an opener outside the form; PumpUntil waits until that
                // opener's log names the command PDF.
                Assert.True(Rig.PumpUntil(() => Rig.ReadLog("open.log").Contains("[TLB-30-Commands].pdf")));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void SoundPlaysOnEachRead()
        {
            var form = Start("<app key=\"Sound\" value=\"True\" />");
            try
            {
                Connect(form);
                string before = Rig.ReadLog("sound.log");
                Send(form, "td");
                Send(form, "xx");
                // Only the text added to sound.log since before is counted. td gives a tag read
                // and xx gives an error, and exactly one Laser.wav entry is expected.
                Assert.Equal(1, Rig.ReadLog("sound.log").Substring(before.Length).Split('\n').Count(l => l.EndsWith("Laser.wav")));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void InfoAndExitWithQuestionSavesSettings()
        {
            // No try/finally here, because the test closes the form itself through the exit menu.
            var form = Start();
            Priv.Call(form, "InfoToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Contains("DRADELOR TecTerm", Rig.Messages.Last());
            Get<NumericUpDown>(form, "ComBox").Value = 7;
            Rig.Answer = DialogResult.No;
            // With No, the exit question keeps the form alive; with Yes, the form is disposed and
            // the settings file then holds the changed port number 7.
            Priv.Call(form, "ExitToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.False(form.IsDisposed);
            Rig.Answer = DialogResult.Yes;
            Priv.Call(form, "ExitToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.True(form.IsDisposed);
            Assert.Contains("key=\"Comport\" value=\"7\"", File.ReadAllText(Ini.Settings.FilePath));
        }
    }
}
