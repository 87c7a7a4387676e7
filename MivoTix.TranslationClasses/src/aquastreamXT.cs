/*
 * Prepares firmware updates for the pump. FlashGetFirmwareData reads an encrypted image from disk
 * through FlashDecryptFirmware, which checks the file size, decrypts with the supplied key and IV,
 * and compares a SHA-512 hash. It then cuts the verified plaintext into 70-byte packets, each
 * carrying an offset and a checksum. The three other Flash methods build fixed 5-byte command
 * buffers that differ only in their first byte. The partial class also holds one shared instance
 * of each nested report converter, and the Reports enum supplies the report ID that each converter
 * writes as byte 0 and checks on input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;

namespace MivoTix.TranslationClasses
{
    public partial class aquastreamXt
    {
        public TranslationFunctions.DataChangeCheck dataChange = new TranslationFunctions.DataChangeCheck();
        /// <summary>
        /// These instances keep the values that ConvertReportData fills and ConvertToReport sends.
        /// A report read into one of them can therefore be edited and written back from the same
        /// object.
        /// </summary>
        public PumpEvent pEvent = new PumpEvent();
        public SensorSettings sensSettings = new SensorSettings();
        public PumpData pData = new PumpData();
        public PumpKeys pKeys = new PumpKeys();
        public AquastreamSettings pSettings = new AquastreamSettings();

        /// <summary>
        /// The values are the report IDs checked and written at index 0 by the nested converters.
        /// They are single codes, not bit masks: PumpAdvanced | PumpEventReport gives 3, which is
        /// SensorSettingsData.
        /// </summary>
        [Flags()]
        public enum Reports : byte
        {
            PumpAdvanced = 0x1,
            PumpEventReport = 0x2,
            SensorSettingsData = 0x3,
            PumpDataTransfer = 0x4,
            Keys = 0x5,
            aquastreamSettings = 0x6,
        }

        /// <summary>
        /// Builds a 5-byte command with 0x14 at index 0 and the other four bytes zero.
        /// FlashDeleteLastPage and FlashCopyBootloaderInfos use the same layout with 0x11 and 0x13.
        /// </summary>
        public byte[] FlashJumpToApplication()
        {
            byte[] outBuffer = null;
            outBuffer = new byte[5];

            outBuffer[0] = 0x14;

            return outBuffer;
        }

        public byte[] FlashDeleteLastPage()
        {
            byte[] outBuffer = null;
            outBuffer = new byte[5];

            outBuffer[0] = 0x11;

            return outBuffer;


        }

        public byte[] FlashCopyBootloaderInfos()
        {
            byte[] outBuffer = null;
            outBuffer = new byte[5];

            outBuffer[0] = 0x13;

            return outBuffer;
        }

        /// <summary>
        /// Returns null when decryption or hash verification fails. Otherwise FlashDecryptFirmware
        /// always returns its fixed 7168-byte buffer, so the list always holds 112 packets. Chunks
        /// beyond the end of the file's data carry zero bytes.
        /// </summary>
        public List<byte[]> FlashGetFirmwareData(string firmwareFile, byte[] iv, byte[] key)
        {
            List<byte[]> firmwareData = new List<byte[]>();
            byte[] decrytedFirmware = null;

            decrytedFirmware = FlashDecryptFirmware(firmwareFile, iv, key);
            if (decrytedFirmware == null)
            {
                return null;
            }

            // Check Firmware and create a list of chunks to send
            int chunkCount = decrytedFirmware.Length / 64;
            // The buffer is 7168 = 112 × 64 bytes long, so the integer division leaves no partial
            // chunk to drop.
            for (int i = 0; i < chunkCount; i++)
            {

                byte[] outBuffer = null;
                outBuffer = new byte[70];

                int checksum;
                int start;

                // This is the byte offset of the chunk in the image; chunk 5 starts at 320.
                start = (i * 64);

                // Packet layout: byte 0 is command 0x10, bytes 1 and 2 carry the offset (index 2
                // is start / 256, so 1 for offset 320), bytes 3 and 4 are zero, bytes 5 to 68 hold
                // the 64 data bytes, and byte 69 holds the checksum.
                outBuffer[0] = 0x10;
                outBuffer[2] = (byte)(start / 256);
                outBuffer[1] = (byte)(start - (start * 256));
                outBuffer[3] = 0;
                outBuffer[4] = 0;

                checksum = 0;
                // Keeps a running sum in 0..255. Both the previous sum and the new byte are at
                // most 255, so the total is at most 510, and one subtraction of 0x100 is always
                // enough.
                for (int j = 0; j < 64; j++)
                {
                    byte data;
                    data = decrytedFirmware[i * 64 + j];
                    checksum += data;
                    if (checksum > 0xFF)
                    {
                        checksum -= 0x100;
                    }
                    outBuffer[j + 5] = data;
                }

                // The sum modulo 256 is inverted. Example: 64 bytes of 0x01 sum to 0x40, which
                // becomes 0xBF.
                checksum ^= 0xFF;

                outBuffer[69] = (byte)checksum;

                firmwareData.Add(outBuffer);
            }

            return firmwareData;
        }

        /// <summary>
        /// Expects a 64-byte stored hash followed by at most 7168 bytes of ciphertext. It returns
        /// null on a bad size, a read error, a partial block or a hash mismatch, and otherwise
        /// returns the full 7168-byte buffer.
        /// </summary>
        private byte[] FlashDecryptFirmware(string firmwareFile, byte[] iv, byte[] key)
        {
            StreamReader fsr = new StreamReader(firmwareFile);       /* the Filename input from user as argument*/
            /* use a BinaryReader to read the fs*/
            BinaryReader br = new BinaryReader(fsr.BaseStream);
            FileInfo info = new FileInfo(firmwareFile);

            int i;
            int firmwareMaxLength = (1024 * 7);

            byte[] hash = null;
            byte[] cryptData = null;
            byte[] plainData = new byte[firmwareMaxLength];

            // A file shorter than 64 bytes gives a negative length. A file longer than 64 + 7168
            // bytes cannot fit the fixed plaintext buffer.
            long cryptLength = info.Length - 64;
            if (cryptLength < 0 || cryptLength > firmwareMaxLength)
            {
                br.Close();
                return null;
            }

            try
            {
                // read hash from file
                hash = br.ReadBytes(64);
                // read encrypted firmware from file
                cryptData = br.ReadBytes((int)cryptLength);
            }
            catch
            {
                return null;

            }
            finally
            {
                br.Close();
            }

            // ReadBytes returns fewer bytes than asked at the end of the stream, so both lengths
            // are checked again here.
            if (hash == null || hash.Length != 64 || cryptData == null || cryptData.Length != cryptLength)
            {
                return null;
            }

            // Uses the platform's default symmetric algorithm with a 256-bit key size. The key and
            // IV passed in must suit it, and CreateDecryptor throws on unsuitable sizes; that
            // exception is not caught here.
            SymmetricAlgorithm symmetricAlgorithm = SymmetricAlgorithm.Create();
            ICryptoTransform cryptoTransform = null;

            symmetricAlgorithm.KeySize = 256;
            // The image is stored without padding; with padding the decryptor would hold back the
            // last block for a final call.
            symmetricAlgorithm.Padding = PaddingMode.None;
            cryptoTransform = symmetricAlgorithm.CreateDecryptor(key, iv);
            // TransformBlock only takes whole blocks. With a 16-byte block, 7000 bytes of
            // ciphertext leave 8 over, and the method returns null.
            if (cryptoTransform.InputBlockSize <= 0 || (cryptData.Length % cryptoTransform.InputBlockSize) != 0)
            {
                return null;
            }
            // Fills only the first cryptData.Length bytes of plainData; the rest of the 7168 bytes
            // stays zero.
            cryptoTransform.TransformBlock(cryptData, 0, cryptData.Length, plainData, 0);

            SHA512Managed sha512 = new SHA512Managed();
            byte[] cmpHash = null;

            // calculate hash from decrypted firmware
            cmpHash = sha512.ComputeHash(plainData);

            // compair with received hash
            bool verify = true;
            // All 64 bytes of the SHA-512 result are compared, and any single difference rejects
            // the image.
            for (i = 0; i < cmpHash.Length; i++)
            {
                if (cmpHash[i] != hash[i])
                {
                    verify = false;
                }
            }

            // data is invalid
            if (verify == false)
            {
                return null;
            }

            return plainData;


        }
    }



}
