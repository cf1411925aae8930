/*
 * Recovers text from a UTF-16 string by XOR-ing each 16-byte block of its bytes with two fixed
 * 16-byte keys, so each block yields eight characters.
 */
using System;
using System.Security.Cryptography;

namespace FKGeneratorJPK.Csharp
{
    class Decrypt
    {
        static byte[] Round(byte[] apA, byte[] apB, byte[] pe)
        {
            var a = apA;
            var b = apB;

            return MainCrypt.XorByte(MainCrypt.XorByte(a, b), pe);
        }

        public static string Decryption(string textToCrypt)
        {
            try
            {
                string result = "";
                byte[] ap = MainCrypt.GetBytes("LICENSE_KEY_A_16");
                byte[] aaP = MainCrypt.GetBytes("LICENSE_KEY_B_16");
                byte[] txt = MainCrypt.GetBytes(textToCrypt, false);

                // Only whole 16-byte blocks are read, so trailing bytes that do not fill a block
                // are dropped; for example, the last 4 of 36 bytes are ignored.
                for (int i = 0; i < txt.Length / 16; i++)
                {
                    byte[] pe = new byte[16];
                    Array.Copy(txt, i * 16, pe, 0, 16);

                    result += MainCrypt.GetString(Round(ap, aaP, pe), false);
                }

                return result;
            }
            catch(Exception ex)
            { throw ex; }
        }
    }
}
