using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aquaero2Multiswitch;
using Tests.Lecture;
using Xunit;

namespace Tests.Multiswitch
{
    /// <summary>
    /// Runs Form1 as Program does (new Form1, Application.Run) on its own STA thread, with stand-in
    /// devices and settings.ini in a temp folder that is STANDIN_DIR and the working directory.
    /// Beenden, whose Application.Exit ends the WinForms of its process, runs in Aquaero2Multiswitch.exe
    /// on a display of its own.
    /// </summary>
    [Collection("STANDIN_DIR")]
    public class Aquaero2MultiswitchTests : IDisposable, IClassFixture<LectureDisplay>
    {
        const string Settings = "[Autostart]\n{0}\n[RaumTemp]\n25\n1\n1\n[WasserTemp]\n35\n2\n2\n"
            + "[FuellstandHalbVoll]\n50\n3\n[FuellstandVoll]\n90\n4\n[Durchfluss]\n100\n5\n"
            + "[Kontrollsignal]\n1\n{1}\n6\n";

        readonly string dir = Path.Combine(Path.GetTempPath(), "a2m-" + Guid.NewGuid().ToString("N"));
        readonly string oldDir = Environment.CurrentDirectory;
        readonly LectureDisplay display;
        Form1 form;
        Thread ui;

        // Mono posts every WindowsFormsSynchronizationContext callback to one control made by the
        // first such context in the process: make it here, on a test thread, not on a form's thread
        // that ends with the test.
        static Aquaero2MultiswitchTests() { new WindowsFormsSynchronizationContext(); }

        public Aquaero2MultiswitchTests(LectureDisplay display)
        {
            this.display = display;
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("STANDIN_DIR", dir);
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            if (ui != null && !form.IsDisposed && form.IsHandleCreated)
            {
                On(() => form.Close());
                ui.Join(10000);
            }
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        string Output { get { return Path.Combine(dir, "devices", "0c70_f0b2", "output"); } }

        /// <summary>The aquaero input report (id 0 + 290 bytes) with room/water in tenths of a degree,
        /// level in % and flow in hundredths of l/h, at the offsets of aquaero_Rev4's layout.</summary>
        void Devices(int room, int water, int level, int flow)
        {
            Aquaero(room, water, level, flow);
            Device("0c70_f0b2", new byte[102]);
        }

        void Aquaero(int room, int water, int level, int flow)
        {
            byte[] ae = new byte[291];
            ae[1 + 37] = (byte)room; ae[1 + 38] = (byte)(room >> 8);
            ae[1 + 39] = (byte)water; ae[1 + 40] = (byte)(water >> 8);
            ae[1 + 67] = (byte)flow; ae[1 + 68] = (byte)(flow >> 8);
            ae[1 + 69] = (byte)level;
            Device("0c70_f0b0", ae);
        }

        void Device(string name, byte[] input)
        {
            string d = Path.Combine(dir, "devices", name);
            Directory.CreateDirectory(d);
            File.WriteAllText(Path.Combine(d, "input"), BitConverter.ToString(input).Replace("-", "") + "\n");
        }

        void Run(string autostart, string led)
        {
            Run(string.Format(Settings, autostart, led));
        }

        void Run(string ini)
        {
            File.WriteAllText("settings.ini", ini);
            var loaded = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                form = new Form1();
                form.Load += (s, e) => loaded.Set();
                Application.Run(form);
            });
            // A background thread: a loop that does not end does not hold the test host.
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(loaded.WaitOne(20000), "Form1 did not load");
        }

        /// <summary>Aquaero2Multiswitch.exe started by mono as a user starts it, quit from its tray menu
        /// (right click on the icon, then Beenden, the fourth item) once it writes its outputs.</summary>
        void RunAndQuit(string ini)
        {
            File.WriteAllText("settings.ini", ini);
            var info = new ProcessStartInfo("mono", "\"" + typeof(Form1).Assembly.Location + "\"") { UseShellExecute = false, WorkingDirectory = dir };
            info.EnvironmentVariables["DISPLAY"] = display.Name;
            using (Process p = Process.Start(info))
            {
                Assert.True(Until(() => File.Exists(Output)), "no outputs written");
                File.Delete("settings.ini");
                X.Tray(display.Dpy, 3 * 22 + 11, 10);
                bool ended = p.WaitForExit(10000);
                if (!ended)
                    p.Kill();
                Assert.True(ended, "Beenden did not end the program");
            }
        }

        void On(Action a) { form.Invoke(a); }

        /// <summary>PerformClick on a button or tray menu item of Form1.</summary>
        void Click(string field)
        {
            object c = Get<object>(field);
            On(() => c.GetType().GetMethod("PerformClick").Invoke(c, null));
        }

