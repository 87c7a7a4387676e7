using System;

namespace MivoTix.TranslationClasses
{
    /// <summary>
    /// Decodes the aquaero input report and encodes its Sensor register. Index 0 of every array
    /// stays unused, since every caller counts from 1.
    ///
    /// Input report: report id 0, then 290 data bytes (report length 291). HidControl drops the id,
    /// so the offsets below count from the first data byte (HID byte = offset + 1). Integers are
    /// two bytes little-endian, unsigned; names are 16 chars, code page 1252, NUL padded.
    ///   0    1      transfer type (read and ignored)
    ///   1    6 x 2  Sensor_Min[1..6]    tenths of a degree
    ///  13    6 x 2  Sensor_Max[1..6]    tenths of a degree
    ///  25    6 x 2  Sensor_Alarm[1..6]  tenths of a degree
    ///  37    6 x 2  Sensor_Temp[1..6]   tenths of a degree, 20000 = sensor offline
    ///  49    4 x 2  Fan_RPM[1..4]
    ///  57    4 x 1  Fan_SetPower[1..4]  0..255
    ///  61    2 x 1  LED_PWM[1..2]       0..80
    ///  63    2 x 2  Powersensor_Power[1..2]
    ///  67    2      Flowsensor_l        hundredths of l/h
    ///  69    1      tubemeter_level_avg
    ///  70    1      tubemeter_wavelevel
    ///  71    2      aquastream_1_Voltage  tenths of a volt
    ///  73    2      aquastream_1_Current  mA
    ///  75   16      aquastream_1_RawData  (byte 6 is the frequency)
    ///  91    2      aquastream_2_Voltage
    ///  93    2      aquastream_2_Current
    ///  95   16      aquastream_2_RawData
    /// 111    1      Time_Hours
    /// 112    1      Time_Minutes
    /// 113    1      Time_Seconds
    /// 114    6 x 16 Sensor_Name[1..6]
    /// 210    4 x 16 Fan_Name[1..4]
    /// 274   16      Flowsensor_Name
    ///
    /// Sensor write (output report, 37 data bytes after report id 0): the type byte Sensor (1),
    /// then offsets 1..36 as above: Sensor_Min, Sensor_Max, Sensor_Alarm, so a report read can be
    /// written back unchanged.
    /// </summary>
    public class aquaero_Rev4
    {
        public enum TransferTypeRegister : byte
        {
            Sensor = 1
        }

        private const int NAME_LENGTH = 16;

        private string m_UsbReadData = "";
        private byte m_ReadTransferType;
        private int[] m_Sensor_Temp = new int[7];
        private int[] m_Sensor_Min = new int[7];
        private int[] m_Sensor_Max = new int[7];
        private int[] m_Sensor_Alarm = new int[7];
        private string[] m_Sensor_Name = { "", "", "", "", "", "", "" };
        private int[] m_Fan_RPM = new int[5];
        private byte[] m_Fan_SetPower = new byte[5];
        private string[] m_Fan_Name = { "", "", "", "", "" };
        private byte[] m_LED_PWM = new byte[3];
        private int[] m_Powersensor_Power = new int[3];
        private int m_Flowsensor_l;
        private string m_Flowsensor_Name = "";
        private int m_tubemeter_level_avg;
        private int m_tubemeter_wavelevel;
        private int m_aquastream_1_Voltage;
        private int m_aquastream_1_Current;
        private byte[] m_aquastream_1_RawData = new byte[16];
        private int m_aquastream_2_Voltage;
        private int m_aquastream_2_Current;
        private byte[] m_aquastream_2_RawData = new byte[16];
        private int m_Time_Hours;
        private int m_Time_Minutes;
        private int m_Time_Seconds;

        public string UsbReadData { get { return m_UsbReadData; } }
        public int[] Sensor_Temp { get { return m_Sensor_Temp; } }
        public int[] Sensor_Min { get { return m_Sensor_Min; } }
        public int[] Sensor_Max { get { return m_Sensor_Max; } }
        public int[] Sensor_Alarm { get { return m_Sensor_Alarm; } }
        public string[] Sensor_Name { get { return m_Sensor_Name; } }
        public int[] Fan_RPM { get { return m_Fan_RPM; } }
        public byte[] Fan_SetPower { get { return m_Fan_SetPower; } }
        public string[] Fan_Name { get { return m_Fan_Name; } }
        public byte[] LED_PWM { get { return m_LED_PWM; } }
        public int[] Powersensor_Power { get { return m_Powersensor_Power; } }
        public int Flowsensor_l { get { return m_Flowsensor_l; } }
        public string Flowsensor_Name { get { return m_Flowsensor_Name; } }
        public int tubemeter_level_avg { get { return m_tubemeter_level_avg; } }
        public int tubemeter_wavelevel { get { return m_tubemeter_wavelevel; } }
        public int aquastream_1_Voltage { get { return m_aquastream_1_Voltage; } }
        public int aquastream_1_Current { get { return m_aquastream_1_Current; } }
        public byte[] aquastream_1_RawData { get { return m_aquastream_1_RawData; } }
        public int aquastream_2_Voltage { get { return m_aquastream_2_Voltage; } }
        public int aquastream_2_Current { get { return m_aquastream_2_Current; } }
        public byte[] aquastream_2_RawData { get { return m_aquastream_2_RawData; } }
        public int Time_Hours { get { return m_Time_Hours; } }
        public int Time_Minutes { get { return m_Time_Minutes; } }
        public int Time_Seconds { get { return m_Time_Seconds; } }

