/*
 * Converts between a device's USB report string and typed fields, and builds the outgoing command
 * strings and flash packets. CreateStructureFromString reads the report in a fixed order through
 * TranslationFunctions.GetByte and GetInteger, which share one advancing offset. It fills the
 * fields and then passes the 20-byte RoBuffer to one of two CAquastreamData objects, chosen by its
 * byte 16; that object checks the checksum and decodes voltage, current, power and frequency.
 * CreateStringFromStructure writes the same fields back in the same order after a leading
 * transfer-type byte, so callers can change values through the setters between a read and a write.
 */
using System;

namespace MivoTix
{
	namespace TranslationClasses
	{
		public class multiswitch_Rev141
		{
			private const int DEBUG = 0;
			
			public TranslationFunctions.DataChangeCheck dataChange = new TranslationFunctions.DataChangeCheck();
			
			/// <summary>
			/// Keeps the last string given to CreateStructureFromString, unchanged, for
			/// UsbReadData.
			/// </summary>
			private string m_UsbReadData = "";
			private bool m_ReadLock;
			/// <summary>
			/// Both PWM arrays are read and written as exactly eight entries in index order; the
			/// public setters replace the array, and an array shorter than eight makes the loops
			/// throw IndexOutOfRangeException.
			/// </summary>
			private byte[] m_LedPwm = new byte[8];
			private byte[] m_AmpPwm = new byte[8];
			private byte m_LEDStatus;
			private byte m_AMPStatus;
			private byte m_RelaisStatus;
			/// <summary>
			/// Two report bytes, exposed as AquastreamFreq, that are parsed and echoed back at the
			/// same position.
			/// </summary>
			private byte[] m_Aquastream = new byte[2];
			/// <summary>
			/// Parsed from the report and written back after SaveBuffer; no property exposes it.
			/// </summary>
			private byte m_SaveStatus;
			private byte[] m_SaveBuffer = new byte[8];
			/// <summary>
			/// The 32-byte block that ends every OUTPUT-style and I2C packet.
			/// </summary>
			private byte[] m_RwBuffer = new byte[32];
			private I2CStatusRegister m_I2CStatus;
			private JumperSettingsRegister m_JumperSettings;
			private byte m_KeyPressed;
			private byte m_KeyChange;
			/// <summary>
			/// Takes the skipped padding bytes when parsing; CreateStringFromStructure zeroes it,
			/// so padding is sent as 0.
			/// </summary>
			private byte Dummy;
			private CDeviceInformations m_DeviceInformations = new CDeviceInformations();
			/// <summary>
			/// Byte 16 of this 20-byte block decides which CAquastreamData receives it.
			/// </summary>
			private byte[] m_RoBuffer = new byte[20];
			private CAquastreamData m_AquastreamData1 = new CAquastreamData();
			private CAquastreamData m_AquastreamData2 = new CAquastreamData();
			
			public string UsbReadData {
				get { return m_UsbReadData; }
			}
			
			public bool ReadLock {
				get { return m_ReadLock; }
				set { m_ReadLock = value; }
			}
			
			public byte[] LedPwm {
				get { return m_LedPwm; }
				set { m_LedPwm = value; }
			}
			
			public byte[] AmpPwm {
				get { return m_AmpPwm; }
				set { m_AmpPwm = value; }
			}
			
			public byte[] AquastreamFreq {
				get { return m_Aquastream; }
				set { m_Aquastream = value; }
			}
			
			public byte[] RwBuffer {
				get { return m_RwBuffer; }
				set { m_RwBuffer = value; }
			}
			
			public byte LEDStatus {
				get { return m_LEDStatus; }
				set { m_LEDStatus = value; }
			}
			
			public byte AMPStatus {
				get { return m_AMPStatus; }
				set { m_AMPStatus = value; }
			}
			
			public byte RelaisStatus {
				get { return m_RelaisStatus; }
				set { m_RelaisStatus = value; }
			}
			
			public byte[] SaveBuffer {
				get { return m_SaveBuffer; }
				set { m_SaveBuffer = value; }
			}
			
