/*
 * Decodes the pump's live status report (ID 4), which this class only reads and never builds.
 * ConvertReportData copies the report into raw fields in a fixed order. The properties convert
 * those raw values on each read: voltages and current by fixed factors, pump frequency through the
 * pump timer, and fan rpm and flow through baseFunctions, using edge counts and a flow calibration
 * that the caller sets first. Alarm and mode bytes are unpacked into bool structs. Some alarm bits
 * appear only when the mode byte reports Ultra mode.
 */
using System;

namespace MivoTix.TranslationClasses
{
    public partial class aquastreamXt
    {
        public class PumpData : baseFunctions
        {
            // Scalefactor for the PumpData
            const double SCALE12V = 61.0;
            /// <summary>
            /// Scale factors for the raw channels. Raw 732 on channel 4 gives 732 / 61 = 12.0 for
            /// vdd. Raw 630 on channel 3 gives 630 / 63 = 10.0 for fanVoltageMeasured. Raw 250 on
            /// channel 5 gives 250 × 1.6 = 400 for pumpCurrent.
            /// </summary>
            const double SCALEFANOUT = 63.0;
            const double SCALEPUMPCURRENT = 1.6;

            const byte m_reportId = (byte)Reports.PumpDataTransfer;
            /// <summary>
            /// These are set by the caller through set-only properties. The defaults (calibration
            /// 256, eight edges for fan and flow, I2C off) apply until then. They change only how
            /// the flow and fanRpm getters convert, not how the report is parsed.
            /// </summary>
            private bool m_i2cEnable = false;
            private int m_impFlow = 256;
            private int m_edgesFan = 8;
            private int m_edgesFlow = 8;


            // incoming
            int[] m_rawSensorData = new int[6];
            /// <summary>
            /// The three temperatures are converted from hundredths during parsing. The other
            /// fields stay raw until a property reads them.
            /// </summary>
            double[] m_temperatures = new double[3];
            int m_frequency;
            int m_maxFrequency;
            long m_flow;
            long m_fanRpm;
            byte m_fanPower;
            byte m_alarm;
            byte m_mode;
            long m_controllerOut;
            long m_controllerI;
            long m_controllerP;
            long m_controllerD;
            int m_firmware;
            int m_bootloader;
            int m_hardware;
            int m_serial;
            byte[] m_publicKey = new byte[6];
            /// <summary>
            /// The alarm getter fills these fields from bits 0x01 to 0x80 of the alarm byte, in
            /// declaration order.
            /// </summary>
            public struct tAlarm
            {
                public bool Sensor0;
                public bool Sensor1;
                public bool Pump;
                public bool Fan;
                public bool Flow;
                public bool FanShort;
                public bool FanOverTempearature90; //not usefull
                public bool FanOverTempearature70; //not usefull
            }
            tAlarm m_alarmData;

            /// <summary>
            /// The mode getter fills these from bits 0x01, 0x02 and 0x04 of the mode byte.
            /// </summary>
            public struct tKeyMode
            {
                public bool advancedPumpSettings;
                public bool aquastreamModeAdvanced;
                public bool aquastreamModeUltra;
            }
            tKeyMode m_keyMode;

            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// There is no getter. The value is used only by the flow getter as the calibration
            /// pulse count.
            /// </summary>
            public int impFlow
            {
                set { m_impFlow = value; }
            }

            public int edgesFan
            {
                set { m_edgesFan = value; }
            }

            public int edgesFlow
            {
                set { m_edgesFlow = value; }
            }

            public bool i2cEnable
            {
                set { m_i2cEnable = value; }
            }

            /// <summary>
            /// Returns the internal array, not a copy, and so do temperatures and publicKey.
            /// Writing into it changes what the voltage, current and power properties compute until
            /// the next parse. Indices 0 to 2 are not used by any property here.
            /// </summary>
            public Int32[] rawSensorData
            {
                get { return m_rawSensorData; }
            }

            public double[] temperatures
            {
                get { return m_temperatures; }
            }

