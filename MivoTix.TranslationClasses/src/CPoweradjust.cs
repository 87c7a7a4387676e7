/*
 * Holds one device's parameter block and its readback values as raw device counts, and converts
 * them to and from user units. CreateStructureFromString reads a received string field by field
 * into the private fields and sets DataValid. CreateStringFromStructure writes the parameter part
 * back in the same order, after a leading TransferType byte. Power values are counts from 0 to
 * POWERMAX shown as percent, times are byte ticks of TIMEBASE1 or TIMEBASE2 ms, and speed and flow
 * are period counts run through CalculateRpm, CalculateFlow and their inverses. The speed and flow
 * conversions read RpmEdgeCnt and the calibration values when they are called, so set those before
 * SetRpm or MinFlow.
 */
using System;



namespace MivoTix.TranslationClasses
{
	public class CPoweradjust
	{
		#region enums,structs
		/// <summary>
		/// Command code that CreateStringFromStructure writes as the first byte; FLASH selects the
		/// flash payload and each other named value selects the parameter block.
		/// </summary>
		[Flags()]
		public enum TransferTypeRegister : byte
		{
			FLASH = 0x64,
			RESET = 0x65,
			OUTDATA = 0x66,
			SAVEDATA = 0x67,
			LOADFACTORYDATA = 0x68,
			LOADSAVEDATA = 0x69,
			GETMAXRPM = 0x6A
		}
		/// <summary>
		/// Stored as an int in m_OutMode; the cast in the OutMode getter accepts any int, so a
		/// parsed value outside these three comes back as an unnamed enum value.
		/// </summary>
		public enum TOutMode : int
		{
			Manual = 0,
			RpmController = 0x2,
			JumperSettings = 3
		}

		/// <summary>
		/// Boolean view of m_Settings, one bit per field in declaration order from 0x1
		/// (DeareateMode) to 0x400 (EnableFlowTachoError); see the Settings property.
		/// </summary>
		public struct TSettings
		{
			public bool DeareateMode;
			public bool DeareateModeJumperEnable;
			public bool LinkRpm;
			public bool TachoErrorEnable;
			public bool Startboost;
			public bool GetMaxRpm;
			public bool DeareateBoost;
			public bool CheckTachoSignal;
			public bool EnableStartBoostOnError;
			public bool EnableFlowError;
			public bool EnableFlowTachoError;
		}

		/// <summary>
		/// Boolean view of the readback word m_Status, bits 0x1 to 0x2000 in declaration order,
		/// filled only by the Status getter.
		/// </summary>
		public struct TStatus
		{
			public bool Led0;
			public bool Led1;
			public bool DeareateMode;
			public bool NoRpmSignal;
			public bool Startboost;
			public bool RunStartboost;
			public bool GetMaxRpm;
			public bool StartGetMaxRpm;
			public bool Jumper1;
			public bool Jumper2;
			public bool Jumper3;
			public bool ErrorRpm;
			public bool NoFlow;
			public bool ErrorFlow;
		}
		#endregion

		public TranslationFunctions.DataChangeCheck dataChange = new TranslationFunctions.DataChangeCheck();

		#region privates
		/// <summary>
		/// Keeps the last raw string given to CreateStructureFromString, unchanged.
		/// </summary>
		private string m_UsbReadData = "";
		/// <summary>
		/// Starts as OUTDATA, so CreateStringFromStructure emits the full parameter block until
		/// another type is set.
		/// </summary>
		private TransferTypeRegister m_TransferType = TransferTypeRegister.OUTDATA;
		/// <summary>
		/// Set to true by the first successful parse and never set back to false in this class.
		/// </summary>
		private bool m_DataValid;
		private int m_FlashAdress;
		/// <summary>
		/// Sent only for FLASH transfers, through AddString with a length of 64.
		/// </summary>
		private string m_FlashData;
		/// <summary>
		/// A raw period count, not a flow; the MinFlow property converts it both ways.
		/// </summary>
		private ulong m_MinFlow = 29000000;
		private ulong m_SetRpm;
		/// <summary>
		/// An absolute count, read and written as a percentage of m_SetRpm by ControllerErr.
		/// </summary>
		private ulong m_ControllerErr;
		/// <summary>
		/// Divisor in every speed and flow conversion, flow included; it is 0 until set or parsed.
		/// </summary>
		private byte m_RpmEdgeCnt;
		/// <summary>
		/// A power count held in a byte, so at most 255 counts.
		/// </summary>
		private byte m_PowerOutIncVal;
		private byte m_ControllerTime;
		private int m_OutMode;
		private int m_Settings;
		/// <summary>
		/// Four power counts in the 0..POWERMAX range, sent and parsed as four separate integers.
		/// </summary>
		private int[] m_PowerJumper = new int[4];
		private int m_PowerMan;
		private int m_PowerStart;
		private int m_PowerMax;
		private int m_PowerMin;
		private int m_PowerMaxRpm;
		private int m_PowerEntlOn;
		private int m_PowerEntlOff;
		private byte m_StartTime;
		private byte m_MaxRpmTime;
		private byte m_EntlOnTime;
		private byte m_EntlOffTime;
		/// <summary>
		/// Eighteen bytes passed through unchanged in both directions; both conversion methods
		/// index all 18.
		/// </summary>
		private byte[] m_RwBuffer = new byte[18];
		/// <summary>
		/// Read and written back only so that the fields after it keep their offsets.
		/// </summary>
		private byte m_unused;