			public I2CStatusRegister I2CStatus {
				get { return m_I2CStatus; }
			}
			
			public JumperSettingsRegister JumperSettings {
				get { return m_JumperSettings; }
			}

			public byte KeyPressed {
				get { return m_KeyPressed; }
				set { m_KeyPressed = value; }
			}
			
			public byte KeyChange {
				get { return m_KeyChange; }
			}
			
			public CDeviceInformations DeviceInformations {
				get { return m_DeviceInformations; }
			}
			
			public byte[] RoBuffer {
				get { return m_RoBuffer; }
			}
			
			public CAquastreamData AquastreamData1 {
				get { return m_AquastreamData1; }
			}
			
			public CAquastreamData AquastreamData2 {
				get { return m_AquastreamData2; }
			}
			
			/// <summary>
			/// Each value is used as a whole command code, compared with equality and written as
			/// the first byte of a packet.
			/// </summary>
			[Flags()]
			public enum TransferTypeRegister : byte {
				AMPOUT = 0x61,
				LEDOUT = 0x62,
				BUTTON_ACK = 0x63,
				FLASH = 0x64,
				RESET = 0x65,
				SAVEEEPROM = 0x66,
				OUTPUT = 0x67,
				I2C_READ = 0x68,
				I2C_WRITE = 0x69
			}
			
			[Flags()]
			public enum JumperSettingsRegister : byte {
				J1 = 0x04,
				J2 = 0x08,
				J3 = 0x10,
				J4 = 0x20,
				J5 = 0x40
			}
			
			/// <summary>
			/// Decodes one 20-byte Aquastream frame, keeping the last good values and a connection
			/// flag.
			/// </summary>
			public class CAquastreamData
			{
				/// <summary>
				/// Counts frames received since the last one with a valid checksum; a valid frame
				/// resets it to 0.
				/// </summary>
				private int m_ReadCounter;
				private bool m_AquastreamConnected;
				private double m_Version;
				private double m_Current;
				private double m_Voltage;
				private double m_Power;
				private int m_FrequenceNow;
				private byte m_Status;
				private byte[] m_RawData = new byte[20];
				
				/// <summary>
				/// Write-only: storing a frame counts it and decodes it at once, keeping the array
				/// reference, so later changes to that array affect m_RawData.
				/// </summary>
				public byte[] RawData {
					set {
						m_RawData = value;
						m_ReadCounter++;
						ConvertAqauatreamData(m_RawData);
					}
				}
				
				public bool AquastreamConnected {
					get { return m_AquastreamConnected; }
				}
				
				public double Version {
					get { return m_Version; }
				}
				
				public double Current {
					get { return m_Current; }
				}
				
				public double Voltage {
					get { return m_Voltage; }
				}
				
				public double Power {
					get { return m_Power; }
				}
				
				public int FrequenceNow {
					get { return m_FrequenceNow; }
				}
				
				public byte Status {
					get { return m_Status; }
				}
				
				/// <summary>
				/// Values outside 42..74 are replaced by 49 before scaling with integer division;
				/// for 49: (4361 - 2555) / 32 = 56. The range limits give 36 and 125, so the result
				/// always fits a byte.
				/// </summary>
				public byte SetFrequence(int Frequence)
				{
					byte frequenceByte = 0;
					
					if (Frequence < 42) {
						Frequence = 49;
					} else if (Frequence > 74) {
						Frequence = 49;
					}
					
					frequenceByte = Convert.ToByte((Frequence * 89 - 2555) / 32);
					
					return frequenceByte;
				}
				
				/// <summary>
				/// Inverse scaling of SetFrequence, with 151 and 250 first replaced by 59. For 56:
				/// 1 + (1792 + 2555) / 89 = 1 + 48 = 49, so 49 round-trips.
				/// </summary>
				public int GetFrequence(byte Frequence)
				{
					int result = 0;
					
					if (Frequence == 151 | Frequence == 250) {
						Frequence = 59;
					}
					
					result = 1 + (Frequence * 32 + 2555) / 89;
					
					return result;
				}
				
