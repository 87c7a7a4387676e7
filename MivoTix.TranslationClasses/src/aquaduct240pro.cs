/*
 * Converts between the byte reports exchanged with a pump controller and engineering values such
 * as hertz, degrees, percent and flow. Each nested report class has its own report ID. When
 * parsing, it rejects a buffer whose byte 0 differs from that ID. It then reads its fields in a
 * fixed order through TranslationFunctions, with one running index carrying the read position.
 * Output reports are written back in the same field order, starting with the ID. baseFunctions
 * holds the shared scaling math, and every report class inherits it, so fields keep raw values and
 * properties convert them on each get or set. PumpData is only parsed, PumpEvent is only built,
 * and the other four report classes go both ways.
 */
using System;

namespace MivoTix.TranslationClasses
{
	/// <summary>
	/// Alle Funktionen und Konstanten für die Klassen zur
	/// Interpretation der Daten des Pump -Controllers
	/// </summary>
	/// <remarks>hier sind die Daten für die Klassen enthalten
	/// vorhanden die Klassen </remarks>
	public class aquaduct240pro
	{
		/// <summary>
		/// Created with the outer object, next to one instance each of PumpEvent, SensorSettings,
		/// PumpData, PumpKeys and AquastreamSettings. No field here holds an AdvancedPumpSettings.
		/// </summary>
		public TranslationFunctions.DataChangeCheck dataChange = new TranslationFunctions.DataChangeCheck();
		public PumpEvent pEvent = new PumpEvent();
		public SensorSettings sensSettings = new SensorSettings();
		public PumpData pData = new PumpData();
		public PumpKeys pKeys = new PumpKeys();
		/// <summary>
		/// The edge counts stored in pSettings are separate from the edge and impulse values
		/// PumpData uses for its conversions. PumpData's values are set only through its write-only
		/// properties.
		/// </summary>
		public AquastreamSettings pSettings = new AquastreamSettings();

		#region "baseFunctions"

		/// <summary>
		/// Alle Funktionen und Konstanten für die Klassen zur
		/// Interpretation der Daten des Pump -Controllers
		/// </summary>
		/// <remarks>enthält alle Konstanten und Funktionen um die Daten für die
		/// jeweilige Klasse abzurufen</remarks>
		public class baseFunctions
		{
			//Systemtakt
			private const int F_CPU			= 12000000;
			//Fan timer
			private const int F_TIMER_PUMP		= 1500000;
			//Skallierung Temperatur
			private const int TEMP_SCALER		= 100;
			//Controllerzyklus
			private const int CONTROLLER_TIMER	= 100;    
			
			//Skallierung Controllöauslenkung
			private const double LIMITER_SCALE = 0.01333155; 

			
			/// <summary>
			/// Tick rate behind the fan and flow period conversions. GetFanRpm multiplies it by 60,
			/// and GetFlow and SetFlow multiply it by 3600.
			/// </summary>
			private const double F_TIMER_RPM = 46875.0;			
			/// <summary>
			/// A raw fan period at or above MIN_RPM, or a raw flow period at or above MIN_FLOW,
			/// makes GetFanRpm or GetFlow return 0 instead of the computed value.
			/// </summary>
			private const long MIN_RPM = 300000;
			private const long MIN_FLOW = 600000;



			//Aufbereitungsfunktionen

			/// <summary>
			/// input aller Daten aus einem Report
			/// </summary>
			/// <param name="time">RAWPumpTimer</param>
			/// <returns>Pumpenfrequenz in Hz in double</returns>
			public double GetPumpFreqency(int time)
			{
				// Divides the pump timer rate by the raw period and then by 2: raw 10000 gives
				// 1,500,000 / 10000 / 2 = 75 Hz. The work is done in double, so raw 0 yields
				// positive infinity rather than an exception.
				double result = 0;
				result = F_TIMER_PUMP;
				result /= time;
				result /= 2;				
				return result;
			}
			/// <summary>
			/// setzt die Daten in die Reports für OutputReports ein 
			/// </summary>
			/// <param name="frequency">Pumpenfrequenz in Hz als double</param>
			/// <returns>als RAW konvertiert</returns>
			public int SetPumpFrequency(double frequency)
			{
				// Inverse of GetPumpFreqency with truncation. 75 Hz gives (int)150, and 1,500,000
				// / 150 = 10000. 74.9 Hz truncates to 149 and yields 10067. Any frequency below
				// 0.5 makes the divisor 0, and the integer division then throws
				// DivideByZeroException.
				int result = 0;
				result = (int)(frequency*2);
				result = F_TIMER_PUMP / result;
				return result;
			}
			/// <summary>
			/// konvertiert RAW-Wert in double Temperatur
			/// </summary>
			/// <param name="temperature">RawTemperatur</param>
			/// <returns>double temperatur</returns>
			public double GetTemperature(int temperature)
			{
				// Raw values are hundredths of a degree: raw 4545 gives 45.45, and negative raw
				// values stay negative.
				double result = 0;
				result = temperature;
				result /= TEMP_SCALER;
				return result;
			}
			/// <summary>
			/// Tempearturwerte zu RAW konvertieren
			/// </summary>
			/// <param name="temperature">Temperatur (95,45°C)</param>
			/// <returns>RAW Wert Tempearatur</returns>
			public int SetTemperature(double temperature)
			{
				// Multiplies by 100 and truncates toward zero, so 25.509 becomes 2550. No clamping
				// is done here.
				int result = 0;
				result = (int)(temperature * TEMP_SCALER); 
				return result;
			}
			/// <summary>
			/// RAW Sekundenwert in Minute/Sekunde konvertieren
			/// </summary>
			/// <param name="time">RAW Wert, Sekunden</param>
			/// <returns>double als (2min:30sec) zu (2.3)</returns>
			public double GetDeairationTime(int time)
			{
				// Raw units are tenths: raw 25 gives 2.5 and raw 255 gives 25.5.
				double result = 0;
				result = time;
				result /= 10;
				return result;
			}
			/// <summary>
			/// Sekundeneinstellungen zu RAW Werte konvertieren
			/// </summary>
			/// <param name="time">Einstellung Umgebung, Entgasung</param>
			/// <returns>Raw Wert</returns>
			public int SetDeairationTime(double time)
			{
				// Scales by 10, truncates, then clamps into 0..255 so the value fits the byte that
				// levelMeasureTime and levelMeasureTimeout store. For example, 2.5 gives 25, 30
				// gives 300 clamped to 255, and -1 gives 0.
				int result = 0;
				result = (int)(time * 10);
				if (result > 255)
				{
					result = 255;
				}
				if (result < 0)
				{
					result = 0;
				}
				return result;
			}
			/// <summary>
			/// gemessene Periode in RAW in Ampel/Umdrehung konvertieren
			/// </summary>
			/// <param name="time">raw gemessene Periode</param>
			/// <returns>A/U</returns>
			public double GetCurrentMeasurePoint(int time)
			{
				// Algebraically the result is time / 1500, so raw 1500 gives 1 and raw 0 gives 0
				// through an infinite intermediate.
				double result = 0;
				// A raw 3000 gives 500, and 1000 / 500 gives 2.
				result = (double)F_TIMER_PUMP/time;
				result = 1000 * (1 / result);
				return result;
			}
			/// <summary>
			/// Eingestellter Wert in RAW Messperiode konvertieren
			/// </summary>
			/// <param name="time">Eingestellter Messwert in Ampel/Umdrehung</param>
			/// <returns>gemessenere Periode  RAW</returns>
			public int SetCurrentMeasurePoint(double time)
			{
				// Reverses GetCurrentMeasurePoint: 2 becomes 0.002, then 500, and 1,500,000 / 500
				// = 3000. An input of 0 becomes infinity at the reciprocal, and the division then
				// gives 0, so 0 maps back to raw 0.
				int result = 0;
				time /= 1000;
				time = 1/ time;				
				result = (int)(F_TIMER_PUMP / time);
				return result;
			}
			/// <summary>
			/// Flowsettings RAW to real Value /Liter
			/// </summary>
			/// <param name="time">Einstellung</param>
			/// <returns>Flow in Liter/Stunde mit 2 Dezimalstellen</returns>
			public double GetFrequencyLimiter(int time)
			{
				// Linear scaling by LIMITER_SCALE: raw 150 gives about 2.0 and raw 255 about 3.4.
				double result = 0;
				result = time * LIMITER_SCALE;
				return result;
			}
			/// <summary>
			/// konvertiert Literzahl in RAW Wert
			/// </summary>
			/// <param name="frequency">Litereinstellung</param>
			/// <returns>RAW Wert</returns>
			public int SetFrequencyLimiter(double frequency)
			{
				int result = 0;
				// Divides by LIMITER_SCALE and truncates, then clamps into 1..255. 2.0 gives 150,
				// while 0 or any negative value becomes 1, so the raw limiter never reaches 0.
				result = (int)(frequency / LIMITER_SCALE);
				if (result > 255)
				{
					result = 255;
				}
				if (result <= 0)
				{
					result = 1;
				}
				return result;
			}

