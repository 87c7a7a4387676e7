/*
 * Shares device readings between processes through a named Windows memory mapping backed by the
 * paging file. Open creates or attaches to the mapping and maps a view. Put and Peek then marshal
 * one SharedMemoryData record into and out of that view, and Close or the finalizer releases both.
 * The leading int of the record serves as a presence flag: each GetSharedMemoryData overload sets
 * it to the record's marshaled size, DataExists tests it for nonzero, and ResetMemory zeros it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MivoTix.TranslationClasses
{
	public class SharedMemory
	{
		///****************************************************
		///* Windows API-Functions export from Kernel32.DLL	*
		///****************************************************

		private const int FILE_MAP_ALL_ACCESS = 983071;
		private const int PAGE_READWRITE = 4;
		/// <summary>
		/// Passed as the file handle so that the mapping lives in the paging file rather than in a
		/// file on disk.
		/// </summary>
		private const int INVALID_HANDLE_VALUE = -1;

		/// <summary>
		/// The A entry point takes an ANSI name, which matches the default string marshaling here;
		/// the handle returns as an int, with zero meaning failure.
		/// </summary>
		[DllImport("kernel32", EntryPoint="CreateFileMappingA")]

		private static extern int CreateFileMapping(int hFile, int lpFileMappigAttributes, int flProtect, int dwMaximumSizeHigh, int dwMaximumSizeLow, string lpName);
		[DllImport("kernel32", EntryPoint="MapViewOfFile")]

		private static extern IntPtr MapViewOfFile(int hFileMappingObject, int dwDesiredAccess, int dwFileOffsetHigh, int dwFileOffsetLow, int dwNumberOfBytesToMap);
		[DllImport("kernel32", EntryPoint="UnmapViewOfFile")]

		private static extern int UnmapViewOfFile(IntPtr lpBaseAddress);
		[DllImport("kernel32", EntryPoint="CloseHandle")]

		private static extern int CloseHandle(int hObject);

		/// <summary> SharedMemoryData represents the structure, in which the data will be stored. </summary>
		public struct SharedMemoryData
		{
			/// <summary>
			/// Must stay the first field, because DataExists and ResetMemory touch only the first
			/// four bytes of the view, which is where this value lands.
			/// </summary>
			public int DataSize;
			/// <summary>
			/// ByValTStr embeds each string inline as a fixed-size buffer, so the record has a
			/// constant marshaled size and holds no pointers.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=65535)]
			public string UsbInputReportData;
			public int UsbInputReportLengt;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
			public string DeviceName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
			public string LastRefreshTime;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
			public string LastRefreshDate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=65535)]
			public string XmlOutputData;
			public int XmlDataLenght;
		}

		/// <summary>
		/// Both are set by Open and used by every other member, so Open must succeed before
		/// anything else is called.
		/// </summary>
		private int FileHandle;
		private IntPtr SharePoint;

		public bool Open(string MemoryName, int StructSize)
		{
			// If a mapping with this name already exists, the call returns a handle to it, so
			// another process opening the same name sees the same bytes. StructSize must be at
			// least Marshal.SizeOf(SharedMemoryData) so that Put stays inside the view.
			FileHandle = CreateFileMapping(INVALID_HANDLE_VALUE, 0, PAGE_READWRITE, 0, StructSize, MemoryName);
			if (FileHandle != 0)
			{
				// A byte count of zero maps the whole mapping, starting at offset zero.
				SharePoint = MapViewOfFile(FileHandle, FILE_MAP_ALL_ACCESS, 0, 0, 0);
			}
			else
			{
				return false;
			}
			return true;
		}

		public void Close()
		{
			UnmapViewOfFile(SharePoint);
			CloseHandle(FileHandle);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer releases the view and the mapping handle if Close was not called
		/// explicitly; Close takes the object off the finalizer queue, so they are released once.
		/// </summary>
		~SharedMemory()
		{
			Close();
		}

		public void ResetMemory()
		{
			// Clears only the DataSize slot, which is enough for DataExists to report false; the
			// rest of the record is left as it was.
			Marshal.WriteInt32(SharePoint, 0);
		}

		public bool DataExists
		{
			get
			{
				// A record written by Put holds its marshaled size here, which is always greater
				// than zero.
				int Dummy = Marshal.ReadInt32(SharePoint);
				if (Dummy != 0)
				{
					return true;
				}
				return false;
			}

		}

		public void Put(SharedMemoryData Data)
		{
			// fDeleteOld is false because every string is stored inline, so the view holds no
			// earlier unmanaged allocations to free.
			Marshal.StructureToPtr(Data, SharePoint, false);
		}

		public void Peek(ref SharedMemoryData Data)
		{
			// The previous contents of Data are replaced entirely by a fresh copy of the whole
			// record in the view.
			Data = (SharedMemoryData)Marshal.PtrToStructure(SharePoint, typeof(SharedMemoryData));
		}

		///****************************************************
		///* Getter-Functions to read data from controller-   *
		///* classes.                                         *
		///****************************************************

		public SharedMemory.SharedMemoryData GetSharedMemoryData(aquaero_Rev4 Data)
		{
			SharedMemory.SharedMemoryData SHData = new SharedMemory.SharedMemoryData();
			DataExport exp = new DataExport();

			// Storing the size leaves a nonzero value at the start of the view, which DataExists
			// reads as data being present.
			SHData.DataSize = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));
			SHData.DeviceName = "aquaero";
			// Date and time are formatted separately with the current culture's long patterns, so
			// their text depends on regional settings.
			SHData.LastRefreshDate = System.DateTime.Now.ToLongDateString();
			SHData.LastRefreshTime = System.DateTime.Now.ToLongTimeString();
			SHData.UsbInputReportData = Data.UsbReadData;
			// Counts the characters of the managed string, not the bytes of the fixed buffer.
			SHData.UsbInputReportLengt = Data.UsbReadData.Length;
			SHData.XmlOutputData = exp.DatasetToString(Data);
			SHData.XmlDataLenght = SHData.XmlOutputData.Length;
			return SHData;
		}

		public SharedMemory.SharedMemoryData GetSharedMemoryData(aquaduct Data)
		{
			SharedMemory.SharedMemoryData SHData = new SharedMemory.SharedMemoryData();
			DataExport exp = new DataExport();

			SHData.DataSize = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));
			SHData.DeviceName = "aquaduct";
			SHData.LastRefreshDate = System.DateTime.Now.ToLongDateString();
			SHData.LastRefreshTime = System.DateTime.Now.ToLongTimeString();
			SHData.UsbInputReportData = Data.UsbReadData;
			SHData.UsbInputReportLengt = Data.UsbReadData.Length;
			SHData.XmlOutputData = exp.DatasetToString(Data);
			SHData.XmlDataLenght = SHData.XmlOutputData.Length;
			return SHData;
		}

		public SharedMemory.SharedMemoryData GetSharedMemoryData(tubemeter_Rev1 Data)
		{
			SharedMemory.SharedMemoryData SHData = new SharedMemory.SharedMemoryData();
			DataExport exp = new DataExport();

			SHData.DataSize = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));
			SHData.DeviceName = "tubemeter";
			SHData.LastRefreshDate = System.DateTime.Now.ToLongDateString();
			SHData.LastRefreshTime = System.DateTime.Now.ToLongTimeString();
			SHData.UsbInputReportData = Data.UsbReadData;
			SHData.UsbInputReportLengt = Data.UsbReadData.Length;
			SHData.XmlOutputData = exp.DatasetToString(Data);
			SHData.XmlDataLenght = SHData.XmlOutputData.Length;
			return SHData;
		}

		public SharedMemory.SharedMemoryData GetSharedMemoryData(CPoweradjust Data)
		{
			SharedMemory.SharedMemoryData SHData = new SharedMemory.SharedMemoryData();
			DataExport exp = new DataExport();

			SHData.DataSize = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));
			SHData.DeviceName = "poweradjust";
			SHData.LastRefreshDate = System.DateTime.Now.ToLongDateString();
			SHData.LastRefreshTime = System.DateTime.Now.ToLongTimeString();
			SHData.UsbInputReportData = Data.UsbReadData;
			SHData.UsbInputReportLengt = Data.UsbReadData.Length;
			SHData.XmlOutputData = exp.DatasetToString(Data);
			SHData.XmlDataLenght = SHData.XmlOutputData.Length;
			return SHData;
		}

		public SharedMemory.SharedMemoryData GetSharedMemoryData(multiswitch_Rev141 Data)
		{
			SharedMemory.SharedMemoryData SHData = new SharedMemory.SharedMemoryData();
			DataExport exp = new DataExport();

			SHData.DataSize = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));
			SHData.DeviceName = "multiswitch";
			SHData.LastRefreshDate = System.DateTime.Now.ToLongDateString();
			SHData.LastRefreshTime = System.DateTime.Now.ToLongTimeString();
			SHData.UsbInputReportData = Data.UsbReadData;
			SHData.UsbInputReportLengt = Data.UsbReadData.Length;
			SHData.XmlOutputData = exp.DatasetToString(Data);
			SHData.XmlDataLenght = SHData.XmlOutputData.Length;
			return SHData;
		}

		public SharedMemory.SharedMemoryData GetSharedMemoryData(aquastreamXt.PumpData Data)
		{
			SharedMemory.SharedMemoryData SHData = new SharedMemory.SharedMemoryData();
			DataExport exp = new DataExport();

			SHData.DataSize = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));
			SHData.DeviceName = "aquastreamXT";
			SHData.LastRefreshDate = System.DateTime.Now.ToLongDateString();
			SHData.LastRefreshTime = System.DateTime.Now.ToLongTimeString();
			// This pump data has no raw USB report text, so the report field is empty with length
			// zero, and only the export string carries readings.
			SHData.UsbInputReportData = "";
			SHData.UsbInputReportLengt = 0;
			SHData.XmlOutputData = exp.DatasetToString(Data);
			SHData.XmlDataLenght = SHData.XmlOutputData.Length;
			return SHData;
		}

		public SharedMemory.SharedMemoryData GetSharedMemoryData(aquaduct240pro.PumpData Data)
		{
			SharedMemory.SharedMemoryData SHData = new SharedMemory.SharedMemoryData();
			DataExport exp = new DataExport();

			SHData.DataSize = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));
			SHData.DeviceName = "aquaduct240pro";
			SHData.LastRefreshDate = System.DateTime.Now.ToLongDateString();
			SHData.LastRefreshTime = System.DateTime.Now.ToLongTimeString();
			// As in the aquastreamXt overload, there is no raw report, only the exported dataset.
			SHData.UsbInputReportData = "";
			SHData.UsbInputReportLengt = 0;
			SHData.XmlOutputData = exp.DatasetToString(Data);
			SHData.XmlDataLenght = SHData.XmlOutputData.Length;
			return SHData;
		}
	}
}
