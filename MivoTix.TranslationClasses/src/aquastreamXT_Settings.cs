/*
 * Holds the pump configuration of report 6 as raw values and exposes them in user units.
 * Temperatures are hundredths, percentages are 0–255 bytes, pump frequencies are timer periods,
 * and bit fields unpack into bool structs. ConvertReportData fills every field from a received
 * report, and ConvertToReport writes the same fields back in the same order, so a byte no property
 * alters, such as m_pumpModeB, passes through a read-modify-write cycle unchanged. The struct
 * properties return copies: change a field, then assign the struct back to repack the bits.
 */
using System;

namespace MivoTix.TranslationClasses
{
    public partial class aquastreamXt
    {
        public class AquastreamSettings : baseFunctions
            {
                /// <summary>
                /// frequencyResetCycle is stored multiplied by 275. The default raw 100000 reads
                /// back as 363, because 363.6 is truncated, and setting 363 stores 99825.
                /// </summary>
                const long RESET_FREQ_SCALE = 275;
                /// <summary>
                /// The base class constant with the same value is private, so the static tacho
                /// conversions at the end of this class use this copy.
                /// </summary>
                const double F_TIMER_RPM = 46875.0f;

                const byte m_reportId = (byte)Reports.aquastreamSettings;
                /// <summary>
                /// Only a successful ConvertReportData sets this, and nothing clears it. It shows
                /// that device values were loaded at least once, not that the latest parse worked.
                /// </summary>
                private bool m_isValid = false;

                /// <summary>
                /// This default applies until a report is parsed. The int setter of i2cAddress
                /// truncates to a byte, so 300 is stored as 44.
                /// </summary>
                private byte m_i2cAddress = 10;

                /// <summary>
                /// Only bit 0x01 is read or passed to SetBit through i2cSettings; ConvertToReport
                /// echoes the whole byte.
                /// </summary>
                private byte m_i2cSettings;
                // if "m_i2cAddress" = 255, the data of the aquaero6.0 are not available
                private byte m_pumpModeA;
                //Bit0:
                //0 = deairation in low (10 rpm) mode
                //1 = deairation with full rpm
                //Bit1:
                //0 = normal operation
                //1 = automatic setting of pump max by measurement of flow or rpm at pump max rpm. If no flow value can be read, the measured pump rpm will be taken. If an i2c sensor is connected the flow sensor will always be taken from the external sensor.
                //Bit2:
                //0 = all 4 temp sensors
                //1 = pump tacho and all external sensors
                //Bit3:
                //0 = No operation
                //1 = Reset the max frequency => pump will run at max possible rpm
                //Bit4:
                //0 = Sensor 1 data ignored => take the flow sensor connected in the aquaero 6.0
                //1 = Sensor 1 in bridge is changed to the external connected i2c sensor in the aquaero 6.0.
                //Bit5:
                //0 = Pump will run without minimum frequency (min. almost 2.5 l/min
                //1 = Pump will run at least with its minimum frequency
                private byte m_pumpModeB;
                //Describes which jumper is set, bit is 1. if no jumper is set a "255" will be sent
                private byte m_sensorBridge = 255;


                /// <summary>
                /// Edge counts sent to the device as bytes, default 4. baseFunctions.GetFanRpm
                /// scales by edges / 4 and GetFlow by edges / 2, so such counts decide how raw fan
                /// and flow values convert.
                /// </summary>
                private byte m_measureFanEdges = 4;

                private byte m_measureFlowEdges = 4;

                /// <summary>
                /// The default period 10000 reads through pumpFrequency as 1,500,000 / 10000 / 2 =
                /// 75.
                /// </summary>
                private Int32 m_pumpFrequency = 10000;

                /// <summary>
                /// Held in units of 1/275 of the frequencyResetCycle property value.
                /// </summary>
                private long m_frequencyResetCycle = 100000;

                /// <summary>
                /// alarmSettings maps all eight bits, 0x01 to 0x80, to the tAlarm fields in
                /// declaration order. PumpData.alarm decodes the live alarm byte with the same
                /// layout.
                /// </summary>
                private byte m_alarmEnable;
                //Bit0:
                //Enable/Disable Alarm on T1
                //Bit1:
                //Enable/Disable Alarm on T2
                //Bit2:
                //Enable/Disable The Alarm on Pump issue => No pump data communication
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
                tAlarm m_alarmSettings;


