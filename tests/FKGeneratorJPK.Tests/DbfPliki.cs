/*
 * Writes DBF files in the dBase III layout that DbfFile reads: Firma writes one company's five
 * tables, Konto and Zapis shape rows, and Zapisz lays out the header, fields and records.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FKGeneratorJPK.Tests
{
    /// <summary>
    /// Writes the FK program's DBF files as dBase III tables of character fields. Each character
    /// is written as the byte of its code (Latin-1), so "\u0098" stands for the byte 0x98.
    /// </summary>
    static class DbfPliki
    {
        /// <summary>
        /// Writes one company into the folder FIRMA under a new program folder, which it returns.
        /// The period of the tests is March to May 2024.
        /// </summary>
        public static string Firma(string nazwa = "FIRMA SP. Z O.O.", string miasto = "12-345 MIASTO",
                                   string zamkniecie = "20240531", string klucz = "NASZE_DANE")
        {
            // A random folder per call keeps tests apart; nothing here deletes it.
            string program = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string firma = Path.Combine(program, "FIRMA");
            Directory.CreateDirectory(firma);
            Zapisz(Path.Combine(firma, "INST_FK.DBF"), new[] { "1", nazwa, "123-456-78-90", "", "", "", zamkniecie });
            Zapisz(Path.Combine(firma, "KONTRA.DBF"), new[] { "KLIENT", "", "UL. NOWOWIEJSKA 12", "00-001 GDZIES" },
                   new[] { klucz, "", "UL. LIPOWA 5/3", miasto });
            Zapisz(Path.Combine(firma, "PLAN_KO.DBF"), Konto("201", "Rozrachunki", "7:5.00"),
                   Konto("201-01", "Odbiorca", "7:1000.00 14:250.50 26:100.00 27:250.50 36:999.00"),
                   Konto("401", "Zuzycie", "12:100.00 14:250.50"));
            // The first two rows fall before the test period and the last three inside it;
            // documents 1 and 2 book 100.00 and 250.50 on both sides.
            Zapisz(Path.Combine(firma, "DZIENNIK.DBF"),
                   Zapis("401", "FV", "1", "20240210", "Luty", "100.00", "0.00", ""),
                   Zapis("201-01", "FV", "1", "20240210", "Luty", "0.00", "100.00", ""),
                   Zapis("401", "FV", "2", "20240315", "Marzec", "250.50", "0.00", ""),
                   Zapis("201-01", "FV", "2", "20240315", "", "0.00", "250.50", ""),
                   Zapis("201-01", "WB", "7", "20240420", "Zaplata", "250.50", "0.00", "JK"));
            Zapisz(Path.Combine(firma, "SL_DOW.DBF"), new[] { "FV", "Faktura VAT" }, new[] { "WB", "Wyciag bankowy" });
            return program;
        }

        /// <summary>
        /// A PLAN_KO row; kwoty sets columns as "column:amount" pairs.
        /// </summary>
        public static string[] Konto(string kod, string nazwa, string kwoty)
        {
            // 37 columns so indexes up to 36 fit; "7:5.00" sets row[7] to "5.00", and kwoty must
            // hold at least one pair, since an empty string has no part after ':'.
            string[] row = Enumerable.Repeat("", 37).ToArray();
            row[0] = kod;
            row[1] = nazwa;
            foreach (string kwota in kwoty.Split(' '))
                row[int.Parse(kwota.Split(':')[0])] = kwota.Split(':')[1];
            return row;
        }

        static string[] Zapis(string konto, string klucz, string nr, string data, string opis, string winien, string ma,
                              string operatorKod)
        {
            return new[] { "1", konto, klucz, nr, "", data, opis, "", winien, ma, "", operatorKod };
        }

        public static void Zapisz(string path, params string[][] rows)
        {
            int columns = rows.Max(r => r.Length);
            // Each width is the longest value in its column, at least 1; SL_DOW's second column,
            // with "Faktura VAT" and "Wyciag bankowy", gets 14.
            int[] widths = Enumerable.Range(0, columns)
                                     .Select(c => Math.Max(1, rows.Max(r => c < r.Length ? r[c].Length : 0)))
                                     .ToArray();
            Encoding latin1 = Encoding.GetEncoding(28591);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { 3, 124, 1, 1 });
                // The record count as a little-endian int at offset 4, where DbfFile.Open reads
                // it.
                w.Write(rows.Length);
                // A 32-byte header, 32 bytes per field and the 0x0D byte: two columns give 97.
                w.Write((ushort)(32 + 32 * columns + 1));
                // One deletion-flag byte plus the widths: SL_DOW gives 1 + 2 + 14 = 17.
                w.Write((ushort)(1 + widths.Sum()));
                // Fills the header to 32 bytes: 4 + 4 + 2 + 2 + 20.
                w.Write(new byte[20]);
                for (int c = 0; c < columns; c++)
                {
                    w.Write(latin1.GetBytes(("F" + c).PadRight(11, '\0')));
                    w.Write((byte)'C');
                    w.Write(new byte[4]);
                    // The length byte follows 11 name bytes, the type and 4 bytes, at offset 16,
                    // which DbfFile reads as descriptor[15] after taking the first byte apart.
                    w.Write((byte)widths[c]);
                    w.Write(new byte[15]);
                }
                w.Write((byte)0x0D);
                foreach (string[] row in rows)
                {
                    // A space marks the record as not deleted.
                    w.Write((byte)' ');
                    for (int c = 0; c < columns; c++)
                        w.Write(latin1.GetBytes((c < row.Length ? row[c] : "").PadRight(widths[c])));
                }
                // The end-of-file byte follows the last record and is not one of the RecordCount
                // records.
                w.Write((byte)0x1A);
            }
        }
    }
}
