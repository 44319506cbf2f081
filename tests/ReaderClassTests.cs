/*
 * Runs the LF and HF reader classes against readers answering on serial ports and checks their
 * replies, events, error codes and conversion helpers. Each Open helper sets port and timeout and
 * then switches Active on. Most tests switch it off again at the end, so each test leaves the port
 * closed. Both test classes share the xunit collection "pen", so their tests run one after another
 * instead of in parallel over the same ports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace MultiPen.Tests
{
    /// <summary>The LF reader class BT_LF against the simulated LF reader on COM7 (every type but 0 in its field).</summary>
    [Collection("pen")]
    public class BtLfTests
    {
        static BT_LF.BT_LF Open(string port = "COM7")
        {
            var reader = new BT_LF.BT_LF { Comport = port, TimeOut = 500 };
            reader.Active = true;
            return reader;
        }

        [Fact]
        public void ConnectVersionSendDataComportsAndTlmData()
        {
            var reader = Open();
            var log = new List<string>();
            reader.TLMData += (sender, direction, data) => log.Add(direction + data);
            Assert.True(reader.Active);
            Assert.Equal("BT_LF V1.6", reader.DLLVersion);
            Assert.Equal("LF Reader V2.1", reader.GetVersion());
            Assert.Equal("LF Reader V2.1\r", reader.SendDataToReader("sv", false));
            // GetVersion and SendDataToReader both send sv, logged as ">sv", and log the reply
            // with "<". Only SendDataToReader returns the reply with its trailing carriage return.
            Assert.Equal(new[] { ">sv", "<LF Reader V2.1\r", ">sv", "<LF Reader V2.1\r" }, log);
            // The port list ends with a carriage return, which leaves an empty entry; ordinal
            // order puts COM10 before COM5.
            Assert.Equal(new[] { "", "COM10", "COM5", "COM6", "COM7", "COM8" }, reader.GetComports().Split('\r').OrderBy(p => p, StringComparer.Ordinal));
            reader.Active = false;
            Assert.False(reader.Active);
            Assert.Equal("", reader.GetVersion());
            Assert.Equal("", reader.SendDataToReader("sv", false));
            // A port that does not exist leaves Active false and the failure text in
            // LastException, without throwing.
            var missing = new BT_LF.BT_LF { Comport = "COM99" };
            missing.Active = true;
            Assert.False(missing.Active);
            Assert.NotEmpty(missing.LastException);
        }

        [Fact]
        public void SelectTagFindsEachTypeRaisesTheEventAndCheckTransponderTypFindsTheFirst()
        {
            var reader = Open();
            var events = new List<string>();
            reader.TLMTransponder += (sender, type, number) => events.Add(type + ":" + number);
            // Each value traces to the simulator. Type 1 answers 00165C40 and is expected as
            // 405C1600, its four bytes reversed. Type 4 answers "+ r" plus the page plus its CRC,
            // of which the r and the page are kept. 55 reads the same Hitag 2 tag as 5, and type 7
            // comes from block 32.
            var expected = new Dictionary<int, string>
            {
                { 1, "405C1600" }, { 2, "0003E80123456789" }, { 3, "00148040" }, { 4, "r000050DC6F250042" },
                { 5, "01137DEF" }, { 55, "01137DEF" }, { 6, "600D4305" }, { 7, "4550ABCD" }, { 8, "4A5B6C7D8E" },
            };
            foreach (var tag in expected)
            {
                Assert.Equal(tag.Value, reader.SelectTag(tag.Key));
                Assert.True(reader.IsTagSelect);
                Assert.Equal(tag.Key + ":" + tag.Value, events.Last());
                Assert.Equal(tag.Key, reader.GetLastTransponderTyp);
            }
            // Kept from the type 4 selection: D899 is the CRC of page 000050DC6F250042.
            Assert.Equal("D899", reader.HDXCRC);
            Assert.Matches("^[0-9A-F]{8}$", Priv.Get<string>(reader, "Hitag2Challenge"));
            // Expected to report type 1, the lowest type in the simulated field.
            Assert.True(reader.CheckTransponderTyp());
            Assert.Equal(1, reader.GetLastTransponderTyp);
            reader.Active = false;
        }

        [Fact]
        public void SelectTagFailureCodes()
        {
            var reader = Open();
            // Type 0 is outside the field, so the raw "- 1" reply comes back with its carriage
            // return.
            Assert.Equal("- 1\r", reader.SelectTag(0));
            Assert.False(reader.IsTagSelect);
            Assert.Equal(0, reader.GetLastTransponderTyp);
            Assert.Equal("- 99", reader.SelectTag(9));
            // The Hitag 2 login compares against the tag's block 1, 4D494B52, so 00000000 gets
            // "Error: 54". The Titan login compares against 00000000, so 11111111 gets "- 3".
            reader.Hitag2Password = "00000000";
            Assert.Equal("Error: 54\r", reader.SelectTag(5));
            Assert.False(reader.IsTagSelect);
            reader.Hitag2Password = "4D494B52";
            reader.TitanPassword = "11111111";
            Assert.Equal("- 3\r", reader.SelectTag(7));
            reader.Active = false;
            Assert.Equal("- 99", reader.SelectTag(1));
        }

        [Fact]
        public void WriteThenReadEachWritableType()
        {
            var reader = Open();
            foreach (int type in new[] { 1, 3, 5, 6, 7 })
            {
                reader.SelectTag(type);
                // Block 5 of each type gets 8 digits, such as CAFE0003 for type 3, which is the
                // length the simulator requires for these types.
                Assert.Equal("+\r", reader.WriteTagData(type, "5", "CAFE000" + type));
                Assert.Equal("CAFE000" + type, reader.ReadTagData(type, "5"));
            }
            reader.SelectTag(4);
            // An HDX page is 16 digits and is accepted only with its matching CRC. The reply
            // echoes the page and the CRC 590F, and the later read sets HDXCRC to 590F again.
            Assert.Equal("+ w 0123456789ABCDEF590F\r", reader.WriteTagData(4, "3", "0123456789ABCDEF"));
            reader.HDXCRC = "";
            Assert.Equal("0123456789ABCDEF", reader.ReadTagData(4, "3"));
            Assert.Equal("590F", reader.HDXCRC);
            Assert.Equal("", reader.ReadTagData(0, "1"));
            reader.Active = false;
        }

        [Fact]
        public void WriteAndReadReturnCodes()
        {
            var reader = Open();
            // Types 0 and 2 have no write command, and writing them gives "- 9" even before any
            // tag is selected.
            Assert.Equal("- 9", reader.WriteTagData(0, "1", "00000000"));
            Assert.Equal("- 9", reader.WriteTagData(2, "1", "00000000"));
            reader.SelectTag(0);
            // After a failed selection, reads and writes answer "- 1" without a carriage return.
            Assert.Equal("- 1", reader.WriteTagData(1, "1", "00000000"));
            Assert.Equal("- 1", reader.ReadTagData(6, "1"));
            reader.SelectTag(5);
            // Four digits where the Hitag 2 block takes 8 give "- 3". Block 99 does not exist, so
            // the tag sends no answer and the read gives "- 2".
            Assert.Equal("- 3", reader.WriteTagData(5, "4", "1234"));
            Assert.Equal("- 2", reader.ReadTagData(5, "99"));
            Assert.Equal("- 1", reader.ReadTagData(4, "99"));
            reader.SelectTag(4);
            Assert.Equal("- 3", reader.WriteTagData(4, "3", "01234567"));
            reader.Active = false;
        }

        [Fact]
        public void PasswordsAndRefresh()
        {
            var reader = Open();
            // An old password shorter than 8 digits gives an empty string. A valid change updates
            // both the tag and Hitag2Password, so the next type 5 selection logs in with 11111111.
            Assert.Equal("", reader.ChangeHitag2Password("4D494B5", "4D494B52"));
            Assert.Equal("+\r", reader.ChangeHitag2Password("4D494B52", "11111111"));
            Assert.Equal("11111111", reader.Hitag2Password);
            Assert.Equal("01137DEF", reader.SelectTag(5));
            Assert.Equal("- 1", reader.ChangeHitag2Password("4D494B52", "22222222"));
            Assert.Equal("+\r", reader.ChangeHitag2Password("11111111", "4D494B52"));
            Assert.Equal("", reader.ChangeTitanPassword("0000000", "12345678"));
            Assert.Equal("+\r", reader.ChangeTitanPassword("00000000", "12345678"));
            // Unlike the Hitag 2 change, a Titan change leaves TitanPassword as it was, so the
            // next type 7 login fails until the property is set by hand.
            Assert.Equal("- 3\r", reader.SelectTag(7));
            reader.TitanPassword = "12345678";
            Assert.Equal("4550ABCD", reader.SelectTag(7));
            Assert.Equal("+\r", reader.ChangeTitanPassword("12345678", "00000000"));
            var log = new List<string>();
            reader.TLMData += (sender, direction, data) => { if (direction == ">") log.Add(data); };
            Assert.True(reader.RefreshHitag());
            // RefreshHitag logs out with l0, sends sd 50 and logs back in with l1; only sent lines
            // are collected.
            Assert.Equal(new[] { "l0", "sd 50", "l1" }, log);
            reader.Active = false;
        }

        [Fact]
        public void HdxCrcOfAKnownBlock()
        {
            var reader = new BT_LF.BT_LF();
            // A 16-digit page gives its 4-digit CRC; an 8-digit input gives an empty string.
            Assert.Equal("D899", Priv.Call(reader, "GetHDXCRC", "000050DC6F250042"));
            Assert.Equal("", Priv.Call(reader, "GetHDXCRC", "000050DC"));
        }

        [Fact]
        public void ConversionHelpers()
        {
            var reader = new BT_LF.BT_LF();
            // An odd trailing digit is dropped, so 41424 gives AB.
            Assert.Equal("AB", reader.HexToASCII("41424"));
            // Each character becomes the hex of its code without fixed-width padding: the euro
            // sign gives 20AC and A gives 41.
            Assert.Equal("20AC41", reader.ASCIIToHex("\u20ACA"));
            Assert.True(reader.IsHex(""));
            Assert.True(reader.IsHex("0aF\n"));
            Assert.False(reader.IsHex("0x1"));
            Assert.Equal("4321", reader.GetInverted("1234"));
            byte[] bytes = { 0x01, 0xAB, 0xFF };
            // The end index is inclusive, so 0 to 1 gives two bytes, and the inverted form swaps
            // their order. GetByteBufferToHex takes a count instead.
            Assert.Equal("01AB", reader.GetByteDataBufferToHex(bytes, 0, 1));
            Assert.Equal("AB01", reader.GetByteDataBufferToHexInverted(bytes, 0, 1));
            Assert.Equal("01AB", reader.GetByteBufferToHex(bytes, 2));
            Assert.Equal(bytes, reader.HexToByteArray("01ABFF"));
            Assert.Equal("01ABFF", reader.ByteToHex(bytes));
            Assert.Equal(255, reader.HexToInt("ff"));
            Assert.Equal("?", reader.ByteArrayToASCII(new byte[] { 0x80 }));
            byte[] fixedBytes = reader.GetASCIIByteFix("AB");
            Assert.Equal(256, fixedBytes.Length);
            Assert.Equal(new byte[] { 0x41, 0x42, 0 }, fixedBytes.Take(3));
            // -1 gives none, 55 shares the name of 5, and an unknown 9 gives an empty string.
            Assert.Equal("none", reader.GetTransponderTyp(-1));
            Assert.Equal(reader.GetTransponderTyp(5), reader.GetTransponderTyp(55));
            Assert.Equal("", reader.GetTransponderTyp(9));
        }
    }

    /// <summary>The HF reader class RFIDSyravoHF against the simulated HF reader on COM8 (COM10 has no tag).</summary>
    [Collection("pen")]
    public class RfidSyravoHfTests
    {
        static RFIDSyravoHF Open(string port = "COM8")
        {
            var reader = new RFIDSyravoHF { Comport = port, TimeOut = 500 };
            reader.Active = true;
            return reader;
        }

        [Fact]
        public void ConnectVersionAndEvents()
        {
            var reader = new RFIDSyravoHF { Comport = "COM8" };
            var info = new List<string>();
            var data = new List<string>();
            reader.OnSerialPortInfo += (sender, text) => info.Add(text);
            reader.OnHFData += (sender, direction, text) => data.Add(direction + text);
            reader.Active = true;
            Assert.Equal("V1.0", reader.DLLVersion);
            Assert.Equal("[VER]:HF Reader V1.0", reader.GetVersion());
            // OnHFData marks sent lines with > and replies with <. OnSerialPortInfo reports
            // Connect and Disconnect with the port name, and on a failed connect it reports the
            // LastException text.
            Assert.Equal(new[] { ">sv", "<[VER]:HF Reader V1.0" }, data);
            reader.Active = false;
            Assert.Equal(new[] { "Connect:COM8", "Disconnect:COM8" }, info);
            Assert.Equal("", reader.GetVersion());
            var missing = new RFIDSyravoHF { Comport = "COM99" };
            missing.OnSerialPortInfo += (sender, text) => info.Add(text);
            missing.Active = true;
            Assert.False(missing.Active);
            Assert.Equal(missing.LastException, info.Last());
            reader.Active = true;
            reader.Dispose();
            Assert.Equal("Disconnect:COM8", info.Last());
        }

        [Fact]
        public void UidsAreParsedAndReversed()
        {
            var reader = Open();
            Assert.True(reader.GetUID_ISO());
            // The reversed UID swaps byte order: E004010012345678 becomes 78563412000104E0.
            Assert.Equal(new[] { "01", "E004010012345678", "78563412000104E0", "00", "01" }, new[] { reader.Typ_ISO, reader.UIDNr_ISO, reader.UIDRevNr_ISO, reader.DSF_ISO, reader.TiF_ISO });
            Assert.True(reader.GetUID_MIF());
            Assert.Equal(new[] { "04", "0004E1A2B3C4D5E6", "E6D5C4B3A2E10400" }, new[] { reader.Typ_MIF, reader.UIDNr_MIF, reader.UIDRevNr_MIF });
            Assert.Equal(0, reader.ErrorID);
            reader.Active = false;
            var empty = Open("COM10");
            Assert.False(empty.GetUID_ISO());
            Assert.Equal("", empty.UIDNr_ISO);
            // With no tag, the UID stays empty and ErrorID takes its number from [ERR]:0001.
            Assert.Equal(1, empty.ErrorID);
            Assert.Equal("[ERR]:0001", empty.ErrorText);
            Assert.False(empty.GetUID_MIF());
            empty.Active = false;
        }

        [Fact]
        public void BlocksAreWrittenAndReadBack()
        {
            var reader = Open();
            Assert.Equal("[ERR]:0000", reader.WriteTagBlock_ISO("02", "02", "1122334455667788"));
            string iso = reader.ReadTagBlock_ISO("02", "02");
            // Start 02 with count 02 covers blocks 02 and 03, each reported as [Bnn]: plus 8
            // digits; GetSplitBlockData with 02 and 01 joins both data parts.
            Assert.Equal("[B02]:11223344[B03]:55667788", iso);
            Assert.Equal("1122334455667788", reader.GetSplitBlockData("02", "01", iso));
            Assert.Equal("[ERR]:0000", reader.WriteTagBlock_MIF("0A", "01", "CAFEBABE"));
            Assert.Equal("[B0A]:CAFEBABE", reader.ReadTagBlock_MIF("0A", "01"));
            Assert.Equal("[ERR]:0003", reader.WriteTagBlock_MIF("0A", "02", "CAFEBABE"));
            Assert.Equal(3, reader.ErrorID);
            Assert.Equal("[ERR]:0002", reader.SendDataToReader("xx"));
            reader.Active = false;
        }

        [Fact]
        public void SplitBlockDataTakesTheInclusiveRangeAndSkipsMissingBlocks()
        {
            var reader = new RFIDSyravoHF();
            // The second argument is the offset of the last block, so 02 and 03 cover blocks 02 to
            // 05. Block 03 is missing and skipped, and 06 lies past the range, giving 11111111,
            // 33333333 and 44444444 joined.
            Assert.Equal("111111113333333344444444", reader.GetSplitBlockData("02", "03", "[B02]:11111111[B04]:33333333[B05]:44444444[B06]:55555555"));
            Assert.Equal("AAAAAAAA", reader.GetSplitBlockData("0F", "00", "[B0F]:AAAAAAAA"));
        }

        [Fact]
        public void ErrorIdAndReversedUidRules()
        {
            var reader = new RFIDSyravoHF();
            // CheckErrorID finds [ERR]: anywhere in the reply, reads 0012 as decimal 12 and keeps
            // the whole reply as ErrorText. A code that is not four digits long sets ErrorID to -1
            // and leaves ErrorText as it was.
            Priv.Call(reader, "CheckErrorID", "x [ERR]:0012");
            Assert.Equal(12, reader.ErrorID);
            Assert.Equal("x [ERR]:0012", reader.ErrorText);
            Priv.Call(reader, "CheckErrorID", "[ERR]:1");
            Assert.Equal(-1, reader.ErrorID);
            Assert.Equal("x [ERR]:0012", reader.ErrorText);
            // GetRevNr_ISO gives an empty string for a 10-digit UID; GetRevNr_MIF reverses the
            // first eight bytes and drops the rest.
            Assert.Equal("", Priv.Call(reader, "GetRevNr_ISO", "0102030405"));
            Assert.Equal("0807060504030201", Priv.Call(reader, "GetRevNr_MIF", "0102030405060708090A"));
        }

        [Fact]
        public void ConversionHelpers()
        {
            var reader = new RFIDSyravoHF();
            Assert.Equal("HF", reader.HexToASCII("48465"));
            Assert.Equal("4846", reader.ASCIIToHex("HF"));
            Assert.Equal("4321", reader.GetInverted("1234"));
            Assert.Equal("AB01", reader.GetByteDataBufferToHexInverted(new byte[] { 0x01, 0xAB }, 0, 1));
            Assert.Equal(new byte[] { 0x01, 0xAB }, reader.HexToByteArray("01AB"));
            Assert.Equal(256, reader.GetASCIIByteFix("HF").Length);
            // The HF HexToInt wraps to a signed 32-bit value, so FFFFFFFF gives -1.
            Assert.Equal(-1, reader.HexToInt("FFFFFFFF"));
        }
    }
}
