// Stand-in for the HF reader that the RFIDSyravoHF class drives: an ISO 15693 tag and a MIFARE
// tag in its field (PEN_TAG_TYPE: "iso", "mif", both by default, or "none"), 4-byte blocks,
// replies "[Typ]:… [UID]:… [DSF]:… [TiF]:…", "[Bxx]:" block data on one line and "[ERR]:nnnn".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PenSim
{
    class HfReader : IReader
    {
        readonly string field = Environment.GetEnvironmentVariable("PEN_TAG_TYPE") ?? "iso,mif";
        /// <summary>
        /// Tag memory lives only in this process and starts as all-zero blocks, so writes are lost
        /// when it ends, unlike on a physical tag.
        /// </summary>
        readonly Dictionary<string, string[]> blocks = new Dictionary<string, string[]>
        {
            { "i", new string[28] },
            { "m", new string[16] },
        };

        public HfReader()
        {
            foreach (string[] tag in blocks.Values)
                for (int b = 0; b < tag.Length; b++) tag[b] = "00000000";
        }

        public string Answer(StringBuilder input)
        {
            string line = Program.TakeLine(input);
            if (line == null) return null;
            if (line.Length == 0) return "";
            return Command(line) + "\r";
        }

        string Command(string line)
        {
            if (line == "sv") return "[VER]:HF Reader V1.0";
            // One fixed UID is given on every run, where a reader with a real tag reports that
            // tag's UID.
            if (line == "id") return field.Contains("iso") ? "[Typ]:01 [UID]:E004010012345678 [DSF]:00 [TiF]:01" : "[ERR]:0001";
            if (line == "md") return field.Contains("mif") ? "[Typ]:04 [UID]:0004E1A2B3C4D5E6" : "[ERR]:0001";
            // ir[BB,LL], iw[BB,LL]data, mr[..], mw[..]: block and count in hex.
            if (line.Length < 3 || (line[0] != 'i' && line[0] != 'm') || (line[1] != 'r' && line[1] != 'w') || line[2] != '[') return "[ERR]:0002";
            if (!field.Contains(line[0] == 'i' ? "iso" : "mif")) return "[ERR]:0001";
            string[] tag = blocks[line.Substring(0, 1)];
            int close = line.IndexOf(']');
            string[] range = close > 3 ? line.Substring(3, close - 3).Split(',') : new string[0];
            int start, count;
            if (range.Length != 2 || !int.TryParse(range[0], NumberStyles.HexNumber, null, out start) || !int.TryParse(range[1], NumberStyles.HexNumber, null, out count) || count < 1 || start + count > tag.Length)
                return "[ERR]:0003";
            if (line[1] == 'r')
            {
                var reply = new StringBuilder();
                for (int b = start; b < start + count; b++) reply.Append("[B" + b.ToString("X2") + "]:" + tag[b]);
                return reply.ToString();
            }
            string data = line.Substring(close + 1).ToUpperInvariant();
            uint ignored;
            if (data.Length != count * 8 || !uint.TryParse(data.Substring(0, 8), NumberStyles.HexNumber, null, out ignored)) return "[ERR]:0003";
            for (int b = 0; b < count; b++) tag[start + b] = data.Substring(b * 8, 8);
            return "[ERR]:0000";
        }
    }
}