				/// <summary>
				/// Sums bytes 0..13 and compares them with a 16-bit value stored low byte first in
				/// bytes 14 and 15; the array needs at least 16 bytes.
				/// </summary>
				private bool TestChecksum(byte[] RawData)
				{
					bool checksumOk = false;
					
					int i = 0;
					int int_checksumNow = 0;
					int int_checksumFromData = 0;
					
					int_checksumNow = 0;
					for (i = 0; i <= 13; i++) {
						int_checksumNow += RawData[i];
					}
					
					int_checksumFromData = RawData[15] * 256 + RawData[14];
					
					if (int_checksumNow == int_checksumFromData) {
						checksumOk = true;
					}
					
					return checksumOk;
				}
				
				/// <summary>
				/// A bad frame leaves every decoded value unchanged. Because RawData counts before
				/// this runs, the flag turns false on the fifth bad frame in a row, when the
				/// counter reaches 5.
				/// </summary>
				private void ConvertAqauatreamData(byte[] RawData)
				{
					bool checksumOk = false;
					
					checksumOk = TestChecksum(RawData);
					
					if (checksumOk) {
						m_ReadCounter = 0;
						m_AquastreamConnected = true;
						
						// Byte 1 in hundredths, so 123 gives 1.23.
						m_Version = RawData[1] / 100.0;
						
						// Byte 13 turns into a factor from 512 to 767 that scales both voltage and
						// current.
						int int_correctionFactor = RawData[13] + 512;
						int value = 0;
						
						// Spannung berechnen
						value = RawData[5] * 255 + RawData[4];
						// The high byte is weighted by 255. Example: byte 5 = 4, byte 4 = 0,
						// factor 512 gives 1020 * 10 * 512 / 40860 = 127 after truncation, so 12.7
						// V.
						value = value * 10 * int_correctionFactor;
						value = value / 40860;
						m_Voltage = value / 10.0;
						
						// Strom berechnen
						value = RawData[3] * 255 + RawData[2];
						// Example: byte 3 = 1, byte 2 = 0, factor 512 gives 255 * 7 * 512 / 6810 =
						// 134 after truncation. The result is a whole number, and the power
						// formula divides it by 1000.
						value = value * 7 * int_correctionFactor;
						value = value / 6810;
						m_Current = value;
						
						// Leistung berechnen
						m_Power = m_Current/1000 * m_Voltage;
						
						// Frequenz berechnen
						m_FrequenceNow = GetFrequence(RawData[6]);
						
						// Status is taken only from frames that pass the checksum.
						m_Status = RawData[0];
						return ;
					}
					
					if (m_ReadCounter > 4) {
						m_AquastreamConnected = false;
					}
				}
			}
			
			[Flags()]
			public enum I2CStatusRegister : byte {
				I2CFAIL = 0x01,
				I2CBUSY = 0x02,
				I2CREAD = 0x04,
				I2CWRITE = 0x08,
				I2CREADCOMPLETE = 0x10
			}
			public multiswitch_Rev141()
			{
			}
			
