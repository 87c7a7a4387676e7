/*
 * Declares the entry points of AquaeroMem.dll for P/Invoke and wraps the three that fill string
 * buffers. Callers pass scalars in and get results back through ref parameters. The three public
 * wrappers at the end take a StringBuilder the caller has already sized and pass its Capacity as
 * the buffer length, so the native side is given the number of characters it may write.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AquaeroMem
{
	/// <summary>
	/// Declarations of the native helper AquaeroMem.dll: shared memory between lecture and
	/// preference (3 controllers x slots 1..19, names, status, CPU values, window handle, path),
	/// its lock, CPU temperatures, shutdown and USB commands. Linked into preference as well.
	/// </summary>
	internal class Dcl
	{
		const string DLL = "AquaeroMem.dll";

		[DllImport(DLL)] public static extern bool dll_creer_shm(string name);
		[DllImport(DLL)] public static extern bool dll_ouvrir_shm(string name);
		[DllImport(DLL)] public static extern void dll_fermer_shm();
		[DllImport(DLL)] public static extern void dll_lock_shm();
		[DllImport(DLL)] public static extern void dll_unlock_shm();
		[DllImport(DLL)] public static extern void dll_ecrire_shm(int aqua, int slot, double value);
		/// <summary>
		/// The value comes back through ref: the caller passes a variable and reads it after the
		/// call. A caller that invokes by reflection reads it from the argument array instead.
		/// </summary>
		[DllImport(DLL)] public static extern void dll_lire_shm(int aqua, int slot, ref double value);
		[DllImport(DLL)] public static extern void dll_ecrire_name_shm(int aqua, int slot, string factory, string user);
		[DllImport(DLL)] public static extern void dll_ecrire_info(int aqua, int status, int value);
		[DllImport(DLL)] public static extern void dll_lire_info(int aqua, ref int status, ref int value);
		[DllImport(DLL)] public static extern void dll_ecrire_cpu_shm(int cpu0, int cpu1, int cpu);
		[DllImport(DLL)] public static extern void dll_lire_cpu_shm(ref int cpu0, ref int cpu1, ref int cpu);
		[DllImport(DLL)] public static extern void dll_ecrire_hwnd_shm(UInt32 hwnd);
		[DllImport(DLL)] public static extern void dll_lire_hwnd_shm(ref UInt32 hwnd);
		[DllImport(DLL)] public static extern void dll_ecrire_path_shm(string path);
		[DllImport(DLL)] public static extern void dll_ReadTemp(ref int cpu0, ref int cpu1);
		[DllImport(DLL)] public static extern void dll_shutdown();
		[DllImport(DLL)] public static extern void dll_cmd_shut();
		[DllImport(DLL)] public static extern void dll_cmd2usb(int command, string pattern, ref int info);

		// The buffers are filled up to their capacity.
		[DllImport(DLL, EntryPoint = "dll_lire_name_shm")] static extern void lire_name_shm(int aqua, int slot, StringBuilder factory, int fcap, StringBuilder user, int ucap);
		[DllImport(DLL, EntryPoint = "dll_lire_path_shm")] static extern void lire_path_shm(StringBuilder path, int cap);
		[DllImport(DLL, EntryPoint = "dll_startup")] static extern bool startup(StringBuilder message, int cap);

		/// <summary>
		/// The builders' current Capacity, not their Length, is passed as the size. For example,
		/// new StringBuilder(11) passes 11 for each buffer, so the caller fixes the limit before
		/// the call.
		/// </summary>
		public static void dll_lire_name_shm(int aqua, int slot, ref StringBuilder factory, ref StringBuilder user)
		{
			lire_name_shm(aqua, slot, factory, factory.Capacity, user, user.Capacity);
		}

		public static void dll_lire_path_shm(ref StringBuilder path)
		{
			lire_path_shm(path, path.Capacity);
		}

		/// <summary>
		/// Returns the native result as it is; the message buffer is sized by message.Capacity, as
		/// in the name and path readers.
		/// </summary>
		public static bool dll_startup(ref StringBuilder message)
		{
			return startup(message, message.Capacity);
		}
	}
}
