/*
 * Holds one company's bookkeeping data: its folder under the program folder, its system name, the
 * encoding of its DBF files and its closing date. Refresh reads that date from the first record of
 * INST_FK.DBF. When the date is missing or too early, Refresh falls back to ZamknieteMiesiace,
 * which takes the month of the last DZIENNIK.DBF entry. SetData copies another instance's fields,
 * and either SetData or the path constructor marks the object as filled.
 */
using Baza;
using SocialExplorer.IO.FastDBF;
using System;
using System.IO;
using System.Text;
using System.Windows;

namespace JPKGeneratorConfig
{
    public class Firma
    {
        /// <summary>
        /// Must be set before Refresh runs, since both DBF files are opened with this encoding.
        /// </summary>
        public Encoding Kodowanie;
        string sciezkaBazy = "";
        string nazwaSys = "";
        string sciezkaProgramu = "";
        bool empty = true;
        int podstawoweDane = -1;
        DateTime close;

        /// <summary>
        /// Ścieżka bazy firmy
        /// </summary>
        public string SciezkaFirmy
        {
            set { sciezkaBazy = value; }
            get { return sciezkaBazy; }
        }

        /// <summary>
        /// Nazwa systemowa firmy
        /// </summary>
        public string NazwaSystemowa
        {
            set { nazwaSys = value; }
            get { return nazwaSys; }
        }

        /// <summary>
        /// Czy nie utworzono żadnego obiektu firmy
        /// </summary>
        public bool IsEmpty
        {
            get { return empty; }
        }

        /// <summary>
        /// Data zamkniecia księgi podatkowej firmy
        /// </summary>
        public DateTime CloseDate
        {
            get { return close; }
            set { close = value; }
        }

        /// <summary>
        /// Index podstawowych danych firmy
        /// </summary>
        public int PodstawoweDane
        {
            set { podstawoweDane = value; }
            get { return podstawoweDane; }
        }

        /// <summary>
        /// Konstruktor posiadający ścieżkę programu
        /// </summary>
        /// <param name="p">Ścieżka folderu programu</param>
        public Firma(string p)
        {
            sciezkaProgramu = p;
            empty = false;
        }

        /// <summary>
        /// Pusty konstruktor - konieczne by xml zapisał i wczytał objekt
        /// </summary>
        public Firma() { }

        /// <summary>
        /// Odświeża datę w wybranym obiekcie firmy
        /// </summary>
        public void Refresh()
        {
            try
            {
                DbfFile file = new DbfFile(Kodowanie);
                try
                {
                    // The file path is built from the program folder, then the company folder,
                    // then the file name.
                    file.Open(System.IO.Path.Combine(System.IO.Path.Combine(sciezkaProgramu, sciezkaBazy),
                              "INST_FK.DBF"), FileMode.Open);
                    DbfRecord rec = new DbfRecord(file.Header);

                    file.Read(0, rec);
                    try
                    {
                        // Field 6 of the first record holds the date; if it cannot be turned into
                        // a date, the value becomes DateTime.MinValue.
                        close = Baza.JPKBaza.TworzDate(rec[6].Trim());
                    }
                    catch
                    { close = new DateTime(); }
                    // This check also catches MinValue from a failed parse, so any unreadable or
                    // early date is replaced by the journal-based one.
                    if (close < new DateTime(1950, 1, 1))
                        close = ZamknieteMiesiace();
                }
                catch (Exception ex)
                {
                    // An open or read error is shown to the user, and close keeps the value it had
                    // before if the failure came before the assignment.
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Błąd", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                finally
                {
                    // The outer catch also absorbs anything thrown while closing the file.
                    file.Close();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Ustawia informacje wybranego 
        /// </summary>
        /// <param name="temp">Obiekt z nowymi danymi </param>
        public void SetData(Firma temp)
        {
            sciezkaProgramu = temp.sciezkaProgramu;
            sciezkaBazy = temp.sciezkaBazy;
            nazwaSys = temp.nazwaSys;
            Kodowanie = temp.Kodowanie;
            podstawoweDane = temp.podstawoweDane;
            close = temp.close;

            empty = false;
        }

        DateTime ZamknieteMiesiace()
        {
            DateTime Res = new DateTime();

            DbfFile file = new DbfFile(Kodowanie);
            try
            {
                file.Open(System.IO.Path.Combine(System.IO.Path.Combine(sciezkaProgramu, sciezkaBazy),
                          "DZIENNIK.DBF"), FileMode.Open);
                DbfRecord rec = new DbfRecord(file.Header);

                if (file.Header.RecordCount > 0)
                {
                    // Only the last record is read, and its field 5 gives the date.
                    file.Read(file.Header.RecordCount - 1, rec);
                    Res = JPKBaza.TworzDate(rec[5].Trim());
                    // The date moves to the last day of its month, so any day in February of a
                    // leap year becomes the 29th.
                    Res = new DateTime(Res.Year, Res.Month, DateTime.DaysInMonth(Res.Year, Res.Month));
                }
            }
            catch { }
            finally { file.Close(); }
            // Returns DateTime.MinValue when the journal is empty or cannot be read.
            return Res;
        }
    }
}
