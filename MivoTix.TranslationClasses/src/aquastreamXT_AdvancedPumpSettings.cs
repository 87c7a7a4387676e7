/*
 * Carries report 1 as an opaque 16-byte block. ConvertReportData copies the bytes after the ID
 * into the buffer, and ConvertToReport puts the ID in front of them and writes them back. The
 * block can be read from the device, edited through the buffer property and returned in the same
 * layout.
 */
namespace MivoTix.TranslationClasses
{
    public partial class aquastreamXt
    {
       
            public class AdvancedPumpSettings : baseFunctions
            {
                /// <summary>
                /// Any array can be assigned through buffer. Both conversions index 0 to 15, so an
                /// array shorter than 16 makes them return false or null, and entries past 15 are
                /// ignored.
                /// </summary>
                private byte[] m_fillBuffer = new byte[16];
                const byte m_reportId = (byte)Reports.PumpAdvanced;
                private bool m_isValid = false;

          

                public byte reportId
                {
                    get { return m_reportId; }
                }

                public bool isValid
                {
                    get { return m_isValid; }
                }

                public byte[] buffer
                {
                    get { return m_fillBuffer; }
                    set { m_fillBuffer = value; }
                }


                /// <summary>
                /// Returns false on null or a wrong first byte. Otherwise it skips the ID and
                /// copies the next 16 bytes. A parse that throws midway leaves the bytes already
                /// copied in place, and isValid stays true if an earlier parse succeeded.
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

                            for (int i = 0; i < 0x10; i++)
                            {
                                this.m_fillBuffer[i] = TranslationFunctions.GetByte(dataBuffer, ref startPos);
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
                /// Returns a 200-byte buffer with the ID at index 0 and the 16 bytes at 1 to 16;
                /// the rest stays zero.
                /// </summary>
                public byte[] ConvertToReport()
                {
                    byte[] writeData = new byte[200];
                    int startPos = 0;

                    try
                    {
                        TranslationFunctions.AddByte(ref writeData, m_reportId, ref startPos);

                        for (int i = 0; i < 0x10; i++)
                        {
                            TranslationFunctions.AddByte(ref writeData, this.m_fillBuffer[i], ref startPos);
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
