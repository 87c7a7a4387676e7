/*
 * Starts one Xvfb server per test collection and compiles a small probe program that loads
 * lecture.exe's own classes by reflection. Each LectureRun copies the built program into a fresh
 * temp folder, writes Aqualite.ini, a hex input report and a cpu file there, and runs lecture
 * under mono on that display. Results are read back through the probe (shared memory, or a
 * broadcast command) and through the files under Device. X turns keys, clicks and posted messages
 * into X events. Dispose kills lecture, lets the probe clear the shared memory and kills any
 * process whose working directory is the app folder.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests.Lecture
{
	// lecture runs on its own Xvfb display, so its dialogs, tray menu and broadcast commands meet no other test
	[CollectionDefinition("Lecture")]
	public class LectureCollection : ICollectionFixture<LectureDisplay> { }

	public class LectureDisplay : IDisposable
	{
		public readonly string Name;
		public readonly IntPtr Dpy;
		readonly Process xvfb;
		public readonly string Probe;

		public LectureDisplay()
		{
			// -displayfd 1 makes Xvfb choose a free display number and print it on stdout;
			// -nolisten tcp keeps it to local connections.
			xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp -screen 0 1024x768x24") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
			// stderr is drained asynchronously so Xvfb never stalls on a full pipe.
			xvfb.BeginErrorReadLine();
			// ReadLine blocks until the server prints its number, so the display is ready on
			// return; an output of 5 gives ":5".
			Name = ":" + xvfb.StandardOutput.ReadLine().Trim();
			// A single connection, kept for the whole collection, serves every window query and
			// sent event.
			Dpy = X.XOpenDisplay(Name);
			// another process for sendmsg and the shared memory: reflection on lecture.exe's own classes
			Probe = Path.Combine(Path.GetTempPath(), "lecture-probe-" + Guid.NewGuid().ToString("N") + ".exe");
			var cp = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Probe };
			// In the probe, a[0] is the assembly path and a[1] the verb (send, clean, or anything
			// else to dump the shared memory). MethodInfo.Invoke writes ref outputs back into the
			// argument array, which c returns, so p[2] holds the value read. Each line printed is
			// a key followed by space-separated fields.
			var r = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(cp, @"
using System; using System.Reflection; using System.Text;
class P { static void Main(string[] a) {
	var asm = Assembly.LoadFrom(a[0]);
	if (a[1] == ""send"") { var t = asm.GetType(""sendmsg.sendmsg""); var o = Activator.CreateInstance(t, true);
		t.GetMethod(""send"").Invoke(o, new object[] { int.Parse(a[2]) }); return; }
	var d = asm.GetType(""AquaeroMem.Dcl"");
	Func<string, object[], object[]> c = (n, p) => { d.GetMethod(n).Invoke(null, p); return p; };
	// removes the shared memory a killed lecture left
	if (a[1] == ""clean"") { c(""dll_creer_shm"", new object[] { ""AquaeroSensors2"" }); c(""dll_fermer_shm"", new object[0]); return; }
	Console.WriteLine(""open "" + d.GetMethod(""dll_ouvrir_shm"").Invoke(null, new object[] { ""AquaeroSensors2"" }));
	for (int i = 1; i < 20; i++) {
		var p = c(""dll_lire_shm"", new object[] { 0, i, 0.0 });
		var n = c(""dll_lire_name_shm"", new object[] { 0, i, new StringBuilder(11), new StringBuilder(11) });
		Console.WriteLine(""v"" + i + "" "" + ((double)p[2]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "" "" + n[2] + ""|"" + n[3]);
	}
	var f = c(""dll_lire_info"", new object[] { 0, 0, 0 }); Console.WriteLine(""info "" + f[1] + "" "" + f[2]);
	var u = c(""dll_lire_cpu_shm"", new object[] { 0, 0, 0 }); Console.WriteLine(""cpu "" + u[0] + "" "" + u[1] + "" "" + u[2]);
	var h = c(""dll_lire_hwnd_shm"", new object[] { 0u }); Console.WriteLine(""hwnd "" + h[0]);
} }");
			// Compile errors are joined into the assertion message so a broken probe fails the
			// fixture with its diagnostics.
			Assert.False(r.Errors.HasErrors, string.Join("\n", r.Errors.Cast<CompilerError>()));
		}

		public void Dispose()
		{
			// The connection is closed before the server is killed.
			X.XCloseDisplay(Dpy);
			xvfb.Kill();
			File.Delete(Probe);
		}
	}

	/// <summary>One lecture.exe started as a user starts it: from its folder, with Aqualite.ini there.</summary>
	public class LectureRun : IDisposable
	{
		public const string Ini = "periode=10\nrecalibrage=3\netatrecalibration=True\netatrestart_aqua=False\nlangage=0\ni_cpu=300\ni_cpuRun=True\n";
		public const string Aqua0 = "[Aqua0]\nStopPC=False\nfanrpm=300\nI_fan=1\nPid_hid=hid\\vid_0c70&pid_f0b0\\1&2a\nI_ambiant=1\nI_eau=2\ni_eau_bis=3\netatrecalbis=False\nEcart=5\nEcartminmax=3\netatminima=False\nminima=5\n";
		readonly LectureDisplay d;
		public readonly string Root, App, Standin, Device;
		public Process Proc;

		/// <summary>
		/// A null ini leaves the app folder with no Aqualite.ini, a null report uses Report() with
		/// its defaults, and a null cpu writes no cpu file.
		/// </summary>
		public LectureRun(LectureDisplay display, string ini = Ini + Aqua0, byte[] report = null, string cpu = "40 50")
		{
			d = display;
			Root = Path.Combine(Path.GetTempPath(), "lecture-" + Guid.NewGuid().ToString("N"));
			App = Path.Combine(Root, "app");
			Standin = Path.Combine(Root, "standin");
			Device = Path.Combine(Standin, "devices", "0c70_f0b0");
			Directory.CreateDirectory(Device);
			// GetDirectoryName of BinDir()/lecture.exe is BinDir itself; the whole folder is
			// copied recursively, so files lecture loads beside itself come along.
			Copy(Path.GetDirectoryName(BinDir() + "/lecture.exe"), App);
			// Any ini copied with the build is removed first, so only the test's text, or none, is
			// seen.
			File.Delete(Path.Combine(App, "Aqualite.ini"));
			if (ini != null)
				File.WriteAllText(Path.Combine(App, "Aqualite.ini"), ini);
			SetInput(report ?? Report());
			if (cpu != null)
				File.WriteAllText(Path.Combine(Standin, "cpu"), cpu);
		}

		// bin/Aqualite, where lecture.exe and preference.exe are built together
		static string BinDir()
		{
			// Walks up from the test's base directory until a parent holds
			// bin/Aqualite/lecture.exe, and throws if none does.
			for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "bin/Aqualite/lecture.exe")))
					return Path.Combine(dir.FullName, "bin/Aqualite");
			throw new FileNotFoundException("bin/Aqualite/lecture.exe");
		}

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (var f in Directory.GetFiles(from))
				File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (var sub in Directory.GetDirectories(from))
				Copy(sub, Path.Combine(to, Path.GetFileName(sub)));
		}

		/// <summary>aquaero input report: id 0, then the data bytes at the offsets of aquaero_Rev4's layout.</summary>
		public static byte[] Report(int ambient = 235, int water = 301, int fan1 = 1200, byte power1 = 128)
		{
			// 291 bytes is the report id byte plus 290 data bytes. w16 stores a little-endian pair
			// one byte past the offset, skipping the id: ambient 235 gives b[38]=235 and b[39]=0.
			var b = new byte[291];
			Action<int, int> w16 = (o, v) => { b[o + 1] = (byte)v; b[o + 2] = (byte)(v >> 8); };
			Action<int, string> name = (o, s) => Encoding.ASCII.GetBytes(s).CopyTo(b, o + 1);
			w16(37, ambient); w16(39, water);
			// Sensors 3 to 6 land at offsets 41, 43, 45 and 47 with values 203 to 206.
			for (int i = 3; i <= 6; i++) w16(37 + (i - 1) * 2, 200 + i);
			w16(49, fan1); w16(51, 900);
			b[58] = power1;
			w16(67, 4250);
			// These indices are raw, without the +1 that w16 and name add.
			b[112] = 5; b[113] = 6; b[114] = 7;
			name(114, "Ambiant"); name(130, "Water");
			name(210, "Radiator"); name(274, "Flow");
			return b;
		}

		public void SetInput(byte[] report)
		{
			// One line of uppercase hex with no separators; bytes 00 EB become "00EB".
			File.WriteAllText(Path.Combine(Device, "input"), BitConverter.ToString(report).Replace("-", "") + "\n");
		}

		public LectureRun Start()
		{
			// lecture.exe is resolved against the WorkingDirectory set by Info, the copied app
			// folder.
			Proc = Process.Start(Info("mono", "lecture.exe"));
			// Both streams are drained asynchronously so a chatty child cannot block on a full
			// pipe.
			Proc.BeginOutputReadLine();
			Proc.BeginErrorReadLine();
			return this;
		}

		ProcessStartInfo Info(string file, string args)
		{
			var i = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = App, RedirectStandardOutput = true, RedirectStandardError = true };
			i.EnvironmentVariables["STANDIN_DIR"] = Standin;
			i.EnvironmentVariables["DISPLAY"] = d.Name;
			// MONO_IOMAP=all makes Mono forgive case and backslash differences in file paths.
			i.EnvironmentVariables["MONO_IOMAP"] = "all";
			return i;
		}

		string RunProbe(string args)
		{
			// The probe is handed "lecture.exe" relative to the app folder, its working directory.
			var p = Process.Start(Info("mono", "\"" + d.Probe + "\" lecture.exe " + args));
			// Reading to the end before WaitForExit keeps the probe from blocking on a full stdout
			// pipe.
			string o = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return o;
		}

		/// <summary>sendmsg.send(command) from another process, as preference sends it.</summary>
		public void Send(int command)
		{
			RunProbe("send " + command);
		}

		/// <summary>The shared memory as another process reads it: "open", "v1".."v19" (value, factory|user), "info", "cpu", "hwnd".</summary>
		public Dictionary<string, string[]> Shm()
		{
			// "v1 23.5 Sensor1|Ambiant" becomes the key "v1" with ["23.5", "Sensor1|Ambiant"]. A
			// repeated key would make ToDictionary throw.
			return RunProbe("shm").Split('\n').Where(l => l.Length > 0).Select(l => l.Split(' ')).ToDictionary(p => p[0], p => p.Skip(1).ToArray());
		}

		public double Value(int slot)
		{
			// Parsed with the invariant culture, which the probe also uses for printing.
			return double.Parse(Shm()["v" + slot][0], CultureInfo.InvariantCulture);
		}

		public string[] Lines(string file)
		{
			string f = Path.Combine(Device, file);
			// A file not yet written counts as empty, so line counts start at 0.
			return File.Exists(f) ? File.ReadAllLines(f) : new string[0];
		}

		/// <summary>A sensor report written to the device: (min, max) in tenths of a degree for sensor i.</summary>
		public static int[] Limits(string line, int i)
		{
			// Hex pairs become bytes; b[0] is the report id and b[1] must be 1.
			var b = Enumerable.Range(0, line.Length / 2).Select(k => Convert.ToInt32(line.Substring(k * 2, 2), 16)).ToArray();
			Assert.Equal(1, b[1]);
			// Little-endian pairs: for i=2 the minimum is at bytes 4 and 5 and the maximum at 16
			// and 17, so 1D 01 gives 285.
			return new[] { b[2 + (i - 1) * 2] | b[3 + (i - 1) * 2] << 8, b[14 + (i - 1) * 2] | b[15 + (i - 1) * 2] << 8 };
		}

		public static void Until(Func<bool> ok, int seconds = 30)
		{
			// Polls every 200 ms and fails with "timed out" on the first check after the deadline.
			var end = DateTime.Now.AddSeconds(seconds);
			while (!ok())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Thread.Sleep(200);
			}
		}

		/// <summary>The windows now shown on the display (message boxes, menus, preference), not the minimised bar of lecture's form.</summary>
		public List<X.Win> Shown()
		{
			// Mapped here means viewable (map_state 2 in X).
			return X.TopLevel(d.Dpy).Where(w => w.Mapped && w.Height > 30).ToList();
		}

		/// <summary>Presses Return in the shown windows: the message box's default button.</summary>
		public void Answer()
		{
			// Waits for a window, then gives it half a second before keys are sent.
			Until(() => Shown().Count > 0);
			Thread.Sleep(500);
			foreach (var w in Shown())
				X.Key(d.Dpy, w.Id, 0xff0d);
		}

		/// <summary>Clicks the tray menu item at y (Option 13, Stop/Start 41, Quit 63).</summary>
		public void Tray(int y)
		{
			X.Tray(d.Dpy, y);
		}

		public void Dispose()
		{
			if (Proc != null && !Proc.HasExited)
				Proc.Kill();
			// The probe's clean verb runs even when lecture has already exited.
			RunProbe("clean");
			// preference started by lecture runs from the same folder
			foreach (var p in Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(s => s.All(char.IsDigit)))
			{
				try
				{
					if (ReadLink("/proc/" + p + "/cwd") == App)
						Process.GetProcessById(int.Parse(p)).Kill();
				}
				catch (Exception) { }
			}
			// Removing the folder is best-effort.
			try { Directory.Delete(Root, true); } catch (Exception) { }
		}

		[DllImport("libc", SetLastError = true)]
		static extern long readlink(string path, byte[] buf, long size);

		static string ReadLink(string path)
		{
			var buf = new byte[4096];
			// readlink returns the byte count without a terminating NUL, or -1; 4096 bytes caps
			// the path read.
			long n = readlink(path, buf, buf.Length);
			return n > 0 ? Encoding.UTF8.GetString(buf, 0, (int)n) : null;
		}
	}

	/// <summary>What a user does with keyboard and mouse, sent as X events.</summary>
	public static class X
	{
		public class Win { public ulong Id; public int Width, Height; public bool Mapped; }

		[DllImport("libX11")] public static extern IntPtr XOpenDisplay(string name);
		[DllImport("libX11")] public static extern int XCloseDisplay(IntPtr d);
		[DllImport("libX11")] static extern ulong XDefaultRootWindow(IntPtr d);
		[DllImport("libX11")] static extern int XQueryTree(IntPtr d, ulong w, out ulong root, out ulong parent, out IntPtr children, out uint n);
		[DllImport("libX11")] static extern int XFree(IntPtr p);
		[DllImport("libX11")] static extern int XGetWindowAttributes(IntPtr d, ulong w, byte[] attr);
		[DllImport("libX11")] static extern int XSendEvent(IntPtr d, ulong w, bool propagate, long mask, byte[] ev);
		[DllImport("libX11")] static extern int XFlush(IntPtr d);
		[DllImport("libX11")] static extern byte XKeysymToKeycode(IntPtr d, ulong keysym);
		[DllImport("libX11")] static extern ulong XInternAtom(IntPtr d, string name, bool only);
		[DllImport("libX11")] static extern int XWarpPointer(IntPtr d, ulong src, ulong dest, int sx, int sy, uint sw, uint sh, int x, int y);
		[DllImport("libX11")] static extern bool XTranslateCoordinates(IntPtr d, ulong src, ulong dest, int x, int y, out int rx, out int ry, out ulong child);

		/// <summary>The windows under of (the top-level ones by default); a form's client window is the child of its top-level one.</summary>
		public static List<Win> TopLevel(IntPtr d, ulong of = 0)
		{
			var list = new List<Win>();
			ulong root, parent; IntPtr ch; uint n;
			// of = 0 queries the root window, so the top-level windows are listed.
			XQueryTree(d, of == 0 ? XDefaultRootWindow(d) : of, out root, out parent, out ch, out n);
			for (int i = 0; i < n; i++)
			{
				// The children array holds 8-byte Window ids, as on a 64-bit Xlib.
				ulong id = (ulong)Marshal.ReadInt64(ch, i * 8);
				var a = new byte[256];
				// The attributes are read into a raw buffer at the offsets of the 64-bit
				// XWindowAttributes: width at 8, height at 12 and map_state at 92.
				if (XGetWindowAttributes(d, id, a) != 0)
					list.Add(new Win { Id = id, Width = BitConverter.ToInt32(a, 8), Height = BitConverter.ToInt32(a, 12), Mapped = BitConverter.ToInt32(a, 92) == 2 });
			}
			// The array XQueryTree allocated is released with XFree.
			if (ch != IntPtr.Zero) XFree(ch);
			return list;
		}

		static byte[] Event(IntPtr d, int type, ulong w)
		{
			// 192 bytes covers the 64-bit XEvent union: type at 0, send_event set to 1 at 16,
			// display at 24 and window at 32.
			var e = new byte[192];
			BitConverter.GetBytes(type).CopyTo(e, 0);
			BitConverter.GetBytes(1).CopyTo(e, 16);
			BitConverter.GetBytes(d.ToInt64()).CopyTo(e, 24);
			BitConverter.GetBytes(w).CopyTo(e, 32);
			return e;
		}

		static void Input(IntPtr d, ulong w, int type, uint detail, int x, int y, long mask)
		{
			var e = Event(d, type, w);
			// The root window goes at 40, x and y at 64 and 68, root coordinates at 72 and 76,
			// keycode or button at 84 and same_screen at 88.
			BitConverter.GetBytes(XDefaultRootWindow(d)).CopyTo(e, 40);
			BitConverter.GetBytes(x).CopyTo(e, 64);
			BitConverter.GetBytes(y).CopyTo(e, 68);
			// x, y on the root window: a tray menu finds its item by these
			int rx, ry; ulong child;
			XTranslateCoordinates(d, w, XDefaultRootWindow(d), x, y, out rx, out ry, out child);
			BitConverter.GetBytes(rx).CopyTo(e, 72);
			BitConverter.GetBytes(ry).CopyTo(e, 76);
			BitConverter.GetBytes(detail).CopyTo(e, 84);
			BitConverter.GetBytes(1).CopyTo(e, 88);
			XSendEvent(d, w, true, mask, e);
			XFlush(d);
		}

		public static void Key(IntPtr d, ulong w, ulong keysym)
		{
			uint code = XKeysymToKeycode(d, keysym);
			// A press event (type 2, mask 1) and then a release event (type 3, mask 2) for the
			// same keycode.
			Input(d, w, 2, code, 0, 0, 1);
			Input(d, w, 3, code, 0, 0, 2);
		}

		public static void Click(IntPtr d, ulong w, int x, int y)
		{
			// The pointer is moved to the spot first, then button 1 is pressed and released 100 ms
			// apart.
			XWarpPointer(d, 0, w, 0, 0, 0, 0, x, y);
			Input(d, w, 4, 1, x, y, 4);
			Thread.Sleep(100);
			Input(d, w, 5, 1, x, y, 8);
		}

		/// <summary>Right-clicks the tray icon, the way the shell reports it, until the tray menu (60 to 100
		/// pixels high) is shown, then clicks the menu's item at y.</summary>
		public static void Tray(IntPtr d, int y, int seconds = 30)
		{
			Win menu = null;
			LectureRun.Until(() =>
			{
				// The menu is recognised only by a mapped window 60 to 100 pixels high.
				menu = TopLevel(d).FirstOrDefault(w => w.Mapped && w.Height > 60 && w.Height < 100);
				if (menu == null)
					foreach (var w in TopLevel(d))
						foreach (var c in TopLevel(d, w.Id))
							Post(d, c.Id, 0x400, 0x205);
				return menu != null;
			}, seconds);
			// Clicks the menu's first child window at x = 20 and the given y.
			Click(d, TopLevel(d, menu.Id)[0].Id, 20, y);
		}

		/// <summary>A message posted to a window, as Mono's WinForms receives PostMessage.</summary>
		public static void Post(IntPtr d, ulong w, int msg, int lParam)
		{
			// A ClientMessage event (type 33): the atom at 40, format 32 at 48, then the data
			// longs at 56, 64 and 80, which carry the window, the message and lParam, with wParam
			// left zero.
			var e = Event(d, 33, w);
			BitConverter.GetBytes(XInternAtom(d, "_SWF_PostMessageAtom", false)).CopyTo(e, 40);
			BitConverter.GetBytes(32).CopyTo(e, 48);
			BitConverter.GetBytes(w).CopyTo(e, 56);
			BitConverter.GetBytes((long)msg).CopyTo(e, 64);
			BitConverter.GetBytes((long)lParam).CopyTo(e, 80);
			XSendEvent(d, w, false, 0, e);
			XFlush(d);
		}
	}
}