			/// <summary>
			/// The layout is: 8 LED PWM, 8 AMP PWM, 2 padding, LED/AMP/relay status, 2 Aquastream,
			/// 8 save, save status, 32 RW, I2C status, key pressed, key change, jumpers, five
			/// integers, month, year, 20 RO bytes, 1 padding. The order must match the write path,
			/// and the method returns true in every case.
			/// </summary>
			public bool CreateStructureFromString(string RawData)
			{
				int offset = 0;
				
				m_UsbReadData = RawData;
				
				for (int i = 0; i < 8; i++) {
					m_LedPwm[i] = TranslationFunctions.GetByte(RawData, ref offset);
				}
				
				for (int i = 0; i < 8; i++) {
					m_AmpPwm[i] = TranslationFunctions.GetByte(RawData, ref offset);
				}
				
				// These two padding bytes correspond to the two Dummy bytes that
				// CreateStringFromStructure sends.
				Dummy = TranslationFunctions.GetByte(RawData, ref offset);
				Dummy = TranslationFunctions.GetByte(RawData, ref offset);
				
				m_LEDStatus = TranslationFunctions.GetByte(RawData, ref offset);
				m_AMPStatus = TranslationFunctions.GetByte(RawData, ref offset);
				m_RelaisStatus = TranslationFunctions.GetByte(RawData, ref offset);
				
				m_Aquastream[0] = TranslationFunctions.GetByte(RawData, ref offset);
				m_Aquastream[1] = TranslationFunctions.GetByte(RawData, ref offset);
				
				for (int i = 0; i < 8; i++) {
					m_SaveBuffer[i] = TranslationFunctions.GetByte(RawData, ref offset);
				}
				
				m_SaveStatus = TranslationFunctions.GetByte(RawData, ref offset);
				
				for (int i = 0; i < 32; i++) {
					m_RwBuffer[i] = TranslationFunctions.GetByte(RawData, ref offset);
				}
				
				m_I2CStatus = (I2CStatusRegister)TranslationFunctions.GetByte(RawData, ref offset);
				m_KeyPressed = TranslationFunctions.GetByte(RawData, ref offset);
				m_KeyChange = TranslationFunctions.GetByte(RawData, ref offset);
				m_JumperSettings = (JumperSettingsRegister)TranslationFunctions.GetByte(RawData, ref offset);
				
				m_DeviceInformations.OsVersion = TranslationFunctions.GetInteger(RawData, ref offset);
				m_DeviceInformations.FirmwareRevision = TranslationFunctions.GetInteger(RawData, ref offset);
				m_DeviceInformations.HardwareRevision = TranslationFunctions.GetInteger(RawData, ref offset);
				m_DeviceInformations.SerialNumber = TranslationFunctions.GetInteger(RawData, ref offset);
				m_DeviceInformations.Flashcounter = TranslationFunctions.GetInteger(RawData, ref offset);
				m_DeviceInformations.ProductionMonth = TranslationFunctions.GetByte(RawData, ref offset);
				m_DeviceInformations.ProductionYear = TranslationFunctions.GetByte(RawData, ref offset);
				
				for (int i = 0; i < 20; i++) {
					m_RoBuffer[i] = TranslationFunctions.GetByte(RawData, ref offset);
				}
				
				
				// A trailing byte is read past RoBuffer and dropped.
				Dummy = TranslationFunctions.GetByte(RawData, ref offset);
				
				/*Aquastream 1*/
				if (m_RoBuffer[16] == 1) {
					// The object holds a reference to m_RoBuffer itself, so the next parse
					// overwrites the frame it stored. Values other than 1 or 2 update neither
					// object.
					m_AquastreamData1.RawData = m_RoBuffer;
					/*Aquastream 2*/
				} else if (m_RoBuffer[16] == 2) {
					m_AquastreamData2.RawData = m_RoBuffer;
				}
				
				return true;
			}
			
