/*
 * Helpers for the license decoders: conversions between strings and bytes, either one byte per
 * character or UTF-16, a bitwise XOR of two byte arrays, and a weighted digit checksum.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FKGeneratorJPK.Csharp
{
    public class MainCrypt
    {
        public static byte[] GetBytes(string str, bool isAp = true)
        {
            try
            {
                // In the default mode each character must fit in one byte; a character above 255
                // makes Convert.ToByte throw, and the catch then returns a single zero byte.
                if (isAp)
                {
                    byte[] bytes = new byte[str.Length];
                    for (int i = 0; i < str.Length; i++)
                        bytes[i] = Convert.ToByte(str[i]);

                    return bytes;
                }
                else
                    return System.Text.Encoding.Unicode.GetBytes(str);
            }
            catch
            {
                return new byte[1];
            }
        }
       
        public static string GetString(byte[] bytes, bool isAp = true)
        {
            try
            {
                if (isAp)
                {
                    char[] chars = new char[bytes.Length];
                    int c = 0;

                    foreach (byte b in bytes)
                    {
                        chars[c] = Convert.ToChar(b);
                        c++;
                    }

                    return new string(chars);
                }
                else
                    return System.Text.Encoding.Unicode.GetString(bytes);
            }
            catch
            {
                return "";
            }
        }

        public static bool cyfrakontrolna(string s)
        {
            int iloczyn = 0;
            List<int> z = new List<int>()
                    {           6, 5, 7, 2, 3, 4, 5, 6, 7     };

            if (s.Length == z.Count + 1)
            {
                for (int i = 0; i < s.Length - 1; i++)
                    iloczyn += (z[i] * (s[i] - 48));

                // The weighted sum mod 11 must equal the last digit. For "1234567854" the sum is
                // 202 and 202 % 11 = 4, so it passes; a remainder of 10 never matches a single
                // digit.
                if (iloczyn % 11 == s[s.Length - 1] - 48)
                    return true;
            }
            return false;
        }

        public static byte[] XorByte(byte[] a, byte[] b)
        {
            // BitArray.Xor throws unless both arrays have the same length; 16 bytes give 128 bits,
            // and (128 - 1) / 8 + 1 = 16 output bytes.
            BitArray bAp = new BitArray(a);
            BitArray bAp2 = new BitArray(b);
            BitArray bFinal = bAp.Xor(bAp2);
            byte[] byteFinal = new byte[(bFinal.Length - 1) / 8 + 1];
            bFinal.CopyTo(byteFinal, 0);

            return byteFinal;
        }
    }
}