			#region "Fankonvertierungen"
			public int GetFanRpm(long rawRpm, int measureEdges)
			{
				int result = 0;
				// Computes 46875 * 60 / (rawRpm / (measureEdges / 4)). With 8 edges the divisor is
				// rawRpm / 2, so raw 5625 gives 2,812,500 / 2812.5 = 1000 rpm.
				double tempResult = F_TIMER_RPM;
				tempResult *= 60;
				double poles = measureEdges/4.0;  

				double rpmPoles = rawRpm/poles;
				tempResult /= rpmPoles;		
		
		
		
				// A raw period at or above 300000 overrides the computed value with 0. The cast
				// that follows truncates any fraction.
				if (rawRpm >= MIN_RPM)
				{
					tempResult = 0;
				}
				result = (int)tempResult;
				return result;
			}

			public double GetFlow(long rawFlow, int measureEdges, int calImpulse)
			{
				double result = 0;

				// Computes 46875 * 3600 / (rawFlow / ((measureEdges / 2) / calImpulse)). With 8
				// edges and calImpulse 256 the pole factor is 0.015625, so raw 16875 becomes
				// 1,080,000 and the flow is 168,750,000 / 1,080,000 = 156.25.
				double tempResult = F_TIMER_RPM;
				tempResult *= 3600;
				double poles = (measureEdges/2.0)/calImpulse;

				double flowPoles = rawFlow/poles;

			
				tempResult = tempResult / flowPoles;
				// Raw periods of 600000 or more report a flow of 0, the same cutoff pattern
				// GetFanRpm uses.
				if (rawFlow >= MIN_FLOW)
				{
					tempResult = 0;
				}
				result = tempResult;
				return result;
			}
			public long SetFlow(double flow, int measureEdges, int calImpulse)
			{
				long result = 0;
				// Exact inverse of GetFlow before truncation to long: 156.25 with 8 edges and
				// calImpulse 256 gives 1 / 156.25 * 0.015625 * 168,750,000 = 16875. No MIN_FLOW
				// check is applied on this side.
				double tempResult = F_TIMER_RPM;
				tempResult *= 3600;
				double poles = (measureEdges/2.0)/calImpulse;

				tempResult = 1 / flow * poles * tempResult;
				
				result = (long)tempResult;
				return result;
			}
			#endregion
			/// <summary>
			/// konvertiert Zahlenbereich 0-255 in 0-100% Darstellung
			/// </summary>
			/// <param name="data">RAW Daten</param>
			/// <returns>in 0-100% konvertiert</returns>
			public double GetByteScalePercent(byte data)
			{
				// Maps 0..255 onto 0..100 by dividing by 2.55: 255 gives 100 and 128 gives about
				// 50.2.
				double result = 0;
				result = (double)data;
				result /= 2.55;
				return result;
			}
			/// <summary>
			/// konvertiert Prozentdarstellung in RAW Wert
			/// </summary>
			/// <param name="data">Prozentual angegeben</param>
			/// <returns>(Byte)RAW</returns>
			public byte SetByteScalePercent(double data)
			{
				byte result = 0;
				// Scales by 2.55, clamps into 0..255, then truncates to a byte. 50 gives 127.5 and
				// stores 127, so reading it back with GetByteScalePercent gives about 49.8, not
				// 50. 120 percent clamps to 255.
				data = data * 2.55;
				if (data > 255)
				{
					data = 255;
				}
				if (data < 0)
				{
					data = 0;
				}	
				result = (byte)data;
				return result;
			}
			/// <summary>
			/// Berechnet das Wasserlevel aus der Pumpenleistung in l/H
			/// </summary>
			/// <param name="flowRef">Referenzleistung</param>
			/// <param name="flow">Leistung in l/H</param>
			/// <returns>Wasserstandindex</returns>
			public int GetAquaductLevel(double flowRef, double flow)
			{
				int result = 0;
				// Returns a level index from 0 to 3 by comparing flow with 93 and 96 percent of
				// flowRef. A zero reference or a zero flow short-circuits to 0.
				if (flowRef == 0)
				{
					result = 0;
				}
				else
				{
					if (flow == 0)
					{
						result = 0;
					}
					else
					{						
						// With flowRef 100, flow 92 gives 1, 95 gives 2, and 96 or more gives 3.
						// Any non-zero flow below 93, negative values included, gives 1.
						double p1 = flowRef * 0.93;
						double p2 = flowRef * 0.96;
						if (flow < p1 )
						{
							result = 1;
						}
						else if (flow < p2 )
						{
							result = 2;
						}
						else
						{
							result = 3;
						}
					}
				}
				return result;
			}
			#endregion


		}


		#region "Class AdvancedPumpSettings"
		/// <summary>
		/// defines all the fan settings
		/// </summary>
		public class AdvancedPumpSettings : baseFunctions
		{
			#region "Constants"
			/// <summary>
			/// Report ID 0x01, matching Reports.PumpAdvanced. Incoming buffers must start with this
			/// byte, and outgoing reports begin with it.
			/// </summary>
			private const byte m_reportId = 0x01;
			#endregion

			#region "Variables"
		
			/// <summary>
			/// Set to true by the first successful ConvertReportData. Later failed calls do not
			/// clear it, so it tells whether any report has been parsed.
			/// </summary>
			private bool m_isValid;
			/// <summary>
			/// Raw settings bytes that this class never interprets; it only copies them between
			/// reports.
			/// </summary>
			private byte[] m_fillBuffer = new byte[16];

			#endregion
			
			#region "Properties"
			public byte reportId
			{
				get
				{
					return (m_reportId);
				}
			}
			public bool isValid
			{
				get
				{
					return (m_isValid);
				}
			}
			/// <summary>
			/// buffer of real data from report
			/// </summary>
			/// <remarks>16 bytes length</remarks>
			public byte[] buffer
			{
				get
				{
					return (m_fillBuffer);
				}
				// Replaces the array reference. ConvertReportData and ConvertToReport both index
				// 16 entries, so a shorter array makes them fail inside their try blocks and
				// return false or null.
				set
				{
					m_fillBuffer = value;
				}
			}
			#endregion	
			/// <summary>
			/// Konvertierung der Inputreports
			/// </summary>
			/// <param name="dataBuffer"></param>
			/// <returns></returns>
			public bool ConvertReportData(byte[] dataBuffer)
			{
				bool result = false;
				if (dataBuffer == null)
				{
					result = false;
				}
				else if (dataBuffer[0] != m_reportId)
				{
					result = false;
				}
				else
				{
					// If a read throws partway through, the bytes copied before it stay in
					// m_fillBuffer and false is returned.
					try
					{
						int index = 0;
						// Reads and discards the report ID so the index points at the first
						// payload byte.
						TranslationFunctions.GetByte(dataBuffer, ref index);						
						for (int i = 0; i < 16; i++)
						{							
							m_fillBuffer[i] = TranslationFunctions.GetByte(dataBuffer, ref index);
						}
						result = true;
						m_isValid = true;
					}
					catch
					{
						result = false;
					}
				}
				return (result);
			}
			/// <summary>
			/// convert and fill report with real data (OutputReports)
			/// </summary>
			/// <returns></returns>
			public byte[] ConvertToReport()
			{
				// The array is 200 bytes, but only the ID and the 16 payload bytes, 17 in all, are
				// written; the rest stay zero. Any exception from AddByte turns the result into
				// null.
				byte[] result = new byte[200];
				int index = 0;
				try
				{
					TranslationFunctions.AddByte(ref result, m_reportId, ref index);
					for (int i = 0; i < 16; i++)
					{
						TranslationFunctions.AddByte(ref result, m_fillBuffer[i], ref index);
					}
				}
				catch
				{
					result = null;
				}
				return result;
			}
		}


		#endregion

		#region "Class PumpEvent"
		/// <summary>
		/// Runs one time for a specified mainact
		/// </summary>
		public class PumpEvent : baseFunctions
		{
			/// <summary>
			/// Report ID 0x02. This class only builds output reports and has no parsing method.
			/// </summary>
			private const byte m_reportId = 0x02;
			#region "Properties"

