/*
 * Encrypts and decrypts strings with Triple DES using a computed 8-byte IV, produces SHA-1 hex
 * digests, and builds an order-dependent signature from two 64-bit shift registers. DoEncrypt
 * appends a looked-up suffix and returns Base64, and DoDecrypt trims ten characters. Each
 * Signature.Add mutates the registers, so Sum depends on the values added and their order.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Text;

namespace LibTelmeLio.Utility
{
    public class Encrypt
    {
        /// <summary>
        /// Filled once by GetEntropy and shared by every instance as the Triple DES IV.
        /// </summary>
        static byte[] entropy;

        private string _Key;
        public string Key
        {
            set { _Key = value; }
            get { return _Key; }
        }

        /// <summary>
        /// Runs 722 XOR passes over eight seed words, then takes one shifted byte from each word,
        /// giving the 8 bytes Triple DES needs as an IV.
        /// </summary>
        static byte[] GetEntropy()
        {
            if (entropy == null)
            {
                int[] x = { 0x11111111, 0x22222222, 0x33333333, 0x44444444, 0x55555555, 0x66666666, 0x77777777, 0x12345678 };
                int loops = 1 + 7 * 103;
                for (int i = 0; i < loops; i++)
                {
                    // Each pass XORs slot i mod 8 with slot (i*i/11) mod 8; for i = 5, 25/11 = 2,
                    // so x[5] ^= x[2].
                    x[i % x.Length] ^= x[(i * i / 11) % x.Length];
                }
                entropy = new byte[]
                {
                    (byte)(x[0] >> 16),
                    (byte)(x[7] >> 17),
                    (byte)(x[4] >> 18),
                    (byte)(x[6] >> 19),
                    (byte)(x[2] >> 20),
                    (byte)(x[3] >> 21),
                    (byte)(x[5] >> 11),
                    (byte)(x[1] >> 13)
                };
            }

            return entropy;
        }

        public Encrypt()
        {
            this.Key = ReaderState.l(-978358049);
        }
        public Encrypt(string key)
        {
            this.Key = key;
        }

        /// <summary>
        /// The UTF-8 bytes of Key must be a valid Triple DES key length (16 or 24 bytes), or
        /// CreateEncryptor throws.
        /// </summary>
        public string DoEncrypt(string target)
        {
            string plainText = target + ReaderState.l(-978358032);
            var encryptedBytes = string.Empty;

            var bytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            var key = System.Text.Encoding.UTF8.GetBytes(Key);
            var entropy = GetEntropy();

            using (var tripleDesCryptoServiceProvider = new TripleDESCryptoServiceProvider())
            {
                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, tripleDesCryptoServiceProvider.CreateEncryptor(key, entropy), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(bytes, 0, bytes.Length);
                        // Closing the CryptoStream flushes the final padded block into
                        // memoryStream, so ToArray must come after it.
                        cryptoStream.Close();
                        encryptedBytes = Convert.ToBase64String(memoryStream.ToArray());
                        memoryStream.Close();
                    }
                }
            }


            return encryptedBytes;
        }
        /// <summary>
        /// Expects Base64 text from DoEncrypt made with the same Key; malformed Base64 throws
        /// FormatException.
        /// </summary>
        public string DoDecrypt(string target)
        {
            string plainText = string.Empty;

            var bytes = Convert.FromBase64String(target);
            var key = System.Text.Encoding.UTF8.GetBytes(Key);
            var entropy = GetEntropy();

            using(var tripleDesCryptoServiceProvider = new TripleDESCryptoServiceProvider())
            {
                using(var memoryStream = new MemoryStream())
                {
                    using(var cryptoStream = new CryptoStream(memoryStream, tripleDesCryptoServiceProvider.CreateDecryptor(key, entropy), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(bytes, 0, bytes.Length);
                        cryptoStream.Close();
                        plainText = System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
                        memoryStream.Close();
                    }
                }
            }

            // Drops the last ten characters; decrypted text shorter than ten characters makes
            // Substring throw.
            return plainText.Substring(0, plainText.Length - 10);
        }

        /// <summary>
        /// Uses the key set by the parameterless constructor, as RunDecrypt does, so the two
        /// reverse each other.
        /// </summary>
        public static string RunEncrypt(string target)
        {
            Encrypt encrypt = new Encrypt();
            return encrypt.DoEncrypt(target);
        }
        public static string RunDecrypt(string target)
        {
            Encrypt encrypt = new Encrypt();
            return encrypt.DoDecrypt(target);
        }
    }

    public class HashDigest
    {
        public HashDigest()
        {
        }

        public static string GetDigest(string value)
        {
            return GetDigest(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// SHA-1 gives 20 bytes; BitConverter renders them as separated uppercase pairs, which are
        /// lowered and stripped of every occurrence of the looked-up string.
        /// </summary>
        public static string GetDigest(byte[] value)
        {
            var sha = SHA1.Create();
            var hash = sha.ComputeHash(value);
            return BitConverter.ToString(hash).ToLower().Replace(ReaderState.l(-978358057), string.Empty);
        }
    }

    public class Signature
    {
        UInt64 _Init0 = 3112039945609631490UL, _Init1 = 1295568093593892241UL;

        public Signature()
        {
        }
        public Signature(UInt64 init0, UInt64 init1)
        {
            _Init0 = init0;
            _Init1 = init1;
        }

        /// <summary>
        /// Each step shifts right by one and sets bit 62 to the XOR of the two lowest bits, so bit
        /// 63 is clear after any step. For _Init0 = 3, tap is 0 and the result is 1.
        /// </summary>
        void RotateBits(int loops)
        {
            for (int i = 0; i < loops; i++)
            {
                var tap = (((_Init0 & 2) >> 1) ^ (_Init0 & 1)) << 62;
                _Init0 = (_Init0 >> 1) | tap;
            }
        }

        void RotateBits2(int loops)
        {
            for (int i = 0; i < loops; i++)
            {
                var tap = (((_Init1 & 2) >> 1) ^ (_Init1 & 1)) << 62;
                _Init1 = (_Init1 >> 1) | tap;
            }
        }

        /// <summary>
        /// Sums the UTF-8 bytes plus one, steps _Init0 sum mod 119 times and _Init1 sum mod 221
        /// times, then swaps them when sum is a multiple of 7. For "A", sum is 66: 66 steps each,
        /// no swap.
        /// </summary>
        private void RotateBits(string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);

            int sum = 1;
            foreach (var b in data)
            {
                sum += b;
            }

            RotateBits(sum % 119);
            RotateBits2(sum % 221);

            if(sum % 7 == 0)
            {
                var temp = _Init0;
                _Init0 = _Init1;
                _Init1 = temp;
            }
        }

        /// <summary>
        /// A null value throws on ToString.
        /// </summary>
        public void Add(object value)
        {
            RotateBits(value.ToString());
        }

        public string Sum
        {
            get
            {
                // Formats both registers with a looked-up format string without changing them.
                return string.Format(ReaderState.l(-978358041), _Init0, _Init1);
            }
        }
    }
}