		//Readback
		private ulong m_MaxRpm;
		/// <summary>
		/// The readback fields are filled only by CreateStructureFromString and are never sent
		/// back.
		/// </summary>
		private ulong m_Rpm;
		private ulong m_Flow;
		private int m_OutPower;
		private int m_Status;

		/// <summary>
		/// A value-type cache that the Settings getter overwrites on each call.
		/// </summary>
		TSettings m_SettingsStruct = new TSettings();
		/// <summary>
		/// The array that the PowerJumper getter returns. The setter keeps the caller's array here
		/// and overwrites its elements with counts.
		/// </summary>
		private double[] m_JumperPowerDbl = new double[4];
		private CDeviceInformations m_DeviceInformations = new CDeviceInformations();
		TStatus m_StatusStruct = new TStatus();

		#region calclulation variables

		/// <summary>
		/// Multiplier in the speed conversions: the number of period counts that make up one
		/// revolution step, together with RpmEdgeCnt.
		/// </summary>
		int m_RpmCalValue = 2;
		int m_FlowCalValue = 509;
		/// <summary>
		/// Flow period counts at or above this value read as a flow of 0.
		/// </summary>
		ulong m_FlowOverflowTime = 30000000;
		/// <summary>
		/// Speed period counts at or above this value read as 0 rpm.
		/// </summary>
		ulong m_MaxOverflowTime = 10000000;
		/// <summary>
		/// Counts per second: in CalculateRpm, Time / Timebase gives seconds.
		/// </summary>
		ulong m_Timebase = 3000000;

		const int POWERMIN = 0;
		/// <summary>
		/// The count that stands for 100 percent in all power properties.
		/// </summary>
		const int POWERMAX = 2999;
		/// <summary>
		/// Tick length in ms for StartTime, MaxRpmTime, EntlOnTime and EntlOffTime.
		/// </summary>
		const double TIMEBASE1 = 0.2; //ms
		/// <summary>
		/// Tick length in ms for ControllerTime.
		/// </summary>
		const double TIMEBASE2 = 0.05; //ms
		#endregion

		#endregion
		#region properties
		public string UsbReadData
		{
			get
			{
				return m_UsbReadData;
			}
		}
		#region write Properties
		/// <summary>
		/// Write-only; it chooses the payload of the next CreateStringFromStructure call.
		/// </summary>
		public TransferTypeRegister TransferType
		{
			set
			{
				m_TransferType = value;
			}
		}
		#endregion write Properties

		public bool DataValid
		{
			get
			{
				return m_DataValid;
			}
		}


		#region Flash Properties
		public int FlashAdress
		{
			get
			{
				return m_FlashAdress;
			}
			set
			{
				m_FlashAdress = value;
			}
		}
		public string FlashData
		{
			get
			{
				return m_FlashData;
			}
			set
			{
				m_FlashData = value;
			}
		}
		#endregion Flash Properties

