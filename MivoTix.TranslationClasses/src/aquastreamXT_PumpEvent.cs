/*
 * Builds the short command report (ID 2) that sends one of the UsbEvent codes to the pump.
 */
using System;

namespace MivoTix.TranslationClasses
{
    public partial class aquastreamXt
    {
            public class PumpEvent : baseFunctions
        {
            const byte m_reportId = (byte)Reports.PumpEventReport;

            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// The values are distinct codes, not bit masks. CheckKeys | ResetMaxFreq gives 3,
            /// which is the LoadDefaults code, and no code 6 is defined.
            /// </summary>
            [Flags()]
            public enum UsbEvent
            {
                CheckKeys = 1,
                ResetMaxFreq = 2,
                LoadDefaults = 3,
                LoadEeData = 4,
                SaveEeData = 5,
                ResetController = 7,
                LoadDefaultSensor = 8,
            }
       
            /// <summary>
            /// Returns a 4-byte buffer with the ID at index 0 followed by the event code as a
            /// little-endian integer, or null if writing throws.
            /// </summary>
            public byte[] ConvertToReport(UsbEvent usbEvent)
        {
            byte[] writeData = new byte[4];
            int startPos = 0;

            try
            {

                TranslationFunctions.AddByte(ref writeData, m_reportId, ref startPos);

                TranslationFunctions.AddInteger(ref writeData, (int)usbEvent, ref startPos, TranslationFunctions.byteOrder.littleEndian);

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