                /// <summary>
                /// tachoSettings maps bits 0x01 to 0x10 to LinkFan, LinkFlow, LinkPump, LinkStatic
                /// and AlarmInterrupt in that order.
                /// </summary>
                private byte m_tachoSettings;
                //Bit0:
                //Link tachooutput with fan
                //Bit1:
                //Link tachooutput with flow
                //Bit2:
                //Link tachooutput with pump frequency
                //Bit3:
                //static output signal (has to be defined in m_tachoFrequency)
                //Bit4:
                //Fan Alarm Signal in Interrupt Mode (the tachoinput must be configured as alarm generator)
                public struct tTachoMode
                {
                    public bool LinkFan;
                    public bool LinkFlow;
                    public bool LinkPump;
                    public bool LinkStatic;
                    public bool AlarmInterrupt;
                }
                tTachoMode m_tachoModeSettings;


                /// <summary>
                /// Held in the form SetStaticTachoRpm produces; tachoFrequency converts in both
                /// directions.
                /// </summary>
                private int m_tachoFrequency;

                /// <summary>
                /// This raw value has no fixed scale of its own. GetflowAlarm and SetflowAlarm
                /// convert it with whatever edge count and calibration the caller passes.
                /// </summary>
                private long m_flowAlarmValue;

                /// <summary>
                /// Two alarm thresholds in hundredths, read through sensor0Alarm and sensor1Alarm.
                /// </summary>
                private int[] m_sensorAlarmTemperature = new int[2];

                /// <summary>
                /// fanSettings maps bits 0x01, 0x02 and 0x04 to FanManual, FanAutomatic and
                /// FanHoldMinPower.
                /// </summary>
                private byte m_fanModeSettings;
                //                Bit0: true= manual fanoperation
                //Bit1: true= automatic fanoperation
                //Bit2: true= Only used in Ultra Mode => In automatic operation the Fanpower will not return back to minimumFanpower
                public struct tFanMode
                {
                    public bool FanManual;
                    public bool FanAutomatic;
                    public bool FanHoldMinPower;
                }
                tFanMode m_fanSettings;


                /// <summary>
                /// Percentage stored as a byte, like the minimum and maximum fan power below.
                /// </summary>
                private byte m_fanManualPower;

                private int m_controllerHysterese;

                private byte m_controllerSensor;

                private int m_controllerSetTemp;

                private int m_controllerP;

                private int m_controllerI;

                private int m_controllerD;

                private int m_sensorMinTemperature;

                private int m_sensorMaxTemperature;

                private byte m_fanMinimumPower;

                private byte m_fanMaximumPower;

                /// <summary>
                /// The ledSettings getter treats only the value 1 as true.
                /// </summary>
                private byte m_ledSettings;

                private byte m_aquabusTimeout;

                /// <summary>
                /// Timer periods for the pump frequency limits. maxPumpFreqency substitutes 10000
                /// when the stored period is 0.
                /// </summary>
                private Int32 m_minPumpFreqency;

                private Int32 m_MaxPumpFreqency;


                public byte reportId
                {
                    get { return m_reportId; }
                }

                public bool isValid
                {
                    get { return m_isValid; }
                }

                public int i2cAddress
                {
                    get { return m_i2cAddress; }
                    set { m_i2cAddress = (byte)value; }
                }

            public struct tAquabusMode
            {
                public bool AquabusEnable;
            }
            tAquabusMode m_aquabusMode;

            /// <summary>
            /// The getter refreshes the cached struct from bit 0x01 and returns a copy. The setter
            /// stores the struct and writes its flag back into that bit.
            /// </summary>
            public tAquabusMode i2cSettings
            {
                get
                {
                    m_aquabusMode.AquabusEnable = TranslationFunctions.GetBit(m_i2cSettings, 0x00000001);
                    return m_aquabusMode;
                }
                set {
                    m_aquabusMode = value;
                    TranslationFunctions.SetBit(ref m_i2cSettings, 0x00000001, m_aquabusMode.AquabusEnable);
                 }
            }


            public struct tPumpMode
            {
                public bool Dearation;
                public bool PumpAutoMax;
                public bool DearationModeSens;
                public bool ResetPumpMax;
                public bool i2cControl;
                public bool minFrequencyForce;
            }
            tPumpMode m_pumpSettings;

