using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Text;

namespace MivoTix.UsbHid
{
	/// <summary>
	/// Control zum Lesen und Schreiben vom/an ein USB-HID-Gerät.
	/// </summary>
	public class HidControl : Control
	{
		#region Var
		// device notification handle
		private IntPtr m_DeviceNotificationHandle;

		// indicate that one of my stored device names was detected
		private bool m_AnyOfMyDeviceDetected;

		// report buffers (including report ID)
		private Byte[] m_InputReportBuffer;
		private Byte[] m_OutputReportBuffer;

		// device to read
		private int m_ReadDevice;

		// device is busy -> no access (volatile: the direct reads wait on it for another thread)
		private volatile bool m_ControlBusy;

		// my VID
		private ACVID m_VID = ACVID.MivoTix;
		#endregion

		#region Objects
		private UserDeviceArray m_DeviceArray;
		private UserPIDArray m_PIDArray;
		Hid m_HID;
		DeviceManagement m_DeviceManagement;
		myDeviceStruct m_Device;
		#endregion

		#region Events
		public event DeviceAttachedEventHandler HidDeviceAttached;
		public event DeviceRemovedEventHandler HidDeviceRemoved;
		public event DeviceDataReceivedEventHandler HidDeviceDataReceived;
		public event DeviceRawDataReceivedEventHandler HidDeviceRawDataReceived;
		public event DeviceListChangedEventHandler HidDeviceListChanged;
		public event DeviceSendBeginnEventHandler HidDeviceSendBeginn;
		public event DeviceSendEndEventHandler HidDeviceSendEnd;
		public event DeviceHidFeatureRecivceEventHandler HidFeatureRecivce;
		#endregion

		#region Const
		private Byte m_HidFillData = 0x00;
		private bool m_HidLockReviceEvent = false;
		#endregion

