/*
 * Checks the report classes of the aquastreamXt, aquaduct240pro and aquaduct360mk2 pumps byte by
 * byte. Hand-built reports from Rep are decoded, and the scaled fields are compared with worked
 * numbers. Settings reports go through Rep.RoundTrip, which feeds random bytes in and expects the
 * same bytes back. Firmware files from Rep.FirmwareFile are turned into flash frames and checked
 * with Rep.CheckFrames. A changed key, or a file with an extra byte, must make the firmware read
 * return null.
 */
using System.Collections.Generic;
using System.IO;
using MivoTix.TranslationClasses;
using Xunit;

namespace Tests.TranslationClasses
{
    public class PumpTests
    {
        // Pump data report of aquastreamXt (and aquaduct240pro with level fields): worked examples
        // of the comments as raw values.
        static byte[] PumpDataReport(bool withLevel)
        {
            // Byte 0 is report id 4. The periods 10000 and 7500 give 75 and 100; both products are
            // 750000, so a shorter period means a higher frequency. Flow period 100000 gives about
            // 26.37 and fan period 46875 gives 120 rpm. Fan power 128 gives about 50.2 percent,
            // and alarm byte 0x09 sets Sensor0 and Fan but not Pump.
            Rep r = new Rep().U8(4).LE(2, 0, 0, 0, 756, 732, 500)   // raw sensors: fan 12 V, vdd 12 V, current 500
                .LE(2, 2534, 3000, 1999)                            // temperatures in hundredths
                .LE(2, 10000, 7500)                                 // frequency periods
                .LE(4, 100000, 46875)                               // flow and fan periods
                .U8(128, 0x09, 0x04)                                // fan power, alarm, mode ultra
                .LE(4, 167772, -167772, 83886, 0);                  // controller out, I, P, D
            // Only the 240pro report has a 4-byte level period and a status byte here. Level
            // 100000 reads as 26.37, the same as the flow, and 0x0A sets TimeoutMeasure and Finish
            // but not Run.
            if (withLevel) r.LE(4, 100000).U8(0x0A);
            // The tail holds 123, 45 and 3, two zero bytes, serial 4711 and the key bytes 1 to 6,
            // and is padded with zeros to 64 bytes.
            return r.LE(2, 123, 45, 3).U8(0, 0).LE(2, 4711).U8(1, 2, 3, 4, 5, 6).Bytes(64);
        }

        [Fact]
        public void AquastreamXtDecodesPumpData()
        {
            aquastreamXt.PumpData d = new aquastreamXt().pData;
            Assert.True(d.ConvertReportData(PumpDataReport(false)));
            Assert.Equal(new[] { 25.34, 30.0, 19.99 }, d.temperatures);
            Assert.Equal(75.0, d.frequency);
            Assert.Equal(100.0, d.maxFrequency);
            Assert.Equal(26.37, d.flow, 2);
            Assert.Equal(120, d.fanRpm);
            Assert.Equal(50.2, d.fanPower, 1);
            Assert.True(d.alarm.Sensor0 && d.alarm.Fan && !d.alarm.Pump);
            // The controller words 167772 and -167772 are expected back as exactly 1.0 and -1.0.
            Assert.Equal(1.0, d.controllerOut);
            Assert.Equal(-1.0, d.controllerI);
            Assert.Equal(12.0, d.vdd);
            Assert.Equal(12.0, d.fanVoltageMeasured);
            Assert.Equal(9.6, d.pumpPower, 6);
            Assert.Equal(4711, d.serial);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, d.publicKey);
        }

        [Fact]
        public void AquastreamXtReportsRoundTripAndCommands()
        {
            aquastreamXt x = new aquastreamXt();
            aquastreamXt.AdvancedPumpSettings adv = new aquastreamXt.AdvancedPumpSettings();
            // Each round trip gives the report id and the number of bytes the class owns:
            // aquastreamXt uses ids 1, 3, 5 and 6 with 17, 169, 19 and 51 bytes.
            Rep.RoundTrip(1, 17, adv.ConvertReportData, adv.ConvertToReport);
            Rep.RoundTrip(3, 169, x.sensSettings.ConvertReportData, x.sensSettings.ConvertToReport);
            Rep.RoundTrip(5, 19, x.pKeys.ConvertReportData, x.pKeys.ConvertToReport);
            Rep.RoundTrip(6, 51, x.pSettings.ConvertReportData, x.pSettings.ConvertToReport);
            // A zero tacho frequency must be stored and read back as zero rather than fail.
            x.pSettings.tachoFrequency = 0;
            Assert.Equal(0, x.pSettings.tachoFrequency);
            // Events are 4-byte reports: id 2, the event code (7 for ResetController), then two
            // zeros.
            Assert.Equal(new byte[] { 2, 7, 0, 0 }, x.pEvent.ConvertToReport(aquastreamXt.PumpEvent.UsbEvent.ResetController));
            // Flash commands are 5-byte frames, a command byte followed by four zeros: 0x14 jump,
            // 0x11 delete last page, 0x13 copy bootloader infos.
            Assert.Equal(new byte[] { 0x14, 0, 0, 0, 0 }, x.FlashJumpToApplication());
            Assert.Equal(new byte[] { 0x11, 0, 0, 0, 0 }, x.FlashDeleteLastPage());
            Assert.Equal(new byte[] { 0x13, 0, 0, 0, 0 }, x.FlashCopyBootloaderInfos());
        }

