/*
 * Drives lecture.exe end to end through LectureRun. Each test writes an ini and an input report,
 * starts the program, then acts as a user or preference would: it presses Return on message boxes,
 * clicks the tray menu, broadcasts commands or edits the input files. It then waits with Until for
 * the effect in the shared memory, the device's output file or the windows shown. Every test of
 * the collection shares one Xvfb display.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests.Lecture
{
	[Collection("Lecture")]
	public class LectureTests
	{
		readonly LectureDisplay d;
		public LectureTests(LectureDisplay display) { d = display; }

		static void Until(Func<bool> ok, int seconds = 30) { LectureRun.Until(ok, seconds); }

		[Fact]
		public void StartWithoutIniShowsMessageAndExits()
		{
			// A null ini means no Aqualite.ini at all: the message is answered, and the process
			// must then exit within 10 s.
			using (var l = new LectureRun(d, null).Start())
			{
				l.Answer();
				Assert.True(l.Proc.WaitForExit(10000));
			}
		}

		[Fact]
		public void StartWithoutAquaSectionShowsMessageAndStartsPreference()
		{
			// Only the global keys, with no [Aqua0] section.
			using (var l = new LectureRun(d, LectureRun.Ini).Start())
			{
				l.Answer();
				// preference writes its window handle into lecture's shared memory
				Until(() => l.Shm()["hwnd"][0] != "0", 30);
			}
		}

		[Fact]
		public void PublishesNamesAndEveryTickTheValues()
		{
			using (var l = new LectureRun(d).Start())
			{
				// Ambient 235 tenths reads back as 23.5 in slot 1.
				Until(() => l.Value(1) == 23.5);
				var s = l.Shm();
				Assert.Equal("Sensor1|Ambiant", s["v1"][1]);
				Assert.Equal("Fan1Rpm|Radiator", s["v7"][1]);
				Assert.Equal("FlowSensr_|Flow", s["v19"][1]);
				// Water 301 gives 30.1, fan1 gives 1200, power byte 128 gives 128/255.0, and slot
				// 19 carries the flow value 4250 unscaled.
				Assert.Equal(new[] { "30.1", "1200", (128 / 255.0).ToString(System.Globalization.CultureInfo.InvariantCulture), "5", "4250" },
					new[] { s["v2"][0], s["v7"][0], s["v11"][0], s["v16"][0], s["v19"][0] });
				l.SetInput(LectureRun.Report(ambient: 240));
				// Editing the input file alone is enough: 240 shows as 24 on a later tick.
				Until(() => l.Value(1) == 24);
			}
		}

		[Fact]
		public void RecalibratesAtStartAndOnItsPeriod()
		{
			// recalibrage 4 s with a 2 s tick: again after 4 and 8 seconds
			string ini = LectureRun.Ini.Replace("periode=10", "periode=20").Replace("recalibrage=3", "recalibrage=4");
			using (var l = new LectureRun(d, ini + LectureRun.Aqua0).Start())
			{
				// Waits for the recalibration at start before timing.
				Until(() => l.Lines("output").Length >= 1);
				var start = DateTime.Now;
				Until(() => l.Lines("output").Length >= 3, 20);
				// Two more lines at 4 s each take about 8 s; 7 to 14 s allows for the tick
				// granularity.
				Assert.InRange((DateTime.Now - start).TotalSeconds, 7, 14);
			}
		}

		// min = (ambient + Ecart) x 10, max = min + Ecartminmax x 10 on I_eau (2), also on i_eau_bis (3) with etatrecalbis;
		// the ambient is raised to minima only with etatminima, and absent minima keys leave the floor off
		[Theory]
		[InlineData("", "", 235, 285, 315, 0)]
		[InlineData("etatrecalbis=False", "etatrecalbis=True", 235, 285, 315, 285)]
		[InlineData("etatminima=False", "etatminima=True", 30, 100, 130, 0)]
		[InlineData("etatminima=False\nminima=5\n", "", 30, 80, 110, 0)]
		public void RecalibrationWritesTheLimits(string from, string to, int ambient, int min, int max, int minBis)
		{
			// An empty from keeps Aqua0 unchanged, and an empty to deletes the keys. In row 3,
			// ambient 3.0 is raised to minima 5: (5 + 5) x 10 = 100 and 100 + 3 x 10 = 130.
			string aqua = from == "" ? LectureRun.Aqua0 : LectureRun.Aqua0.Replace(from, to);
			using (var l = new LectureRun(d, LectureRun.Ini + aqua, LectureRun.Report(ambient)).Start())
			{
				Until(() => l.Lines("output").Length >= 1);
				string line = l.Lines("output")[0];
				Assert.Equal(new[] { min, max }, LectureRun.Limits(line, 2));
				// minBis stays 0 unless etatrecalbis is True.
				Assert.Equal(minBis, LectureRun.Limits(line, 3)[0]);
				// The info status and value carry the same minimum and maximum that were written
				// to the device.
				Assert.Equal(new[] { "" + min, "" + max }, l.Shm()["info"]);
			}
		}

		[Fact]
		public void StopPcPromptAfterThreeTicksOfStoppedFanYesRecordsShutdown()
		{
			// Recalibration is off so no output intervenes, and fan1 at 300 equals fanrpm=300.
			string ini = LectureRun.Ini.Replace("etatrecalibration=True", "etatrecalibration=False") + LectureRun.Aqua0.Replace("StopPC=False", "StopPC=True");
			using (var l = new LectureRun(d, ini, LectureRun.Report(fan1: 300)).Start())
			{
				Until(() => l.Value(7) == 300);
				// No prompt yet on the first tick that shows the stopped fan.
				Assert.Empty(l.Shown());
				Until(() => l.Shown().Count > 0);
				// While the prompt is shown, info reads status 1 and value 0.
				Assert.Equal(new[] { "1", "0" }, l.Shm()["info"]);
				Assert.False(File.Exists(Path.Combine(l.Standin, "shutdown")));
				l.Answer();
				Until(() => File.Exists(Path.Combine(l.Standin, "shutdown")));
			}
		}

		// the status counts failed reads; at 5 the USB device restarts (etatrestart_aqua), at 10 polling stops with a message
		[Fact]
		public void FailedReadsCountedRestartAtFiveGiveUpAtTen()
		{
			string ini = LectureRun.Ini.Replace("etatrecalibration=True", "etatrecalibration=False").Replace("etatrestart_aqua=False", "etatrestart_aqua=True") + LectureRun.Aqua0;
			using (var l = new LectureRun(d, ini).Start())
			{
				Until(() => l.Value(1) == 23.5);
				// Removing the input file makes every later read fail.
				File.Delete(Path.Combine(l.Device, "input"));
				Until(() =>
				{
					bool restarted = l.Lines("restarts").Length > 0;
					// A restart seen before the count reaches 5 fails the test.
					Assert.True(!restarted || int.Parse(l.Shm()["info"][1]) >= 5, "restarted before 5 failed reads");
					return l.Shown().Count > 0;
				}, 60);
				Thread.Sleep(3000);
				var s = l.Shm();
				// After the message, the status is 2 with 10 failures, slot 1 reads 1 and exactly
				// one restart was recorded.
				Assert.Equal(new[] { "2", "10" }, s["info"]);
				Assert.Equal("1", s["v1"][0]);
				Assert.Single(l.Lines("restarts"));
				l.Answer();
			}
		}

		[Fact]
		public void CpuTemperaturesPublishedOnTheirTimer()
		{
			// The cpu file gives "300 100": the average 200 is taken first and 300 is then held to
			// 255.
			using (var l = new LectureRun(d, cpu: "300 100").Start())
			{
				// the average is taken before the two values are held to 255
				Until(() => string.Join(" ", l.Shm()["cpu"]) == "255 100 200");
				File.WriteAllText(Path.Combine(l.Standin, "cpu"), "41 53");
				Until(() => string.Join(" ", l.Shm()["cpu"]) == "41 53 47");
			}
		}

		[Fact]
		public void TrayMenuStopStartOptionQuit()
		{
			using (var l = new LectureRun(d).Start())
			{
				Until(() => l.Value(1) == 23.5);
				// y 41 is Stop/Start; the test expects slot 1 to read 1 while stopped.
				l.Tray(41);
				Until(() => l.Value(1) == 1);
				l.Tray(41);
				Until(() => l.Value(1) == 23.5);
				l.Tray(13);
				// Option starts preference, which writes its window handle.
				Until(() => l.Shm()["hwnd"][0] != "0", 30);
				l.Tray(63);
				Assert.True(l.Proc.WaitForExit(10000));
			}
		}

		[Fact]
		public void CommandsOneToFourFromAnotherProcess()
		{
			// recalibrage=600 keeps periodic recalibration from adding output lines during the
			// count.
			string ini = LectureRun.Ini.Replace("recalibrage=3", "recalibrage=600");
			using (var l = new LectureRun(d, ini + LectureRun.Aqua0).Start())
			{
				Until(() => l.Value(1) == 23.5);
				// Command 3 stops polling and 4 resumes it, as seen in slot 1.
				l.Send(3);
				Until(() => l.Value(1) == 1);
				l.Send(4);
				Until(() => l.Value(1) == 23.5);
				int n = l.Lines("output").Length;
				l.Send(2);
				// Command 2 makes exactly one recalibration.
				Until(() => l.Lines("output").Length == n + 1);
				File.WriteAllText(Path.Combine(l.App, "Aqualite.ini"), ini + LectureRun.Aqua0.Replace("Ecart=5", "Ecart=7"));
				l.Send(1);
				// Command 1 rereads the ini: (23.5 + 7) x 10 = 305.
				Until(() => LectureRun.Limits(l.Lines("output").Last(), 2)[0] == 305);
			}
		}
	}
}