		#region output Properties
		/// <summary>
		/// The getter converts with CalculateFlow. The setter converts with FlowToTime, which caps
		/// the count at 27000000. With RpmEdgeCnt 2 and FlowCalValue 509, any flow below about 1.57
		/// is stored as that cap.
		/// </summary>
		public double MinFlow
		{
			get
			{
				double retVal = 0;
				retVal = CalculateFlow(m_MinFlow, m_Timebase, m_RpmEdgeCnt, m_FlowCalValue, m_FlowOverflowTime);
				return retVal;
			}
			set
			{
				double dValue = value;
				m_MinFlow = FlowToTime(dValue, m_Timebase, m_RpmEdgeCnt, m_FlowCalValue, 27000000);
			}
		}
		/// <summary>
		/// Example with RpmEdgeCnt 2 and RpmCalValue 2: setting 1000 gives 1000/60*2 = 33.33, then
		/// 1/33.33*2*3000000 = 180000 counts, and CalculateRpm turns 180000 back into 1000.
		/// </summary>
		public double SetRpm
		{
			get
			{
				double retVal = 0;
				retVal = CalculateRpm(m_SetRpm, m_Timebase, m_RpmEdgeCnt, m_RpmCalValue, m_MaxOverflowTime);
				return retVal;
			}
			set
			{
				double dValue = value;
				m_SetRpm = RpmToTime(dValue, m_Timebase, m_RpmEdgeCnt, m_RpmCalValue);
			}
		}
		/// <summary>
		/// The value is a percentage of m_SetRpm, stored as an absolute count, so set SetRpm first.
		/// Changing SetRpm later changes the percentage read back. Example: with SetRpm at 180000
		/// counts, 5 gives 9000; reading gives 180000/9000 = 20, then 100/20 = 5.
		/// </summary>
		public double ControllerErr
		{
			get
			{
				double retVal = 0;
				retVal = (double)m_SetRpm / (double)m_ControllerErr;
				retVal = 100 / retVal;
				// Dividing doubles by zero above gives infinity or NaN instead of throwing, so the
				// zero case is simply replaced here.
				if (m_ControllerErr == 0)
				{
					retVal = 0;
				}
				return retVal;
			}
			set
			{
				double dValue = value;
				dValue = m_SetRpm * (dValue / 100);
				m_ControllerErr = (ulong)dValue;
			}
		}
		public byte RpmEdgeCnt
		{
			get
			{
				return m_RpmEdgeCnt;
			}
			set
			{
				m_RpmEdgeCnt = value;
			}
		}
		/// <summary>
		/// The percentage is clamped to 0..100 and scaled to counts, but the byte field caps it at
		/// 255 counts. So the largest value read back is 255*100/2999 = 8.503, and anything from
		/// about 8.5 percent upward stores 255.
		/// </summary>
		public double PowerOutIncVal
		{
			get
			{
				double retVal = 0;
				retVal = (100 / (double)POWERMAX) * (double)m_PowerOutIncVal;
				retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}

				dValue *= (double)POWERMAX / 100;

				if (dValue > 255)
				{
					dValue = 255;
				}
				m_PowerOutIncVal = (byte)dValue;
			}
		}
		/// <summary>
		/// ms in 0.05 ms ticks, clamped to a byte, so the range is 0 to 12.75 ms; the byte cast
		/// truncates partial ticks.
		/// </summary>
		public double ControllerTime
		{
			get
			{
				double retVal = 0;
				retVal = TIMEBASE2 * m_ControllerTime;
				return retVal;
			}
			set
			{
				double dValue = value;
				dValue = dValue / TIMEBASE2;
				if (dValue > 255)
				{
					dValue = 255;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				m_ControllerTime = (byte)dValue;
			}
		}
		public TOutMode OutMode
		{
			get
			{
				return (TOutMode)m_OutMode;
			}
			set
			{
				m_OutMode = (int)value;
			}
		}
		/// <summary>
		/// TSettings is a struct, so changing a field of the returned copy has no effect until the
		/// whole struct is assigned back through this setter.
		/// </summary>
		public TSettings Settings
		{
			get
			{
				m_SettingsStruct.DeareateMode = TranslationFunctions.GetBit(m_Settings, 1);
				m_SettingsStruct.DeareateModeJumperEnable = TranslationFunctions.GetBit(m_Settings, 2);
				m_SettingsStruct.LinkRpm = TranslationFunctions.GetBit(m_Settings, 4);
				m_SettingsStruct.TachoErrorEnable = TranslationFunctions.GetBit(m_Settings, 8);
				m_SettingsStruct.Startboost = TranslationFunctions.GetBit(m_Settings, 0x10);
				m_SettingsStruct.GetMaxRpm = TranslationFunctions.GetBit(m_Settings, 0x20);
				m_SettingsStruct.DeareateBoost = TranslationFunctions.GetBit(m_Settings, 0x40);
				m_SettingsStruct.CheckTachoSignal = TranslationFunctions.GetBit(m_Settings, 0x80);
				m_SettingsStruct.EnableStartBoostOnError = TranslationFunctions.GetBit(m_Settings, 0x100);
				m_SettingsStruct.EnableFlowError = TranslationFunctions.GetBit(m_Settings, 0x200);
				m_SettingsStruct.EnableFlowTachoError = TranslationFunctions.GetBit(m_Settings, 0x400);
				return m_SettingsStruct;
			}
			set
			{
				m_SettingsStruct = value;
				TranslationFunctions.SetBit(ref m_Settings, 1, m_SettingsStruct.DeareateMode);
				TranslationFunctions.SetBit(ref m_Settings, 2, m_SettingsStruct.DeareateModeJumperEnable);
				TranslationFunctions.SetBit(ref m_Settings, 4, m_SettingsStruct.LinkRpm);
				TranslationFunctions.SetBit(ref m_Settings, 8, m_SettingsStruct.TachoErrorEnable);
				TranslationFunctions.SetBit(ref m_Settings, 0x10, m_SettingsStruct.Startboost);
				TranslationFunctions.SetBit(ref m_Settings, 0x20, m_SettingsStruct.GetMaxRpm);
				TranslationFunctions.SetBit(ref m_Settings, 0x40, m_SettingsStruct.DeareateBoost);
				TranslationFunctions.SetBit(ref m_Settings, 0x80, m_SettingsStruct.CheckTachoSignal);
				TranslationFunctions.SetBit(ref m_Settings, 0x100, m_SettingsStruct.EnableStartBoostOnError);
				TranslationFunctions.SetBit(ref m_Settings, 0x200, m_SettingsStruct.EnableFlowError);
				TranslationFunctions.SetBit(ref m_Settings, 0x400, m_SettingsStruct.EnableFlowTachoError);
			}
		}
		/// <summary>
		/// Percent view of the four jumper counts; both directions loop over exactly four entries,
		/// so an assigned array needs at least four elements.
		/// </summary>
		public double[] PowerJumper
		{
			get
			{
				for (int i = 0; i < 4; i++)
				{
					// Count to percent: 2999 gives 100, and 1500 gives 50.0167, rounded to 50.017.
					m_JumperPowerDbl[i] = (100 / (double)POWERMAX) * (double)m_PowerJumper[i];
					m_JumperPowerDbl[i] = Math.Round(m_JumperPowerDbl[i], 3);
				}

				return m_JumperPowerDbl;
			}
			set
			{
				m_JumperPowerDbl = value;
				for (int i = 0; i < 4; i++)
				{
				   if (m_JumperPowerDbl[i] > 100)
				   {
					   m_JumperPowerDbl[i] = 100;
				   }
				   else
				   {
					   if (m_JumperPowerDbl[i] < 0)
					   {
						   m_JumperPowerDbl[i] = 0;
					   }
				   }

				   // Percent to count, truncated by the int cast: 50 gives 1499.5, stored as 1499,
				   // which reads back as 49.983, so round trips are not exact.
				   m_JumperPowerDbl[i] *= (double)POWERMAX / 100;

				   m_PowerJumper[i] = (int)m_JumperPowerDbl[i];
				}
			}
		}
		/// <summary>
		/// Same clamp, scale and truncation as PowerJumper; the same pattern is repeated for each
		/// Power property below.
		/// </summary>
		public double PowerMan
		{
			get
			{
				double retVal = 0;
				 retVal = (100 / (double)POWERMAX) * (double)m_PowerMan;
				 retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				dValue *= (double)POWERMAX / 100;
				 
				m_PowerMan = (int)dValue;
			}
		}
		public double PowerStart
		{
			get
			{
				double retVal = 0;
				retVal = (100 / (double)POWERMAX) * (double)m_PowerStart;
				retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				dValue *= ((double)POWERMAX / 100);
				m_PowerStart = (int)dValue;
			}
		}
		/// <summary>
		/// Stored independently of PowerMin; this class does not enforce any order between the two.
		/// </summary>
		public double PowerMax
		{
			get
			{
				double retVal = 0;
				retVal = (100 / (double)POWERMAX) * (double)m_PowerMax;
				retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				dValue *= (double)POWERMAX / 100;
				m_PowerMax = (int)dValue;
			}
		}
		public double PowerMin
		{
			get
			{
				double retVal = 0;
				retVal = (100 / (double)POWERMAX) * (double)m_PowerMin;
				retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				dValue *= (double)POWERMAX / 100;
				m_PowerMin = (int)dValue;
			}
		}
		public double PowerMaxRpm
		{
			get
			{
				double retVal = 0;
				retVal = (100 / (double)POWERMAX) * (double)m_PowerMaxRpm;
				retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				dValue *= (double)POWERMAX / 100;
				m_PowerMaxRpm = (int)dValue;
			}
		}
		public double PowerEntlOn
		{
			get
			{
				double retVal = 0;
				retVal = (100 / (double)POWERMAX) * (double)m_PowerEntlOn;
				retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				dValue *= (double)POWERMAX / 100;
				m_PowerEntlOn = (int)dValue;
			}
		}
		public double PowerEntlOff
		{
			get
			{
				double retVal = 0;
				retVal = (100 / (double)POWERMAX) * (double)m_PowerEntlOff;
				retVal = Math.Round(retVal, 3);
				return retVal;
			}
			set
			{
				double dValue = value;
				if (dValue > 100)
				{
					dValue = 100;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				dValue *= (double)POWERMAX / 100;
				m_PowerEntlOff = (int)dValue;
			}
		}
		/// <summary>
		/// ms in 0.2 ms ticks, clamped to a byte, so about 0 to 51 ms. The byte cast truncates, so
		/// values land on the tick at or below the request.
		/// </summary>
		public double StartTime
		{
			get
			{
				double retVal = 0;
				retVal = TIMEBASE1 * m_StartTime;
				return retVal;
			}
			set
			{
				double dValue = value;
				dValue = dValue / TIMEBASE1;
				if (dValue > 255)
				{
					dValue = 255;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}
				m_StartTime = (byte)dValue;
			}
		}
		/// <summary>
		/// Same 0.2 ms tick encoding and clamp as StartTime.
		/// </summary>
		public double MaxRpmTime
		{
			get
			{
				double retVal = 0;
				retVal = TIMEBASE1 * m_MaxRpmTime;
				return retVal;
			}
			set
			{
				double dValue = value;
				dValue = dValue / TIMEBASE1;
				if (dValue > 255)
				{
					dValue = 255;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}

				m_MaxRpmTime = (byte)dValue;
			}
		}
		/// <summary>
		/// Same 0.2 ms tick encoding and clamp as StartTime.
		/// </summary>
		public double EntlOnTime
		{
			get
			{
				double retVal = 0;
				retVal = TIMEBASE1 * m_EntlOnTime;
				return retVal;
			}
			set
			{
				double dValue = value;
				dValue = dValue / TIMEBASE1;

				if (dValue > 255)
				{
					dValue = 255;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}

				m_EntlOnTime = (byte)dValue;
			}
		}
		/// <summary>
		/// Same 0.2 ms tick encoding and clamp as StartTime.
		/// </summary>
		public double EntlOffTime
		{
			get
			{
				double retVal = 0;
				retVal = TIMEBASE1 * m_EntlOffTime;
				return retVal;
			}
			set
			{
				double dValue = value;
				dValue = dValue / TIMEBASE1;
				if (dValue > 255)
				{
					dValue = 255;
				}
				else
				{
					if (dValue < 0)
					{
						dValue = 0;
					}
				}

				m_EntlOffTime = (byte)dValue;
			}
		}
		/// <summary>
		/// The setter replaces the array; both conversion methods index 18 entries, so an assigned
		/// array needs at least 18.
		/// </summary>
		public byte[] RwBuffer
		{
			get
			{
				return m_RwBuffer;
			}
			set
			{
				m_RwBuffer = value;
			}
		}
		#endregion output Properties

		#region readback Properties
		/// <summary>
		/// Same conversion as SetRpm. Counts at or above 10000000 read 0, which with RpmEdgeCnt 2
		/// and RpmCalValue 2 means speeds of 18 rpm or less.
		/// </summary>
		public double MaxRpm
		{
			get
			{
				double retVal = 0;
				retVal = CalculateRpm(m_MaxRpm, m_Timebase, m_RpmEdgeCnt, m_RpmCalValue, m_MaxOverflowTime);
				return retVal;
			}
		}
		public double Rpm
		{
			get
			{
				double retVal = 0;
				retVal = CalculateRpm(m_Rpm, m_Timebase, m_RpmEdgeCnt, m_RpmCalValue, m_MaxOverflowTime);
				return retVal;
			}
		}
		/// <summary>
		/// Flow per hour from the period count. With RpmEdgeCnt 2 and FlowCalValue 509, the
		/// 30000000-count overflow means flows at or below about 1.41 read 0.
		/// </summary>
		public double Flow
		{
			get
			{
				double retVal = 0;
				retVal = CalculateFlow(m_Flow, m_Timebase, m_RpmEdgeCnt, m_FlowCalValue, m_FlowOverflowTime);
				return retVal;
			}
		}
		public double OutPower
		{
			get
			{
				double retVal = 0;
				// Same count-to-percent scaling as the power settings, but rounded to two decimals
				// instead of three.
				retVal = (100 / (double)POWERMAX) * m_OutPower;
				
				retVal = Math.Round(retVal, 2);


				return retVal;
			}
		}
		/// <summary>
		/// Rebuilds the struct from m_Status on every call; the returned value is a copy.
		/// </summary>
		public TStatus Status
		{
			get
			{
				m_StatusStruct.Led0 = TranslationFunctions.GetBit(m_Status, 1);
				m_StatusStruct.Led1 = TranslationFunctions.GetBit(m_Status, 2);
				m_StatusStruct.DeareateMode = TranslationFunctions.GetBit(m_Status, 4);
				m_StatusStruct.NoRpmSignal = TranslationFunctions.GetBit(m_Status, 8);
				m_StatusStruct.Startboost = TranslationFunctions.GetBit(m_Status, 0x10);
				m_StatusStruct.RunStartboost = TranslationFunctions.GetBit(m_Status, 0x20);
				m_StatusStruct.GetMaxRpm = TranslationFunctions.GetBit(m_Status, 0x40);
				m_StatusStruct.StartGetMaxRpm = TranslationFunctions.GetBit(m_Status, 0x80);
				m_StatusStruct.Jumper1 = TranslationFunctions.GetBit(m_Status, 0x100);
				m_StatusStruct.Jumper2 = TranslationFunctions.GetBit(m_Status, 0x200);
				m_StatusStruct.Jumper3 = TranslationFunctions.GetBit(m_Status, 0x400);
				m_StatusStruct.ErrorRpm = TranslationFunctions.GetBit(m_Status, 0x800);
				m_StatusStruct.NoFlow = TranslationFunctions.GetBit(m_Status, 0x1000);
				m_StatusStruct.ErrorFlow = TranslationFunctions.GetBit(m_Status, 0x2000);
				return m_StatusStruct;
			}
		}
		/// <summary>
		/// Returns the same instance on every call, and each parse overwrites its fields.
		/// </summary>
		public CDeviceInformations DeviceInformations
		{
			get
			{
				return m_DeviceInformations;
			}
		}
		#endregion readback Properties
		#endregion Properties
		#region methods
		/// <summary>
		/// Each TranslationFunctions getter advances RawPos past the field it reads, so this
		/// sequence of types defines the layout. The parameter part must stay in step with
		/// CreateStringFromStructure, and readback and device information follow it. The method
		/// returns true and sets DataValid without checking the input.
		/// </summary>
		public bool CreateStructureFromString(string RawData)
		{
			int i = 0;
			int RawPos = 0;

			m_UsbReadData = RawData;

			m_MinFlow =(ulong)TranslationFunctions.GetLong(RawData, ref RawPos);
			m_SetRpm = (ulong)TranslationFunctions.GetLong(RawData, ref RawPos);
			m_ControllerErr = (ulong)TranslationFunctions.GetLong(RawData, ref RawPos);
			m_RpmEdgeCnt = TranslationFunctions.GetByte(RawData, ref RawPos);
			m_PowerOutIncVal = TranslationFunctions.GetByte(RawData, ref RawPos);
			m_ControllerTime = TranslationFunctions.GetByte(RawData, ref RawPos);
			m_OutMode = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_Settings = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerJumper[0] = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerJumper[1] = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerJumper[2] = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerJumper[3] = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerMan = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerStart = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerMax = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerMin = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerMaxRpm = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerEntlOn = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_PowerEntlOff = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_StartTime = TranslationFunctions.GetByte(RawData, ref RawPos);
			m_MaxRpmTime = TranslationFunctions.GetByte(RawData, ref RawPos);
	        m_EntlOnTime =  TranslationFunctions.GetByte(RawData, ref RawPos);
			m_EntlOffTime = TranslationFunctions.GetByte(RawData, ref RawPos);
			// Fixed 18-byte block, matching the loop in CreateStringFromStructure.
			for (i = 0; i < 18; i++)
			{
				m_RwBuffer[i] = TranslationFunctions.GetByte(RawData, ref RawPos);
			}

			m_unused = TranslationFunctions.GetByte(RawData, ref RawPos);
			// The readback section starts here; it has no counterpart in the outgoing string.
			m_MaxRpm = (ulong)TranslationFunctions.GetLong(RawData, ref RawPos);
			m_Rpm = (ulong)TranslationFunctions.GetLong(RawData, ref RawPos);
			m_Flow = (ulong)TranslationFunctions.GetLong(RawData, ref RawPos);
			m_OutPower = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_Status = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_DeviceInformations.FirmwareRevision = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_DeviceInformations.HardwareRevision = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_DeviceInformations.OsVersion = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_DeviceInformations.SerialNumber = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_DeviceInformations.Flashcounter = TranslationFunctions.GetInteger(RawData, ref RawPos);
			m_DeviceInformations.ProductionMonth = TranslationFunctions.GetByte(RawData, ref RawPos);
			m_DeviceInformations.ProductionYear = TranslationFunctions.GetByte(RawData, ref RawPos);
			m_DataValid = true;
			return true;
		}
		/// <summary>
		/// FLASH yields its type byte plus FlashData at a length of 64. Each other named type
		/// yields its type byte plus the parameter block in parse order. A TransferType value that
		/// matches none of them yields an empty string.
		/// </summary>
		public string CreateStringFromStructure()
		{
		   string retVal = "";
		   int i = 0;

			  if (m_TransferType == TransferTypeRegister.FLASH)
			  {
				 TranslationFunctions.AddByte((byte)m_TransferType, ref retVal);
				 TranslationFunctions.AddString(m_FlashData, 64, ref retVal);
			  }

			  // These six types send identical payloads and differ only in the leading byte.
			  if (m_TransferType == TransferTypeRegister.GETMAXRPM || m_TransferType == TransferTypeRegister.LOADFACTORYDATA || m_TransferType == TransferTypeRegister.LOADSAVEDATA || m_TransferType == TransferTypeRegister.OUTDATA || m_TransferType == TransferTypeRegister.RESET || m_TransferType == TransferTypeRegister.SAVEDATA)
			  {
				 TranslationFunctions.AddByte((byte)m_TransferType, ref retVal);
				 TranslationFunctions.AddLong((long)m_MinFlow, ref retVal);
				 TranslationFunctions.AddLong((long)m_SetRpm, ref retVal);
				 TranslationFunctions.AddLong((long)m_ControllerErr, ref retVal);
				 TranslationFunctions.AddByte(m_RpmEdgeCnt, ref retVal);
				 TranslationFunctions.AddByte(m_PowerOutIncVal, ref retVal);
				 TranslationFunctions.AddByte(m_ControllerTime, ref retVal);
				 TranslationFunctions.AddInteger(m_OutMode, ref retVal);
				 TranslationFunctions.AddInteger(m_Settings, ref retVal);
				 TranslationFunctions.AddInteger(m_PowerJumper[0], ref retVal);
				 TranslationFunctions.AddInteger(m_PowerJumper[1], ref retVal);
				 TranslationFunctions.AddInteger(m_PowerJumper[2], ref retVal);
				 TranslationFunctions.AddInteger(m_PowerJumper[3], ref retVal);
				 TranslationFunctions.AddInteger(m_PowerMan, ref retVal);
				 TranslationFunctions.AddInteger(m_PowerStart, ref retVal);
				 TranslationFunctions.AddInteger(m_PowerMax, ref retVal);
				 TranslationFunctions.AddInteger(m_PowerMin, ref retVal);
				 TranslationFunctions.AddInteger(m_PowerMaxRpm, ref retVal);
				 TranslationFunctions.AddInteger(m_PowerEntlOn, ref retVal);
				 TranslationFunctions.AddInteger(m_PowerEntlOff, ref retVal);
				 TranslationFunctions.AddByte(m_StartTime, ref retVal);
				 TranslationFunctions.AddByte(m_MaxRpmTime, ref retVal);
				 TranslationFunctions.AddByte(m_EntlOnTime, ref retVal);
				 TranslationFunctions.AddByte(m_EntlOffTime, ref retVal);

				 for (i = 0; i < 18; i++)
				 {
					TranslationFunctions.AddByte(m_RwBuffer[i], ref retVal);
				 }

				 // Written back as last parsed so that the outgoing block has the same length and
				 // order as the incoming one.
				 TranslationFunctions.AddByte(m_unused, ref retVal);
			  }
			  return retVal;
		}
		/// <summary>
		/// Used by every speed conversion, so changing it changes how the stored counts read; it is
		/// not sent to the device.
		/// </summary>
		public int RpmCalValue
		{
			get
			{
				return m_RpmCalValue;
			}
			set
			{
				m_RpmCalValue = value;
			}
		}
		/// <summary>
		/// Used by both flow conversions, including MinFlow; it is not sent to the device.
		/// </summary>
		public int FlowCalValue
		{
			get
			{
				return m_FlowCalValue;
			}
			set
			{
				m_FlowCalValue = value;
			}
		}
		#region private functions for calculations
		/// <summary>
		/// Inverse of CalculateRpm: count = Edges * Timbase / (Rpm / 60 * CalValue). Rpm / 60 gives
		/// revolutions per second, and its reciprocal gives seconds per period.
		/// </summary>
		private UInt64 RpmToTime(double Rpm, ulong Timbase, int Edges, int CalValue)
		{
		  UInt64 Result = 0;
		  double dResult = 0;

			dResult = Rpm / 60;
			dResult *= CalValue;
			dResult = 1 / dResult;
			dResult *= Edges;
			dResult *= Timbase;
			Result = (ulong)dResult;
			return Result;
		}
		/// <summary>
		/// Like RpmToTime but per hour, capped at the MinFlow argument. Example with Edges 2 and
		/// CalValue 509: a flow of 10 gives 3600/5090*2*3000000 = about 4243615 counts, which
		/// CalculateFlow turns back into 10.
		/// </summary>
		private UInt64 FlowToTime(double Flow, ulong Timbase, int Edges, int CalValue, ulong MinFlow)
		{
		  UInt64 Result = 0;
		  double dResult = 0;

			dResult = Flow / 3600;
			dResult *= CalValue;
			dResult = 1 / dResult;
			dResult *= Edges;
			dResult *= Timbase;
			if (dResult > MinFlow)
			{
				dResult = MinFlow;
			}
			Result = (ulong)dResult;
			return Result;
		}
		/// <summary>
		/// rpm = 60 * Timbase * Edges / (Time * CalValue), rounded to a whole number. A count of 0
		/// or one at or above Overflow gives 0. An Edges value of 0 makes the divisor infinite,
		/// which also yields 0 for a nonzero count.
		/// </summary>
		private double CalculateRpm(ulong Time, ulong Timbase, int Edges, int CalValue, ulong Overflow)
		{
		  double Result = 0;

			Result = 1.0 / (double)Timbase;
			Result *= (double)((double)Time / (double)Edges);
			Result *= CalValue;
			Result = 60 / Result;
			if (Time >= Overflow)
			{
				Result = 0;
			}
			if (Time == 0)
			{
				Result = 0;
			}
			Result= Math.Round(Result, 0);
			return Result;
		}
		/// <summary>
		/// Same formula as CalculateRpm but with 3600 for a per-hour value, the same zero and
		/// overflow cases, and rounding to two decimals.
		/// </summary>
		private double CalculateFlow(ulong Time, ulong Timbase, int Edges, int CalValue, ulong Overflow)
		{
		  double Result = 0;

			Result = 1.0 / (double)Timbase;
			Result *= (double)((double)Time / (double)Edges);
			Result *= CalValue;
			Result = 3600 / Result;
			if (Time >= Overflow)
			{
				Result = 0;
			}
			if (Time == 0)
			{
				Result = 0;
			}
			Result = Math.Round(Result, 2);
			return Result;

		}
		#endregion

		#endregion methods
	}
}
