/*
 * Turns one snapshot of a device's readings into a one-row ADO.NET DataSet, and then, on request,
 * into XML text or an XML file. Each device type has a builder method that defines the columns,
 * stamps the current date and time, scales or copies raw values into a single new row, and returns
 * the set. The DatasetToString and DatasetToFile overloads pick the builder by argument type and
 * serialize its result with WriteXml. The string path goes through an in-memory stream and the
 * private reader helper, which needs the stream rewound first. No exception escapes either wrapper
 * family: failure shows up as an empty string or false, with a message box only when the DEBUG
 * field is nonzero.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace MivoTix.TranslationClasses
{
    /**
     * Exportiert die Gerätedaten in ein Dataset oder einen Datenstring.
     */
    public class DataExport
    {
        /// <summary>
        /// Switch for the error dialogs in every catch block below, each of which calls
        /// MessageBox.Show only when this value is nonzero. It is set to 0 here and nothing in this
        /// class changes it. So failures are silent by default, and only the empty string or false
        /// return value reports them.
        /// </summary>
        int DEBUG = 0; // nicht debuggen

        /**
         * Zur Konvertierung der Dataset in einen String wird ein 
         * Memory-Stream verwendet, aus dem dann der String erzeugt wird
         */
        private string MemoryStreamToString(MemoryStream IoStream)
        {
            // Reads everything from the stream's current position to its end as text. WriteXml
            // leaves the position at the end of what it wrote, so every caller here sets Position
            // to 0 before calling; without that the result would be an empty string. The reader
            // detects a byte order mark if one is present and otherwise decodes UTF-8.
            string LoOut;
            StreamReader LoBinRd = new StreamReader(IoStream);

            LoOut = LoBinRd.ReadToEnd();
            return LoOut;
        }

        /**
         * aus den übermittelten Daten ein Dataset erzeugen
         */
        public DataSet Aquaero4DataToDateset(aquaero_Rev4 aquaeroData)
        {
            // DataSet mit aquaero Log-Daten
            DataSet LoDS = new DataSet("aquaero4LogData");

            // The set and the table are both named aquaero4LogData; WriteXml uses the set name as
            // the root element and the table name as the element for each row. The order in which
            // columns are added fixes the element order in the output. Every column added here
            // also gets a value further down; a cell left as DBNull would simply be missing from
            // the XML.
            DataTable LoDT = new DataTable("aquaero4LogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            // Almost every column is String because the values are stored already formatted, so
            // decimal places and placeholder text are fixed here and follow the current culture's
            // number format. In this builder only the four Fan*Rpm columns are Int32.
            LoDT.Columns.Add("Date",          System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time",          System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor1",       System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2",       System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3",       System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4",       System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor5",       System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor6",       System.Type.GetType("System.String"));

            // Lower-limit columns for the same six sensors. Unlike the live readings further down,
            // the limits get no offline check, so they are always written as scaled numbers.
            LoDT.Columns.Add("Sensor1LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor5LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor6LowerLimit", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Sensor1MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor5MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor6MaxLimit", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Sensor1AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor5AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor6AlarmLimit", System.Type.GetType("System.String"));

            // Name columns receive device text with trailing padding stripped further down.
            LoDT.Columns.Add("Sensor1Name",   System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2Name",   System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3Name",   System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4Name",   System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor5Name",   System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor6Name",   System.Type.GetType("System.String"));

            LoDT.Columns.Add("Fan1Name",      System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan2Name",      System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan3Name",      System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan4Name",      System.Type.GetType("System.String"));

            // Int32 columns for the fan speeds. The DataRow converts each assigned value to Int32,
            // and a value that cannot be converted throws; the wrapper methods turn that into an
            // empty string or false.
            LoDT.Columns.Add("Fan1Rpm",      System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("Fan2Rpm",      System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("Fan3Rpm",      System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("Fan4Rpm",      System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("Fan1Power",    System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan2Power",    System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan3Power",    System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan4Power",    System.Type.GetType("System.String"));

            LoDT.Columns.Add("Led1Power",    System.Type.GetType("System.String"));
            LoDT.Columns.Add("Led2Power",    System.Type.GetType("System.String"));

            // Flow columns with four decimals: the first pair is computed from Flowsensor_l, and
            // the second pair from Fan_RPM[4].
            LoDT.Columns.Add("Flow1Hour",    System.Type.GetType("System.String"));
            LoDT.Columns.Add("Flow1Minute",  System.Type.GetType("System.String"));
            LoDT.Columns.Add("Flow2Hour",    System.Type.GetType("System.String"));
            LoDT.Columns.Add("Flow2Minute",  System.Type.GetType("System.String"));
            // The tubemeter columns are filled from fields of the aquaero data object itself, not
            // from a separate tubemeter object.
            LoDT.Columns.Add("TubemeterLevel",  System.Type.GetType("System.String"));
            LoDT.Columns.Add("TubemeterWave",  System.Type.GetType("System.String"));

            LoDT.Columns.Add("PowerSensor1", System.Type.GetType("System.String"));
            LoDT.Columns.Add("PowerSensor2", System.Type.GetType("System.String"));

            // Two groups of four columns, one group per aquastream channel. Power and frequency
            // are computed below rather than copied from a field.
            LoDT.Columns.Add("Aquastream1Voltage", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream1Current", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream1Power", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream1Frequence", System.Type.GetType("System.String"));
            
            LoDT.Columns.Add("Aquastream2Voltage", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream2Current", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream2Power", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream2Frequence", System.Type.GetType("System.String"));

            // NewRow returns a detached row with this table's schema. It stays outside the table
            // until Rows.Add at the end, so an exception in between means the method never returns
            // a set at all.
            DataRow LoRow = LoDT.NewRow();

            // Werte des aquaero4 entsprechend skalieren und als Strings speichern
            LoRow["Date"]     = System.DateTime.Now.Date.ToShortDateString();
            // Date and time come from two separate DateTime.Now reads, each formatted in the
            // current culture, so their text depends on the machine's regional settings. A call
            // right at midnight can pair one day's date with the next day's time.
            LoRow["Time"]     = System.DateTime.Now.ToLongTimeString();

            // 20000 = "offline"
            if (aquaeroData.Sensor_Temp[1] == 20000) LoRow["Sensor1"] = "---,--";
            else LoRow["Sensor1"] = (aquaeroData.Sensor_Temp[1] / 10.0).ToString("F2");

            // Raw temperatures are in tenths: 235 becomes 23.5 and is written as 23.50, or 23,50
            // under a culture with a decimal comma. Only the raw value 20000 is replaced by the
            // fixed text ---,--, and that text does not change with the culture. Sensor indices
            // run from 1 to 6, so index 0 is never read and Sensor_Temp needs at least seven
            // elements.
            if (aquaeroData.Sensor_Temp[2] == 20000) LoRow["Sensor2"] = "---,--";
            else LoRow["Sensor2"] = (aquaeroData.Sensor_Temp[2] / 10.0).ToString("F2");

            if (aquaeroData.Sensor_Temp[3] == 20000) LoRow["Sensor3"] = "---,--";
            else LoRow["Sensor3"] = (aquaeroData.Sensor_Temp[3] / 10.0).ToString("F2");

            // The same check-then-scale pattern, for sensor 4: raw 318 becomes 31.80.
            if (aquaeroData.Sensor_Temp[4] == 20000) LoRow["Sensor4"] = "---,--";
            else LoRow["Sensor4"] = (aquaeroData.Sensor_Temp[4] / 10.0).ToString("F2");

            if (aquaeroData.Sensor_Temp[5] == 20000) LoRow["Sensor5"] = "---,--";
            else LoRow["Sensor5"] = (aquaeroData.Sensor_Temp[5] / 10.0).ToString("F2");

            // For the last sensor the index is 6; an array shorter than seven elements throws
            // IndexOutOfRangeException here.
            if (aquaeroData.Sensor_Temp[6] == 20000) LoRow["Sensor6"] = "---,--";
            else LoRow["Sensor6"] = (aquaeroData.Sensor_Temp[6] / 10.0).ToString("F2");

            // Lower limits use the same tenths scaling as the readings, so raw 200 gives 20.00.
            // There is no 20000 test here, so a raw 20000 would be written as 2000.00.
            LoRow["Sensor1LowerLimit"] = (aquaeroData.Sensor_Min[1] / 10.0).ToString("F2");
            LoRow["Sensor2LowerLimit"] = (aquaeroData.Sensor_Min[2] / 10.0).ToString("F2");
            LoRow["Sensor3LowerLimit"] = (aquaeroData.Sensor_Min[3] / 10.0).ToString("F2");
            LoRow["Sensor4LowerLimit"] = (aquaeroData.Sensor_Min[4] / 10.0).ToString("F2");
            LoRow["Sensor5LowerLimit"] = (aquaeroData.Sensor_Min[5] / 10.0).ToString("F2");
            LoRow["Sensor6LowerLimit"] = (aquaeroData.Sensor_Min[6] / 10.0).ToString("F2");

            // Upper limits are scaled the same way, so raw 450 gives 45.00.
            LoRow["Sensor1MaxLimit"] = (aquaeroData.Sensor_Max[1] / 10.0).ToString("F2");
            LoRow["Sensor2MaxLimit"] = (aquaeroData.Sensor_Max[2] / 10.0).ToString("F2");
            LoRow["Sensor3MaxLimit"] = (aquaeroData.Sensor_Max[3] / 10.0).ToString("F2");
            LoRow["Sensor4MaxLimit"] = (aquaeroData.Sensor_Max[4] / 10.0).ToString("F2");
            LoRow["Sensor5MaxLimit"] = (aquaeroData.Sensor_Max[5] / 10.0).ToString("F2");
            LoRow["Sensor6MaxLimit"] = (aquaeroData.Sensor_Max[6] / 10.0).ToString("F2");

            // Alarm limits are also scaled by tenths, so raw 600 gives 60.00.
            LoRow["Sensor1AlarmLimit"] = (aquaeroData.Sensor_Alarm[1] / 10.0).ToString("F2");
            LoRow["Sensor2AlarmLimit"] = (aquaeroData.Sensor_Alarm[2] / 10.0).ToString("F2");
            LoRow["Sensor3AlarmLimit"] = (aquaeroData.Sensor_Alarm[3] / 10.0).ToString("F2");
            LoRow["Sensor4AlarmLimit"] = (aquaeroData.Sensor_Alarm[4] / 10.0).ToString("F2");
            LoRow["Sensor5AlarmLimit"] = (aquaeroData.Sensor_Alarm[5] / 10.0).ToString("F2");
            LoRow["Sensor6AlarmLimit"] = (aquaeroData.Sensor_Alarm[6] / 10.0).ToString("F2");

            // These characters are stripped only from the end of each name. A fixed-length name
            // such as Pump followed by NUL bytes comes out as Pump, while leading spaces and
            // characters inside the text stay. A null entry in the name array makes TrimEnd throw.
            char[] charsToTrim = { '\0', ' ', '\n', '\r' };
            LoRow["Sensor1Name"]   = (aquaeroData.Sensor_Name[1]).TrimEnd(charsToTrim);
            LoRow["Sensor2Name"]   = (aquaeroData.Sensor_Name[2]).TrimEnd(charsToTrim);
            LoRow["Sensor3Name"]   = (aquaeroData.Sensor_Name[3]).TrimEnd(charsToTrim);
            LoRow["Sensor4Name"]   = (aquaeroData.Sensor_Name[4]).TrimEnd(charsToTrim);
            LoRow["Sensor5Name"]   = (aquaeroData.Sensor_Name[5]).TrimEnd(charsToTrim);
            LoRow["Sensor6Name"]   = (aquaeroData.Sensor_Name[6]).TrimEnd(charsToTrim);

            // Fan names use indices 1 to 4, so Fan_Name needs at least five elements.
            LoRow["Fan1Name"]      = (aquaeroData.Fan_Name[1]).TrimEnd(charsToTrim);
            LoRow["Fan2Name"]      = (aquaeroData.Fan_Name[2]).TrimEnd(charsToTrim);
            LoRow["Fan3Name"]      = (aquaeroData.Fan_Name[3]).TrimEnd(charsToTrim);
            LoRow["Fan4Name"]      = (aquaeroData.Fan_Name[4]).TrimEnd(charsToTrim);

            // Speeds are stored unscaled, at the same indices 1 to 4.
            LoRow["Fan1Rpm"]      = aquaeroData.Fan_RPM[1];
            LoRow["Fan2Rpm"]      = aquaeroData.Fan_RPM[2];
            LoRow["Fan3Rpm"]      = aquaeroData.Fan_RPM[3];
            LoRow["Fan4Rpm"]      = aquaeroData.Fan_RPM[4];
            // Dividing by 2.55 expresses the raw value as a percentage of 255: 255 gives 100.00
            // and 128 gives 50.20. Nothing clamps the result, so a raw value above 255 would show
            // more than 100.
            LoRow["Fan1Power"]     = (aquaeroData.Fan_SetPower[1] / 2.55).ToString("F2");
            LoRow["Fan2Power"]     = (aquaeroData.Fan_SetPower[2] / 2.55).ToString("F2");
            LoRow["Fan3Power"]     = (aquaeroData.Fan_SetPower[3] / 2.55).ToString("F2");
            LoRow["Fan4Power"]     = (aquaeroData.Fan_SetPower[4] / 2.55).ToString("F2");

            // LED PWM is scaled with 80 as full scale: 80 gives 100.00, 40 gives 50.00, and any
            // value above 80 gives more than 100.
            LoRow["Led1Power"]     = (aquaeroData.LED_PWM[1] * 100.0 / 80.0).ToString("F2");
            LoRow["Led2Power"]     = (aquaeroData.LED_PWM[2] * 100.0 / 80.0).ToString("F2");

            // Flowsensor_l is read as hundredths per hour. For example, 12345 gives 123.4500 in
            // the hour column, and 123.45 divided by 60, which is 2.0575, in the minute column. F4
            // keeps four decimals so that small per-minute values are not rounded to zero.
            LoRow["Flow1Hour"]    = (aquaeroData.Flowsensor_l / 100.0).ToString("F4");
            LoRow["Flow1Minute"]  = (aquaeroData.Flowsensor_l / 100.0 / 60.0).ToString("F4");

            // The second flow pair comes from Fan_RPM[4], the same raw value stored in Fan4Rpm
            // above. It uses the same hundredths-per-hour scaling and division by 60 as the first
            // pair, so raw 3000 gives 30.0000 and 0.5000.
            LoRow["Flow2Hour"]    = (aquaeroData.Fan_RPM[4] / 100.0).ToString("F4");
            LoRow["Flow2Minute"]  = (aquaeroData.Fan_RPM[4] / 100.0 / 60.0).ToString("F4");

            // Tubemeter average and wave values are written with two decimals and no scaling.
            LoRow["TubemeterLevel"]    = (aquaeroData.tubemeter_level_avg).ToString("F2");
            LoRow["TubemeterWave"]    = (aquaeroData.tubemeter_wavelevel).ToString("F2");

            // Power sensor values at indices 1 and 2, stored unscaled with two decimals.
            LoRow["PowerSensor1"] = (aquaeroData.Powersensor_Power[1]).ToString("F2");
            LoRow["PowerSensor2"] = (aquaeroData.Powersensor_Power[2]).ToString("F2");

            int LiActualFreq1 = 0;
            LiActualFreq1 = aquaeroData.aquastream_1_RawData[6];
            // Integer arithmetic maps byte 6 of the channel's raw data to a frequency. Raw 125
            // gives (89 * 32) / 89 + 42 = 74, and raw 36 gives 42. Because the multiplication
            // comes before the division, precision is lost only at the single truncation. A raw
            // value below 36 makes the product negative, and C# division truncates toward zero, so
            // raw 0 gives -1152 / 89 = -12, plus 42, which is 30.
            LiActualFreq1 = ((LiActualFreq1 - 36) * 32 / 89) + 42;

            int LiActualFreq2 = 0;
            LiActualFreq2 = aquaeroData.aquastream_2_RawData[6];
            // Same mapping for the second channel, read from that channel's own raw data array.
            LiActualFreq2 = ((LiActualFreq2 - 36) * 32 / 89) + 42;

            // Voltage is stored in tenths, so raw 120 becomes 12.0, written with one decimal.
            LoRow["Aquastream1Voltage"] = (aquaeroData.aquastream_1_Voltage/10.0).ToString("F1");
            // Current is written unscaled and rounded to a whole number by F0.
            LoRow["Aquastream1Current"] = (aquaeroData.aquastream_1_Current).ToString("F0");
            // Power is voltage / 10 times current / 1000. Voltage 120 and current 500 give 12.0 *
            // 0.5 = 6.0, written as 6.0.
            LoRow["Aquastream1Power"] = (aquaeroData.aquastream_1_Voltage / 10.0 * (aquaeroData.aquastream_1_Current/1000.0)).ToString("F1");
            // The frequency computed above is already an int, so it is written with plain ToString
            // and no format string.
            LoRow["Aquastream1Frequence"] = LiActualFreq1.ToString();
            
            LoRow["Aquastream2Voltage"] = (aquaeroData.aquastream_2_Voltage / 10.0).ToString("F1");
            LoRow["Aquastream2Current"] = (aquaeroData.aquastream_2_Current).ToString("F0");
            // The second channel's power uses the same formula; voltage 115 and current 800 give
            // 11.5 * 0.8 = 9.2.
            LoRow["Aquastream2Power"] = (aquaeroData.aquastream_2_Voltage / 10.0 * (aquaeroData.aquastream_2_Current / 1000.0)).ToString("F1");
            LoRow["Aquastream2Frequence"] =LiActualFreq2.ToString();
 
            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            // Each call builds a fresh DataSet with exactly one row, so nothing is kept in the
            // object or shared between calls.
            return LoDS;
        }

        /**
         * aus den übermittelten Daten ein Dataset erzeugen
         */
        public DataSet AquaductDataToDateset(aquaduct aquaductData)
        {
            // DataSet mit aquaduct Log-Daten
            DataSet LoDS = new DataSet("aquaductLogData");

            // This builder follows the aquaero layout, cut down to four temperature sensors, three
            // fans, one flow pair, two power sensors and one aquastream channel, with no tubemeter
            // columns. The set and the table are both named aquaductLogData.
            DataTable LoDT = new DataTable("aquaductLogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            LoDT.Columns.Add("Date", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time", System.Type.GetType("System.String"));
            // Shared fields keep the same column names as in the aquaero builder, so their XML
            // element names are the same in both exports.
            LoDT.Columns.Add("Sensor1", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Sensor1LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3LowerLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4LowerLimit", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Sensor1MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3MaxLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4MaxLimit", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Sensor1AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3AlarmLimit", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4AlarmLimit", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Sensor1Name", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor2Name", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor3Name", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Sensor4Name", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Fan1Name", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan2Name", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan3Name", System.Type.GetType("System.String"));

            // As in the aquaero builder, only the fan speed columns are Int32 and every other
            // column holds preformatted text.
            LoDT.Columns.Add("Fan1Rpm", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("Fan2Rpm", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("Fan3Rpm", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("Fan1Power", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan2Power", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Fan3Power", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Led1Power", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Led2Power", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Flow1Hour", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Flow1Minute", System.Type.GetType("System.String"));

            LoDT.Columns.Add("PowerSensor1", System.Type.GetType("System.String"));
            LoDT.Columns.Add("PowerSensor2", System.Type.GetType("System.String"));

            LoDT.Columns.Add("Aquastream1Voltage", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream1Current", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream1Power", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Aquastream1Frequence", System.Type.GetType("System.String"));

            DataRow LoRow = LoDT.NewRow();

            // Werte des aquaduct entsprechend skalieren und als Strings speichern
            LoRow["Date"] = System.DateTime.Now.Date.ToShortDateString();
            // The date and time reads are separate and culture-dependent here too, just as in the
            // aquaero builder.
            LoRow["Time"] = System.DateTime.Now.ToLongTimeString();

            // 20000 = "offline"
            if (aquaductData.Sensor_Temp[1] == 20000) LoRow["Sensor1"] = "---,--";
            else LoRow["Sensor1"] = (aquaductData.Sensor_Temp[1] / 10.0).ToString("F2");

            // Tenths scaling and the 20000 placeholder work as in the aquaero builder. Indices run
            // from 1 to 4, so Sensor_Temp needs at least five elements.
            if (aquaductData.Sensor_Temp[2] == 20000) LoRow["Sensor2"] = "---,--";
            else LoRow["Sensor2"] = (aquaductData.Sensor_Temp[2] / 10.0).ToString("F2");

            if (aquaductData.Sensor_Temp[3] == 20000) LoRow["Sensor3"] = "---,--";
            else LoRow["Sensor3"] = (aquaductData.Sensor_Temp[3] / 10.0).ToString("F2");

            if (aquaductData.Sensor_Temp[4] == 20000) LoRow["Sensor4"] = "---,--";
            else LoRow["Sensor4"] = (aquaductData.Sensor_Temp[4] / 10.0).ToString("F2");

            // Limits are scaled without the offline check, so raw 150 becomes 15.00.
            LoRow["Sensor1LowerLimit"] = (aquaductData.Sensor_Min[1] / 10.0).ToString("F2");
            LoRow["Sensor2LowerLimit"] = (aquaductData.Sensor_Min[2] / 10.0).ToString("F2");
            LoRow["Sensor3LowerLimit"] = (aquaductData.Sensor_Min[3] / 10.0).ToString("F2");
            LoRow["Sensor4LowerLimit"] = (aquaductData.Sensor_Min[4] / 10.0).ToString("F2");

            LoRow["Sensor1MaxLimit"] = (aquaductData.Sensor_Max[1] / 10.0).ToString("F2");
            LoRow["Sensor2MaxLimit"] = (aquaductData.Sensor_Max[2] / 10.0).ToString("F2");
            LoRow["Sensor3MaxLimit"] = (aquaductData.Sensor_Max[3] / 10.0).ToString("F2");
            LoRow["Sensor4MaxLimit"] = (aquaductData.Sensor_Max[4] / 10.0).ToString("F2");

            LoRow["Sensor1AlarmLimit"] = (aquaductData.Sensor_Alarm[1] / 10.0).ToString("F2");
            LoRow["Sensor2AlarmLimit"] = (aquaductData.Sensor_Alarm[2] / 10.0).ToString("F2");
            LoRow["Sensor3AlarmLimit"] = (aquaductData.Sensor_Alarm[3] / 10.0).ToString("F2");
            LoRow["Sensor4AlarmLimit"] = (aquaductData.Sensor_Alarm[4] / 10.0).ToString("F2");

            // The trimming set is declared again locally. NUL- or space-padded names come out
            // trimmed, and a null name makes TrimEnd throw, which the wrapper methods catch.
            char[] charsToTrim = { '\0', ' ', '\n', '\r' };
            LoRow["Sensor1Name"] = (aquaductData.Sensor_Name[1]).TrimEnd(charsToTrim);
            LoRow["Sensor2Name"] = (aquaductData.Sensor_Name[2]).TrimEnd(charsToTrim);
            LoRow["Sensor3Name"] = (aquaductData.Sensor_Name[3]).TrimEnd(charsToTrim);
            LoRow["Sensor4Name"] = (aquaductData.Sensor_Name[4]).TrimEnd(charsToTrim);

            LoRow["Fan1Name"] = (aquaductData.Fan_Name[1]).TrimEnd(charsToTrim);
            LoRow["Fan2Name"] = (aquaductData.Fan_Name[2]).TrimEnd(charsToTrim);
            LoRow["Fan3Name"] = (aquaductData.Fan_Name[3]).TrimEnd(charsToTrim);

            // Three fans, at indices 1 to 3 of each fan array.
            LoRow["Fan1Rpm"] = aquaductData.Fan_RPM[1];
            LoRow["Fan2Rpm"] = aquaductData.Fan_RPM[2];
            LoRow["Fan3Rpm"] = aquaductData.Fan_RPM[3];
            // Percentage of 255, as in the aquaero builder: 51 gives 20.00.
            LoRow["Fan1Power"] = (aquaductData.Fan_SetPower[1] / 2.55).ToString("F2");
            LoRow["Fan2Power"] = (aquaductData.Fan_SetPower[2] / 2.55).ToString("F2");
            LoRow["Fan3Power"] = (aquaductData.Fan_SetPower[3] / 2.55).ToString("F2");

            // LED PWM with 80 as full scale: 20 gives 25.00.
            LoRow["Led1Power"] = (aquaductData.LED_PWM[1] * 100.0 / 80.0).ToString("F2");
            LoRow["Led2Power"] = (aquaductData.LED_PWM[2] * 100.0 / 80.0).ToString("F2");

            // This device has one flow sensor: 6000 becomes 60.0000 per hour and 1.0000 per
            // minute.
            LoRow["Flow1Hour"] = (aquaductData.Flowsensor_l / 100.0).ToString("F4");
            LoRow["Flow1Minute"] = (aquaductData.Flowsensor_l / 100.0 / 60.0).ToString("F4");

            LoRow["PowerSensor1"] = (aquaductData.Powersensor_Power[1]).ToString("F2");
            LoRow["PowerSensor2"] = (aquaductData.Powersensor_Power[2]).ToString("F2");

            int LiActualFreq1 = 0;
            LiActualFreq1 = aquaductData.aquastream_1_RawData[6];
            // The same integer frequency mapping as before: raw 214 gives (178 * 32) / 89 + 42 =
            // 64 + 42 = 106.
            LiActualFreq1 = ((LiActualFreq1 - 36) * 32 / 89) + 42;

            LoRow["Aquastream1Voltage"] = (aquaductData.aquastream_1_Voltage / 10.0).ToString("F1");
            LoRow["Aquastream1Current"] = (aquaductData.aquastream_1_Current).ToString("F0");
            // Power from tenths of a volt times current / 1000: 118 and 1000 give 11.8 * 1.0,
            // written as 11.8.
            LoRow["Aquastream1Power"] = (aquaductData.aquastream_1_Voltage / 10.0 * (aquaductData.aquastream_1_Current / 1000.0)).ToString("F1");
            LoRow["Aquastream1Frequence"] = LiActualFreq1.ToString();

            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            return LoDS;
        }

        /**
         * aus den übermittelten Daten ein Dataset erzeugen
         */
        public DataSet TubemeterDataToDataset(tubemeter_Rev1 tubemeterData)
        {
            // DataSet mit tubemeter Log-Daten
            DataSet LoDS = new DataSet("tubemeter");

            // This set is named tubemeter while the table is named tubemeterLogData, so unlike the
            // two builders above, the root and row element names differ. Values are copied without
            // scaling.
            DataTable LoDT = new DataTable("tubemeterLogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            LoDT.Columns.Add("Date", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time", System.Type.GetType("System.String"));

            // All five value columns are String.
            LoDT.Columns.Add("Level", System.Type.GetType("System.String"));
            LoDT.Columns.Add("AverageLevel", System.Type.GetType("System.String"));
            LoDT.Columns.Add("LevelInMm", System.Type.GetType("System.String"));
            LoDT.Columns.Add("WaveLevel", System.Type.GetType("System.String"));
            LoDT.Columns.Add("RawData", System.Type.GetType("System.String"));

            DataRow LoRow = LoDT.NewRow();

            // Werte als Strings speichern
            LoRow["Date"] = System.DateTime.Now.Date.ToShortDateString(); //Datum
            LoRow["Time"] = System.DateTime.Now.ToLongTimeString(); // Uhrzeit

            // Level is assigned as it is, and the DataRow converts it to the String column type.
            // Its text therefore comes from that conversion rather than an explicit ToString call.
            LoRow["Level"] = tubemeterData.Level;
            // The remaining values use ToString without a format, so their decimals appear as the
            // type's default text in the current culture.
            LoRow["AverageLevel"] = tubemeterData.LevelAvg.ToString();
            LoRow["LevelInMm"] = tubemeterData.LevelMM.ToString();
            LoRow["WaveLevel"] = tubemeterData.LevelWave.ToString();
            LoRow["RawData"] = tubemeterData.RawLevel.ToString();

            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            return LoDS;
        }


        /**
         * aus den übermittelten Poweradjust-Daten ein Dataset erzeugen
         */
        public DataSet PoweradjustDataToDataset(CPoweradjust poweradjustData)
        {
            // DataSet mit Poweradjust Log-Daten
            DataSet LoDS = new DataSet("poweradjust");

            // The set is named poweradjust and the table poweradjustLogData. There are three
            // Double value columns and two text columns filled with fixed placeholders.
            DataTable LoDT = new DataTable("poweradjustLogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            LoDT.Columns.Add("Date", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time", System.Type.GetType("System.String"));

            // These columns are Double, but the values assigned below are strings, so the DataRow
            // converts each one back into a number. A string it cannot convert throws, and the
            // wrapper methods catch that.
            LoDT.Columns.Add("OutputRpm", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("OutputPower", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("Flow", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("OutputMode", System.Type.GetType("System.String"));
            LoDT.Columns.Add("ErrorMessage", System.Type.GetType("System.String"));
            

            DataRow LoRow = LoDT.NewRow();

            // Werte entsprechend formatieren und speichern
            LoRow["Date"] = System.DateTime.Now.Date.ToShortDateString(); //Datum
            LoRow["Time"] = System.DateTime.Now.ToLongTimeString(); // Uhrzeit

            // F0 rounds Rpm to a whole number as text before the column stores it as a Double. For
            // example, 1234.6 becomes the string 1235 and is stored as 1235.0, so the rounding
            // survives the conversion.
            LoRow["OutputRpm"]      = poweradjustData.Rpm.ToString("F0");
            // Output power and flow are rounded to two decimals the same way, so 45.678 is stored
            // as 45.68.
            LoRow["OutputPower"]    = poweradjustData.OutPower.ToString("F2");
            LoRow["Flow"]           = poweradjustData.Flow.ToString("F2");
            // Both text columns always get a single dash; no field of the input is read for them.
            LoRow["OutputMode"]     = "-";
            LoRow["ErrorMessage"]   = "-";

            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            return LoDS;
        }

        /**
         * aus den übermittelten MultiSwitch-Daten ein Dataset erzeugen
         */
        public DataSet MultiswitchDataToDataset(multiswitch_Rev141 multiswitchData)
        {
            // DataSet mit multiswitch Log-Daten
            DataSet LoDS = new DataSet("multiswitch");

            // The set is named multiswitch and the table multiswitchLogData. There is one relay
            // flag, eight on/off flags and eight raw PWM values for each of the two output groups,
            // so together with date and time the row has 35 columns.
            DataTable LoDT = new DataTable("multiswitchLogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            LoDT.Columns.Add("Date", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time", System.Type.GetType("System.String"));

            // Boolean column for the relay. In the XML output the Boolean columns appear as the
            // text true or false.
            LoDT.Columns.Add("RelaisOutput", System.Type.GetType("System.Boolean"));

            LoDT.Columns.Add("AmpOutput1", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("AmpOutput2", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("AmpOutput3", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("AmpOutput4", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("AmpOutput5", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("AmpOutput6", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("AmpOutput7", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("AmpOutput8", System.Type.GetType("System.Boolean"));

            LoDT.Columns.Add("LedOutput1", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("LedOutput2", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("LedOutput3", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("LedOutput4", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("LedOutput5", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("LedOutput6", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("LedOutput7", System.Type.GetType("System.Boolean"));
            LoDT.Columns.Add("LedOutput8", System.Type.GetType("System.Boolean"));

            // Int32 columns that hold the PWM values exactly as read.
            LoDT.Columns.Add("AmpPwm1", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("AmpPwm2", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("AmpPwm3", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("AmpPwm4", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("AmpPwm5", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("AmpPwm6", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("AmpPwm7", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("AmpPwm8", System.Type.GetType("System.Int32"));

            LoDT.Columns.Add("LedPwm1", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("LedPwm2", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("LedPwm3", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("LedPwm4", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("LedPwm5", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("LedPwm6", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("LedPwm7", System.Type.GetType("System.Int32"));
            LoDT.Columns.Add("LedPwm8", System.Type.GetType("System.Int32"));

            DataRow LoRow = LoDT.NewRow();

            // Werte speichern
            LoRow["Date"] = System.DateTime.Now.Date.ToShortDateString(); //Datum
            LoRow["Time"] = System.DateTime.Now.ToLongTimeString(); // Uhrzeit

            // The relay column stores the value that TranslationFunctions.GetBit returns for
            // RelaisStatus with bit argument 1. The Boolean column type requires that value to
            // convert to bool.
            LoRow["RelaisOutput"] = TranslationFunctions.GetBit(multiswitchData.RelaisStatus, 1);

            // Bool-Outputs
            if (multiswitchData.AmpPwm[0] == 0) LoRow["AmpOutput1"] = false;
            else LoRow["AmpOutput1"] = true;
            // Each output flag is derived from its PWM value: 0 means off and any other value
            // means on, so a PWM of 1 already counts as on. Arrays here are read from index 0 to
            // 7, unlike the 1-based indices of the first two builders, so AmpPwm and LedPwm need
            // at least eight elements.
            if (multiswitchData.AmpPwm[1] == 0) LoRow["AmpOutput2"] = false;
            else LoRow["AmpOutput2"] = true;
            if (multiswitchData.AmpPwm[2] == 0) LoRow["AmpOutput3"] = false;
            else LoRow["AmpOutput3"] = true;
            if (multiswitchData.AmpPwm[3] == 0) LoRow["AmpOutput4"] = false;
            else LoRow["AmpOutput4"] = true;
            if (multiswitchData.AmpPwm[4] == 0) LoRow["AmpOutput5"] = false;
            else LoRow["AmpOutput5"] = true;
            if (multiswitchData.AmpPwm[5] == 0) LoRow["AmpOutput6"] = false;
            else LoRow["AmpOutput6"] = true;
            if (multiswitchData.AmpPwm[6] == 0) LoRow["AmpOutput7"] = false;
            else LoRow["AmpOutput7"] = true;
            if (multiswitchData.AmpPwm[7] == 0) LoRow["AmpOutput8"] = false;
            else LoRow["AmpOutput8"] = true;

            // The LED outputs use the same zero-or-nonzero rule on LedPwm; for example, a value of
            // 37 gives true.
            if (multiswitchData.LedPwm[0] == 0) LoRow["LedOutput1"] = false;
            else LoRow["LedOutput1"] = true;
            if (multiswitchData.LedPwm[1] == 0) LoRow["LedOutput2"] = false;
            else LoRow["LedOutput2"] = true;
            if (multiswitchData.LedPwm[2] == 0) LoRow["LedOutput3"] = false;
            else LoRow["LedOutput3"] = true;
            if (multiswitchData.LedPwm[3] == 0) LoRow["LedOutput4"] = false;
            else LoRow["LedOutput4"] = true;
            if (multiswitchData.LedPwm[4] == 0) LoRow["LedOutput5"] = false;
            else LoRow["LedOutput5"] = true;
            if (multiswitchData.LedPwm[5] == 0) LoRow["LedOutput6"] = false;
            else LoRow["LedOutput6"] = true;
            if (multiswitchData.LedPwm[6] == 0) LoRow["LedOutput7"] = false;
            else LoRow["LedOutput7"] = true;
            if (multiswitchData.LedPwm[7] == 0) LoRow["LedOutput8"] = false;
            else LoRow["LedOutput8"] = true;

            // Pwm-Outputs
            LoRow["AmpPwm1"] = multiswitchData.AmpPwm[0];
            // PWM values are copied raw; array index n lands in column n + 1, and the DataRow
            // converts each value to Int32.
            LoRow["AmpPwm2"] = multiswitchData.AmpPwm[1];
            LoRow["AmpPwm3"] = multiswitchData.AmpPwm[2];
            LoRow["AmpPwm4"] = multiswitchData.AmpPwm[3];
            LoRow["AmpPwm5"] = multiswitchData.AmpPwm[4];
            LoRow["AmpPwm6"] = multiswitchData.AmpPwm[5];
            LoRow["AmpPwm7"] = multiswitchData.AmpPwm[6];
            LoRow["AmpPwm8"] = multiswitchData.AmpPwm[7];

            // The LED PWM values follow the same mapping from indices 0 to 7 to columns 1 to 8.
            LoRow["LedPwm1"] = multiswitchData.LedPwm[0];
            LoRow["LedPwm2"] = multiswitchData.LedPwm[1];
            LoRow["LedPwm3"] = multiswitchData.LedPwm[2];
            LoRow["LedPwm4"] = multiswitchData.LedPwm[3];
            LoRow["LedPwm5"] = multiswitchData.LedPwm[4];
            LoRow["LedPwm6"] = multiswitchData.LedPwm[5];
            LoRow["LedPwm7"] = multiswitchData.LedPwm[6];
            LoRow["LedPwm8"] = multiswitchData.LedPwm[7];


            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            return LoDS;
        }

        /**
         * Aus den übermittelten pumpData Daten ein Dataset für aquastreamXt erzeugen
         */
        public DataSet aquastreamXtDataToDataset(aquastreamXt.PumpData pumpData)
        {
            // DataSet mit aquastreamXt Log-Daten
            DataSet LoDS = new DataSet("aquastreamXT");

            // The set is named aquastreamXT and the table aquastreamXtLogData. Every value column
            // is Double and takes a pump data field without formatting, so the stored precision is
            // whatever the source values carry.
            DataTable LoDT = new DataTable("aquastreamXtLogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            LoDT.Columns.Add("Date", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time", System.Type.GetType("System.String"));

            // Three temperature columns, filled from positions 0, 1 and 2 of the temperatures
            // array.
            LoDT.Columns.Add("TemperatureElectronic", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("TemperatureSensorExt", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("TemperatureSensorWater", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("FanRpm", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanPower", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("PumpFrequency", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("PumpFrequencyMax", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("Voltage12V", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("VoltageFan", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("PumpCurrent", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("Flow", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("ControllerOut", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("ControllerP", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("ControllerI", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("ControllerD", System.Type.GetType("System.Double"));

            DataRow LoRow = LoDT.NewRow();

            // Werte speichern
            LoRow["Date"] = System.DateTime.Now.Date.ToShortDateString(); //Datum
            LoRow["Time"] = System.DateTime.Now.ToLongTimeString(); // Uhrzeit

            // No scaling is applied in this builder; the DataRow converts each assigned value to
            // Double.
            LoRow["TemperatureElectronic"] = (pumpData.temperatures[0]);
            LoRow["TemperatureSensorExt"] = (pumpData.temperatures[1]);
            LoRow["TemperatureSensorWater"] = (pumpData.temperatures[2]);

            LoRow["FanRpm"] = (pumpData.fanRpm);
            LoRow["FanPower"] = (pumpData.fanPower);

            // Current and maximum pump frequency are stored side by side, so both end up in the
            // same row element.
            LoRow["PumpFrequency"] = (pumpData.frequency);
            LoRow["PumpFrequencyMax"] = (pumpData.maxFrequency);

            // The 12V column is filled from the vdd field.
            LoRow["Voltage12V"] = (pumpData.vdd);
            LoRow["VoltageFan"] = (pumpData.fanVoltage);
            LoRow["PumpCurrent"] = (pumpData.pumpCurrent);

            LoRow["Flow"] = (pumpData.flow);

            // The four controller values are copied in the order output, P, I, D.
            LoRow["ControllerOut"] = (pumpData.controllerOut);
            LoRow["ControllerP"] = (pumpData.controllerP);
            LoRow["ControllerI"] = (pumpData.controllerI);
            LoRow["ControllerD"] = (pumpData.controllerD);

            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            return LoDS;
        }

        /**
         * Aus den übermittelten pumpData Daten ein Dataset für aquaduct240pro erzeugen
         */
        public DataSet aquaduct240proDataToDataset(aquaduct240pro.PumpData pumpData)
        {
            // DataSet mit aquaduct240pro Log-Daten
            DataSet LoDS = new DataSet("aquaduct240pro");

            // Same schema and field mapping as the aquastreamXt builder, but for the
            // aquaduct240pro pump data type. The set is named aquaduct240pro and the table
            // aquaduct240proLogData.
            DataTable LoDT = new DataTable("aquaduct240proLogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            LoDT.Columns.Add("Date", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time", System.Type.GetType("System.String"));

            LoDT.Columns.Add("TemperatureElectronic", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("TemperatureSensorExt", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("TemperatureSensorWater", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("FanRpm", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanPower", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("PumpFrequency", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("PumpFrequencyMax", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("Voltage12V", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("VoltageFan", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("PumpCurrent", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("Flow", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("ControllerOut", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("ControllerP", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("ControllerI", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("ControllerD", System.Type.GetType("System.Double"));

            DataRow LoRow = LoDT.NewRow();

            // Werte speichern
            LoRow["Date"] = System.DateTime.Now.Date.ToShortDateString(); //Datum
            LoRow["Time"] = System.DateTime.Now.ToLongTimeString(); // Uhrzeit

            // Temperatures come from positions 0 to 2, as in the aquastreamXt builder, so the
            // array needs at least three elements.
            LoRow["TemperatureElectronic"] = (pumpData.temperatures[0]);
            LoRow["TemperatureSensorExt"] = (pumpData.temperatures[1]);
            LoRow["TemperatureSensorWater"] = (pumpData.temperatures[2]);

            LoRow["FanRpm"] = (pumpData.fanRpm);
            LoRow["FanPower"] = (pumpData.fanPower);

            LoRow["PumpFrequency"] = (pumpData.frequency);
            LoRow["PumpFrequencyMax"] = (pumpData.maxFrequency);

            // Voltage and current fields are copied unchanged into the Double columns.
            LoRow["Voltage12V"] = (pumpData.vdd);
            LoRow["VoltageFan"] = (pumpData.fanVoltage);
            LoRow["PumpCurrent"] = (pumpData.pumpCurrent);

            LoRow["Flow"] = (pumpData.flow);

            // The controller values again go in the order output, P, I, D.
            LoRow["ControllerOut"] = (pumpData.controllerOut);
            LoRow["ControllerP"] = (pumpData.controllerP);
            LoRow["ControllerI"] = (pumpData.controllerI);
            LoRow["ControllerD"] = (pumpData.controllerD);

            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            return LoDS;
        }

        /**
         * Aus den übermittelten Daten ein Dataset für aquaduct mkii erzeugen
         */
        public DataSet aquaduct360mkiiDataToDataset(aquaduct360mk2 aquaduct)
        {
            // DataSet mit aquaduct360mkii Log-Daten
            DataSet LoDS = new DataSet("aquaduct360mkii");

            // The set is named aquaduct360mkii and the table aquaduct360mkiiLogData. Values come
            // from the dataOut member of the device object passed in, and are stored unscaled in
            // Double columns.
            DataTable LoDT = new DataTable("aquaduct360mkiiLogData");

            // Spalten des DataSet
            LoDS.Tables.Add(LoDT);
            LoDT.Columns.Add("Date", System.Type.GetType("System.String"));
            LoDT.Columns.Add("Time", System.Type.GetType("System.String"));

            // Six temperatures, four fan powers, four fan speeds and one flow. The order in which
            // columns are added decides the element order in the XML, even though the speeds are
            // assigned before the powers below.
            LoDT.Columns.Add("Sensor1", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("Sensor2", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("Sensor3", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("Sensor4", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("Sensor5", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("Sensor6", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("FanPower1", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanPower2", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanPower3", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanPower4", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("FanRpm1", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanRpm2", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanRpm3", System.Type.GetType("System.Double"));
            LoDT.Columns.Add("FanRpm4", System.Type.GetType("System.Double"));

            LoDT.Columns.Add("Flow", System.Type.GetType("System.Double"));

            DataRow LoRow = LoDT.NewRow();

            // Werte speichern
            LoRow["Date"] = System.DateTime.Now.Date.ToShortDateString(); //Datum
            LoRow["Time"] = System.DateTime.Now.ToLongTimeString(); // Uhrzeit

            // Temperatures come from positions 0 to 5 of dataOut.temperatures, so that array needs
            // at least six elements.
            LoRow["Sensor1"] = (aquaduct.dataOut.temperatures[0]);
            LoRow["Sensor2"] = (aquaduct.dataOut.temperatures[1]);
            LoRow["Sensor3"] = (aquaduct.dataOut.temperatures[2]);
            LoRow["Sensor4"] = (aquaduct.dataOut.temperatures[3]);
            LoRow["Sensor5"] = (aquaduct.dataOut.temperatures[4]);
            LoRow["Sensor6"] = (aquaduct.dataOut.temperatures[5]);

            // Fan speeds from positions 0 to 3; array position n fills the column numbered n + 1.
            LoRow["FanRpm1"] = (aquaduct.dataOut.fanRpm[0]);
            LoRow["FanRpm2"] = (aquaduct.dataOut.fanRpm[1]);
            LoRow["FanRpm3"] = (aquaduct.dataOut.fanRpm[2]);
            LoRow["FanRpm4"] = (aquaduct.dataOut.fanRpm[3]);

            // Fan output power from positions 0 to 3, so fanOutPower needs at least four elements.
            LoRow["FanPower1"] = (aquaduct.dataOut.fanOutPower[0]);
            LoRow["FanPower2"] = (aquaduct.dataOut.fanOutPower[1]);
            LoRow["FanPower3"] = (aquaduct.dataOut.fanOutPower[2]);
            LoRow["FanPower4"] = (aquaduct.dataOut.fanOutPower[3]);

            LoRow["Flow"] = (aquaduct.dataOut.flow);

            // Reihe als neue Zeile einfügen
            LoDT.Rows.Add(LoRow);

            return LoDS;
        }

        /**
         * Übersetzt aquaero-Daten in einen String
         */
        public string DatasetToString(aquaero_Rev4 aquaeroData)
        {
            // Builds the aquaero set and returns it as XML text. The empty string is the failure
            // value: any exception from building the row, writing the XML or reading it back ends
            // up in the catch block, so this method returns "" rather than throwing.
            string LsOut = "";

            try
            {
                // aus Aquaero-Daten ein Dataset erzeugen
                DataSet LoDS = Aquaero4DataToDateset(aquaeroData);

                // WriteXml without a mode argument writes only the data, with no inline schema.
                // The resulting text has element names and values but no column types, so a reader
                // sees every value as text unless it supplies a schema.
                MemoryStream LoMemStream = new MemoryStream();
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // This read depends on the rewind just before it; without the rewind the reader
                // would start at the end and return an empty string.
                LsOut = MemoryStreamToString(LoMemStream);
             }
            catch (Exception e)
            {
                // Message and source only feed the debug dialog below.
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                // Every failure ends here, so a failed call always returns the empty string and
                // never a partial document.
                LsOut = "";
            }
            return LsOut;
        }

        /**
         * Übersetzt Aquaduct-Daten in einen String (vergl. METHOD DatasetToString())
         */
        public string DatasetToString(aquaduct aquaductData)
        {
            // Same sequence as the aquaero overload, but with the aquaduct builder; the compiler
            // picks the overload from the static type of the argument.
            string LsOut = "";

            try
            {
                // aus Aquaduct-Daten ein Dataset erzeugen
                DataSet LoDS = AquaductDataToDateset(aquaductData);

                MemoryStream LoMemStream = new MemoryStream();
                // The output has an aquaductLogData root with one aquaductLogData row element
                // inside it.
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // As in the other string overloads, the position must be rewound to 0 first, or
                // this returns an empty string.
                LsOut = MemoryStreamToString(LoMemStream);
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                // An empty result means either the builder or the serialization threw.
                LsOut = "";
            }
            return LsOut;
        }

        /**
         * Übersetzt Tubemeter-Daten in einen String (vergl. METHOD DatasetToString())
         */
        public string DatasetToString(tubemeter_Rev1 tubemeterData)
        {
            // Tubemeter overload; because the set and table names differ, the XML root is
            // tubemeter and the row element is tubemeterLogData.
            string LsOut = "";

            try
            {
                // aus tubemeterData-Daten ein Dataset erzeugen
                DataSet LoDS = TubemeterDataToDataset(tubemeterData);

                MemoryStream LoMemStream = new MemoryStream();
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // The text has no leading XML declaration.
                LsOut = MemoryStreamToString(LoMemStream);
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                LsOut = "";
            }
            return LsOut;
        }

        /**
         * Übersetzt Poweradjust-Daten in einen String (vergl. METHOD DatasetToString())
         */
        public string DatasetToString(CPoweradjust poweradjustData)
        {
            // Poweradjust overload. An exception raised while the builder's formatted strings are
            // converted into the Double columns is also caught here and yields "".
            string LsOut = "";

            try
            {
                // aus Poweradjust-Daten ein Dataset erzeugen
                DataSet LoDS = PoweradjustDataToDataset(poweradjustData);

                MemoryStream LoMemStream = new MemoryStream();
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // The numeric columns appear in the XML as numbers written by the serializer, not
                // as the F0 or F2 strings built earlier.
                LsOut = MemoryStreamToString(LoMemStream);
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                LsOut = "";
            }
            return LsOut;
        }


        /**
         * Übersetzt Multiswitch-Daten in einen String (vergl. METHOD DatasetToString())
         */
        public string DatasetToString(multiswitch_Rev141 multiswitchData)
        {
            // Multiswitch overload; the Boolean flags appear as true or false text and the PWM
            // values as whole numbers.
            string LsOut = "";

            try
            {
                // aus Multiswitch-Daten ein Dataset erzeugen
                DataSet LoDS = MultiswitchDataToDataset(multiswitchData);

                MemoryStream LoMemStream = new MemoryStream();
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // Rewind first, then read, as in every string overload here.
                LsOut = MemoryStreamToString(LoMemStream);
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                LsOut = "";
            }
            return LsOut;
        }

        /**
         * Übersetzt aquastreamXt-Daten in einen String (vergl. METHOD DatasetToString())
         */
        public string DatasetToString(aquastreamXt.PumpData pumpData)
        {
            // aquastreamXt overload; a pump data object whose temperatures array is shorter than
            // three elements ends in the catch block and returns "".
            string LsOut = "";

            try
            {
                // aus aquastreamXt-Daten ein Dataset erzeugen
                DataSet LoDS = aquastreamXtDataToDataset(pumpData);

                MemoryStream LoMemStream = new MemoryStream();
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // The result has an aquastreamXT root and one aquastreamXtLogData row.
                LsOut = MemoryStreamToString(LoMemStream);
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                LsOut = "";
            }
            return LsOut;
        }

        /**
         * Übersetzt aquaduct240pro-Daten in einen String (vergl. METHOD DatasetToString())
         */
        public string DatasetToString(aquaduct240pro.PumpData pumpData)
        {
            // aquaduct240pro overload; apart from the root and row element names, its XML has the
            // same shape as the aquastreamXt output.
            string LsOut = "";

            try
            {
                // aus aquaduct240pro-Daten ein Dataset erzeugen
                DataSet LoDS = aquaduct240proDataToDataset(pumpData);

                MemoryStream LoMemStream = new MemoryStream();
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // The stream has to be rewound before this read.
                LsOut = MemoryStreamToString(LoMemStream);
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                LsOut = "";
            }
            return LsOut;
        }

        /**
        * Übersetzt aquaduct360mkii-Daten in einen String (vergl. METHOD DatasetToString())
        */
        public string DatasetToString(aquaduct360mk2 aquaduct)
        {
            // aquaduct360mkii overload; it reads the dataOut member through the builder and
            // returns "" if any array access there throws.
            string LsOut = "";

            try
            {
                // aus aquaduct360mkii-Daten ein Dataset erzeugen
                DataSet LoDS = aquaduct360mkiiDataToDataset(aquaduct);

                MemoryStream LoMemStream = new MemoryStream();
                LoDS.WriteXml(LoMemStream); //schreibt im Stream das DatasetProtokoll + Xml

                // Read the stream into a string
                LoMemStream.Position = 0;
                // The result has an aquaduct360mkii root with one row element inside it.
                LsOut = MemoryStreamToString(LoMemStream);
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                LsOut = "";
            }
            return LsOut;
        }

        /**
         * -- überladene METHODE --
         * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
         * welches dann von anderen Programmen gelesen werden kann.
         * <===
         * aquaeroData: Datenobjekt aquaero
         * FileName   : Name der Datei, in der die Daten gespeichert werden.
         * Ergebnis   : true, falls das schreiben der Datei geklappt hat.
         */
        public bool DatasetToFile(aquaero_Rev4 aquaeroData,
                                  string       FileName)
        {
            // Returns true only when the XML has been written and the writer closed without an
            // exception. The set is built before the name is checked, so an empty name still runs
            // the builder and then returns false without touching the disk. A null name throws on
            // Length, which is caught and also gives false.
            bool Ergebnis = false;

            try
            {
                // aus Aquaero-Daten ein Dataset erzeugen
                DataSet LoDS = Aquaero4DataToDateset(aquaeroData);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // Opening with append set to false creates the file, or truncates an existing
                    // one, right away. The previous contents are therefore gone even if writing
                    // the XML fails afterwards. This constructor writes UTF-8 text without a byte
                    // order mark.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    // Closing flushes the buffered XML to disk, and the result becomes true only
                    // after Close returns.
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                // Every exception path returns false; the boolean result is the only failure
                // report unless DEBUG is nonzero.
                Ergebnis = false;
            }
            return Ergebnis;
        }

        /**
         * -- überladene METHODE --
         * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
         * welches dann von anderen Programmen gelesen werden kann.
         * <===
         * aquaductData: Datenobjekt aquaduct
         * FileName    : Name der Datei, in der die Daten gespeichert werden.
         * Ergebnis    : true, falls das schreiben der Datei geklappt hat.
         */
        public bool DatasetToFile(aquaduct aquaductData, string FileName)
        {
            // Aquaduct overload with the same file sequence as the aquaero one; its file holds an
            // aquaductLogData document.
            bool Ergebnis = false;

            try
            {
                // aus Aquaduct-Daten ein Dataset erzeugen
                DataSet LoDS = AquaductDataToDateset(aquaductData);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // Creates or truncates the target immediately, as in the aquaero overload.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    // The XML reaches the file only when this Close flushes the writer.
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                Ergebnis = false;
            }
            return Ergebnis;
        }

        /**
         * -- überladene METHODE --
         * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
         * welches dann von anderen Programmen gelesen werden kann.
         * <===
         * tubemeterData: Datenobjekt tubemeter
         * FileName     : Name der Datei, in der die Daten gespeichert werden.
         * Ergebnis     : true, falls das schreiben der Datei geklappt hat.
         */
        public bool DatasetToFile(tubemeter_Rev1 tubemeterData, string FileName)
        {
            // Tubemeter overload; the file receives the same text that the tubemeter string
            // overload returns, without a byte order mark.
            bool Ergebnis = false;

            try
            {
                // aus Tubemeter-Daten ein Dataset erzeugen
                DataSet LoDS = TubemeterDataToDataset(tubemeterData);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // Opening here already replaces any earlier contents of the file.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                Ergebnis = false;
            }
            return Ergebnis;
        }

        /**
         * -- überladene METHODE --
         * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
         * welches dann von anderen Programmen gelesen werden kann.
         * <===
         * poweradjustData: Datenobjekt poweradjust
         * FileName       : Name der Datei, in der die Daten gespeichert werden.
         * Ergebnis       : true, falls das schreiben der Datei geklappt hat.
         */
        public bool DatasetToFile(CPoweradjust poweradjustData, string FileName)
        {
            // Poweradjust overload. As in the other file overloads, an empty name returns false
            // only after the set has been built.
            bool Ergebnis = false;

            try
            {
                // aus Poweradjust-Daten ein Dataset erzeugen
                DataSet LoDS = PoweradjustDataToDataset(poweradjustData);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // Each call overwrites the file, so it holds only the most recent single-row
                    // snapshot rather than a growing log.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                Ergebnis = false;
            }
            return Ergebnis;
        }

        /**
         * -- überladene METHODE --
         * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
         * welches dann von anderen Programmen gelesen werden kann.
         * <===
         * multiswitchData: Datenobjekt multiswitch
         * FileName       : Name der Datei, in der die Daten gespeichert werden.
         * Ergebnis       : true, falls das schreiben der Datei geklappt hat.
         */
        public bool DatasetToFile(multiswitch_Rev141 multiswitchData, string FileName)
        {
            // Multiswitch overload; the file holds one row with 35 elements, in the column order
            // set by the builder.
            bool Ergebnis = false;

            try
            {
                // aus Multiswitch-Daten ein Dataset erzeugen
                DataSet LoDS = MultiswitchDataToDataset(multiswitchData);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // The file is replaced on each call, as in the other file overloads.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                Ergebnis = false;
            }
            return Ergebnis;
        }


        /**
 * -- überladene METHODE --
 * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
 * welches dann von anderen Programmen gelesen werden kann.
 * <===
 * pumpData: Datenobjekt aquastreamXt
 * FileName: Name der Datei, in der die Daten gespeichert werden.
 * Ergebnis: true, falls das schreiben der Datei geklappt hat.
 */
        public bool DatasetToFile(aquastreamXt.PumpData pumpData, string FileName)
        {
            // aquastreamXt overload; the row element in the file is named aquastreamXtLogData.
            bool Ergebnis = false;

            try
            {
                // aus aquastreamXt-Daten ein Dataset erzeugen
                DataSet LoDS = aquastreamXtDataToDataset(pumpData);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // Opening the writer truncates any existing file before the XML is written.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                Ergebnis = false;
            }
            return Ergebnis;
        }


        /**
 * -- überladene METHODE --
 * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
 * welches dann von anderen Programmen gelesen werden kann.
 * <===
 * pumpData: Datenobjekt aquaduct240pro
 * FileName: Name der Datei, in der die Daten gespeichert werden.
 * Ergebnis: true, falls das schreiben der Datei geklappt hat.
 */
        public bool DatasetToFile(aquaduct240pro.PumpData pumpData, string FileName)
        {
            // aquaduct240pro overload; it follows the aquastreamXt file overload step for step,
            // using its own builder.
            bool Ergebnis = false;

            try
            {
                // aus aquaduct240pro-Daten ein Dataset erzeugen
                DataSet LoDS = aquaduct240proDataToDataset(pumpData);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // Any earlier file content is discarded as soon as this writer is opened.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                Ergebnis = false;
            }
            return Ergebnis;
        }
        /**
         * -- überladene METHODE --
         * legt in einer Datei einen Datenstring ab, der ein Dataset darstellt,
         * welches dann von anderen Programmen gelesen werden kann.
         * <===
         * aquaduct: Datenobjekt aquaduct360mkii
         * FileName: Name der Datei, in der die Daten gespeichert werden.
         * Ergebnis: true, falls das schreiben der Datei geklappt hat.
         */
        public bool DatasetToFile(aquaduct360mk2 aquaduct, string FileName)
        {
            // aquaduct360mkii overload; the device object is passed straight to its builder, which
            // reads dataOut.
            bool Ergebnis = false;

            try
            {
                // aus aquaduct360mkii-Daten ein Dataset erzeugen
                DataSet LoDS = aquaduct360mkiiDataToDataset(aquaduct);

                // Ohne Dateinamen wird nichts geschrieben
                if (FileName.Length > 0)
                {
                    // The file is created or truncated here before the XML is written.
                    StreamWriter LoFileDataset = new StreamWriter(FileName, false);
                    // Testen ob Logfile bereits existiert, wenn nicht, dann anlegen.
                    // Existiert es dann wird überschrieben
                    if (!File.Exists(FileName))
                    {
                        StreamWriter LoFileNewDataset = null;
                        LoFileNewDataset = new StreamWriter(FileName, false);
                        LoFileNewDataset.Write("...");
                        LoFileNewDataset.Close();
                    }

                    // Dataset im Datenstring ablegen
                    LoDS.WriteXml(LoFileDataset);
                    LoFileDataset.Close();

                    Ergebnis = true;
                }
            }
            catch (Exception e)
            {
                string LsErrMsg = e.Message;
                string LsErrSrc = e.Source;

                // Nachricht im Fehlerfall nur anzeigen, wenn DEBUG aktiviert ist
                if (DEBUG != 0) MessageBox.Show(LsErrMsg + "\n\n\n" + LsErrSrc,
                                                "error");
                Ergebnis = false;
            }
            // True only if the file was written and closed; a null or empty name, or any
            // exception, gives false.
            return Ergebnis;
        }
    }
}
