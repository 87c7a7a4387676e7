using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MivoTix.UsbHid;
using Xunit;

namespace Tests.UsbHid
{
	// Tests that set STANDIN_DIR or use window messages share this collection.
	[CollectionDefinition("STANDIN_DIR")]
	public class StandinCollection { }

	/// <summary>Stand-in devices in a temp folder (STANDIN_DIR) and a HidControl on a form.</summary>
	public sealed class StandinRig : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
		public readonly Form Form = new Form();
		public readonly HidControl Hid = new HidControl("hid");

		public StandinRig(params string[] devices)
		{
			Environment.SetEnvironmentVariable("STANDIN_DIR", Dir);
			foreach (string d in devices)
				Device(d, "input", "00414243440000000000\n00616263640000000000");
			Form.Controls.Add(Hid);
		}

		public string Device(string name, string file, string text)
		{
			string dir = Path.Combine(Dir, "devices", name);
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, file), text);
			return dir;
		}

		public string[] Lines(string name, string file)
		{
			return File.ReadAllLines(Path.Combine(Dir, "devices", name, file));
		}

		/// <summary>Pumps window messages until done() or 5 s.</summary>
		public static bool Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return done();
		}

		public void Dispose()
		{
			Hid.HidShutdown();
			Form.Dispose();
			Directory.Delete(Dir, true);
		}
	}
}
