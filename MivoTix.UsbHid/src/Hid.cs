using System;
using System.Runtime.InteropServices;

namespace MivoTix.UsbHid
{
	/// <summary>
	/// Zugriff auf ein HID-Gerät: Attribute, Fähigkeiten, Eingabe-Puffer und Reports.
	/// </summary>
	public class Hid
	{
		/// <summary>Attribute (VID, PID, Version) des zuletzt abgefragten Gerätes.</summary>
		public HidApiDeclarations.HIDD_ATTRIBUTES DeviceAttributes;

		/// <summary>Fähigkeiten (Report-Längen) des zuletzt abgefragten Gerätes.</summary>
		public HidApiDeclarations.HIDP_CAPS Capabilities;

		/// <summary>
		/// Liest die Fähigkeiten des Gerätes über seine Preparsed Data.
		/// </summary>
		public HidApiDeclarations.HIDP_CAPS GetDeviceCapabilities(Int32 hidHandle)
		{
			IntPtr preparsedData = IntPtr.Zero;
			HidApiDeclarations.HIDP_CAPS caps = new HidApiDeclarations.HIDP_CAPS();

			if (HidApiDeclarations.HidD_GetPreparsedData(hidHandle, ref preparsedData))
			{
				HidApiDeclarations.HidP_GetCaps(preparsedData, ref caps);
				HidApiDeclarations.HidD_FreePreparsedData(preparsedData);
			}
			return caps;
		}

		/// <summary>
		/// Liest die Anzahl der Eingabe-Puffer des Gerätes.
		/// </summary>
		public bool GetNumberOfInputBuffers(Int32 hidDeviceObject, ref Int32 numberOfInputBuffers)
		{
			return HidApiDeclarations.HidD_GetNumInputBuffers(hidDeviceObject, ref numberOfInputBuffers);
		}

		/// <summary>
		/// Setzt die Anzahl der Eingabe-Puffer des Gerätes.
		/// </summary>
		public bool SetNumberOfInputBuffers(Int32 hidDeviceObject, Int32 numberBuffers)
		{
			return HidApiDeclarations.HidD_SetNumInputBuffers(hidDeviceObject, numberBuffers);
		}

		/// <summary>
		/// Verwirft alle wartenden Eingabe-Reports.
		/// </summary>
		public bool FlushQueue(Int32 hidHandle)
		{
			return HidApiDeclarations.HidD_FlushQueue(hidHandle);
		}

		/// <summary>
		/// Liest einen Input-Report über den mit FILE_FLAG_OVERLAPPED geöffneten Lese-Handle.
		/// </summary>
		public class InputReport
		{
			public void Read(Int32 readHandle, Int32 hidHandle, ref Boolean myDeviceDetected, ref Byte[] readBuffer, ref Boolean success)
			{
				Int32 numberOfBytesRead = 0;
				Int32 eventObject = FileIOApiDeclarations.CreateEvent(IntPtr.Zero, false, false, null);
				FileIOApiDeclarations.OVERLAPPED hidOverlapped = new FileIOApiDeclarations.OVERLAPPED();
				hidOverlapped.hEvent = new IntPtr(eventObject);

				// Puffer und OVERLAPPED liegen im nicht verwalteten Speicher, da Windows sie bis zum Ende des Lesens beschreibt.
				IntPtr nonManagedBuffer = Marshal.AllocHGlobal(readBuffer.Length);
				IntPtr nonManagedOverlapped = Marshal.AllocHGlobal(Marshal.SizeOf(hidOverlapped));
				Marshal.StructureToPtr(hidOverlapped, nonManagedOverlapped, false);

				success = false;
				if (FileIOApiDeclarations.ReadFile(readHandle, nonManagedBuffer, readBuffer.Length, ref numberOfBytesRead, nonManagedOverlapped)
					|| (Marshal.GetLastWin32Error() == FileIOApiDeclarations.ERROR_IO_PENDING))
				{
					if (FileIOApiDeclarations.WaitForSingleObject(eventObject, 3000) == FileIOApiDeclarations.WAIT_OBJECT_0)
					{
						success = FileIOApiDeclarations.GetOverlappedResult(readHandle, nonManagedOverlapped, ref numberOfBytesRead, false);
					}
					else
					{
						FileIOApiDeclarations.CancelIo(readHandle);
					}
				}
				if (success)
				{
					Marshal.Copy(nonManagedBuffer, readBuffer, 0, numberOfBytesRead);
				}
				else
				{
					// keine Antwort: das Gerät gilt als nicht mehr vorhanden
					myDeviceDetected = false;
				}
				Marshal.FreeHGlobal(nonManagedOverlapped);
				Marshal.FreeHGlobal(nonManagedBuffer);
				FileIOApiDeclarations.CloseHandle(eventObject);
			}
		}

		/// <summary>
		/// Schreibt einen Output-Report.
		/// </summary>
		public class OutputReport
		{
			public bool Write(Byte[] reportBuffer, Int32 deviceHandle)
			{
				Int32 numberOfBytesWritten = 0;
				return FileIOApiDeclarations.WriteFile(deviceHandle, reportBuffer, reportBuffer.Length, ref numberOfBytesWritten, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Liest einen Feature-Report, die Report-ID steht im ersten Byte des Puffers.
		/// </summary>
		public class InFeatureReport
		{
			public void Read(Int32 readHandle, Int32 hidHandle, ref Boolean myDeviceDetected, ref Byte[] readBuffer, ref Boolean success)
			{
				success = HidApiDeclarations.HidD_GetFeature(hidHandle, readBuffer, readBuffer.Length);
			}
		}

		/// <summary>
		/// Schreibt einen Feature-Report, die Report-ID steht im ersten Byte des Puffers.
		/// </summary>
		public class OutFeatureReport
		{
			public bool Write(Byte[] reportBuffer, Int32 deviceHandle)
			{
				return HidApiDeclarations.HidD_SetFeature(deviceHandle, reportBuffer, reportBuffer.Length);
			}
		}
	}
}
