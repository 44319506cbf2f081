// Stand-in for the reader pen: answers the pen's commands from its own state (a tag in the field,
// the stored tag list, the clock, config registers and an NFC Forum type 2 tag).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PenSim
{
    class Pen : IReader
    {
        const int Capacity = 0x800;
        readonly string type = Environment.GetEnvironmentVariable("PEN_TAG_TYPE") ?? "42";
        readonly string uid = "04E1A2B3C4D5E6";
        readonly List<string> stored = new List<string>();
        readonly Dictionary<string, string> registers = new Dictionary<string, string> { { "08", "07" }, { "09", "03" } };
        readonly byte[] nfc = new byte[64 * 4];
        TimeSpan clock = TimeSpan.Zero;
        bool commandMode;

        public Pen()
        {
            // The seven UID bytes fill bytes 0 to 6 back to back, unlike an NFC Forum type 2 tag,
            // whose byte 3 is the check byte BCC0 and whose last four UID bytes fill block 1.
            Array.Copy(new byte[] { 0x04, 0xE1, 0xA2, 0xB3, 0xC4, 0xD5, 0xE6 }, nfc, 7);
            Array.Copy(new byte[] { 0xE1, 0x10, 0x1E, 0x00 }, 0, nfc, 12, 4);
            // NDEF URI record "http://www." + "pen-reader.example" in TLV 03 from block 4.
            byte[] text = Encoding.ASCII.GetBytes("pen-reader.example");
            var tlv = new List<byte> { 0x03, (byte)(text.Length + 5), 0xD1, 0x01, (byte)(text.Length + 1), 0x55, 0x01 };
            tlv.AddRange(text);
            tlv.Add(0xFE);
            tlv.CopyTo(nfc, 16);
        }

        DateTime Now { get { return DateTime.Now + clock; } }

        public string Answer(StringBuilder input)
        {
            if (input.ToString().StartsWith("$$$"))
            {
                input.Remove(0, 3);
                commandMode = true;
                return "CMD\r";
            }
            string line = Program.TakeLine(input);
            if (line == null) return null;
            if (line.StartsWith("@")) line = line.Substring(1);
            if (line.Length == 0) return "";
            return Command(line) + "\r";
        }

        string Command(string line)
        {
            if (commandMode)
            {
                if (line == "---") { commandMode = false; return "END"; }
                if ((line.StartsWith("s-,") || line.StartsWith("sy,")) && line.Length > 3) return "AOK";
                return "ERR";
            }
            string cmd = line.Length >= 2 ? line.Substring(0, 2) : line;
            string arg = line.Substring(cmd.Length).Trim();
            if (arg.Length > 0 && line[2] != ' ') return "[ERR]:001";
            switch (cmd)
            {
                case "sv":
                    return "[SNR]:0A1B2C3D [VER]:MultiPen V1.6";
                case "td":
                    if (type == "none") return "[ERR]: NO TAG";
                    string tag = "[TAG]:" + Now.ToString("HH:mm:ss") + "-" + Now.ToString("dd.MM.yy") + "-" + type + "-" + uid;
                    stored.Add(tag);
                    return tag;
                case "mr":
                    return stored.Count == 0 ? "[ERR]: NO TAG" : stored[stored.Count - 1];
                case "md":
                    return stored.Count == 0 ? "[ERR]:000" : string.Join("\r", stored);
                case "me":
                    stored.Clear();
                    return "[ERR]:000";
                case "ms":
                    return "[MEM]: (" + stored.Count.ToString("X4") + " of " + Capacity.ToString("X4") + " bytes)";
                case "st":
                case "sd":
                    DateTime value;
                    string format = cmd == "st" ? "H:mm" : "dd.MM.yy";
                    if (cmd == "st" && arg.Length > 5) format = "H:mm:ss";
                    if (!DateTime.TryParseExact(arg, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                        return "[ERR]:002";
                    DateTime target = cmd == "st" ? Now.Date + value.TimeOfDay : value.Date + Now.TimeOfDay;
                    clock = target - DateTime.Now;
                    return "[ERR]:000";
                case "cw":
                    string[] pair = arg.Split(',');
                    if (pair.Length != 2) return "[ERR]:003";
                    registers[pair[0].Trim().ToUpperInvariant()] = pair[1].Trim().ToUpperInvariant();
                    return "[ERR]:000";
                case "cr":
                    string register;
                    return registers.TryGetValue(arg.ToUpperInvariant(), out register) ? "[C" + arg.ToUpperInvariant() + "]:" + register : "[ERR]:003";
                case "tr":
                case "tw":
                    return type == "42" ? Nfc(cmd, arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) : "[ERR]: NO TAG";
                default:
                    return "[ERR]:001";
            }
        }

        string Nfc(string cmd, string[] args)
        {
            int blocks = nfc.Length / 4;
            try
            {
                int start = Convert.ToInt32(args[0], 16);
                if (cmd == "tr")
                {
                    int count = Convert.ToInt32(args[1], 16);
                    if (start + count > blocks) return "[ERR]:004";
                    var reply = new StringBuilder();
                    for (int b = start; b < start + count; b++)
                        reply.Append("[B" + b.ToString("X2") + "]:" + BitConverter.ToString(nfc, b * 4, 4).Replace("-", "") + "\r");
                    return reply + "[END]: " + count + " blocks read.";
                }
                if (start >= blocks || args[2].Length != 8) return "[ERR]:004";
                // Any block can be overwritten, including the UID and the capability container,
                // unlike a type 2 tag, whose UID blocks are read-only.
                for (int i = 0; i < 4; i++)
                    nfc[start * 4 + i] = Convert.ToByte(args[2].Substring(i * 2, 2), 16);
                return "[ERR]:000";
            }
            catch (Exception)
            {
                return "[ERR]:003";
            }
        }
    }
}
