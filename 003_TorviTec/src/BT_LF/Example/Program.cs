/*
 * Runs one console pass over the reader. Event handlers are attached first, so the traffic from
 * every later call is echoed. Each job's result is then printed in order, and the port is made
 * inactive at the end.
 */
using System;

namespace BT_LF.Example
{
    /// <summary>
    /// The caller's part for the LF reader class: set the port, go active, call each job once and
    /// print what comes back. Usage: BT_LF.Example.exe [COMn]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            BT_LF reader = new BT_LF();
            // Event lines are indented by two spaces to keep them apart from the result lines.
            reader.TLMData += (sender, direction, data) => Console.WriteLine("  " + direction + " " + data.Trim());
            reader.TLMTransponder += (sender, type, number) => Console.WriteLine("  transponder " + reader.GetTransponderTyp(type) + ": " + number);

            // The first argument names the port, for example COM3; with no arguments, COM5 is
            // used.
            reader.Comport = args.Length > 0 ? args[0] : "COM5";
            reader.Active = true;
            // Reading Active back, with LastException beside it, shows whether going active
            // worked.
            Console.WriteLine("Active: " + reader.Active + " " + reader.LastException);
            // Carriage returns become spaces, so the port list prints on one line.
            Console.WriteLine("Comports: " + reader.GetComports().Replace('\r', ' '));
            Console.WriteLine("GetVersion: " + reader.GetVersion());
            // Operands are evaluated left to right, so CheckTransponderTyp runs before the last
            // type and number are read.
            Console.WriteLine("CheckTransponderTyp: " + reader.CheckTransponderTyp() + ", type " + reader.GetLastTransponderTyp + " (" + reader.GetTransponderTyp(reader.GetLastTransponderTyp) + "), number " + reader.GetLastTransponderNr);
            // IsTagSelect is read only after SelectTag(5) has returned.
            Console.WriteLine("SelectTag(5): " + reader.SelectTag(5) + ", IsTagSelect " + reader.IsTagSelect);
            // Trim removes leading and trailing whitespace from the reply, such as a line end.
            Console.WriteLine("WriteTagData(5, 4, 11223344): " + reader.WriteTagData(5, "4", "11223344").Trim());
            Console.WriteLine("ReadTagData(5, 4): " + reader.ReadTagData(5, "4"));
            Console.WriteLine("ChangeHitag2Password(4D494B52, 4D494B52): " + reader.ChangeHitag2Password("4D494B52", "4D494B52").Trim());
            Console.WriteLine("ChangeTitanPassword(00000000, 00000000): " + reader.ChangeTitanPassword("00000000", "00000000").Trim());
            Console.WriteLine("RefreshHitag: " + reader.RefreshHitag());
            Console.WriteLine("SendDataToReader(sv): " + reader.SendDataToReader("sv", false).Trim());
            Console.WriteLine("HexToASCII(4D494B52): " + reader.HexToASCII("4D494B52") + ", ASCIIToHex(MIKR): " + reader.ASCIIToHex("MIKR") + ", IsHex(12AG): " + reader.IsHex("12AG"));
            reader.Active = false;
            Console.WriteLine("Active: " + reader.Active);
        }
    }
}