        T Get<T>(string field)
        {
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>AmpPwm of every OUTPUT report written: report id 0, type 0x67, 8 LedPwm, 8 AmpPwm.</summary>
        byte[][] Writes()
        {
            if (!File.Exists(Output)) return new byte[0][];
            return File.ReadAllLines(Output).Where(l => l.Trim().Length > 0).Select(l =>
            {
                string h = l.Replace(" ", "");
                byte[] b = Enumerable.Range(0, h.Length / 2).Select(i => Convert.ToByte(h.Substring(2 * i, 2), 16)).ToArray();
                Assert.Equal(0x67, b[1]);
                return b.Skip(10).Take(8).ToArray();
            }).ToArray();
        }

        static bool Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        [Theory]
        [InlineData(200, 300, 40, 15000, new byte[] { 26, 0, 0, 0, 26, 0, 0, 0 }, "startButton", "stopButton")]
        [InlineData(300, 400, 95, 5000, new byte[] { 0, 26, 26, 26, 0, 0, 0, 0 }, "StartProgram", "StopProgram")]
        public void Start_switches_outputs_by_the_five_rules_and_Stop_zeroes_them(int room, int water, int level, int flow, byte[] expected, string start, string stop)
        {
            Devices(room, water, level, flow);
            Run("0", "0");
            Thread.Sleep(2500);
            Assert.Empty(Writes());
            Assert.Equal("Aktuell: " + room / 10d + " °C", Get<Label>("labelRaum").Text);
            Assert.Equal("Aktuell: " + level + " %", Get<Label>("labelFsVo").Text);

            Click(start);
            Assert.True(Until(() => Writes().Length > 0));
            Assert.Equal(expected, Writes()[0]);

            Click(stop);
            Assert.Equal(new byte[8], Writes().Last());
        }

        [Fact]
        public void A_reading_at_its_threshold_keeps_the_output_and_flow_compares_whole_l_per_h()
        {
            Devices(200, 400, 95, 5000);
            Run("0", "0");
            Click("startButton");
            Assert.True(Until(() => Writes().Length > 0));
            Assert.Equal(new byte[] { 26, 26, 26, 26, 0, 0, 0, 0 }, Writes()[0]);

            // 25.0 and 35.0 °C and 50 % equal their thresholds; 100.99 l/h counts as 100.
            bool offUi = false;
            Get<Label>("labelRaum").TextChanged += (s, e) => offUi |= Thread.CurrentThread != ui;
            Aquaero(250, 350, 50, 10099);
            Assert.True(Until(() => Writes().Last()[3] == 0));
            Assert.Equal(new byte[] { 26, 26, 26, 0, 0, 0, 0, 0 }, Writes().Last());
            Assert.Equal("Aktuell: " + 250 / 10d + " °C", Get<Label>("labelRaum").Text);
            Assert.False(offUi, "the script loop set a label off the form's thread");
        }

        [Fact]
        public void Start_without_autostart_blinks_the_ticked_control_output()
        {
            Devices(300, 300, 40, 5000);
            Run("0", "1");
            Click("startButton");
            Assert.True(Until(() => Writes().SkipWhile(x => x[5] != 26).Any(x => x[5] == 0)));
        }

        [Theory]
        [InlineData("1", "Aquaero2MultiswitchBeenden")]
        [InlineData("0", null)]
        public void Settings_ini_is_read_at_start_and_written_on_exit(string autostart, string item)
        {
            Devices(200, 300, 40, 15000);
            string text = string.Format(Settings, autostart, "1").Replace("25\n1\n1\n", "12\n3\n7\n").Replace("\n100\n5\n", "\n222\n8\n");
            if (item != null)
                RunAndQuit(text);
            else
            {
                Run(text);
                File.Delete("settings.ini");
                On(() => form.Close());
                Assert.True(ui.Join(10000));
            }
            Assert.True(Until(() => File.Exists("settings.ini") && File.ReadAllText("settings.ini").Replace("\r\n", "\n") == text));
        }

        [Fact]
        public void Autostart_goes_to_the_tray_running_and_blinks_the_control_output()
        {
            Devices(300, 300, 40, 5000);
            Run("1", "1");
            Assert.True(Until(() => !form.Visible && Get<NotifyIcon>("notifyIcon1").Visible));
            Assert.True(Until(() => Writes().SkipWhile(x => x[5] != 26).Any(x => x[5] == 0)));
            Assert.All(Writes(), x => Assert.Equal(0, x.Take(5).Sum(b => b)));

            Click("Restore");
            Assert.True(Until(() => form.Visible && !Get<NotifyIcon>("notifyIcon1").Visible));
        }
    }
}
