/*
 * Mirrors report 5, which carries three 6-byte key blocks in a fixed order: pump key, fan-amp key,
 * then fan-controller key. ConvertReportData copies them from the device, and ConvertToReport
 * writes all three back in the same order after the ID byte. Only the two fan keys can be read or
 * replaced. The pump key therefore goes back exactly as last received, or as six zero bytes if
 * nothing was parsed.
 */
namespace MivoTix.TranslationClasses
{
    public partial class aquastreamXt
    {
        public class PumpKeys : baseFunctions
        {
            const byte m_reportId = (byte)Reports.Keys;
            private bool m_isValid = false;


            /// <summary>
            /// No property gets or sets this field; only ConvertReportData and ConvertToReport
            /// touch it.
            /// </summary>
            private byte[] m_advancdPumpKey = new byte[6];

            private byte[] m_fanAmpKey = new byte[6];

            private byte[] m_fanControllerKey = new byte[6];



            public byte reportId
            {
                get { return m_reportId; }
            }

            public bool isValid
            {
                get { return m_isValid; }
            }

            /// <summary>
            /// The setter stores the caller's array itself, and ConvertReportData later writes into
            /// that same array. An array shorter than 6 makes both conversions fail with false or
            /// null once the loop passes its end.
            /// </summary>
            public byte[] fanAmpKey
            {
                get { return m_fanAmpKey; }
                set { m_fanAmpKey = value; }
            }


            public byte[] fanControllerKey
            {
                get { return m_fanControllerKey; }
                set { m_fanControllerKey = value; }
            }

    

            /// <summary>
            /// Returns false on null or a wrong first byte. Otherwise it reads 18 bytes after the
            /// ID, six per key, in the same order ConvertToReport writes them. On a throw, keys
            /// already copied stay updated.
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

                        for (int i = 0; i < 6; i++)
                        {
                            m_advancdPumpKey[i] = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                        }
                        for(int i = 0;i<6;i++)
                        {
                            m_fanAmpKey[i] = TranslationFunctions.GetByte(dataBuffer, ref startPos);
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            m_fanControllerKey[i] = TranslationFunctions.GetByte(dataBuffer, ref startPos);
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
            /// Fills bytes 0 to 18 of a 200-byte buffer: the ID, then the pump, fan-amp and
            /// fan-controller keys. The remaining bytes stay zero.
            /// </summary>
            public byte[] ConvertToReport()
            {
                byte[] writeData = new byte[200];
                int startPos = 0;

                try
                {
                    TranslationFunctions.AddByte(ref writeData, m_reportId, ref startPos);
                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref writeData, this.m_advancdPumpKey[i], ref startPos);
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref writeData, this.m_fanAmpKey[i], ref startPos);
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref writeData, this.m_fanControllerKey[i], ref startPos);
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