            /// <summary>
            /// The raw value is a timer period: 10000 reads as 1,500,000 / 10000 / 2 = 75.
            /// </summary>
            public double frequency
            {
                get { return GetPumpFreqency(m_frequency); }
            }

            public double maxFrequency
            {
                get { return GetPumpFreqency(m_maxFrequency); }
            }

            /// <summary>
            /// Returns 0 whenever i2cEnable is set. Otherwise the raw value is converted with the
            /// flow edges and calibration; raw 26367 with 8 edges and 256 pulses gives about 100.
            /// </summary>
            public double flow
            {
                get {
                    double newFlow = 0;

                    if (m_i2cEnable == false)
                    {
                       newFlow = GetFlow(m_flow, m_edgesFlow, m_impFlow);
                    }
                    else
                    {
                        newFlow = 0;
                    }


                    return newFlow; }
            }

            /// <summary>
            /// Uses the fan edge count. With edgesFan set to 4, raw 2812 gives 2,812,500 / 2812 ≈
            /// 1000, and with the default 8 the same raw value gives about 2000.
            /// </summary>
            public int fanRpm
            {
                get { return GetFanRpm(m_fanRpm, m_edgesFan); }
            }

            /// <summary>
            /// Byte 255 reads as 100 and 128 as about 50.2.
            /// </summary>
            public double fanPower
            {
                get { return GetByteScalePercent(m_fanPower); }
            }

            /// <summary>
            /// Sensor0, Sensor1, Fan and Flow are decoded only when the mode getter reports
            /// aquastreamModeUltra; in other modes they read false regardless of the byte. The
            /// struct is returned by value, so changing it does not alter this object.
            /// </summary>
            public tAlarm alarm
            {
                get
                {
                    if (this.mode.aquastreamModeUltra==true)
                    {
                        m_alarmData.Sensor0 = TranslationFunctions.GetBit(m_alarm, 0x00000001);
                        m_alarmData.Sensor1 = TranslationFunctions.GetBit(m_alarm, 0x00000002);

                        m_alarmData.Fan = TranslationFunctions.GetBit(m_alarm, 0x00000008);

                        m_alarmData.Flow = TranslationFunctions.GetBit(m_alarm, 0x00000010);
                    }
                    else
                    {
                        m_alarmData.Sensor0 = false;
                        m_alarmData.Sensor1 = false;
                        m_alarmData.Fan = false;
                        m_alarmData.Flow = false;
                    }


                    // These four bits are decoded in every mode.
                    m_alarmData.Pump = TranslationFunctions.GetBit(m_alarm, 0x00000004);
                    m_alarmData.FanShort = TranslationFunctions.GetBit(m_alarm, 0x00000020);

                    m_alarmData.FanOverTempearature90 = TranslationFunctions.GetBit(m_alarm, 0x00000040);



                    m_alarmData.FanOverTempearature70 = TranslationFunctions.GetBit(m_alarm, 0x00000080);


                    return m_alarmData;
                }
            }

            public tKeyMode mode
            {
                get
                {
                    m_keyMode.advancedPumpSettings = TranslationFunctions.GetBit(m_mode, 0x00000001);
                    m_keyMode.aquastreamModeAdvanced = TranslationFunctions.GetBit(m_mode, 0x00000002);
                    m_keyMode.aquastreamModeUltra = TranslationFunctions.GetBit(m_mode, 0x00000004);

                    return m_keyMode;
                }
            }

            /// <summary>
            /// All four controller values are divided by 167772, so raw 8,388,608 reads as about
            /// 50. controllerOut is read with GetLong, and the I, P and D terms with GetLongSigned.
            /// </summary>
            public double controllerOut
            {
                get { return GetControllerOutScale(m_controllerOut); }
            }
            public double controllerI
            {
                get { return GetControllerOutScale(m_controllerI); }
            }
            public double controllerP
            {
                get { return GetControllerOutScale(m_controllerP); }
            }
            public double controllerD
            {
                get { return GetControllerOutScale(m_controllerD); }
            }
            public Int32 firmware
            {
                get { return m_firmware; }
            }
            public Int32 bootloader
            {
                get { return m_bootloader; }
            }
            public Int32 hardware
            {
                get { return m_hardware; }
            }
            public Int32 serial
            {
                get { return m_serial; }
            }

