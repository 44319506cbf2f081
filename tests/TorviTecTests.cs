/*
 * Runs the reader program's main form the way its program start does and drives it against the
 * simulated pen. The tests cover Bluetooth and USB port lists, connecting, the reader buttons,
 * continuous reading, NFC write and read, the configuration panel, low-level commands, options,
 * list actions and settings saved on exit. Later tests call the reply handler ComRec and the bit
 * helpers directly with chosen input. Start uses Quick unless a test passes its own entries; the
 * info panel logs to InfoBox and the configuration panel to InfoBox2. These tests share the "pen"
 * collection with the other form's tests, so they never run in parallel with them.
 */
extern alias torvitec;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;
using frmMain = torvitec::TorviTec.frmMain;
using frmInputNFC = torvitec::TorviTec.frmInputNFC;
using NFCTag = torvitec::TorviTec.NFCTag;
using Ini = torvitec::Ini;
using frmInput = torvitec::frmInput;

namespace MultiPen.Tests
{
    /// <summary>003 TorviTec, started as Program.cs starts it, against the simulated pen.</summary>
    [Collection("pen")]
    public class TorviTecTests
    {
        /// <summary>
        /// A 400 ms send timeout keeps tests that wait out a reply short, and sound stays off
        /// unless a test turns it on.
        /// </summary>
        const string Quick = "<app key=\"SendTimeout\" value=\"400\" /><app key=\"Sound\" value=\"False\" />";

        static frmMain Start(string xml = Quick)
        {
            SerialHost.Patches.ExecutablePath = typeof(frmMain).Assembly.Location;
            // Settings are read before the form is built, since the form shows values such as
            // SendTimeout on its button as soon as it starts.
            Ini.Settings.FilePath = Rig.NewSettingsFile(xml);
            Ini.Settings.Read();
            Rig.Messages.Clear();
            Rig.Answer = DialogResult.Yes;
            var form = new frmMain();
            form.Show();
            Rig.Pump(100);
            return form;
        }

        static void Stop(frmMain form)
        {
            Rig.Answer = DialogResult.Yes;
            form.Close();
            form.Dispose();
        }

        static T Get<T>(frmMain form, string name) { return Priv.Get<T>(form, name); }
        static SerialPort Port(frmMain form) { return Get<SerialPort>(form, "SerialPort1"); }
        static List<string> Lines(frmMain form, string box = "InfoBox") { return Get<ListBox>(form, box).Items.Cast<object>().Select(o => o.ToString()).ToList(); }
        /// <summary>
        /// Every handler call is followed by a 100 ms pump so that replies from the simulated pen
        /// are listed before the test reads the list.
        /// </summary>
        static void Click(frmMain form, string handler, object sender = null) { Priv.Call(form, handler, sender, EventArgs.Empty); Rig.Pump(100); }
        /// <summary>
        /// All reader buttons go through btReadTransponder_Click, and the button passed as sender
        /// decides which command is sent.
        /// </summary>
        static void Reader(frmMain form, string button) { Click(form, "btReadTransponder_Click", Get<ButtonX>(form, button)); }
        /// <summary>
        /// Checked is set first and PerformClick then raises the click, so the form's handler works
        /// from the new state.
        /// </summary>
        static void Tick(frmMain form, string box, bool value) { Get<CheckBoxItem>(form, box).Checked = value; Get<CheckBoxItem>(form, box).PerformClick(); }

        /// <summary>
        /// Index 1 selects the USB port list and index 0 the Bluetooth list, as the start and USB
        /// tests show; the 300 ms pump covers the exchange the form runs right after connecting.
        /// </summary>
        static void Connect(frmMain form, int connection = 1, string port = "COM5")
        {
            Get<ComboBox>(form, "cbConnection").SelectedIndex = connection;
            Priv.Call(form, "SetPortValue", port);
            Get<CheckBox>(form, "cbConnect").Checked = true;
            Rig.Pump(300);
        }

        /// <summary>
        /// txtCommand may hold several commands separated by ';'.
        /// </summary>
        static void LowLevel(frmMain form, string commands)
        {
            Get<TextBoxItem>(form, "txtCommand").Text = commands;
            Click(form, "btLowLevelCommand_Click");
        }