        [Fact]
        public void AquastreamXtFlashesFirmwareFileOnlyWithItsKey()
        {
            // The key is the bytes 1 to 32, used both to build and to read the file.
            byte[] key = new byte[32], iv = new byte[16], image;
            for (int i = 0; i < 32; i++) key[i] = (byte)(i + 1);
            string file = Rep.FirmwareFile(key, iv, out image);
            try
            {
                aquastreamXt x = new aquastreamXt();
                // A 7168-byte image splits into 112 frames of 64 data bytes, which is the count
                // CheckFrames expects.
                Rep.CheckFrames(x.FlashGetFirmwareData(file, iv, key), image);
                // Flipping one key bit decrypts to an image that no longer matches the SHA-512 at
                // the head of the file, and the read must then return null.
                key[0] ^= 1;
                Assert.Null(x.FlashGetFirmwareData(file, iv, key));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void Aquaduct240proDecodesPumpDataAndRoundTripsSettings()
        {
            aquaduct240pro.PumpData d = new aquaduct240pro.PumpData();
            Assert.True(d.ConvertReportData(PumpDataReport(true)));
            Assert.Equal(25.34, d.temperatures[0]);
            Assert.Equal(75.0, d.frequency);
            Assert.Equal(-1.0, d.controllerI);
            Assert.Equal(26.37, d.level, 2);
            Assert.True(d.levelStat.TimeoutMeasure && d.levelStat.Finish && !d.levelStat.Run);
            Assert.Equal(4711, d.serial);

            aquaduct240pro.AdvancedPumpSettings adv = new aquaduct240pro.AdvancedPumpSettings();
            Rep.RoundTrip(1, 17, adv.ConvertReportData, adv.ConvertToReport);
            aquaduct240pro.SensorSettings s = new aquaduct240pro.SensorSettings();
            Rep.RoundTrip(3, 169, s.ConvertReportData, s.ConvertToReport);
            aquaduct240pro.PumpKeys k = new aquaduct240pro.PumpKeys();
            Rep.RoundTrip(5, 19, k.ConvertReportData, k.ConvertToReport);
            aquaduct240pro.AquastreamSettings a = new aquaduct240pro.AquastreamSettings();
            // The 240pro settings report is 58 bytes against 51 for aquastreamXt; the other three
            // reports share their ids and lengths.
            Rep.RoundTrip(6, 58, a.ConvertReportData, a.ConvertToReport);
            a.tachoFrequency = 0;
            Assert.Equal(0, a.tachoFrequency);
            // LoadDefaults is event code 3 in the same id-2 event layout.
            Assert.Equal(new byte[] { 2, 3, 0, 0 }, new aquaduct240pro.PumpEvent().ConvertToReport(aquaduct240pro.PumpEvent.UsbEvent.LoadDefaults));
        }

        [Fact]
        public void Aquaduct360mk2DecodesDeviceAndOutData()
        {
            aquaduct360mk2 a = new aquaduct360mk2();
            // Device info mixes byte orders. Big-endian words carry firmware 1021, serial 4711 and
            // the two checksums, while the pump firmware comes from little-endian words and is
            // followed by a 4-char language text.
            byte[] info = new Rep().U8(1, 1, 0, 2).BE(2, 100, 1021, 7, 3, 4711).U8(5, 9).BE(2, 0x1234, 0x5678)
                .LE(2, 0x0102, 0x0304).Text("DEU", 4).Bytes(64);
            Assert.True(a.deviceInfo.ConvertReportData(info));
            Assert.Equal(1021, a.deviceInfo.firmwareVersion);
            Assert.Equal(4711, a.deviceInfo.serial);
            Assert.Equal(2009, a.deviceInfo.prodYear);
            Assert.Equal(new[] { 0x1234, 0x5678 }, a.deviceInfo.checksum);
            Assert.Equal(0x0304, a.deviceInfo.pumpFirmware);
            Assert.Equal("DEU", a.deviceInfo.language);
            Assert.True(a.deviceInfo.bootloaderMode);

            // Out data is big-endian. Fan rpm is 1500 and 900, and fan power byte 255 reads as 100
            // percent. Temperature 295 reads as 29.5, while 1250 is expected back as -1, and flow
            // 12345 reads as 123.45.
            byte[] outData = new Rep().U8(8, 12, 30, 0, 1, 0).BE(2, 0).U8(0).BE(2, 0, 0).BE(2, 0, 0, 0, 0)
                .U8(255, 128, 0, 0).BE(2, 1500, 900, 0, 0).BE(2, 0, 0, 0, 0)
                .BE(2, 295, 1250, 0, 0, 0, 0).BE(2, 0, 0, 0, 0, 0, 0).BE(2, 12345).Bytes(255);
            Assert.True(a.dataOut.ConvertReportData(outData));
            Assert.Equal(new[] { 1500, 900, 0, 0 }, a.dataOut.fanRpm);
            Assert.Equal(100.0, a.dataOut.fanOutPower[0]);
            Assert.Equal(29.5, a.dataOut.temperatures[0]);
            Assert.Equal(-1, a.dataOut.temperatures[1]);
            Assert.Equal(123.45, a.dataOut.flow);
        }

        [Fact]
        public void Aquaduct360mk2ReportsRoundTrip()
        {
            aquaduct360mk2 a = new aquaduct360mk2();
            Rep.RoundTrip(9, 183, a.settings.ConvertReportData, a.settings.ConvertToReport);
            Rep.RoundTrip(2, 75, a.flash.ConvertReportData, a.flash.ConvertToReport);
            aquaduct360mk2.FlashPump p = new aquaduct360mk2.FlashPump();
            // The flash-pump report has id 7 and 71 bytes; the firmware test below checks that one
            // frame fills bytes 1 to 70.
            Rep.RoundTrip(7, 71, p.ConvertReportData, p.ConvertToReport);

            // 0xE1 is the display's code for the umlaut a: reading a name, twice, keeps the code to upload
            byte[] names = new Rep().U8(10).Text("Wasser", 13).Text("K\u00e1lte", 13).Bytes(255);
            Assert.True(a.names.ConvertReportData(names));
            Assert.Equal("K\u00e4lte", a.names.sensorNames[1].TrimEnd());
            Assert.Equal("K\u00e4lte", a.names.sensorNames[1].TrimEnd());
            // The id byte and the written names, the 0xE1 code included, must come back byte for
            // byte over the first 97 bytes.
            Assert.Equal(Rep.Slice(names, 97), Rep.Slice(a.names.ConvertToReport(), 97));
            byte[] screens = new Rep().U8(11).Text("K\u00e1lte", 21).Bytes(255);
            Assert.True(a.userScreens.ConvertReportData(screens));
            Assert.Equal("K\u00e4lte", a.userScreens.userScreens[0].TrimEnd());
            Assert.Equal("K\u00e4lte", a.userScreens.userScreens[0].TrimEnd());
            // User screens follow the same rule over 169 bytes, with a 21-char text field.
            Assert.Equal(Rep.Slice(screens, 169), Rep.Slice(a.userScreens.ConvertToReport(), 169));
        }

        [Fact]
        public void Aquaduct360mk2FlashesPumpFirmwareFile()
        {
            byte[] key = new byte[32], iv = new byte[16], image;
            // The iv is 0xA0 to 0xAF and is used both to build and to read the file.
            for (int i = 0; i < 16; i++) iv[i] = (byte)(0xA0 + i);
            string file = Rep.FirmwareFile(key, iv, out image);
            try
            {
                aquaduct360mk2.FlashPump p = new aquaduct360mk2.FlashPump();
                List<byte[]> frames = p.FlashGetFirmwareData(file, iv, key);
                Rep.CheckFrames(frames, image);
                // A frame put in flashDataBuffer is sent as report id 7, with the 70 frame bytes
                // in bytes 1 to 70.
                p.flashDataBuffer = frames[3];
                byte[] report = p.ConvertToReport();
                Assert.Equal(7, report[0]);
                Assert.Equal(frames[3], Rep.Slice(report, 71, 1));
                // A file one byte longer than header plus image must make the read return null.
                File.AppendAllText(file, "x");
                Assert.Null(p.FlashGetFirmwareData(file, iv, key));
            }
            finally { File.Delete(file); }
        }
    }
}
