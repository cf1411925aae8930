using System;
using System.Globalization;
using System.Text;
using SocialExplorer.IO.FastDBF;

namespace Baza
{
    /// <summary>
    /// Reads the values of the FK program's DBF fields.
    /// </summary>
    public static class JPKBaza
    {
        /// <summary>
        /// A date field is stored as "yyyyMMdd". Text that is not a date throws.
        /// </summary>
        public static DateTime TworzDate(string s)
        {
            return DateTime.ParseExact(s.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A numeric field such as "  1234.56" has '.' as its decimal point. A blank field is 0.
        /// </summary>
        public static decimal GetDecimal(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return 0;
            return decimal.Parse(s.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the index of the first record whose column, trimmed, equals value, or -1 if none
        /// does.
        /// </summary>
        public static int GetIndex(DbfFile file, int column, string value)
        {
            var rec = new DbfRecord(file.Header);
            for (int i = 0; i < file.Header.RecordCount; i++)
            {
                file.Read(i, rec);
                if (rec[column].Trim() == value)
                    return i;
            }
            return -1;
        }

        public static void SizeDB(DbfFile file, ref int size)
        {
            size = file.Header.RecordCount;
        }

        /// <summary>
        /// The code page of the DBF files by its name in the settings. "Mazovia" has no .NET
        /// encoding of its own; any other name goes to Encoding.GetEncoding.
        /// </summary>
        public static Encoding GetEncoding(string name)
        {
            if (name == "Mazovia")
                return new MazoviaEncoding();
            return Encoding.GetEncoding(name);
        }
    }
}
