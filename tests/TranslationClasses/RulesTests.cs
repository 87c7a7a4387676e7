/*
 * Checks the low-level conversion rules that the report classes use, plus a few device scalings.
 * TranslationFunctions reads and writes bytes, 16-bit and 32-bit values over byte arrays with a
 * moving position, in a named byte order. Over code page 1252 strings it always works
 * little-endian, and bits are given as masks. The remaining tests pin scale functions, clamping
 * and the connection counting of the multiswitch pump data with worked numbers.
 */
using System;
using MivoTix.TranslationClasses;
using Xunit;
using TF = MivoTix.TranslationClasses.TranslationFunctions;

namespace Tests.TranslationClasses
{
    public class RulesTests
    {
        [Fact]
        public void ByteArraysReadAndWriteInTheNamedOrderAndWidth()
        {
            byte[] b = { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0 };
            int p = 0;
            Assert.Equal(0x12, TF.GetByte(b, ref p));
            // Reads advance the position by their width: 0x34 0x56 read little-endian give 0x5634,
            // then 0x78 0x9A read big-endian give 0x789A, leaving the position at 1 + 2 + 2 = 5.
            Assert.Equal(0x5634, TF.GetInteger(b, ref p, TF.byteOrder.littleEndian));
            Assert.Equal(0x789A, TF.GetInteger(b, ref p, TF.byteOrder.bigEndian));
            Assert.Equal(5, p);
            p = 0;
            Assert.Equal(0x78563412L, TF.GetLong(b, ref p, TF.byteOrder.littleEndian));
            Assert.Equal(0x9ABCDEF0L, TF.GetLong(b, ref p, TF.byteOrder.bigEndian));
            p = 4;
            // The signed read returns an int. 9A BC DE F0 big-endian has its top bit set and
            // becomes negative, and little-endian F0DEBC9A is 0x0F214366 below zero.
            Assert.Equal(unchecked((int)0x9ABCDEF0), TF.GetLongSigned(b, ref p, TF.byteOrder.bigEndian));
            p = 4;
            Assert.Equal(-0x0F214366, TF.GetLongSigned(b, ref p, TF.byteOrder.littleEndian));

            byte[] w = new byte[7];
            p = 0;
            TF.AddByte(ref w, 0x12, ref p);
            TF.AddInteger(ref w, 0x5634, ref p, TF.byteOrder.littleEndian);
            // The writes rebuild the first seven bytes: 0x12, then 0x34 0x56 little-endian, then
            // 0x78 0x9A 0xBC 0xDE big-endian.
            TF.AddLong(ref w, 0x789ABCDE, ref p, TF.byteOrder.bigEndian);
            Assert.Equal(Rep.Slice(b, 7), w);
            // With the position at 7 the array is full, and a further write throws instead of
            // growing the array.
            Assert.Throws<IndexOutOfRangeException>(() => TF.AddInteger(ref w, 1, ref p, TF.byteOrder.littleEndian));

            // A report class turns a write past its buffer into null.
            aquastreamXt.PumpKeys keys = new aquastreamXt.PumpKeys();
            keys.fanAmpKey = new byte[2];
            Assert.Null(keys.ConvertToReport());
        }

        [Fact]
        public void StringReportsAreLittleEndianInCodePage1252()
        {
            string s = null;
            // Appending to a null string starts a new one. Each byte becomes one char through code
            // page 1252, so 0x80 is the euro sign and 0x9F is U+0178.
            TF.AddByte(0x80, ref s);
            TF.AddInteger(0x9F81, ref s);
            TF.AddLong(0x12345678, ref s);
            // AddString cuts "abc" to length 2 and pads null to two NUL chars, giving 1 + 2 + 4 +
            // 2 + 2 = 11 chars.
            TF.AddString("abc", 2, ref s);
            TF.AddString(null, 2, ref s);
            Assert.Equal("\u20ac\u0081\u0178\u0078\u0056\u0034\u0012ab\0\0", s);
            int o = 0;
            Assert.Equal(0x80, TF.GetByte(s, ref o));
            Assert.Equal(0x9F81, TF.GetInteger(s, ref o));
            Assert.Equal(0x12345678L, TF.GetLong(s, ref o));
            // GetString at offset 7 reads three chars, the last of them a NUL, and moves the
            // offset to 10.
            Assert.Equal("ab\0", TF.GetString(s, ref o, 3));
            Assert.Equal(10, o);
            // 0xFFFFFFFF is appended at offset 11 and must come back as the full unsigned value.
            TF.AddLong(0xFFFFFFFFL, ref s);
            o = 11;
            Assert.Equal(0xFFFFFFFFL, TF.GetLong(s, ref o));
        }

