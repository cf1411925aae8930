/*
 * Builds a JPK object from DBF tables in the folder DbPathField and serializes it into the Xml
 * string. Callers set the period dates, encoding, folder, office code and submission purpose, and
 * assign an instance to Jpk, before calling Create. Create rejects a closed date before 1950, then
 * fills the header, the balance list from PLAN_KO.DBF, and the journal and postings from
 * DZIENNIK.DBF, and then serializes. CreateDziennik adds the control-record totals into instance
 * fields that only the constructor resets, so a second Create on the same object adds onto the
 * earlier totals. Progress is reported through the BackgroundWorker, which must have progress
 * reporting enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Baza;
using FKGeneratorJPK.Csharp;
using SocialExplorer.IO.FastDBF;

namespace JPKGeneratorKR
{
    internal class JPKKsiegiRachunkowe
    {
        public string Xml { get; set; }

        private DateTime dateFromField;
        private DateTime dateToField;
        public JPK Jpk
        {
            get { return jpkField; }
            set { jpkField = value; }
        }

        public DateTime DateFromField
        {
            get { return dateFromField; }
            set { dateFromField = value; }
        }
        public DateTime DateToField
        {
            get { return dateToField; }
            set { dateToField = value; }
        }

        public Encoding Kodowanie
        {
            get { return kodowanie; }
            set { kodowanie = value; }
        }

        public string DbPathField
        {
            get { return dbPathField; }
            set { dbPathField = value; }
        }

        public TKodUS Kodus
        {
            get { return kodus; }
            set { kodus = value; }
        }

        public sbyte CelZlozeniaField
        {
            get { return celZlozeniaField; }
            set { celZlozeniaField = value; }
        }

        JPK jpkField;
        sbyte celZlozeniaField;

        /// <summary>
        /// Maps codes to names. Start seeds it with group digits 0 to 8, and Getkategorie adds
        /// every chart account code not already present. CreateJPKZoiS looks up group, category and
        /// subcategory names here.
        /// </summary>
        SortedDictionary<String, String> zespolyField;

        Encoding kodowanie;

        /// <summary>
        /// Running totals for the two control records: CreateDziennik increments them and Jpkinit
        /// copies them out.
        /// </summary>
        int LiczbaWierszyDziennikaField;
        decimal SumaKwotOperacjiField;
        int LiczbaWireszyZapisuKontField;
        decimal SumaKwotOperacjiMaField;
        decimal SumaKwotOperacjiWinienField;
        String dbPathField;
        /// <summary>
        /// Row counts passed by ref to JPKBaza.SizeDB and used as progress denominators.
        /// </summary>
        int planKontSizeField;
        int dziennikSizeField;

        private TKodUS kodus;

        public JPKKsiegiRachunkowe()
        {
            Start();
        }

        private void Start()
        {
            LiczbaWierszyDziennikaField = 0;
            SumaKwotOperacjiField = 0;
            LiczbaWireszyZapisuKontField = 0;
            SumaKwotOperacjiMaField = 0;
            SumaKwotOperacjiWinienField = 0;
            // Seeds names for the nine single-digit group codes. Getkategorie never overwrites an
            // existing key, so a chart account coded "0" to "8" keeps this placeholder name.
            zespolyField = new SortedDictionary<string, string>
                {
                    { "0", "Zespół 0" },
                    { "1", "Zespół 1" },
                    { "2", "Zespół 2" },
                    { "3", "Zespół 3" },
                    { "4", "Zespół 4" },
                    { "5", "Zespół 5" },
                    { "6", "Zespół 6" },
                    { "7", "Zespół 7" },
                    { "8", "Zespół 8" }
                };
        }


        public void Create(BackgroundWorker worker, DateTime closedDate)
        {
            // A closed date before 1950 counts as no closed period (the default DateTime is one
            // such value) and stops the run before any table is read.
            if (closedDate < new DateTime(1950, 1, 1))
            {
                throw new Exception("Przed wygenerowaniem Jednolitego Pliku Kontrolnego zamknij"
                                    + " okres obrachunkowy dla którego ma być on policzony");
            }
            // Jpkinit assigns properties on jpkField, so Jpk must already hold an instance.
            // Podmiot1 is left as the caller set it.
            Jpkinit(ref jpkField, worker);
            CreateXLS();
        }

        public void CreateXLS()
        {
            try
            {
                using (var stw = new StringWriter())
                {
                    XmlSerializerNamespaces ns = NameSpaces.XmlSerializerNamespaces;
                    // The second argument sets the serializer's default namespace. The ns passed
                    // to Serialize supplies the prefixes declared on the root element.
                    var wr = new XmlSerializer(typeof (JPK), @"http://jpk.mf.gov.pl/wzor/2016/03/09/03091/");
                    wr.Serialize(stw, Jpk, ns);
                    // StringWriter reports UTF-16, so the XML declaration in Xml names utf-16
                    // whatever Kodowanie is.
                    Xml = stw.ToString();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void Jpkinit(ref JPK jpk, BackgroundWorker worker)
        {
            try
            {
                worker.ReportProgress(0, String.Format("Generowanie nagłówka"));
                jpk.Naglowek = CreateNaglowek();
                worker.ReportProgress(1, String.Format("Generowanie zestawienia obrotów i sald"));
                // CreateJPKZoiS also loads zespolyField through Getkategorie and reports its own
                // percentages, so the bar runs up to 100 and then restarts at 0 for the journal
                // step.
                jpk.ZOiS = CreateJPKZoiS(worker);

                var dziennik = new List<JPKDziennik>();
                var kontoZapis = new List<JPKKontoZapis>();
                worker.ReportProgress(0, String.Format("Przetwarzanie danych z dziennika"));
                CreateDziennik(worker, ref dziennik, ref kontoZapis);

                jpk.Dziennik = dziennik.ToArray();
                // The control records are built after CreateDziennik so that the counters hold
                // their final values; the row count is stored as a string.
                jpk.DziennikCtrl = new JPKDziennikCtrl()
                                       {
                                           LiczbaWierszyDziennika = LiczbaWierszyDziennikaField.ToString(),
                                           SumaKwotOperacji = SumaKwotOperacjiField
                                       };
                jpk.KontoZapis = kontoZapis.ToArray();
                jpk.KontoZapisCtrl = new JPKKontoZapisCtrl()
                                         {
                                             LiczbaWierszyKontoZapisj = LiczbaWireszyZapisuKontField.ToString(),
                                             SumaMa = SumaKwotOperacjiMaField,
                                             SumaWinien = SumaKwotOperacjiWinienField
                                         };

                worker.ReportProgress(100, String.Format("Jednolity plik kontrolny został wygenerowany."));
            }
            catch (Exception ex)
            {
                // On failure the bar is set to 100 with a failure message, and then the exception
                // goes on to the caller.
                worker.ReportProgress(100, String.Format("Jednolity plik kontrolny NIE został wygenerowany."));
                throw ex;
            }
        }

        /// <summary>
        /// DataWytworzeniaJPK takes DateTime.Now here, replacing the Today default of TNaglowek, so
        /// it carries the time of generation.
        /// </summary>
        private TNaglowek CreateNaglowek()
        {
            return new TNaglowek
            {
                KodFormularza = new TNaglowekKodFormularza(),
                WariantFormularza = 1,
                CelZlozenia = CelZlozeniaField,
                DataWytworzeniaJPK = DateTime.Now,
                DataOd = DateFromField,
                DataDo = DateToField,
                DomyslnyKodWaluty = currCode_Type.PLN,
                KodUrzedu = Kodus, 
            };
        }

        /// <summary>
        /// Reads the tax id and full name from the first record of INST_FK.DBF. It then reads the
        /// address from the KONTRA.DBF record that JPKBaza.GetIndex finds for NASZE_DANE. Either
        /// failure is rethrown with a prefix that names which part failed.
        /// </summary>
        public JPKPodmiot1 CreatePodmiot1()
        {
            var p = new JPKPodmiot1() {IdentyfikatorPodmiotu = new TIdentyfikatorOsobyNiefizycznej()};

            var inst = new DbfFile(Kodowanie);
            try
            {
                inst.Open(Path.Combine(DbPathField, "INST_FK.DBF"), FileMode.Open);
                var instdes = new DbfRecord(inst.Header);
                inst.Read(0, instdes);
                // Column 2 goes through MainStatic.Getnip and column 1 is the name; both are
                // trimmed of DBF padding.
                p.IdentyfikatorPodmiotu.NIP = MainStatic.Getnip(instdes[2].Trim());
                p.IdentyfikatorPodmiotu.PelnaNazwa = instdes[1].Trim();
            }
            catch (Exception ex)
            {
                throw new Exception("createPodmiot1 NIP:\n" + ex.Message);
            }
            finally
            {
                // The same DbfFile object is closed here and reopened below on the second table.
                inst.Close();
            }

            try
            {
                inst.Open(Path.Combine(DbPathField, "KONTRA.DBF"), FileMode.Open);
                var dbfkdes = new DbfRecord(inst.Header);
                var pos = JPKBaza.GetIndex(inst, 0, "NASZE_DANE");
                inst.Read(pos, dbfkdes);
                string adres = dbfkdes[2].Trim();
                string miasto = dbfkdes[3].Trim();
                // The address is uppercased so the street prefix is removed whatever its case, for
                // example "ul. Długa 5/3" becomes "DŁUGA 5/3".
                adres = adres.ToUpper();
                if (adres.Contains("UL."))
                {
                    adres = adres.Replace("UL. ", "");
                    adres = adres.Replace("UL.", "");
                }
                // The address is split on single spaces: word 0 is the street, word 1 the house
                // number, and word 2, if present, the flat. A street name of two words shifts
                // these positions. An address of one word makes dane[1] throw, and that is
                // reported as an address error. The city column is split the same way, for example
                // "12-345 MIASTO" gives a postcode and a town, and a town with spaces keeps only
                // its first word.
                string[] dane = adres.Split(' ');
                string[] kiemp = miasto.Split(' ');

                p.AdresPodmiotu = new TAdresPolski()
                                                               {
                                                                   Gmina = "",
                                                                   KodPocztowy = kiemp[0],
                                                                   Miejscowosc = kiemp[1],
                                                                   NrDomu = dane[1]
                                                               };

                if (dane.Length > 2)
                {
                    p.AdresPodmiotu.NrLokalu = dane[2];
                }
                else
                {
                    // With no third word, a slash in the house number gives the flat: "5/3" yields
                    // NrLokalu "3", while NrDomu keeps "5/3".
                    if (dane[1].Contains('/'))
                    {
                        p.AdresPodmiotu.NrLokalu = dane[1].Split('/')[1];
                    }
                    else
                    {
                        p.AdresPodmiotu.NrLokalu = "";
                    }
                }
                p.AdresPodmiotu.Poczta = "";
                p.AdresPodmiotu.Powiat = "";
                p.AdresPodmiotu.Ulica = dane[0];
                p.AdresPodmiotu.Wojewodztwo = "";
            }
            catch (Exception ex)
            {
                throw new Exception("createPodmiot1 Adres:\n" + ex.Message);
            }
            finally
            {
                inst.Close();
            }
            return p;
        }

        /// <summary>
        /// Builds one balance entry per PLAN_KO.DBF record, keyed by account code. It then adds
        /// each sub-account's figures onto the entry of its category. The SortedList orders the
        /// result by code under the default string comparer, and a repeated code fails the whole
        /// step.
        /// </summary>
        private JPKZOiS[] CreateJPKZoiS(BackgroundWorker worker)
        {
            var zoiS = new SortedList<string, JPKZOiS>();
            try
            {
                Getkategorie();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            var db = new DbfFile(Kodowanie);
            double i = 0;
            try
            {
                db.Open(Path.Combine(DbPathField, "PLAN_KO.DBF"), FileMode.Open);
                JPKBaza.SizeDB(db, ref planKontSizeField);
                var dbdes = new DbfRecord(db.Header);
                if (zoiS.Count == 0)
                {
                    db.Read(0, dbdes);
                    // Only the months of the period bounds select columns; the year parts play no
                    // role here.
                    int fromMiesiac = DateFromField.Month;
                    int toMiesiac = DateToField.Month;
                    do
                    {
                        var s = new JPKZOiS();
                        try
                        {
                            s.KodKonta = dbdes[0].Trim();
                            // Opening balance: the credit side sums columns 8 and 10, and the
                            // debit side sums columns 7 and 9. The cumulative turnovers start from
                            // these values.
                            s.BilansOtwarciaMa = JPKBaza.GetDecimal(dbdes[8]) + JPKBaza.GetDecimal(dbdes[10]);
                            s.BilansOtwarciaWinien = JPKBaza.GetDecimal(dbdes[7]) + JPKBaza.GetDecimal(dbdes[9]);
                            s.ObrotyMaNarast = s.BilansOtwarciaMa;
                            s.ObrotyWinienNarast = s.BilansOtwarciaWinien;
                            s.ObrotyMa = 0;
                            s.ObrotyWinien = 0;
                            // The loop treats column 24+m as the credit turnover of month m, and
                            // column 24 (m = 0) enters only the cumulative total. For months 3 to
                            // 5, j runs from 24 to 29. Columns 27 to 29 go to ObrotyMa, and all of
                            // 24 to 29 go to ObrotyMaNarast.
                            for (int j = 24; j < toMiesiac + 25; j++)
                            {
                                if (j > fromMiesiac + 23)
                                {
                                    s.ObrotyMa += JPKBaza.GetDecimal(dbdes[j]);
                                }
                                s.ObrotyMaNarast += JPKBaza.GetDecimal(dbdes[j]);
                            }
                            // The debit side works the same way at column 11+m. For months 3 to 5,
                            // j runs from 11 to 16, and columns 14 to 16 go to ObrotyWinien.
                            for (int j = 11; j < toMiesiac + 12; j++)
                            {
                                if (j > fromMiesiac + 10)
                                {
                                    s.ObrotyWinien += JPKBaza.GetDecimal(dbdes[j]);
                                }
                                s.ObrotyWinienNarast += JPKBaza.GetDecimal(dbdes[j]);
                            }
                            // Only one balance side is non-zero. Cumulative credit 700 against
                            // debit 500 gives SaldoMa 200 and SaldoWinien 0, and equal totals give
                            // 0 on the debit side.
                            if (s.ObrotyMaNarast > s.ObrotyWinienNarast)
                            {
                                s.SaldoMa = s.ObrotyMaNarast - s.ObrotyWinienNarast;
                                s.SaldoWinien = decimal.Parse("0,00");
                            }
                            else
                            {
                                s.SaldoWinien = s.ObrotyWinienNarast - s.ObrotyMaNarast;
                                s.SaldoMa = decimal.Parse("0,00");
                            }


                            s.OpisKonta = dbdes[1].Trim();
                            if (string.IsNullOrEmpty(s.OpisKonta))
                            {
                                s.OpisKonta = s.KodKonta;
                            }
                            // Only an exact "P" in column 3, compared without trimming, marks the
                            // account as off-balance.
                            if (dbdes[3] == "P")
                            {
                                s.TypKonta = "Pozabilansowe";
                            }
                            else
                            {
                                s.TypKonta = "Bilansowe";
                            }


                            try
                            {
                                // The first character of the code picks a seeded group name. A
                                // missing key is swallowed and the fallback below builds the name.
                                // An empty code also fails here silently, but it then throws on
                                // the next line and is reported with the account.
                                s.OpisZespolu = zespolyField[s.KodKonta[0].ToString()];
                            }
                            catch { }

                            s.KodZespolu = s.KodKonta[0].ToString();
                            if (string.IsNullOrEmpty(s.OpisZespolu))
                            {
                                s.OpisZespolu = "Zespół " + s.KodZespolu;
                            }
                            // The category is the text before the first hyphen, so "201-01" gives
                            // "201". A category entry whose name is empty falls back to the code.
                            s.KodKategorii = s.KodKonta.Split('-')[0].Trim();
                            // The indexer throws when the category code is not a key in
                            // zespolyField, and the catch below reports the account.
                            s.OpisKategorii = string.IsNullOrEmpty(zespolyField[s.KodKategorii])
                                                  ? s.KodKategorii
                                                  : zespolyField[s.KodKategorii];
                            // For "201-01-05", KodPodkategorii becomes "01-05", which is
                            // everything after the first hyphen. Its name comes from the full
                            // code's own entry that Getkategorie loaded.
                            if (s.KodKonta.Split('-').Count() > 1)
                            {
                                s.KodPodkategorii = s.KodKonta.Remove(0, s.KodKonta.IndexOf('-') + 1);
                                s.OpisPodkategorii = string.IsNullOrEmpty(zespolyField[s.KodKonta])
                                                         ? s.KodPodkategorii
                                                         : zespolyField[s.KodKonta];
                            }

                            // A duplicate account code makes Add throw, and the catch below
                            // reports the account.
                            zoiS.Add(s.KodKonta, s);
                            // i is a double, so the division below is floating point: with 200
                            // records, the 50th reports 25.
                            i++;
                            worker.ReportProgress((int)Math.Ceiling((i / planKontSizeField) * 100),
                                                  string.Format("Zestawienie obrotów i sald - {0} %",
                                                                ((int)Math.Ceiling((i / planKontSizeField) * 100))));
                        }
                        catch (Exception ex)
                        {
                            // Per-account errors are prefixed with the account code and then
                            // wrapped again by the outer catch together with the failing method.
                            throw new Exception(string.Format("Konto {0}: {1}", s.KodKonta, ex.Message));
                        }
                    }
                    while (db.ReadNext(dbdes));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Wystąpił błąd podczas tworzenia zestawienia obrotów i sald:\n{0}\n{1}",
                                                  ex.Message, ex.TargetSite));
            }
            finally
            {
                db.Close();
            }
            // The second pass adds each sub-account onto its category. With "201-01" and "201-02",
            // entry "201" gains both sets of figures on top of its own. Only the text before the
            // first hyphen is used, so "201-01-05" also goes straight to "201". A category with no
            // entry of its own makes the indexer throw here, outside the catch above.
            i = 0;
            int colInCol = zoiS.Count();
            foreach (var v in zoiS)
            {
                string katName = v.Value.KodKategorii;
                if (katName != v.Value.KodKonta)
                {
                    zoiS[katName].BilansOtwarciaMa += v.Value.BilansOtwarciaMa;
                    zoiS[katName].BilansOtwarciaWinien += v.Value.BilansOtwarciaWinien;
                    zoiS[katName].ObrotyMa += v.Value.ObrotyMa;
                    zoiS[katName].ObrotyMaNarast += v.Value.ObrotyMaNarast;
                    zoiS[katName].ObrotyWinien += v.Value.ObrotyWinien;
                    zoiS[katName].ObrotyWinienNarast += v.Value.ObrotyWinienNarast;
                    zoiS[katName].SaldoMa += v.Value.SaldoMa;
                    zoiS[katName].SaldoWinien += v.Value.SaldoWinien;
                    i++;
                    // colInCol counts all entries but i counts only sub-accounts, so this
                    // percentage stays below 100 while category entries exist.
                    worker.ReportProgress((int)Math.Ceiling((i / colInCol) * 100),
                                          string.Format("Zestawienie obrotów i sald - część 2."));
                }
            }

            return zoiS.Values.ToArray();
        }

        /// <summary>
        /// Loads every account code and name from PLAN_KO.DBF into zespolyField and keeps the
        /// existing entry when a code repeats. CreateJPKZoiS reads the same table again afterwards.
        /// </summary>
        private void Getkategorie()
        {
            var zespolydbf = new DbfFile(Kodowanie);
            try
            {
                zespolydbf.Open(Path.Combine(DbPathField, "PLAN_KO.DBF"), FileMode.Open);
                var iksiegadbf = new DbfRecord(zespolydbf.Header);
                zespolydbf.Read(0, iksiegadbf);
                do
                {
                    var numer = iksiegadbf[0].Trim();
                    var nazwa = iksiegadbf[1].Trim();
                    if (!zespolyField.Any(x => x.Key == numer))
                    {
                        zespolyField.Add(numer, nazwa);
                    }
                }
                while (zespolydbf.ReadNext(iksiegadbf));
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Błąd generowania kategorii planu kont\n{0}", ex.Message));
            }
            finally
            {
                zespolydbf.Close();
            }
        }

        /// <summary>
        /// Walks DZIENNIK.DBF row by row. Consecutive rows that share columns 2 and 3 form one
        /// journal entry, and each row dated inside the period becomes one account posting. An
        /// entry is added when the key changes, or after the loop for the last group, and only if
        /// its date lies in the period.
        /// </summary>
        void CreateDziennik(BackgroundWorker worker, ref List<JPKDziennik> resultDziennik,
                                  ref List<JPKKontoZapis> resultKonto)
        {
            decimal i = 0;
            var db = new DbfFile(Kodowanie);
            try
            {
                db.Open(Path.Combine(DbPathField, "DZIENNIK.DBF"), FileMode.Open);
                JPKBaza.SizeDB(db, ref dziennikSizeField);
                var dbdes = new DbfRecord(db.Header);
                // idxWiersza numbers every group, in the period or not, so NrZapisuDziennika can
                // skip values. lpWiersza counts only the entries that are added, and l numbers
                // postings across the whole file. For example, if group A is out of the period and
                // group B is in it, B gets Nr 2 and Lp 1.
                int idxWiersza = 1;
                int lpWiersza = 1;
                int l = 0;
                db.Read(0, dbdes);
                // Seeding the previous key from the first row stops that row from adding the
                // still-empty starting entry.
                string tempnrkeyopis = dbdes[2].Trim(); string tempnrkeyopis2 = dbdes[3].Trim();
                var dziennik = new JPKDziennik()
                                   {
                                       DziennikKwotaOperacji = 0
                                   };
                do
                {
                    var konto = new JPKKontoZapis();

                    string nrkeyopis = dbdes[2].Trim();
                    string nrkeyopis2 = dbdes[3].Trim();

                    if (tempnrkeyopis != nrkeyopis || tempnrkeyopis2 != nrkeyopis2)
                    {
                        // Add record into list
                        if (dziennik.DataKsiegowania >= DateFromField && dziennik.DataKsiegowania <= DateToField)
                        {
                            dziennik.NrZapisuDziennika = idxWiersza.ToString();
                            dziennik.LpZapisuDziennika = lpWiersza.ToString();
                            lpWiersza++;
                            resultDziennik.Add(dziennik);
                            LiczbaWierszyDziennikaField++;
                            SumaKwotOperacjiField += dziennik.DziennikKwotaOperacji;
                        }
                        tempnrkeyopis = nrkeyopis;
                        tempnrkeyopis2 = nrkeyopis2;
                        idxWiersza++;
                        dziennik = new JPKDziennik();
                    }

                    dziennik.DataKsiegowania = JPKBaza.TworzDate(dbdes[5]).Date;
                    if (dziennik.DataKsiegowania >= DateFromField && dziennik.DataKsiegowania <= DateToField)
                    {
                        // Joins the two key columns, so key parts "A" and "12" give "A-12".
                        dziennik.NrDowoduKsiegowego = string.Format("{0}-{1}", nrkeyopis, dbdes[3].Trim());
                        dziennik.OpisDziennika = string.IsNullOrEmpty(dbdes[6].Trim())
                                                     ? dziennik.DataKsiegowania.ToShortDateString()
                                                     : dbdes[6].Trim();
                        // RodzajDOwoduCreate opens and scans SL_DOW.DBF again for every row in the
                        // period, so the cost grows with the row count times that table's size.
                        dziennik.RodzajDowodu = RodzajDOwoduCreate(nrkeyopis);
                        dziennik.DataOperacji = dziennik.DataKsiegowania;
                        dziennik.DataDowodu = dziennik.DataKsiegowania;
                        dziennik.KodOperatora = dbdes[11].Trim();
                        if (string.IsNullOrEmpty(dziennik.KodOperatora))
                        {
                            dziennik.KodOperatora = "ADM";
                        }
                        dziennik.OpisOperacji = string.IsNullOrEmpty(dbdes[6].Trim())
                                                    ? dziennik.DataKsiegowania.ToShortDateString()
                                                    : dbdes[6].Trim();

                        l++;
                        konto.LpZapisu = l.ToString();
                        // NrZapisu ties the posting to its entry's NrZapisuDziennika, since
                        // idxWiersza has already moved on when this row starts a new group.
                        konto.NrZapisu = idxWiersza.ToString();
                        // Column 8 is the debit amount and column 9 the credit. The entry total
                        // sums only the debits.
                        decimal winienByPLN = JPKBaza.GetDecimal(dbdes[8]);
                        decimal maByPLN = JPKBaza.GetDecimal(dbdes[9]);
                        dziennik.DziennikKwotaOperacji += winienByPLN;
                        konto.KodKontaWinien = dbdes[1].Trim();
                        konto.KodKontaMa = dbdes[1].Trim();
                        // Both account code fields take column 1, and the credit column picks the
                        // side. A row with credit 150 yields KwotaMa 150 and KwotaWinien 0. A row
                        // with credit 0 takes its debit, even when that is also 0. A row with both
                        // amounts keeps only the credit in the posting, while its debit still
                        // counts in DziennikKwotaOperacji.
                        if (maByPLN != 0)
                        {
                            konto.OpisZapisuMa = string.IsNullOrEmpty(dbdes[6].Trim())
                                                     ? dziennik.DataKsiegowania.ToShortDateString()
                                                     : dbdes[6].Trim();
                            konto.KwotaMa = maByPLN;
                            konto.KwotaWinien = decimal.Parse("0,00");
                            konto.KwotaMaWaluta = konto.KwotaMa;
                            konto.KodWalutyMa = currCode_Type.PLN;
                        }
                        else
                        {
                            konto.OpisZapisuWinien = string.IsNullOrEmpty(dbdes[6].Trim())
                                                         ? dziennik.DataKsiegowania.ToShortDateString()
                                                         : dbdes[6].Trim();
                            konto.KwotaWinien = winienByPLN;
                            konto.KwotaMa = decimal.Parse("0,00");
                            konto.KwotaWinienWaluta = konto.KwotaWinien;
                            konto.KodWalutyWinien = currCode_Type.PLN;
                        }

                        resultKonto.Add(konto);
                        LiczbaWireszyZapisuKontField++;
                        SumaKwotOperacjiMaField += konto.KwotaMa;
                        SumaKwotOperacjiWinienField += konto.KwotaWinien;
                    }

                    i++;
                    // i is a decimal here, so the percentage division is done in decimal.
                    worker.ReportProgress((int)Math.Ceiling(((i / dziennikSizeField) * 100)),
                                          String.Format("Przetwarzanie danych z dziennika: {0} %",
                                                        (int)Math.Ceiling(((i / dziennikSizeField) * 100))));
                }
                while (db.ReadNext(dbdes));

                // The loop adds a group only when the next key differs, so the last group is added
                // here. lpWiersza is not advanced because nothing follows it.
                if (dziennik.DataKsiegowania >= DateFromField && dziennik.DataKsiegowania <= DateToField)
                {
                    dziennik.NrZapisuDziennika = idxWiersza.ToString();
                    dziennik.LpZapisuDziennika = lpWiersza.ToString();
                    resultDziennik.Add(dziennik);
                    LiczbaWierszyDziennikaField++;
                    SumaKwotOperacjiField += dziennik.DziennikKwotaOperacji;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Wystąpił błąd podczas tworzenia dziennika: ID{0}\n{1}", i, ex.Message));
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Returns column 1 of the first SL_DOW.DBF record whose column 0, trimmed, equals s, or an
        /// empty string if none does.
        /// </summary>
        private string RodzajDOwoduCreate(string s)
        {
            var dbf = new DbfFile(Kodowanie);
            try
            {
                dbf.Open(Path.Combine(DbPathField, "SL_DOW.DBF"), FileMode.Open);
                var community = new DbfRecord(dbf.Header);
                dbf.Read(0, community);
                do
                {
                    if (community[0].Trim() == s)
                    {
                        // Returning from inside the try still runs finally, so the table is closed
                        // on a match as well.
                        return community[1].Trim();
                    }
                }
                while (dbf.ReadNext(community));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dbf.Close();
            }
            return "";
        }

        /// <summary>
        /// Returns the date in column 2 of the first VAT_SPR.DBF record whose column 1 contains s,
        /// or the default DateTime when none matches.
        /// </summary>
        private DateTime DataDowoduCreate(string s)
        {
            var dbf = new DbfFile(Kodowanie);
            try
            {
                dbf.Open(Path.Combine(DbPathField, "VAT_SPR.DBF"), FileMode.Open);
                var rodzdow = new DbfRecord(dbf.Header);
                dbf.Read(0, rodzdow);
                do
                {
                    if (rodzdow[1].ToString().Contains(s))
                    {
                        DateTime d = JPKBaza.TworzDate(rodzdow[2]);
                        return d;
                    }
                }
                while (dbf.ReadNext(rodzdow));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dbf.Close();
            }
            return new DateTime();
        }
    }
}
