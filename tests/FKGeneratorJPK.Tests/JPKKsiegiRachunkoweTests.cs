/*
 * Runs JPKKsiegiRachunkowe against company folders that DbfPliki builds on disk, and checks the
 * parsed JPK_KR XML. Generator sets the fields the way the window does. Generuj then attaches a
 * JPK whose Podmiot1 is read from the company files, runs Create, and parses jpk.Xml. The tests
 * cover the header, subject, account summaries, journal rows, account entries and control sums.
 * They also cover the failures for an unclosed period, an account outside the statement and a
 * missing company row, plus Mazovia decoding.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Baza;
using JPKGeneratorKR;
using Xunit;

namespace FKGeneratorJPK.Tests
{
    public class JPKKsiegiRachunkoweTests
    {
        /// <summary>
        /// Tns holds the JPK elements. Etd holds the subject's identification and address elements,
        /// which is why the assertions switch prefixes.
        /// </summary>
        static readonly XNamespace Tns = NameSpaces.Default;
        static readonly XNamespace Etd = NameSpaces.Etd;

        /// <summary>
        /// Joins the generator as the program's window does.
        /// </summary>
        static JPKKsiegiRachunkowe Generator(string program, Encoding kodowanie)
        {
            return new JPKKsiegiRachunkowe
                       {
                           DbPathField = Path.Combine(program, "FIRMA"),
                           Kodowanie = kodowanie,
                           DateFromField = new DateTime(2024, 3, 1),
                           DateToField = new DateTime(2024, 5, 31),
                           Kodus = TKodUS.Item1435,
                           CelZlozeniaField = 1
                       };
        }

        static XDocument Generuj(string program, Encoding kodowanie)
        {
            var jpk = Generator(program, kodowanie);
            // Create works on jpk.Jpk, so it must be set first, with Podmiot1 already filled from
            // the company files.
            jpk.Jpk = new JPK { Podmiot1 = jpk.CreatePodmiot1() };
            // The last argument acts as the close date. It reaches the period end here, so the
            // period counts as closed.
            jpk.Create(new BackgroundWorker { WorkerReportsProgress = true }, new DateTime(2024, 5, 31));
            return XDocument.Parse(jpk.Xml);
        }

        static decimal Kwota(XElement e, string name)
        {
            // Amounts are parsed with the invariant culture because the XML uses a dot separator
            // whatever the machine's locale.
            return decimal.Parse(e.Element(Tns + name).Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void GeneratesTheJpkKrFileOfThePeriod()
        {
            XElement jpk = Generuj(DbfPliki.Firma(), Encoding.ASCII).Root;

            Assert.Equal(Tns + "JPK", jpk.Name);
            Assert.Equal(NameSpaces.SchemaLocation, (string)jpk.Attribute(XNamespace.Get(NameSpaces.Xsi) + "schemaLocation"));
            Assert.Equal("1435", jpk.Element(Tns + "Naglowek").Element(Tns + "KodUrzedu").Value);
            Assert.Equal("2024-03-01", jpk.Element(Tns + "Naglowek").Element(Tns + "DataOd").Value);

            XElement podmiot = jpk.Element(Tns + "Podmiot1");
            Assert.Equal("1234567890", podmiot.Element(Tns + "IdentyfikatorPodmiotu").Element(Etd + "NIP").Value);
            XElement adres = podmiot.Element(Tns + "AdresPodmiotu");
            // Expected values and element names are paired by position, so both arrays must keep
            // the same order.
            Assert.Equal(new[] { "LIPOWA", "5/3", "3", "MIASTO", "12-345" },
                         new[] { "Ulica", "NrDomu", "NrLokalu", "Miejscowosc", "KodPocztowy" }.Select(n => adres.Element(Etd + n).Value));

            var zois = jpk.Elements(Tns + "ZOiS").ToList();
            Assert.Equal(new[] { "201", "201-01", "401" }, zois.Select(z => z.Element(Tns + "KodKonta").Value));
            Assert.Equal("01", zois[1].Element(Tns + "KodPodkategorii").Value);
            // Worked check of account 201: an opening debit of 1005, plus 250.50 debit turnover,
            // minus 250.50 credit turnover, leaves a 905 debit balance.
            Assert.Equal(new[] { 1005m, 250.50m, 250.50m, 905m }, new[] { "BilansOtwarciaWinien", "ObrotyWinien", "ObrotyMa", "SaldoWinien" }
                                                                    .Select(n => Kwota(zois[0], n)));
            Assert.Equal(350.50m, Kwota(zois[1], "ObrotyMaNarast"));

            var dziennik = jpk.Elements(Tns + "Dziennik").ToList();
            // Each journal row is shown as entry number/line number, giving two rows from two
            // journal entries.
            Assert.Equal(new[] { "2/1", "3/2" }, dziennik.Select(d => d.Element(Tns + "NrZapisuDziennika").Value + "/"
                                                                     + d.Element(Tns + "LpZapisuDziennika").Value));
            Assert.Equal("FV-2", dziennik[0].Element(Tns + "NrDowoduKsiegowego").Value);
            Assert.Equal("Faktura VAT", dziennik[0].Element(Tns + "RodzajDowodu").Value);

            var zapisy = jpk.Elements(Tns + "KontoZapis").ToList();
            // Rows are shown as LpZapisu/NrZapisu. The first two rows share NrZapisu 2, so one
            // journal entry posts to two accounts, debit on one and credit on the other.
            Assert.Equal(new[] { "1/2", "2/2", "3/3" }, zapisy.Select(z => z.Element(Tns + "LpZapisu").Value + "/"
                                                                          + z.Element(Tns + "NrZapisu").Value));
            Assert.Equal(250.50m, Kwota(zapisy[1], "KwotaMa"));
            Assert.Equal(0m, Kwota(zapisy[1], "KwotaWinien"));

            XElement dziennikCtrl = jpk.Element(Tns + "DziennikCtrl");
            Assert.Equal("2", dziennikCtrl.Element(Tns + "LiczbaWierszyDziennika").Value);
            // 501 is 250.50 twice. It matches SumaWinien below, while SumaMa totals only the
            // single 250.50 credit row.
            Assert.Equal(501m, Kwota(dziennikCtrl, "SumaKwotOperacji"));
            XElement zapisCtrl = jpk.Element(Tns + "KontoZapisCtrl");
            Assert.Equal("3", zapisCtrl.Element(Tns + "LiczbaWierszyKontoZapisj").Value);
            Assert.Equal(new[] { 501m, 250.50m }, new[] { "SumaWinien", "SumaMa" }.Select(n => Kwota(zapisCtrl, n)));
        }

        [Fact]
        public void RefusesAPeriodThatIsNotClosed()
        {
            var jpk = Generator(DbfPliki.Firma(), Encoding.ASCII);
            // Assert.Throws matches the exact type, so Create must throw a plain Exception, not a
            // subclass. The early close date comes before the period end.
            var ex = Assert.Throws<Exception>(() => jpk.Create(new BackgroundWorker { WorkerReportsProgress = true },
                                                               new DateTime(1949, 12, 31)));
            Assert.Contains("zamknij okres obrachunkowy", ex.Message);
        }

        [Fact]
        public void ReportsAnAccountThatCannotEnterTheStatement()
        {
            string program = DbfPliki.Firma();
            // Overwrites PLAN_KO.DBF with two accounts, and 202-01 is the one that cannot be
            // placed in the statement.
            DbfPliki.Zapisz(Path.Combine(program, "FIRMA", "PLAN_KO.DBF"), DbfPliki.Konto("201", "Rozrachunki", "7:5.00"),
                            DbfPliki.Konto("202-01", "Bez kategorii", "7:1.00"));
            var jpk = Generator(program, Encoding.ASCII);
            // A bare JPK is enough here, because the test expects Create to fail on the account.
            jpk.Jpk = new JPK();
            var ex = Assert.Throws<Exception>(() => jpk.Create(new BackgroundWorker { WorkerReportsProgress = true },
                                                               new DateTime(2024, 5, 31)));
            Assert.Contains("Konto 202-01", ex.Message);
        }

        [Fact]
        public void ReportsAnAddressErrorWithoutTheCompanysOwnRow()
        {
            // With a key other than the company's own, no company row matches. CreatePodmiot1 then
            // fails on the address, and the message names that step.
            var jpk = Generator(DbfPliki.Firma(klucz: "INNY"), Encoding.ASCII);
            var ex = Assert.Throws<Exception>(() => jpk.CreatePodmiot1());
            Assert.StartsWith("createPodmiot1 Adres", ex.Message);
        }

        [Fact]
        public void ReadsMazoviaTextAsPolishLetters()
        {
            // The name and city are written as raw Mazovia bytes. Only the Mazovia encoding from
            // JPKBaza turns them into the Polish letters asserted below.
            XElement jpk = Generuj(DbfPliki.Firma("ZAK\u009CAD \u0098WI\u0090TEGO", "90-001 \u009C\u00A2d\u00A6"),
                                   JPKBaza.GetEncoding("Mazovia")).Root;
            XElement podmiot = jpk.Element(Tns + "Podmiot1");
            Assert.Equal("ZAKŁAD ŚWIĘTEGO", podmiot.Element(Tns + "IdentyfikatorPodmiotu").Element(Etd + "PelnaNazwa").Value);
            Assert.Equal("Łódź", podmiot.Element(Tns + "AdresPodmiotu").Element(Etd + "Miejscowosc").Value);
        }
    }
}
