using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Tests.Lecture;
using Xunit;

namespace Tests.Preference
{
	// lecture run as Program starts it, in preference's AppDomain: Mono never raises PowerModeChanged,
	// so the test hands lecture's own handler a suspend and a resume on its window's thread.
	[Collection("STANDIN_DIR")]
	public class LecturePowerTests
	{
		// lives in the program's domain: the event args do not cross domains
		public class Power : MarshalByRefObject
		{
			// hands mode to the handler; says whether polling (timer1) runs afterwards
			public bool Send(PowerModes mode)
			{
				Form m = Application.OpenForms["lecture"];
				var flags = BindingFlags.Instance | BindingFlags.NonPublic;
				return (bool)m.Invoke((Func<bool>)(() => {
					m.GetType().GetMethod("OnPowerModeChange", flags).Invoke(m, new object[] { null, new PowerModeChangedEventArgs(mode) });
					return ((Timer)m.GetType().GetField("timer1", flags).GetValue(m)).Enabled;
				}));
			}
		}

		static double Value1()
		{
			var v = new object[] { 0, 1, 0.0 };
			World.Shm("dll_lire_shm", v);
			return (double)v[2];
		}

		[Fact]
		public void Suspend_closes_the_shared_memory_and_stops_polling_and_resume_publishes_again()
		{
			using (var w = new World())
			using (var a = new App(w.Dir, "lecture"))
			{
				Assert.Equal(true, a.P.Get("timer1", "Enabled"));
				LectureRun.Until(() => Value1() == 21.5, 10);
				var power = App.New<Power>();
				Assert.False(power.Send(PowerModes.Suspend));
				// the memory is gone for every reader
				Assert.Equal(false, World.Shm("dll_ouvrir_shm", "AquaeroSensors2"));
				File.WriteAllText(Path.Combine(w.StandIn, "devices", "0c70_f0b0", "input"), World.Report(30) + "\n");
				Assert.True(power.Send(PowerModes.Resume));
				// the device is read again and its new values published in a new memory; the restart's
				// recalibration read it too (ambient 30, Ecart 5, Ecartminmax 5) and no read failed since
				LectureRun.Until(() => Value1() == 30, 10);
				var info = new object[] { 0, 0, 0 };
				World.Shm("dll_lire_info", info);
				Assert.Equal(new object[] { 350, 400 }, new[] { info[1], info[2] });
			}
		}
	}
}