        [Fact]
        public void StartReadsSettingsTagTypesAndListsBluetoothFirst()
        {
            var form = Start("<app key=\"SendTimeout\" value=\"1234\" />");
            try
            {
                Assert.Equal("Send Timeout(1234)", Get<ButtonItem>(form, "btSendTimeout").Text);
                // Tag types are kept in a 16-entry table keyed by the number in a tag line. The
                // reads below end in "-42-", and 42 maps to "14443 - A", the text that ShowExtra
                // appends.
                Assert.Equal(16, Get<Dictionary<int, string>>(form, "MyTagListe").Count);
                Assert.Equal("14443 - A", Get<Dictionary<int, string>>(form, "MyTagListe")[42]);
                // Bluetooth is the first connection type, and its port box already shows the COM6
                // entry.
                Assert.Equal(0, Get<ComboBox>(form, "cbConnection").SelectedIndex);
                Assert.Equal("COM6|MultiPen COM6 'RNI-SPP' ", Get<ComboBox>(form, "cbComportBox").Text);
                Assert.True(Get<Control>(form, "gPanelInformation").Visible);
                Assert.False(Get<Control>(form, "gPanelConfiguration").Visible);
                Assert.Equal("Display[00]", Get<ExplorerBarGroupItem>(form, "exBarGroupDisplay").Text);
                Assert.Equal("Set Display RIGHT SMALL OFF", Get<ButtonItem>(form, "btDisplay").Text);
                Assert.Equal("Active Reader[00]", Get<ExplorerBarGroupItem>(form, "exBarGroupActiveReader").Text);
                // Reader buttons stay disabled until a connection is made.
                Assert.False(Get<ButtonX>(form, "btReadTransponder").Enabled);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void UsbListsNamedPortsAndShowComportMarksSpp()
        {
            var form = Start();
            try
            {
                Get<ComboBox>(form, "cbConnection").SelectedIndex = 1;
                var usb = Get<ComboBox>(form, "cbComportBox").Items.Cast<object>().Select(o => o.ToString()).ToList();
                Assert.Contains("COM5|USB Serial Port", usb);
                Assert.Contains("COM6|Standard Serial over Bluetooth link", usb);
                Get<ComboBox>(form, "cbConnection").SelectedIndex = 0;
                Click(form, "btShowComport_Click");
                // With Bluetooth selected, the port message marks the Bluetooth link's entry with
                // 'SPP'; every entry ends with '\r'.
                Assert.Contains("COM6|Standard Serial over Bluetooth link'SPP'\r", Rig.Messages.Last());
                Assert.Contains("COM5|USB Serial Port\r", Rig.Messages.Last());
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ConnectOverBluetoothAsksShowsTheVersionSwallowsTheTestReadAndDisconnects()
        {
            var form = Start();
            try
            {
                Connect(form, 0, "COM6");
                // A further 600 ms covers the Bluetooth connect, after which the form shows its
                // Bluetooth hint, the version read from the pen and "Reader on".
                Rig.Pump(600);
                Assert.Equal("Please check the MultiPen.\r\nIf the Bluetooth is turned on.", Rig.Messages.Last());
                Assert.Equal("Reader on", Get<StatusStrip>(form, "statusStrip1").Items[1].Text);
                Assert.StartsWith("[SNR]", Get<LabelX>(form, "lbVersion").Text);
                Assert.False(Get<bool>(form, "IsNoCheck"));
                // The form reads a tag while connecting, but that test read must not reach the
                // list.
                Assert.DoesNotContain(Lines(form), l => l.Contains("[TAG]"));
                Assert.True(Get<ButtonX>(form, "btReadNFC").Enabled);
                Get<CheckBox>(form, "cbConnect").Checked = false;
                Assert.Equal("Reader off", Get<StatusStrip>(form, "statusStrip1").Items[1].Text);
                Assert.False(Get<ButtonX>(form, "btReadNFC").Enabled);
                // Reconnecting over USB after a memory erase checks again that the connect-time
                // read stays out of the list, while btLastTransponder does list a tag.
                Connect(form);
                Reader(form, "btMemoryErase");
                Get<CheckBox>(form, "cbConnect").Checked = false;
                Connect(form);
                Assert.DoesNotContain(Lines(form), l => l.Contains("[TAG]"));
                Reader(form, "btLastTransponder");
                Assert.StartsWith("[TAG]:", Lines(form).Last());
            }
            finally { Stop(form); }
        }

        [Fact]
        public void APortThatCannotOpenGivesReaderOff()
        {
            var form = Start();
            try
            {
                // The port list is replaced by one COM9 entry, which the simulation cannot open.
                Get<ComboBox>(form, "cbComportBox").DataSource = new[] { "COM9|nothing" };
                Get<CheckBox>(form, "cbConnect").Checked = true;
                Assert.Equal("Reader off", Get<StatusStrip>(form, "statusStrip1").Items[1].Text);
                Assert.Contains(Lines(form), l => l.StartsWith("Error: ") && l.EndsWith("No connetion to the MultiPen"));
                Assert.False(Get<CheckBox>(form, "cbConnect").Checked);
                // With no connection, a reader button only asks the user to connect first and adds
                // no line.
                int count = Lines(form).Count;
                Reader(form, "btReadTransponder");
                Assert.Equal("Please connect first.", Rig.Messages.Last());
                Assert.Equal(count, Lines(form).Count);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ReaderButtonsSendTheirCommands()
        {
            var form = Start();
            try
            {
                Connect(form);
                Reader(form, "btReadTransponder");
                // A tag line carries two groups of two-digit numbers, the type code 42 and a hex
                // number.
                Assert.Matches(@"^\[TAG\]:\d\d:\d\d:\d\d-\d\d\.\d\d\.\d\d-42-04E1A2B3C4D5E6$", Lines(form).Last());
                string tag = Lines(form).Last();
                Reader(form, "btLastTransponder");
                Assert.Equal(tag, Lines(form).Last());
                // Memory read lists only tag lines, the last of them being the tag just read.
                Reader(form, "btMemoryRead");
                Assert.All(Lines(form), l => Assert.StartsWith("[TAG]:", l));
                Assert.Equal(tag, Lines(form).Last());
                Reader(form, "btMemoryStatus");
                Assert.Matches(@"^Count of Tags: \d+ of 2048$", Lines(form).Last());
                // With No, the erase question leaves only the "> Memory Erase" line. With Yes, the
                // pen's reply comes back as "- NO ERROR - " and the count drops to 0 of 2048.
                Rig.Answer = DialogResult.No;
                Reader(form, "btMemoryErase");
                Assert.Equal("Do you want to erase the Transponder-List ?", Rig.Messages.Last());
                Assert.Equal("> Memory Erase", Lines(form).Last());
                Rig.Answer = DialogResult.Yes;
                Reader(form, "btMemoryErase");
                Assert.Equal("- NO ERROR - ", Lines(form).Last());
                Reader(form, "btMemoryStatus");
                Assert.Equal("Count of Tags: 0 of 2048", Lines(form).Last());
                // The version label is emptied so that the [SNR] text must come from this request.
                Get<LabelX>(form, "lbVersion").Text = "";
                Reader(form, "btSoftwareversion");
                Assert.StartsWith("[SNR]", Get<LabelX>(form, "lbVersion").Text);
                Reader(form, "btSetTime");
                Assert.Equal("- NO ERROR - ", Lines(form).Last());
                Reader(form, "btSetDate");
                Assert.Equal("- NO ERROR - ", Lines(form).Last());
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ContinuousRepeatsTheTagReadUntilUnticked()
        {
            var form = Start();
            try
            {
                Connect(form);
                Get<CheckBox>(form, "cbConti").Checked = true;
                // The timer unticks cbConti after 800 ms; the reader call below keeps reading
                // until then and returns only afterward.
                var stop = new Timer { Interval = 800 };
                stop.Tick += (s, e) => { stop.Stop(); Get<CheckBox>(form, "cbConti").Checked = false; };
                stop.Start();
                Reader(form, "btReadTransponder");
                Assert.True(Lines(form).Count(l => l.StartsWith("[TAG]")) > 2);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void WriteNfcThenReadNfcShowsTheNewUriAndOpensIt()
        {
            var form = Start();
            try
            {
                Connect(form);
                Rig.OnDialog = d =>
                {
                    var input = (frmInputNFC)d;
                    Assert.Equal("http://www.", input.cbURL.Text);
                    Assert.Equal("pen-reader.example", input.txtURL.Text);
                    input.cbURL.SelectedIndex = 3;
                    input.txtURL.Text = "shop.pen-reader.example/nfc/a";
                    return DialogResult.OK;
                };
                Click(form, "btWriteNFC_Click");
                Assert.Contains("Write NdefMessage...", Lines(form));
                // Writing goes on after the handler returns, so the test waits up to 15 seconds
                // for ten "=OK" lines.
                Assert.True(Rig.PumpUntil(() => Lines(form).Count(l => l == "=OK") == 10, 15000));
                Assert.Contains("tw 0D 01 FE000000", Lines(form));
                // The list is cleared and the open log's length is noted, so only the output of
                // the read below is compared.
                Get<ListBox>(form, "InfoBox").Items.Clear();
                int opened = Rig.ReadLog("open.log").Length;
                Reader(form, "btReadNFC");
                Assert.Equal(new[] { "NFC found", "https://shop.pen-reader.example/nfc/a" }, Lines(form).Skip(Lines(form).Count - 2));
                // Reading the NFC tag lists the URI and also passes it once to the opener, which
                // logs it followed by a newline.
                Assert.Equal("https://shop.pen-reader.example/nfc/a\n", Rig.ReadLog("open.log").Substring(opened));
                Click(form, "btNFCBlocks_Click");
                // The block listing shows each block's number, its hex value and the same bytes as
                // text.
                Assert.Contains("0C 66632F61 fc/a", Lines(form));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ConfigurationPanelSetsEchoDisplayAndAutoPowerOff()
        {
            var form = Start();
            try
            {
                Connect(form);
                Click(form, "btSetConfiguration_Click");
                Assert.True(Get<Control>(form, "gPanelConfiguration").Visible);
                // While the configuration panel is shown the reader buttons are disabled; closing
                // the panel restores the info panel and enables them again.
                Assert.False(Get<ButtonX>(form, "btReadTransponder").Enabled);
                Tick(form, "cbEcho", true);
                Assert.Equal("Set Echo On", Get<ButtonItem>(form, "btEcho").Text);
                Click(form, "btEcho_Click");
                Tick(form, "cbDisplay", true);
                Tick(form, "cbDisplayOffReading", true);
                // Display bits follow the order cbDisplay, cbFont, cbDisplayOffReading, so ticking
                // the first and third gives 1 + 4 = 5, shown as "Display[05]".
                Assert.Equal("Display[05]", Get<ExplorerBarGroupItem>(form, "exBarGroupDisplay").Text);
                Click(form, "btDisplay_Click");
                Get<TextBoxItem>(form, "txtAutoPowerOff").Text = "1E";
                Click(form, "btAutoPowerOff_Click");
                var lines = Lines(form, "InfoBox2");
                Assert.Contains("> cw 0E,01", lines);
                Assert.Contains("Set Echo On = OK", lines);
                Assert.Contains("Set Display LEFT SMALL ON = OK", lines);
                // The auto power-off text "1E" is written as given to address 04.
                Assert.Contains("> cw 04,1E", lines);
                LowLevel(form, "cr 0E;cr 03;cr 04");
                // Reading the three addresses back returns what was just written: 01 for echo, 05
                // for the display and 1E for auto power-off.
                Assert.Equal(new[] { "[C0E]:01", "[C03]:05", "[C04]:1E" }, Lines(form, "InfoBox2").Where(l => l.StartsWith("[C")).Skip(0));
                Click(form, "btCloseConfig_Click");
                Assert.True(Get<Control>(form, "gPanelInformation").Visible);
                Assert.True(Get<ButtonX>(form, "btReadTransponder").Enabled);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void BluetoothNameRunsTheModuleCommands()
        {
            var form = Start();
            try
            {
                Connect(form);
                Click(form, "btSetConfiguration_Click");
                Get<TextBoxItem>(form, "txtBluetoothName").Text = "Pen7";
                Click(form, "btBluetoothName_Click");
                var lines = Lines(form, "InfoBox2");
                // The first two lines are skipped. The name is set through a sequence of module
                // commands, and each step is answered before the next one is sent.
                Assert.Equal(new[] { "> $$$", "CMD", "> s-,Pen7", "AOK", "> sy,0001", "AOK", "> ---", "END" }, lines.Skip(2).Take(8));
                Assert.Equal("Set Bluetooth name  = OK", lines.Last());
                Get<TextBoxItem>(form, "txtBluetoothName").Text = "";
                Click(form, "btBluetoothName_Click");
                // An empty name is refused with ERR, and the sequence stops there, before its
                // "---" step, so that step is sent by hand afterward.
                Assert.Equal(new[] { "> s-,", "ERR", "ERROR" }, Lines(form, "InfoBox2").Skip(Lines(form, "InfoBox2").Count - 3));
                LowLevel(form, "---");
            }
            finally { Stop(form); }
        }

        [Fact]
        public void LowLevelCommandsSplitAtSemicolonsAndEnterKeySends()
        {
            var form = Start();
            try
            {
                Connect(form);
                Click(form, "btSetConfiguration_Click");
                Get<TextBoxItem>(form, "txtCommand").Text = "ms ; mr";
                // Enter in txtCommand sends just as the button does; of the two commands, the
                // [MEM] reply to ms is listed first, followed by the "> mr" line.
                Priv.Call(form, "txtCommand_KeyPress", null, new KeyPressEventArgs('\r'));
                Rig.Pump(100);
                var lines = Lines(form, "InfoBox2");
                Assert.StartsWith("[MEM]: (", lines[0]);
                Assert.Equal("> mr", lines[1]);
                // With cbEnter unticked the pen gives no answer to sv, and the form logs that no
                // result came; a lone CR is then written to the port before closing.
                Tick(form, "cbEnter", false);
                LowLevel(form, "sv");
                Assert.Equal(new[] { "> sv", "Error: No Result from Multipen" }, Lines(form, "InfoBox2").Skip(Lines(form, "InfoBox2").Count - 2));
                Port(form).Write("\r");
                Rig.Pump(200);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ActiveReaderIsWrittenAndCheckReaderConfigReadsItBack()
        {
            var form = Start();
            try
            {
                Connect(form);
                Click(form, "btSetConfiguration_Click");
                Tick(form, "cbReaderHF", true);
                Tick(form, "cbReaderUHF", true);
                // The button text lists the ticked readers after "Set Reader " with a double
                // space, and the write is reported with the same text plus " = OK".
                Assert.Equal("Set Reader  HF UHF", Get<ButtonItem>(form, "btActiveReader").Text);
                Click(form, "btActiveReader_Click");
                Assert.Contains("Set Reader  HF UHF = OK", Lines(form, "InfoBox2"));
                // cw 08,03 makes only the first two readers available; the form's boxes are then
                // unticked, so the check must take both states from the pen.
                LowLevel(form, "cw 08,03");
                Tick(form, "cbReaderHF", false);
                Tick(form, "cbReaderUHF", false);
                Click(form, "btCheckReaderConfig_Click");
                // Address 08 comes back as Enabled, and the active setting written above (HF and
                // UHF) comes back as Checked. The bit order is LF, HF, UHF, so 03 enables LF and
                // HF.
                Assert.True(Get<CheckBoxItem>(form, "cbReaderLF").Enabled);
                Assert.True(Get<CheckBoxItem>(form, "cbReaderHF").Enabled);
                Assert.False(Get<CheckBoxItem>(form, "cbReaderUHF").Enabled);
                Assert.False(Get<CheckBoxItem>(form, "cbReaderLF").Checked);
                Assert.True(Get<CheckBoxItem>(form, "cbReaderHF").Checked);
                Assert.True(Get<CheckBoxItem>(form, "cbReaderUHF").Checked);
                Assert.Equal("Check Reader Config = OK", Lines(form, "InfoBox2").Last());
                // 07 and 03 are written to the two addresses afterward, which makes all three
                // readers available.
                LowLevel(form, "cw 08,07;cw 09,03");
            }
            finally { Stop(form); }
        }

        [Fact]
        public void OptionsSoundShowExtraCheckEndCrAndAutoOpen()
        {
            Rig.RestartReaders();
            var form = Start("<app key=\"SendTimeout\" value=\"400\" /><app key=\"Sound\" value=\"True\" /><app key=\"ShowExtra\" value=\"True\" /><app key=\"AutoOpenHTML\" value=\"False\" />");
            try
            {
                Connect(form);
                string sounds = Rig.ReadLog("sound.log");
                Reader(form, "btReadTransponder");
                // ShowExtra appends the tag type name to each tag line, and with sound on a read
                // logs Laser.wav.
                Assert.EndsWith(" , Tag-Typ:14443 - A", Lines(form).Last());
                Assert.Contains("Laser.wav", Rig.ReadLog("sound.log").Substring(sounds.Length));
                int opened = Rig.ReadLog("open.log").Length;
                Reader(form, "btReadNFC");
                Assert.Contains("NFC found", Lines(form));
                // With AutoOpenHTML False, the read URI does not reach the opener, so the log does
                // not grow.
                Assert.Equal(opened, Rig.ReadLog("open.log").Length);
                Tick(form, "cbExtra", false);
                Reader(form, "btSoftwareversion");
                // Without cbExtra, the version reply is listed raw, trailing CR included.
                Assert.Equal("[SNR]:0A1B2C3D [VER]:MultiPen V1.6\r", Lines(form).Last());
                Rig.OnDialog = d => { ((frmInput)d).spCommandDelay.Value = 1500; return DialogResult.OK; };
                // The send timeout dialog's value shows up in the button text, and the port
                // settings dialog's baud rate reaches the open port.
                Click(form, "btSendTimeout_Click");
                Assert.Equal("Send Timeout(1500)", Get<ButtonItem>(form, "btSendTimeout").Text);
                Rig.OnDialog = d => { ((Form)d).Controls.Find("cbBaudRate", false)[0].Text = "57600"; return DialogResult.OK; };
                Click(form, "btPortSettings_Click");
                Assert.Equal(57600, Port(form).BaudRate);
            }
            finally { Stop(form); }
        }

        [Fact]
        public void SaveClearCopyInfoAndTestWrite()
        {
            var form = Start();
            try
            {
                Connect(form);
                Reader(form, "btReadTransponder");
                string saved = Path.Combine(Rig.Run, "list.txt");
                Rig.OnDialog = d => { ((FileDialog)d).FileName = saved; return DialogResult.OK; };
                Click(form, "btSaveList_Click");
                Assert.Equal(Lines(form), File.ReadAllLines(saved));
                // Item 1 is copied to the clipboard; copying again after the list is emptied must
                // not fail.
                Get<ListBox>(form, "InfoBox").SelectedIndex = 1;
                Click(form, "CopyItem_Click");
                Assert.Equal(Lines(form)[1], Clipboard.GetText());
                Click(form, "InfoItem_Click");
                Assert.StartsWith("SYRAVO Transponder Technology GmbH", Rig.Messages.Last());
                Click(form, "InfoMultiPenItem_Click");
                Assert.EndsWith("DRADELOR MultiPen 1.5", Rig.Messages.Last());
                Click(form, "btClearList_Click");
                Assert.Empty(Lines(form));
                Click(form, "CopyItem_Click");
                // The test write sends zero values to blocks 05 and 06 and waits for both "=OK"
                // replies.
                Click(form, "btTestWrite_Click");
                Assert.True(Rig.PumpUntil(() => Lines(form).Count(l => l == "=OK") == 2));
                Assert.Equal(new[] { "tw 05 01 00000000", "tw 06 01 00000000" }, Lines(form).Where(l => l.StartsWith("tw")));
                // InfoAdd2 puts a line into InfoBox2 so that clearing the configuration list has
                // something to remove.
                Priv.Call(form, "InfoAdd2", "x");
                Click(form, "btClearConfigList_Click");
                Assert.Empty(Lines(form, "InfoBox2"));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ExitAsksAndSavesSettings()
        {
            var form = Start();
            // No at the exit question keeps the form. Yes closes it and saves the settings,
            // including ShowExtra as set here and the Bluetooth port COM6 chosen at start.
            Rig.Answer = DialogResult.No;
            Click(form, "ExitItem_Click");
            Assert.False(form.IsDisposed);
            Get<CheckBoxItem>(form, "cbShowExtra").Checked = true;
            Rig.Answer = DialogResult.Yes;
            Click(form, "ExitItem_Click");
            Assert.Equal("Exit program ?", Rig.Messages.Last());
            Assert.True(form.IsDisposed);
            string saved = File.ReadAllText(Ini.Settings.FilePath);
            Assert.Contains("key=\"ShowExtra\" value=\"True\"", saved);
            Assert.Contains("key=\"BlueComport\" value=\"COM6\"", saved);
        }

        [Fact]
        public void ComRecOrderMemoryCountAndConfigurationReplies()
        {
            var form = Start("<app key=\"Sound\" value=\"True\" />");
            try
            {
                string sounds = Rig.ReadLog("sound.log");
                // IsSound is set directly so that the effect of each reply on it can be read back.
                Priv.Set(form, "IsSound", true);
                // [ERR]:000 is listed as "- NO ERROR - ", plays a sound and leaves IsSound on;
                // [ERR]:005 then turns IsSound off.
                Priv.Call(form, "ComRec", "[ERR]:000");
                Assert.Equal("- NO ERROR - ", Lines(form).Last());
                Assert.True(Get<bool>(form, "IsSound"));
                Assert.NotEqual(sounds, Rig.ReadLog("sound.log"));
                Priv.Call(form, "ComRec", "[ERR]:005");
                Assert.False(Get<bool>(form, "IsSound"));
                Priv.Set(form, "IsSound", false);
                // Both numbers in a [MEM] reply are hex: 001A becomes 26 and 0200 becomes 512 in
                // the listed count.
                Priv.Call(form, "ComRec", "[MEM]: (001A of 0200 bytes)");
                Assert.Equal("Count of Tags: 26 of 512", Lines(form).Last());
                // InfoCommand 2 and the pending MultiPenCommand decide how [Cxx] replies are used.
                // Under "cr 09", the [C08]:01 reply leaves HF enabled, while under "cr 08" the
                // same reply sets availability to LF only and disables HF.
                Priv.Set(form, "InfoCommand", 2);
                Priv.Set(form, "MultiPenCommand", "cr 09");
                Priv.Call(form, "ComRec", "[C08]:01");
                Assert.True(Get<CheckBoxItem>(form, "cbReaderHF").Enabled);
                // 06 sets the second and third bits, so UHF is ticked and LF is not.
                Priv.Call(form, "ComRec", "[C09]:06");
                Assert.False(Get<CheckBoxItem>(form, "cbReaderLF").Checked);
                Assert.True(Get<CheckBoxItem>(form, "cbReaderUHF").Checked);
                Priv.Set(form, "MultiPenCommand", "cr 08");
                Priv.Call(form, "ComRec", "[C08]:01");
                Assert.False(Get<CheckBoxItem>(form, "cbReaderHF").Enabled);
                // An error reply in this mode goes to InfoBox2 as received.
                Priv.Call(form, "ComRec", "[ERR]:001");
                Assert.Equal("[ERR]:001", Lines(form, "InfoBox2").Last());
            }
            finally { Stop(form); }
        }

        [Fact]
        public void ComRecStartsNfcOnlyForATagAndPassesBlocksUntilTheEndLine()
        {
            var form = Start();
            try
            {
                NFCTag tag = Get<NFCTag>(form, "myNFCTag");
                // Under "nfc1" only a tag line starts the NFC read; an error reply leaves Start
                // false.
                Priv.Set(form, "MultiPenCommand", "nfc1");
                Priv.Call(form, "ComRec", "[ERR]: NO TAG");
                Assert.False(tag.Start);
                Priv.Call(form, "ComRec", "[TAG]:10:00:00-01.01.26-42-04E1A2B3C4D5E6");
                Assert.True(tag.Start);
                Priv.Set(form, "MultiPenCommand", "nfc2");
                // Under "nfc2", block replies are collected without ending the read. The [END]
                // line ends it, and the decoded URI is listed and also kept in NFCText.
                Priv.Call(form, "ComRec", "[B04]:0306D101");
                Priv.Call(form, "ComRec", "[B05]:02550178");
                Priv.Call(form, "ComRec", "[B06]:FE000000");
                Assert.False(tag.End);
                Priv.Call(form, "ComRec", "[END]: 3 blocks read.");
                Assert.True(tag.End);
                Assert.Equal("http://www.x", Lines(form).Last());
                Assert.Equal("http://www.x", Get<string>(form, "NFCText"));
                // For "nfc3" the tag is reset and given a URI key and message by hand. The [END]
                // line then starts the write with the built command bytes and the first block 04.
                tag.Clear();
                tag.Start = true;
                tag.WriteURI_Key = "03";
                tag.WriteNDEF_Message = "y";
                Priv.Set(form, "MultiPenCommand", "nfc3");
                Priv.Call(form, "ComRec", "[END]: 0 blocks read.");
                Assert.True(tag.WriteStart);
                Assert.Equal("0306D10102550379FE", Get<string>(form, "tmpNFCCommand"));
                Assert.Equal("04", Get<string>(form, "tmpNFCBlock"));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void DisplayAndReaderBitsMatchTheirInverses()
        {
            var form = Start();
            try
            {
                string[] names = { "cbReaderLF", "cbReaderHF", "cbReaderUHF" };
                string[] display = { "cbDisplay", "cbFont", "cbDisplayOffReading" };
                // Every three-bit value is passed through the setters and read back as a two-digit
                // hex string; for example, 5 gives "05", with LF and UHF enabled and cbDisplay and
                // cbDisplayOffReading ticked.
                for (int value = 0; value < 8; value++)
                {
                    Priv.Call(form, "SetReaderCheckBits", value.ToString("X2"));
                    Assert.Equal(value.ToString("X2"), Priv.Call(form, "CheckReaderBits"));
                    Priv.Call(form, "SetReaderBits", value.ToString("X2"));
                    for (int bit = 0; bit < 3; bit++)
                    {
                        Assert.Equal((value >> bit & 1) == 1, Get<CheckBoxItem>(form, names[bit]).Enabled);
                        Get<CheckBoxItem>(form, display[bit]).Checked = (value >> bit & 1) == 1;
                    }
                    Assert.Equal(value.ToString("X2"), Priv.Call(form, "CheckDisplayBits"));
                    // btActiveReader is enabled only while at least one reader bit is set.
                    Assert.Equal(value > 0, Get<ButtonItem>(form, "btActiveReader").Enabled);
                }
                // An input beyond the three bits, "09", is expected back as "07".
                Priv.Call(form, "SetReaderCheckBits", "09");
                Assert.Equal("07", Priv.Call(form, "CheckReaderBits"));
            }
            finally { Stop(form); }
        }

        [Fact]
        public void TagInfoLayoutsWriteTheirBlocksInOrder()
        {
            // 150 ms keeps the eight layout writes short.
            var form = Start("<app key=\"SendTimeout\" value=\"150\" />");
            try
            {
                Connect(form);
                Click(form, "btSetConfiguration_Click");
                // Keys name the ticked options: D is cbDate, H is cbTime and T is cbType. Each
                // value lists the expected cw writes as address,value pairs; addresses count up
                // from 31, and every layout ends with 0D followed by 00.
                var layouts = new Dictionary<string, string>
                {
                    { "", "31,80 32,0D 33,00" },
                    { "T", "31,81 32,2D 33,80 34,0D 35,00" },
                    { "H", "31,82 32,2D 33,80 34,0D 35,00" },
                    { "HT", "31,82 32,2D 33,81 34,2D 35,80 36,0D 37,00" },
                    { "D", "31,83 32,2D 33,80 34,0D 35,00" },
                    { "DT", "31,83 32,2D 33,81 34,2D 35,80 36,0D 37,00" },
                    { "DH", "31,83 32,2D 33,82 34,2D 35,80 36,0D 37,00" },
                    { "DHT", "31,83 32,2D 33,82 34,2D 35,81 36,2D 37,80 38,0D 39,00" },
                };
                foreach (var layout in layouts)
                {
                    // InfoBox2 is cleared for each layout so that only this run's writes are
                    // compared.
                    Get<ListBox>(form, "InfoBox2").Items.Clear();
                    Get<CheckBoxItem>(form, "cbDate").Checked = layout.Key.Contains("D");
                    Get<CheckBoxItem>(form, "cbTime").Checked = layout.Key.Contains("H");
                    Get<CheckBoxItem>(form, "cbType").Checked = layout.Key.Contains("T");
                    Click(form, "btSetTagInfo_Click");
                    var lines = Lines(form, "InfoBox2");
                    Assert.Equal(layout.Value, string.Join(" ", lines.Where(l => l.StartsWith("> cw ")).Select(l => l.Substring(5))));
                    // The final line may read "Set Tag info OK" or "Set Tag info = OK".
                    Assert.Matches("^Set Tag info( =)? OK$", lines.Last());
                }
            }
            finally { Stop(form); }
        }

        [Fact]
        public void GetFillUpPadsToWholeBlocks()
        {
            var form = Start();
            try
            {
                // Hex text is padded with zeros to whole blocks: 5 bytes become 8, 8 bytes stay as
                // they are, and empty text stays empty.
                Assert.Equal("0102030405000000", Priv.Call(form, "GetFillUp", "0102030405"));
                Assert.Equal("0102030405060708", Priv.Call(form, "GetFillUp", "0102030405060708"));
                Assert.Equal("", Priv.Call(form, "GetFillUp", ""));
            }
            finally { Stop(form); }
        }
    }
}
