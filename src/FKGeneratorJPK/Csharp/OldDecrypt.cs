/*
 * Decodes text in the older format, where each 32-character chunk becomes 32 bytes. Each chunk is
 * AES-decrypted with the SHA-256 hash of the first fixed key as the key and the XOR of both keys
 * as the IV. The plaintext is then XOR-ed with that IV again. Decrypt drives the chunks through
 * Round, which calls Decrypt_Aes.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;

namespace FKGeneratorJPK.Csharp
{
    public class OldDecrypt
    {
        public byte[][] DecriptionResult { get; set; }

        public static byte[] Decrypt_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            // AesManaged defaults to CBC mode with PKCS7 padding, so a 32-byte chunk decrypts to
            // between 16 and 31 bytes.
            using (AesManaged aesAlg = new AesManaged())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor();
                byte[] decrypted;

                try
                {
                    using (var msDecrypt = new MemoryStream())
                    {
                        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                        {
                            csDecrypt.Write(cipherText, 0, cipherText.Length);
                        }
                        decrypted = msDecrypt.ToArray();
                    }
                    return decrypted;
                }
                catch
                { }

                return new byte[1];
            }
        }

        static byte[] Round(byte[] apA, byte[] apB, byte[] pe)
        {
            SHA256Managed sha = new SHA256Managed();
            var a = apA;
            var b = apB;

            var res1 = sha.ComputeHash(a);
            var res2 = MainCrypt.XorByte(a, b);
            var res3 = Decrypt_Aes(pe, res1, res2);

            // XorByte needs equal lengths, so only a chunk that decrypts to exactly 16 bytes
            // combines with the 16-byte IV; any other length throws to the caller.
            return MainCrypt.XorByte(res2, res3);
        }

        public static string Decrypt(string textToCrypt)
        {
            string result = "";
            byte[] ap = MainCrypt.GetBytes("LICENSE_KEY_A_16");
            byte[] aaP = MainCrypt.GetBytes("LICENSE_KEY_B_16");

            for (int i = 0; i < textToCrypt.Length / 32; i++)
            {
                byte[] pe = MainCrypt.GetBytes(textToCrypt.Substring(i * 32, 32));
                result += MainCrypt.GetString(Round(ap, aaP, pe));
            }

            return result;
        }
    }
}
