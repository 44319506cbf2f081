// Stand-in for the Windows serial driver and program host. Mono's SerialPort never raises
// DataReceived, its Open fails on a pseudo terminal (the modem-line ioctls) and its GetPortNames
// lists /dev/ttyS*, Mono takes Application.ExecutablePath from the command line, its shell execute
// finds no opener and its SendKeys reaches only its own windows. This launcher runs a program's exe
// in an AppDomain whose base is the program folder, after patching those spots with Harmony.
// Usage: SerialHost.exe <program.exe> [arguments]
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using HarmonyLib;
using Microsoft.Win32;

namespace SerialHost
{
    public static class Patches
    {
        /// <summary>What Application.ExecutablePath answers once the patches are applied.</summary>
        public static string ExecutablePath;
        static bool applied;

        public static void Apply()
        {
            if (applied) return;
            applied = true;
            var harmony = new Harmony("multipen.serialhost");
            Type stream = typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream");
            var swallow = new HarmonyMethod(typeof(Patches), nameof(Swallow));
            harmony.Patch(AccessTools.Method(typeof(SerialPort), "Open"), postfix: new HarmonyMethod(typeof(Patches), nameof(AfterOpen)));
            harmony.Patch(AccessTools.Method(stream, "SetSignal"), finalizer: swallow);
            harmony.Patch(AccessTools.Method(stream, "GetSignals"), finalizer: swallow);
            harmony.Patch(AccessTools.PropertyGetter(typeof(Application), "ExecutablePath"), postfix: new HarmonyMethod(typeof(Patches), nameof(ProgramPath)));
            harmony.Patch(AccessTools.Method(typeof(Process), "StartWithShellExecuteEx"), prefix: new HarmonyMethod(typeof(Patches), nameof(ShellExecute)));
            harmony.Patch(AccessTools.Method(typeof(SerialPort), "GetPortNames"), prefix: new HarmonyMethod(typeof(Patches), nameof(PortNames)));
        }

        /// <summary>Hands SendKeys.Send's keys to the focused window of the desktop, as Windows does.</summary>
        public static void TypeToDesktop()
        {
            new Harmony("multipen.serialhost.keys").Patch(AccessTools.Method(typeof(SendKeys), "Send"), prefix: new HarmonyMethod(typeof(Patches), nameof(TypeKeys)));
        }

        /// <summary>Answers the port names from the values of HKLM\HARDWARE\DEVICEMAP\SERIALCOMM, as Windows does.</summary>
        static bool PortNames(ref string[] __result)
        {
            using (RegistryKey comm = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
                __result = comm == null ? new string[0] : Array.ConvertAll(comm.GetValueNames(), name => (string)comm.GetValue(name));
            return false;
        }

        /// <summary>Types the text through xdotool, '\r' as Return and '\t' as Tab.</summary>
        static bool TypeKeys(string keys)
        {
            foreach (string part in Regex.Split(keys, "([\r\t])"))
            {
                if (part.Length == 0) continue;
                string args = part == "\r" ? "key Return" : part == "\t" ? "key Tab" : "type -- \"" + part.Replace("\"", "\\\"") + "\"";
                using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                    xdotool.WaitForExit();
            }
            return false;
        }

        /// <summary>Hands a document or address to the desktop's opener, as the Windows shell does.</summary>
        static bool ShellExecute(ProcessStartInfo startInfo, ref bool __result)
        {
            Process.Start(new ProcessStartInfo("xdg-open", "\"" + startInfo.FileName.Replace('\\', '/') + "\"") { UseShellExecute = false });
            __result = true;
            return false;
        }

        static Exception Swallow(Exception __exception)
        {
            return null;
        }

        static void ProgramPath(ref string __result)
        {
            if (ExecutablePath != null) __result = ExecutablePath;
        }

        static void AfterOpen(SerialPort __instance)
        {
            new Thread(Pump) { IsBackground = true, Name = "DataReceived " + __instance.PortName }.Start(__instance);
        }

        /// <summary>Raises DataReceived while bytes wait, as the Windows driver's event thread does, until this opening of the port ends.</summary>
        static void Pump(object state)
        {
            var port = (SerialPort)state;
            object opened = Traverse.Create(port).Field("stream").GetValue();
            MethodInfo raise = AccessTools.Method(typeof(SerialPort), "OnDataReceived", new[] { typeof(SerialDataReceivedEventArgs) });
            var args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            while (true)
            {
                try
                {
                    if (!port.IsOpen || Traverse.Create(port).Field("stream").GetValue() != opened) return;
                    if (port.BytesToRead > 0)
                    {
                        raise.Invoke(port, new object[] { args });
                        continue;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(10);
            }
        }
    }

    public class Runner : MarshalByRefObject
    {
        static int Main(string[] args)
        {
            string exe = Path.GetFullPath(args[0]);
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(exe), ConfigurationFile = exe + ".config" };
            AppDomain domain = AppDomain.CreateDomain(Path.GetFileNameWithoutExtension(exe), null, setup);
            var runner = (Runner)domain.CreateInstanceFromAndUnwrap(typeof(Runner).Assembly.Location, typeof(Runner).FullName);
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            return runner.Run(exe, rest);
        }

        public int Run(string exe, string[] args)
        {
            string hostDir = Path.GetDirectoryName(typeof(Runner).Assembly.Location);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(hostDir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Patches.ExecutablePath = exe;
            Patches.Apply();
            Patches.TypeToDesktop();
            return AppDomain.CurrentDomain.ExecuteAssembly(exe, args);
        }
    }
}
