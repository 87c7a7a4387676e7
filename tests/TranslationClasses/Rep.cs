using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Tests.TranslationClasses
{
    /// <summary>Builds a report field by field: U8 bytes, LE/BE integers of a given size.</summary>
    internal class Rep
    {
        internal static readonly Encoding Cp1252 = Encoding.GetEncoding(1252);
        readonly List<byte> b = new List<byte>();

        public Rep U8(params int[] v) { foreach (int x in v) b.Add((byte)x); return this; }
        public Rep LE(int size, params long[] v) { return Put(size, false, v); }
        public Rep BE(int size, params long[] v) { return Put(size, true, v); }
        public Rep Text(string s, int len) { b.AddRange(Cp1252.GetBytes(s.PadRight(len, '\0'))); return this; }

        Rep Put(int size, bool bigEndian, long[] v)
        {
            foreach (long x in v)
                for (int i = 0; i < size; i++)
                    b.Add((byte)(x >> (8 * (bigEndian ? size - 1 - i : i))));
            return this;
        }

        public byte[] Bytes(int len = 0)
        {
            byte[] r = new byte[Math.Max(len, b.Count)];
            b.CopyTo(r);
            return r;
        }

        /// <summary>The report as HidControl hands it over: one char per byte, code page 1252.</summary>
        public string Str() { return Cp1252.GetString(b.ToArray()); }

        /// <summary>A report of random bytes starting with the report id.</summary>
        internal static byte[] Random(byte id, int len)
        {
            byte[] r = new byte[len];
            new Random(len).NextBytes(r);
            r[0] = id;
            return r;
        }

        /// <summary>Decodes a random report, encodes it back and compares the first len bytes.</summary>
        internal static void RoundTrip(byte id, int len, Func<byte[], bool> decode, Func<byte[]> encode)
        {
            byte[] report = Random(id, len + 10);
            Assert.False(decode(Random((byte)(id + 1), len + 10)));
            Assert.True(decode(report));
            byte[] written = encode();
            Assert.Equal(Slice(report, len), Slice(written, len));
            Assert.All(Slice(written, written.Length, len), x => Assert.Equal(0, x));
        }

        internal static byte[] Slice(byte[] a, int end, int start = 0)
        {
            byte[] r = new byte[end - start];
            Array.Copy(a, start, r, 0, r.Length);
            return r;
        }

        /// <summary>
        /// A firmware file: SHA-512 of the 7 KiB image, then the image AES-256-CBC encrypted with
        /// the test's own key and iv, without padding.
        /// </summary>
        internal static string FirmwareFile(byte[] key, byte[] iv, out byte[] image)
        {
            image = new byte[7168];
            for (int i = 0; i < image.Length; i++) image[i] = (byte)(i * 7 + 3);
            Rijndael aes = Rijndael.Create();
            aes.Padding = PaddingMode.None;
            byte[] crypt = aes.CreateEncryptor(key, iv).TransformFinalBlock(image, 0, image.Length);
            string file = Path.GetTempFileName();
            using (FileStream f = File.Create(file))
            {
                f.Write(SHA512.Create().ComputeHash(image), 0, 64);
                f.Write(crypt, 0, crypt.Length);
            }
            return file;
        }

        /// <summary>Checks the flash frames: 0x10, address low/high, 0, 0, 64 bytes, inverted sum.</summary>
        internal static void CheckFrames(List<byte[]> frames, byte[] image)
        {
            Assert.Equal(112, frames.Count);
            foreach (int n in new[] { 0, 3, 100, 111 })
            {
                byte[] f = frames[n];
                Assert.Equal(70, f.Length);
                Assert.Equal(new byte[] { 0x10, (byte)(n * 64), (byte)(n * 64 >> 8), 0, 0 }, Slice(f, 5));
                Assert.Equal(Slice(image, n * 64 + 64, n * 64), Slice(f, 69, 5));
                int sum = 0;
                for (int i = 0; i < 64; i++) sum += image[n * 64 + i];
                Assert.Equal((byte)~sum, f[69]);
            }
        }
    }
}