			/// <summary>
			/// Reportid für Datenaustausch
			/// </summary>
			/// <value>2</value>
			public byte reportId
			{
				get
				{
					return (m_reportId);
				}
			}
			#endregion
			#region "Enumerations"
			/// <summary>
			/// mögliche Aktionen des Pumpenkontrollers
			/// Rückgabe und Setzung des Event
			/// </summary>

			[FlagsAttribute()] public enum UsbEvent
			{
				/// <summary>
				/// Codes run from 0x01 to 0x0A with no member for 0x06. ConvertToReport writes the
				/// chosen one as an integer after the ID.
				/// </summary>
				CheckKeys = 0x01,
				ResetMaxFreq = 0x02,
				LoadDefaults = 0x03,
				LoadEeData = 0x04,
				SaveEeData = 0x05,
				ResetController = 0x07,
				LoadDefaultSensor = 0x08,
				StartLevelMeasure = 0x09,
				LevelSetMaxRef = 0x0A
			};
			#endregion

			
			/// <summary>
			/// konvertiert und erstellt den USB-Report
			/// </summary>
			/// <param name="usbEvent">aktuell ausgewähltes Event</param>
			/// <returns>Outputreport</returns>
			public byte[] ConvertToReport(UsbEvent usbEvent)
			{
				// Output is the ID byte followed by the event code in little-endian order, all
				// inside a 4-byte array. If AddInteger cannot fit the value, the exception yields
				// null.
				byte[] result = new byte[4];
				int index = 0;
				try
				{
					TranslationFunctions.AddByte(ref result, m_reportId, ref index);
					TranslationFunctions.AddInteger(ref result, (int)usbEvent, ref index, TranslationFunctions.byteOrder.littleEndian);
				}
				catch
				{
					result = null;
				}
				return result;
			}
		
		}

		#endregion

		#region "Class sensorSettings"

		/// <summary>
		/// Einstellungen der Sensormatrix
		/// </summary>
		/// <remarks>Erhaltene Report bilden Kurven der lüfter 
		/// begrentungen der Pumpe</remarks>
		public class SensorSettings : baseFunctions
		{
			#region "Constants"
			/// <summary>
			/// Report ID 0x03, matching Reports.SensorSettingsData.
			/// </summary>
			private const byte m_reportId = 0x03;
			#endregion
			
			#region "Variables"
			/// <summary>
			/// Four curves of 21 raw integers each. On the wire the four curves sit back to back in
			/// this field order.
			/// </summary>
			private int[]	m_sensorFanCurve = new int[21];
			private int[]	m_sensorExternCurve = new int[21];
			private int[]	m_sensorWaterCurve = new int[21];
			private int[]	m_tempatureMatchCurve = new int[21];
			private bool m_isValid;
			#endregion
	
			#region "Properties"
			public byte reportId
			{
				get
				{
					return (m_reportId);
				}
			}
			public bool isValid
			{
				get
				{
					return (m_isValid);
				}
			}
			/// <summary>
			/// Kurve der Umgebungstemperatur
			/// </summary>
			public int[] sensorFanCurve
			{
				get
				{
					return (m_sensorFanCurve);
				}
				// Setters take the caller's array as is. Parsing and building both index 21
				// entries, so a shorter array makes them return false or null.
				set
				{
					m_sensorFanCurve = value;
				}
			}
			/// <summary>
			/// Extern Temperaturkurve (20 Punkte)
			/// </summary>
			public int[] sensorExternCurve
			{
				get
				{
					return (m_sensorExternCurve);
				}
				set
				{
					m_sensorExternCurve = value;
				}
			}
			/// <summary>
			/// Wassertemperaturkurve 
			/// </summary>
			public int[] sensorWaterCurve
			{
				get
				{
					return (m_sensorWaterCurve);
				}
				set
				{
					m_sensorWaterCurve = value;
				}
			}
			/// <summary>
			/// Kurve des Offsetabgleichs
			/// </summary>
			public int[] tempatureMatchCurve {
				get
				{
					return (m_tempatureMatchCurve);
				}
				set
				{
					m_tempatureMatchCurve = value;
				}
			}
			#endregion
			/// <summary>
			/// konveritert den InputReport
			/// </summary>
			/// <param name="dataBuffer"></param>
			/// <returns></returns>
			public bool ConvertReportData(byte[] dataBuffer)
			{
				bool result = false;
				if (dataBuffer == null)
				{
					result = false;
				}
				else if (dataBuffer[0] != m_reportId)
				{
					result = false;
				}
				else
				{
					// If a read throws partway through, the curves filled before it keep their new
					// values and false is returned.
					try
					{
						int index = 0;
						// After the ID is skipped, the curves are read fan, extern, water, then
						// match, each value with little-endian GetInteger. This order must match
						// ConvertToReport.
						TranslationFunctions.GetByte(dataBuffer, ref index);
						for (int i = 0; i < 21; i++)
						{
							m_sensorFanCurve[i]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						}
						for (int ii = 0; ii < 21; ii++)
						{
							m_sensorExternCurve[ii]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						}
						for (int iii = 0; iii < 21; iii++)
						{
							m_sensorWaterCurve[iii]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						}
						for (int iv = 0; iv < 21; iv++)
						{
							m_tempatureMatchCurve[iv]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						}
						result = true;
						m_isValid = true;
					}
					catch
					{
						result = false;
					}
				}
				return (result);
			}
			/// <summary>
			/// erstellt den Outputreport
			/// </summary>
			/// <returns></returns>
			public byte[] ConvertToReport()
			{
				// Writes the ID, then the four curves in the order ConvertReportData reads them,
				// so both sides share one field layout. The unused tail of the 200-byte array
				// stays zero.
				byte[] result = new byte[200];
				int index = 0;
				try
				{
					TranslationFunctions.AddByte(ref result, m_reportId, ref index);
					for (int i = 0; i < 21; i++)
					{
						TranslationFunctions.AddInteger(ref result, m_sensorFanCurve[i], ref index, TranslationFunctions.byteOrder.littleEndian);
					}
					for (int ii = 0; ii < 21; ii++)
					{
						TranslationFunctions.AddInteger(ref result, m_sensorExternCurve[ii], ref index, TranslationFunctions.byteOrder.littleEndian);
					}
					for (int iii = 0; iii < 21; iii++)
					{
						TranslationFunctions.AddInteger(ref result, m_sensorWaterCurve[iii], ref index, TranslationFunctions.byteOrder.littleEndian);
					}
					for (int iv = 0; iv < 21; iv++)
					{
						TranslationFunctions.AddInteger(ref result, m_tempatureMatchCurve[iv], ref index, TranslationFunctions.byteOrder.littleEndian);
					}
				}
				catch
				{
					result = null;
				}
				return result;
			}		
		}
		#endregion

		#region "PumpData"
		/// <summary>
		/// gesammte Daten der Pumpe als Report
		/// </summary>
		/// <remarks>enthält alle daten der Pumpe einzeln und als Report
		/// aufbereitet </remarks>
		public class PumpData : baseFunctions
		{
			#region "Constants"
			/// <summary>
			/// Divisors and the factor used by GetVDD, GetFanVoltage and GetPumpCurrent;
			/// SCALEPUMPCURRENT evaluates to 1.6.
			/// </summary>
			private const double SCALE12V = 61;
			private const double SCALEFANOUT = 63;
			private const double SCALEPUMPCURRENT = 1600.0/1000;
			/// <summary>
			/// Report ID 0x04. PumpData is parse-only and has no ConvertToReport.
			/// </summary>
			private const byte m_reportId = 0x04;
			#endregion
			#region "Variables"
			//additional for calculation
			private int m_impFlow = 256;
			/// <summary>
			/// The defaults of 256 impulses, 8 fan edges and 8 flow edges feed fanRpm, flow and
			/// level until the write-only setters replace them. Parsing a report never changes
			/// these three values.
			/// </summary>
			private int m_edgesFan = 8;
			private int m_edgesFlow = 8;
			private bool m_i2cEnable;
			//raw data recieved
			private int m_frequency;
			/// <summary>
			/// Raw report values are kept unconverted, and most properties below convert them on
			/// each read. The three temperatures are the exception: they are converted once during
			/// parsing.
			/// </summary>
			private int m_maxFrequency;
			private long m_flow;
			private long m_fanRpm;
			private byte m_fanPower;
			private byte m_alarm;
			private byte m_mode;
			private long m_controllerOut;
			private long m_controllerI;
			private long m_controllerP;
			private long m_controllerD;
			private long m_level;
			private byte m_levelStat;										
			/// <summary>
			/// Six raw sensor integers in report order. The properties shown use index 3 for
			/// measured fan voltage, 4 for supply voltage and 5 for pump current.
			/// </summary>
			private int[] m_rawSensorData = new int[6];
			private double[] m_temperatures = new double[3];
			//Versiondata
			private int m_firmware;
			private int m_bootloader;
			private int m_hardware;
			private int m_serial;
			/// <summary>
			/// publicKey returns this array itself, so a caller that changes its bytes changes the
			/// stored key.
			/// </summary>
			private byte[] m_publicKey = new byte[6];
			//structures
			private  tAlarm m_alarmData = new tAlarm();
			/// <summary>
			/// Cached structs that the alarm, mode and levelStat getters refill on every read.
			/// Because they are structs, each getter hands out a copy.
			/// </summary>
			private tKeyMode m_keyMode = new tKeyMode();
			private tLevelStat m_levelStatStr = new tLevelStat();

