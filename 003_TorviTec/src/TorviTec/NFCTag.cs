using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TorviTec
{
    /// <summary>
    /// Collects the block lines of an NFC Forum type 2 tag ("[Bxx]:" + 8 hex digits, one line at a
    /// time through ReceiveStr). Setting End reads the NDEF message from block 4 (TLV 03) and raises
    /// NFCReadData with the URI, or, with WriteStart set, builds the URI message to write and raises
    /// NFCWriteData with its hex from block "04".
    /// </summary>
    public class NFCTag
    {
        public delegate void GetNFCReadDataEventHandler(object sender, string Data, bool isnfc);
        public delegate void SetNFCWriteDataEventHandler(object sender, string Data, string Blocknr, string Blocklength);

        public event GetNFCReadDataEventHandler NFCReadData;
        public event SetNFCWriteDataEventHandler NFCWriteData;

        private const string StartBlock = "04";
        private bool fEnd;

        public NFCTag()
        {
            BlockData = new Dictionary<string, string>();
            Clear();
        }

        /// <summary>Block number (two hex digits) and its eight hex digits.</summary>
        public Dictionary<string, string> BlockData { get; private set; }
        public bool Start { get; set; }
        public bool WriteStart { get; set; }
        public string TagID { get; set; }
        /// <summary>The text of the URI to write, after its prefix.</summary>
        public string WriteNDEF_Message { get; set; }
        /// <summary>The prefix the URI identifier code stands for, such as "http://www.".</summary>
        public string WriteURI_Code { get; set; }
        /// <summary>The URI identifier code, such as "01".</summary>
        public string WriteURI_Key { get; set; }

        public string ReceiveStr
        {
            set
            {
                // "[B0A]:0103A00C": block 0A holds 01 03 A0 0C.
                if (value.Length >= 14 && value.StartsWith("[B") && value[4] == ']' && value[5] == ':')
                {
                    BlockData[value.Substring(2, 2).ToUpperInvariant()] = value.Substring(6, 8).ToUpperInvariant();
                }
            }
        }

        public bool End
        {
            get { return fEnd; }
            set
            {
                fEnd = value;
                if (!value)
                {
                    return;
                }
                if (WriteStart)
                {
                    string message = GetURIMessage(WriteURI_Key, WriteNDEF_Message);
                    if (NFCWriteData != null)
                    {
                        NFCWriteData(this, message, StartBlock, (message.Length / 2).ToString());
                    }
                }
                else
                {
                    ReadMessage();
                }
            }
        }

        public void Clear()
        {
            BlockData.Clear();
            Start = false;
            WriteStart = false;
            fEnd = false;
            TagID = string.Empty;
        }

        /// <summary>
        /// The prefixes of the URI identifier codes 01 to 04; other codes have none.
        /// </summary>
        public string GetURI(string code)
        {
            switch (code)
            {
                case "01":
                    return "http://www.";
                case "02":
                    return "https://www.";
                case "03":
                    return "http://";
                case "04":
                    return "https://";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// "414243" gives "ABC"; a trailing odd digit is left out.
        /// </summary>
        public string HexToASCII(string hex)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i + 1 < hex.Length; i += 2)
            {
                result.Append((char)Convert.ToByte(hex.Substring(i, 2), 16));
            }
            return result.ToString();
        }

        /// <summary>
        /// TLV 03 holding one short well-known "U" record: D1 01 length 55, the identifier code,
        /// the text; then the terminator FE.
        /// </summary>
        private string GetURIMessage(string key, string text)
        {
            byte[] uri = Encoding.ASCII.GetBytes(text ?? string.Empty);
            List<byte> record = new List<byte> { 0xD1, 0x01, (byte)(uri.Length + 1), 0x55, Convert.ToByte(key, 16) };
            record.AddRange(uri);
            List<byte> tlv = new List<byte> { 0x03 };
            if (record.Count < 0xFF)
            {
                tlv.Add((byte)record.Count);
            }
            else
            {
                tlv.AddRange(new byte[] { 0xFF, (byte)(record.Count >> 8), (byte)record.Count });
            }
            tlv.AddRange(record);
            tlv.Add(0xFE);
            return BitConverter.ToString(tlv.ToArray()).Replace("-", "");
        }

        private void ReadMessage()
        {
            List<byte> data = new List<byte>();
            foreach (string block in BlockData.Keys.Where(k => Convert.ToInt32(k, 16) >= Convert.ToInt32(StartBlock, 16)).OrderBy(k => Convert.ToInt32(k, 16)))
            {
                for (int i = 0; i < 8; i += 2)
                {
                    data.Add(Convert.ToByte(BlockData[block].Substring(i, 2), 16));
                }
            }
            string uri = GetURIRecord(data);
            if (NFCReadData != null)
            {
                if (uri != null)
                {
                    NFCReadData(this, uri, true);
                }
                else
                {
                    NFCReadData(this, BitConverter.ToString(data.ToArray()).Replace("-", ""), false);
                }
            }
        }

        /// <summary>
        /// Walks the TLVs to the NDEF message and returns its first record's URI, or null.
        /// </summary>
        private string GetURIRecord(List<byte> data)
        {
            int pos = 0;
            while (pos < data.Count && data[pos] != 0xFE)
            {
                byte type = data[pos];
                if (type == 0x00)
                {
                    pos++;
                    continue;
                }
                if (pos + 1 >= data.Count)
                {
                    return null;
                }
                int length = data[pos + 1];
                int value = pos + 2;
                if (length == 0xFF)
                {
                    if (pos + 3 >= data.Count)
                    {
                        return null;
                    }
                    length = (data[pos + 2] << 8) | data[pos + 3];
                    value = pos + 4;
                }
                if (value + length > data.Count)
                {
                    return null;
                }
                if (type == 0x03)
                {
                    return GetURIFromRecord(data.GetRange(value, length));
                }
                pos = value + length;
            }
            return null;
        }

        private string GetURIFromRecord(List<byte> record)
        {
            if (record.Count < 3)
            {
                return null;
            }
            byte header = record[0];
            bool shortRecord = (header & 0x10) != 0;
            bool hasId = (header & 0x08) != 0;
            int typeLength = record[1];
            int pos = 2;
            int payloadLength;
            if (shortRecord)
            {
                payloadLength = record[pos++];
            }
            else
            {
                if (record.Count < 6)
                {
                    return null;
                }
                payloadLength = (record[2] << 24) | (record[3] << 16) | (record[4] << 8) | record[5];
                pos = 6;
            }
            int idLength = hasId && pos < record.Count ? record[pos++] : 0;
            if ((header & 0x07) != 0x01 || typeLength != 1 || pos + typeLength + idLength + payloadLength > record.Count || payloadLength < 1 || record[pos] != 0x55)
            {
                return null;
            }
            pos += typeLength + idLength;
            string code = record[pos].ToString("X2");
            return GetURI(code) + Encoding.ASCII.GetString(record.ToArray(), pos + 1, payloadLength - 1);
        }
    }
}
