using System.Text;

namespace Baza
{
    /// <summary>
    /// Mazovia, the Polish DOS code page of the FK program's DBF files. Bytes below 0x80 are ASCII;
    /// the Polish letters replace some of code page 437's high bytes, and the rest are as there.
    /// </summary>
    public class MazoviaEncoding : Encoding
    {
        /// <summary>
        /// The characters of bytes 0x80 to 0xFF, sixteen a line.
        /// </summary>
        const string Gorne = "ÇüéâäàąçêëèïîćÄĄ" + "ĘęłôöĆûùŚÖÜ¢Ł¥śƒ" + "ŹŻóÓńŃźż¿⌐¬½¼¡«»" + "░▒▓│┤╡╢╖╕╣║╗╝╜╛┐"
                             + "└┴┬├─┼╞╟╚╔╩╦╠═╬╧" + "╨╤╥╙╘╒╓╫╪┘┌█▄▌▐▀" + "αßΓπΣσµτΦΘΩδ∞φε∩" + "≡±≥≤⌠⌡÷≈°∙·√ⁿ²■\u00A0";

        public override int GetByteCount(char[] chars, int index, int count)
        {
            return count;
        }

        /// <summary>
        /// A character that the code page lacks becomes '?'.
        /// </summary>
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            for (int i = 0; i < charCount; i++)
            {
                char c = chars[charIndex + i];
                int gorny = Gorne.IndexOf(c);
                bytes[byteIndex + i] = c < 0x80 ? (byte)c : gorny >= 0 ? (byte)(0x80 + gorny) : (byte)'?';
            }
            return charCount;
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return count;
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            for (int i = 0; i < byteCount; i++)
            {
                byte b = bytes[byteIndex + i];
                chars[charIndex + i] = b < 0x80 ? (char)b : Gorne[b - 0x80];
            }
            return byteCount;
        }

        public override int GetMaxByteCount(int charCount)
        {
            return charCount;
        }

        public override int GetMaxCharCount(int byteCount)
        {
            return byteCount;
        }
    }
}