        [Fact]
        public void BitsAreMasks()
        {
            // The second argument is a mask, not a bit index: 0x0C with mask 4 is set, 0x0C with
            // mask 1 is not.
            Assert.True(TF.GetBit(0x0C, 4));
            Assert.False(TF.GetBit(0x0C, 1));
            Assert.True(TF.GetBit(1L << 25, 33554432));
            int i = 0x0F;
            TF.SetBit(ref i, 0x02, false);
            TF.SetBit(ref i, 0x100, true);
            // 0x0F with 0x02 cleared is 0x0D, and setting 0x100 then gives 0x10D.
            Assert.Equal(0x10D, i);
            byte b = 0x80;
            TF.SetBit(ref b, 0x01, true);
            Assert.Equal(0x81, b);
            long l = 0;
            TF.SetBit(ref l, 33554432, true);
            Assert.Equal(33554432L, l);
        }

        [Fact]
        public void PumpScalesFollowTheWorkedExamples()
        {
            aquastreamXt.baseFunctions f = new aquastreamXt.baseFunctions();
            Assert.Equal(75, f.GetPumpFreqency(10000));
            Assert.Equal(10000, f.SetPumpFrequency(75));
            Assert.Equal(25.34, f.GetTemperature(2534));
            // 25.349 becomes 2534, so the setter drops the extra fraction instead of rounding up
            // to 2535.
            Assert.Equal(2534, f.SetTemperature(25.349));
            Assert.Equal(12.5, f.GetDeairationTime(125));
            // The deaeration setter clamps: 30.0 would be 300 tenths and is capped at 255, and -1
            // gives 0.
            Assert.Equal(255, f.SetDeairationTime(30.0));
            Assert.Equal(0, f.SetDeairationTime(-1));
            Assert.Equal(1.0, f.GetCurrentMeasurePoint(1500), 9);
            Assert.Equal(1500, f.SetCurrentMeasurePoint(1.0));
            Assert.Equal(1.333, f.GetFrequencyLimiter(100), 3);
            // The frequency limiter has a floor of 1 and a ceiling of 255.
            Assert.Equal(1, f.SetFrequencyLimiter(0));
            Assert.Equal(255, f.SetFrequencyLimiter(100));
            Assert.Equal(120, f.GetFanRpm(46875, 8));
            // Long periods such as 300000 for the fan and 600000 for the flow read as 0.
            Assert.Equal(0, f.GetFanRpm(300000, 8));
            Assert.Equal(26.37, f.GetFlow(100000, 8, 256), 2);
            Assert.Equal(0, f.GetFlow(600000, 8, 256));
            // Converting a flow back to its period may lose one count, hence the range 99999 to
            // 100000.
            Assert.InRange(f.SetFlow(f.GetFlow(100000, 8, 256), 8, 256), 99999, 100000);
            Assert.Equal(50.2, f.GetByteScalePercent(128), 1);
            Assert.Equal(127, f.SetByteScalePercent(50));
            // 1 percent becomes 2 here but 3 in the aquaduct360mk2 scale below, and 150 percent
            // clamps to 255.
            Assert.Equal(2, f.SetByteScalePercent(1));
            Assert.Equal(255, f.SetByteScalePercent(150));

            aquastreamXt.AquastreamSettings s = new aquastreamXt.AquastreamSettings();
            // The static tacho setting maps 1000 rpm to 284 and back again.
            Assert.Equal(284, s.SetStaticTachoRpm(1000));
            Assert.Equal(1000, s.GetStaticTachoRpm(284));

            aquaduct360mk2.baseFunctions m = new aquaduct360mk2.baseFunctions();
            Assert.Equal(3, m.SetByteScalePercent(1));
            // The signed percent scale puts raw 0 at about -50.2 percent and maps 10 percent to
            // 153.
            Assert.Equal(-50.2, m.GetByteSignedScalePercent(0), 1);
            Assert.Equal(153, m.SetByteSignedScalePercent(10));
        }