			/// <summary>
			/// returnString starts as null and AddByte appends to it; a type that matches no
			/// branch, such as FLASH, returns null. Every branch writes the type byte plus 64
			/// bytes: 8+8+2+3+2+8+1+32 for the state layout, or 8+56 for LEDOUT and AMPOUT.
			/// </summary>
			public string CreateStringFromStructure(TransferTypeRegister TransferType)
			{
				Dummy = 0;
				string returnString = null;
				
				// The I2C branch below writes exactly the same layout; only the leading type byte
				// differs.
				if (TransferType == TransferTypeRegister.OUTPUT | TransferType == TransferTypeRegister.SAVEEEPROM | TransferType == TransferTypeRegister.BUTTON_ACK | TransferType == TransferTypeRegister.RESET) {
					TranslationFunctions.AddByte(Convert.ToByte(TransferType), ref returnString);
					
					for (int i = 0; i < 8; i++) {
						TranslationFunctions.AddByte(m_LedPwm[i], ref returnString);
					}
					
					for (int i = 0; i < 8; i++) {
						TranslationFunctions.AddByte(m_AmpPwm[i], ref returnString);
					}
					
					TranslationFunctions.AddByte(Dummy, ref returnString);
					TranslationFunctions.AddByte(Dummy, ref returnString);
					
					TranslationFunctions.AddByte(m_LEDStatus, ref returnString);
					TranslationFunctions.AddByte(m_AMPStatus, ref returnString);
					TranslationFunctions.AddByte(m_RelaisStatus, ref returnString);
					
					TranslationFunctions.AddByte(m_Aquastream[0], ref returnString);
					TranslationFunctions.AddByte(m_Aquastream[1], ref returnString);
					
					for (int i = 0; i < 8; i++) {
						TranslationFunctions.AddByte(m_SaveBuffer[i], ref returnString);
					}
					
					TranslationFunctions.AddByte(m_SaveStatus, ref returnString);
					
					for (int i = 0; i < 32; i++) {
						TranslationFunctions.AddByte(m_RwBuffer[i], ref returnString);
					}
				}
				
				if (TransferType == TransferTypeRegister.I2C_READ | TransferType == TransferTypeRegister.I2C_WRITE) {
					TranslationFunctions.AddByte(Convert.ToByte(TransferType), ref returnString);
					
					for (int i = 0; i < 8; i++) {
						TranslationFunctions.AddByte(m_LedPwm[i], ref returnString);
					}
					
					for (int i = 0; i < 8; i++) {
						TranslationFunctions.AddByte(m_AmpPwm[i], ref returnString);
					}
					
					TranslationFunctions.AddByte(Dummy, ref returnString);
					TranslationFunctions.AddByte(Dummy, ref returnString);
					
					TranslationFunctions.AddByte(m_LEDStatus, ref returnString);
					TranslationFunctions.AddByte(m_AMPStatus, ref returnString);
					TranslationFunctions.AddByte(m_RelaisStatus, ref returnString);
					
					TranslationFunctions.AddByte(m_Aquastream[0], ref returnString);
					TranslationFunctions.AddByte(m_Aquastream[1], ref returnString);
					
					for (int i = 0; i < 8; i++) {
						TranslationFunctions.AddByte(m_SaveBuffer[i], ref returnString);
					}
					
					TranslationFunctions.AddByte(m_SaveStatus, ref returnString);
					
					for (int i = 0; i < 32; i++) {
						TranslationFunctions.AddByte(m_RwBuffer[i], ref returnString);
					}
				}
				
				if (TransferType == TransferTypeRegister.LEDOUT) {
					TranslationFunctions.AddByte(Convert.ToByte(TransferType), ref returnString);
					
					for (int i = 0; i < 8; i++) {
						// LEDOUT and AMPOUT ignore the fields: they send eight fixed values (26
						// here, 15 for AMPOUT), then 56 bytes of 255.
						TranslationFunctions.AddByte((byte)26, ref returnString);
					}
					
					for (int i = 0; i < 56; i++) {
						TranslationFunctions.AddByte((byte)255, ref returnString);
					}
				}
				
				if (TransferType == TransferTypeRegister.AMPOUT) {
					TranslationFunctions.AddByte(Convert.ToByte(TransferType), ref returnString);
					
					for (int i = 0; i < 8; i++) {
						TranslationFunctions.AddByte((byte)15, ref returnString);
					}
					
					for (int i = 0; i < 56; i++) {
						TranslationFunctions.AddByte((byte)255, ref returnString);
					}
				}
				
				return returnString;
			}
			
			/// <summary>
			/// Byte 0 is the FLASH code and bytes 1..64 hold the first 64 bytes of flashData,
			/// filled with 0 where it is shorter. Bytes 65..99 stay 0 from array creation, and
			/// anything past 64 bytes of input is ignored.
			/// </summary>
			public byte[] CreateFlashData(byte[] flashData)
			{
				byte[] returnFlash = new byte[100];
				returnFlash[0] = Convert.ToByte(TransferTypeRegister.FLASH);
				
				for (int i = 0; i < 64; i++) {
					if (flashData.Length > i) {
						returnFlash[i + 1] = flashData[i];
					} else {
						returnFlash[i + 1] = 0;
					}
				}
				
				return returnFlash;
			}
		}
	}
}
