// Stand-in for the reader hardware: a simulated reader pen on a serial line. socat runs this
// program with its standard input and output joined to a pseudo terminal that is linked as COM<n>
// in the folder the program under test starts from. On start it registers the port in the
// registry the way Windows does for a plugged-in device (USB serial or Bluetooth SPP); over
// Bluetooth it sends its replies at the pace of a serial line.
// Usage: PenSim.exe COM<n> usb|bt [pen|lf|hf]
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace PenSim
{
    interface IReader
    {
        /// <summary>Takes the bytes received so far and returns the reply, or null while a command is incomplete.</summary>
        string Answer(StringBuilder input);
    }

    static class Program
    {
        const string PortsClass = "{4d36e978-e325-11ce-bfc1-08002be10318}";

        static void Main(string[] args)
        {
            string port = args[0];
            bool bluetooth = args.Length > 1 && args[1] == "bt";
            Register(port, bluetooth);
            string mode = args.Length > 2 ? args[2] : "pen";
            IReader reader = mode == "lf" ? new LfReader() : mode == "hf" ? (IReader)new HfReader() : new Pen();

            // Keeps the terminal's other side open, so a program closing the port does not end socat.
            FileStream hold = null;
            try { hold = new FileStream(port, FileMode.Open, FileAccess.ReadWrite); } catch (Exception) { }
            Console.Error.WriteLine("PenSim " + port + " (" + mode + ") ready");

            Stream input = Console.OpenStandardInput();
            Stream output = Console.OpenStandardOutput();
            var buffer = new StringBuilder();
            var bytes = new byte[256];
            int n;
            while ((n = input.Read(bytes, 0, bytes.Length)) > 0)
            {
                buffer.Append(Encoding.ASCII.GetString(bytes, 0, n));
                string reply;
                while ((reply = reader.Answer(buffer)) != null)
                {
                    if (reply.Length == 0) continue;
                    // USB delivers a reply whole; Bluetooth SPP trickles it at about 9600 baud.
                    byte[] data = Encoding.ASCII.GetBytes(reply);
                    if (!bluetooth) output.Write(data, 0, data.Length);
                    else foreach (byte b in data) { output.WriteByte(b); output.Flush(); System.Threading.Thread.Sleep(1); }
                    output.Flush();
                }
            }
            GC.KeepAlive(hold);
        }

        static void Register(string port, bool bluetooth)
        {
            RegistryKey lm = Registry.LocalMachine;
            int number = int.Parse(port.Substring(3));
            string instance, friendly;
            using (RegistryKey comm = lm.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
                comm.SetValue((bluetooth ? @"\Device\BthModem" : @"\Device\VCP") + number, port);
            if (bluetooth)
            {
                string address = "00066601" + number.ToString("X4");
                instance = @"BTHENUM\{00001101-0000-1000-8000-00805F9B34FB}_LOCALMFG&0002\7&2A4C1A3B&0&" + address + "_C00000000";
                friendly = "Standard Serial over Bluetooth link (" + port + ")";
                using (RegistryKey device = lm.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\BTHPORT\Parameters\Devices\" + address))
                    device.SetValue("Name", Encoding.ASCII.GetBytes("MultiPen " + port + "\0"), RegistryValueKind.Binary);
            }
            else
            {
                instance = @"FTDIBUS\VID_0403+PID_6001+MP" + number.ToString("D4") + @"A\0000";
                friendly = "USB Serial Port (" + port + ")";
            }
            using (RegistryKey key = lm.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\" + instance))
            {
                key.SetValue("FriendlyName", friendly);
                key.SetValue("ClassGUID", PortsClass);
                using (RegistryKey parameters = key.CreateSubKey("Device Parameters"))
                    parameters.SetValue("PortName", port);
            }
        }

        /// <summary>Cuts the first CR-terminated command off the buffer, or returns null.</summary>
        public static string TakeLine(StringBuilder input)
        {
            string text = input.ToString();
            int cr = text.IndexOf('\r');
            if (cr < 0) return null;
            input.Remove(0, cr + 1);
            return text.Substring(0, cr).Trim('\n', ' ');
        }
    }
}