            /// <summary>
            /// Every get rebuilds all six flags from m_pumpModeA, bits 0x01 to 0x20. Changes made
            /// to a returned copy have no effect until the struct is assigned back. The setter
            /// writes all six bits, so a fresh default struct clears them all.
            /// </summary>
            public tPumpMode pumpSettings
            {
                get
                {
                    m_pumpSettings.Dearation = TranslationFunctions.GetBit(m_pumpModeA, 0x00000001);
                    m_pumpSettings.PumpAutoMax = TranslationFunctions.GetBit(m_pumpModeA, 0x00000002);
                    m_pumpSettings.DearationModeSens = TranslationFunctions.GetBit(m_pumpModeA, 0x00000004);
                    m_pumpSettings.ResetPumpMax = TranslationFunctions.GetBit(m_pumpModeA, 0x00000008);
                    m_pumpSettings.i2cControl = TranslationFunctions.GetBit(m_pumpModeA, 0x00000010);
                    m_pumpSettings.minFrequencyForce = TranslationFunctions.GetBit(m_pumpModeA, 0x00000020);

                    return m_pumpSettings;
                }
                set
                {
                    m_pumpSettings = value;
                    TranslationFunctions.SetBit(ref m_pumpModeA, 0x00000001, m_pumpSettings.Dearation);
                    TranslationFunctions.SetBit(ref m_pumpModeA, 0x00000002, m_pumpSettings.PumpAutoMax);
                    TranslationFunctions.SetBit(ref m_pumpModeA, 0x00000004, m_pumpSettings.DearationModeSens);
                    TranslationFunctions.SetBit(ref m_pumpModeA, 0x00000008, m_pumpSettings.ResetPumpMax);
                    TranslationFunctions.SetBit(ref m_pumpModeA, 0x00000010, m_pumpSettings.i2cControl);
                    TranslationFunctions.SetBit(ref m_pumpModeA, 0x00000020, m_pumpSettings.minFrequencyForce);
                }
            }

            public struct tSensorBridge
            {
                public bool Electronic;
                public bool External;
                public bool Water;
                public bool none;
            }
            tSensorBridge m_tSensorBridge;

            /// <summary>
            /// Value 0 reads as Electronic, 1 as External and 2 as Water. Anything else, including
            /// the default 255, reads as none. Reading an unknown value such as 7 and assigning the
            /// struct back stores 255, not 7.
            /// </summary>
            public tSensorBridge sensorBridge
            {
                get
                {
                    if (m_sensorBridge == 0)
                    {
                        m_tSensorBridge.Electronic = true;
                        m_tSensorBridge.External = false;
                        m_tSensorBridge.Water = false;
                        m_tSensorBridge.none = false;
                    }
                    else if (m_sensorBridge == 1)
                    {
                        m_tSensorBridge.Electronic = false;
                        m_tSensorBridge.External = true;
                        m_tSensorBridge.Water = false;
                        m_tSensorBridge.none = false;
                    }
                    else if (m_sensorBridge == 2)
                    {
                        m_tSensorBridge.Electronic = false;
                        m_tSensorBridge.External = false;
                        m_tSensorBridge.Water = true;
                        m_tSensorBridge.none = false;
                    }
                    else
                    {
                        m_tSensorBridge.Electronic = false;
                        m_tSensorBridge.External = false;
                        m_tSensorBridge.Water = false;
                        m_tSensorBridge.none = true;
                    }
                    return m_tSensorBridge;
                }
                set
                {
                    m_tSensorBridge = value;

                    // When several flags are set, the first wins in the order Electronic,
                    // External, Water, so External plus Water stores 1. With no flag set, 255 is
                    // stored.
                    if (m_tSensorBridge.Electronic == true)
                    {
                        m_sensorBridge = 0;
                    }
                    else if (m_tSensorBridge.External == true)
                    {
                        m_sensorBridge = 1;
                    }
                    else if (m_tSensorBridge.Water == true)
                    {
                        m_sensorBridge = 2;
                    }
                    else
                    {
                        m_sensorBridge = 255;
                    }
                }
            }



                /// <summary>
                /// The setters cast to byte, so 260 stores 4.
                /// </summary>
                public int measureFanEdges
                {
                    get { return m_measureFanEdges; }
                    set { m_measureFanEdges = (byte)value; }
                }

