using System;
using System.Runtime.InteropServices;

namespace sendmsg
{
	/// <summary>
	/// Commands between preference and lecture: a registered window message posted to every
	/// top-level window with the command number in lParam. Linked into preference as well.
	/// </summary>
	internal class sendmsg
	{
		[DllImport("user32.dll")]
		static extern uint RegisterWindowMessage(string lpString);
		[DllImport("user32.dll")]
		static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll")]
		static extern bool BringWindowToTop(IntPtr hWnd);

		static readonly IntPtr HWND_BROADCAST = (IntPtr)0xffff;

		// id of the registered message, the same in every process
		public int registrer;

		public sendmsg()
		{
			registrer = (int)RegisterWindowMessage("Aqualite_commande");
		}

		public void send(int command)
		{
			PostMessage(HWND_BROADCAST, (uint)registrer, IntPtr.Zero, (IntPtr)command);
		}

		public void BringWindowToTop(uint hwnd)
		{
			BringWindowToTop((IntPtr)hwnd);
		}
	}
}
