/*
 * Checks devices whose reports travel as strings of one char per byte: multiswitch, tubemeter and
 * poweradjust, plus the flow sensor, which is read from bytes. Each test builds a report with Rep,
 * decodes it and compares fields with worked numbers. Where the class writes, it checks that the
 * string sent back starts with the write command byte and repeats the writable bytes of the
 * report.
 */
using MivoTix.TranslationClasses;
using Xunit;

namespace Tests.TranslationClasses
{
    public class StringDeviceTests
    {
        /// <summary>
        /// Turns a written string back into bytes through code page 1252, so it can be compared
        /// with report bytes.
        /// </summary>
        static byte[] Bytes(string s) { return Rep.Cp1252.GetBytes(s); }

        [Fact]
        public void MultiswitchDecodesStateAndPumpAndWritesOutputs()
        {
            // Pump block: worked examples of the comments (raw 4086 -> 51.2 V, raw 681 -> 358 mA,
            // frequency byte 56 -> 49 Hz), checksum over bytes 0..13 in bytes 14 (low), 15 (high).
            byte[] pump = new Rep().U8(3, 123, 681 - 2 * 255, 2, 4086 - 16 * 255, 16, 56, 0, 0, 0, 0, 0, 0, 0).Bytes(20);
            int sum = 0;
            for (int i = 0; i < 14; i++) sum += pump[i];
            // The sum is taken after the block is filled, so bytes 14 and 15 match bytes 0 to 13;
            // byte 16 is set afterwards and lies outside the sum.
            pump[14] = (byte)sum; pump[15] = (byte)(sum >> 8); pump[16] = 1;
            // The main block starts with eight values and eight amp values ending in 0x80. Status
            // bytes with relay 0x05 follow, then 32 writable text chars, the I2C and jumper bytes,
            // and device information with serial 4711.
            Rep r = new Rep().U8(10, 20, 30, 40, 50, 60, 70, 80, 1, 2, 3, 4, 5, 6, 7, 0x80)
                .U8(0, 0, 0xFF, 0x0F, 0x05, 56, 60).U8(9, 9, 9, 9, 9, 9, 9, 9, 1).Text("rw", 32)
                .U8(0x10, 2, 1, 0x0C).LE(2, 1, 2, 3, 4711, 9).U8(5, 8);
            string report = r.Str() + Rep.Cp1252.GetString(pump) + "\0";

            multiswitch_Rev141 m = new multiswitch_Rev141();
            Assert.True(m.CreateStructureFromString(report));
            Assert.Equal(0x80, m.AmpPwm[7]);
            Assert.Equal(0x05, m.RelaisStatus);
            Assert.Equal(multiswitch_Rev141.I2CStatusRegister.I2CREADCOMPLETE, m.I2CStatus);
            Assert.Equal(multiswitch_Rev141.JumperSettingsRegister.J1 | multiswitch_Rev141.JumperSettingsRegister.J2, m.JumperSettings);
            Assert.Equal(4711, m.DeviceInformations.SerialNumber);
            multiswitch_Rev141.CAquastreamData p = m.AquastreamData1;
            Assert.True(p.AquastreamConnected);
            Assert.Equal(1.23, p.Version);
            Assert.Equal(51.2, p.Voltage);
            Assert.Equal(358, p.Current);
            Assert.Equal(49, p.FrequenceNow);
            // 49 Hz maps back to the frequency byte 56 that the block carried.
            Assert.Equal(56, p.SetFrequence(49));

            byte[] w = Bytes(m.CreateStringFromStructure(multiswitch_Rev141.TransferTypeRegister.OUTPUT));
            Assert.Equal(65, w.Length);
            Assert.Equal(0x67, w[0]);
            // The output write is 65 bytes: command 0x67 followed by the first 64 bytes of the
            // decoded report.
            Assert.Equal(Rep.Slice(Bytes(report), 64), Rep.Slice(w, 65, 1));
        }

