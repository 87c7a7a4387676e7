using System;
using System.Runtime.InteropServices;

namespace MivoTix.UsbHid
{
	/// <summary>
	/// Funktionen und Strukturen der Windows-HID-API (hid.dll).
	/// </summary>
	public sealed class HidApiDeclarations
	{
		public const Int32 HIDP_STATUS_SUCCESS = 0x00110000;

		[StructLayout(LayoutKind.Sequential)]
		public struct HIDD_ATTRIBUTES
		{
			public Int32 Size;
			public ushort VendorID;
			public ushort ProductID;
			public ushort VersionNumber;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct HIDP_CAPS
		{
			public ushort Usage;
			public ushort UsagePage;
			public ushort InputReportByteLength;
			public ushort OutputReportByteLength;
			public ushort FeatureReportByteLength;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
			public ushort[] Reserved;
			public ushort NumberLinkCollectionNodes;
			public ushort NumberInputButtonCaps;
			public ushort NumberInputValueCaps;
			public ushort NumberInputDataIndices;
			public ushort NumberOutputButtonCaps;
			public ushort NumberOutputValueCaps;
			public ushort NumberOutputDataIndices;
			public ushort NumberFeatureButtonCaps;
			public ushort NumberFeatureValueCaps;
			public ushort NumberFeatureDataIndices;
		}

		[DllImport("hid.dll")]
		public static extern void HidD_GetHidGuid(ref Guid HidGuid);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Int32 HidD_GetAttributes(Int32 HidDeviceObject, ref HIDD_ATTRIBUTES Attributes);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern bool HidD_GetPreparsedData(Int32 HidDeviceObject, ref IntPtr PreparsedData);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern bool HidD_FreePreparsedData(IntPtr PreparsedData);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Int32 HidP_GetCaps(IntPtr PreparsedData, ref HIDP_CAPS Capabilities);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern bool HidD_GetNumInputBuffers(Int32 HidDeviceObject, ref Int32 NumberBuffers);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern bool HidD_SetNumInputBuffers(Int32 HidDeviceObject, Int32 NumberBuffers);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern bool HidD_FlushQueue(Int32 HidDeviceObject);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern bool HidD_GetFeature(Int32 HidDeviceObject, [In, Out] Byte[] lpReportBuffer, Int32 ReportBufferLength);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern bool HidD_SetFeature(Int32 HidDeviceObject, Byte[] lpReportBuffer, Int32 ReportBufferLength);
	}
}