			#endregion

			#region "Properties"
			public byte reportId
			{
				get
				{
					return (m_reportId);
				}
			}
			/// <summary>
			/// Impuls in U/l
			/// </summary>
			public int impFlow
			{
				// Write-only; it becomes the calImpulse argument of GetFlow for both flow and
				// level. With 8 edges, a value of 256 gives a pole factor of 0.015625.
				set
				{
					m_impFlow = value;
				}
			}
			/// <summary>
			/// Impuls bei Lüferumdrehungen, reserviert für Änderung der Polzahl
			/// und minimalen Tachobetrieb
			/// </summary>
			public int edgesFan
			{
				// Write-only; GetFanRpm divides it by 4, so the default of 8 halves the raw
				// period.
				set
				{
					m_edgesFan = value;
				}
			}
			/// <summary>
			/// Flowimppuls, wird vom Tacho errechnet
			/// </summary>
			public int edgesFlow
			{
				// Write-only; GetFlow halves it before dividing by impFlow.
				set
				{
					m_edgesFlow = value;
				}
			}
			/// <summary>
			/// I2C - Buserkennung, reserviert und wird z. Zt. immer auf true gestetzt
			/// </summary>
			public bool i2cEnable
			{
				set
				{
					m_i2cEnable = value;
				}
			}
			/// <summary>
			/// Gemessene Sensordaten
			/// </summary>
			/// <remarks>Externer Gemsensor ist als Nebensensor geführt mit
			/// der Durchflussmessung (Flowsensor Aquastreamultimate)</remarks>
			public int[] rawSensorData
			{
				get
				{
					return (m_rawSensorData);
				}
			}
			/// <summary>
			/// alle gemesen Temperaturen aus den Sensordaten konvertiert
			/// </summary>
			public double[] temperatures
			{
				get
				{
					return (m_temperatures);
				}
			}
			
			/// <summary>
			/// Pumpenfrequenz konvertiert
			/// </summary>
			public double frequency
			{
				get
				{
					// Converted from the raw timer period on each read: raw 10000 reads as 75 Hz.
					return GetPumpFreqency(m_frequency);
				}
			}
			/// <summary>
			/// am weitesten angefahrenste Frequenz
			/// </summary>
			public double maxFrequency
			{
				get
				{
					return GetPumpFreqency(m_maxFrequency);
				}
			}
			/// <summary>
			/// Gemesser Durchfluss
			/// </summary>
			public double flow
			{
				get
				{
					// Uses the edge and impulse values set on this object, not those in
					// AquastreamSettings. Raw 16875 with the defaults reads as 156.25.
					return GetFlow(m_flow, m_edgesFlow, m_impFlow);		
				}
			}
			/// <summary>
			/// Lüfterdrehzahl
			/// </summary>
			public int fanRpm
			{
				get
				{
					// With the default of 8 edges, raw 5625 reads as 1000, and raw 300000 or more
					// reads as 0.
					return GetFanRpm(m_fanRpm, m_edgesFan);
				}
			}
			/// <summary>
			/// Lüfterleistung in Prozent
			/// </summary>
			public double fanPower
			{
				get
				{
					return GetByteScalePercent(m_fanPower);
				}
			}
			/// <summary>
			/// alle registrierten Alarme
			/// </summary>
			public tAlarm alarm
			{
				get
				{
					// The sensor, fan and flow alarm bits are decoded only when mode bit 0x04 is
					// set. Otherwise they read false whatever m_alarm holds, so raw 0x11 with that
					// bit clear reports neither Sensor0 nor Flow. The pump, short and both
					// over-temperature bits are decoded on every path.
					if (mode.aquastreamModeUltra == false)
					{
						m_alarmData.Sensor0 = false;
						m_alarmData.Sensor1 = false;
						m_alarmData.Fan = false;
						m_alarmData.Flow = false;
					}
					else
					{
						m_alarmData.Sensor0 = TranslationFunctions.GetBit(m_alarm, 0x01);
						m_alarmData.Sensor1 = TranslationFunctions.GetBit(m_alarm, 0x02);
						m_alarmData.Fan = TranslationFunctions.GetBit(m_alarm, 0x08);
						m_alarmData.Flow = TranslationFunctions.GetBit(m_alarm, 0x10);
					}
					m_alarmData.Pump = TranslationFunctions.GetBit(m_alarm, 0x04);
					m_alarmData.FanShort = TranslationFunctions.GetBit(m_alarm, 0x20);
					m_alarmData.FanOverTempearature90 = TranslationFunctions.GetBit(m_alarm, 0x40);
					m_alarmData.FanOverTempearature70 = TranslationFunctions.GetBit(m_alarm, 0x80);
					return m_alarmData;
				}
			}
			/// <summary>
			/// alle angeschlossenen Settingskeys
			/// </summary>
			public tKeyMode mode
			{
				get
				{
					// Decodes bits 0x01, 0x02 and 0x04 of the raw mode byte; the alarm getter
					// calls this to decide which alarm bits to expose.
					m_keyMode.advancedPumpSettings = TranslationFunctions.GetBit(m_mode, 0x01);
					m_keyMode.aquastreamModeAdvanced = TranslationFunctions.GetBit(m_mode, 0x02);
					m_keyMode.aquastreamModeUltra = TranslationFunctions.GetBit(m_mode, 0x04);
					return (m_keyMode);
				}
			}
			/// <summary>
			/// Auslenkung der Drehzahlkontrolle in Prozent
			/// </summary>
			public double controllerOut
			{
				get
				{
					// Raw controller values are divided by 167772, so 8,388,600 reads as 50.0.
					return GetControllerOutScale(m_controllerOut);
				}
			}
			/// <summary>
			/// Integralanteil des Drehzahlcontrollers in Zahlenausdruck
			/// </summary>
			public double controllerI
			{
				get
				{
					// controllerI, controllerP and controllerD share this scaling but are parsed
					// with GetLongSigned, while controllerOut is parsed with GetLong.
					return GetControllerOutScale(m_controllerI);
				}
			}
			/// <summary>
			/// Proportionalteil des Controllers
			/// </summary>
			public double controllerP
			{
				get
				{
					return GetControllerOutScale(m_controllerP);
				}
			}
			/// <summary>
			/// Differenzialteil des des Controllers
			/// </summary>
			public double controllerD
			{
				get
				{
					return GetControllerOutScale(m_controllerD);
				}
			}
			/// <summary>
			/// Der zu der letzten Messung Leistung bei Wasserstandmeßmodus
			/// </summary>
			public double level
			{
				get
				{	
					// Applies the same flow conversion, 600000 cutoff and edge settings as flow,
					// to the raw value from the level measurement.
					return GetFlow(m_level, m_edgesFlow, m_impFlow);					
				}
			}
			/// <summary>
			/// Status der Tachoprozesse
			/// </summary>
			public tLevelStat levelStat
			{
				get
				{
					// Bits 0x01, 0x02, 0x04 and 0x08 of the raw status byte map to the four
					// fields; any higher bits are ignored.
					m_levelStatStr.StartingLevelMeasure = TranslationFunctions.GetBit(m_levelStat, 0x01);
					m_levelStatStr.TimeoutMeasure = TranslationFunctions.GetBit(m_levelStat, 0x02);
					m_levelStatStr.Run = TranslationFunctions.GetBit(m_levelStat, 0x04);
					m_levelStatStr.Finish = TranslationFunctions.GetBit(m_levelStat, 0x08);
					return (m_levelStatStr);
				}
			}
			/// <summary>
			/// Die aktuell aufgespielte Firmware
			/// </summary>
			public int firmware
			{
				get
				{
					return m_firmware;
				}
			}
			/// <summary>
			/// Version des Bootloaders
			/// </summary>
			public int bootloader
			{
				get
				{
					return m_bootloader;
				}
			}
			/// <summary>
			/// Die eingestellte Hardwareversion der Schaltung
			/// </summary>
			public int hardware
			{
				get
				{
					return m_hardware;
				}
			}
			public int serial
			{
				get
				{
					return m_serial;
				}
			}
			/// <summary>
			/// Security Keys to ascii stringinterpreter
			/// </summary>
			public byte[] publicKey
			{
				get
				{
					return m_publicKey;
				}
			}
			/// <summary>
			/// Stromverbrauch der Pumpe errechnet in mW
			/// </summary>
			public double pumpCurrent
			{
				get
				{
					// Raw index 5 times 1.6, so raw 500 gives 800.
					return GetPumpCurrent(m_rawSensorData[5]);
				}
			}
			/// <summary>
			/// Lüfter voltage Ausgang in berechnet
			/// </summary>
			public double fanVoltage
			{
				get
				{
					// Supply voltage scaled by the fan power percentage. Raw vdd 732 is 12.0 and
					// fan power byte 128 is about 50.2 percent, giving about 6.02. This is
					// computed; fanVoltageMeasured reads raw index 3 instead.
					return GetVDD(m_rawSensorData[4])*(GetByteScalePercent(m_fanPower)/100);
				}
			}
			/// <summary>
			/// Lüftervoltmessung
			/// </summary>
			public double fanVoltageMeasured
			{
				get
				{
					// Raw index 3 divided by 63, so raw 756 gives 12.0.
					return GetFanVoltage(m_rawSensorData[3]);
				}
			}
			/// <summary>
			/// Versorgungsspannung der Pumpe
			/// </summary>
			public double vdd
			{
				get
				{
					// Raw index 4 divided by 61, so raw 732 gives 12.0.
					return GetVDD(m_rawSensorData[4]);
				}
			}
			public double pumpPower
			{
				get
				{
					// Current divided by 1000, times supply voltage. Raw current 500 (800) and raw
					// vdd 732 (12.0) give 0.8 * 12.0 = 9.6.
					return (double)GetPumpCurrent(m_rawSensorData[5])/1000*GetVDD(m_rawSensorData[4]);
				}
			}
			#endregion			 
			#region "Structs"
			/// <summary>
			/// Uses the same bit layout as AquastreamSettings.tAlarm: Sensor0 0x01, Sensor1 0x02,
			/// Pump 0x04, Fan 0x08, Flow 0x10, FanShort 0x20, then 0x40 and 0x80 for the two
			/// over-temperature flags. It is still a separate struct type, so values cannot be
			/// assigned directly between the two.
			/// </summary>
			public struct tAlarm
			{
				public bool Sensor0;
				public bool Sensor1;
				public bool Pump;
				public bool Fan;
				public bool Flow;
				public bool FanShort;
				public bool FanOverTempearature90;
				public bool FanOverTempearature70;
			}
			public struct tKeyMode
			{
				public bool advancedPumpSettings;
				public bool aquastreamModeAdvanced;
				public bool aquastreamModeUltra;
			}
			public struct tLevelStat
			{
				public bool StartingLevelMeasure;
				public bool TimeoutMeasure;
				public bool Run;
				public bool Finish;
			}
			#endregion