        [Fact]
        public void TubemeterDecodesAndWritesData()
        {
            // The layout is id 1, a 16-char buffer, config 6, a 9-char data text holding the euro
            // sign, and raw level 0x1234. Four level bytes, device information and 8 read-only
            // chars follow.
            string report = new Rep().U8(1).Text("buffer", 16).U8(6).Text("data\u20ac", 9).LE(2, 0x1234)
                .U8(80, 75, 120, 4).LE(2, 1, 2, 3, 4711, 9).U8(5, 8).Text("ro", 8).U8(0).Str();
            tubemeter_Rev1 t = new tubemeter_Rev1();
            t.CreateStructureFromString(report);
            Assert.Equal(tubemeter_Rev1.ConfigRegister.LEVEL_VIEW_MM | tubemeter_Rev1.ConfigRegister.LED_ON, t.Config);
            Assert.Equal(0x1234, t.RawLevel);
            Assert.Equal(75, t.LevelAvg);
            Assert.Equal(4, t.LevelWave);
            Assert.Equal(4711, t.DeviceInformations.SerialNumber);
            Assert.Equal(8, t.DeviceInformations.ProductionYear);
            Assert.Equal("ro", t.RoBuffer.TrimEnd('\0'));
            // A DATA write is id 1 followed by the 26 chars after the id: buffer, config and data
            // text, unchanged.
            Assert.Equal("\u0001" + report.Substring(1, 26), t.CreateStringFromStructure(tubemeter_Rev1.TransferTypeRegister.DATA));
        }

        [Fact]
        public void PoweradjustDecodesAndWritesSettings()
        {
            // Worked example: a period of 150000 counts with 2 edges is 1200 rpm.
            string report = new Rep().LE(4, 424361, 150000, 15000).U8(2, 30, 20)
                .LE(2, 2, 0x10 | 0x400, 100, 200, 300, 400, 1499, 2999, 2999, 0, 2999, 1500, 0)
                .U8(50, 10, 5, 5).Text("rw", 18).U8(0xAA)
                .LE(4, 75000, 150000, 424361).LE(2, 1499, 0x1000 | 0x10).LE(2, 1, 2, 3, 4711, 9).U8(5, 8).Str();
            CPoweradjust p = new CPoweradjust();
            Assert.True(p.CreateStructureFromString(report));
            Assert.Equal(1200, p.SetRpm);
            Assert.Equal(10, p.ControllerErr, 6);
            Assert.Equal(2400, p.MaxRpm);
            Assert.Equal(1200, p.Rpm);
            Assert.Equal(100, p.Flow, 0);
            Assert.Equal(49.98, p.OutPower);
            Assert.Equal(CPoweradjust.TOutMode.RpmController, p.OutMode);
            Assert.True(p.Settings.Startboost && p.Settings.EnableFlowTachoError && !p.Settings.LinkRpm);
            Assert.True(p.Status.NoFlow && p.Status.Startboost && !p.Status.ErrorFlow);
            Assert.Equal(4711, p.DeviceInformations.SerialNumber);

            // A settings write is command 0x66 followed by the first 64 chars of the report.
            Assert.Equal("\u0066" + report.Substring(0, 64), p.CreateStringFromStructure());
        }

        [Fact]
        public void FlowsensorDecodesReport()
        {
            // Sixteen 4-byte little-endian flow values, where 0xFFFFFFFF must come back unsigned.
            // Index 7, timeout byte 1 and device information with firmware 102 and serial 4711
            // follow.
            byte[] report = new Rep().U8(1).LE(4, 0, 0xFFFFFFFF, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 0x01020304)
                .U8(7, 1, 0, 0).LE(2, 102, 3, 4, 4711, 9).U8(5, 8).Bytes();
            flowsensor_usb f = new flowsensor_usb();
            Assert.True(f.CreateStructureFromData(report));
            Assert.Equal(0xFFFFFFFFL, f.flowBuffer[1]);
            Assert.Equal(0x01020304L, f.flowBuffer[15]);
            Assert.Equal(7, f.indexNow);
            Assert.True(f.timeout);
            Assert.Equal(102, f.DeviceInformations.FirmwareRevision);
            Assert.Equal(4711, f.DeviceInformations.SerialNumber);
            Assert.Equal(8, f.DeviceInformations.ProductionYear);
        }
    }
}
