using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using HarmonyLib;
using Xunit;

namespace MultiPen.Tests
{
    /// <summary>
    /// The simulated pen behind socat as COM5 (USB) and COM6 (Bluetooth), the LF reader as COM7 and
    /// the HF reader as COM8 (and, with no tag in its field, COM10) in a run folder of the
    /// tests' own, with the serial host's patches applied in this process. Message boxes, modal
    /// dialogs and SendKeys are answered here instead of by a person.
    /// </summary>
    public class Rig : IDisposable
    {
        public static readonly string Root = FindRoot();
        public static readonly string Run = Path.Combine(Path.GetTempPath(), "multipen-tests-" + Process.GetCurrentProcess().Id);
        public static readonly List<string> Messages = new List<string>();
        public static readonly List<string> Keys = new List<string>();
        public static DialogResult Answer = DialogResult.Yes;
        /// <summary>Fills a modal dialog (form or file dialog) and gives its result.</summary>
        public static Func<object, DialogResult> OnDialog = d => DialogResult.Cancel;
        static readonly List<Process> sims = new List<Process>();

        public Rig()
        {
            Directory.CreateDirectory(Run);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Run, "registry"));
            Environment.SetEnvironmentVariable("WINMM_LOG", Path.Combine(Run, "sound.log"));
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", Path.Combine(Run, "open.log"));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "desktop") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.CurrentDirectory = Run;
            RestartReaders();
            SerialHost.Patches.Apply();
            var harmony = new Harmony("multipen.tests");
            foreach (MethodInfo show in typeof(MessageBox).GetMethods().Where(m => m.Name == "Show"))
                harmony.Patch(show, prefix: new HarmonyMethod(typeof(Rig), nameof(ShowPrefix)));
            harmony.Patch(AccessTools.Method(typeof(Form), "ShowDialog", new Type[0]), prefix: new HarmonyMethod(typeof(Rig), nameof(DialogPrefix)));
            harmony.Patch(AccessTools.Method(typeof(Form), "ShowDialog", new[] { typeof(IWin32Window) }), prefix: new HarmonyMethod(typeof(Rig), nameof(DialogPrefix)));
            harmony.Patch(AccessTools.Method(typeof(CommonDialog), "ShowDialog", new Type[0]), prefix: new HarmonyMethod(typeof(Rig), nameof(DialogPrefix)));
            harmony.Patch(AccessTools.Method(typeof(SendKeys), "Send"), prefix: new HarmonyMethod(typeof(Rig), nameof(SendKeysPrefix)));
        }

        public static void StartReader(string port, string kind, string mode, string field = null)
        {
            string sim = Path.Combine(Root, "stubs", "PenSim", "bin", "Debug", "net48", "PenSim.exe");
            string link = Path.Combine(Run, port);
            File.Delete(link);
            var start = new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " exec:\"mono " + sim + " " + port + " " + kind + " " + mode + "\"") { UseShellExecute = false, RedirectStandardError = true };
            if (field != null) start.EnvironmentVariables["PEN_TAG_TYPE"] = field;
            var socat = Process.Start(start);
            sims.Add(socat);
            // The reader says so once its port is registered and held open.
            Assert.Contains("ready", socat.StandardError.ReadLine());
        }

        /// <summary>Fresh readers with the state they start with (such as the NFC tag's URI).</summary>
        public static void RestartReaders()
        {
            StopReaders();
            StartReader("COM5", "usb", "pen");
            StartReader("COM6", "bt", "pen");
            StartReader("COM7", "usb", "lf", "1,2,3,4,5,6,7,8");
            StartReader("COM8", "usb", "hf", "iso,mif");
            StartReader("COM10", "usb", "hf", "none");
        }

        static void StopReaders()
        {
            foreach (Process p in sims)
                if (!p.HasExited) { p.Kill(); p.WaitForExit(); }
            sims.Clear();
        }

        public void Dispose()
        {
            StopReaders();
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(Run, true);
        }

        static bool ShowPrefix(object[] __args, ref DialogResult __result)
        {
            Messages.Add(__args.OfType<string>().First());
            __result = Answer;
            return false;
        }

        static bool DialogPrefix(object __instance, ref DialogResult __result)
        {
            __result = OnDialog(__instance);
            return false;
        }

        static bool SendKeysPrefix(string keys)
        {
            Keys.Add(keys);
            return false;
        }

        static string FindRoot()
        {
            string dir = Path.GetDirectoryName(typeof(Rig).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "MultiPen.slnx"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>Handles window messages for the given time.</summary>
        public static void Pump(int ms)
        {
            int end = Environment.TickCount + ms;
            while (Environment.TickCount < end) { Application.DoEvents(); Thread.Sleep(5); }
        }

        public static bool PumpUntil(Func<bool> done, int ms = 5000)
        {
            int end = Environment.TickCount + ms;
            while (!done() && Environment.TickCount < end) { Application.DoEvents(); Thread.Sleep(5); }
            return done();
        }

        public static string ReadLog(string name)
        {
            string file = Path.Combine(Run, name);
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        /// <summary>A settings file of the test's own, so each start reads what the test wrote.</summary>
        public static string NewSettingsFile(string xml = null)
        {
            string file = Path.Combine(Run, Guid.NewGuid() + "_Conf.xml");
            if (xml != null) File.WriteAllText(file, "<configuration><appSettings>" + xml + "</appSettings></configuration>");
            return file;
        }
    }

    [CollectionDefinition("pen")]
    public class PenCollection : ICollectionFixture<Rig>
    {
    }
}
