using System;
using System.Windows.Forms;

namespace lecture
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// The form is the whole application; quitting from the tray menu ends this loop.
			Application.Run(new lecture());
		}
	}
}