        public bool CreateStructureFromString(string RawData)
        {
            int offset = 0;
            // A failed read hands over null; the callers test their success flag afterwards, so
            // the last values stay.
            if (RawData == null)
            {
                return false;
            }
            m_UsbReadData = RawData;
            // Fields are read in sequence through one shared offset, in the order of the layout
            // above.
            m_ReadTransferType = TranslationFunctions.GetByte(RawData, ref offset);
            ReadIntegers(RawData, ref offset, m_Sensor_Min);
            ReadIntegers(RawData, ref offset, m_Sensor_Max);
            ReadIntegers(RawData, ref offset, m_Sensor_Alarm);
            ReadIntegers(RawData, ref offset, m_Sensor_Temp);
            ReadIntegers(RawData, ref offset, m_Fan_RPM);
            ReadBytes(RawData, ref offset, m_Fan_SetPower, 1);
            ReadBytes(RawData, ref offset, m_LED_PWM, 1);
            ReadIntegers(RawData, ref offset, m_Powersensor_Power);
            m_Flowsensor_l = TranslationFunctions.GetInteger(RawData, ref offset);
            m_tubemeter_level_avg = TranslationFunctions.GetByte(RawData, ref offset);
            m_tubemeter_wavelevel = TranslationFunctions.GetByte(RawData, ref offset);
            m_aquastream_1_Voltage = TranslationFunctions.GetInteger(RawData, ref offset);
            m_aquastream_1_Current = TranslationFunctions.GetInteger(RawData, ref offset);
            ReadBytes(RawData, ref offset, m_aquastream_1_RawData, 0);
            m_aquastream_2_Voltage = TranslationFunctions.GetInteger(RawData, ref offset);
            m_aquastream_2_Current = TranslationFunctions.GetInteger(RawData, ref offset);
            ReadBytes(RawData, ref offset, m_aquastream_2_RawData, 0);
            m_Time_Hours = TranslationFunctions.GetByte(RawData, ref offset);
            m_Time_Minutes = TranslationFunctions.GetByte(RawData, ref offset);
            m_Time_Seconds = TranslationFunctions.GetByte(RawData, ref offset);
            for (int i = 1; i < m_Sensor_Name.Length; i++)
            {
                m_Sensor_Name[i] = TranslationFunctions.GetString(RawData, ref offset, NAME_LENGTH);
            }
            for (int i = 1; i < m_Fan_Name.Length; i++)
            {
                m_Fan_Name[i] = TranslationFunctions.GetString(RawData, ref offset, NAME_LENGTH);
            }
            m_Flowsensor_Name = TranslationFunctions.GetString(RawData, ref offset, NAME_LENGTH);
            return true;
        }

        /// <summary>
        /// Sensor sends the limits as read, with what a caller changed since.
        /// </summary>
        public string CreateStringFromStructure(TransferTypeRegister TransferType)
        {
            string WriteData = null;
            TranslationFunctions.AddByte((byte)TransferType, ref WriteData);
            if (TransferType == TransferTypeRegister.Sensor)
            {
                WriteIntegers(m_Sensor_Min, ref WriteData);
                WriteIntegers(m_Sensor_Max, ref WriteData);
                WriteIntegers(m_Sensor_Alarm, ref WriteData);
            }
            return WriteData;
        }

        private static void ReadIntegers(string RawData, ref int offset, int[] values)
        {
            for (int i = 1; i < values.Length; i++)
            {
                values[i] = TranslationFunctions.GetInteger(RawData, ref offset);
            }
        }

        private static void ReadBytes(string RawData, ref int offset, byte[] values, int first)
        {
            for (int i = first; i < values.Length; i++)
            {
                values[i] = TranslationFunctions.GetByte(RawData, ref offset);
            }
        }

        private static void WriteIntegers(int[] values, ref string WriteData)
        {
            for (int i = 1; i < values.Length; i++)
            {
                TranslationFunctions.AddInteger(values[i], ref WriteData);
            }
        }
    }
}
