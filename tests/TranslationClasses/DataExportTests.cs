/*
 * Checks that DataExport turns device objects into a DataSet, an XML string and an XML file. The
 * aquaero test decodes a sample report and checks single cells in the first row of table
 * aquaero4LogData. It then looks for the same values in the XML text, and in a file read back with
 * DataSet.ReadXml. The second test runs a string export and a file export for each device through
 * one temp file. It checks that each export names its own table and that the file holds exactly
 * one row.
 */
using System;
using System.Data;
using System.IO;
using MivoTix.TranslationClasses;
using Xunit;

namespace Tests.TranslationClasses
{
    public class DataExportTests
    {
        /// <summary>
        /// Formats an expected number with the current culture's ToString, so the asserted strings
        /// follow the machine's decimal separator; only the placeholder "---,--" is written as a
        /// fixed literal.
        /// </summary>
        static string F(double v, string f) { return v.ToString(f); }

        [Fact]
        public void ExportsAquaeroToDataSetStringAndFile()
        {
            aquaero_Rev4 a = new aquaero_Rev4();
            // The sample bytes go through code page 1252 to get the one-char-per-byte string that
            // CreateStructureFromString takes.
            a.CreateStructureFromString(Rep.Cp1252.GetString(AquaeroTests.Sample()));
            DataExport x = new DataExport();

            // Number cells are compared as formatted strings, while a count such as Fan2Rpm is
            // compared as the integer 2000.
            DataRow row = x.Aquaero4DataToDateset(a).Tables["aquaero4LogData"].Rows[0];
            Assert.Equal(F(23.1, "F2"), row["Sensor1"]);
            Assert.Equal("---,--", row["Sensor6"]);
            Assert.Equal(F(20.1, "F2"), row["Sensor1LowerLimit"]);
            Assert.Equal(F(30.6, "F2"), row["Sensor6MaxLimit"]);
            Assert.Equal("Sensor 3", row["Sensor3Name"]);
            Assert.Equal("Fan 4", row["Fan4Name"]);
            Assert.Equal(2000, row["Fan2Rpm"]);
            Assert.Equal(F(23.53, "F2"), row["Fan1Power"]);
            Assert.Equal(F(100, "F2"), row["Led1Power"]);
            Assert.Equal(F(50, "F2"), row["Led2Power"]);
            // The two flow cells use four decimals and agree with each other: 123.45 per hour
            // divided by 60 is 2.0575 per minute.
            Assert.Equal(F(123.45, "F4"), row["Flow1Hour"]);
            Assert.Equal(F(2.0575, "F4"), row["Flow1Minute"]);
            Assert.Equal(F(75, "F2"), row["TubemeterLevel"]);
            Assert.Equal(F(12, "F1"), row["Aquastream1Voltage"]);
            Assert.Equal(F(6, "F1"), row["Aquastream1Power"]);
            Assert.Equal("74", row["Aquastream1Frequence"]);
            Assert.Equal("42", row["Aquastream2Frequence"]);

            string xml = x.DatasetToString(a);
            Assert.Contains("<Sensor6>---,--</Sensor6>", xml);
            Assert.Contains("<Fan1Name>Fan 1</Fan1Name>", xml);

            string file = Path.GetTempFileName();
            try
            {
                // Writing to a fresh temp file must return true, and its read-back must give the
                // same Sensor1 cell as the DataSet in memory.
                Assert.True(x.DatasetToFile(a, file));
                DataSet read = new DataSet();
                read.ReadXml(file);
                Assert.Equal(F(23.1, "F2"), read.Tables["aquaero4LogData"].Rows[0]["Sensor1"]);
                // An empty path is expected to return false rather than throw.
                Assert.False(x.DatasetToFile(a, ""));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ExportsEveryDeviceToStringAndFile()
        {
            DataExport x = new DataExport();
            aquaduct duct = new aquaduct();
            // Raw 20000 is the value the duct export later shows as "---,--", and the name with
            // trailing NULs must come out as plain "Wasser".
            duct.Sensor_Temp[4] = 20000;
            duct.Sensor_Name[1] = "Wasser\0\0";
            aquaduct240pro.PumpData pro = new aquaduct240pro.PumpData();
            // Both reports are filled with seeded random bytes, with ids 4 and 8 in byte 0, so
            // these devices export whatever values those bytes decode to.
            pro.ConvertReportData(Rep.Random(4, 64));
            aquaduct360mk2 mk2 = new aquaduct360mk2();
            mk2.dataOut.ConvertReportData(Rep.Random(8, 255));
            multiswitch_Rev141 ms = new multiswitch_Rev141();
            ms.RelaisStatus = 1;
            // Each entry pairs a table name with a string export and a file export of the same
            // object, so one loop can drive every device type.
            var exports = new[]
            {
                Tuple.Create("aquaductLogData", (Func<string>)(() => x.DatasetToString(duct)), (Func<string, bool>)(f => x.DatasetToFile(duct, f))),
                Tuple.Create("tubemeterLogData", (Func<string>)(() => x.DatasetToString(new tubemeter_Rev1())), (Func<string, bool>)(f => x.DatasetToFile(new tubemeter_Rev1(), f))),
                Tuple.Create("poweradjustLogData", (Func<string>)(() => x.DatasetToString(new CPoweradjust())), (Func<string, bool>)(f => x.DatasetToFile(new CPoweradjust(), f))),
                Tuple.Create("multiswitchLogData", (Func<string>)(() => x.DatasetToString(ms)), (Func<string, bool>)(f => x.DatasetToFile(ms, f))),
                Tuple.Create("aquastreamXtLogData", (Func<string>)(() => x.DatasetToString(new aquastreamXt().pData)), (Func<string, bool>)(f => x.DatasetToFile(new aquastreamXt().pData, f))),
                Tuple.Create("aquaduct240proLogData", (Func<string>)(() => x.DatasetToString(pro)), (Func<string, bool>)(f => x.DatasetToFile(pro, f))),
                Tuple.Create("aquaduct360mkiiLogData", (Func<string>)(() => x.DatasetToString(mk2)), (Func<string, bool>)(f => x.DatasetToFile(mk2, f))),
            };
            string file = Path.GetTempFileName();
            try
            {
                // Every pass reuses the one temp file path, so the one-row check holds only if
                // each export replaces what the previous one wrote.
                foreach (var e in exports)
                {
                    Assert.Contains("<" + e.Item1 + ">", e.Item2());
                    Assert.True(e.Item3(file), e.Item1);
                    DataSet read = new DataSet();
                    read.ReadXml(file);
                    Assert.Equal(1, read.Tables[e.Item1].Rows.Count);
                }
            }
            finally { File.Delete(file); }
            string ductXml = x.DatasetToString(duct);
            Assert.Contains("<Sensor4>---,--</Sensor4>", ductXml);
            Assert.Contains("<Sensor1Name>Wasser</Sensor1Name>", ductXml);
            // RelaisStatus 1, set above, is expected to appear in the XML as RelaisOutput true.
            Assert.Contains("<RelaisOutput>true</RelaisOutput>", x.DatasetToString(ms));
        }
    }
}