		#region Async Relevant
		private BackgroundWorker bgWorker = new BackgroundWorker();
		#endregion

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="HidControl"/> Klasse.
		/// </summary>
		/// <example>
		/// Instanzierung der Klasse:
		/// <code>
		/// HidControl hid = new HidControl();
		/// hid.HidInit();
		/// </code>
		/// </example>
		public HidControl()
		{
			InitClass();
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="HidControl"/> Klasse mit Namen.
		/// </summary>
		/// <param name="ObjectName">Name der Instanz.</param>
		/// <example>
		/// Instanzierung der Klasse:
		/// <code>
		/// HidControl hid = new HidControl("hidTest");
		/// hid.HidInit();
		/// </code>
		/// </example>
		public HidControl(String ObjectName)
		{
			Name = ObjectName;
			InitClass();
		}

		/// <summary>
		/// Initialisiert alle Arrays und Objecte dieser Klasse.
		/// </summary>
		private void InitClass()
		{
			//Initialisierung der Objecte
			m_HID = new Hid();
			m_DeviceManagement = new DeviceManagement();
			m_Device = new myDeviceStruct();
			m_DeviceArray = new UserDeviceArray();
			m_PIDArray = new UserPIDArray();

			//Event das beim Rückkehren aus der Delegatenmethode ausgelöst wird, an Methode binden
			bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(featureReciveCompleted);
			bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
			bgWorker.WorkerSupportsCancellation = false;
		}

		#region Enumerations
		/// <summary>
		/// Product-IDs (PIDs) der Mivotix-Geräte
		/// </summary>
		public enum ACPID
		{
			/// <summary>Aquaero Rev4</summary>
			aquaero_Rev4 = 0xF0B0,
			/// <summary>Tubemeter Rev1</summary>
			tubemeter_Rev1,
			/// <summary>Multiswitch Rev1.41</summary>
			multiswitch_Rev141,
			/// <summary>Aquaero 4 Hub</summary>
			aquaero_Rev4_Hub,
			/// <summary>Turboplex Rev1</summary>
			turboplex_Rev1,
			/// <summary>Power-Adjust</summary>
			poweradjust,
			/// <summary>Aquastream USB PID</summary>
			aquastream_USB,
			/// <summary>Aquaduct 240 Pro USB PID</summary>
			aquaduct240pro,
			/// <summary>Aquaduct 360 USB PID</summary>
			aquaduct360,
			/// <summary>Mivotix flow sensor USB PID</summary>
			flowsensor_USB
		}
		/// <summary>
		/// Vendor-IDs (VIDs) der Mivotix-Geräte
		/// </summary>
		public enum ACVID
		{
			/// <summary>
			/// Vendor von Mivotix
			/// </summary>
			MivoTix = 0x0c70
		}
		#endregion

		#region Structs
		/// <summary>
		/// Rückgabe von Feature Report Dateninformationen.
		/// </summary>
		public struct FeatureReciveEventData
		{
			public int reportId;
			public int deviceId;
			public byte[] buffer;
			public bool dataValid;
		}

		/// <summary>
		/// Vollständige Informationsstruktur eines Gerätes mit allen Veränderbaren Parametern.
		/// </summary>
		public struct myDeviceStruct
		{
			/// <summary>VID des Gerätes</summary>
			public ACVID DeviceVID;

			/// <summary>PID des Gerätes</summary>
			public ACPID DevicePID;

			/// <summary>Dateipfad</summary>
			public String DevicePathName;

			/// <summary>Version</summary>
			public short DeviceVersion;

			/// <summary>Input-Länge</summary>
			public Int32 DeviceInputReportByteLength;

			/// <summary>Output-Länge</summary>
			public Int32 DeviceOutputReportByteLength;

			/// <summary>Feature-Länge</summary>
			public Int32 DeviceFeatureReportByteLength;

			/// <summary>Sende-HID</summary>
			public Int32 DeviceHandle;

			/// <summary>Empfangs-HID</summary>
			public Int32 DeviceReadHandle;
			public Int32 DeviceReadBuffer;

			/// <summary>Gerät gefunden (erfolgreich geöffnet)</summary>
			public Boolean DeviceAttached;

			/// <summary>USB Eingabe-Buffer als Text</summary>
			public string DeviceInputBuffer;

			/// <summary>USB Eingabe-Buffer als Bytes</summary>
			public byte[] DeviceInputBufferRaw;

			/// <summary>Neue Daten warten im Buffer</summary>
			public Boolean DeviceNewDataArrived;
		}
		#endregion

		#region Collors
		/// <summary>
		/// Aufzählung der vorhandenen Devices.
		/// </summary>
		public class UserDeviceArray : CollectionBase
		{
			/// <summary>
			/// The returned struct is always a fresh default value, not the stored entry.
			/// </summary>
			public virtual myDeviceStruct Add(myDeviceStruct DeviceData)
			{
				this.List.Add(DeviceData);
				return new myDeviceStruct();
			}

			public virtual myDeviceStruct this[int DeviceIndex]
			{
				get { return (myDeviceStruct)(List[DeviceIndex]); }
				set { List[DeviceIndex] = value; }
			}

		}

		/// <summary>
		/// Aufzählung der Nutzbaren PIDs.
		/// </summary>
		public class UserPIDArray : CollectionBase
		{
			public virtual ACPID Add(ACPID PID)
			{
				// Only PIDs from 0xF0B0 to 0xF0BF are accepted. Others are ignored without error,
				// and the returned value is always the default, not the added PID.
				if ((PID >= ACPID.aquaero_Rev4) && ((int)PID <= 0xF0BF))
				{
					List.Add(PID);
				}
				return new ACPID();
			}

			public virtual ACPID this[int Index]
			{
				get { return (ACPID)(List[Index]); }
				set
				{
					if ((value >= ACPID.aquaero_Rev4) && ((int)value <= 0xF0BF))
					{
						List[Index] = value;
					}
				}
			}
		}
		#endregion

		#region Property
		/// <summary>
		/// Enthält die PIDs der zu unterstützenden Geräte.
		/// </summary>
		public UserPIDArray PIDArray
		{
			get { return m_PIDArray; }
			set
			{
				m_PIDArray = value;
				// Setting the list enumerates again at once, replacing m_DeviceArray.
				FindTheHids();
			}
		}
		
		/// <summary>
		/// Enthält alle verfügbaren Geräte.
		/// </summary>
		public UserDeviceArray DeviceArray
		{
			get { return (m_DeviceArray); }
		}

		/// <summary>
		/// Gibt den VID dieser Software zurück.
		/// </summary>
		public Int32 VID
		{
			get { return ((Int32)m_VID); }
		}

		/// <summary>
		/// Gibt den Busy-Status der Control-Klasse zurück.
		/// </summary>
		public bool ControlBusy
		{
			get { return (m_ControlBusy); }
		}

		/// <summary>
		/// Das hier gesetzte Character wird beim USB-Sendebuffer genutzt, um nicht gefŸllte Byte im Buffer aufzufüllen.
		/// </summary>
		public Byte HidFillData
		{
			get { return (m_HidFillData); }
			set { m_HidFillData = value; }
		}

		/// <summary>
		/// Lockt die Events HidDeviceDataReceived und HidDeviceRawDataReceived.
		/// </summary>
		public Boolean HidLockReviceEvent
		{
			get { return (m_HidLockReviceEvent); }
			set { m_HidLockReviceEvent = value; }
		}
		#endregion

		#region Delegate
		/// <summary>
		/// Gerät wurde erkannt und wird verwendet.
		/// </summary>
		public delegate void DeviceAttachedEventHandler(Int32 Index, String Devicename);

		/// <summary>
		/// Gerät wurde entfernt und ist nicht mehr verfügbar.
		/// </summary>
		public delegate void DeviceRemovedEventHandler(Int32 Index, String Devicename);

		/// <summary>
		/// Daten erhalten (Text).
		/// </summary>
		public delegate void DeviceDataReceivedEventHandler(Int32 Index, String ReadBuffer, Boolean Success);

		/// <summary>
		/// Feature Report empfangen.
		/// </summary>
		/// <param name="data">Empfangs-Array,</param>
		public delegate void DeviceHidFeatureRecivceEventHandler(FeatureReciveEventData[] data);

		/// <summary>
		/// Daten erhalten (raw)
		/// </summary>
		public delegate void DeviceRawDataReceivedEventHandler(Int32 Index, Byte[] Buffer, Boolean Success);

		/// <summary>
		/// Liste der angeschlossenen Geräte wurde geändert.
		/// </summary>
		public delegate void DeviceListChangedEventHandler(UserDeviceArray myDeviceArray);

		/// <summary>
		/// Senden gestartet
		/// </summary>
		public delegate void DeviceSendBeginnEventHandler();

		/// <summary>
		/// Senden beendet
		/// </summary>
		public delegate void DeviceSendEndEventHandler();

		/// <summary>
		/// Asynchronous read.
		/// </summary>
		private delegate void ReadInputReportDelegate(Int32 readHandle, Int32 hidHandle,
			ref Boolean AnyOfMyDeviceDetected, ref Byte[] readBuffer, ref Boolean success);
		#endregion

		#region Produktive Methoden
		/// <summary>
		/// Ereignis-Prozedure für das WM_DeviceChange-Ereignis.<para>
		/// Liest den Parameter aus, der für WM_DEVICECHANGE-Ereignisse übergebeben wird</para><para>
		///  um um welches Ereignis es sich handelt.</para>
		/// Kommt das Ereignis vom entfernen oder hinzufügen eines HID.<para>
		/// Dann wird geprüft ob das Gerät aus der Liste der unterstützten HID-Geräte  ist.
		/// Wenn das Gerät in der Liste der unterstützten HID-Geräte ist, wird der Attached-Flag entsprechend gesetzt</para></summary>
		/// <param name="m">Message-Parameter</param>
		protected override void WndProc(ref Message m)
		{
			try
			{
				if (m.Msg == DeviceManagement.WM_DEVICECHANGE)
					OnDeviceChange(m);
				base.WndProc(ref m);
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(Name, e);
				// HandleException only shows and logs the error; it is thrown again so that
				// message processing doesn't go on silently.
				throw;
			}
		}

		/// <summary>
		/// <para>
		/// Ereignis-Prozedure für das WM_DeviceChange-Ereignis.</para><para>
		/// Liest den Parameter aus, der für WM_DEVICECHANGE-Ereignisse übergebeben wird</para><para>
		/// um um welches Ereignis es sich handelt.</para><para>
		/// Kommt das Ereignis vom entfernen oder hinzufügen eines HID.</para><para>
		/// Dann wird geprüft ob das Gerät aus der Liste der unterstützten HID-Geräte  ist.</para>
		/// Wenn das Gerät in der Liste der unterstützten HID-Geräte ist, wird der Attached-Flag entsprechend gesetzt</summary><para>
		/// In diesem Fall wird ein eingestecktes Gerät erkannt.</para><para>
		/// In diesem Fall ein HID der richtigen Sorte eingesteckt wurde</para>
		/// <param name="m">Message-Parameter</param>
		internal void OnDeviceChange(Message m)
		{
			Debug.WriteLine("WM_DEVICECHANGE");
			try
			{
				Int32 i;

				//if a device is attached
				if (m.WParam.ToInt32() == DeviceManagement.DBT_DEVICEARRIVAL)
				{
					Debug.WriteLine("Ein HID-Gerät wurde angesteckt.");
					//if any HIDs found, then get device info and flag device as attached
					for (i = 0; i <= m_DeviceArray.Count - 1; i++)
					{
						//HID found, device info and flag as attached
						if (m_DeviceManagement.DeviceNameMatch(m, m_DeviceArray[i].DevicePathName))
						{
							// Read-modify-write of the struct copy; assigning it back through the
							// indexer is what updates the stored entry.
							m_Device = m_DeviceArray[i];
							//flag device as attached
							m_Device.DeviceAttached = true;
							m_DeviceArray[i] = m_Device;
							//notify main form
							if (HidDeviceAttached != null) HidDeviceAttached(i, m_DeviceArray[i].DevicePathName);
							Debug.WriteLine("Das angesteckte HID-Gerät ist eines unserer Geräte.");
						}
					}
				}
				else
				{
					//If a device has been removed.
					if (m.WParam.ToInt32() == DeviceManagement.DBT_DEVICEREMOVECOMPLETE)
					{
						Debug.WriteLine("Ein HID-Gerät wurde entfernt.");
						//If any HIDs found then flag them as being detached.
						for (i = 0; i <= m_DeviceArray.Count - 1; i++)
						{
							//HID found, flag as detached
							if (m_DeviceManagement.DeviceNameMatch(m, m_DeviceArray[i].DevicePathName))
							{
								m_Device = m_DeviceArray[i];
								m_Device.DeviceAttached = false;
								m_DeviceArray[i] = m_Device;
								if (HidDeviceRemoved != null) HidDeviceRemoved(i, m_DeviceArray[i].DevicePathName);
								// flag control and notify user
								m_AnyOfMyDeviceDetected = false;
								Debug.WriteLine("Das entfernte HID-Gerät ist eines unserer Geräte.");
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(Name, e);
				throw;
			}
		}

		/// <summary>
		/// Sucht die verfügbaren HIDs und prüft ob einer der gefundenen HIDs der gesuchte ist.
		/// </summary>
		/// <returns>True wenn ein unterstüzter Device gefunden wurde, ansonsten false.</returns>
		private bool FindTheHids()
		{
			bool myDevicePathNameDetected = false;
			String[] DevicePathName = new String[128];
			String functionClassDeviceName = null;
			Guid HidGuid = new Guid();
			int Count = 0;
			int Result = 0;
			FileIOApiDeclarations.SECURITY_ATTRIBUTES PSecurityAttributes =
				new FileIOApiDeclarations.SECURITY_ATTRIBUTES();
			bool refresh;

			//HIDD_ATTRIBUTES zwischenstruktur
			HidApiDeclarations.HIDD_ATTRIBUTES TempAttributes;

			try
			{
				//control busy
				m_ControlBusy = true;

				//clear array of devices from previous enumerations
				m_DeviceArray.Clear();

				//clear any previous device detected state
				m_AnyOfMyDeviceDetected = false;

				//first clear any prior objects
				HidGuid = Guid.Empty;

				//clear flag for any device found
				m_AnyOfMyDeviceDetected = false;

				//create a structure for the security attributes
				PSecurityAttributes.lpSecurityDescriptor = 0;
				PSecurityAttributes.bInheritHandle = Convert.ToInt32(true);
				PSecurityAttributes.nLength = Marshal.SizeOf(PSecurityAttributes);

				//get the required GUID from Windows
				HidApiDeclarations.HidD_GetHidGuid(ref HidGuid);
				// Functionsklasse = String
				functionClassDeviceName = HidGuid.ToString();

				//and get an array populated with device paths for all devices that are using that GUID
				myDevicePathNameDetected = m_DeviceManagement.FindDeviceFromGuid(HidGuid, ref DevicePathName);
				if (myDevicePathNameDetected)
				{ //devices with that GUID found
					// Loops over the whole 128 slot array. Slots left empty by FindDeviceFromGuid
					// go to CreateFile and count as a failed open.
					for (Count = 0; Count < DevicePathName.GetLength(0); Count++)
					{
						m_Device.DeviceHandle = FileIOApiDeclarations.CreateFile(DevicePathName[Count],
							(FileIOApiDeclarations.GENERIC_READ | FileIOApiDeclarations.GENERIC_WRITE),
							FileIOApiDeclarations.FILE_SHARE_READ | FileIOApiDeclarations.FILE_SHARE_WRITE,
							ref PSecurityAttributes,
							FileIOApiDeclarations.OPEN_EXISTING,
							0, 0);

						if (m_Device.DeviceHandle != FileIOApiDeclarations.INVALID_HANDLE_VALUE)
						{
							//set size vital für das Parsen!
							m_HID.DeviceAttributes.Size = Marshal.SizeOf(m_HID.DeviceAttributes); //ok

							//get VID and PID to see if we have what we are looking for
							TempAttributes = m_HID.DeviceAttributes;
							// The Size field must be set before HidD_GetAttributes, which is why
							// it is assigned just above; a non-zero result means the structure was
							// filled in.
							Result = HidApiDeclarations.HidD_GetAttributes(m_Device.DeviceHandle, ref TempAttributes);
							//if success then the structure is filled with the device's information
							if (Result != 0)
							{
								m_HID.DeviceAttributes = TempAttributes;
								Debug.WriteLine("  HIDD_ATTRIBUTES Struktur ohne Fehler gefllt.");
								Debug.WriteLine("  Struktur Größe: " + m_HID.DeviceAttributes.Size);
								Debug.WriteLine("  Vendor ID: " + TempAttributes.VendorID.ToString("X"));
								Debug.WriteLine("  Product ID: " + TempAttributes.ProductID.ToString("X"));
								Debug.WriteLine("  Versions Nummer: " + TempAttributes.VersionNumber.ToString("X"));

								//do the Vender IDs match the HID we are looking for? This is better than just assuming there is only one HID
								// device in the system or that the HID you want is the first one, or any of the other assumptions
								// you could make.
								refresh = false;
								// refresh ensures a device is added only once even if its PID
								// appears several times in m_PIDArray.
								for (int i = 0; i <= m_PIDArray.Count - 1; i++)
								{//Durchlaufe alle gesetzten PIDs und suche passende Geräte raus.
									//Vendor and product IDs match those in the m_PIDArray
									if ((m_HID.DeviceAttributes.VendorID == (ushort)m_VID) &&
										(m_HID.DeviceAttributes.ProductID == Convert.ToInt32(m_PIDArray[i])) &&
										(refresh == false))
									{
										m_Device.DevicePathName = DevicePathName[Count];
										m_Device.DevicePID = m_PIDArray[i];
										m_Device.DeviceVID = (ACVID)m_HID.DeviceAttributes.VendorID;
										m_Device.DeviceAttached = true;
										m_DeviceArray.Add(m_Device);
										//raise flag to indicate we found at least 1 device we were looking for
										m_AnyOfMyDeviceDetected = true;
										refresh = true;
										Debug.WriteLine("  Eines unserer Geräte gefunden.");
										Debug.WriteLine("  Vendor ID= " + m_HID.DeviceAttributes.ProductID.ToString("X"));
									}
								}

								// Handles of HIDs that match none of our PIDs are closed here.
								// Matching handles stay open and are stored in m_DeviceArray until
								// Shutdown.
								if (refresh == false)
								{
									Result = FileIOApiDeclarations.CloseHandle(m_Device.DeviceHandle);
								}
							}
							else
							{
								Debug.WriteLine("  Fehler beim füllen der HIDD_ATTRIBUTES Struktur.");
								m_AnyOfMyDeviceDetected = false;
								Result = FileIOApiDeclarations.CloseHandle(m_Device.DeviceHandle);
							}
						}
					}
				}

				if (m_AnyOfMyDeviceDetected)
				{
					// Notifications are registered once, using the path of the first found device
					// and the HID class GUID; the arrival and removal handlers then match every
					// stored path.
					m_Device = m_DeviceArray[0];

					//register to receive notifications
					refresh = m_DeviceManagement.RegisterForDeviceNotifications(m_Device.DevicePathName, Handle, HidGuid, ref m_DeviceNotificationHandle);

					Debug.WriteLine("Registrierung für Abzieh-/Ansteck- Events = " + refresh);

					for (int DeviceIndex = 0; DeviceIndex <= m_DeviceArray.Count - 1; DeviceIndex++)
					{
						m_Device = m_DeviceArray[DeviceIndex];

						//get a device's capabilities
						m_HID.Capabilities = m_HID.GetDeviceCapabilities(m_Device.DeviceHandle);

						//get the Input and Output report byte lengths
						m_Device.DeviceInputReportByteLength = m_HID.Capabilities.InputReportByteLength;
						m_Device.DeviceOutputReportByteLength = m_HID.Capabilities.OutputReportByteLength;
						m_Device.DeviceFeatureReportByteLength = m_HID.Capabilities.FeatureReportByteLength;

						// The overlapped read handle and the buffer count are set up only when
						// registration succeeded. Otherwise DeviceReadHandle stays 0 and no async
						// reads are possible.
						if (refresh)
						{  //if the registration for notifications succeeded

							//get the number of input buffers
							m_Device.DeviceReadBuffer = GetInputReportBufferSize(m_Device.DeviceHandle);

							//create a file object to use for reading
							m_Device.DeviceReadHandle = FileIOApiDeclarations.CreateFile(m_Device.DevicePathName,
								FileIOApiDeclarations.GENERIC_READ | FileIOApiDeclarations.GENERIC_WRITE,
								FileIOApiDeclarations.FILE_SHARE_READ | FileIOApiDeclarations.FILE_SHARE_WRITE,
								ref PSecurityAttributes,
								FileIOApiDeclarations.OPEN_EXISTING,
								FileIOApiDeclarations.FILE_FLAG_OVERLAPPED, 0);

							//flush any waiting reports in the input buffer. (may be outdated reports)
							m_HID.FlushQueue(m_Device.DeviceReadHandle);
						}
						//write the device to the control structure
						m_DeviceArray[DeviceIndex] = m_Device;
					}
				}
				else
				{
					Debug.WriteLine(" Kein passendes Gerät gefunden.");
				}
				m_ControlBusy = false;

				// Raised on success whether or not a device was found, so listeners also see an
				// empty list.
				if (HidDeviceListChanged != null) HidDeviceListChanged(m_DeviceArray);

				return m_AnyOfMyDeviceDetected;
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(Name, e);
				// On an exception m_ControlBusy stays true, which blocks later reads and writes
				// until a new enumeration completes.
				return false;
			}
		}

		/// <summary>
		/// Gibt die aktuelle Eingabe-Puffergröße zurück.
		/// </summary>
		/// <param name="HIDHandle">USB Geräteadressierungs Handle</param>
		/// <returns>Anzahl der Eingabe-Puffer, bei Fehler 0.</returns>
		private Int32 GetInputReportBufferSize(object HIDHandle)
		{
			Int32 LocBufferSize = 0;

			try
			{
				m_HID.GetNumberOfInputBuffers(Convert.ToInt32(HIDHandle), ref LocBufferSize);

				return LocBufferSize;
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(Name, e);
			}

			return 0;
		}

		/// <summary>
		/// Asynchronous read from the device.<para>
		/// Reads data from a Link using overlapped I/O</para>
		/// </summary>
		/// <param name="HIDHandle">Handle of the device.</param>
		/// <param name="ReadHandle">Read handle of the device.</param>
		/// <param name="InputReportByteLength">Length of the input report in bytes.</param>
		private void ExchangeInputReports(Int32 HIDHandle, Int32 ReadHandle, Int32 InputReportByteLength)
		{
			Byte[] PmReadBuffer = null;
			bool PmSuccess = false;

			try
			{
				//Create the report buffer with the correct size
				PmReadBuffer = new Byte[InputReportByteLength];

				Hid.InputReport input = new Hid.InputReport();

				//Instatiate the delegate method
				ReadInputReportDelegate myDelegate = new ReadInputReportDelegate(input.Read);
				//Call the delegate method
				myDelegate.BeginInvoke(ReadHandle, HIDHandle, ref m_AnyOfMyDeviceDetected, ref PmReadBuffer, ref PmSuccess,
					new AsyncCallback(GetInputReportData), myDelegate);

			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(Name, e);
				throw;
			}
		}

		/// <summary>
		/// Sends an Output report to the device.
		/// </summary>
		/// <param name="HIDHandle">Handle of the device.</param>
		/// <param name="OutputReportByteLength">Length of the output report in bytes.</param>
		/// <param name="Buffer">Byte array containing the report to send.</param>
		private void ExchangeOutputReports(Int32 HIDHandle, Int32 OutputReportByteLength, Byte[] Buffer)
		{
			Boolean Success = false;

			try
			{
				m_ControlBusy = true;

				// Copied so the caller's array isn't held or changed while the report is written.
				m_OutputReportBuffer = new Byte[Buffer.Length];
				//copy ref
				Buffer.CopyTo(m_OutputReportBuffer, 0);

				Hid.OutputReport oReport = new Hid.OutputReport();
				Success = oReport.Write(m_OutputReportBuffer, HIDHandle);

				if (Success)
				{
					Debug.WriteLine(" An Output report has been written.");
					Debug.WriteLine(" Output Report ID: " + m_OutputReportBuffer[0]);
					Debug.WriteLine(" Output Report Data:");
				}
				else
				{
					Debug.WriteLine("The attempt to write an Output report has failed.");
				}

				Debug.WriteLine(" Output Report ID: " + m_OutputReportBuffer[0]);
				Debug.WriteLine(" Output Report Data:");
				
				m_ControlBusy = false;
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(Name, e);
				throw;
			}
		}

		/// <summary>
		///  Retrieves data that the device sent in an Input report.
		///  </summary>
		/// <param name="ar">Result of the asynchronous read.</param>
		private void GetInputReportData(IAsyncResult ar)
		{
			Boolean PmSuccess = false;

			try
			{
				//get a reference to the delegate from the IAsyncResult object's AsyncState property so
				//we can call EndInvoke.
				ReadInputReportDelegate myDelegate = (ReadInputReportDelegate)ar.AsyncState;

				// EndInvoke copies the ref results back into m_InputReportBuffer and
				// m_AnyOfMyDeviceDetected, so the read buffer belongs to the field only from this
				// point on.
				myDelegate.EndInvoke(ref m_AnyOfMyDeviceDetected, ref m_InputReportBuffer, ref PmSuccess, ar);

				if (ar.IsCompleted & PmSuccess)
				{
					Encoding enc = Encoding.GetEncoding(1252);
					// Skips byte 0, which holds the report ID, and decodes the rest with code page
					// 1252, one character per byte. A 65 byte report gives a 64 character string.
					String InReportDataString = enc.GetString(m_InputReportBuffer, 1, m_InputReportBuffer.Length - 1);

					Debug.WriteLine("An Input report has been read.");
					Debug.WriteLine(" Input Report ID: " + m_InputReportBuffer[0]);
					Debug.WriteLine(" Input Report Data:");

					Debug.WriteLine(InReportDataString.Replace(Convert.ToChar(0x00), ' '));

					// Copy, change, write back: myDeviceStruct is a struct, so changing the value
					// returned by the indexer would not update the stored entry.
					myDeviceStruct device = m_DeviceArray[m_ReadDevice];
					device.DeviceInputBuffer = InReportDataString;
					device.DeviceNewDataArrived = true;
					device.DeviceInputBufferRaw = new byte[m_InputReportBuffer.Length];
					m_InputReportBuffer.CopyTo(device.DeviceInputBufferRaw, 0);
					// A separate copy goes to the raw event so that handlers can't change the
					// array kept in DeviceInputBufferRaw.
					byte[] TempBytes = new byte[m_InputReportBuffer.Length];
					m_InputReportBuffer.CopyTo(TempBytes, 0);
					m_DeviceArray[m_ReadDevice] = device;
					m_ControlBusy = false;
					if ((HidDeviceDataReceived != null) && (!m_HidLockReviceEvent)) HidDeviceDataReceived(m_ReadDevice, InReportDataString, true);
					if ((HidDeviceRawDataReceived != null) && (!m_HidLockReviceEvent)) HidDeviceRawDataReceived(m_ReadDevice, TempBytes, true);
				}
				else
				{
					// Busy is cleared before the events are raised, so a handler can start the
					// next read right away.
					m_ControlBusy = false;
					if ((HidDeviceDataReceived != null) && (!m_HidLockReviceEvent)) HidDeviceDataReceived(m_ReadDevice, null, false);
					if ((HidDeviceRawDataReceived != null) && (!m_HidLockReviceEvent)) HidDeviceRawDataReceived(m_ReadDevice, null, false);
					Debug.Write("The attempt to read an Input report has failed");
				}
			}
			catch (Exception e)
			{
				//Fehlerausgabe; not thrown again: this runs on a thread-pool thread, where an
				// exception would end the process
				HandleException(Name, e);
			}
		}

		/// <summary>
		/// Schließt alle internen HIDs mit <see cref="FileIOApiDeclarations.CloseHandle"/>.
		/// </summary>
		private void Shutdown()
		{
			Int32 i;
			try
			{
				for (i = 0; i <= m_DeviceArray.Count - 1; i++)
				{
					//Geräte abmelden.
					if (m_DeviceArray[i].DeviceHandle != 0)
					{
						FileIOApiDeclarations.CloseHandle(m_DeviceArray[i].DeviceHandle);
					}
					if (m_DeviceArray[i].DeviceReadHandle != 0)
					{
						FileIOApiDeclarations.CloseHandle(m_DeviceArray[i].DeviceReadHandle);
					}
				}

				m_DeviceManagement.StopReceivingDeviceNotifications(m_DeviceNotificationHandle);
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(Name, e);
				throw;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Initialisiert alle HIDs ( suche nach Geräten)
		/// </summary>
		/// <returns>True wenn ein unterstütztes Gerät gefunden wurde, ansonsten false.</returns>
		public bool HidInit()
		{
			try
			{
				FindTheHids();
				return m_AnyOfMyDeviceDetected;
			}
			catch (Exception e)
			{
				HandleException(Name, e);
			}
			return (false);
		}

		/// <summary>
		/// Ruft die <see cref="Shutdown"/> Methode auf, um alle Geräte abzumelden.
		/// </summary>
		/// <returns>True bei Erfolg, ansonsten false.</returns>
		public bool HidShutdown()
		{
			try
			{
				// Shutdown runs while devices are stored, also after a removal event cleared the
				// flag.
				if (m_DeviceArray.Count > 0)
				{
					Shutdown();
				}
				return (true);
			}
			catch (Exception e)
			{
				HandleException(Name, e);
			}
			return (false);
		}

		/// <summary>
		/// Ruft <see cref="Shutdown"/> Methode auf und meldet alle gefundenen Geräte ab.<para>
		/// Danach erfolgt ein Suchlauf <see cref="FindTheHids"/> mit automatischer Registrierung der noch vorhandenen Geräte.</para>
		/// </summary>
		/// <returns>True bei Erfolg, ansonsten false.</returns>
		public bool HidReset()
		{
			try
			{
				if (m_DeviceArray.Count > 0)
				{
					Shutdown();
				}
				FindTheHids();
				return true;
			}
			catch (Exception e)
			{
				HandleException(Name, e);
				return false;
			}
		}
		/// <summary>
		/// Setzt die Größe des Eingabepuffers, des Silabs-USBs-ICs.
		/// </summary>
		/// <param name="DeviceIndex">Index des Gerätes (0..n, ansonsten wird 0 verwendet).</param>
		/// <param name="Value">Puffergröße in Bytes.</param>
		/// <returns>True bei Erfolg, ansonsten false.</returns>
		public bool HidSetInputBuffer(int DeviceIndex, int Value)
		{
			bool Success = false;
			try
			{
				// With no device, this triggers an enumeration and still returns false, so the
				// caller has to retry.
				if (!m_AnyOfMyDeviceDetected)
				{
					m_AnyOfMyDeviceDetected = FindTheHids();
					return false;
				}
				if (DeviceIndex < m_DeviceArray.Count && !m_ControlBusy)
				{
					m_Device = m_DeviceArray[DeviceIndex];
					Success = m_HID.SetNumberOfInputBuffers(m_Device.DeviceHandle, Value);
					if (Success)
					{
						m_Device.DeviceReadBuffer = HidGetInputBuffer(DeviceIndex);
						// Reads the count back to confirm it, since the device may accept a
						// different number of buffers.
						if (m_Device.DeviceReadBuffer != Value)
						{
							Success = false;
						}
						m_DeviceArray[DeviceIndex] = m_Device;
					}
					else
					{
						Success = false;
					}
				}
				else
				{
					Success = false;
				}
				return (Success);
			}
			catch (Exception e)
			{
				HandleException(Name, e);
			}
			return (false);
		}

		/// <summary>
		/// Liest die Größe des Eingabepuffers des Silabs-USBs-ICs aus.
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <returns>Größe des verwendenden Puffers.</returns>
		public Int32 HidGetInputBuffer(Int32 DeviceIndex)
		{
			try
			{
				int size = 0;

				if (!m_AnyOfMyDeviceDetected)
				{
					m_AnyOfMyDeviceDetected = FindTheHids();
					// Convert.ToInt32(false) is 0, the same value used for "not available".
					return (Convert.ToInt32(false));
				}
				// Indices outside the range return 0; negative indices are not checked and will
				// throw inside the try.
				if (!(DeviceIndex >= m_DeviceArray.Count))
				{
					m_HID.GetNumberOfInputBuffers(m_DeviceArray[DeviceIndex].DeviceHandle, ref size);
					return size;
				}
			}
			catch (Exception e)
			{
				HandleException(Name, e);
			}
			return (0);
		}

		/// <summary>
		/// Löscht die Eingabe-Puffer, mit <see cref="Hid.FlushQueue"/>.
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <returns>True bei Erfolg, ansonsten false.</returns>
		public bool HidClearInputBuffer(Int32 DeviceIndex)
		{
			try
			{
				if (!m_AnyOfMyDeviceDetected)
				{
					m_AnyOfMyDeviceDetected = FindTheHids();
					return (false);
				}
				if (!(DeviceIndex >= m_DeviceArray.Count))
				{
					m_Device = m_DeviceArray[DeviceIndex];
					m_HID.FlushQueue(m_Device.DeviceReadHandle);
					return true;
				}
				else
				{
					return (false);
				}
			}
			catch (Exception e)
			{
				HandleException(Name, e);
			}
			return (false);
		}

		/// <summary>
		/// Erzeugt Leseanforderungen für einen bestimmten Geräteindex ( 0..n, ansonsten verwendet diese Methode 0).
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <returns>True bei Erfolg, ansonsten false.</returns>
		/// <remarks>
		/// Die Daten des USB-Ports wird im Event HidDeviceDataReceived gemeldet.
		/// </remarks>
		public bool HidReadFromDevice(Int32 DeviceIndex)
		{
			try
			{

				if (!m_AnyOfMyDeviceDetected)
				{
					m_AnyOfMyDeviceDetected = FindTheHids();
					return false;
				}
				if ((DeviceIndex < m_DeviceArray.Count) && (!m_ControlBusy))
				{
					// Set before the async read starts and cleared only in GetInputReportData, so
					// HidDirectRead* can wait on it until the callback has run.
					m_ControlBusy = true;
					// Stored in a field because the async completion callback has no other way to
					// learn which device it belongs to; only one read may be pending at a time.
					m_ReadDevice = DeviceIndex;
					ExchangeInputReports(m_DeviceArray[DeviceIndex].DeviceHandle, m_DeviceArray[DeviceIndex].DeviceReadHandle, m_DeviceArray[DeviceIndex].DeviceInputReportByteLength);
					return (true);
				}
				else
				{
					return (false);
				}
			}
			catch (Exception e)
			{
				HandleException(Name, e);
				return (false);
			}

		}
		/// <summary>
		/// Liest die Daten im Eingangspuffer und Rückgabe als String.
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <param name="Success">True bei Erfolg, ansonsten false.</param>
		/// <returns>Buffer als Text, bei Fehler NULL.</returns>
		public string HidDirectReadFromDevice(int DeviceIndex, ref bool Success)
		{
			// On an invalid index, a busy control or no device found, HidReadFromDevice returns
			// false without starting a read.
			Success = HidReadFromDevice(DeviceIndex);
			// wait for the end of th aync read
			do { System.Threading.Thread.Sleep(1); } while (m_ControlBusy);

			if (!Success)
			{
				return (null);
			}
			else
				return (DeviceArray[DeviceIndex].DeviceInputBuffer);
		}
		/// <summary>
		/// Liest die Daten im Eingangspuffer und Rückgabe als Byte-Array.
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <param name="Success">True bei Erfolg, ansonsten false.</param>
		/// <returns>Buffer als Byte-Array, bei Fehler NULL.</returns>
		public byte[] HidDirectReadBytesFromDevice(int DeviceIndex, ref bool Success)
		{
			Success = HidReadFromDevice(DeviceIndex);
			// wait for the end of th aync read
			do { System.Threading.Thread.Sleep(1); } while (m_ControlBusy);
			
			if (!Success)
			{
				return (null);
			}
			else
				return (DeviceArray[DeviceIndex].DeviceInputBufferRaw);
		}

		#region HidWriteToDevice
		/// <summary>
		/// Schreibt einen Text an einen bestimmten Ausgabe-Puffer und
		/// löst vorher das Event <see cref="HidDeviceSendBeginn"/> aus und
		/// nachher das Event <see cref="HidDeviceSendEnd"/>.
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <param name="WriteString">Zufügender Text.</param>
		/// <returns>True bei Erfolg, ansonsten false.</returns>
		public bool HidWriteToDevice(int DeviceIndex, String WriteString)
		{
			Byte[] myBuf;
			Int32 z;
			Encoding enc;


			// send beginnen vor die try-catch propfen
			if (HidDeviceSendBeginn != null) HidDeviceSendBeginn();

			try
			{
				if (!m_AnyOfMyDeviceDetected)
				{
					m_AnyOfMyDeviceDetected = FindTheHids();
					if (HidDeviceSendEnd != null) HidDeviceSendEnd();
					return false;
				}
				if (DeviceIndex < m_DeviceArray.Count && !m_ControlBusy)
				{
					myBuf = new byte[m_DeviceArray[DeviceIndex].DeviceOutputReportByteLength];

					// fillup
					z = m_DeviceArray[DeviceIndex].DeviceOutputReportByteLength;
					// Pads with the fill character up to the full report length so that the
					// GetBytes call below never reads past the end of the string. A string longer
					// than the report is cut off by that call rather than here.
					while (WriteString.Length < z)
					{
						WriteString += (char)m_HidFillData;
					}

					//Clear the buffer
					myBuf[0] = 0;

					//And put the data of the string on the Output report in the correct locations
					//One character per byte
					enc = Encoding.GetEncoding(1252);
					// Only z - 1 characters are encoded, starting at byte 1, so the string fills
					// exactly the report body after the report ID byte. Example: an output length
					// of 65 takes 64 characters into bytes 1 to 64. Code page 1252 gives one byte
					// per character, so the character count equals the byte count.
					enc.GetBytes(WriteString, 0, z - 1, myBuf, 1);

					//Send the report
					ExchangeOutputReports(m_DeviceArray[DeviceIndex].DeviceHandle, m_DeviceArray[DeviceIndex].DeviceOutputReportByteLength, myBuf);
					if (HidDeviceSendEnd != null) HidDeviceSendEnd();
					return (true);
				}
				else
				{
					if (HidDeviceSendEnd != null) HidDeviceSendEnd();
					return (false);
				}
			}
			catch (Exception e)
			{
				HandleException(Name, e);
				if (HidDeviceSendEnd != null) HidDeviceSendEnd();
			}
			return false;
		}


		/// <summary>
		/// Schreibt Bytes an einen bestimmten Ausgabe-Puffer.
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <param name="Buffer">Byte-Array für das Gerät.</param>
		/// <returns>True bei Erfolg, ansonsten false.</returns>
		public bool HidWriteToDevice(int DeviceIndex, Byte[] Buffer)
		{
			Byte[] myBuf;
			Int32 a;


			// send beginnen vor die try-catch propfen
			if (HidDeviceSendBeginn != null) HidDeviceSendBeginn();

			try
			{
				if (!m_AnyOfMyDeviceDetected)
				{
					m_AnyOfMyDeviceDetected = FindTheHids();
					if (HidDeviceSendEnd != null) HidDeviceSendEnd();
					return (false);
				}
				if ((DeviceIndex < m_DeviceArray.Count) && (!m_ControlBusy))
				{
					myBuf = new byte[m_DeviceArray[DeviceIndex].DeviceOutputReportByteLength];
					
					//Clear the buffer
					myBuf[0] = 0; //Report ID

					a = 1;
					while (a < (myBuf.Length))
					{
						// fill up to device out report byte length
						if (a - 1 < Buffer.Length)
							myBuf[a] = Buffer[a - 1];
						else
							myBuf[a] = m_HidFillData;
						a++;
					}

					//Send the report
					ExchangeOutputReports(m_DeviceArray[DeviceIndex].DeviceHandle, m_DeviceArray[DeviceIndex].DeviceOutputReportByteLength, myBuf);
					if (HidDeviceSendEnd != null) HidDeviceSendEnd();
					return (true);
				}
				else
				{
					if (HidDeviceSendEnd != null) HidDeviceSendEnd();
					return (false);
				}
			}
			catch (Exception e)
			{
				HandleException(Name, e);
				if (HidDeviceSendEnd != null) HidDeviceSendEnd();
			}
			return false;
		}


		#endregion //HidWriteToDevice

		#region HidFeature


		/// <summary>
		/// Sends a Feature report to the device.
		/// </summary>
		/// <param name="buffer">Sendebuffer, Byte-Array</param>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <param name="ReportNumber">Identifiziere den Report</param>
		public bool HidSetFeatureReport(ref byte[] buffer, int DeviceIndex, byte ReportNumber)
		{
			bool success = false;
			try
			{
				byte[] myBuf;
				Hid.OutFeatureReport outfeat = new Hid.OutFeatureReport();
				// The length is that of the device addressed by DeviceIndex.
				if (m_DeviceArray[DeviceIndex].DeviceFeatureReportByteLength > 0)
				{
					myBuf = new byte[m_DeviceArray[DeviceIndex].DeviceFeatureReportByteLength];

					//The first byte is the report number
					myBuf[0] = ReportNumber;

					//Gefülltes Buffer dier an das Gerät gesendet werden sollen
					int z = 1;
					while (z < myBuf.Length)
					{
						// fill up to device out report byte length
						if (z < buffer.Length)
							myBuf[z] = buffer[z];
						else
							myBuf[z] = 0;
						z++;
					}

					// send feature report
					success = outfeat.Write(myBuf, m_DeviceArray[DeviceIndex].DeviceHandle);
					if (success)
					{
						Debug.WriteLine("A Feature report has been written.");
						Debug.WriteLine(" Feature Report ID: " + myBuf[0]);
					}
					else
					{
						Debug.WriteLine("The attempt to write a Feature report has failed.");
					}
				}
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(this.Name + ":" + System.Reflection.MethodBase.GetCurrentMethod(), e);
			}
			// Cleared unconditionally, even though this method never sets busy, so it also ends a
			// busy state started by other calls.
			m_ControlBusy = false;
			return (success);
		}

		/// <summary>
		/// Requests a Feature report from the device.
		/// </summary>
		/// <param name="buffer">Empfangsbuffer, Byte-Array</param>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <param name="ReportNumber">Identifiziere den Report</param>
		public bool HidGetFeatureReport(ref byte[] buffer, int DeviceIndex, byte ReportNumber)
		{
			Byte[] myBuf;
			bool Result = false;

			// hard coded
			bool waitonhid = true;

			// control busy; a read that was pending stays busy afterwards, so the async worker does
			// not end it
			bool wasBusy = m_ControlBusy;
			m_ControlBusy = true;

			try
			{
				Hid.InFeatureReport inFeat = new Hid.InFeatureReport();
				if (m_DeviceArray[DeviceIndex].DeviceFeatureReportByteLength > 0)
				{
					// The length is that of the device addressed by DeviceIndex, and on success
					// the caller's buffer is replaced by this array, whatever its earlier length.
					myBuf = new byte[m_DeviceArray[DeviceIndex].DeviceFeatureReportByteLength];

					//The first byte is the report number
					myBuf[0] = ReportNumber;

					inFeat.Read(m_DeviceArray[DeviceIndex].DeviceReadHandle,
						m_DeviceArray[DeviceIndex].DeviceHandle,
						ref waitonhid, ref myBuf, ref Result);

					if (Result)
					{
						buffer = myBuf;
						Debug.WriteLine("A Feature report has been read.");
						Debug.WriteLine(" Feature Report ID: " + myBuf[0]);
					}
					else
					{
						Debug.WriteLine("The attempt to read a Feature report has failed.");
					}
				}
				else
				{
					Debug.WriteLine("The HID doesn't have a a Feature report.");
				}
			}
			catch (Exception e)
			{
				//Fehlerausgabe
				HandleException(this.Name + ":" + System.Reflection.MethodBase.GetCurrentMethod(), e);
			}
			m_ControlBusy = wasBusy;
			return (Result);
		}
		#endregion //HidFeature

		#region Async FeatureRecive
		/// <summary>
		/// Letura de USB de forma asincrona
		/// </summary>
		/// <param name="DeviceIndex">Index auf das Gerät (0..n, ansonsten verwendet diese Methode 0).</param>
		/// <param name="reportId">Report-Ids</param>
		/// <returns>True wenn der Hintergrund-Job gestartet wurde, ansonsten false.</returns>
		public bool HidGetFeatureReportAsync(Int32[] DeviceIndex, Int32[] reportId)
		{
			bool result;
			if (bgWorker.IsBusy)
				result = false; // ausstieg da gerade gelesen wird.
			else
			{
				// RunWorkerAsync throws if the worker is already running; the IsBusy check above
				// prevents that for calls made from this thread.
				bgWorker.RunWorkerAsync(new WorkInfo(DeviceIndex, reportId));

				result = true;
			}
			// Das return() signalisiert das der Hintergrund-Job
			// erfolgreich gestartet wurde. Auslesen der Daten
			// später im Event 'featureReciveCompleted'
			return (result);
		}

		/// <summary>
		/// Die Methode wird ausgeführt wenn die Hintergrundthread-Arbeit
		/// getan ist. Hier wird die GUI-Oberfläche geupdated, denn dies 
		/// kann nur in dieser Arbeitsmethode gefahrlos gemacht werden.
		/// </summary>
		private void featureReciveCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			int i;

			// errechne die Liste für Events
			FeatureReportResult[] results = (FeatureReportResult[])e.Result;
			// Maps the worker results one to one into the public event structure, in the order of
			// the requested device indices.
			FeatureReciveEventData[] eventData = new FeatureReciveEventData[results.Length];

			for (i = 0; i < eventData.Length; i++)
			{
				eventData[i] = new FeatureReciveEventData();
				eventData[i].buffer = results[i].buffer;
				eventData[i].dataValid = results[i].result;
				eventData[i].deviceId = results[i].deviceId;
				eventData[i].reportId = results[i].reportId;
			}

			// Raised from RunWorkerCompleted, which runs on the thread that started the worker
			// when that thread has a synchronization context, as the UI thread does.
			if ((HidFeatureRecivce != null) && (!m_HidLockReviceEvent)) HidFeatureRecivce(eventData);
		}
		#endregion //Async FeatureRecive

		#region Worker Threads
		/// <summary>
		/// Starten der Hintergrundarbeit (BackgroundWorker - Thread):
		/// Führt die langwierige Arbeit im Hintergrund aus ohne die GUI zu blockieren.
		/// </summary>
		private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			WorkInfo info = (WorkInfo)e.Argument;
			// the worker Class handles the actual Jobs
			MyWorkerClass WorkerObj = new MyWorkerClass(info, bgWorker, this);
			// get USB data At this point the work put in the
			// constructor is executed in background
			e.Result = WorkerObj.GetReport();
		}
		/// <summary>
		/// Ergebnessklasse vom Asyncronen lesen von USB
		/// </summary>
		private class FeatureReportResult
		{
			public int deviceId = -1;
			public int reportId = -1;
			public byte[] buffer = null;
			public bool result = false;
		}
		/// <summary>
		/// Klasse für die informationen zum Job
		/// </summary>
		private class WorkInfo
		{
			/// <summary>Geräte-Index (Zugriff: public)</summary>
			public int[] deviceId;
			/// <summary>Report-Id (Zugriff: public)</summary>
			public int[] reportId;
			/// <summary>
			/// Initialisiert eine neue Instanz der <see cref="WorkInfo"/> Klasse.
			/// </summary>
			/// <param name="device">Geräte-Index</param>
			/// <param name="report">Report-Id</param>
			public WorkInfo(int[] device, int[] report)
			{
				deviceId = device;
				reportId = report;
			}
		}
		/// <summary>
		/// Klasse für asyncrones lesen
		/// </summary>
		private class MyWorkerClass
		{
			/// <summary>Geräte-Index (Zugriff: package-share)</summary>
			public int[] device;
			/// <summary>Report-Id (Zugriff: package-share)</summary>
			public int[] report;

			//Background-Worker Instanz
			private BackgroundWorker bgWorker = null;
			//USB hid instanz
			private HidControl hid = null;


			/// <summary>
			/// Initialisiert eine neue Instanz der <see cref="MyWorkerClass"/> Klasse.
			/// </summary>
			/// <param name="info">WorkInfo Instanz</param>
			/// <param name="bw">BackgroundWorker Instanz</param>
			/// <param name="usb">HidControl Instanz</param>
			public MyWorkerClass(WorkInfo info, BackgroundWorker bw, HidControl usb)
			{
				// hier auspacken
				device = info.deviceId;
				report = info.reportId;

				bgWorker = bw;
				hid = usb;
			}
			/// <summary>
			/// Gibt die Rohdaten zurück.
			/// </summary>
			/// <returns>Ergebnisse der Feature-Report-Lesevorgänge.</returns>
			public FeatureReportResult[] GetReport()
			{
				int i;
				// One result per entry of device, and report is indexed in step with it, so both
				// arrays must have the same length or report[i] goes out of range.
				FeatureReportResult[] data = new FeatureReportResult[device.Length];

				for (i = 0; i < data.Length; i++)
				{
					data[i] = new FeatureReportResult();
					// This 255 byte array is only a placeholder. HidGetFeatureReport replaces it
					// with a report length array on success and leaves it untouched on failure.
					data[i].buffer = new byte[255];
					data[i].deviceId = device[i];
					data[i].reportId = report[i];
					// Runs on the BackgroundWorker thread and calls straight into the control, so
					// the read and the m_ControlBusy changes happen off the UI thread.
					data[i].result = hid.HidGetFeatureReport(ref data[i].buffer, data[i].deviceId, (byte)data[i].reportId);
				}

				return data;
			}
		}
		#endregion //Worker Threads

		#region HandleException
		/// <summary>
		/// Exception handler with message box output.
		/// </summary>
		/// <param name="moduleName">Name of the method.</param>
		/// <param name="e">System.Execption</param>
		public static void HandleException(String moduleName, System.Exception e)
		{
			System.String sExceptionText = null;
			System.String sMsgText = null;

			try
			{
				// TargetSite can be null for some exceptions, which would throw inside this
				// handler.
				sExceptionText = "Exception: " + e.Message + "\nModule: " + moduleName + "\nMethod: " + e.TargetSite.Name;
				sMsgText = "USB - HID Control Exception";

				//Meldungsfenster ausgeben
				MessageBox.Show(sExceptionText, sMsgText, MessageBoxButtons.OK);
				//Ausgabe
				Debug.Write(sExceptionText);
			}
			finally { }
		}
		#endregion
		#endregion
	}
}
