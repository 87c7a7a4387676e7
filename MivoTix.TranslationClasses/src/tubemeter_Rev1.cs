/*
 * Converts a device's raw report string into typed fields, and builds outgoing strings and flash
 * packets from those fields. CreateStructureFromString walks the input once with a single shared
 * offset, so the order of its reads fixes the report layout. It fills both this object's fields
 * and its CDeviceInformations instance. CreateStringFromStructure writes the writable fields back
 * in the same order they are read. CreateFlashData builds a separate fixed-size binary packet.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace MivoTix.TranslationClasses
{
    public class tubemeter_Rev1
    {

        /// <summary>
        /// The shown code only compares these values by equality and never tests single bits.
        /// </summary>
        [Flags()]
        public enum TransferTypeRegister : byte
        {
            DATA = 1,
            FLASH = 100,
            RESET = 101
        }

        [Flags()]
        public enum ConfigRegister : byte
        {
            LEVEL_VIEW_MM = 2,
            LED_ON = 4
        }

        /// <summary>
        /// CreateStructureFromString fills every field below, but only RWBuffer, Config and RWData
        /// are sent back by CreateStringFromStructure.
        /// </summary>
        private TransferTypeRegister m_ReadTransferType;
        private string m_RWBuffer;
        private ConfigRegister m_Config;
        private string m_RWData;
        private int m_RawLevel;
        private int m_Level;
        private int m_LevelAvg;
        private byte m_LevelMM;
        private byte m_LevelWave;
        /// <summary>
        /// Keeps the last raw input exactly as passed in, and stays empty until the first parse.
        /// </summary>
        private string m_UsbReadData = "";
        /// <summary>
        /// Created once and reused, so each parse overwrites its values in place and anyone holding
        /// this reference sees the new values.
        /// </summary>
        private CDeviceInformations m_DeviceInformations = new CDeviceInformations();
        private string m_RoBuffer;
        private byte Dummy;

        public string UsbReadData
        {
            get { return m_UsbReadData; }
        }

        public TransferTypeRegister ReadTransferType
        {
            get { return m_ReadTransferType; }
            set { m_ReadTransferType = value; }
        }
        public string RWBuffer
        {
            get { return m_RWBuffer; }
            set { m_RWBuffer = value; }
        }
        public ConfigRegister Config
        {
            get { return m_Config; }
            set { m_Config = value; }
        }
        public string RWData
        {
            get { return m_RWData; }
            set { m_RWData = value; }
        }
        public int RawLevel
        {
            get { return m_RawLevel; }
        }
        public int Level
        {
            get { return m_Level; }
        }

        public int LevelAvg
        {
            get { return m_LevelAvg; }
        }

        public byte LevelMM
        {
            get { return m_LevelMM; }
        }

        public byte LevelWave
        {
            get { return m_LevelWave; }
        }

        public CDeviceInformations DeviceInformations
        {
            get { return m_DeviceInformations; }
        }

        public string RoBuffer
        {
            get { return m_RoBuffer; }
        }

        public bool CreateStructureFromString(string RawData)
        {
            // The offset is passed by reference to every reader so that each read follows the one
            // before it; moving or removing a read shifts every later field.
            int offset = 0;
            m_UsbReadData = RawData;
            m_ReadTransferType = (TransferTypeRegister)TranslationFunctions.GetByte(RawData, ref offset);
            // Strings are read with fixed widths of 16, 9 and 8. The widths for RWBuffer and
            // RWData must match the ones used in CreateStringFromStructure.
            m_RWBuffer = TranslationFunctions.GetString(RawData, ref offset, 16);
            m_Config = (ConfigRegister)TranslationFunctions.GetByte(RawData, ref offset);
            m_RWData = TranslationFunctions.GetString(RawData, ref offset, 9);
            m_RawLevel = TranslationFunctions.GetInteger(RawData, ref offset);
            // Level and LevelAvg are ints but are filled from single bytes, so they only ever hold
            // 0 to 255.
            m_Level = TranslationFunctions.GetByte(RawData, ref offset);
            m_LevelAvg = TranslationFunctions.GetByte(RawData, ref offset);
            m_LevelMM = TranslationFunctions.GetByte(RawData, ref offset);
            m_LevelWave = TranslationFunctions.GetByte(RawData, ref offset);
            m_DeviceInformations.OsVersion = TranslationFunctions.GetInteger(RawData, ref offset);
            m_DeviceInformations.FirmwareRevision = TranslationFunctions.GetInteger(RawData, ref offset);
            m_DeviceInformations.HardwareRevision = TranslationFunctions.GetInteger(RawData, ref offset);
            m_DeviceInformations.SerialNumber = TranslationFunctions.GetInteger(RawData, ref offset);
            m_DeviceInformations.Flashcounter = TranslationFunctions.GetInteger(RawData, ref offset);
            // Month and year come from single bytes, while the other device values are read with
            // GetInteger.
            m_DeviceInformations.ProductionMonth = TranslationFunctions.GetByte(RawData, ref offset);
            m_DeviceInformations.ProductionYear = TranslationFunctions.GetByte(RawData, ref offset);
            m_RoBuffer = TranslationFunctions.GetString(RawData, ref offset, 8);
            Dummy = TranslationFunctions.GetByte(RawData, ref offset);

            return false;
        }

        public string CreateStringFromStructure(TransferTypeRegister TransferType)
        {
            // Starts null and is passed by reference so the helpers can append each field in
            // order.
            string WriteData = null;
            TranslationFunctions.AddByte(Convert.ToByte(TransferType), ref WriteData);
            // The non-short-circuit | still evaluates both comparisons. The test is true for DATA
            // or RESET, so a FLASH request produces only the type byte.
            if (TransferType == TransferTypeRegister.DATA | TransferType == TransferTypeRegister.RESET)
            {
                TranslationFunctions.AddString(m_RWBuffer, 16, ref WriteData);
                TranslationFunctions.AddByte(Convert.ToByte(m_Config), ref WriteData);
                TranslationFunctions.AddString(m_RWData, 9, ref WriteData);
            }
            return WriteData;
        }

        public byte[] CreateFlashData(byte[] flashData)
        {
            // The packet is 32 bytes. Byte 0 holds the FLASH code (100), bytes 1 to 16 copy
            // flashData[0..15], and bytes 17 to 31 stay zero.
            byte[] Data = new byte[32];
            Data[0] = (byte)TransferTypeRegister.FLASH;
            // flashData must hold at least 16 bytes or the loop throws IndexOutOfRangeException,
            // and any bytes past index 15 are ignored.
            for (int i = 0; i < 16; i++)
            {
                Data[i + 1] = flashData[i];
            }
            return Data;
        }
    }
}
