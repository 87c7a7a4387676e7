using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using MivoTix.UsbHid;
using Xunit;

namespace Tests.UsbHid
{
	[Collection("STANDIN_DIR")]
	public class HidControlTests
	{
		const string Aquaero = "0c70_f0b0";

		/// <summary>
		/// Makes a rig with the given devices and fails the test at once if HidInit finds none.
		/// </summary>
		static StandinRig Init(params string[] devices)
		{
			StandinRig r = new StandinRig(devices);
			r.Hid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4);
			Assert.True(r.Hid.HidInit());
			return r;
		}

		[Fact]
		public void HidInitFindsOnlyThePidsOfPidArray()
		{
			using (StandinRig r = Init(Aquaero, "0c70_f0b2", "1234_f0b0", "0c70_f0b0_2"))
			{
				// Of the four folders, the ones with a different PID and a different VID are
				// skipped, leaving the two aquaero folders in folder order.
				Assert.Equal(2, r.Hid.DeviceArray.Count);
				HidControl.myDeviceStruct d = r.Hid.DeviceArray[0];
				Assert.Equal(HidControl.ACVID.MivoTix, d.DeviceVID);
				Assert.Equal(HidControl.ACPID.aquaero_Rev4, d.DevicePID);
				Assert.Equal(@"\\?\hid#vid_0c70&pid_f0b0#0c70_f0b0#{4d1e55b2-f16f-11cf-88cb-001111000030}", d.DevicePathName);
				// Ten bytes, as in each line of the rig's default input file: a report ID byte and
				// nine data bytes.
				Assert.Equal(10, d.DeviceInputReportByteLength);
				Assert.EndsWith("#0c70_f0b0_2#{4d1e55b2-f16f-11cf-88cb-001111000030}", r.Hid.DeviceArray[1].DevicePathName);
			}
			using (StandinRig r = new StandinRig("0c70_f0b2"))
			{
				r.Hid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4);
				// With no folder matching PIDArray, HidInit returns false and leaves DeviceArray
				// empty.
				Assert.False(r.Hid.HidInit());
				Assert.Empty(r.Hid.DeviceArray);
			}
		}

		[Fact]
		public void DirectReadsReturnTheNextReportAsTextAndBytes()
		{
			using (StandinRig r = Init(Aquaero))
			{
				bool ok = false;
				// The text form drops the leading report ID byte, so the first default report
				// becomes four letters and five NULs; the byte form keeps all ten bytes and gives
				// the second report.
				Assert.Equal("ABCD\0\0\0\0\0", r.Hid.HidDirectReadFromDevice(0, ref ok));
				Assert.True(ok);
				Assert.Equal(new byte[] { 0, 0x61, 0x62, 0x63, 0x64, 0, 0, 0, 0, 0 }, r.Hid.HidDirectReadBytesFromDevice(0, ref ok));
				// the last report repeats
				Assert.Equal("abcd\0\0\0\0\0", r.Hid.HidDirectReadFromDevice(0, ref ok));
			}
		}

		[Fact]
		public void HidReadFromDeviceRaisesDataReceived()
		{
			using (StandinRig r = Init(Aquaero))
			{
				string text = null;
				int index = -1;
				r.Hid.HidDeviceDataReceived += (i, s, ok) => { index = i; text = s; };
				Assert.True(r.Hid.HidReadFromDevice(0));
				// The event comes later, so messages are pumped for up to five seconds until the
				// handler has run.
				Assert.True(StandinRig.Pump(() => text != null));
				Assert.Equal(0, index);
				Assert.Equal("ABCD\0\0\0\0\0", text);
			}
		}

		// A program of its own: the test host keeps an exception on a thread-pool thread from ending it.
		[Fact]
		public void AnExceptionOfADataHandlerIsShownAndTheProgramGoesOn()
		{
			// The probe is written next to the HidControl assembly so that it can load that
			// assembly at run time; a new GUID keeps its name unique.
			string bin = Path.GetDirectoryName(typeof(HidControl).Assembly.Location);
			string exe = Path.Combine(bin, "hid-probe-" + Guid.NewGuid().ToString("N") + ".exe");
			var cp = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", typeof(HidControl).Assembly.Location }) { GenerateExecutable = true, OutputAssembly = exe };
			// The probe attaches a throwing handler and waits for a form whose type is named
			// MessageBoxForm. It clicks that form's first button through the private buttons field
			// and prints alive a second later. Reads of OpenForms that throw while the collection
			// changes are retried.
			var c = new CSharpCodeProvider().CompileAssemblyFromSource(cp, @"
using System; using System.Linq; using System.Reflection; using System.Threading; using System.Windows.Forms; using MivoTix.UsbHid;
class P { static void Main() {
	var hid = new HidControl(""hid""); new Form().Controls.Add(hid);
	hid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4); hid.HidInit();
	hid.HidDeviceDataReceived += (i, s, ok) => { throw new InvalidOperationException(""handler""); };
	hid.HidReadFromDevice(0);
	Form box = null;
	while (box == null) { Thread.Sleep(50); try { box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == ""MessageBoxForm""); } catch (InvalidOperationException) { } }
	var b = ((Button[])box.GetType().GetField(""buttons"", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box))[0];
	box.Invoke((Action)b.PerformClick);
	Thread.Sleep(1000);
	Console.WriteLine(""alive"");
} }");
			// Compiler errors become the failure message.
			Assert.False(c.Errors.HasErrors, string.Join("\n", c.Errors.Cast<CompilerError>()));
			try
			{
				using (StandinRig r = new StandinRig(Aquaero))
				using (Process p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
				{
					// The test passes only if the probe ends within twenty seconds, prints alive
					// and exits with code zero.
					Assert.True(p.WaitForExit(20000));
					Assert.Equal("alive", p.StandardOutput.ReadToEnd().Trim());
					Assert.Equal(0, p.ExitCode);
				}
			}
			finally { File.Delete(exe); }
		}

		[Fact]
		public void WritesReachTheOutputPaddedToTheOutputLength()
		{
			using (StandinRig r = Init(Aquaero))
			{
				// Worked example: "AB" gives report ID 00, then 41 42, then seven fill bytes 2E,
				// making ten bytes, the output report length.
				r.Hid.HidFillData = 0x2E;
				Assert.True(r.Hid.HidWriteToDevice(0, "AB"));
				Assert.True(r.Hid.HidWriteToDevice(0, new byte[] { 1, 2 }));
				Assert.Equal(new[] { "0041422E2E2E2E2E2E2E", "0001022E2E2E2E2E2E2E" }, r.Lines(Aquaero, "output"));
				// HidShutdown closes the device
				r.Hid.HidShutdown();
				r.Hid.HidWriteToDevice(0, "C");
				// The write made after HidShutdown adds no line.
				Assert.Equal(2, r.Lines(Aquaero, "output").Length);
			}
		}

		[Fact]
		public void FeatureReportsSetGetAndAsync()
		{
			// the second aquaero, enumerated last, has feature reports of another length
			using (StandinRig r = new StandinRig(Aquaero, "0c70_f0b0_2"))
			{
				// The first aquaero holds feature reports 05 and 06 of five bytes each; the second
				// holds only a two-byte report 05.
				r.Device(Aquaero, "feature", "0511223344\n0655667788");
				r.Device("0c70_f0b0_2", "feature", "0599");
				r.Hid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4);
				Assert.True(r.Hid.HidInit());
				byte[] buf = { 0, 9, 8 };
				// The set writes report 05, then the bytes 09 08 from the buffer, then zeros up to
				// five bytes.
				Assert.True(r.Hid.HidSetFeatureReport(ref buf, 0, 5));
				Assert.Equal(new[] { "0509080000" }, r.Lines(Aquaero, "output"));
				Assert.True(r.Hid.HidGetFeatureReport(ref buf, 0, 6));
				// The get replaces buf with the five bytes of report 06.
				Assert.Equal(new byte[] { 6, 0x55, 0x66, 0x77, 0x88 }, buf);
				// No report 07 exists, so the get fails.
				Assert.False(r.Hid.HidGetFeatureReport(ref buf, 0, 7));

				HidControl.FeatureReciveEventData[] got = null;
				r.Hid.HidFeatureRecivce += d => got = d;
				// The async get answers through HidFeatureRecivce; its first entry holds report 05
				// with the ID byte first.
				Assert.True(r.Hid.HidGetFeatureReportAsync(new[] { 0 }, new[] { 5 }));
				Assert.True(StandinRig.Pump(() => got != null));
				Assert.True(got[0].dataValid);
				Assert.Equal(5, got[0].reportId);
				Assert.Equal(new byte[] { 5, 0x11, 0x22, 0x33, 0x44 }, got[0].buffer);
			}
		}

		[Fact]
		public void InputBufferCountSetGetAndClear()
		{
			using (StandinRig r = Init(Aquaero))
			{
				Assert.True(r.Hid.HidSetInputBuffer(0, 64));
				Assert.Equal(64, r.Hid.HidGetInputBuffer(0));
				// a count the device refuses
				Assert.False(r.Hid.HidSetInputBuffer(0, 1));
				// The earlier count of 64 stays after the refusal.
				Assert.Equal(64, r.Hid.HidGetInputBuffer(0));
				Assert.True(r.Hid.HidClearInputBuffer(0));
			}
		}

		[Fact]
		public void AnIndexOutOfRangeReturnsFalse()
		{
			using (StandinRig r = Init(Aquaero))
			{
				// ok starts true, so the assertion below shows that the read set it to false.
				bool ok = true;
				Assert.False(r.Hid.HidReadFromDevice(1));
				Assert.Null(r.Hid.HidDirectReadFromDevice(1, ref ok));
				Assert.False(ok);
				Assert.False(r.Hid.HidWriteToDevice(1, "A"));
				Assert.False(r.Hid.HidWriteToDevice(1, new byte[1]));
				Assert.False(r.Hid.HidSetInputBuffer(1, 8));
				Assert.False(r.Hid.HidClearInputBuffer(1));
				// An out-of-range index reads back as a count of zero.
				Assert.Equal(0, r.Hid.HidGetInputBuffer(1));
			}
		}

		[Fact]
		public void RemovedAndAttachedWhenTheDeviceFolderGoesAndComesBack()
		{
			using (StandinRig r = Init(Aquaero))
			{
				string removed = null, attached = null;
				r.Hid.HidDeviceRemoved += (i, p) => removed = p;
				r.Hid.HidDeviceAttached += (i, p) => attached = p;
				string dir = Path.Combine(r.Dir, "devices", Aquaero);

				// Deleting the folder raises HidDeviceRemoved with the device path and clears
				// DeviceAttached; recreating it raises HidDeviceAttached with the same path.
				Directory.Delete(dir, true);
				Assert.True(StandinRig.Pump(() => removed != null));
				Assert.Equal(r.Hid.DeviceArray[0].DevicePathName, removed);
				Assert.False(r.Hid.DeviceArray[0].DeviceAttached);

				Directory.CreateDirectory(dir);
				Assert.True(StandinRig.Pump(() => attached != null));
				Assert.Equal(removed, attached);
				Assert.True(r.Hid.DeviceArray[0].DeviceAttached);
			}
		}
	}
}