        /// <summary>
        /// Level 0 is expected when the reference or the flow is zero; with reference 100, flows of
        /// 92, 95 and 99 give levels 1, 2 and 3.
        /// </summary>
        [Theory]
        [InlineData(0, 50, 0)]
        [InlineData(100, 0, 0)]
        [InlineData(100, 92, 1)]
        [InlineData(100, 95, 2)]
        [InlineData(100, 99, 3)]
        public void AquaductLevelFromFlowAgainstReference(double reference, double flow, int level)
        {
            Assert.Equal(level, new aquaduct240pro.baseFunctions().GetAquaductLevel(reference, flow));
        }

        [Fact]
        public void MultiswitchPumpFrequencyAndConnection()
        {
            multiswitch_Rev141.CAquastreamData p = new multiswitch_Rev141.CAquastreamData();
            Assert.Equal(36, p.SetFrequence(42));
            Assert.Equal(125, p.SetFrequence(74));
            Assert.Equal(56, p.SetFrequence(80));
            // Frequencies 42, 74 and 80 map to 36, 125 and 56, and the getter turns 151 into 50.
            Assert.Equal(50, p.GetFrequence(151));

            byte[] good = new byte[20];
            // Byte 14 holds the low byte of the sum of bytes 0 to 13, here 100, so this block
            // passes the check and its byte 1 reads as version 1.0.
            good[1] = 100; good[14] = 100;
            p.RawData = good;
            Assert.True(p.AquastreamConnected);
            byte[] bad = new byte[20];
            bad[1] = 200;
            // The bad block sums to 200 but carries checksum 0. Four failures in a row still leave
            // the pump connected and keep the last good version 1.0, and the fifth failure sets it
            // disconnected.
            for (int i = 0; i < 4; i++) p.RawData = bad;
            Assert.True(p.AquastreamConnected);
            Assert.Equal(1.0, p.Version);
            p.RawData = bad;
            Assert.False(p.AquastreamConnected);
        }

        [Fact]
        public void PoweradjustTimesAndPowersAreClampedTicks()
        {
            CPoweradjust p = new CPoweradjust();
            p.StartTime = 10;
            Assert.Equal(10, p.StartTime, 9);
            p.StartTime = 100;
            // StartTime is clamped, so 100 is stored as 51; PowerOutIncVal and PowerMan set to 50
            // read back as 8.503 and 49.983.
            Assert.Equal(51, p.StartTime, 9);
            p.ControllerTime = 1;
            Assert.Equal(1, p.ControllerTime, 9);
            p.PowerOutIncVal = 50;
            Assert.Equal(8.503, p.PowerOutIncVal);
            p.PowerMan = 50;
            Assert.Equal(49.983, p.PowerMan);
        }

        [Fact]
        public void OfflineSensorIsExportedAsPlaceholderButLimitsAreNot()
        {
            aquaero_Rev4 a = new aquaero_Rev4();
            // Raw 20000 as a temperature becomes the placeholder, while the same raw value as a
            // lower limit is exported as 2000.00; an untouched sensor exports 0.00.
            a.Sensor_Temp[1] = 20000;
            a.Sensor_Min[1] = 20000;
            System.Data.DataRow row = new DataExport().Aquaero4DataToDateset(a).Tables[0].Rows[0];
            Assert.Equal("---,--", row["Sensor1"]);
            Assert.Equal((2000.0).ToString("F2"), row["Sensor1LowerLimit"]);
            Assert.Equal((0.0).ToString("F2"), row["Sensor2"]);
        }
    }
}
