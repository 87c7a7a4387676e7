using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests.Preference
{
	// Runs preference the way Program starts it, in a second AppDomain that stays loaded: Xlib's error
	// handler is one for the process and Mono's WinForms sets it to a delegate of the domain that
	// uses it. Mono frees the named mutex only when its Mutex is collected, so each run ends with a GC.
	public sealed class App : IDisposable
	{
		static AppDomain domain;
		public readonly PrefRun P;

		public static T New<T>()
		{
			if (domain == null)
				domain = AppDomain.CreateDomain("preference", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(PrefRun).Assembly.Location) });
			return (T)domain.CreateInstanceFromAndUnwrap(typeof(T).Assembly.Location, typeof(T).FullName);
		}

		public App(string workDir, string program = "preference")
		{
			P = New<PrefRun>();
			Environment.CurrentDirectory = workDir;
			P.Run(program);
		}

		public void Dispose() => P.Stop();
	}

	public class PrefRun : MarshalByRefObject
	{
		Thread ui;
		bool done;
		Form[] before;
		string name;

		public void Run(string program)
		{
			name = program;
			before = Open();
			ui = new Thread(() => {
				Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
				Assembly.Load(program).GetType(program + ".Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
				done = true;
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
		}

		// the open forms; OpenForms may change while it is read here, off the forms' threads
		static Form[] Open()
		{
			while (true)
				try { return Application.OpenForms.Cast<Form>().ToArray(); }
				catch (InvalidOperationException) { }
		}

		Form Find(Func<Form, bool> f)
		{
			for (int i = 0; i < 200 && !done; i++)
			{
				var x = Open().FirstOrDefault(f);
				if (x != null) return x;
				Thread.Sleep(50);
			}
			return null;
		}

		// this run's window, once its Load has run to the end (which starts timer1)
		Form Main
		{
			get
			{
				Form m = Find(f => f.Name == name && !before.Contains(f) && f.IsHandleCreated);
				for (int i = 0; i < 100 && !(bool)m.Invoke((Func<bool>)(() => ((System.Windows.Forms.Timer)Ctl(m, "timer1")).Enabled)); i++)
					Thread.Sleep(50);
				return m;
			}
		}

		// runs on the window's thread, after its Load; the caller's culture must not flow in, the
		// window runs in the language it chose
		object Do(Func<Form, object> f) { var m = Main; using (ExecutionContext.SuppressFlow()) return m.Invoke(f, m); }

		public object Get(string control, string property) => Do(m => { var c = Ctl(m, control); return c.GetType().GetProperty(property).GetValue(c); });
		public string Text(string control) => (string)Get(control, "Text");
		public void Set(string control, string property, object value) => Do(m => { var c = Ctl(m, control); c.GetType().GetProperty(property).SetValue(c, value); return null; });
		// handlers of the language combo's SelectedValueChanged (Mono keeps them in Events under ListControl's key)
		public int LanguageHandlers() => (int)Do(m =>
		{
			var flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
			var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", flags).GetValue(Ctl(m, "Langage"));
			return events[typeof(ListControl).GetField("SelectedValueChangedEvent", flags).GetValue(null)].GetInvocationList().Length;
		});
		public object Call(string method, params object[] args) => Do(m => m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(m, args));

		// a click that may open a modal box: posted, not waited for
		public void Click(string control)
		{
			var m = Main;
			using (ExecutionContext.SuppressFlow())
				m.BeginInvoke((Action)(() => ((Button)Ctl(m, control)).PerformClick()));
			Thread.Sleep(200);
		}

		// the form, one of its fields (controls, timers) or a control it made at run time
		static object Ctl(Form m, string n) => n == m.Name ? m : m.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(m) ?? m.Controls.Find(n, true)[0];

		// text of the open message box (or of another modal form by type name), closed with its first button
		public string Answer(string form = "MessageBoxForm")
		{
			var m = Find(f => f.GetType().Name == form);
			if (m == null)
				return null;
			var flags = BindingFlags.NonPublic | BindingFlags.Instance;
			string text = (string)m.Invoke((Func<string>)(() => form == "MessageBoxForm" ? (string)m.GetType().GetField("msgbox_text", flags).GetValue(m) : m.Controls[0].Text));
			Button b = (Button)m.Invoke((Func<Button>)(() => form == "MessageBoxForm" ? ((Button[])m.GetType().GetField("buttons", flags).GetValue(m))[0] : (Button)m.Controls[1]));
			m.BeginInvoke((Action)(() => b.PerformClick()));
			for (int i = 0; i < 100 && Open().Contains(m); i++)
				Thread.Sleep(50);
			Thread.Sleep(100);
			return text;
		}

		public bool Ended(int ms = 5000) => ui.Join(ms);

		public void Stop()
		{
			if (!Ended(100))
			{
				try { Do(m => { m.Close(); return null; }); } catch (Exception) { }
				Ended();
			}
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}

	// A stand-in world in a temp folder: Aqualite.ini, $STANDIN_DIR with aquaero devices and the CPU
	// file; the test can play lecture's side of the shared memory (Dcl of preference.exe).
	public sealed class World : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "pref" + Guid.NewGuid().ToString("N").Substring(0, 8));
		public string StandIn => Path.Combine(Dir, "standin");
		static readonly Type Dcl = Assembly.Load("preference").GetType("AquaeroMem.Dcl");

		public World(int devices = 1, int sections = 1, string pid = "SRU")
		{
			Directory.CreateDirectory(StandIn);
			for (int i = 0; i < devices; i++)
			{
				string d = Path.Combine(StandIn, "devices", i == 0 ? "0c70_f0b0" : "0c70_f0b0_" + i);
				Directory.CreateDirectory(d);
				File.WriteAllText(Path.Combine(d, "input"), Report(21.5 + i) + "\n");
			}
			File.WriteAllText(Path.Combine(StandIn, "cpu"), "41 43\n");
			string ini = "periode=10\nrecalibrage=3600\netatrecalibration=True\netatrestart_aqua=True\nlangage=0\ni_cpu=500\ni_cpuRun=True\n";
			for (int i = 0; i < sections; i++)
				ini += "[Aqua" + i + "]\nStopPC=False\nfanrpm=100\nI_fan=1\nPid_hid=" + pid + "\nI_ambiant=1\nI_eau=2\ni_eau_bis=3\netatrecalbis=False\nEcart=5\nEcartminmax=" + (5 + i) + "\netatminima=False\nminima=5\n";
			File.WriteAllText(Ini, ini);
			Environment.SetEnvironmentVariable("STANDIN_DIR", StandIn);
			Environment.CurrentDirectory = Dir;
		}

		public string Ini => Path.Combine(Dir, "Aqualite.ini");

		// preference.exe and what it needs, beside Aqualite.ini as they are shipped
		public void Ship()
		{
			string bin = Path.GetDirectoryName(typeof(World).Assembly.Location);
			foreach (string f in Directory.GetFiles(bin))
				if (Path.GetFileName(f).StartsWith("preference.exe") || f.EndsWith(".so") || (f.EndsWith(".dll") && !Path.GetFileName(f).StartsWith("Tests")))
					File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
		}

		// ends the programs started with this world's STANDIN_DIR
		public void KillStarted(string exe)
		{
			foreach (string d in Directory.GetDirectories("/proc"))
				try
				{
					if (File.ReadAllText(d + "/cmdline").Contains(exe) && File.ReadAllText(d + "/environ").Contains("STANDIN_DIR=" + StandIn + "\0"))
						System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(d))).Kill();
				}
				catch (Exception) { }
		}

		// aquaero input report (see aquaero_Rev4): id 0, temperatures 1..6 from t by steps of 1.5 °c,
		// fan rpm 1000..1003 and sensor names "Temp1".."Temp6"
		public static string Report(double t)
		{
			var b = new byte[291];
			for (int i = 0; i < 6; i++)
			{
				int v = (int)Math.Round((t + 1.5 * i) * 10);
				b[38 + 2 * i] = (byte)v; b[39 + 2 * i] = (byte)(v >> 8);
				byte[] n = System.Text.Encoding.ASCII.GetBytes("Temp" + (i + 1));
				Array.Copy(n, 0, b, 115 + 16 * i, n.Length);
			}
			for (int i = 0; i < 4; i++) { b[50 + 2 * i] = (byte)(1000 + i); b[51 + 2 * i] = (byte)((1000 + i) >> 8); }
			return BitConverter.ToString(b).Replace("-", "");
		}

		// lecture's side: Dcl.<name>(args); ref arguments come back in args
		public static object Shm(string name, params object[] args) => Dcl.GetMethod(name, BindingFlags.Static | BindingFlags.Public).Invoke(null, args);

		public void Lecture()
		{
			Shm("dll_creer_shm", "AquaeroSensors2");
			Shm("dll_ecrire_path_shm", Dir);
		}

		public void Dispose()
		{
			Shm("dll_fermer_shm");
			Environment.CurrentDirectory = Path.GetTempPath();
			try { Directory.Delete(Dir, true); } catch (IOException) { }
		}
	}

	// A hidden window that records the command of every registered message it gets, as lecture's
	// WndProc reads them. It lives in preference's domain: Mono's WinForms posts the async completions
	// of every thread of a domain through a control of the first thread that used WinForms there, so
	// an ended receiver thread in the tests' domain would swallow those of later tests.
	public sealed class Receiver : MarshalByRefObject, IDisposable
	{
		public static Receiver Start()
		{
			var r = App.New<Receiver>();
			r.Run();
			return r;
		}

		class W : Form
		{
			public int Id;
			public readonly System.Collections.Generic.List<int> Got = new System.Collections.Generic.List<int>();
			protected override void WndProc(ref Message m)
			{
				if (m.Msg == Id)
					lock (Got) Got.Add((int)m.LParam);
				base.WndProc(ref m);
			}
		}

		W w;
		Thread t;
		readonly ApplicationContext loop = new ApplicationContext();

		public void Run()
		{
			var ready = new ManualResetEvent(false);
			t = new Thread(() => {
				w = new W();
				object s = Activator.CreateInstance(Assembly.Load("preference").GetType("sendmsg.sendmsg"), true);
				w.Id = (int)s.GetType().GetField("registrer").GetValue(s);
				IntPtr h = w.Handle;
				ready.Set();
				Application.Run(loop);
			});
			t.SetApartmentState(ApartmentState.STA);
			t.IsBackground = true;
			t.Start();
			ready.WaitOne();
		}

		// the commands received so far, after waiting for at least n of them
		public int[] Commands(int n)
		{
			for (int i = 0; i < 100; i++)
			{
				lock (w.Got) if (w.Got.Count >= n) break;
				Thread.Sleep(50);
			}
			lock (w.Got) return w.Got.ToArray();
		}

		public void Dispose()
		{
			w.Invoke((Action)(() => { w.Dispose(); loop.ExitThread(); }));
		}
	}
}