            public byte[] publicKey
            {
                get { return m_publicKey; }
            }

            /// <summary>
            /// Shared by vdd, fanVoltage and pumpPower, all based on channel 4.
            /// </summary>
            private double GetVDD(Int32 rawVoltage)
            {
                double vdd;
                vdd = rawVoltage / SCALE12V;
                return vdd;
            }


            private double GetFanVoltage(Int32 rawVoltage)
            {
                double vdd;
                vdd = rawVoltage / SCALEFANOUT;
                return vdd;
            }

            private double GetPumpCurrent(Int32 rawCurrent)
            {
                double pumpCurrent;
                pumpCurrent = rawCurrent * SCALEPUMPCURRENT;
                return pumpCurrent;
            }


            public double pumpCurrent
            {
                get { return GetPumpCurrent(m_rawSensorData[5]); }
            }

            /// <summary>
            /// This value is calculated, not measured: the supply voltage times the fan power
            /// fraction. A supply of 12.0 with fan byte 128 gives 12.0 × 0.502 ≈ 6.02.
            /// fanVoltageMeasured reads channel 3 instead.
            /// </summary>
            public double fanVoltage
            {
                get { return GetVDD(m_rawSensorData[4]) * (GetByteScalePercent(m_fanPower) / 100.0f); }
            }

            public double fanVoltageMeasured
            {
                get { return GetFanVoltage(m_rawSensorData[3]); }
            }

            public double vdd
            {
                get { return GetVDD(m_rawSensorData[4]); }
            }

            /// <summary>
            /// Current divided by 1000, times the supply. Raw current 250 gives 400, then 0.4, and
            /// times 12.0 gives 4.8.
            /// </summary>
            public double pumpPower
            {
                get { return (GetPumpCurrent(m_rawSensorData[5]) / 1000) * GetVDD(m_rawSensorData[4]); }
            }

            private double GetControllerOutScale(long value)
            {
                double res = 167772;
                res = value / res;
                return res;
            }

            /// <summary>
            /// Returns false on null or a wrong first byte, and true once every field has been
            /// read. If a read throws midway, fields assigned before it keep their new values,
            /// later ones keep the old values, and false is returned.
            /// </summary>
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
                        int startPos = 0;
                        int tempData;

                        TranslationFunctions.GetByte(dataBuffer, ref startPos);

                        // Reads six raw channels; only indices 3, 4 and 5 are used by the
                        // properties in this class.
                        m_rawSensorData[0] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_rawSensorData[1] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_rawSensorData[2] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_rawSensorData[3] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_rawSensorData[4] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_rawSensorData[5] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        tempData = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_temperatures[0] = GetTemperature(tempData);
                        tempData = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_temperatures[1] = GetTemperature(tempData);
                        tempData = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_temperatures[2] = GetTemperature(tempData);

                        m_frequency = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_maxFrequency = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        // m_flow and m_fanRpm stay raw; their getters convert on every read.
                        m_flow = TranslationFunctions.GetLong(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_fanRpm = TranslationFunctions.GetLong(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_fanPower = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                        m_alarm = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                        m_mode = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                        m_controllerOut = TranslationFunctions.GetLong(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_controllerI = TranslationFunctions.GetLongSigned(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_controllerP = TranslationFunctions.GetLongSigned(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_controllerD = TranslationFunctions.GetLongSigned(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        m_firmware = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_bootloader = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        m_hardware = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        // These two bytes between hardware and serial are read and discarded so
                        // that the serial and key are taken from their positions in the report.
                        TranslationFunctions.GetByte(dataBuffer, ref startPos);
                        TranslationFunctions.GetByte(dataBuffer, ref startPos);
                        m_serial = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        // The last six bytes of the report fill the public key.
                        for (int i = 0; i < 6; i++)
                        {
                            m_publicKey[i] = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                        }

                        result = true;
                    }
                    catch
                    {
                        result = false;
                    }
                }

                return result;
            }
        }
    }

}
