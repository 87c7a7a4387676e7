/*
 * Mirrors report 3: four curves of 21 integers each, for the fan, external and water sensors plus
 * a temperature match curve. ConvertReportData reads them as little-endian integers right after
 * the ID byte, curve by curve. ConvertToReport writes them back in the same order, so the two
 * methods must change together. The values pass through raw; none of the baseFunctions conversions
 * is applied, although the class derives from it.
 */
using System;

namespace MivoTix.TranslationClasses
{
    public partial class aquastreamXt
    {
        public class SensorSettings : baseFunctions
        {
            const byte m_reportId = (byte)Reports.SensorSettingsData;
            private bool m_isValid = false;
            /// <summary>
            /// Each curve needs at least 21 entries. The setters accept any array; a shorter one
            /// makes the conversion loops throw, which the catch blocks turn into false or null.
            /// Entries past index 20 are ignored.
            /// </summary>
            private int[] m_sensorFanCurve = new Int32[21];
            private int[] m_sensorExternCurve = new Int32[21];
            private int[] m_sensorWaterCurve = new Int32[21];
            private int[] m_tempatureMatchCurve = new Int32[21];


            public byte reportId
            {
                get { return m_reportId; }
            }

            public bool isValid
            {
                get { return m_isValid; }
            }

            /// <summary>
            /// The getter returns the internal array, so editing its entries changes what
            /// ConvertToReport sends without calling the setter.
            /// </summary>
            public Int32[] sensorFanCurve
            {
                get { return m_sensorFanCurve; }
                set { m_sensorFanCurve = value; }
            }


            public Int32[] sensorExternCurve
            {
                get { return m_sensorExternCurve; }
                set { m_sensorExternCurve = value; }
            }


            public Int32[] sensorWaterCurve
            {
                get { return m_sensorWaterCurve; }
                set { m_sensorWaterCurve = value; }
            }


            public Int32[] tempatureMatchCurve
            {
                get { return m_tempatureMatchCurve; }
                set { m_tempatureMatchCurve = value; }
            }


      

            /// <summary>
            /// Returns false on null or a wrong ID. If a read throws partway, curves already read
            /// keep their new values. Once isValid is true, it stays true after a later failure.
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

                        // The fan curve comes first, then the external, water and match curves;
                        // ConvertToReport uses the same order.
                        for (int i = 0; i < 21; i++)
                        {
                            m_sensorFanCurve[i] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        }
                        for (int i = 0; i < 21; i++)
                        {
                            m_sensorExternCurve[i] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        }
                        for (int i = 0; i < 21; i++)
                        {
                            m_sensorWaterCurve[i] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        }
                        for (int i = 0; i < 21; i++)
                        {
                            m_tempatureMatchCurve[i] = TranslationFunctions.GetInteger(dataBuffer, ref startPos, TranslationFunctions.byteOrder.littleEndian);
                        }
                     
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
            /// Writes 84 integers after the ID into a 200-byte buffer. Unused trailing bytes stay
            /// zero, and any exception while writing yields null.
            /// </summary>
            public byte[] ConvertToReport()
            {
                byte[] writeData = new byte[200];
                int startPos = 0;

                try
                {
                    TranslationFunctions.AddByte(ref writeData, m_reportId, ref startPos);
              

                    for (int i = 0; i < 21; i++)
                    {
                        TranslationFunctions.AddInteger(ref writeData, m_sensorFanCurve[i], ref startPos, TranslationFunctions.byteOrder.littleEndian);
                    }

                    for (int i = 0; i < 21; i++)
                    {
                        TranslationFunctions.AddInteger(ref writeData, m_sensorExternCurve[i], ref startPos, TranslationFunctions.byteOrder.littleEndian);
                    }

                    for (int i = 0; i < 21; i++)
                    {
                        TranslationFunctions.AddInteger(ref writeData, m_sensorWaterCurve[i], ref startPos, TranslationFunctions.byteOrder.littleEndian);
                    }
                    for (int i = 0; i < 21; i++)
                    {
                        TranslationFunctions.AddInteger(ref writeData, m_tempatureMatchCurve[i], ref startPos, TranslationFunctions.byteOrder.littleEndian);
                    }
                }
                catch
                {
                    writeData = null;

                }
                return writeData;
            }

        }
    }
}
