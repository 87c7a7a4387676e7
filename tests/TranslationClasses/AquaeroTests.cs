/*
 * Builds an aquaero report by hand, decodes it with aquaero_Rev4, and checks every group of
 * fields. It then checks that a null read keeps the last values, and that writing the Sensor
 * register after a change to sensor 2's limits gives the report's first 37 bytes with only byte 0
 * and those limits changed. Sample and the expected bytes share Put16, so both sides store 16-bit
 * values the same way.
 */
using System.Text;
using MivoTix.TranslationClasses;
using Xunit;

namespace Tests.TranslationClasses
{
    public class AquaeroTests
    {
        static readonly Encoding Cp1252 = Rep.Cp1252;

        /// <summary>
        /// Little-endian: 0x9080 puts 0x80 at at and 0x90 at at + 1.
        /// </summary>
        static void Put16(byte[] b, int at, int v) { b[at] = (byte)v; b[at + 1] = (byte)(v >> 8); }

        // A report in the layout of aquaero_Rev4's class comment: sensor 6 offline, fan 1 at 60 of
        // 255, LED 1 at 80 of 80, flow 123.45 l/h, aquastream 1 at 12.0 V, 500 mA, frequency byte 125.
        internal static byte[] Sample()
        {
            // 290 bytes, the same length the decoded UsbReadData keeps after a failed read.
            byte[] b = new byte[290];
            for (int i = 1; i <= 6; i++)
            {
                // Sensor i's Min sits at 1 + 2(i-1), so sensor 2's Min is at byte 3 and its Max,
                // from 13, is at byte 15.
                Put16(b, 1 + (i - 1) * 2, 200 + i);      // Sensor_Min
                Put16(b, 13 + (i - 1) * 2, 300 + i);     // Sensor_Max
                Put16(b, 25 + (i - 1) * 2, 400 + i);     // Sensor_Alarm
                Put16(b, 37 + (i - 1) * 2, 230 + i);     // Sensor_Temp
                Cp1252.GetBytes("Sensor " + i).CopyTo(b, 114 + (i - 1) * 16);
            }
            // Overwrites sensor 6's temperature, and the decoder hands back the raw 20000
            // unchanged.
            Put16(b, 37 + 5 * 2, 20000);                // sensor 6 offline
            for (int i = 1; i <= 4; i++)
            {
                Put16(b, 49 + (i - 1) * 2, 1000 * i);    // Fan_RPM
                // 60 times i, so fan 4 gets 240.
                b[57 + i - 1] = (byte)(60 * i);          // Fan_SetPower
                Cp1252.GetBytes("Fan " + i).CopyTo(b, 210 + (i - 1) * 16);
            }
            b[61] = 80; b[62] = 40;                      // LED_PWM
            Put16(b, 63, 150); Put16(b, 65, 0x9080);     // Powersensor_Power
            Put16(b, 67, 12345);                         // Flowsensor_l
            b[69] = 75; b[70] = 3;                       // tubemeter
            Put16(b, 71, 120); Put16(b, 73, 500); b[75 + 6] = 125;   // aquastream 1
            Put16(b, 91, 118); Put16(b, 93, 480); b[95 + 6] = 36;    // aquastream 2
            b[111] = 12; b[112] = 34; b[113] = 56;
            Cp1252.GetBytes("Flow").CopyTo(b, 274);

            return b;
        }

        [Fact]
        public void DecodesReportAndWritesSensorLimitsBack()
        {
            byte[] b = Sample();
            aquaero_Rev4 a = new aquaero_Rev4();
            Assert.True(a.CreateStructureFromString(Rep.Cp1252.GetString(b)));
            // The decoded arrays are 1-based: index 0 stays 0, and sensor i sits at index i.
            Assert.Equal(new[] { 0, 231, 232, 233, 234, 235, 20000 }, a.Sensor_Temp);
            Assert.Equal(203, a.Sensor_Min[3]);
            Assert.Equal(306, a.Sensor_Max[6]);
            Assert.Equal(401, a.Sensor_Alarm[1]);
            // Names are fixed 16-byte fields padded with NUL, hence the TrimEnd.
            Assert.Equal("Sensor 6", a.Sensor_Name[6].TrimEnd('\0'));
            Assert.Equal(new[] { 0, 1000, 2000, 3000, 4000 }, a.Fan_RPM);
            Assert.Equal(240, a.Fan_SetPower[4]);
            Assert.Equal("Fan 2", a.Fan_Name[2].TrimEnd('\0'));
            Assert.Equal(40, a.LED_PWM[2]);
            Assert.Equal(0x9080, a.Powersensor_Power[2]);
            Assert.Equal(12345, a.Flowsensor_l);
            Assert.Equal("Flow", a.Flowsensor_Name.TrimEnd('\0'));
            Assert.Equal(75, a.tubemeter_level_avg);
            Assert.Equal(3, a.tubemeter_wavelevel);
            Assert.Equal(120, a.aquastream_1_Voltage);
            Assert.Equal(480, a.aquastream_2_Current);
            Assert.Equal(125, a.aquastream_1_RawData[6]);
            Assert.Equal(36, a.aquastream_2_RawData[6]);
            Assert.Equal(new[] { 12, 34, 56 }, new[] { a.Time_Hours, a.Time_Minutes, a.Time_Seconds });

            // A failed read (null) keeps the last values.
            Assert.False(a.CreateStructureFromString(null));
            Assert.Equal(12345, a.Flowsensor_l);
            Assert.Equal(290, a.UsbReadData.Length);

            // lecture's recalibration: change one sensor's limits, write the Sensor register.
            a.Sensor_Min[2] = 285;
            a.Sensor_Max[2] = 365;
            // Only the sensor block is written back: the first 37 bytes of the report, with byte 0
            // set to 1 and sensor 2's new Min and Max at bytes 3 and 15.
            byte[] w = Cp1252.GetBytes(a.CreateStringFromStructure(aquaero_Rev4.TransferTypeRegister.Sensor));
            byte[] expected = new byte[37];
            System.Array.Copy(b, expected, 37);
            expected[0] = 1;
            Put16(expected, 3, 285);
            Put16(expected, 15, 365);
            Assert.Equal(expected, w);
        }
    }
}
