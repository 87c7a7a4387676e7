/*
 * Converts between raw byte reports exchanged with a water-cooling controller and typed values for
 * the rest of the program, with one nested class per report kind. Each ConvertReportData checks
 * the first byte against the class's report id, then walks a cursor through the buffer with the
 * TranslationFunctions readers and stores the device's raw numbers. Properties turn those raw
 * numbers into percentages, degrees, flow, times, flag structs and strings, and setters turn them
 * back. ConvertToReport writes the stored raw fields into a fresh 255-byte buffer in the same
 * order it reads them, so a settings change is a read, modify and write sequence. FlashPump also
 * decrypts a pump firmware file, checks its SHA-512 hash and splits the image into 70-byte
 * transfer blocks.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace MivoTix.TranslationClasses
{
    /// <summary>
    /// Outer container holding one object per report kind plus a few values that belong to the
    /// connected unit rather than to any single report.
    /// </summary>
    [Serializable]
    public class aquaduct360mk2 : System.Object
    {
        /// <summary>
        /// Report identifiers as they appear in the first byte of each buffer; the trailing
        /// comments give the report lengths in bytes, and the reportId constants of the nested
        /// classes use the same numbers.
        /// </summary>
        [Flags]
        public enum Reports : byte
        {
            DeviceInformations = 0x01,    // DeviceInformations size 64
            Flash = 0x02,                 // Flash size 76
            FlashUnlockSwitch = 0x03,     // Flash unlock switch/keydata size 8
            LcdShortCmdId = 0x04,         // LCD Short-Command size 8
            AeCmd = 0x05,                 // ae command size 8
            LcdLongCmdId = 0x06,          // LCD Long-Command size 41
            PumpFlashTransfer = 0x07,     // Pump flash mode size 71
            OutDataTransfer = 0x08,       // Aquaduct outs size 255
            SettingsTransfer = 0x09,      // Aquaduct settings size 255
            NamesTransfer = 0x0a,         // Aquaduct names size 255
            UserScreens = 0x0b,           // Aquaduct user screens size 255
            /// <summary>
            /// No nested class here uses 0x0c to 0x10 as its reportId, so these sizes are not
            /// checked by any parser below.
            /// </summary>
            Report12 = 0x0c,              // Report response size 1
            Report13 = 0x0d,              // Report response size 2
            Report14 = 0x0e,              // Report response size 4
            Report15 = 0x0f,              // Report response size 4
            Report16 = 0x10,              // Report response size 8
        }

        public TranslationFunctions.DataChangeCheck dataChange = new TranslationFunctions.DataChangeCheck();
        /// <summary>
        /// Each of these objects is updated in place by its ConvertReportData; FlashUnlock and
        /// FlashPump have no field here.
        /// </summary>
        public UserScreensData userScreens = new UserScreensData();
        public NamesData names = new NamesData();
        public SettingsData settings = new SettingsData();
        public OutData dataOut = new OutData();
        public DeviceData deviceInfo = new DeviceData();
        public LcdShortCmd lcdShortCommand = new LcdShortCmd();
        public LcdLongCmd lcdLongCommand = new LcdLongCmd();
        public CommandOut outCommand = new CommandOut();
        public FlashBlock flash = new FlashBlock();

        private string m_profileName = "";
        public string profileName
        {
            get { return m_profileName; }
            set { m_profileName = value; }
        }

        /// <summary>
        /// Plain stored values with no range check; nothing inside this class reads them.
        /// </summary>
        private int m_firmwareId = 0;
        public int firmwareId
        {
            get { return m_firmwareId; }
            set { m_firmwareId = value; }
        }

        private int m_firmwareChk = 0;
        public int firmwareChk
        {
            get { return m_firmwareChk; }
            set { m_firmwareChk = value; }
        }

        /// <summary>
        /// Scaling helpers shared by every report class through inheritance; each converts between
        /// a device byte and a user-facing percentage.
        /// </summary>
        public class baseFunctions
        {
            //
            // Transform number between 0 and 255 to a 
            // percent value between 0 and 100
            public Double GetByteScalePercent(Byte data)
            {
                Double value = 0.0;

                value = (Double)data;
                // Dividing by 2.55 maps 255 to 100.0 and 128 to about 50.2; the result is not
                // rounded, so most bytes give a fraction.
                value = value / 2.55;

                return value;
            }

            //
            // Transform number between 0 and 100 to a 
            // percent byte value between 0 and 255
            public Byte SetByteScalePercent(Double data)
            {
                Byte value = 0;

                // 2.55 is 255 divided by 100, so 100 percent becomes 255; 50 percent gives 127.5,
                // which Math.Round (round-half-to-even by default) turns into 128.
                data = data * 2.55;

                data = Math.Round(data, 0);

                // Clamping happens before the cast because converting an out-of-range double to
                // byte in unchecked code gives an unspecified value; 120 percent gives 306 and is
                // stored as 255, -5 percent gives 0.
                if (data > 255)
                {
                    data = 255;
                }

                if (data < 0)
                {
                    data = 0;
                }

                value = (Byte)data;

                return value;
            }

            //
            // Transform number between 0 and 255 to a 
            // percent value between -100 and 100
            public Double GetByteSignedScalePercent(Byte data)
            {
                Double value = 0.0;

                // Subtracting 128 centres the scale on the middle byte: 128 reads as 0.0, 0 as
                // about -50.2 and 255 as about 49.8, so the reachable range is roughly plus or
                // minus 50 percent.
                value = (Double)data - 128;
                value = value / 2.55;

                return value;
            }

            //
            // Transform number between -100 and 100 to a 
            // percent byte value between 0 and 255
            public Byte SetByteSignedScalePercent(Double data)
            {
                Byte value = 0;

                // There is no rounding here, the cast truncates: 10 percent gives 25.5 + 128 =
                // 153.5 and is stored as 153, which reads back as about 9.8.
                data = data * 2.55;

                data += 128;

                // Inputs beyond about plus or minus 50 percent land here or below: 100 gives 383
                // and clamps to 255, -100 gives -127 and clamps to 0.
                if (data > 255)
                {
                    data = 255;
                }

                if (data < 0)
                {
                    data = 0;
                }

                value = (Byte)data;

                return value;
            }
        }

        /// <summary>
        /// Read-only device identification parsed from report 0x01; it has no ConvertToReport, so
        /// all of its properties only reflect the last parsed buffer.
        /// </summary>
        public class DeviceData : baseFunctions
        {
            /// <summary>
            /// Compared with the first byte of an incoming buffer; a mismatch makes
            /// ConvertReportData return false without touching any field.
            /// </summary>
            private const byte m_reportId = 0x01;
            public byte reportId
            {
                get { return m_reportId; }
            }

            private byte m_flashStatus = 0;
            public int flashStatus
            {
                get { return m_flashStatus; }
            }

            /// <summary>
            /// Two checksum words from the device; the property hands out the stored array itself,
            /// so a caller writing into it changes this object's state.
            /// </summary>
            private int[] m_checksum = new int[2];
            public int[] checksum
            {
                get { return m_checksum; }
            }

            private byte m_bootloaderMode = 0;
            public Boolean bootloaderMode
            {
                get
                {
                    Boolean value;

                    // Only a flash status byte of exactly 0x01 counts as bootloader mode; every
                    // other status value gives false.
                    if (m_flashStatus == 0x01)
                        value = true;
                    else
                        value = false;

                    return value;
                }
            }

            private byte m_lcdType;
            public int lcdType
            {
                get { return m_lcdType; }
            }

            private int m_osVersion;
            public int osVersion
            {
                get { return m_osVersion; }
            }

            private int m_firmwareVersion;
            public int firmwareVersion
            {
                get { return m_firmwareVersion; }
            }

            private int m_flashCounter;
            public int flashCounter
            {
                get { return m_flashCounter; }
            }

            private int m_hardware;
            public int hardware
            {
                get { return m_hardware; }
            }

            private int m_serial;
            public int serial
            {
                get { return m_serial; }
            }

            private byte m_prodMoth;
            public int prodMoth
            {
                get { return m_prodMoth; }
            }

            private byte m_prodYear;
            public int prodYear
            {
                // The device sends a two-digit year as one byte, so 10 reads as 2010 and the
                // largest byte, 255, reads as 2255.
                get { return m_prodYear + 2000; }
            }

            /// <summary>
            /// Four bytes are read from the report but the language property uses only the first
            /// three.
            /// </summary>
            private byte[] m_language = new byte[4];
            public String language
            {
                get
                {
                    String lang = "";
                    // Each byte becomes the char with the same code, so bytes 65, 66 and 67 give
                    // the string "ABC"; no code page conversion takes place.
                    lang += (char)m_language[0];
                    lang += (char)m_language[1];
                    lang += (char)m_language[2];
                    return lang;
                }
            }

            private int m_pumpBootloader;
            public int pumpBootloader
            {
                get { return m_pumpBootloader; }
            }

            private int m_pumpFirmware;
            public int pumpFirmware
            {
                get { return m_pumpFirmware; }
            }

            /// <summary>
            /// Fills every field from a report 0x01 buffer and returns true when the whole layout
            /// could be read.
            /// </summary>
            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                Boolean success = false;

                // A null buffer is rejected before anything is read.
                if (dataBuffer == null) return false;

                // This check sits outside the try block, so a zero-length buffer raises
                // IndexOutOfRangeException to the caller instead of returning false.
                if (dataBuffer[0] != reportId) return false;

                try
                {
                    // p is the read cursor; every GetByte or GetInteger call reads at p and moves
                    // p past what it consumed, so the order of the calls below is the byte layout
                    // of the report.
                    int p = 0;

                    // Reads the report id a second time only to move the cursor past it onto the
                    // first data byte.
                    TranslationFunctions.GetByte(dataBuffer, ref p);                                    //Info again
                    m_flashStatus = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_bootloaderMode = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_lcdType = TranslationFunctions.GetByte(dataBuffer, ref p);
                    // Multi-byte values in this report are big-endian up to the checksums;
                    // inserting, removing or reordering any read shifts every field after it.
                    m_osVersion = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_firmwareVersion = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_flashCounter = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_hardware = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_serial = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_prodMoth = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_prodYear = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_checksum[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_checksum[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    // The two pump version numbers are read little-endian, unlike every other
                    // integer in this report.
                    m_pumpBootloader = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.littleEndian);
                    m_pumpFirmware = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.littleEndian);
                    // All four language bytes are consumed so the cursor ends at the same place
                    // the report layout does.
                    m_language[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_language[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_language[2] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_language[3] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    success = true;
                }
                catch
                {
                    // Any exception, such as a buffer too short for the layout, ends in false;
                    // fields assigned before the failing read keep their new values, so the object
                    // can then hold a mix of old and new data.
                    success = false;
                }

                return success;
            }
            // ConvertReportData
        }
        // class DeviceData

        public class FlashUnlock : baseFunctions
        {
            /// <summary>
            /// Report id written as the first byte of the unlock request.
            /// </summary>
            private const byte m_reportId = 0x03;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Seven key bytes; the setter stores the caller's array itself, and there is no
            /// getter.
            /// </summary>
            private byte[] m_unlockKey = new byte[7];
            public byte[] unlockKey
            {
                set { m_unlockKey = value; }
            }

            /// <summary>
            /// Builds the unlock report: the id followed by seven key bytes, 8 bytes in all as
            /// listed for FlashUnlockSwitch, with the remaining 247 bytes of the 255-byte buffer
            /// left zero.
            /// </summary>
            public byte[] ConvertToReport()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    // A key array shorter than seven bytes makes this loop throw, and the catch
                    // below turns that into a null result.
                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_unlockKey[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()
        }
        // class FlashUnlock 

        public class FlashBlock : baseFunctions
        {
            /// <summary>
            /// Report id shared by flash block requests and replies.
            /// </summary>
            private const byte m_reportId = 0x02;
            public byte reportId
            {
                get { return m_reportId; }
            }

            private int m_checksum;
            public int checksum
            {
                // Setting the checksum also derives its 16-bit complement, so the pair stays
                // consistent without a second call.
                set
                {
                    m_checksum = value;
                    m_checksumInv = GetInt16Invers(m_checksum);
                }
            }

            private int m_checksumInv;

            private int m_address;
            public int address
            {
                // Setting the address also derives its 16-bit complement, in the same way as
                // checksum.
                set
                {
                    m_address = value;
                    m_addressInv = GetInt16Invers(m_address);
                }
            }

            private int m_addressInv;

            /// <summary>
            /// Public 64-byte payload; both ConvertReportData and ConvertToReport index positions 0
            /// to 63, so a replacement array must hold at least 64 bytes.
            /// </summary>
            public byte[] flashDataBuffer = new byte[64];

            private byte m_flashResult;
            public int flashResult
            {
                get { return m_flashResult; }
            }

            /// <summary>
            /// Progress is stored in one byte; the setter keeps only the low 8 bits, so 100 stays
            /// 100 while 300 becomes 44.
            /// </summary>
            private byte m_flashProgressPercent;
            public int progress
            {
                set { m_flashProgressPercent = (byte)value; }
            }

            /// <summary>
            /// Parses a flash block reply; unlike the property setters, the complement fields are
            /// taken from the buffer as sent rather than recomputed.
            /// </summary>
            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                Boolean success = false;

                if (dataBuffer == null) return false;

                if (dataBuffer[0] != reportId) return false;

                try
                {
                    int j = 0;
                    int p = 0;

                    //Info again
                    TranslationFunctions.GetByte(dataBuffer, ref p);
                    // Four big-endian integers follow the id: checksum, its complement, address
                    // and its complement.
                    m_checksum = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_checksumInv = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_address = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_addressInv = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    // The result byte is only ever filled here; ConvertToReport sends whatever was
                    // last read, zero on a new object.
                    m_flashResult = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_flashProgressPercent = TranslationFunctions.GetByte(dataBuffer, ref p);

                    // The remaining 64 bytes of the report are the block payload.
                    for (j = 0; j < 64; j++)
                    {
                        flashDataBuffer[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    success = true;
                }
                catch
                {
                    success = false;
                }

                return success;
            }
            // ConvertReportData()

            public byte[] ConvertToReport()
            {
                // Writes the same layout ConvertReportData reads: id, checksum, complement,
                // address, complement, result, progress and 64 payload bytes, into a 255-byte
                // buffer whose tail stays zero.
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_checksum, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_checksumInv, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_address, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_addressInv, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddByte(ref dataBuffer, m_flashResult, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_flashProgressPercent, ref p);

                    // If flashDataBuffer was replaced with a shorter array this loop throws and
                    // the method returns null.
                    for (int i = 0; i < 64; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, flashDataBuffer[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()

            public int CalculateChecksum(byte[] buffer)
            {
                // A plain integer sum with no wrap or inversion: 64 bytes of 0xFF give 16320; a
                // null buffer throws from the foreach.
                int checksum = 0;

                foreach (byte singleByte in buffer)
                {
                    checksum = checksum + singleByte;
                }

                return checksum;
            }
            // CalculateChecksum()

            private int GetInt16Invers(int data)
            {
                int value = 0;

                // XOR with 0xFFFF flips only the low 16 bits, so 0x1234 becomes 0xEDCB, while
                // 0x10000 becomes 0x1FFFF because bits above 15 stay as they were.
                value = data ^ 0xffff;

                return value;
            }
            // GetInt16Invers()
        }
        // class FlashBlock 

        public class FlashPump : baseFunctions
        {
            /// <summary>
            /// Report id of the pump flash transfer report.
            /// </summary>
            private const byte m_reportId = 0x07;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Seventy bytes, the same length as each block returned by FlashGetFirmwareData; with
            /// the id that makes the 71 bytes listed for PumpFlashTransfer.
            /// </summary>
            public byte[] flashDataBuffer = new byte[70];            // with must be 70bytes

            /// <summary>
            /// Reads the 70 bytes after the id into flashDataBuffer; a buffer shorter than 71 bytes
            /// returns false.
            /// </summary>
            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                Boolean success = false;

                if (dataBuffer == null) return false;

                if (dataBuffer[0] != reportId) return false;

                try
                {
                    int j = 0;
                    int p = 0;
                    TranslationFunctions.GetByte(dataBuffer, ref p); //Info again

                    for (j = 0; j < 70; j++)
                    {
                        flashDataBuffer[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    success = true;
                }
                catch
                {
                    success = false;
                }

                return success;
            }
            // ConvertReportData()

            public byte[] ConvertToReport()
            {
                // Sends the id followed by all 70 bytes of flashDataBuffer, leaving the rest of
                // the 255-byte buffer zero.
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 70; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, flashDataBuffer[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()

            /// <summary>
            /// The function will decrypt the file and returns
            /// its content in a byteList with 70 Bytes! each. 
            /// Create a new transferblock for every 
            /// element in the byteList and send it to the pump.
            /// </summary>
            /// <param name="firmwareFile">Full path to pump firmware file.</param>
            /// <param name="iv">256bit initial crypto vector from a variable or file</param>
            /// <param name="key">256bit encryption key from a variable or file</param>
            public System.Collections.Generic.List<byte[]> FlashGetFirmwareData(string firmwareFile, byte[] iv, byte[] key)
            {
                // Receives one 70-byte array per 64 bytes of decrypted image.
                System.Collections.Generic.List<byte[]> Data = new System.Collections.Generic.List<byte[]>();

                byte[] singleBlock = null;

                // Decryption and hash check happen together; any failure in either comes back as
                // null.
                singleBlock = FlashDecryptFirmware(firmwareFile, iv, key);

                // function will return null if something went wrong
                if (singleBlock == null) return null;

                // Convert from 64 Bytes block to 70 Bytes block
                int BlockCnt = singleBlock.Length / 64;

                // The decrypted buffer is 0x1C00 = 7168 bytes, so this loop runs 7168 / 64 = 112
                // times; integer division would drop a partial block at the end.
                for (int block = 0; block < BlockCnt; block++)
                {
                    // Block layout: byte 0 fixed value, bytes 1 and 2 address, bytes 3 and 4 zero,
                    // bytes 5 to 68 payload, byte 69 checksum, which is 5 + 64 + 1 = 70 bytes.
                    byte[] BlockOutput = new byte[70];          // New buffer for 70 bytes block
                    int checksum;
                    // The address is the byte offset of the block inside the image: block 3 starts
                    // at 192.
                    int address = block * 64;
                    int i;

                    // Block begin
                    BlockOutput[0] = 0x10;                      // Report ID 16
                    // Dividing by 256 gives the high byte of the offset: block 5 has offset 320,
                    // so this byte is 1.
                    BlockOutput[2] = (byte)(address / 256);     // set address to indicate block to programm
                    BlockOutput[1] = (byte)(address - (address * 256));
                    // #3 and #4 reserved (set to 0)
                    BlockOutput[3] = 0x00;                      // reserved, set to 0
                    BlockOutput[4] = 0x00;                      // reserved, set to 0

                    // Calculate Checksum while copy over firmware data

                    checksum = 0;

                    // Copies the 64 payload bytes into positions 5 to 68 while summing them for
                    // the checksum.
                    for (i = 0; i < 64; i++)
                    {
                        byte singleByte = singleBlock[(block * 64) + i];

                        checksum += singleByte;

                        // Each added byte is at most 255, so one subtraction brings the running
                        // sum back into 0 to 255, making it the sum modulo 256: 200 followed by
                        // 100 gives 300 and becomes 44.
                        if (checksum > 255)
                        {
                            checksum -= 256;
                        }

                        BlockOutput[i + 5] = singleByte;
                    }

                    // XOR with 0xFF inverts the 8-bit sum: a sum of 44 becomes 211.
                    checksum ^= 0xFF;

                    BlockOutput[69] = (byte)checksum;
                    // Block end

                    Data.Add(BlockOutput);
                }

                // One entry per 64-byte block, in image order starting at offset 0.
                return Data;
            }
            

            /// <summary>
            /// Reads a pump firmware file laid out as a 64-byte hash followed by the encrypted
            /// image. It decrypts the image into a buffer of fixed size 0x1C00 (7168 bytes) and
            /// returns that buffer only when its SHA-512 hash matches the stored one. It returns
            /// null when the file is shorter than 64 bytes, cannot be decrypted or the hashes differ.
            /// </summary>
            private byte[] FlashDecryptFirmware(string firmwareFile, byte[] iv, byte[] key)
            {
                // The StreamReader is only used for its underlying stream; a missing file throws
                // here, outside any try block, to the caller.
                StreamReader textReader = new StreamReader(firmwareFile);
                BinaryReader fileReader = new BinaryReader(textReader.BaseStream);

                // The file length from FileInfo decides how many encrypted bytes follow the
                // 64-byte hash.
                FileInfo info = new FileInfo(firmwareFile);

                int unencryptedsize = 0x1C00;
                byte[] hash = null;
                byte[] inTextBytes = null;
                byte[] outBotText = new byte[unencryptedsize];
                int i;

                try
                {
                    hash = fileReader.ReadBytes(64);
                    // For a file shorter than 64 bytes the count is negative, ReadBytes throws,
                    // and the catch returns null.
                    inTextBytes = fileReader.ReadBytes((int)info.Length - 64);
                }
                catch
                {
                    // error, dateigröße zu klein
                    return null;
                }
                finally
                {
                    // Runs on both paths, including the early return, and closing the reader also
                    // closes the stream opened above.
                    fileReader.Close();
                }

                // Crypto Stream
                SymmetricAlgorithm encryptAlg = SymmetricAlgorithm.Create();
                // Created from the key and IV below; no other transform is used for the image.
                ICryptoTransform decryptor = null;

                // Encryption type is AES256, initialised with the key and initial vector
                encryptAlg.KeySize = 256;
                // The image is stored without padding, so every block comes out of TransformBlock.
                encryptAlg.Padding = PaddingMode.None;

                // tranformblock does not do structural transform as wwell, have to do this manually
                decryptor = encryptAlg.CreateDecryptor(key, iv);

                // filesize minus 64 because authentification hash is not unencrypted, will be replaced by hash genuerated from outBotText
                // A length that is no whole number of blocks or exceeds outBotText throws.
                try
                {
                    // Decrypts all encrypted bytes in one call into outBotText starting at index
                    // 0; any exception here, including a length the buffer cannot take, yields
                    // null.
                    decryptor.TransformBlock(inTextBytes, 0, (int)info.Length - 64, outBotText, 0);
                }
                catch
                {
                    return null;
                }
                // Finished decryting

                // Verify Hash
                SHA512Managed createHash = new SHA512Managed();
                // SHA-512 produces 64 bytes, the same length as the hash read from the head of the
                // file.
                byte[] createdHash = null;

                // The hash covers the whole 0x1C00-byte buffer, so if the decrypted image is
                // shorter, its zero-filled tail is part of what must match.
                createdHash = createHash.ComputeHash(outBotText);

                bool hashIsValid = true;

                // Every one of the 64 bytes is compared even after a mismatch has been found; one
                // difference is enough to reject the image.
                for (i = 0; i < createdHash.Length; i++)
                {
                    if (createdHash[i] != hash[i])
                    {
                        hashIsValid = false;
                    }
                }

                if (!hashIsValid)
                {
                    // error, hash stimmt nicht überein
                    return null;
                }
                else
                {
                    // The returned buffer is 0x1C00 bytes long whatever the size of the encrypted
                    // part of the file.
                    return outBotText;
                }
                // ende hash validieren
            }
        }
        // class FlashPump 

        public class LcdShortCmd : baseFunctions
        {
            /// <summary>
            /// Report id of the short LCD command.
            /// </summary>
            private const byte m_reportId = 0x04;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Six command bytes, set-only; the setter stores the caller's array itself.
            /// </summary>
            private byte[] m_lcdData = new byte[6];
            public byte[] lcdData
            {
                set { m_lcdData = value; }
            }

            private byte m_controlByte;
            public byte controlByte
            {
                set { m_controlByte = value; }
            }

            /// <summary>
            /// Writes id, control byte and six data bytes, 8 bytes as listed for LcdShortCmdId; a
            /// data array shorter than six bytes makes the method return null.
            /// </summary>
            public byte[] ConvertToReport()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_controlByte, ref p);

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_lcdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()
        }
        // class LcdShortCmd 

        public class CommandOut : baseFunctions
        {
            /// <summary>
            /// Command codes that the helper methods below put into the first command byte; the fan
            /// codes are only sent through cmdData and ConvertToReport.
            /// </summary>
            public const byte FANMAX1 = 0x01;
            public const byte FANMAX2 = 0x02;
            public const byte FANMAX3 = 0x03;
            public const byte FANMAX4 = 0x04;
            public const byte FANMAXALL = 0x05;

            public const byte SYNC_TIME = 0x06;
            public const byte SAVE_EE = 0x07;
            public const byte LOADDEF = 0x08;
            public const byte KEYLOCKON = 0x09;
            public const byte KEYLOCKOFF = 0x0a;

            public const byte I2CLOCKON = 0x0b;
            public const byte I2CLOCKOFF = 0x0c;

            public const byte LEVEL_GET = 0x0d;
            public const byte LEVELSETREF = 0x0e;

            /// <summary>
            /// Report id of every command built by this class.
            /// </summary>
            private const byte m_reportId = 0x05;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Seven command bytes shared by all builder methods: each method overwrites byte 0,
            /// SyncTime also bytes 1 to 4, and every other byte keeps whatever an earlier call or
            /// the cmdData setter left there.
            /// </summary>
            private byte[] m_cmdData = new byte[7];
            public byte[] cmdData
            {
                set { m_cmdData = value; }
            }

            /// <summary>
            /// Sends the cmdData bytes exactly as set: id plus seven bytes, 8 bytes in all; an
            /// array shorter than seven bytes gives null.
            /// </summary>
            public byte[] ConvertToReport()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()

            public byte[] SyncTime()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                // Writes to m_cmdData here happen outside the try block, so a cmdData array
                // shorter than five bytes throws to the caller instead of returning null.
                m_cmdData[0] = SYNC_TIME;

                // DayOfWeek counts Sunday as 0 and Saturday as 6; bytes 5 and 6 are not changed
                // and go out with their previous contents.
                m_cmdData[1] = (byte)DateTime.Now.DayOfWeek;
                m_cmdData[2] = (byte)DateTime.Now.Hour;
                m_cmdData[3] = (byte)DateTime.Now.Minute;
                m_cmdData[4] = (byte)DateTime.Now.Second;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // SyncTime()

            public byte[] SaveEE()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                // Bytes 1 to 6 are not cleared, so after a SyncTime call they still carry the day
                // and time values into this command.
                m_cmdData[0] = SAVE_EE;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // SaveEE()

            public byte[] LoadDefault()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                // Only byte 0 changes; the remaining six bytes are sent as they were left.
                m_cmdData[0] = LOADDEF;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // loadDefault()

            public byte[] KeylockOnoff(Boolean keylockOnOff)
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                // true selects code 0x09, false selects 0x0a.
                if (keylockOnOff)
                {
                    m_cmdData[0] = KEYLOCKON;
                }
                else
                {
                    m_cmdData[0] = KEYLOCKOFF;
                }

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // KeylockOnoff()

            public byte[] I2CLockOnoff(Boolean i2clock)
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                // true selects code 0x0b, false selects 0x0c.
                if (i2clock)
                {
                    m_cmdData[0] = I2CLOCKON;
                }
                else
                {
                    m_cmdData[0] = I2CLOCKOFF;
                }

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // I2CLockOnoff 

            public byte[] LevelGet()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                // Only byte 0 is set, to 0x0d; the other six bytes go out unchanged.
                m_cmdData[0] = LEVEL_GET;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // LevelGet()

            public byte[] LevelSetReference()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                // Only byte 0 is set, to 0x0e; the other six bytes go out unchanged.
                m_cmdData[0] = LEVELSETREF;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 7; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_cmdData[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // LevelSetReference()
        }
        // class CommandOut

        public class LcdLongCmd : baseFunctions
        {
            /// <summary>
            /// Report id of the two-line LCD text report, used both for reading and writing.
            /// </summary>
            private const byte m_reportId = 0x06;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Twenty bytes of the first display line; the getter returns the stored array itself
            /// and the setter keeps the caller's array, so both sides share it.
            /// </summary>
            private byte[] m_LcdLine1 = new byte[20];
            public byte[] line1
            {
                get { return m_LcdLine1; }
                set { m_LcdLine1 = value; }
            }

            private byte[] m_LcdLine2 = new byte[20];
            public byte[] line2
            {
                get { return m_LcdLine2; }
                set { m_LcdLine2 = value; }
            }

            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                Boolean success = false;

                if (dataBuffer == null) return false;

                if (dataBuffer[0] != reportId) return false;

                try
                {
                    int j = 0;
                    int p = 0;

                    TranslationFunctions.GetByte(dataBuffer, ref p);
                    //Info again

                    for (j = 0; j < 20; j++)
                    {
                        m_LcdLine1[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 20; j++)
                    {
                        m_LcdLine2[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    success = true;
                }
                catch
                {
                    success = false;
                }

                return success;
            }
            // ConvertReportData()

            public byte[] ConvertToReport()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_LcdLine1[i], ref p);
                    }

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_LcdLine2[i], ref p);
                    }
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()
        }
        // class LcdLongCmd

        public class OutData : baseFunctions
        {
            /// <summary>
            /// Report id of the live status report, which this class only parses.
            /// </summary>
            private const byte m_reportId = 0x08;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// The fields below hold the raw numbers exactly as read; the properties do all unit
            /// conversion at the time they are read.
            /// </summary>
            private byte m_timeHours;
            private byte m_timeMinutes;
            private byte m_timeSeconds;
            private byte m_timeDay;
            private byte m_confMode;
            private int m_status;
            private byte m_lcdMode;

            private int[] m_power = new int[2];

            private int[] m_fanSetRpm = new int[4];

            private byte[] m_fanOutPower = new byte[4];

            private int[] m_fanRpm = new int[4];

            private int[] m_fanMaxRpm = new int[4];

            private int[] m_temperatures = new int[6];
            private int[] m_temperaturesRaw = new int[6];

            private int m_flow;

            private byte m_relayStatus;

            private byte[] m_ledIntensity = new byte[2];

            private int m_alarmStatus;
            private byte m_alarmHours;
            private byte m_alarmMinutes;
            private byte m_alarmSeconds;
            private byte m_alarmDay;
            private int m_alarmTyp;
            private byte m_alarmSensor;
            private int m_alarmValue;
            private byte m_alarmPower;

            private int m_pumpTemperaturFanExt;
            private int m_pumpTemperaturePump;
            private int m_pumpVoltage;
            private int m_pumpCurrent;
            /// <summary>
            /// Public raw value as read from the report; no property scales it.
            /// </summary>
            public int m_pumpPumpUnscaledFlow;
            private int m_pumpFrequency;
            private int m_PumpMaxFrequency;
            private int[] m_pumpData = new int[2];

            private int m_pumpStatus;
            private int m_pumpTachoRpm;
            private int m_PumpManFrequency;
            private int m_pumpMinFrequency;
            private int m_levelFlow;
            private int m_levelRef;
            private int m_level;


            /// <summary>
            /// Time of the last ConvertReportData call that passed the null and id checks, whether
            /// or not the parse then succeeded.
            /// </summary>
            public DateTime lastRead
            {
                get { return lastread; }
            }

            public DateTime aquaductTime
            {
                // Only the time of day and the weekday carry device data; the year and month come
                // from getTime.
                get { return getTime(m_timeHours, m_timeMinutes, m_timeSeconds, m_timeDay); }
            }

            /// <summary>
            /// Display page selector: 0 is the setup page, 1 to 32 numbered screens and 255 the USB
            /// LCD mode.
            /// </summary>
            [Flags]
            public enum ScreenConfigRegister : int
            {
                Setup = 0,
                Screen1 = 1,
                Screen2 = 2,
                Screen3 = 3,
                Screen4 = 4,
                Screen5 = 5,
                Screen6 = 6,
                Screen7 = 7,
                Screen8 = 8,
                Screen9 = 9,
                Screen10 = 10,
                Screen11 = 11,
                Screen12 = 12,
                Screen13 = 13,
                Screen14 = 14,
                Screen15 = 15,
                Screen16 = 16,
                Screen17 = 17,
                Screen18 = 18,
                Screen19 = 19,
                Screen20 = 20,
                Screen21 = 21,
                Screen22 = 22,
                Screen23 = 23,
                Screen24 = 24,
                Screen25 = 25,
                Screen26 = 26,
                Screen27 = 27,
                Screen28 = 28,
                Screen29 = 29,
                Screen30 = 30,
                Screen31 = 31,
                Screen32 = 32,
                USBLCD = 255,
            }

            public ScreenConfigRegister sreenStatus
            {
                // The raw byte is cast directly, so a byte between 33 and 254 comes back as an
                // enum value with no declared name.
                get { return (ScreenConfigRegister)m_confMode; }
            }

            public struct tStatus
            {
                public Boolean keylock;
            };

            public tStatus status
            {
                get
                {
                    tStatus value;

                    // Keylock is the bit with mask 1 of the 16-bit status word.
                    value.keylock = TranslationFunctions.GetBit(m_status, 1);

                    return value;
                }
            }

            public struct tUsbLcdConfigRegister
            {
                public Boolean UsbLcdActive;
                public Boolean UsbLcdNewData;
                public Boolean UsbLcdConnectionMessage;
            };

            public tUsbLcdConfigRegister usbLcdStatus
            {
                get
                {
                    tUsbLcdConfigRegister value;

                    // Masks 1, 2 and 4 of the status word give the three USB LCD flags.
                    value.UsbLcdActive = TranslationFunctions.GetBit(m_status, 1);
                    value.UsbLcdNewData = TranslationFunctions.GetBit(m_status, 2);
                    value.UsbLcdConnectionMessage = TranslationFunctions.GetBit(m_status, 4);

                    return value;
                }
            }

            /// <summary>
            /// Values are copied into new doubles without any scaling.
            /// </summary>
            public Double[] power
            {
                get
                {
                    Double[] value = new Double[2];

                    value[0] = m_power[0];
                    value[1] = m_power[1];

                    return value;
                }
            }

            /// <summary>
            /// These array getters return fresh copies, so changing the returned array does not
            /// alter the parsed state.
            /// </summary>
            public int[] fanRpmSetPoint
            {
                get
                {
                    int[] value = new int[4];

                    value[0] = m_fanSetRpm[0];
                    value[1] = m_fanSetRpm[1];
                    value[2] = m_fanSetRpm[2];
                    value[3] = m_fanSetRpm[3];

                    return value;
                }
            }

            public double[] fanOutPower
            {
                get
                {
                    double[] value = new double[4];

                    // Each fan output byte becomes a percentage: 191 reads as about 74.9.
                    value[0] = GetByteScalePercent(m_fanOutPower[0]);
                    value[1] = GetByteScalePercent(m_fanOutPower[1]);
                    value[2] = GetByteScalePercent(m_fanOutPower[2]);
                    value[3] = GetByteScalePercent(m_fanOutPower[3]);

                    return value;
                }
            }

            public int[] fanRpm
            {
                get
                {
                    int[] value = new int[4];

                    value[0] = m_fanRpm[0];
                    value[1] = m_fanRpm[1];
                    value[2] = m_fanRpm[2];
                    value[3] = m_fanRpm[3];

                    return value;
                }
            }

            public int[] fanMaxRpm
            {
                get
                {
                    int[] value = new int[4];

                    value[0] = m_fanMaxRpm[0];
                    value[1] = m_fanMaxRpm[1];
                    value[2] = m_fanMaxRpm[2];
                    value[3] = m_fanMaxRpm[3];

                    return value;
                }
            }

            public double[] temperatures
            {
                get
                {
                    double[] value = new double[6];

                    // Tenths of a degree become degrees: 295 reads as 29.5; a raw value outside 0
                    // to 1200 reads as -1.
                    value[0] = getTemperature(m_temperatures[0]);
                    value[1] = getTemperature(m_temperatures[1]);
                    value[2] = getTemperature(m_temperatures[2]);
                    value[3] = getTemperature(m_temperatures[3]);
                    value[4] = getTemperature(m_temperatures[4]);
                    value[5] = getTemperature(m_temperatures[5]);

                    return value;
                }
            }

            /// <summary>
            /// Unconverted sensor values, copied in the same sensor order as temperatures.
            /// </summary>
            public int[] rawAdcTemperatures
            {
                get
                {
                    int[] value = new int[6];

                    value[0] = m_temperaturesRaw[0];
                    value[1] = m_temperaturesRaw[1];
                    value[2] = m_temperaturesRaw[2];
                    value[3] = m_temperaturesRaw[3];
                    value[4] = m_temperaturesRaw[4];
                    value[5] = m_temperaturesRaw[5];

                    return value;
                }
            }

            public double flow
            {
                // Hundredths become whole units: 12345 reads as 123.45.
                get { return getFlow(m_flow); }
            }

            public double[] ledIntensity
            {
                get
                {
                    double[] value = new double[2];

                    value[0] = GetByteScalePercent(m_ledIntensity[0]);
                    value[1] = GetByteScalePercent(m_ledIntensity[1]);

                    return value;
                }
            }

            public struct tRelayStatus
            {
                public Boolean statusOnOff;
                public Boolean timerSwitchOn;
                public Boolean timerSwitchOff;
                public Boolean alarmSwOn;
                public Boolean alarmSwOff;
            };

            public tRelayStatus relayStatus
            {
                get
                {
                    tRelayStatus value;

                    // Five relay flags taken from masks 1, 2, 4, 8 and 16 of the relay byte.
                    value.statusOnOff = TranslationFunctions.GetBit(m_relayStatus, 1);
                    value.timerSwitchOn = TranslationFunctions.GetBit(m_relayStatus, 2);
                    value.timerSwitchOff = TranslationFunctions.GetBit(m_relayStatus, 4);
                    value.alarmSwOn = TranslationFunctions.GetBit(m_relayStatus, 8);
                    value.alarmSwOff = TranslationFunctions.GetBit(m_relayStatus, 16);

                    return value;
                }
            }

            public struct tAlarmStatus
            {
                public Boolean fan1;
                public Boolean fan2;
                public Boolean fan3;
                public Boolean fan4;
                public Boolean sensor;
                public Boolean flow;
                public Boolean pump;
                public Boolean pumpTemperature;
                public Boolean fanTemperature;
            };

            public tAlarmStatus alarmStatus
            {
                get
                {
                    tAlarmStatus value = new tAlarmStatus(); ;

                    // The struct created above is replaced at once by the decoded flags.
                    value = getAlarmStatus(m_alarmStatus);

                    return value;
                }
            }

            public struct tAlarmEvent
            {
                public DateTime alarmTime;
                public tAlarmStatus alarmEvent;
                public int alarmSensor;
                public double alarmValue;
                public double alarmPower;
            };

            /// <summary>
            /// Builds the last alarm record; how alarmValue and alarmPower are scaled depends on
            /// which alarm bits are set.
            /// </summary>
            public tAlarmEvent lastAlarmEvent
            {
                get
                {
                    tAlarmEvent value = new tAlarmEvent();
                    tAlarmStatus alarmType = new tAlarmStatus();

                    // Alarm time is decoded the same way as aquaductTime: weekday and time of day
                    // only.
                    value.alarmTime = getTime(m_alarmHours, m_alarmMinutes, m_alarmSeconds, m_alarmDay);

                    alarmType = getAlarmStatus(m_alarmTyp);

                    value.alarmEvent = alarmType;
                    value.alarmSensor = m_alarmSensor;

                    // For a fan alarm the value stays unscaled and the power byte becomes a
                    // percentage.
                    if ((alarmType.fan1 == true) || (alarmType.fan2 == true) ||
                        (alarmType.fan3 == true) || (alarmType.fan4 == true))
                    {
                        value.alarmValue = m_alarmValue;
                        value.alarmPower = GetByteScalePercent(m_alarmPower);
                    }

                    // For a flow alarm the value is divided by 100 and the power byte is passed
                    // unscaled.
                    if (alarmType.flow == true)
                    {
                        value.alarmValue = getFlow(m_alarmValue);
                        value.alarmPower = m_alarmPower;
                    }

                    // Checked last, so when several alarm bits are set a sensor alarm decides both
                    // values; with only pump or temperature bits set both values stay 0.
                    if (alarmType.sensor == true)
                    {
                        value.alarmValue = getTemperature(m_alarmValue);
                        value.alarmPower = m_alarmPower;
                    }

                    return value;
                }
            }

            public double temperaturFanElectronic
            {
                // Hundredths of a degree: 3456 reads as 34.56.
                get { return (m_pumpTemperaturFanExt / 100.0); }
            }

            public double temperaturPumpElectronic
            {
                get { return (m_pumpTemperaturePump / 100.0); }
            }

            public double voltage12V
            {
                // Hundredths of a volt: 1205 reads as 12.05.
                get { return (m_pumpVoltage / 100.0); }
            }

            public double pumpCurrent
            {
                get { return (m_pumpCurrent); }
            }

            public double pumpFrequency
            {
                // Tenths: 505 reads as 50.5.
                get { return (m_pumpFrequency / 10.0); }
            }

            public double pumpFrequencyMax
            {
                get { return (m_PumpMaxFrequency / 10.0); }
            }

            public double pumpPower
            {
                // Equals pumpCurrent times voltage12V divided by 1000: a current of 500 and a
                // voltage of 1200 give 600000 / 100000 = 6.0.
                get { return ((double)m_pumpCurrent * (double)m_pumpVoltage) / 100000.0; }
            }

            public int levelFlow
            {
                get { return m_levelFlow; }
            }

            public int levelRef
            {
                get { return m_levelRef; }
            }

            /// <summary>
            /// Level states 0 to 4, where 0 is the error state.
            /// </summary>
            [Flags]
            public enum tWaterLevel : int
            {
                Error = 0,
                LevelLow = 1,
                LevelMid = 2,
                LevelHigh = 3,
                LevelRun = 4,
            }

            public tWaterLevel level
            {
                get
                {
                    tWaterLevel value;

                    // Any other integer from the device passes through as an undeclared enum
                    // value.
                    value = (tWaterLevel)m_level;

                    return value;
                }
            }

            /// <summary>
            /// Holds DateTime's default value until the first parse attempt.
            /// </summary>
            private DateTime lastread = new DateTime();

            /// <summary>
            /// Parses report 0x08; every value is stored raw and the properties above convert it
            /// when read.
            /// </summary>
            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                Boolean success = false;

                if (dataBuffer == null) return false;

                if (dataBuffer[0] != reportId) return false;

                try
                {
                    // Taken before any data is read, so a report that fails partway still moves
                    // lastRead forward.
                    lastread = DateTime.Now;
                    int p = 0;

                    // Moves the cursor past the id byte.
                    TranslationFunctions.GetByte(dataBuffer, ref p);                                    //Info again

                    m_timeHours = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_timeMinutes = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_timeSeconds = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_timeDay = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_confMode = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_status = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    // The LCD mode byte has no property here, but it must be read so the power
                    // values that follow are taken from the right offset.
                    m_lcdMode = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_power[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_power[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_fanSetRpm[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanSetRpm[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanSetRpm[2] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanSetRpm[3] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_fanOutPower[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanOutPower[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanOutPower[2] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanOutPower[3] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_fanRpm[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanRpm[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanRpm[2] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanRpm[3] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_fanMaxRpm[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanMaxRpm[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanMaxRpm[2] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanMaxRpm[3] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_temperatures[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperatures[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperatures[2] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperatures[3] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperatures[4] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperatures[5] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_temperaturesRaw[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperaturesRaw[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperaturesRaw[2] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperaturesRaw[3] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperaturesRaw[4] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_temperaturesRaw[5] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_flow = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_relayStatus = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_ledIntensity[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_ledIntensity[1] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    // The alarm block follows the LED bytes: active alarm flags, then time, type,
                    // sensor, value and power of the last alarm.
                    m_alarmStatus = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_alarmHours = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_alarmMinutes = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_alarmSeconds = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_alarmDay = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_alarmTyp = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_alarmSensor = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_alarmValue = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_alarmPower = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_pumpTemperaturFanExt = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpTemperaturePump = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpVoltage = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpCurrent = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpPumpUnscaledFlow = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpFrequency = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_PumpMaxFrequency = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    // The pump status, tacho and frequency limits are read in report order even
                    // where no property exposes them, which keeps the level values at their
                    // offsets.
                    m_pumpStatus = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpTachoRpm = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_PumpManFrequency = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpMinFrequency = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_levelFlow = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_levelRef = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_level = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    // The last two integers of the layout, stored in m_pumpData.
                    for (int i = 0; i < 2; i++)
                    {
                        m_pumpData[i] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    }

                    success = true;
                }
                catch
                {
                    // On failure the fields read so far keep their new values and lastRead is
                    // already updated.
                    success = false;
                }

                return success;
            }
            // ConvertReportData()

            private DateTime getTime(byte hours, byte minutes, byte seconds, byte day)
            {
                // Turns a device weekday and time of day into a DateTime in August 2005, where the
                // 1st fell on a Monday, so day numbers 1 to 7 land on Monday to Sunday.
                DateTime aq_time;

                if (day == 0)
                {
                    // A weekday of 0 is Sunday in DateTime.DayOfWeek, the numbering SyncTime
                    // sends, so it becomes 7, which is 7 August 2005, a Sunday.
                    day = 7;
                }
                else if (day > 7)
                {
                    // Day 0 is not a valid day of the month, so the constructor below throws and
                    // the result is the default DateTime.
                    day = 0;
                }

                try
                {
                    aq_time = new DateTime(2005, 8, day, hours, minutes, seconds);
                }
                catch
                {
                    // Hours above 23, minutes or seconds above 59, or a day out of range all end
                    // here with the default DateTime.
                    aq_time = new DateTime();
                }

                return aq_time;
            }
            // getTime()


            /// <summary>
            /// Transform temperature as integer from device into double 
            /// in degree celsius
            /// </summary>
            /// <param name="temp">Temperature</param>
            /// <returns>double temperature i.e 29.5  (wrong values are -1)</returns>
            private double getTemperature(int temp)
            {
                double value = 0.0;
                value = temp / 10.0;

                // A raw 1205 gives 120.5 and is reported as -1, while 1200 gives 120.0 and is
                // kept.
                if (value < 0) value = -1;
                if (value > 120) value = -1;

                return value;
            }
            // getTemperature()

            private double getFlow(int flowRaw)
            {
                double value = 0.0;

                // Hundredths to units: 250 gives 2.5; no range check.
                value = flowRaw / 100.0;

                return value;
            }
            // getFlow()

            private tAlarmStatus getAlarmStatus(int alarmStat)
            {
                tAlarmStatus alarmType = new tAlarmStatus();

                // Nine alarm flags from masks 1 to 256; bits above 256 are ignored.
                alarmType.fan1 = TranslationFunctions.GetBit(alarmStat, 1);
                alarmType.fan2 = TranslationFunctions.GetBit(alarmStat, 2);
                alarmType.fan3 = TranslationFunctions.GetBit(alarmStat, 4);
                alarmType.fan4 = TranslationFunctions.GetBit(alarmStat, 8);
                alarmType.sensor = TranslationFunctions.GetBit(alarmStat, 16);
                alarmType.flow = TranslationFunctions.GetBit(alarmStat, 32);
                alarmType.pump = TranslationFunctions.GetBit(alarmStat, 64);
                alarmType.pumpTemperature = TranslationFunctions.GetBit(alarmStat, 128);
                alarmType.fanTemperature = TranslationFunctions.GetBit(alarmStat, 256);

                return alarmType;
            }
            // getAlarmStatus()
        }
        //class OutData

        public class SettingsData : baseFunctions
        {
            /// <summary>
            /// Report id of the settings report, which is both read and written.
            /// </summary>
            private const byte m_reportId = 0x09;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Stored and sent as one raw byte, unscaled.
            /// </summary>
            private byte m_fanMaxRpmTestTime;
            public byte fanMaxRpmTestTime
            {
                get { return m_fanMaxRpmTestTime; }
                set { m_fanMaxRpmTestTime = value; }
            }

            private byte m_fanMaxRpmPower;
            public double fanMaxRpmTestPower
            {
                // Percent view of a raw byte: 255 reads as 100.0, and setting 50 stores 128.
                get { return GetByteScalePercent(m_fanMaxRpmPower); }
                set { m_fanMaxRpmPower = SetByteScalePercent(value); }
            }

            private byte[] m_fanMaxPower = new byte[4];
            public double[] fanMaximumPower
            {
                get
                {
                    // The getter returns a fresh array; the setter reads entries 0 to 3 of the
                    // array it is given, so that array needs at least four entries.
                    double[] value = new double[4];
                    value[0] = GetByteScalePercent(m_fanMaxPower[0]);
                    value[1] = GetByteScalePercent(m_fanMaxPower[1]);
                    value[2] = GetByteScalePercent(m_fanMaxPower[2]);
                    value[3] = GetByteScalePercent(m_fanMaxPower[3]);
                    return value;
                }
                set
                {
                    double[] data = value;
                    m_fanMaxPower[0] = SetByteScalePercent(data[0]);
                    m_fanMaxPower[1] = SetByteScalePercent(data[1]);
                    m_fanMaxPower[2] = SetByteScalePercent(data[2]);
                    m_fanMaxPower[3] = SetByteScalePercent(data[3]);
                }
            }

            private byte[] m_fanMinimumPower = new byte[4];
            public double[] fanMinimumPower
            {
                get
                {
                    double[] value = new double[4];
                    value[0] = GetByteScalePercent(m_fanMinimumPower[0]);
                    value[1] = GetByteScalePercent(m_fanMinimumPower[1]);
                    value[2] = GetByteScalePercent(m_fanMinimumPower[2]);
                    value[3] = GetByteScalePercent(m_fanMinimumPower[3]);
                    return value;
                }
                set
                {
                    double[] data = value;
                    m_fanMinimumPower[0] = SetByteScalePercent(data[0]);
                    m_fanMinimumPower[1] = SetByteScalePercent(data[1]);
                    m_fanMinimumPower[2] = SetByteScalePercent(data[2]);
                    m_fanMinimumPower[3] = SetByteScalePercent(data[3]);
                }
            }

            private byte[] m_fanImpulses = new byte[4];
            /// <summary>
            /// Returns the stored array itself; ConvertToReport sends its entries 0 to 3, so a
            /// replacement needs at least four entries.
            /// </summary>
            public byte[] fanImpulses
            {
                get { return m_fanImpulses; }
                set { m_fanImpulses = value; }
            }

            /// <summary>
            /// Each byte packs two sensor numbers, one per 4-bit half; getSelectedSensor and
            /// setSelectedSensor do the packing.
            /// </summary>
            private byte[] m_fanSensors = new byte[4];
            public struct tSensorSelect
            {
                public int sensor1;
                public int sensor2;
            };

            /// <summary>
            /// Returns a fresh array of decoded pairs; the setter needs four entries.
            /// </summary>
            public tSensorSelect[] fanSensors
            {
                get
                {
                    tSensorSelect[] value = new tSensorSelect[4]; ;
                    value[0] = getSelectedSensor(m_fanSensors[0]);
                    value[1] = getSelectedSensor(m_fanSensors[1]);
                    value[2] = getSelectedSensor(m_fanSensors[2]);
                    value[3] = getSelectedSensor(m_fanSensors[3]);
                    return value;
                }
                set
                {
                    tSensorSelect[] data = value;
                    m_fanSensors[0] = setSelectedSensor(data[0]);
                    m_fanSensors[1] = setSelectedSensor(data[1]);
                    m_fanSensors[2] = setSelectedSensor(data[2]);
                    m_fanSensors[3] = setSelectedSensor(data[3]);
                }
            }

            private int[] m_fanSpeed = new int[4];
            /// <summary>
            /// Raw integers, returned as the stored array itself so changes reach the next
            /// ConvertToReport directly.
            /// </summary>
            public int[] fanSpeed
            {
                get { return m_fanSpeed; }
                set { m_fanSpeed = value; }
            }

            private byte[] m_fanPower = new byte[4];
            public double[] fanPower
            {
                get
                {
                    double[] value = new double[4];
                    value[0] = GetByteScalePercent(m_fanPower[0]);
                    value[1] = GetByteScalePercent(m_fanPower[1]);
                    value[2] = GetByteScalePercent(m_fanPower[2]);
                    value[3] = GetByteScalePercent(m_fanPower[3]);
                    return value;
                }
                set
                {
                    double[] data = value;
                    m_fanPower[0] = SetByteScalePercent(data[0]);
                    m_fanPower[1] = SetByteScalePercent(data[1]);
                    m_fanPower[2] = SetByteScalePercent(data[2]);
                    m_fanPower[3] = SetByteScalePercent(data[3]);

                }
            }

            /// <summary>
            /// Raw flag words, one per fan, decoded by getFanMode and rebuilt by setFanMode.
            /// </summary>
            private int[] m_fanModes = new int[4];
            public struct tFanMode
            {
                public Boolean pwrRpmSwitch;
                public Boolean autoManSwitch;
                public Boolean getMaxRpm;
                public Boolean progressivLinearSwitch;
                public Boolean temperatureController;
                public Boolean ignoreRpmSignal;
                public Boolean forceMinimumPower;
                public Boolean overrideEnable;
            };

            /// <summary>
            /// Returns decoded copies; the setter rebuilds each word from zero, so bits without a
            /// field in tFanMode are sent back as 0.
            /// </summary>
            public tFanMode[] fanModes
            {
                get
                {
                    tFanMode[] value = new tFanMode[4];
                    value[0] = getFanMode(m_fanModes[0]);
                    value[1] = getFanMode(m_fanModes[1]);
                    value[2] = getFanMode(m_fanModes[2]);
                    value[3] = getFanMode(m_fanModes[3]);
                    return value;
                }
                set
                {
                    tFanMode[] data = value;
                    m_fanModes[0] = setFanMode(data[0]);
                    m_fanModes[1] = setFanMode(data[1]);
                    m_fanModes[2] = setFanMode(data[2]);
                    m_fanModes[3] = setFanMode(data[3]);
                }
            }

            private int m_flowImpulses;
            public int flowImpulses
            {
                get { return m_flowImpulses; }
                set { m_flowImpulses = value; }
            }

            private int m_flowAlarm;
            /// <summary>
            /// Flow limit stored in hundredths: setting 2.5 stores 250.
            /// </summary>
            public double flowAlarm
            {
                get { return getFlow(m_flowAlarm); }
                set { m_flowAlarm = setFlow(value); }
            }

            private byte[] m_powerConfig = new byte[2];
            /// <summary>
            /// Two nibble-packed sensor pairs, handled like fanSensors.
            /// </summary>
            public tSensorSelect[] powerConfig
            {
                get
                {
                    tSensorSelect[] value = new tSensorSelect[2];
                    value[0] = getSelectedSensor(m_powerConfig[0]);
                    value[1] = getSelectedSensor(m_powerConfig[1]);
                    return value;
                }
                set
                {
                    tSensorSelect[] data = value;
                    m_powerConfig[0] = setSelectedSensor(data[0]);
                    m_powerConfig[1] = setSelectedSensor(data[1]);
                }
            }

            private byte[] m_ledSensors = new byte[2];
            /// <summary>
            /// Two nibble-packed sensor pairs, handled like fanSensors.
            /// </summary>
            public tSensorSelect[] ledSensors
            {
                get
                {
                    tSensorSelect[] value = new tSensorSelect[2];
                    value[0] = getSelectedSensor(m_ledSensors[0]);
                    value[1] = getSelectedSensor(m_ledSensors[1]);
                    return value;
                }
                set
                {
                    tSensorSelect[] data = value;
                    m_ledSensors[0] = setSelectedSensor(data[0]);
                    m_ledSensors[1] = setSelectedSensor(data[1]);
                }
            }

            private byte[] m_ledIntensity = new byte[2];
            /// <summary>
            /// Percent view of the two LED bytes; the setter needs at least two entries.
            /// </summary>
            public double[] ledIntensity
            {
                get
                {
                    double[] value = new double[2];
                    value[0] = GetByteScalePercent(m_ledIntensity[0]);
                    value[1] = GetByteScalePercent(m_ledIntensity[1]);
                    return value;
                }
                set
                {
                    double[] data = value;
                    m_ledIntensity[0] = SetByteScalePercent(data[0]);
                    m_ledIntensity[1] = SetByteScalePercent(data[1]);

                }
            }

            private byte[] m_ledModes = new byte[2];
            public struct tLedMode
            {
                public Boolean autoMan;
                public Boolean blinkAlarm;
                public Boolean hotCold;
            };

            /// <summary>
            /// Decoded LED flags; the setter rebuilds each byte from zero using masks 1, 2 and 4.
            /// </summary>
            public tLedMode[] ledModes
            {
                get
                {
                    tLedMode[] value = new tLedMode[2];
                    value[0] = getLedMode(m_ledModes[0]);
                    value[1] = getLedMode(m_ledModes[1]);
                    return value;
                }
                set
                {
                    tLedMode[] data = value;
                    m_ledModes[0] = setLedMode(data[0]);
                    m_ledModes[1] = setLedMode(data[1]);
                }
            }

            /// <summary>
            /// Alarm enable flags with the same nine masks, 1 to 256, that OutData uses for active
            /// alarms.
            /// </summary>
            private int m_alarmEvents;
            public struct tAlarmSettings
            {
                public Boolean fan1;
                public Boolean fan2;
                public Boolean fan3;
                public Boolean fan4;
                public Boolean sensor;
                public Boolean flow;
                public Boolean pump;
                public Boolean pumpTemperature;
                public Boolean fanTemperature;
            };

            /// <summary>
            /// Only mask 1 of this byte has a meaning in this class.
            /// </summary>
            private byte m_summerConfig;
            public struct tSummerConfig
            {
                public Boolean alarmEnable;
            };

            public tSummerConfig summerConfig
            {
                get
                {
                    tSummerConfig value;

                    value.alarmEnable = TranslationFunctions.GetBit(m_summerConfig, 1);

                    return value;
                }
                set
                {
                    tSummerConfig data = value;
                    // The stored byte is passed by ref, so only mask 1 is addressed; unlike the
                    // setters that start from zero, the value read from the device is the starting
                    // point.
                    TranslationFunctions.SetBit(ref m_summerConfig, 1, data.alarmEnable);
                }
            }

            private byte m_alarmTimeout;
            public int alarmTimeout
            {
                get { return m_alarmTimeout; }
                // The cast keeps the low 8 bits: 30 stays 30, 300 becomes 44.
                set { m_alarmTimeout = (byte)value; }
            }

            private byte m_alarmSwitchTime;
            public byte alarmSwitchTime
            {
                get { return m_alarmSwitchTime; }
                set { m_alarmSwitchTime = value; }
            }

            /// <summary>
            /// One switching timer: zeit carries the time of day, Day the raw day byte, switchTime
            /// the raw duration byte, and switchStatic stands for the value 255 of that byte.
            /// </summary>
            public struct tTimer
            {
                public DateTime zeit;
                public int Day;
                public int switchTime;
                public Boolean switchStatic;
            }

            /// <summary>
            /// Two off timers; the report stores both off timers before the two on timers, five
            /// bytes each.
            /// </summary>
            private byte[] m_switchOffHours = new byte[2];
            private byte[] m_switchOffMinutes = new byte[2];
            private byte[] m_switchOffSeconds = new byte[2];
            private byte[] m_switchOffDay = new byte[2];
            private byte[] m_switchOffTime = new byte[2];

            private byte[] m_switchOnHours = new byte[2];
            private byte[] m_switchOnMinutes = new byte[2];
            private byte[] m_switchOnSeconds = new byte[2];
            private byte[] m_switchOnDay = new byte[2];
            private byte[] m_switchOnTime = new byte[2];

            public struct tRelayMode
            {
                public Boolean enableAutoSwitch;
                public Boolean onOff;
                public Boolean atxBreakPowerSwitch;
                public Boolean alarmSwitch;
                public Boolean timerSwitch;
                public Boolean tachosignalEnable;
                public Boolean tachosignalAlarmSwitch;
            }

            /// <summary>
            /// Relay flag byte, decoded by getRelayMode and rebuilt by setRelayMode.
            /// </summary>
            private byte m_relaySettings;

            public tAlarmSettings alarmConfiguration
            {
                get
                {
                    tAlarmSettings value;

                    // Same mask order as tAlarmStatus in OutData: fan1 to fan4, sensor, flow, pump
                    // and the two temperature alarms.
                    value.fan1 = TranslationFunctions.GetBit(m_alarmEvents, 1);
                    value.fan2 = TranslationFunctions.GetBit(m_alarmEvents, 2);
                    value.fan3 = TranslationFunctions.GetBit(m_alarmEvents, 4);
                    value.fan4 = TranslationFunctions.GetBit(m_alarmEvents, 8);
                    value.sensor = TranslationFunctions.GetBit(m_alarmEvents, 16);
                    value.flow = TranslationFunctions.GetBit(m_alarmEvents, 32);
                    value.pump = TranslationFunctions.GetBit(m_alarmEvents, 64);
                    value.pumpTemperature = TranslationFunctions.GetBit(m_alarmEvents, 128);
                    value.fanTemperature = TranslationFunctions.GetBit(m_alarmEvents, 256);

                    return value;
                }
                set
                {
                    tAlarmSettings data = value;

                    // Each flag updates its own mask in the stored word, which keeps the bits not
                    // listed here as they came from the device.
                    TranslationFunctions.SetBit(ref m_alarmEvents, 1, data.fan1);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 2, data.fan2);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 4, data.fan3);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 8, data.fan4);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 16, data.sensor);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 32, data.flow);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 64, data.pump);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 128, data.pumpTemperature);
                    TranslationFunctions.SetBit(ref m_alarmEvents, 256, data.fanTemperature);
                }
            }

            /// <summary>
            /// Returns both on timers; zeit is built with day 1, so its date is 1 August 2005 and
            /// only its time of day matters.
            /// </summary>
            public tTimer[] onTimer
            {
                get
                {
                    tTimer[] value = new tTimer[2];

                    value[0].Day = m_switchOnDay[0];
                    value[0].zeit = getTime(m_switchOnHours[0], m_switchOnMinutes[0], m_switchOnSeconds[0], 1);
                    value[0].switchTime = m_switchOnTime[0];
                    // A time byte of 255 marks a static switch; any other value leaves
                    // switchStatic false.
                    if (m_switchOnTime[0] == 255) value[0].switchStatic = true;

                    value[1].Day = m_switchOnDay[1];
                    value[1].zeit = getTime(m_switchOnHours[1], m_switchOnMinutes[1], m_switchOnSeconds[1], 1);
                    value[1].switchTime = m_switchOnTime[1];
                    if (m_switchOnTime[1] == 255) value[1].switchStatic = true;

                    return value;
                }
                set
                {
                    tTimer[] data = value;

                    // Day and time parts are cast to byte, so only values 0 to 255 survive
                    // unchanged.
                    m_switchOnDay[0] = (byte)data[0].Day;
                    m_switchOnHours[0] = (byte)(data[0].zeit.Hour);
                    m_switchOnMinutes[0] = (byte)(data[0].zeit.Minute);
                    m_switchOnSeconds[0] = (byte)(data[0].zeit.Second);
                    m_switchOnTime[0] = (byte)data[0].switchTime;
                    // switchStatic wins over switchTime: a timer with switchTime 10 and
                    // switchStatic true is stored as 255.
                    if (data[0].switchStatic) m_switchOnTime[0] = 255;

                    m_switchOnDay[1] = (byte)data[1].Day;
                    m_switchOnHours[1] = (byte)(data[1].zeit.Hour);
                    m_switchOnMinutes[1] = (byte)(data[1].zeit.Minute);
                    m_switchOnSeconds[1] = (byte)(data[1].zeit.Second);
                    m_switchOnTime[1] = (byte)data[1].switchTime;
                    if (data[1].switchStatic) m_switchOnTime[1] = 255;
                }
            }

            /// <summary>
            /// Mirror of onTimer for the two off timers.
            /// </summary>
            public tTimer[] offTimer
            {
                get
                {
                    tTimer[] value = new tTimer[2];

                    value[0].Day = m_switchOffDay[0];
                    value[0].zeit = getTime(m_switchOffHours[0], m_switchOffMinutes[0], m_switchOffSeconds[0], 1);
                    value[0].switchTime = m_switchOffTime[0];
                    if (m_switchOffTime[0] == 255) value[0].switchStatic = true;

                    value[1].Day = m_switchOffDay[1];
                    value[1].zeit = getTime(m_switchOffHours[1], m_switchOffMinutes[1], m_switchOffSeconds[1], 1);
                    value[1].switchTime = m_switchOffTime[1];
                    if (m_switchOffTime[1] == 255) value[1].switchStatic = true;

                    return value;
                }
                set
                {
                    tTimer[] data = value;

                    m_switchOffDay[0] = (byte)data[0].Day;
                    m_switchOffHours[0] = (byte)(data[0].zeit.Hour);
                    m_switchOffMinutes[0] = (byte)(data[0].zeit.Minute);
                    m_switchOffSeconds[0] = (byte)(data[0].zeit.Second);
                    m_switchOffTime[0] = (byte)data[0].switchTime;
                    if (data[0].switchStatic) m_switchOffTime[0] = 255;

                    m_switchOffDay[1] = (byte)data[1].Day;
                    m_switchOffHours[1] = (byte)(data[1].zeit.Hour);
                    m_switchOffMinutes[1] = (byte)(data[1].zeit.Minute);
                    m_switchOffSeconds[1] = (byte)(data[1].zeit.Second);
                    m_switchOffTime[1] = (byte)data[1].switchTime;
                    if (data[1].switchStatic) m_switchOffTime[1] = 255;
                }
            }

            public tRelayMode relaySettings
            {
                // The setter rebuilds the byte from zero through setRelayMode, so mask 128, which
                // has no field, is sent back as 0.
                get { return getRelayMode(m_relaySettings); }
                set { m_relaySettings = setRelayMode(value); }
            }

            private byte m_lcdBacklightMinimum;
            private byte m_lcdBacklight;

            public double lcdBacklight
            {
                // Stored in half steps: the byte 200 reads as 100.0.
                get { return getLcdBacklight(m_lcdBacklight); }
                set { m_lcdBacklight = setLcdBacklight(value); }
            }

            public double lcdBacklightMin
            {
                get { return getLcdBacklight(m_lcdBacklightMinimum); }
                set { m_lcdBacklightMinimum = setLcdBacklight(value); }
            }

            private byte m_lcdContrast;
            public double lcdContrast
            {
                // Contrast byte 135 reads as 0, 255 as 100 and 15 as -100.
                get { return getLcdContrast(m_lcdContrast); }
                set { m_lcdContrast = setLcdContrast(value); }
            }

            private int m_lcdApoTimeout;
            /// <summary>
            /// Raw integer, sent back unchanged unless set.
            /// </summary>
            public int lcdApoTimeout
            {
                get { return m_lcdApoTimeout; }
                set { m_lcdApoTimeout = value; }
            }

            public struct tLcdMode
            {
                public Boolean backlightOn;
                public Boolean displayPowerOff;
                public Boolean usbLcdBoot;
            }

            private byte m_lcdMode;
            public tLcdMode lcdMode
            {
                // Three display flags from masks 1, 2 and 4; the setter rebuilds the byte from
                // zero.
                get { return getLcdMode(m_lcdMode); }
                set { m_lcdMode = setLcdMode(value); }
            }

            private byte m_lcdSwitchTime;
            public byte lcdSwitchTime
            {
                get { return m_lcdSwitchTime; }
                set { m_lcdSwitchTime = value; }
            }

            /// <summary>
            /// One flag per display page; each flag has its own power-of-two mask, from 1 up to 2
            /// to the 25th.
            /// </summary>
            public struct tLcdWhatToShow
            {
                public Boolean tempOverview;
                public Boolean temp12;
                public Boolean temp34;
                public Boolean temp56;
                public Boolean fanOverview;
                public Boolean fan1;
                public Boolean fan2;
                public Boolean fan3;
                public Boolean fan4;
                public Boolean fanVolatge12;
                public Boolean fanVolatge34;
                public Boolean power1;
                public Boolean power2;
                public Boolean flow;
                public Boolean userText1;
                public Boolean userText2;
                public Boolean userText3;
                public Boolean userText4;
                public Boolean overrideData;
                public Boolean bootMenue;
                public Boolean aquaductInfo1;
                public Boolean aquaductInfo2;
                public Boolean aquaductInfo3;
                public Boolean pumpInfo1;
                public Boolean pumpInfo2;
                public Boolean levelInfo;
            }

            /// <summary>
            /// Kept as a long and read and written with GetLong and AddLong.
            /// </summary>
            private long m_lcdWhatToShow;
            public tLcdWhatToShow lcdWhatToShow
            {
                get { return getLcdWhatToShow(m_lcdWhatToShow); }
                set { m_lcdWhatToShow = setLcdWhatToShow(value); }
            }

            /// <summary>
            /// Six entries per array, one per sensor at indices 0 to 5; the report holds all six
            /// values of one array before the next array begins.
            /// </summary>
            private byte[] m_sensorCal = new byte[6];
            private byte[] m_sensorOffset = new byte[6];
            private int[] m_sensorAlarm = new int[6];
            private int[] m_sensorLowerLimit = new int[6];
            private int[] m_sensorUpperLimit = new int[6];
            private byte[] m_sensorHysteresis = new byte[6];
            private int[] m_sensorTemperature = new int[6];
            private byte[] m_sensorControllerTime = new byte[6];
            private byte[] m_sensorControllerFactor = new byte[6];
            private byte[] m_sensorConfig = new byte[6];

            public struct tSensorConfig
            {
                public Boolean overrideOnOff;
            }

            /// <summary>
            /// Converted view of one sensor's settings; getSensorSettings and setSensorSettings
            /// translate between it and the raw arrays.
            /// </summary>
            public struct tSensorSettings
            {
                public Double offset;
                public int factor;
                public double alarm;
                public double loweLimit;
                public double upperLimit;
                public double hysteresis;
                public double controllerSetTemperature;
                public int controllerTime;
                public int controllerFactor;
                public tSensorConfig config;
            }

            /// <summary>
            /// The setter needs six entries and writes each through setSensorSettings.
            /// </summary>
            public tSensorSettings[] sensorSettings
            {
                get
                {
                    tSensorSettings[] data = new tSensorSettings[6];

                    data[0] = getSensorSettings(0);
                    data[1] = getSensorSettings(1);
                    data[2] = getSensorSettings(2);
                    data[3] = getSensorSettings(3);
                    data[4] = getSensorSettings(4);
                    data[5] = getSensorSettings(5);

                    return data;
                }
                set
                {
                    tSensorSettings[] data = value;

                    setSensorSettings(0, data[0]);
                    setSensorSettings(1, data[1]);
                    setSensorSettings(2, data[2]);
                    setSensorSettings(3, data[3]);
                    setSensorSettings(4, data[4]);
                    setSensorSettings(5, data[5]);
                }
            }

            private byte m_summerKlickVolume;
            /// <summary>
            /// Raw byte, sent back unchanged unless set.
            /// </summary>
            public byte lcdKeyVolume
            {
                get { return m_summerKlickVolume; }
                set { m_summerKlickVolume = value; }
            }

            private byte m_overrideTempOffset;
            public double overrideTempOffset
            {
                // Signed offset in tenths of a degree around 128: the byte 128 reads as 0.0.
                get { return getTemperatureSigned(m_overrideTempOffset); }
                set { m_overrideTempOffset = setTemperatureSigned(value); }
            }

            private byte m_overridePowerOffset;
            public double overridePowerOffset
            {
                // Signed percentage around 128; see GetByteSignedScalePercent for the reachable
                // range.
                get { return GetByteSignedScalePercent(m_overridePowerOffset); }
                set { m_overridePowerOffset = SetByteSignedScalePercent(value); }
            }

            private int m_pumpTachoFreq;
            public int tachoRpm
            {
                get { return m_pumpTachoFreq; }
                set { m_pumpTachoFreq = value; }
            }

            private int m_pumpMinFreq;
            public double pumpMinFreq
            {
                // Tenths: the setter truncates, so 45.56 is stored as 455 and reads back as 45.5.
                get { return (m_pumpMinFreq / 10.0); }
                set { m_pumpMinFreq = (int)(value * 10); }
            }

            private int m_pumpManFreq;
            public double pumpManFreq
            {
                // Same tenths storage and truncation as pumpMinFreq.
                get { return (m_pumpManFreq / 10.0); }
                set { m_pumpManFreq = (int)(value * 10); }
            }

            public struct tPumpMode
            {
                public Boolean auto;
                public Boolean holdMin;
                public Boolean resetMax;
            }

            private byte m_pumpSettings;
            public tPumpMode pumpSettings
            {
                get
                {
                    tPumpMode value = new tPumpMode();

                    // The getter decodes masks 1 and 2 only; resetMax is always false in what it
                    // returns.
                    value.auto = TranslationFunctions.GetBit(m_pumpSettings, 1);
                    value.holdMin = TranslationFunctions.GetBit(m_pumpSettings, 2);

                    return value;
                }
                set
                {
                    tPumpMode data = value;

                    TranslationFunctions.SetBit(ref m_pumpSettings, 1, data.auto);
                    TranslationFunctions.SetBit(ref m_pumpSettings, 2, data.holdMin);
                    // resetMax is written through mask 128 even though the getter does not read it
                    // back.
                    TranslationFunctions.SetBit(ref m_pumpSettings, 128, data.resetMax);
                }
            }

            private byte m_installGuide;
            public Boolean installGuide
            {
                get
                {
                    // Any non-zero byte counts as true; the setter writes 1 or 0.
                    if (m_installGuide == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                set
                {
                    if (value) m_installGuide = 1;
                    else m_installGuide = 0;
                }
            }

            
            /// <summary>
            /// Parses report 0x09; the read order here and the write order in ConvertToReport must
            /// stay identical, or settings sent back would land in the wrong fields.
            /// </summary>
            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                Boolean success = false;

                if (dataBuffer == null) return false;

                if (dataBuffer[0] != reportId) return false;

                try
                {
                    int j = 0;
                    int p = 0;

                    // Moves the cursor past the id byte.
                    TranslationFunctions.GetByte(dataBuffer, ref p);                            //Info again

                    m_fanMaxRpmTestTime = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanMaxRpmPower = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_fanMaxPower[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanMaxPower[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanMaxPower[2] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanMaxPower[3] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_fanMinimumPower[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanMinimumPower[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanMinimumPower[2] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanMinimumPower[3] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_fanImpulses[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanImpulses[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanImpulses[2] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanImpulses[3] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_fanSensors[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanSensors[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanSensors[2] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanSensors[3] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    // Fan speeds are the first integers of the report; the byte arrays before them
                    // take one byte per fan.
                    m_fanSpeed[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanSpeed[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanSpeed[2] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanSpeed[3] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_fanPower[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanPower[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanPower[2] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_fanPower[3] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_fanModes[0] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanModes[1] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanModes[2] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_fanModes[3] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_flowImpulses = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_flowAlarm = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    m_powerConfig[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_powerConfig[1] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_ledSensors[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_ledSensors[1] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_ledIntensity[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_ledIntensity[1] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_ledModes[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_ledModes[1] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_alarmEvents = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_alarmTimeout = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_alarmSwitchTime = TranslationFunctions.GetByte(dataBuffer, ref p);

                    // Off timers come first, each as hours, minutes, seconds, day and time, then
                    // the on timers in the same shape.
                    m_switchOffHours[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffMinutes[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffSeconds[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffDay[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffTime[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffHours[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffMinutes[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffSeconds[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffDay[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOffTime[1] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_switchOnHours[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnMinutes[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnSeconds[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnDay[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnTime[0] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnHours[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnMinutes[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnSeconds[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnDay[1] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_switchOnTime[1] = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_relaySettings = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_lcdBacklightMinimum = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_lcdBacklight = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_lcdContrast = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_lcdApoTimeout = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_lcdMode = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_lcdSwitchTime = TranslationFunctions.GetByte(dataBuffer, ref p);

                    // The page selection word is read through GetLong, not GetInteger.
                    m_lcdWhatToShow = TranslationFunctions.GetLong(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    // Each sensor array is read as a block of six before the next array starts.
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorCal[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorOffset[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorAlarm[j] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorLowerLimit[j] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorUpperLimit[j] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorHysteresis[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorTemperature[j] = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorControllerTime[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorControllerFactor[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        m_sensorConfig[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    m_summerConfig = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_summerKlickVolume = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_overrideTempOffset = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_overridePowerOffset = TranslationFunctions.GetByte(dataBuffer, ref p);

                    m_pumpSettings = TranslationFunctions.GetByte(dataBuffer, ref p);
                    m_pumpMinFreq = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpManFreq = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);
                    m_pumpTachoFreq = TranslationFunctions.GetInteger(dataBuffer, ref p, TranslationFunctions.byteOrder.bigEndian);

                    // Last field of the layout.
                    m_installGuide = TranslationFunctions.GetByte(dataBuffer, ref p);

                    success = true;
                }
                catch
                {
                    // On failure the fields read so far keep their new values, so a later
                    // ConvertToReport would send a mix of old and new settings.
                    success = false;
                }

                return success;
            }
            // ConvertReportData()

            public byte[] ConvertToReport()
            {
                // Writes the stored raw values in the same order as ConvertReportData, so fields
                // not set since the last read go back to the device exactly as they came.
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMaxRpmTestTime, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMaxRpmPower, ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMaxPower[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMaxPower[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMaxPower[2], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMaxPower[3], ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMinimumPower[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMinimumPower[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMinimumPower[2], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanMinimumPower[3], ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_fanImpulses[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanImpulses[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanImpulses[2], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanImpulses[3], ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_fanSensors[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanSensors[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanSensors[2], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanSensors[3], ref p);

                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanSpeed[0], ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanSpeed[1], ref p, TranslationFunctions.byteOrder.bigEndian);

                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanSpeed[2], ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanSpeed[3], ref p, TranslationFunctions.byteOrder.bigEndian);

                    TranslationFunctions.AddByte(ref dataBuffer, m_fanPower[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanPower[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanPower[2], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_fanPower[3], ref p);

                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanModes[0], ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanModes[1], ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanModes[2], ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_fanModes[3], ref p, TranslationFunctions.byteOrder.bigEndian);

                    TranslationFunctions.AddInteger(ref dataBuffer, m_flowImpulses, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_flowAlarm, ref p, TranslationFunctions.byteOrder.bigEndian);

                    TranslationFunctions.AddByte(ref dataBuffer, m_powerConfig[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_powerConfig[1], ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_ledSensors[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_ledSensors[1], ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_ledIntensity[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_ledIntensity[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_ledModes[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_ledModes[1], ref p);

                    TranslationFunctions.AddInteger(ref dataBuffer, m_alarmEvents, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddByte(ref dataBuffer, m_alarmTimeout, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_alarmSwitchTime, ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffHours[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffMinutes[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffSeconds[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffDay[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffTime[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffHours[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffMinutes[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffSeconds[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffDay[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOffTime[1], ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnHours[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnMinutes[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnSeconds[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnDay[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnTime[0], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnHours[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnMinutes[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnSeconds[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnDay[1], ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_switchOnTime[1], ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_relaySettings, ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_lcdBacklightMinimum, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_lcdBacklight, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_lcdContrast, ref p);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_lcdApoTimeout, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddByte(ref dataBuffer, m_lcdMode, ref p);
                    TranslationFunctions.AddByte(ref dataBuffer, m_lcdSwitchTime, ref p);

                    // Written with AddLong to match the GetLong read.
                    TranslationFunctions.AddLong(ref dataBuffer, m_lcdWhatToShow, ref p, TranslationFunctions.byteOrder.bigEndian);

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensorCal[i], ref p);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensorOffset[i], ref p);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddInteger(ref dataBuffer, m_sensorAlarm[i], ref p, TranslationFunctions.byteOrder.bigEndian);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddInteger(ref dataBuffer, m_sensorLowerLimit[i], ref p, TranslationFunctions.byteOrder.bigEndian);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddInteger(ref dataBuffer, m_sensorUpperLimit[i], ref p, TranslationFunctions.byteOrder.bigEndian);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensorHysteresis[i], ref p);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddInteger(ref dataBuffer, m_sensorTemperature[i], ref p, TranslationFunctions.byteOrder.bigEndian);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensorControllerTime[i], ref p);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensorControllerFactor[i], ref p);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensorConfig[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, m_summerConfig, ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_summerKlickVolume, ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_overrideTempOffset, ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_overridePowerOffset, ref p);

                    TranslationFunctions.AddByte(ref dataBuffer, m_pumpSettings, ref p);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_pumpMinFreq, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_pumpManFreq, ref p, TranslationFunctions.byteOrder.bigEndian);
                    TranslationFunctions.AddInteger(ref dataBuffer, m_pumpTachoFreq, ref p, TranslationFunctions.byteOrder.bigEndian);

                    // Last field of the layout, matching the last read in ConvertReportData.
                    TranslationFunctions.AddByte(ref dataBuffer, m_installGuide, ref p);
                }
                catch
                {
                    // Any exception, such as a replaced array that is too short, gives null
                    // instead of a partial report.
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()

            private tSensorSelect getSelectedSensor(byte sensor)
            {
                tSensorSelect result;

                // The low nibble is sensor1 and the high nibble sensor2: the byte 0x53 gives
                // sensor1 = 3 and sensor2 = 5.
                result.sensor1 = sensor & 0x0F;
                result.sensor2 = (sensor & 0xF0) / 16;

                return result;
            }
            // getSelectedSensor()

            private byte setSelectedSensor(tSensorSelect sensor)
            {
                byte value = 0;

                // check range
                if (sensor.sensor1 > 15) sensor.sensor1 = 15;
                // Numbers above 15 are capped so each fits in four bits.
                if (sensor.sensor2 > 15) sensor.sensor2 = 15;

                // clear sensor2 nibble
                value = (byte)(value & 0x0F);

                // sensor2 goes into the upper nibble
                value = (byte)(value + (sensor.sensor2 * 16));

                // clear sensor1 nibble
                value = (byte)(value & 0xF0);
                // With sensor1 = 3 and sensor2 = 5 the value is 0x50 after the upper nibble is
                // placed and 0x53 after this addition.
                value += (byte)sensor.sensor1;

                return value;
            }
            // setSelectedSensor()

            private tFanMode getFanMode(int fanmode)
            {
                tFanMode result = new tFanMode();

                // Eight flags from masks 1, 2, 8, 16, 32, 64, 128 and 256; mask 4 has no field.
                result.pwrRpmSwitch = TranslationFunctions.GetBit(fanmode, 1);
                result.autoManSwitch = TranslationFunctions.GetBit(fanmode, 2);
                result.getMaxRpm = TranslationFunctions.GetBit(fanmode, 8); ;
                result.progressivLinearSwitch = TranslationFunctions.GetBit(fanmode, 16);
                result.temperatureController = TranslationFunctions.GetBit(fanmode, 32);
                result.ignoreRpmSignal = TranslationFunctions.GetBit(fanmode, 64);
                result.forceMinimumPower = TranslationFunctions.GetBit(fanmode, 128);
                result.overrideEnable = TranslationFunctions.GetBit(fanmode, 256);

                return result;
            }
            // getFanMode()

            private int setFanMode(tFanMode fanmode)
            {
                // Starts from zero, so mask 4 and any bit above 256 are sent back as 0.
                int value = 0;

                TranslationFunctions.SetBit(ref value, 1, fanmode.pwrRpmSwitch);
                TranslationFunctions.SetBit(ref value, 2, fanmode.autoManSwitch);
                TranslationFunctions.SetBit(ref value, 8, fanmode.getMaxRpm);
                TranslationFunctions.SetBit(ref value, 16, fanmode.progressivLinearSwitch);
                TranslationFunctions.SetBit(ref value, 32, fanmode.temperatureController);
                TranslationFunctions.SetBit(ref value, 64, fanmode.ignoreRpmSignal);
                TranslationFunctions.SetBit(ref value, 128, fanmode.forceMinimumPower);
                TranslationFunctions.SetBit(ref value, 256, fanmode.overrideEnable);

                return value;
            }
            // setFanMode()

            private double getFlow(int flowvalue)
            {
                double value = 0.0;

                // Hundredths to units: 250 gives 2.5.
                value = flowvalue / 100.0;

                return value;
            }
            // getFlow()

            private int setFlow(double flowvalue)
            {
                int value = 0;

                // The cast truncates: 2.567 gives 256.
                value = (int)(flowvalue * 100.0);

                return value;
            }
            // setFlow()

            private tLedMode getLedMode(byte ledmode)
            {
                tLedMode result = new tLedMode();

                // Three LED flags from masks 1, 2 and 4.
                result.autoMan = TranslationFunctions.GetBit(ledmode, 1);
                result.blinkAlarm = TranslationFunctions.GetBit(ledmode, 2);
                result.hotCold = TranslationFunctions.GetBit(ledmode, 4);

                return result;
            }
            // getLedMode()

            private byte setLedMode(tLedMode ledmode)
            {
                // Starts from zero, so only masks 1, 2 and 4 can be set in the result.
                byte value = 0;

                TranslationFunctions.SetBit(ref value, 1, ledmode.autoMan);
                TranslationFunctions.SetBit(ref value, 2, ledmode.blinkAlarm);
                TranslationFunctions.SetBit(ref value, 4, ledmode.hotCold);

                return value;
            }
            // setLedMode()

            private tRelayMode getRelayMode(byte relaymode)
            {
                tRelayMode result = new tRelayMode();

                // Seven relay flags from masks 1 to 64.
                result.enableAutoSwitch = TranslationFunctions.GetBit(relaymode, 1);
                result.onOff = TranslationFunctions.GetBit(relaymode, 2);
                result.atxBreakPowerSwitch = TranslationFunctions.GetBit(relaymode, 4);
                result.alarmSwitch = TranslationFunctions.GetBit(relaymode, 8);
                result.timerSwitch = TranslationFunctions.GetBit(relaymode, 16);
                result.tachosignalEnable = TranslationFunctions.GetBit(relaymode, 32);
                result.tachosignalAlarmSwitch = TranslationFunctions.GetBit(relaymode, 64);

                return result;
            }
            // getRelayMode()

            private byte setRelayMode(tRelayMode relaymode)
            {
                // Starts from zero, so mask 128 is sent back as 0.
                byte value = 0;

                TranslationFunctions.SetBit(ref value, 1, relaymode.enableAutoSwitch);
                TranslationFunctions.SetBit(ref value, 2, relaymode.onOff);
                TranslationFunctions.SetBit(ref value, 4, relaymode.atxBreakPowerSwitch);
                TranslationFunctions.SetBit(ref value, 8, relaymode.alarmSwitch);
                TranslationFunctions.SetBit(ref value, 16, relaymode.timerSwitch);
                TranslationFunctions.SetBit(ref value, 32, relaymode.tachosignalEnable);
                TranslationFunctions.SetBit(ref value, 64, relaymode.tachosignalAlarmSwitch);

                return value;
            }
            // setRelayMode()


            private double getLcdBacklight(byte backlight)
            {
                double value = 0.0;

                // Half steps: 200 gives 100.0, 255 gives 127.5.
                value = backlight / 2.0;

                return value;
            }
            // getLcdBacklight()

            private byte setLcdBacklight(double backlight)
            {
                byte value = 0;

                // Convert.ToByte rounds to the nearest integer and throws OverflowException
                // outside 0 to 255, and the property setter does not catch it: 60 stores 120, 200
                // throws.
                value = System.Convert.ToByte(backlight * 2.0);

                return value;
            }
            // setLcdBacklight()

            private double getLcdContrast(byte contrast)
            {
                double value = 0.0;

                // Maps the byte range 15 to 255 onto -100 to 100: 195 gives (60 * 100) / 120 = 50.
                value = ((((double)contrast) - 135.0) * 100.0) / 120.0;

                return value;
            }
            // getLcdContrast()

            private byte setLcdContrast(double contrast)
            {
                byte value = 0;

                // 50 gives 135 + 60 = 195; inputs above 100 or below about -112 leave the byte
                // range and Convert.ToByte throws.
                value = System.Convert.ToByte(135.0 + ((contrast * 120.0) / 100.0));

                return value;
            }
            // setLcdContrast()

            private tLcdMode getLcdMode(byte displaymode)
            {
                tLcdMode result = new tLcdMode();

                // Three display flags from masks 1, 2 and 4.
                result.backlightOn = TranslationFunctions.GetBit(displaymode, 1);
                result.displayPowerOff = TranslationFunctions.GetBit(displaymode, 2);
                result.usbLcdBoot = TranslationFunctions.GetBit(displaymode, 4);

                return result;
            }
            // getLcdMode()

            private byte setLcdMode(tLcdMode displaymode)
            {
                // Starts from zero, so only masks 1, 2 and 4 can be set in the result.
                byte value = 0;

                TranslationFunctions.SetBit(ref value, 1, displaymode.backlightOn);
                TranslationFunctions.SetBit(ref value, 2, displaymode.displayPowerOff);
                TranslationFunctions.SetBit(ref value, 4, displaymode.usbLcdBoot);

                return value;
            }
            // setLcdMode()

            private tLcdWhatToShow getLcdWhatToShow(long pageconfig)
            {
                tLcdWhatToShow result = new tLcdWhatToShow();

                // Twenty-six page flags, each read with the next power of two from 1 to 33554432.
                result.tempOverview = TranslationFunctions.GetBit(pageconfig, 1);
                result.temp12 = TranslationFunctions.GetBit(pageconfig, 2);
                result.temp34 = TranslationFunctions.GetBit(pageconfig, 4);
                result.temp56 = TranslationFunctions.GetBit(pageconfig, 8);
                result.fanOverview = TranslationFunctions.GetBit(pageconfig, 16);
                result.fan1 = TranslationFunctions.GetBit(pageconfig, 32);
                result.fan2 = TranslationFunctions.GetBit(pageconfig, 64);
                result.fan3 = TranslationFunctions.GetBit(pageconfig, 128);
                result.fan4 = TranslationFunctions.GetBit(pageconfig, 256);
                result.fanVolatge12 = TranslationFunctions.GetBit(pageconfig, 512);
                result.fanVolatge34 = TranslationFunctions.GetBit(pageconfig, 1024);
                result.power1 = TranslationFunctions.GetBit(pageconfig, 2048);
                result.power2 = TranslationFunctions.GetBit(pageconfig, 4096);
                result.flow = TranslationFunctions.GetBit(pageconfig, 8192);
                result.userText1 = TranslationFunctions.GetBit(pageconfig, 16384);
                result.userText2 = TranslationFunctions.GetBit(pageconfig, 32768);
                result.userText3 = TranslationFunctions.GetBit(pageconfig, 65536);
                result.userText4 = TranslationFunctions.GetBit(pageconfig, 131072);
                result.overrideData = TranslationFunctions.GetBit(pageconfig, 262144);
                result.bootMenue = TranslationFunctions.GetBit(pageconfig, 524288);
                result.aquaductInfo1 = TranslationFunctions.GetBit(pageconfig, 1048576);
                result.aquaductInfo2 = TranslationFunctions.GetBit(pageconfig, 2097152);
                result.aquaductInfo3 = TranslationFunctions.GetBit(pageconfig, 4194304);
                result.pumpInfo1 = TranslationFunctions.GetBit(pageconfig, 8388608);
                result.pumpInfo2 = TranslationFunctions.GetBit(pageconfig, 16777216);
                result.levelInfo = TranslationFunctions.GetBit(pageconfig, 33554432);

                return result;
            }
            // getLcdWhatToShow()

            private long setLcdWhatToShow(tLcdWhatToShow pageconfig)
            {
                // Starts from zero, so bits above 33554432 are sent back as 0.
                long value = 0;

                TranslationFunctions.SetBit(ref value, 1, pageconfig.tempOverview);
                TranslationFunctions.SetBit(ref value, 2, pageconfig.temp12);
                TranslationFunctions.SetBit(ref value, 4, pageconfig.temp34);
                TranslationFunctions.SetBit(ref value, 8, pageconfig.temp56);
                TranslationFunctions.SetBit(ref value, 16, pageconfig.fanOverview);
                TranslationFunctions.SetBit(ref value, 32, pageconfig.fan1);
                TranslationFunctions.SetBit(ref value, 64, pageconfig.fan2);
                TranslationFunctions.SetBit(ref value, 128, pageconfig.fan3);
                TranslationFunctions.SetBit(ref value, 256, pageconfig.fan4);
                TranslationFunctions.SetBit(ref value, 512, pageconfig.fanVolatge12);
                TranslationFunctions.SetBit(ref value, 1024, pageconfig.fanVolatge34);
                TranslationFunctions.SetBit(ref value, 2048, pageconfig.power1);
                TranslationFunctions.SetBit(ref value, 4096, pageconfig.power2);
                TranslationFunctions.SetBit(ref value, 8192, pageconfig.flow);
                TranslationFunctions.SetBit(ref value, 16384, pageconfig.userText1);
                TranslationFunctions.SetBit(ref value, 32768, pageconfig.userText2);
                TranslationFunctions.SetBit(ref value, 65536, pageconfig.userText3);
                TranslationFunctions.SetBit(ref value, 131072, pageconfig.userText4);
                TranslationFunctions.SetBit(ref value, 262144, pageconfig.overrideData);
                TranslationFunctions.SetBit(ref value, 524288, pageconfig.bootMenue);
                TranslationFunctions.SetBit(ref value, 1048576, pageconfig.aquaductInfo1);
                TranslationFunctions.SetBit(ref value, 2097152, pageconfig.aquaductInfo2);
                TranslationFunctions.SetBit(ref value, 4194304, pageconfig.aquaductInfo3);
                TranslationFunctions.SetBit(ref value, 8388608, pageconfig.pumpInfo1);
                TranslationFunctions.SetBit(ref value, 16777216, pageconfig.pumpInfo2);
                TranslationFunctions.SetBit(ref value, 33554432, pageconfig.levelInfo);

                return value;
            }
            // setLcdWhatToShow()


            /// <summary>
            /// Transform temperature as integer from device into double 
            /// in degree celsius
            /// </summary>
            /// <param name="temperature">Temperature</param>
            /// <returns>double temperature i.e 29.5  (wrong values are -1)</returns>
            private double getTemperature(int temperature)
            {
                double value = 0.0;

                value = temperature / 10.0;

                // A raw 1300 gives 130.0 and is reported as -1.
                if (value < 0) value = -1;
                if (value > 120) value = -1;

                return value;
            }
            // getTemperature()

            /// <summary>
            /// set temperature converts double temp. in degree celsius
            /// to internal temperaturw with 1 decimalpoint
            /// </summary>
            /// <param name="temperature">temperature in degree celsius</param>
            /// <returns>temp*10 as integer</returns>
            private int setTemperature(double temperature)
            {
                int value = 0;

                // Setting is clamped to 0 to 100 although reading accepts up to 120: 110 is stored
                // as 1000 and reads back as 100.0.
                if (temperature > 100)
                    temperature = 100;

                if (temperature < 0)
                    temperature = 0;

                // The cast truncates: 25.37 becomes 253.
                value = (int)(temperature * 10);

                return value;
            }
            // setTemperature()

            private double getTemperatureSigned(byte temperature)
            {
                double value = 0.0;

                // The byte 128 gives 0.0, 0 gives -12.8 and 255 gives 12.7, so one byte covers
                // -12.8 to 12.7 in tenths.
                value = -12.8 + (temperature / 10.0);

                return value;
            }
            // getTemperatureSigned()

            private byte setTemperatureSigned(double temperature)
            {
                byte value = 0;
                int dataValue = 0;

                // 0.0 gives 128; the cast truncates toward zero before clamping.
                dataValue = (int)((12.8 + temperature) * 10.0);

                // Offsets below -12.8 or above 12.7 are clamped: -20 gives -72 and is stored as 0.
                if (dataValue < 0) dataValue = 0;
                if (dataValue > 255) dataValue = 255;

                value = (byte)dataValue;

                return value;
            }
            // setTemperatureSigned()

            private tSensorSettings getSensorSettings(int sensorIdx)
            {
                // Collects the raw values at one sensor index into a converted struct; the index
                // must be 0 to 5.
                tSensorSettings result;

                // The calibration byte is centred on 128: 130 gives a factor of 2, 0 gives -128.
                result.factor = -128 + m_sensorCal[sensorIdx];
                result.offset = getTemperatureSigned(m_sensorOffset[sensorIdx]);
                result.alarm = getTemperature(m_sensorAlarm[sensorIdx]);
                result.loweLimit = getTemperature(m_sensorLowerLimit[sensorIdx]);
                result.upperLimit = getTemperature(m_sensorUpperLimit[sensorIdx]);
                // The hysteresis byte goes through the same tenths conversion as the other
                // temperatures, so the byte 20 reads as 2.0.
                result.hysteresis = getTemperature(m_sensorHysteresis[sensorIdx]);
                result.controllerSetTemperature = getTemperature(m_sensorTemperature[sensorIdx]);
                result.controllerTime = m_sensorControllerTime[sensorIdx];
                result.controllerFactor = m_sensorControllerFactor[sensorIdx];

                result.config = new tSensorConfig();

                result.config.overrideOnOff = TranslationFunctions.GetBit(m_sensorConfig[sensorIdx], 1);

                return result;
            }
            // getSensorSettings()

            private void setSensorSettings(int sensorIdx, tSensorSettings settings)
            {
                // Inverse of the read above: a factor of 2 stores 130; the byte cast keeps only
                // the low 8 bits.
                m_sensorCal[sensorIdx] = (byte)(128 + settings.factor);
                m_sensorOffset[sensorIdx] = setTemperatureSigned(settings.offset);
                // setTemperature clamps to 0 to 100 and stores tenths, so an alarm of 45.5 becomes
                // 455.
                m_sensorAlarm[sensorIdx] = setTemperature(settings.alarm);
                m_sensorLowerLimit[sensorIdx] = setTemperature(settings.loweLimit);
                m_sensorUpperLimit[sensorIdx] = setTemperature(settings.upperLimit);
                m_sensorHysteresis[sensorIdx] = (byte)setTemperature(settings.hysteresis);
                m_sensorTemperature[sensorIdx] = setTemperature(settings.controllerSetTemperature);
                m_sensorControllerTime[sensorIdx] = (byte)settings.controllerTime;
                m_sensorControllerFactor[sensorIdx] = (byte)settings.controllerFactor;
                // Updates mask 1 of the stored config byte in place, so the byte's other bits stay
                // as read.
                TranslationFunctions.SetBit(ref m_sensorConfig[sensorIdx], 1, settings.config.overrideOnOff);
            }
            // setSensorSettings()

            private DateTime getTime(byte hours, byte minutes, byte seconds, byte day)
            {
                // Same weekday and time mapping as OutData.getTime: days 1 to 7 fall on Monday to
                // Sunday of the first week of August 2005.
                DateTime aq_time;

                if (day == 0)
                {
                    day = 7;
                }
                else if (day > 7)
                {
                    day = 0;
                }

                try
                {
                    aq_time = new DateTime(2005, 8, day, hours, minutes, seconds);
                }
                catch
                {
                    aq_time = new DateTime();
                }

                return aq_time;
            }
            //getTime()
        }
        //class SettingsData

        public class NamesData : baseFunctions
        {
            /// <summary>
            /// Report id of the names report, which is both read and written.
            /// </summary>
            private const byte m_reportId = 0x0a;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Thirteen bytes per sensor name and eighteen for the device name; ConvertToReport
            /// sends the last byte of each as 0.
            /// </summary>
            private byte[] m_sensor1Name = new byte[13];
            private byte[] m_sensor2Name = new byte[13];
            private byte[] m_sensor3Name = new byte[13];
            private byte[] m_sensor4Name = new byte[13];
            private byte[] m_sensor5Name = new byte[13];
            private byte[] m_sensor6Name = new byte[13];
            private byte[] m_aquaductName = new byte[18];

            /// <summary>
            /// Returns six decoded names in sensor order; the setter needs six strings and
            /// re-encodes each to at least 13 bytes.
            /// </summary>
            public string[] sensorNames
            {
                get
                {
                    string[] data = new string[6];

                    data[0] = getName(m_sensor1Name);
                    data[1] = getName(m_sensor2Name);
                    data[2] = getName(m_sensor3Name);
                    data[3] = getName(m_sensor4Name);
                    data[4] = getName(m_sensor5Name);
                    data[5] = getName(m_sensor6Name);

                    return data;
                }
                set
                {
                    string[] data = value;

                    m_sensor1Name = setName(data[0], 13);
                    m_sensor2Name = setName(data[1], 13);
                    m_sensor3Name = setName(data[2], 13);
                    m_sensor4Name = setName(data[3], 13);
                    m_sensor5Name = setName(data[4], 13);
                    m_sensor6Name = setName(data[5], 13);
                }
            }

            public string aquaductName
            {
                // The setter pads to at least 18 bytes; only the first 17 are sent.
                get { return getName(m_aquaductName); }
                set { m_aquaductName = setName(value, 18); }
            }

            //ConvertReportData
            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                // Parses report 0x0a into six 13-byte sensor names and one 18-byte device name, 96
                // bytes after the id.
                Boolean success = false;

                if (dataBuffer == null) return false;

                if (dataBuffer[0] != reportId) return false;

                try
                {
                    int j = 0;
                    int p = 0;

                    TranslationFunctions.GetByte(dataBuffer, ref p);                                            //Info again

                    // Fresh arrays restore the fixed lengths, which a setter may have changed
                    // since setName does not shorten long text; on a failed read the unread tails
                    // stay zero.
                    m_sensor1Name = new byte[13];
                    m_sensor2Name = new byte[13];
                    m_sensor3Name = new byte[13];
                    m_sensor4Name = new byte[13];
                    m_sensor5Name = new byte[13];
                    m_sensor6Name = new byte[13];
                    m_aquaductName = new byte[18];

                    for (j = 0; j < 13; j++)
                    {
                        m_sensor1Name[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 13; j++)
                    {
                        m_sensor2Name[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 13; j++)
                    {
                        m_sensor3Name[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 13; j++)
                    {
                        m_sensor4Name[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 13; j++)
                    {
                        m_sensor5Name[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 13; j++)
                    {
                        m_sensor6Name[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 18; j++)
                    {
                        m_aquaductName[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    success = true;
                }
                catch
                {
                    success = false;
                }

                return success;
            }
            // ConvertReportData()

            public byte[] ConvertToReport()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    // Twelve name bytes followed by a zero below give the 13 bytes of each sensor
                    // slot; a stored thirteenth byte is replaced by that zero.
                    for (int i = 0; i < 12; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensor1Name[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 12; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensor2Name[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 12; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensor3Name[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 12; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensor4Name[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 12; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensor5Name[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 12; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_sensor6Name[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    // Seventeen bytes plus the zero below fill the 18-byte device name slot, for 1
                    // + 6 * 13 + 18 = 97 bytes in all.
                    for (int i = 0; i < 17; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_aquaductName[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()


            /// <summary>
            /// Converts carakters and returns a litteral string
            /// </summary>
            /// <param name="buffer">carakters</param>
            /// <returns>string</returns>
            private string getName(byte[] buffer)
            {
                string linename = "";
                buffer = (byte[])buffer.Clone();

                for (int i = 0; i < buffer.Length; i++)
                {
                    // Translates the display's character codes into Latin-1 before decoding, and
                    // zero bytes become spaces. This changes a copy; the stored array keeps the
                    // display codes.
                    switch (buffer[i])
                    {
                        case 0x00:
                            buffer[i] = 0x20;
                            break;
                        case 0xF5:          // ü
                            buffer[i] = 0xFC;
                            break;
                        case 0xE1:          // ä
                            buffer[i] = 0xE4;
                            break;
                        case 0xEF:          // ö
                            buffer[i] = 0xF6;
                            break;
                        case 0xE2:          // ß
                            buffer[i] = 0xDF;
                            break;
                        case 0xE4:          // µ
                            buffer[i] = 0xB5;
                            break;
                        default:
                            break;
                    }

                }

                // One char per byte, so the result has the array's length, 13 for a sensor name,
                // and keeps trailing spaces from zero padding.
                linename = System.Text.Encoding.GetEncoding(28591).GetString(buffer);

                return linename;
            }
            // getName()


            /// <summary>
            /// Converts a string into display characters, padded to the given length
            /// </summary>
            /// <param name="text">String Text convertieren</param>
            /// <param name="lenght">max leange</param>
            /// <returns>Umgewandelter byte-Array</returns>
            private byte[] setName(string text, int lenght)
            {
                byte[] ascText = null;
                int i;

                // Shorter text is padded with spaces to the given length: "Pump" with length 13
                // gets nine spaces; longer text is kept whole, and ConvertToReport later sends
                // only its leading bytes.
                if (text.Length < lenght)
                {
                    text = text + new string(' ', lenght - text.Length);
                }

                // Encoding to Latin-1 gives one byte per char; characters outside Latin-1 become
                // '?' with the default replacement fallback. A null text throws from the Length
                // check above.
                ascText = System.Text.Encoding.GetEncoding(28591).GetBytes(text);

                for (i = 0; i < ascText.Length; i++)
                {
                    // Maps accented Latin-1 letters to the display's codes or to plain letters; Ä
                    // and ä share one display code, so Ä reads back as ä, and È becomes a plain E.
                    switch (ascText[i])
                    {
                        // caps
                        case 0xC0:
                        case 0xC1:
                        case 0xC4:          // Ä
                        case 0xE4:          // ä
                            ascText[i] = 0xE1;
                            break;
                        case 0xC8:
                        case 0xC9:
                        case 0xCA:
                            ascText[i] = 0x45;
                            break;
                        case 0xCC:
                        case 0xCD:
                            ascText[i] = 0x49;
                            break;
                        case 0xD6:          // Ö
                        case 0xF6:          // ö
                            ascText[i] = 0xEF;
                            break;
                        case 0xDC:          // Ü
                        case 0xFC:          // ü
                            ascText[i] = 0xF5;
                            break;
                        case 0xDF:          // ß
                            ascText[i] = 0xE2;
                            break;
                        case 0xB5:          // µ
                            ascText[i] = 0xE4;
                            break;
                        // lower cases
                        case 0xE8:
                        case 0xE9:
                            ascText[i] = 0x65;
                            break;
                        case 0xEC:
                        case 0xED:
                            ascText[i] = 0x69;
                            break;
                        case 0xF2:
                        case 0xF3:
                            ascText[i] = 0x6F;
                            break;
                        default:
                            break;
                    }

                }

                // Length equals the padded text length, the given length or more.
                return ascText;
            }
            // setName()
        }
        // class NamesData

        public class UserScreensData : baseFunctions
        {
            /// <summary>
            /// Report id of the user screens report, which is both read and written.
            /// </summary>
            private const byte m_reportId = 0x0b;
            public byte reportId
            {
                get { return m_reportId; }
            }

            /// <summary>
            /// Four screens of two lines each, 21 bytes per line; ConvertToReport sends the last
            /// byte of each as 0.
            /// </summary>
            private byte[] m_scr1Line1 = new byte[21];
            private byte[] m_scr1Line2 = new byte[21];
            private byte[] m_scr2Line1 = new byte[21];
            private byte[] m_scr2Line2 = new byte[21];
            private byte[] m_scr3Line1 = new byte[21];
            private byte[] m_scr3Line2 = new byte[21];
            private byte[] m_scr4Line1 = new byte[21];
            private byte[] m_scr4Line2 = new byte[21];

            public string[] userScreens
            {
                get
                {
                    string[] data = new string[8];

                    data[0] = getName(m_scr1Line1);
                    data[1] = getName(m_scr1Line2);
                    data[2] = getName(m_scr2Line1);
                    data[3] = getName(m_scr2Line2);
                    data[4] = getName(m_scr3Line1);
                    data[5] = getName(m_scr3Line2);
                    data[6] = getName(m_scr4Line1);
                    data[7] = getName(m_scr4Line2);

                    return data;
                }
                set
                {
                    string[] data = value;

                    m_scr1Line1 = setName(data[0], 21);
                    m_scr1Line2 = setName(data[1], 21);
                    m_scr2Line1 = setName(data[2], 21);
                    m_scr2Line2 = setName(data[3], 21);
                    m_scr3Line1 = setName(data[4], 21);
                    m_scr3Line2 = setName(data[5], 21);
                    m_scr4Line1 = setName(data[6], 21);
                    m_scr4Line2 = setName(data[7], 21);
                }
            }

            /// <summary>
            /// Parses report 0x0b into eight 21-byte lines, 168 bytes after the id.
            /// </summary>
            public Boolean ConvertReportData(byte[] dataBuffer)
            {
                Boolean success = false;

                if (dataBuffer == null) return false;

                if (dataBuffer[0] != reportId) return false;

                try
                {
                    int j = 0;
                    int p = 0;

                    TranslationFunctions.GetByte(dataBuffer, ref p);                                            //Info again

                    // Fresh arrays restore the 21-byte length after setters that may have stored
                    // longer lines; on a failed read the unread tails stay zero.
                    m_scr1Line1 = new byte[21];
                    m_scr1Line2 = new byte[21];
                    m_scr2Line1 = new byte[21];
                    m_scr2Line2 = new byte[21];
                    m_scr3Line1 = new byte[21];
                    m_scr3Line2 = new byte[21];
                    m_scr4Line1 = new byte[21];
                    m_scr4Line2 = new byte[21];

                    for (j = 0; j < 21; j++)
                    {
                        m_scr1Line1[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 21; j++)
                    {
                        m_scr1Line2[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 21; j++)
                    {
                        m_scr2Line1[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 21; j++)
                    {
                        m_scr2Line2[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 21; j++)
                    {
                        m_scr3Line1[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 21; j++)
                    {
                        m_scr3Line2[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 21; j++)
                    {
                        m_scr4Line1[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    for (j = 0; j < 21; j++)
                    {
                        m_scr4Line2[j] = TranslationFunctions.GetByte(dataBuffer, ref p);
                    }

                    success = true;
                }
                catch
                {
                    success = false;
                }

                return success;
            }
            // ConvertReportData()

            public byte[] ConvertToReport()
            {
                byte[] dataBuffer = new byte[255];
                Int32 p = 0;

                try
                {
                    TranslationFunctions.AddByte(ref dataBuffer, m_reportId, ref p);

                    // Twenty text bytes and the zero below fill each 21-byte line slot, for 1 + 8
                    // * 21 = 169 bytes in all.
                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr1Line1[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr1Line2[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr2Line1[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr2Line2[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr3Line1[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr3Line2[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr4Line1[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);

                    for (int i = 0; i < 20; i++)
                    {
                        TranslationFunctions.AddByte(ref dataBuffer, m_scr4Line2[i], ref p);
                    }

                    TranslationFunctions.AddByte(ref dataBuffer, 0, ref p);
                }
                catch
                {
                    dataBuffer = null;
                }

                return dataBuffer;
            }
            // ConvertToReport()

            private string getName(byte[] buffer)
            {
                string linename = "";
                buffer = (byte[])buffer.Clone();

                for (int i = 0; i < buffer.Length; i++)
                {
                    // Translation back to Latin-1 works as in NamesData.getName, on a copy of the
                    // stored line array.
                    switch (buffer[i])
                    {
                        case 0x00:
                            buffer[i] = 0x20;
                            break;
                        case 0xF5:          // ü
                            buffer[i] = 0xFC;
                            break;
                        case 0xE1:          // ä
                            buffer[i] = 0xE4;
                            break;
                        case 0xEF:          // ö
                            buffer[i] = 0xF6;
                            break;
                        case 0xE2:          // ß
                            buffer[i] = 0xDF;
                            break;
                        case 0xE4:          // µ
                            buffer[i] = 0xB5;
                            break;
                        default:
                            break;
                    }

                }

                // One char per byte, so each line string is 21 chars long including trailing
                // spaces.
                linename = System.Text.Encoding.GetEncoding(28591).GetString(buffer);

                return linename;
            }
            // getName()


            /// <summary>
            /// Converts a string into display characters, padded to the given length
            /// </summary>
            /// <param name="text">String Text convertieren</param>
            /// <param name="lenght">max leange</param>
            /// <returns>Umgewandelter byte-Array</returns>
            private byte[] setName(string text, int lenght)
            {
                byte[] ascText = null;
                int i;

                // Pads to 21 chars for screen lines; longer text is kept whole, and
                // ConvertToReport sends only its first 20 bytes.
                if (text.Length < lenght)
                {
                    text = text + new string(' ', lenght - text.Length);
                }

                // Characters outside Latin-1 become '?' with the default replacement fallback; a
                // null text throws from the Length check above.
                ascText = System.Text.Encoding.GetEncoding(28591).GetBytes(text);

                for (i = 0; i < ascText.Length; i++)
                {
                    // Uses the same letter mapping as NamesData.setName, so screen text and names
                    // round-trip the same way.
                    switch (ascText[i])
                    {
                        // caps
                        case 0xC0:
                        case 0xC1:
                        case 0xC4:          // Ä
                        case 0xE4:          // ä
                            ascText[i] = 0xE1;
                            break;
                        case 0xC8:
                        case 0xC9:
                        case 0xCA:
                            ascText[i] = 0x45;
                            break;
                        case 0xCC:
                        case 0xCD:
                            ascText[i] = 0x49;
                            break;
                        case 0xD6:          // Ö
                        case 0xF6:          // ö
                            ascText[i] = 0xEF;
                            break;
                        case 0xDC:          // Ü
                        case 0xFC:          // ü
                            ascText[i] = 0xF5;
                            break;
                        case 0xDF:          // ß
                            ascText[i] = 0xE2;
                            break;
                        case 0xB5:          // µ
                            ascText[i] = 0xE4;
                            break;
                        // lower cases
                        case 0xE8:
                        case 0xE9:
                            ascText[i] = 0x65;
                            break;
                        case 0xEC:
                        case 0xED:
                            ascText[i] = 0x69;
                            break;
                        case 0xF2:
                        case 0xF3:
                            ascText[i] = 0x6F;
                            break;
                        default:
                            break;
                    }

                }

                // Length equals the padded text length, 21 or more.
                return ascText;
            }
            // setName()
        }
        // class UserScreensData
    }
}
