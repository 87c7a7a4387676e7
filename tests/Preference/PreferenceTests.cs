/*
 * Runs whole jobs of preference: starting with or without an ini or lecture, showing what the
 * shared memory holds, editing and applying, the command buttons, and a start from lecture's tray
 * menu. Each test builds its own World, and calls World.Lecture where it needs the memory created
 * and the folder published. A Receiver stands in for lecture's window and records the command
 * number each button sends: 1 for Apply or OK, 0 for Cancel, 2, 3 and 4 for recalibrate, Stop and
 * Start.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.Preference
{
	// preference started as Program starts it, beside stand-in aquaero devices; the test plays
	// lecture's side of the shared memory unless a real lecture runs.
	[Collection("STANDIN_DIR")]
	public class PreferenceJobTests
	{
		[Fact]
		public void Start_without_ini_says_so_and_exits()
		{
			using (var w = new World())
			{
				// With Aqualite.ini removed, startup shows a message box, and the program's Main
				// returns once Answer closes that box.
				File.Delete(w.Ini);
				using (var a = new App(w.Dir))
				{
					Assert.Equal("pas de fichier ini", a.P.Answer());
					Assert.True(a.P.Ended());
				}
			}
		}

		[Fact]
		public void Start_without_lecture_shows_the_failure_and_reads_the_local_ini()
		{
			using (var w = new World(devices: 0, sections: 2))
			using (var a = new App(w.Dir))
			{
				// Without World.Lecture there is no shared memory, yet the ini still yields one
				// tab per section even with zero devices.
				Assert.Equal("lecture is not running: no shared memory", a.P.Text("label_path"));
				Assert.Equal(2, a.P.Get("tabControl1", "TabCount"));
			}
		}

		[Fact]
		public void Start_with_the_shared_memory_writes_its_window_reads_the_ini_of_its_path_and_shows_a_tab_per_device()
		{
			using (var w = new World(devices: 2, sections: 1))
			{
				w.Lecture();
				using (var a = new App(w.Dir))
				{
					// The folder comes from the shared memory, and the label shows it with
					// "\Aqualite.ini" appended.
					Assert.Equal(w.Dir + "\\Aqualite.ini", a.P.Text("label_path"));
					Assert.Equal(2, a.P.Get("tabControl1", "TabCount"));
					var h = new object[] { 0u };
					World.Shm("dll_lire_hwnd_shm", h);
					// Preference writes its own window handle into the memory, and both sides are
					// compared as uint.
					Assert.Equal((uint)(long)(IntPtr)a.P.Get("preference", "Handle"), (uint)h[0]);
				}
			}
		}

		[Fact]
		public void Live_values_names_thresholds_status_and_cpu_follow_the_shared_memory()
		{
			using (var w = new World())
			{
				w.Lecture();
				for (int j = 1; j < 20; j++)
				{
					// Slots 1..6 get 21..26, slots 7..10 get 907..910, slots 11..14 get 0.5 (shown
					// as "50 %"), and slots 15..19 get their own index.
					World.Shm("dll_ecrire_shm", 0, j, j < 7 ? 20.0 + j : j < 11 ? 900.0 + j : j < 15 ? 0.5 : j);
					World.Shm("dll_ecrire_name_shm", 0, j, "F" + j, "U" + j);
				}
				// 275 and 325 show as Min 27 and MAX 32, so the tenths are dropped.
				World.Shm("dll_ecrire_info", 0, 275, 325);
				World.Shm("dll_ecrire_cpu_shm", 41, 43, 2);
				using (var a = new App(w.Dir))
				{
					Assert.Equal("21 °c", a.P.Text("V1"));
					Assert.Equal("907", a.P.Text("V7"));
					Assert.Equal("50 %", a.P.Text("V11"));
					Assert.Equal(" : U3", a.P.Text("3"));
					Assert.Equal(" : F3", a.P.Text("U3"));
					Assert.Equal("21 °c", a.P.Text("val_sonde1"));
					Assert.Equal("22 °c", a.P.Text("val_sonde2"));
					Assert.Equal("907 RPM", a.P.Text("val_sonde4"));
					// Ambient 21 plus Ecart 5 gives Min 26, and 26 plus Ecartminmax 5 gives MAX
					// 31.
					Assert.Equal("Min : 26 °c   MAX : 31°c", a.P.Text("res_recall"));
					Assert.Equal(" Min : 27 °c MAX : 32 °c", a.P.Text("label_stataqua"));
					// The wait lets the window's polling run before the cpu label is read.
					Thread.Sleep(800);
					Assert.Equal("41°c", a.P.Text("cpu0"));
					World.Shm("dll_ecrire_shm", 0, 1, 25.5);
					// State 2 is a failed read, and its second value is shown as the attempt
					// count: 3 gives "attempt 3/10".
					World.Shm("dll_ecrire_info", 0, 2, 3);
					Thread.Sleep(1500);
					Assert.Equal("25.5 °c", a.P.Text("V1"));
					Assert.Equal("Read failed, attempt 3/10", a.P.Text("label_stataqua"));
				}
			}
		}

		[Fact]
		public void Edits_are_kept_per_tab_and_Apply_writes_the_ini_and_sends_1()
		{
			using (var w = new World(devices: 2, sections: 2))
			using (var r = Receiver.Start())
			{
				w.Lecture();
				using (var a = new App(w.Dir))
				{
					// Period 25 comes back as timer1.Interval 2500. Switching to tab 1 shows that
					// tab's Ecartminmax, 5 + 1 = 6, while tab 0 keeps its own edit.
					a.P.Set("numericUpDown1", "Value", 25m);
					a.P.Set("i_amb", "Value", 4m);
					a.P.Set("tabControl1", "SelectedIndex", 1);
					Assert.Equal(6m, a.P.Get("ecartminmax", "Value"));
					a.P.Set("ecart", "Value", 9m);
					// Click posts the click and returns; Commands then waits up to 5 s for the
					// command to arrive.
					a.P.Click("button2");
					Assert.Equal(new[] { 1 }, r.Commands(1));
					string ini = File.ReadAllText(w.Ini);
					Assert.Contains("periode=25", ini);
					Assert.Matches(@"\[Aqua0\][^\[]*I_ambiant=4", ini);
					Assert.Matches(@"\[Aqua1\][^\[]*Ecart=9", ini);
					Assert.Equal(2500, a.P.Get("timer1", "Interval"));
				}
			}
		}

		[Theory]
		[InlineData("button_ok", 1, true)]
		[InlineData("button_cancel", 0, false)]
		public void Ok_saves_and_Cancel_does_not_and_both_close(string button, int command, bool saved)
		{
			using (var w = new World())
			using (var r = Receiver.Start())
			{
				w.Lecture();
				using (var a = new App(w.Dir))
				{
					a.P.Set("ecart", "Value", 7m);
					a.P.Click(button);
					// Both buttons end the program, and only OK writes Ecart=7 to the ini.
					Assert.True(a.P.Ended());
					Assert.Equal(new[] { command }, r.Commands(1));
					Assert.Equal(saved, File.ReadAllText(w.Ini).Contains("Ecart=7"));
				}
			}
		}

		[Theory]
		[InlineData("button4", 2)]
		[InlineData("Stop", 3)]
		[InlineData("Start", 4)]
		public void Recalibrate_Stop_and_Start_send_their_command(string button, int command)
		{
			using (var w = new World())
			using (var r = Receiver.Start())
			{
				w.Lecture();
				using (var a = new App(w.Dir))
				{
					a.P.Click(button);
					Assert.Equal(new[] { command }, r.Commands(1));
				}
			}
		}
	
		[Fact]
		public void Lecture_tray_item_Option_starts_preference_which_writes_its_window()
		{
			using (var w = new World())
			{
				w.Ship();
				try
				{
					using (var l = new App(w.Dir, "lecture"))
					{
						// lecture in this process publishes the test host's folder: the shipped one instead
						l.P.Text("lecture");
						World.Shm("dll_ecrire_path_shm", w.Dir);
						l.P.Call("menu_pref", null, EventArgs.Empty);
						var h = new object[] { 0u };
						// Polls up to 100 times, every 100 ms, until the started preference.exe
						// has written a non-zero handle.
						for (int i = 0; i < 100 && (uint)h[0] == 0; i++, Thread.Sleep(100))
							World.Shm("dll_lire_hwnd_shm", h);
						Assert.NotEqual(0u, h[0]);
					}
				}
				finally { w.KillStarted("preference.exe"); }
			}
		}
	}
}