                public int measureFlowEdges
                {
                    get { return m_measureFlowEdges; }
                    set { m_measureFlowEdges = (byte)value; }
                }

                /// <summary>
                /// Converts through the pump timer: setting 75 stores 1,500,000 / 150 = 10000. A
                /// value below 0.5 makes the period divisor zero, and SetPumpFrequency throws.
                /// </summary>
                public double pumpFrequency
                {
                    get { return GetPumpFreqency(m_pumpFrequency); }
                    set { m_pumpFrequency = SetPumpFrequency(value); }
                }

                /// <summary>
                /// The getter divides the raw value by 275 and truncates. The setter multiplies in
                /// long arithmetic, so no int value overflows.
                /// </summary>
                public int frequencyResetCycle
                {
                    get { return (int)(m_frequencyResetCycle / RESET_FREQ_SCALE); }
                    set { m_frequencyResetCycle = value * RESET_FREQ_SCALE; }
                }

                /// <summary>
                /// Each get rebuilds all eight flags. The setter writes every flag back, so to keep
                /// the other alarms, modify the struct returned by the getter rather than assigning
                /// a new struct with all fields false.
                /// </summary>
                public tAlarm alarmSettings
                {
                    get
                    {


                        m_alarmSettings.Sensor0 = TranslationFunctions.GetBit(m_alarmEnable, 0x00000001);
                        m_alarmSettings.Sensor1 = TranslationFunctions.GetBit(m_alarmEnable, 0x00000002);
                        m_alarmSettings.Pump = TranslationFunctions.GetBit(m_alarmEnable, 0x00000004);
                        m_alarmSettings.Fan = TranslationFunctions.GetBit(m_alarmEnable, 0x00000008);
                        m_alarmSettings.Flow = TranslationFunctions.GetBit(m_alarmEnable, 0x00000010);
                        m_alarmSettings.FanShort = TranslationFunctions.GetBit(m_alarmEnable, 0x00000020);
                        m_alarmSettings.FanOverTempearature90 = TranslationFunctions.GetBit(m_alarmEnable, 0x00000040);
                        m_alarmSettings.FanOverTempearature70 = TranslationFunctions.GetBit(m_alarmEnable, 0x00000080);

                        return m_alarmSettings;
                    }
                    set
                    {
                        m_alarmSettings = value;
 
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000001, m_alarmSettings.Sensor0);
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000002, m_alarmSettings.Sensor1);
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000004, m_alarmSettings.Pump);
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000008, m_alarmSettings.Fan);
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000010, m_alarmSettings.Flow);
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000020, m_alarmSettings.FanShort);
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000040, m_alarmSettings.FanOverTempearature90);
                        TranslationFunctions.SetBit(ref m_alarmEnable, 0x00000080, m_alarmSettings.FanOverTempearature70);
                    }
                }

                /// <summary>
                /// Works the same way as alarmSettings, over five bits of m_tachoSettings.
                /// </summary>
                public tTachoMode tachoSettings
                {
                    get
                    {
                        m_tachoModeSettings.LinkFan = TranslationFunctions.GetBit(m_tachoSettings, 0x00000001);
                        m_tachoModeSettings.LinkFlow = TranslationFunctions.GetBit(m_tachoSettings, 0x00000002);
                        m_tachoModeSettings.LinkPump = TranslationFunctions.GetBit(m_tachoSettings, 0x00000004);
                        m_tachoModeSettings.LinkStatic = TranslationFunctions.GetBit(m_tachoSettings, 0x00000008);
                        m_tachoModeSettings.AlarmInterrupt = TranslationFunctions.GetBit(m_tachoSettings, 0x00000010);
                        return m_tachoModeSettings;
                    }
                    set
                    {
                        m_tachoModeSettings = value;
                        TranslationFunctions.SetBit(ref m_tachoSettings, 0x00000001, m_tachoModeSettings.LinkFan);
                        TranslationFunctions.SetBit(ref m_tachoSettings, 0x00000002, m_tachoModeSettings.LinkFlow);
                        TranslationFunctions.SetBit(ref m_tachoSettings, 0x00000004, m_tachoModeSettings.LinkPump);
                        TranslationFunctions.SetBit(ref m_tachoSettings, 0x00000008, m_tachoModeSettings.LinkStatic);
                        TranslationFunctions.SetBit(ref m_tachoSettings, 0x00000010, m_tachoModeSettings.AlarmInterrupt);
                    }
                }

                /// <summary>
                /// Setting 0 stores 0 and reads back as 0. Other values are truncated in both
                /// directions by the two conversion methods.
                /// </summary>
                public int tachoFrequency
                {
                    get { return GetStaticTachoRpm(m_tachoFrequency); }
                    set { m_tachoFrequency = SetStaticTachoRpm(value); }
                }

                /// <summary>
                /// The raw value is only meaningful with the edges and pulses used to store it.
                /// SetflowAlarm(8, 256, 100) stores 26367, and GetflowAlarm(8, 256) returns about
                /// 100, while reading with 4 edges returns about 50.
                /// </summary>
                public double GetflowAlarm(int edges, int calImpulse)
                {
                    return GetFlow(m_flowAlarmValue, edges, calImpulse);
                }

                public void SetflowAlarm(int edges, int calImpulse, double flowAlarm)
                {
                    m_flowAlarmValue = SetFlow(flowAlarm, edges, calImpulse);
                }

                /// <summary>
                /// Both alarms are hundredths: setting 23.456 stores 2345, which reads back as
                /// 23.45.
                /// </summary>
                public double sensor0Alarm
                {
                    get { return GetTemperature(m_sensorAlarmTemperature[0]); }
                    set { m_sensorAlarmTemperature[0] = SetTemperature(value); }
                }
                public double sensor1Alarm
                {
                    get { return GetTemperature(m_sensorAlarmTemperature[1]); }
                    set { m_sensorAlarmTemperature[1] = SetTemperature(value); }
                }

                /// <summary>
                /// Packs three bits of m_fanModeSettings; get returns a copy, and set writes all
                /// three bits.
                /// </summary>
                public tFanMode fanSettings
            {
                get
                {
                    m_fanSettings.FanManual = TranslationFunctions.GetBit(m_fanModeSettings, 0x00000001);
                        m_fanSettings.FanAutomatic = TranslationFunctions.GetBit(m_fanModeSettings, 0x00000002);
                        m_fanSettings.FanHoldMinPower = TranslationFunctions.GetBit(m_fanModeSettings, 0x00000004);

                        return m_fanSettings;
                    }
                    set
                    {
                        m_fanSettings = value;
                        TranslationFunctions.SetBit(ref m_fanModeSettings, 0x00000001, m_fanSettings.FanManual);
                        TranslationFunctions.SetBit(ref m_fanModeSettings, 0x00000002, m_fanSettings.FanAutomatic);
                        TranslationFunctions.SetBit(ref m_fanModeSettings, 0x00000004, m_fanSettings.FanHoldMinPower);
                    }
                }

                /// <summary>
                /// Setting 50 stores byte 127, which reads back as about 49.8. Values above 100 are
                /// capped at byte 255.
                /// </summary>
                public double fanManualPower
                {
                    get { return GetByteScalePercent(m_fanManualPower); }
                    set { m_fanManualPower = SetByteScalePercent(value); }
                }

                /// <summary>
                /// Hundredths, in the same way as the set temperature and the sensor limits below.
                /// </summary>
                public double controllerHysterese
                {
                    get { return GetTemperature(m_controllerHysterese); }
                    set { m_controllerHysterese = SetTemperature(value); }
                }

                /// <summary>
                /// The setter casts to byte, so values above 255 wrap: 256 stores 0.
                /// </summary>
                public int controllerSensor
                {
                    get { return m_controllerSensor; }
                    set { m_controllerSensor = (byte)value; }
                }

                public double controllerSetTemp
                {
                    get { return GetTemperature(m_controllerSetTemp); }
                    set { m_controllerSetTemp = SetTemperature(value); }
                }

                public int controllerP
                {
                    get { return m_controllerP; }
                    set { m_controllerP = value; }
                }
                public int controllerI
                {
                    get { return m_controllerI; }
                    set { m_controllerI = value; }
                }
                public int controllerD
                {
                    get { return m_controllerD; }
                    set { m_controllerD = value; }
                }

                public double sensorMinTemperature
                {
                    get { return GetTemperature(m_sensorMinTemperature); }
                    set { m_sensorMinTemperature = SetTemperature(value); }
                }

                public double sensorMaxTemperature
                {
                    get { return GetTemperature(m_sensorMaxTemperature); }
                    set { m_sensorMaxTemperature = SetTemperature(value); }
                }

                public double fanMinimumPower
                {
                    get { return GetByteScalePercent(m_fanMinimumPower); }
                    set { m_fanMinimumPower = SetByteScalePercent(value); }
                }

                public double fanMaximumPower
                {
                    get { return GetByteScalePercent(m_fanMaximumPower); }
                    set { m_fanMaximumPower = SetByteScalePercent(value); }
                }

                /// <summary>
                /// Any stored value other than 1 reads as false; the setter writes only 1 or 0.
                /// </summary>
                public bool ledSettings
                {
                    get
                    {
                        if (m_ledSettings == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                    set
                    {
                        if (value == true)
                        {
                            m_ledSettings = 1;
                        }
                        else
                        {
                            m_ledSettings = 0;
                        }
                    }
                }

                /// <summary>
                /// A raw byte with no conversion.
                /// </summary>
                public byte aquabusTimeout
                {
                    get { return m_aquabusTimeout; }
                    set { m_aquabusTimeout = value; }
                }

                /// <summary>
                /// Uses the same period conversion as pumpFrequency, so a raw 0 reads as infinity.
                /// </summary>
                public double minPumpFreqency
                {
                    get { return GetPumpFreqency(m_minPumpFreqency); }
                    set { m_minPumpFreqency = SetPumpFrequency(value); }
                }

                /// <summary>
                /// Reading this property changes state: a stored 0 is replaced with 10000 (75), and
                /// ConvertToReport sends 10000 from then on. Until the first read, 0 is sent.
                /// </summary>
                public double maxPumpFreqency
                {
                    get
                    {

                    if (m_MaxPumpFreqency == 0)
                    {
                        m_MaxPumpFreqency = 10000;
                    }
                        return GetPumpFreqency(m_MaxPumpFreqency);
                    }
                    set { m_MaxPumpFreqency = SetPumpFrequency(value); }
                }


                /// <summary>
                /// Returns false on null or a wrong first byte. Otherwise it reads every field in
                /// the order ConvertToReport writes them; any field added to one method must be
                /// added to the other at the same position. On a throw, fields already read keep
                /// their new values and false is returned.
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

                            TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            this.m_i2cAddress = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            this.m_i2cSettings = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            m_pumpModeA = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            // m_pumpModeB is stored only so that ConvertToReport can send it back
                            // unchanged.
                            m_pumpModeB = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            m_sensorBridge = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            m_measureFanEdges = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            m_measureFlowEdges = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            m_pumpFrequency = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            // Stored raw, in units of 1/275 of the frequencyResetCycle property
                            // value.
                            m_frequencyResetCycle = TranslationFunctions.GetLong(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                            m_alarmEnable = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            m_tachoSettings = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            m_tachoFrequency = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                            m_flowAlarmValue = TranslationFunctions.GetLong(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                            m_sensorAlarmTemperature[0] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            m_sensorAlarmTemperature[1] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                            m_fanModeSettings = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            m_fanManualPower = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            this.m_controllerHysterese = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            this.m_controllerSensor = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            this.m_controllerSetTemp = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            this.m_controllerP = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            this.m_controllerI = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            this.m_controllerD = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                            this.m_sensorMinTemperature = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            this.m_sensorMaxTemperature = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                            this.m_fanMinimumPower = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                            this.m_fanMaximumPower = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            this.m_ledSettings = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            this.m_aquabusTimeout = TranslationFunctions.GetByte(dataBuffer, ref startPos);

                            this.m_minPumpFreqency = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                            this.m_MaxPumpFreqency = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                            result = true;
                            m_isValid = true;
                        }
                        catch
                        {
                            result = false;
                        }
                    }

                    return result;
                }

                /// <summary>
                /// Writes the fields in the same order ConvertReportData reads them, into a
                /// 100-byte buffer whose unused tail stays zero. It returns null if any write
                /// throws.
                /// </summary>
                public byte[] ConvertToReport()
                {
                    byte[] writeData = new byte[100];
                    int startPos = 0;

                    try
                    {
                        TranslationFunctions.AddByte(ref writeData, m_reportId, ref startPos);

                        TranslationFunctions.AddByte(ref writeData, m_i2cAddress, ref startPos);

                        TranslationFunctions.AddByte(ref writeData, m_i2cSettings, ref startPos);
                        TranslationFunctions.AddByte(ref writeData, m_pumpModeA, ref startPos);
                        TranslationFunctions.AddByte(ref writeData, m_pumpModeB, ref startPos);
                        TranslationFunctions.AddByte(ref writeData, m_sensorBridge, ref startPos);

                        TranslationFunctions.AddByte(ref writeData, m_measureFanEdges, ref startPos);
                        TranslationFunctions.AddByte(ref writeData, m_measureFlowEdges, ref startPos);

                        TranslationFunctions.AddInteger(ref writeData, m_pumpFrequency, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        TranslationFunctions.AddLong(ref writeData, m_frequencyResetCycle, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        TranslationFunctions.AddByte(ref writeData, m_alarmEnable, ref startPos);

                        TranslationFunctions.AddByte(ref writeData, m_tachoSettings, ref startPos);
                        TranslationFunctions.AddInteger(ref writeData, m_tachoFrequency, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        TranslationFunctions.AddLong(ref writeData, m_flowAlarmValue, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        TranslationFunctions.AddInteger(ref writeData, m_sensorAlarmTemperature[0], ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        TranslationFunctions.AddInteger(ref writeData, m_sensorAlarmTemperature[1], ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        TranslationFunctions.AddByte(ref writeData, m_fanModeSettings, ref startPos);
                        TranslationFunctions.AddByte(ref writeData, m_fanManualPower, ref startPos);


                        TranslationFunctions.AddInteger(ref writeData, m_controllerHysterese, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        TranslationFunctions.AddByte(ref writeData, m_controllerSensor, ref startPos);

                        TranslationFunctions.AddInteger(ref writeData, m_controllerSetTemp, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        TranslationFunctions.AddInteger(ref writeData, m_controllerP, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        TranslationFunctions.AddInteger(ref writeData, m_controllerI, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        TranslationFunctions.AddInteger(ref writeData, m_controllerD, ref startPos, TranslationFunctions.byteOrder.littleEndian);


                        TranslationFunctions.AddInteger(ref writeData, m_sensorMinTemperature, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        TranslationFunctions.AddInteger(ref writeData, m_sensorMaxTemperature, ref startPos, TranslationFunctions.byteOrder.littleEndian);

                        TranslationFunctions.AddByte(ref writeData, m_fanMinimumPower, ref startPos);
                        TranslationFunctions.AddByte(ref writeData, m_fanMaximumPower, ref startPos);


                        TranslationFunctions.AddByte(ref writeData, m_ledSettings, ref startPos);


                        TranslationFunctions.AddByte(ref writeData, m_aquabusTimeout, ref startPos);

                        TranslationFunctions.AddInteger(ref writeData, m_minPumpFreqency, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        TranslationFunctions.AddInteger(ref writeData, m_MaxPumpFreqency, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                    }
                    catch
                    {
                        writeData = null;

                    }
                    return writeData;
                }

                /// <summary>
                /// Example: 1000 rpm gives 46875 / 9.9 * 60 / 1000 ≈ 284.09, stored as 284; zero
                /// rpm is stored as zero.
                /// </summary>
                public int SetStaticTachoRpm(int rpm)
                {
                    int res = 0;
                    double temp = rpm;

                    temp = (1 / temp) * F_TIMER_RPM / 9.9 * 60;

                    // Without this check, rpm 0 would give 1 / 0 = infinity, and casting infinity
                    // to int yields no defined value; 0 is returned instead.
                    res = rpm == 0 ? 0 : (int)temp;

                    return res;

                }

                /// <summary>
                /// Example: 284 gives 284 / 60 * 9.9 ≈ 46.86, and 46875 / 46.86 ≈ 1000; zero (no
                /// static tacho value) reads as zero.
                /// </summary>
                public int GetStaticTachoRpm(int rpm)
                {
                    int res = 0;
                    double temp = rpm;

                    temp /= 60;
                    temp *= 9.9;

                    double f = F_TIMER_RPM / temp;
                    // A raw 0 would make the divisor zero and f infinity, so 0 is returned for it
                    // directly.
                    res = rpm == 0 ? 0 : (int)f;

                    return res;

                }
            }
        }
}
