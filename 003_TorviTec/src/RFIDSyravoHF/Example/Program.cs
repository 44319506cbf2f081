/*
 * Runs one console pass over the reader. Handlers echo each exchange and port message, then every
 * job runs once, with its result and the error state printed after it, before the port is made
 * inactive.
 */
using System;

namespace HFReaderExample
{
    /// <summary>
    /// The caller's part for the HF reader class: set the port, go active, call each job once and
    /// print what comes back. Usage: RFIDSyravoHF.Example.exe [COMn]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            RFIDSyravoHF reader = new RFIDSyravoHF();
            // Event lines are indented by two spaces to set them apart from the result lines.
            reader.OnHFData += (sender, direction, data) => Console.WriteLine("  " + direction + " " + data);
            reader.OnSerialPortInfo += (sender, info) => Console.WriteLine("  port: " + info);

            // The first argument names the port; with no arguments, COM5 is used.
            reader.Comport = args.Length > 0 ? args[0] : "COM5";
            reader.Active = true;
            Console.WriteLine("Active: " + reader.Active + " " + reader.LastException + ", " + reader.DLLVersion);
            Console.WriteLine("GetVersion: " + reader.GetVersion());
            // Left-to-right evaluation makes GetUID_ISO run before its _ISO properties are read;
            // the MIF line works the same way.
            Console.WriteLine("GetUID_ISO: " + reader.GetUID_ISO() + ", Typ " + reader.Typ_ISO + ", UID " + reader.UIDNr_ISO + ", reversed " + reader.UIDRevNr_ISO + ", DSF " + reader.DSF_ISO + ", TiF " + reader.TiF_ISO);
            Console.WriteLine("GetUID_MIF: " + reader.GetUID_MIF() + ", Typ " + reader.Typ_MIF + ", UID " + reader.UIDNr_MIF + ", reversed " + reader.UIDRevNr_MIF);
            // ErrorID is read after WriteTagBlock_ISO returns, within the same expression.
            Console.WriteLine("WriteTagBlock_ISO(02, 02, 1122334455667788): " + reader.WriteTagBlock_ISO("02", "02", "1122334455667788") + ", ErrorID " + reader.ErrorID);
            // The block is kept in iso because it is both printed and passed to GetSplitBlockData.
            string iso = reader.ReadTagBlock_ISO("02", "02");
            Console.WriteLine("ReadTagBlock_ISO(02, 02): " + iso + ", GetSplitBlockData: " + reader.GetSplitBlockData("02", "01", iso));
            Console.WriteLine("WriteTagBlock_MIF(04, 01, CAFEBABE): " + reader.WriteTagBlock_MIF("04", "01", "CAFEBABE"));
            Console.WriteLine("ReadTagBlock_MIF(04, 01): " + reader.ReadTagBlock_MIF("04", "01"));
            // ErrorID and ErrorText are read after SendDataToReader returns.
            Console.WriteLine("SendDataToReader(xx): " + reader.SendDataToReader("xx") + ", ErrorID " + reader.ErrorID + ", ErrorText " + reader.ErrorText);
            Console.WriteLine("HexToASCII(48463135): " + reader.HexToASCII("48463135") + ", GetInverted(1234): " + reader.GetInverted("1234"));
            // Active is set back to false before exit, and the next line prints the resulting
            // state.
            reader.Active = false;
            Console.WriteLine("Active: " + reader.Active);
        }
    }
}
