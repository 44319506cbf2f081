// Stand-in for the LF reader that the BT_LF class drives: answers its commands from the state of
// the tags in its field (PEN_TAG_TYPE: a comma list of BT_LF type numbers, default "5"), with
// "+ " replies, "- n" status codes and "Error: 54" for a refused Hitag 2 login.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PenSim
{
    class LfReader : IReader
    {
        /// <summary>
        /// The tags in the field are fixed at start-up, so none can be brought in or taken away
        /// during a run, as they can at a real reader.
        /// </summary>
        readonly HashSet<string> field = new HashSet<string>((Environment.GetEnvironmentVariable("PEN_TAG_TYPE") ?? "5").Split(','));
        // Blocks of each tag by BT_LF type: 8 hex digits, 16 for the HDX pages.
        readonly Dictionary<string, Dictionary<int, string>> blocks = new Dictionary<string, Dictionary<int, string>>();
        bool hitag2Login, titanLogin;
        string titanPassword = "00000000";
        int challenge = 0x2674A267;

        /// <summary>
        /// All tag memory and the Titan password start from these fixed values on each run and live
        /// only in this process, so writes vanish when it ends, unlike on physical tags.
        /// </summary>
        public LfReader()
        {
            foreach (string type in new[] { "1", "3", "5", "6", "7" })
            {
                blocks[type] = new Dictionary<int, string>();
                for (int b = 0; b < (type == "7" ? 34 : 16); b++) blocks[type][b] = "00000000";
            }
            blocks["1"][0] = "00165C40";
            blocks["3"][0] = "00148040";
            blocks["5"][0] = "01137DEF";
            blocks["5"][1] = "4D494B52";
            blocks["6"][0] = "600D4305";
            blocks["7"][32] = "4550ABCD";
            blocks["4"] = new Dictionary<int, string>();
            for (int p = 1; p <= 17; p++) blocks["4"][p] = "0000000000000000";
            blocks["4"][1] = "000050DC6F250042";
        }

        public string Answer(StringBuilder input)
        {
            string line = Program.TakeLine(input);
            if (line == null) return null;
            if (line.StartsWith("@")) line = line.Substring(1);
            if (line.Length == 0) return "";
            string reply = Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            return reply == null ? "" : reply + "\r";
        }

        static int Number(string text) { return Convert.ToInt32(text, 10); }
        static string Hex(string text) { return text.StartsWith("0x") ? text.Substring(2).ToUpperInvariant() : text.ToUpperInvariant(); }

        /// <summary>Reads a block; a block the tag lacks gets no answer.</summary>
        string Read(string type, string prefix, string block)
        {
            string data;
            return blocks[type].TryGetValue(Number(block), out data) ? prefix + data : null;
        }

        string Write(string type, string block, string data, int length)
        {
            int b = Number(block);
            if (!blocks[type].ContainsKey(b)) return null;
            if (data.Length != length) return "- 3";
            blocks[type][b] = data;
            return "+";
        }

        string Command(string[] a)
        {
            string cmd = a[0];
            if (cmd == "sv") return "LF Reader V2.1";
            if (cmd == "l0") { hitag2Login = titanLogin = false; return "+"; }
            if (cmd == "l1" || cmd == "sd") return "+";
            string type;
            switch (cmd)
            {
                case "ru": type = "0"; break;
                case "rt": type = "8"; break;
                case "rz": type = "2"; break;
                case "hv": case "hS": case "hr": case "hw": type = "1"; break;
                case "qr0": case "qr": case "qw": type = "3"; break;
                case "xmr": case "xmg": case "xmp": type = "4"; break;
                case "h2ap": case "h2r": case "h2w": case "h2y": type = "5"; break;
                case "vr0": case "vr": case "vw": type = "6"; break;
                case "tl": case "tr": case "t2w": case "ts": type = "7"; break;
                default: return "- 6";
            }
            if (!field.Contains(type)) return "- 1";
            try
            {
                switch (cmd)
                {
                    // These tag numbers are constants, the same on every read, where a reader with
                    // real tags returns the number of the tag present.
                    case "ru": return "+ 0123456789";
                    case "rt": return "+ 4A5B6C7D8E";
                    case "rz": return "+ 0003E80123456789";
                    case "hv": return blocks["1"][0];
                    case "hS": return "+ " + blocks["1"][0];
                    case "hr": return Read("1", "+ ", a[1]);
                    case "hw": return Write("1", a[1], Hex(a[2]), 8);
                    case "qr0": return Read("3", "+ ", "0");
                    case "qr": return Read("3", "+ ", a[1]);
                    case "qw": return Write("3", a[1], Hex(a[2]), 8);
                    case "vr0": return Read("6", "+ ", "0");
                    case "vr": return Read("6", "+ ", a[1]);
                    case "vw": return Write("6", a[1], Hex(a[2]), 8);
                    case "xmr": return "+ r " + blocks["4"][1] + Crc(blocks["4"][1]);
                    case "xmg":
                        string page = Read("4", "", a[1]);
                        return page == null ? null : "+ m " + page + Crc(page);
                    case "xmp":
                        if (Hex(a[3]) != Crc(Hex(a[2]))) return "- 4";
                        string written = Write("4", a[1], Hex(a[2]), 16);
                        return written == "+" ? "+ w " + Hex(a[2]) + Crc(Hex(a[2])) : written;
                    case "h2y": return "+ " + blocks["5"][0];
                    case "h2ap":
                        hitag2Login = Hex(a[1]) == blocks["5"][1];
                        if (!hitag2Login) return "Error: 54";
                        challenge = challenge * 1103515245 + 12345;
                        return "+ " + blocks["5"][0] + " " + challenge.ToString("X8");
                    case "h2r": return hitag2Login ? Read("5", "+ ", a[1]) : "Error: 54";
                    case "h2w": return hitag2Login ? Write("5", a[1], Hex(a[2]), 8) : "Error: 54";
                    case "tl":
                        titanLogin = Hex(a[1]) == titanPassword;
                        return titanLogin ? "+" : "- 3";
                    case "tr": return titanLogin ? Read("7", "+ ", a[1]) : "- 3";
                    case "t2w": return titanLogin ? Write("7", a[1], Hex(a[2]), 8) : "- 3";
                    case "ts":
                        if (Hex(a[1]) != titanPassword || Hex(a[2]).Length != 8) return "- 3";
                        titanPassword = Hex(a[2]);
                        return "+";
                }
            }
            catch (Exception)
            {
                return "- 5";
            }
            return "- 6";
        }

        /// <summary>The HDX page CRC: reflected CRC-16, polynomial 0x8408, start 0, over the low then the high 32 bits, least significant bit first.</summary>
        static string Crc(string page)
        {
            uint hi = Convert.ToUInt32(page.Substring(0, 8), 16), lo = Convert.ToUInt32(page.Substring(8, 8), 16);
            int crc = 0;
            foreach (uint word in new[] { lo, hi })
                for (int n = 0; n < 32; n++)
                    crc = ((word >> n ^ (uint)crc) & 1) == 1 ? (crc >> 1) ^ 0x8408 : crc >> 1;
            return crc.ToString("X4");
        }
    }
}