			#region "Converting"
			public bool ConvertReportData(byte[] dataBuffer)
			{
				bool result = false;
				if (dataBuffer == null)
				{
					result = false;
				}
				else if (dataBuffer[0] != m_reportId)
				{
					result = false;
				}
				else
				{
					try
					{
						// Fields are read strictly in wire order with one running index.
						// Inserting, removing or resizing any read shifts every later field.
						int index = 0;
						TranslationFunctions.GetByte(dataBuffer, ref index);
						m_rawSensorData[0]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_rawSensorData[1]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_rawSensorData[2]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_rawSensorData[3]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_rawSensorData[4]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_rawSensorData[5]= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						// Temperatures are converted to degrees here, so temperatures returns
						// final values, while the other raw fields convert on access.
						m_temperatures[0] = GetTemperature(TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian));
						m_temperatures[1] = GetTemperature(TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian));
						m_temperatures[2] = GetTemperature(TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian));
						m_frequency= TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_maxFrequency = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						// Flow and fan values are read as longs, and the frequencies before them
						// as integers.
						m_flow = TranslationFunctions.GetLong(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_fanRpm =TranslationFunctions.GetLong(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_fanPower = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_alarm = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_mode = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_controllerOut = TranslationFunctions.GetLong(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_controllerI = TranslationFunctions.GetLongSigned(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_controllerP = TranslationFunctions.GetLongSigned(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_controllerD = TranslationFunctions.GetLongSigned(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_level= TranslationFunctions.GetLong(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_levelStat = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_firmware = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_bootloader = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_hardware = TranslationFunctions.GetInteger(dataBuffer, ref index,TranslationFunctions.byteOrder.littleEndian);
						//reserved nicht verwendet
						TranslationFunctions.GetByte(dataBuffer, ref index);
						// Together with the read above, this skips two bytes so that serial and
						// publicKey come from their own offsets.
						TranslationFunctions.GetByte(dataBuffer, ref index);
						m_serial = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						for (int i = 0; i < 6; i++)
						{
							m_publicKey[i] = TranslationFunctions.GetByte(dataBuffer, ref index);
						}
						// PumpData has no isValid flag; success is known only from the return
						// value.
						result = true;
					}
					catch
					{
						// If any read throws, fields read before it keep their new values and
						// false is returned.
						result = false;
					}
				}
				return (result);
			}
			#endregion

			#region "Skallierungsfunktionen"
			private double GetVDD(int rawVoltage)
			{
				double result = rawVoltage / SCALE12V;	
				return result;
			}
			private double GetFanVoltage(int rawVoltage)
			{
				double result = rawVoltage / SCALEFANOUT;
				return result;
			}
			private double GetPumpCurrent(int rawCurrent)
			{
				double result = rawCurrent * SCALEPUMPCURRENT ;
				return result;
			}
			private double GetControllerOutScale(long value)
			{
				// The long is divided by a double, so negative values from the signed reads give
				// negative results; -167772 gives -1.0.
				double result = 167772;
				result = value/result;
				return result;
			}
			#endregion		
		}
		#endregion

		#region "Pump Key"
		/// <summary>
		/// Report der aktuell angeschlossenen Settings Keys
		/// </summary>
		public class PumpKeys : baseFunctions
		{
			#region "Constants"
			/// <summary>
			/// Report ID 0x05, matching Reports.Keys.
			/// </summary>
			private const byte m_reportId = 0x05;
			#endregion

			#region "Variables"
			/// <summary>
			/// Three 6-byte keys in wire order: advancdPumpKey, fanAmpKey, then fanControllerKey.
			/// Their bytes are stored without interpretation.
			/// </summary>
			private byte[] m_advancdPumpKey = new byte[6];
			private byte[] m_fanAmpKey = new byte[6];
			private byte[] m_fanControllerKey = new byte[6];			
			private bool m_isValid;

			#endregion

			#region "Properties"
			public byte reportId
			{
				get
				{
					return m_reportId;
				}
			}
			public bool isValid
			{
				get
				{
					return m_isValid;
				}
			}
			public byte[] advancdPumpKey
			{
				get
				{
					return m_advancdPumpKey;
				}
				// Setters store the caller's array. With fewer than 6 bytes, ConvertToReport
				// returns null and ConvertReportData returns false.
				set
				{
					m_advancdPumpKey = value;
				}
			}
			public byte[] fanAmpKey
			{
				get
				{
					return m_fanAmpKey;
				}
				set
				{
					m_fanAmpKey = value;
				}
			}
			public byte[] fanControllerKey
			{
				get
				{
					return m_fanControllerKey;
				}
				set
				{
					m_fanControllerKey = value;
				}
			}


			#endregion
			/// <summary>
			/// konvertiert den Report
			/// </summary>
			/// <param name="dataBuffer"></param>
			/// <returns></returns>
			public bool ConvertReportData(byte[] dataBuffer)
			{
				bool result = false;
				if (dataBuffer == null)
				{
					result = false;
				}
				else if (dataBuffer[0] != m_reportId)
				{
					result = false;
				}
				else
				{
					try
					{
						int index = 0;
						// After the ID, 18 bytes are read, six per key, in the field order above.
						TranslationFunctions.GetByte(dataBuffer, ref index);
						for (int i = 0; i < 6; i++)
						{
							m_advancdPumpKey[i] = TranslationFunctions.GetByte(dataBuffer, ref index);
						}
						for (int i = 0; i < 6; i++)
						{
							m_fanAmpKey[i] = TranslationFunctions.GetByte(dataBuffer, ref index);
						}
						for (int i = 0; i < 6; i++)
						{
							m_fanControllerKey[i] = TranslationFunctions.GetByte(dataBuffer, ref index);
						}						
						result = true;
						m_isValid = true;
					}
					catch
					{
						result = false;
					}
				}
				return (result);
			}
			/// <summary>
			/// erstellt den Outputreport
			/// </summary>
			/// <returns></returns>
			public byte[] ConvertToReport()
			{
				// Writes 19 bytes, the ID plus 18 key bytes, into a 200-byte array whose remainder
				// stays zero.
				byte[] result = new byte[200];
				int index = 0;
				try
				{
					TranslationFunctions.AddByte(ref result, m_reportId, ref index);
					for (int i = 0; i < 6; i++)
					{
						TranslationFunctions.AddByte(ref result, m_advancdPumpKey[i], ref index);
					}
					for (int i = 0; i < 6; i++)
					{
						TranslationFunctions.AddByte(ref result, m_fanAmpKey[i], ref index);
					}
					for (int i = 0; i < 6; i++)
					{
						TranslationFunctions.AddByte(ref result, m_fanControllerKey[i], ref index);
					}	
				}
				catch
				{
					result = null;
				}
				return result;
			}
		}
			#endregion

		#region "Aquastream Settings"
		/// <summary>
		/// alle Einstellungen des Aquastreamkontrollers
		/// </summary>
		public class AquastreamSettings : baseFunctions
		{
			#region "Constants"
			/// <summary>
			/// frequencyResetCycle is stored multiplied by 275, and the getter divides back with
			/// integer division, so the raw default of 100000 reads as 363.
			/// </summary>
			private const long RESET_FREQ_SCALE = 275;
			/// <summary>
			/// The base class's constant of the same name is private, so this class declares its
			/// own 46875 for the static tacho conversions.
			/// </summary>
			private const double F_TIMER_RPM = 46875;
			private const byte m_reportId = 0x06;
			#endregion

			#region "Variables"
			/// <summary>
			/// Field defaults hold until the first successful ConvertReportData, so a
			/// ConvertToReport before any parse sends these values. For example, the pump frequency
			/// is raw 10000, which reads as 75 Hz.
			/// </summary>
			private byte m_i2cAddress = 10;
			private byte m_i2cSettings = 0;
			private byte m_pumpModeA = 0;
			private byte m_pumpModeB = 0;
			private byte m_sensorBridge = 255;
			private byte m_measureFanEdges = 4;
			private byte m_measureFlowEdges = 4;
			private int m_pumpFrequency = 10000;
			private int m_pumpMinFrequency = 10000;
			private long m_frequencyResetCycle = 100000;
			private byte m_alarmEnable = 0;
			private byte m_tachoSettings = 0;
			private int m_tachoFrequency = 0;
			private long m_flowAlarmValue;
			private int[] m_sensorAlarmTemperature = new int[2];
			private byte m_fanModeSettings;
			private byte m_fanManualPower;
			private int m_controllerHysterese;
			private byte m_controllerSensor = 0;
			private int m_controllerSetTemp;
			private int m_controllerP;
			private int m_controllerI;
			private int m_controllerD;
			private int m_sensorMinTemperature;
			private int m_sensorMaxTemperature;
			private byte m_fanMinimumPower;
			private byte m_fanMaximumPower;
			private long m_levelRef;
			private int m_levelFrequency;
			private int m_levelMeasureTime = 0;
			private byte m_levelTimeout;
			private byte m_levelConfig = 0;
			private byte m_summerConfig = 0;
			private tPumpMode m_pumpSettings = new tPumpMode();
			private tAlarm m_alarmSettings = new tAlarm();
			private tTachoMode m_tachoModeSettings = new tTachoMode();
			private tFanMode m_fanSettings = new tFanMode();
			/// <summary>
			/// Set only by a successful parse; building a report does not look at it.
			/// </summary>
			private bool m_isValid;
			#endregion

			#region "Properties"
			public byte reportId
			{
				get
				{
					return (m_reportId);
				}
			}
			public bool isValid
			{
				get
				{
					return (m_isValid);
				}
			}

			public tPumpMode pumpSettings
			{
				get
				{
					// All bit-field properties here share one pattern: the getter refreshes a
					// cached struct from the raw byte, and the setter writes each field back
					// through SetBit. The struct is returned by value, so changing a field of the
					// returned copy has no effect until the whole struct is assigned back.
					m_pumpSettings.Dearation = TranslationFunctions.GetBit(m_pumpModeA, 0x01);
					m_pumpSettings.PumpAutoMax = TranslationFunctions.GetBit(m_pumpModeA, 0x02);
					m_pumpSettings.ResetPumpMax = TranslationFunctions.GetBit(m_pumpModeA, 0x04);
					m_pumpSettings.minFrequencyForce = TranslationFunctions.GetBit(m_pumpModeA, 0x08);
					return (m_pumpSettings);
				}
				set
				{
					m_pumpSettings = value;
					// Only masks 0x01 to 0x08 are passed to SetBit; m_pumpModeB is not involved in
					// this property.
					TranslationFunctions.SetBit(ref m_pumpModeA, 0x01, m_pumpSettings.Dearation);
					TranslationFunctions.SetBit(ref m_pumpModeA, 0x02, m_pumpSettings.PumpAutoMax);
					TranslationFunctions.SetBit(ref m_pumpModeA, 0x04, m_pumpSettings.ResetPumpMax);
					TranslationFunctions.SetBit(ref m_pumpModeA, 0x08, m_pumpSettings.minFrequencyForce);
				}
			}
			/// <summary>
			/// Impulsmessung des Lüfters bezüglich Polanzahl
			/// </summary>
			public int measureFanEdges
			{
				get
				{
					return (m_measureFanEdges);
				}
				set
				{
					// Cast to byte, so values above 255 wrap: 260 stores 4. measureFlowEdges
					// behaves the same.
					m_measureFanEdges = (byte)value;
				}
			}
			/// <summary>
			/// Impulse des Flowsensor
			/// </summary>
			public int measureFlowEdges
			{
				get
				{
					return (m_measureFlowEdges);
				}
				set
				{
					m_measureFlowEdges = (byte)value;
				}
			}
			/// <summary>
			/// Pumpenfrequenz
			/// </summary>
			public double pumpFrequency
			{
				get
				{
					return GetPumpFreqency(m_pumpFrequency);
				}
				set
				{
					// Pump frequencies round-trip through the timer period, so setting 74.9 stores
					// 10067 and reads back as about 74.5. Below 0.5, SetPumpFrequency throws.
					m_pumpFrequency = SetPumpFrequency(value);
				}
			}
			public double pumpMinFrequency
			{
				get
				{
					return GetPumpFreqency(m_pumpMinFrequency);
				}
				set
				{
					m_pumpMinFrequency = SetPumpFrequency(value);
				}
			}
			public int frequencyResetCycle
			{
				get
				{
					// Integer division drops the remainder: raw 110000 reads as 400, and raw
					// 100000 as 363.
					return (int)(m_frequencyResetCycle / RESET_FREQ_SCALE);
				}
				set
				{
					// The int value is widened to long before the multiplication by 275, so 400
					// stores 110000.
					m_frequencyResetCycle = value * RESET_FREQ_SCALE;
				}
			}
			public tAlarm alarmSettings
			{
				get
				{
					// Same bit positions as the PumpData alarm bits, but here all eight are
					// decoded without checking any mode, and the setter writes them back to
					// m_alarmEnable.
					m_alarmSettings.Sensor0 = TranslationFunctions.GetBit(m_alarmEnable, 0x01);
					m_alarmSettings.Sensor1 = TranslationFunctions.GetBit(m_alarmEnable, 0x02);
					m_alarmSettings.Pump = TranslationFunctions.GetBit(m_alarmEnable, 0x04);
					m_alarmSettings.Fan = TranslationFunctions.GetBit(m_alarmEnable, 0x08);
					m_alarmSettings.Flow = TranslationFunctions.GetBit(m_alarmEnable, 0x10);
					m_alarmSettings.FanShort = TranslationFunctions.GetBit(m_alarmEnable, 0x20);
					m_alarmSettings.FanOverTempearature90  = TranslationFunctions.GetBit(m_alarmEnable, 0x40);
					m_alarmSettings.FanOverTempearature70  = TranslationFunctions.GetBit(m_alarmEnable, 0x80);
					return m_alarmSettings;
				}
				set
				{
					m_alarmSettings = value;
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x01, m_alarmSettings.Sensor0);
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x02, m_alarmSettings.Sensor1);
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x04, m_alarmSettings.Pump);
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x08, m_alarmSettings.Fan);
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x10, m_alarmSettings.Flow);
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x20, m_alarmSettings.FanShort);
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x40, m_alarmSettings.FanOverTempearature90);
					TranslationFunctions.SetBit(ref m_alarmEnable, 0x80, m_alarmSettings.FanOverTempearature70);
				}
			}
			public tTachoMode tachoSettings
			{
				get
				{
					// The five tacho flags use bits 0x01 to 0x10; higher bits are not decoded.
					m_tachoModeSettings.LinkFan = TranslationFunctions.GetBit(m_tachoSettings, 0x01);
					m_tachoModeSettings.LinkFlow = TranslationFunctions.GetBit(m_tachoSettings, 0x02);
					m_tachoModeSettings.LinkPump = TranslationFunctions.GetBit(m_tachoSettings, 0x04);
					m_tachoModeSettings.LinkStatic = TranslationFunctions.GetBit(m_tachoSettings, 0x08);
					m_tachoModeSettings.AlarmInterrupt = TranslationFunctions.GetBit(m_tachoSettings, 0x10);
					return (m_tachoModeSettings);
				}
				set
				{
					m_tachoModeSettings = value;
					TranslationFunctions.SetBit(ref m_tachoSettings, 0x01, m_tachoModeSettings.LinkFan);
					TranslationFunctions.SetBit(ref m_tachoSettings, 0x02, m_tachoModeSettings.LinkFlow);
					TranslationFunctions.SetBit(ref m_tachoSettings, 0x04, m_tachoModeSettings.LinkPump);
					TranslationFunctions.SetBit(ref m_tachoSettings, 0x08, m_tachoModeSettings.LinkStatic);
					TranslationFunctions.SetBit(ref m_tachoSettings, 0x10, m_tachoModeSettings.AlarmInterrupt);
				}
			}
			public int tachoFrequency
			{
				get
				{
					// Converted through GetStaticTachoRpm and SetStaticTachoRpm: 1000 rpm stores
					// 284 and reads back as 1000.
					return GetStaticTachoRpm(m_tachoFrequency);
				}
				set
				{
					m_tachoFrequency = SetStaticTachoRpm(value);
				}
			}
			public double GetflowAlarm(int edges, int calImpulse)
			{
				// The edge count and calibration impulse come from the caller; this class's own
				// measureFlowEdges is not used here.
				return GetFlow(m_flowAlarmValue, edges, calImpulse);
			}
			public void SetflowAlarm(int edges, int calImpulse, double flowAlarm )
			{
				// Stores SetFlow's truncated long. With 8 edges and 256 impulses, a limit of
				// 156.25 stores 16875.
				m_flowAlarmValue = SetFlow(flowAlarm, edges, calImpulse);
			}
			/// <summary>
			/// gesetzter Temperaturalarm Sensor0 (1)
			/// </summary>
			public double sensor0Alarm
			{
				get
				{
					// Sensor alarm temperatures are hundredths of a degree, kept in array slots 0
					// and 1 and written to the report in that order.
					return GetTemperature(m_sensorAlarmTemperature[0]);
				}
				set
				{
					m_sensorAlarmTemperature[0] = SetTemperature(value);
				}
			}
			/// <summary>
			/// gesetzter Temperaturalarm Sensor1 (2)
			/// </summary>
			public double sensor1Alarm
			{
				get
				{
					return GetTemperature(m_sensorAlarmTemperature[1]);
				}
				set
				{
					m_sensorAlarmTemperature[1] = SetTemperature(value);
				}
			}
			
			public tFanMode fanSettings
			{
				get
				{
					// Three mode bits are used: FanManual 0x01, FanAutomatic 0x02 and
					// FanHoldMinPower 0x04.
					m_fanSettings.FanManual = TranslationFunctions.GetBit(m_fanModeSettings, 0x01);
					m_fanSettings.FanAutomatic = TranslationFunctions.GetBit(m_fanModeSettings, 0x02);
					m_fanSettings.FanHoldMinPower = TranslationFunctions.GetBit(m_fanModeSettings, 0x04);
					return (m_fanSettings);
				}
				set
				{
					m_fanSettings = value;
					TranslationFunctions.SetBit(ref m_fanModeSettings, 0x01, m_fanSettings.FanManual);
					TranslationFunctions.SetBit(ref m_fanModeSettings, 0x02, m_fanSettings.FanAutomatic);
					TranslationFunctions.SetBit(ref m_fanModeSettings, 0x04, m_fanSettings.FanHoldMinPower);
				}
			}
			public double fanManualPower
			{
				get
				{
					return GetByteScalePercent(m_fanManualPower);
				}
				set
				{
					// Percent values pass through SetByteScalePercent, so 50 stores 127 and reads
					// back as about 49.8. fanMinimumPower and fanMaximumPower behave the same way.
					m_fanManualPower = SetByteScalePercent(value);
				}
			}
			public double controllerHysterese
			{
				get
				{
					return GetTemperature(m_controllerHysterese);
				}
				set
				{
					// Hysteresis uses the same hundredths scaling as the temperatures, so 1.5
					// stores 150.
					m_controllerHysterese = SetTemperature(value);
				}
			}
			/// <summary>
			/// Sensorauswahl 0: Sensor0 1: Sensor1
			/// </summary>
			public int controllerSensor
			{
				get
				{
					return m_controllerSensor;
				}
				set
				{
					// Cast to byte, so only the low 8 bits of the value are kept.
					m_controllerSensor = (byte) value;
				}
			}
			public double controllerSetTemp
			{
				get
				{
					return GetTemperature(m_controllerSetTemp);
				}
				set
				{
					m_controllerSetTemp = SetTemperature(value);
				}
			}
			/// <summary>
			/// Controllerkonstanten
			/// </summary>
			/// <remarks>Errechnung der konstanten nicht bekannt</remarks>
			public int controllerP
			{
				get
				{
					return m_controllerP;
				}
				set
				{
					m_controllerP = value;
				}
			}			
			public int controllerI
			{
				get
				{
					return m_controllerI;
				}
				set
				{
					m_controllerI = value;
				}
			}
			public int controllerD
			{
				get
				{
					return m_controllerD;
				}
				set
				{
					m_controllerD = value;
				}
			}
			public double sensorMinTemperature
			{
				get
				{
					return GetTemperature(m_sensorMinTemperature);
				}
				set
				{
					m_sensorMinTemperature = SetTemperature(value);
				}
			}
			/// <summary>
			/// Regelbereichstemperaturen
			/// </summary>
			public double sensorMaxTemperature
			{
				get
				{
					return GetTemperature(m_sensorMaxTemperature);
				}
				set
				{
					m_sensorMaxTemperature = SetTemperature(value);
				}
			}
			public double fanMinimumPower
			{
				get
				{
					return GetByteScalePercent(m_fanMinimumPower);
				}
				set
				{
					m_fanMinimumPower = SetByteScalePercent(value);
				}
			}
			public double fanMaximumPower
			{
				get
				{
					return GetByteScalePercent(m_fanMaximumPower);
				}
				set
				{
					m_fanMaximumPower = SetByteScalePercent(value);
				}
			}
			public double GetlevelRef(int edges, int calImpulse)
			{
				// Like the flow alarm, the level reference uses caller-supplied edges and
				// impulses. SetlevelRef's third parameter, named flowAlarm, carries the reference
				// value.
				return GetFlow(m_levelRef, edges, calImpulse);
			}
			public void SetlevelRef(int edges, int calImpulse, double flowAlarm)
			{
				m_levelRef  = SetFlow(flowAlarm, edges, calImpulse);
			}
			public double levelFrequency
			{
				get
				{
					// Uses the pump frequency conversion, so raw 10000 gives 75 Hz.
					return GetPumpFreqency(m_levelFrequency);
				}
				set
				{
					m_levelFrequency = SetPumpFrequency(value);
				}
			}
			public double levelMeasureTime
			{
				get
				{
					return GetDeairationTime(m_levelMeasureTime);
				}
				set
				{
					// SetDeairationTime already clamps to 0..255, so the byte cast loses nothing,
					// even though the field is an int that is sent with AddInteger.
					m_levelMeasureTime = (byte)SetDeairationTime(value);
				}
			}
			public double levelMeasureTimeout
			{
				get
				{
					return GetDeairationTime(m_levelTimeout);
				}
				set
				{
					m_levelTimeout = (byte) SetDeairationTime(value);
				}
			}
			public bool levelConfig
			{
				get
				{
					// Any non-zero raw byte reads as true, but the setter only ever writes 0x01 or
					// 0x00.
					if (m_levelConfig != 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				set
				{
					if (value)
					{
						m_levelConfig = 0x01;
					}
					else
					{
						m_levelConfig = 0x00;
					}
				}
			}
			/// <summary>
			/// konvertiert des Summerbit
			/// </summary>
			public bool summerConfig
			{
				get
				{
					// Unlike levelConfig, only exactly 0x01 reads as true; a raw 0x02 reads as
					// false.
					if (m_summerConfig == 0x01)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				set
				{
					if (value == true)
					{
						m_summerConfig = 0x01;
					}
					else
					{
						m_summerConfig = 0x00;
					}
				}
			}
			#endregion			
			#region "Structs"
			public struct tPumpMode
			{
				public bool Dearation;
				public bool PumpAutoMax;
				public bool ResetPumpMax;
				public bool minFrequencyForce;
			}
			public struct tTachoMode
			{
				public bool LinkFan;
				public bool LinkFlow;
				public bool LinkPump;
				public bool LinkStatic;
				public bool AlarmInterrupt;
			}
			public struct tAquabusMode
			{
				public bool AquabusEnable;
			}
			public struct tAlarm
			{
				public bool Sensor0;
				public bool Sensor1;
				public bool Pump;
				public bool Fan;
				public bool Flow;
				public bool FanShort;
				public bool FanOverTempearature90;
				public bool FanOverTempearature70;
			}
			public struct tFanMode
			{
				public bool FanManual;
				public bool FanAutomatic;
				public bool FanHoldMinPower;
			}

			#endregion


			#region "Convertion"
			public bool ConvertReportData(byte[] dataBuffer)
			{
				bool result = false;
				if (dataBuffer == null)
				{
					result = false;
				}
				else if (dataBuffer[0] != m_reportId)
				{
					result = false;
				}
				else
				{
					try
					{
						int index = 0;
						// This read order defines the wire layout and must stay identical to
						// ConvertToReport, which writes the same sequence.
						TranslationFunctions.GetByte(dataBuffer, ref index);
						m_i2cAddress = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_i2cSettings = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_pumpModeA = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_pumpModeB = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_sensorBridge = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_measureFanEdges = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_measureFlowEdges = TranslationFunctions.GetByte(dataBuffer, ref index);
						// Multi-byte values are all little-endian. Frequencies and temperatures
						// are integers, while the reset cycle, flow alarm and level reference are
						// longs.
						m_pumpFrequency = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_pumpMinFrequency = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_frequencyResetCycle = TranslationFunctions.GetLong(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_alarmEnable = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_tachoSettings = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_tachoFrequency = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_flowAlarmValue = TranslationFunctions.GetLong(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_sensorAlarmTemperature[0] = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_sensorAlarmTemperature[1] = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_fanModeSettings = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_fanManualPower = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_controllerHysterese = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_controllerSensor = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_controllerSetTemp = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_controllerP = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_controllerI = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_controllerD = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_sensorMinTemperature = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_sensorMaxTemperature = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_fanMinimumPower = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_fanMaximumPower = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_levelRef = TranslationFunctions.GetLong(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_levelFrequency = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						// m_levelMeasureTime is read as an integer, while m_levelTimeout right
						// after it is a single byte.
						m_levelMeasureTime = TranslationFunctions.GetInteger(dataBuffer, ref index, TranslationFunctions.byteOrder.littleEndian);
						m_levelTimeout = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_levelConfig = TranslationFunctions.GetByte(dataBuffer, ref index);
						m_summerConfig = TranslationFunctions.GetByte(dataBuffer, ref index);
						result = true;
						m_isValid = true;
					}
					catch
					{
						// If a read throws, earlier fields keep their new values and isValid is
						// left as it was.
						result = false;
					}
				}				
				return (result);
			}
			
			/// <summary>
			/// erstellt den USB-Report
			/// </summary>
			/// <returns>byte</returns>
			public byte[] ConvertToReport()
			{
				// The array here is 100 bytes rather than 200. Fields are written in the order
				// ConvertReportData reads them, and any unused tail stays zero.
				byte[] result = new byte[100];
				int index = 0;
				try
				{
					TranslationFunctions.AddByte(ref result, m_reportId, ref index);
					TranslationFunctions.AddByte(ref result, m_i2cAddress, ref index);
					TranslationFunctions.AddByte(ref result, m_i2cSettings, ref index);
					TranslationFunctions.AddByte(ref result, m_pumpModeA, ref index);
					TranslationFunctions.AddByte(ref result, m_pumpModeB, ref index);
					TranslationFunctions.AddByte(ref result, m_sensorBridge, ref index);
					TranslationFunctions.AddByte(ref result, m_measureFanEdges, ref index);
					TranslationFunctions.AddByte(ref result, m_measureFlowEdges, ref index);
					TranslationFunctions.AddInteger(ref result, m_pumpFrequency, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_pumpMinFrequency, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddLong(ref result, m_frequencyResetCycle, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddByte(ref result, m_alarmEnable, ref index);
					TranslationFunctions.AddByte(ref result, m_tachoSettings, ref index);
					TranslationFunctions.AddInteger(ref result, m_tachoFrequency, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddLong(ref result, m_flowAlarmValue, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_sensorAlarmTemperature[0], ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_sensorAlarmTemperature[1], ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddByte(ref result, m_fanModeSettings, ref index);
					TranslationFunctions.AddByte(ref result, m_fanManualPower, ref index);
					TranslationFunctions.AddInteger(ref result, m_controllerHysterese, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddByte(ref result, m_controllerSensor, ref index);
					TranslationFunctions.AddInteger(ref result, m_controllerSetTemp, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_controllerP, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_controllerI, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_controllerD, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_sensorMinTemperature, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_sensorMaxTemperature, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddByte(ref result, m_fanMinimumPower, ref index);
					TranslationFunctions.AddByte(ref result, m_fanMaximumPower, ref index);
					TranslationFunctions.AddLong(ref result, m_levelRef, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_levelFrequency, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddInteger(ref result, m_levelMeasureTime, ref index, TranslationFunctions.byteOrder.littleEndian);
					TranslationFunctions.AddByte(ref result, m_levelTimeout, ref index);
					TranslationFunctions.AddByte(ref result, m_levelConfig, ref index);
					TranslationFunctions.AddByte(ref result, m_summerConfig, ref index);
				}
				catch
				{
					result = null;
				}
				return result;
			}
			#endregion	
			#region "Additional converting"
			/// <summary>
			/// skallierung der eikngestellten Poolimulse (statischer Tachobetrieb)
			/// </summary>
			/// <param name="rpm">RPM</param>
			/// <returns>Raw</returns>
			public int SetStaticTachoRpm(int rpm)
			{
				int result = 0;
				double temp = rpm;
				// Computes (1 / rpm) * 46875 / 9.9 * 60. For 1000 rpm: 0.001 * 46875 = 46.875,
				// divided by 9.9 is 4.735, times 60 is 284.09, truncated to 284.
				temp = (1 / temp) * F_TIMER_RPM/ 9.9 * 60;
				// For rpm 0 the expression above yields infinity, and this check returns 0 instead
				// of casting it.
				result = rpm == 0 ? 0 : (int)temp;
				return result;
			}
			/// <summary>
			/// Skallierung der TachoRPM Einstellung in der Pumpe
			/// </summary>
			/// <param name="rpm">raw</param>
			/// <returns>RPM</returns>
			public int GetStaticTachoRpm(int rpm)
			{
				int result = 0;
				double temp = rpm;
				// Reverses SetStaticTachoRpm: raw 284 gives 284 / 60 * 9.9 = 46.86, and 46875 /
				// 46.86 = 1000.3, truncated to 1000. Raw 0 returns 0.
				temp /= 60;
				temp *= 9.9;
				double temp1 = F_TIMER_RPM / temp;
				result = rpm == 0 ? 0 : (int)temp1;
				return result;
			}
			#endregion
		}
		#endregion		

		#region "Enumerations"
		/// <summary>
		/// Reports
		/// </summary>
		[FlagsAttribute()] public enum Reports : byte
		{
			/// <summary>
			/// Each value equals the m_reportId of one nested class: 1 AdvancedPumpSettings, 2
			/// PumpEvent, 3 SensorSettings, 4 PumpData, 5 PumpKeys and 6 AquastreamSettings.
			/// </summary>
			PumpAdvanced = 0x01,
			PumpEventReport = 0x02,
			SensorSettingsData = 0x03,
			PumpDataTransfer = 0x04,
			Keys = 0x05,
			aquastreamSettings = 0x06
		};
		#endregion
	}
}
