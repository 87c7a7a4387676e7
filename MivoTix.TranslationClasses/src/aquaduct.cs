namespace MivoTix.TranslationClasses
{
    /// <summary>
    /// The aquaduct values that DataExport and SharedMemory read, with the member names and units
    /// of aquaero_Rev4 (tenths of a degree, 20000 = sensor offline, Fan_SetPower 0..255, LED_PWM
    /// 0..80, Flowsensor_l in hundredths of l/h): 4 sensors, 3 fans and one pump. Index 0 of every
    /// array stays unused, since every caller counts from 1.
    /// </summary>
    public class aquaduct
    {
        public string UsbReadData { get; set; } = "";
        public int[] Sensor_Temp { get; } = new int[5];
        public int[] Sensor_Min { get; } = new int[5];
        public int[] Sensor_Max { get; } = new int[5];
        public int[] Sensor_Alarm { get; } = new int[5];
        public string[] Sensor_Name { get; } = { "", "", "", "", "" };
        public int[] Fan_RPM { get; } = new int[4];
        public byte[] Fan_SetPower { get; } = new byte[4];
        public string[] Fan_Name { get; } = { "", "", "", "" };
        public byte[] LED_PWM { get; } = new byte[3];
        public int[] Powersensor_Power { get; } = new int[3];
        public int Flowsensor_l { get; set; }
        public int aquastream_1_Voltage { get; set; }
        public int aquastream_1_Current { get; set; }
        public byte[] aquastream_1_RawData { get; } = new byte[16];
    }
}
