/*
 * Holds the elements of the JPK_KR file for XmlSerializer: the subject's identifier and address,
 * account balances, journal rows, postings by account, and the count and sum rows for those lists.
 * Each public property becomes an element named after it, in declaration order, so renaming or
 * reordering a property changes the XML. String members left null are omitted, while decimal,
 * DateTime and enum members, being value types with no Specified companion here, are written even
 * when never set. No class here computes or checks a value; each only stores what it is given.
 */
using System;

namespace JPKGeneratorKR
{
    /// <summary>
    /// The subject of the file; its two elements carry no Namespace of their own, unlike the fields
    /// inside their types, which go to etd.
    /// </summary>
    public class JPKPodmiot1
    {
        /// <summary>
        /// Both start null, and an unset one leaves its element out of Podmiot1 altogether.
        /// </summary>
        private TIdentyfikatorOsobyNiefizycznej identyfikatorPodmiotuField;
        private TAdresPolski adresPodmiotuField;

        public TIdentyfikatorOsobyNiefizycznej IdentyfikatorPodmiotu
        {
            get { return this.identyfikatorPodmiotuField; }
            set { this.identyfikatorPodmiotuField = value; }
        }

        public TAdresPolski AdresPodmiotu
        {
            get { return this.adresPodmiotuField; }
            set { this.adresPodmiotuField = value; }
        }
    }

    /// <summary>
    /// The elements of this type and of TAdresPolski belong to the etd namespace of the schema's
    /// type definitions.
    /// </summary>
    public class TIdentyfikatorOsobyNiefizycznej
    {
        /// <summary>
        /// Stored as given: nothing in this class strips separators or checks the length, so a NIP
        /// with dashes is written with them.
        /// </summary>
        private string nipField;
        private string pelnaNazwaField;

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string NIP
        {
            get { return this.nipField; }
            set { this.nipField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string PelnaNazwa
        {
            get { return this.pelnaNazwaField; }
            set { this.pelnaNazwaField = value; }
        }
    }

    /// <summary>
    /// Nine strings written in the order declared, Wojewodztwo first and Poczta last; any left null
    /// is dropped, so an address with no NrLokalu set has no such element.
    /// </summary>
    public class TAdresPolski
    {
        private string wojewodztwoField;
        private string powiatField;
        private string gminaField;
        private string ulicaField;
        private string nrDomuField;
        private string nrLokaluField;
        private string miejscowoscField;
        private string kodPocztowyField;
        private string pocztaField;

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string Wojewodztwo
        {
            get { return this.wojewodztwoField; }
            set { this.wojewodztwoField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string Powiat
        {
            get { return this.powiatField; }
            set { this.powiatField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string Gmina
        {
            get { return this.gminaField; }
            set { this.gminaField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string Ulica
        {
            get { return this.ulicaField; }
            set { this.ulicaField = value; }
        }

        /// <summary>
        /// Kept as text, so a value such as "12A" or "5/3" is written exactly as set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string NrDomu
        {
            get { return this.nrDomuField; }
            set { this.nrDomuField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string NrLokalu
        {
            get { return this.nrLokaluField; }
            set { this.nrLokaluField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string Miejscowosc
        {
            get { return this.miejscowoscField; }
            set { this.miejscowoscField = value; }
        }

        /// <summary>
        /// Written as given, e.g. "12-345"; no postal code format is enforced here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string KodPocztowy
        {
            get { return this.kodPocztowyField; }
            set { this.kodPocztowyField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = NameSpaces.Etd)]
        public string Poczta
        {
            get { return this.pocztaField; }
            set { this.pocztaField = value; }
        }
    }

    /// <summary>
    /// The members of this class and of those below are declared in the element order of the
    /// schema named in NameSpaces.SchemaLocation, which the serializer follows.
    /// </summary>
    public class JPKZOiS
    {
        /// <summary>
        /// The strings start null and are left out if never set; the decimals start at 0 and are
        /// written as 0 even then.
        /// </summary>
        private string kodKontaField;
        private string opisKontaField;
        private string typKontaField;
        private string kodZespoluField;
        private string opisZespoluField;
        private string kodKategoriiField;
        private string opisKategoriiField;
        private string kodPodkategoriiField;
        private string opisPodkategoriiField;
        /// <summary>
        /// The serializer writes a decimal with its stored scale, so a value that
        /// JPKBaza.GetDecimal parsed from "250.50" appears as 250.50, and one parsed from "250.5"
        /// as 250.5.
        /// </summary>
        private decimal bilansOtwarciaWinienField;
        private decimal bilansOtwarciaMaField;
        private decimal obrotyWinienField;
        private decimal obrotyMaField;
        private decimal obrotyWinienNarastField;
        private decimal obrotyMaNarastField;
        private decimal saldoWinienField;
        private decimal saldoMaField;

        /// <summary>
        /// Text rather than a number, so codes such as "201-01" keep their dashes and any leading
        /// zeros.
        /// </summary>
        public string KodKonta
        {
            get { return this.kodKontaField; }
            set { this.kodKontaField = value; }
        }

        public string OpisKonta
        {
            get { return this.opisKontaField; }
            set { this.opisKontaField = value; }
        }

        /// <summary>
        /// A plain string: nothing here limits it to particular values.
        /// </summary>
        public string TypKonta
        {
            get { return this.typKontaField; }
            set { this.typKontaField = value; }
        }

        public string KodZespolu
        {
            get { return this.kodZespoluField; }
            set { this.kodZespoluField = value; }
        }

        public string OpisZespolu
        {
            get { return this.opisZespoluField; }
            set { this.opisZespoluField = value; }
        }

        public string KodKategorii
        {
            get { return this.kodKategoriiField; }
            set { this.kodKategoriiField = value; }
        }

        public string OpisKategorii
        {
            get { return this.opisKategoriiField; }
            set { this.opisKategoriiField = value; }
        }

        public string KodPodkategorii
        {
            get { return this.kodPodkategoriiField; }
            set { this.kodPodkategoriiField = value; }
        }

        public string OpisPodkategorii
        {
            get { return this.opisPodkategoriiField; }
            set { this.opisPodkategoriiField = value; }
        }

        /// <summary>
        /// The Winien and Ma sides are separate properties, and nothing here nets one against the
        /// other.
        /// </summary>
        public decimal BilansOtwarciaWinien
        {
            get { return this.bilansOtwarciaWinienField; }
            set { this.bilansOtwarciaWinienField = value; }
        }

        public decimal BilansOtwarciaMa
        {
            get { return this.bilansOtwarciaMaField; }
            set { this.bilansOtwarciaMaField = value; }
        }

        public decimal ObrotyWinien
        {
            get { return this.obrotyWinienField; }
            set { this.obrotyWinienField = value; }
        }

        public decimal ObrotyMa
        {
            get { return this.obrotyMaField; }
            set { this.obrotyMaField = value; }
        }

        /// <summary>
        /// Stored as set; nothing here adds ObrotyWinien or ObrotyMa into the Narast values.
        /// </summary>
        public decimal ObrotyWinienNarast
        {
            get { return this.obrotyWinienNarastField; }
            set { this.obrotyWinienNarastField = value; }
        }

        public decimal ObrotyMaNarast
        {
            get { return this.obrotyMaNarastField; }
            set { this.obrotyMaNarastField = value; }
        }

        /// <summary>
        /// Not derived: changing the opening balances or turnovers leaves SaldoWinien and SaldoMa
        /// as they were.
        /// </summary>
        public decimal SaldoWinien
        {
            get { return this.saldoWinienField; }
            set { this.saldoWinienField = value; }
        }

        public decimal SaldoMa
        {
            get { return this.saldoMaField; }
            set { this.saldoMaField = value; }
        }
    }

    /// <summary>
    /// One journal row; the three dates are value types, so an unset one is still written, as the
    /// date of DateTime.MinValue.
    /// </summary>
    public class JPKDziennik
    {
        /// <summary>
        /// Numbers kept as strings are written as given, without any number formatting or padding.
        /// </summary>
        private string lpZapisuDziennikaField;
        private string nrZapisuDziennikaField;
        private string opisDziennikaField;
        private string nrDowoduKsiegowegoField;
        private string rodzajDowoduField;
        private DateTime dataOperacjiField;
        private DateTime dataDowoduField;
        private DateTime dataKsiegowaniaField;
        private string kodOperatoraField;
        private string opisOperacjiField;
        private decimal dziennikKwotaOperacjiField;

        public string LpZapisuDziennika
        {
            get { return this.lpZapisuDziennikaField; }
            set { this.lpZapisuDziennikaField = value; }
        }

        public string NrZapisuDziennika
        {
            get { return this.nrZapisuDziennikaField; }
            set { this.nrZapisuDziennikaField = value; }
        }

        public string OpisDziennika
        {
            get { return this.opisDziennikaField; }
            set { this.opisDziennikaField = value; }
        }

        public string NrDowoduKsiegowego
        {
            get { return this.nrDowoduKsiegowegoField; }
            set { this.nrDowoduKsiegowegoField = value; }
        }

        public string RodzajDowodu
        {
            get { return this.rodzajDowoduField; }
            set { this.rodzajDowoduField = value; }
        }

        /// <summary>
        /// DataType "date" makes the serializer write only the date part, as yyyy-MM-dd, dropping
        /// any time of day.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public DateTime DataOperacji
        {
            get { return this.dataOperacjiField; }
            set { this.dataOperacjiField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public DateTime DataDowodu
        {
            get { return this.dataDowoduField; }
            set { this.dataDowoduField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public DateTime DataKsiegowania
        {
            get { return this.dataKsiegowaniaField; }
            set { this.dataKsiegowaniaField = value; }
        }

        public string KodOperatora
        {
            get { return this.kodOperatoraField; }
            set { this.kodOperatoraField = value; }
        }

        public string OpisOperacji
        {
            get { return this.opisOperacjiField; }
            set { this.opisOperacjiField = value; }
        }

        /// <summary>
        /// A single amount per row, with no Winien or Ma side, unlike JPKKontoZapis.
        /// </summary>
        public decimal DziennikKwotaOperacji
        {
            get { return this.dziennikKwotaOperacjiField; }
            set { this.dziennikKwotaOperacjiField = value; }
        }
    }

    /// <summary>
    /// The journal's count and sum; neither is worked out here from any JPKDziennik rows, so both
    /// hold only what is assigned.
    /// </summary>
    public class JPKDziennikCtrl
    {
        private string liczbaWierszyDziennikaField;
        private decimal sumaKwotOperacjiField;

        /// <summary>
        /// A string, so a count such as "3" is written as given.
        /// </summary>
        public string LiczbaWierszyDziennika
        {
            get { return this.liczbaWierszyDziennikaField; }
            set { this.liczbaWierszyDziennikaField = value; }
        }

        public decimal SumaKwotOperacji
        {
            get { return this.sumaKwotOperacjiField; }
            set { this.sumaKwotOperacjiField = value; }
        }
    }

    /// <summary>
    /// One posting with two sides, Winien and Ma, each with its account, amount, amount in
    /// currency, currency code and text.
    /// </summary>
    public class JPKKontoZapis
    {
        private string lpZapisuField;
        private string nrZapisuField;
        private string kodKontaWinienField;
        private decimal kwotaWinienField;
        private decimal kwotaWinienWalutaField;
        /// <summary>
        /// currCode_Type is a value type, so unlike the string members the code is never left out;
        /// an unset one holds the enum's zero value.
        /// </summary>
        private currCode_Type kodWalutyWinienField;
        private string opisZapisuWinienField;
        private string kodKontaMaField;
        private decimal kwotaMaField;
        private decimal kwotaMaWalutaField;
        private currCode_Type kodWalutyMaField;
        private string opisZapisuMaField;

        public string LpZapisu
        {
            get { return this.lpZapisuField; }
            set { this.lpZapisuField = value; }
        }

        public string NrZapisu
        {
            get { return this.nrZapisuField; }
            set { this.nrZapisuField = value; }
        }

        public string KodKontaWinien
        {
            get { return this.kodKontaWinienField; }
            set { this.kodKontaWinienField = value; }
        }

        public decimal KwotaWinien
        {
            get { return this.kwotaWinienField; }
            set { this.kwotaWinienField = value; }
        }

        /// <summary>
        /// Left unset it is written as 0, and the same holds for KwotaMaWaluta.
        /// </summary>
        public decimal KwotaWinienWaluta
        {
            get { return this.kwotaWinienWalutaField; }
            set { this.kwotaWinienWalutaField = value; }
        }

        public currCode_Type KodWalutyWinien
        {
            get { return this.kodWalutyWinienField; }
            set { this.kodWalutyWinienField = value; }
        }

        public string OpisZapisuWinien
        {
            get { return this.opisZapisuWinienField; }
            set { this.opisZapisuWinienField = value; }
        }

        public string KodKontaMa
        {
            get { return this.kodKontaMaField; }
            set { this.kodKontaMaField = value; }
        }

        public decimal KwotaMa
        {
            get { return this.kwotaMaField; }
            set { this.kwotaMaField = value; }
        }

        public decimal KwotaMaWaluta
        {
            get { return this.kwotaMaWalutaField; }
            set { this.kwotaMaWalutaField = value; }
        }

        public currCode_Type KodWalutyMa
        {
            get { return this.kodWalutyMaField; }
            set { this.kodWalutyMaField = value; }
        }

        public string OpisZapisuMa
        {
            get { return this.opisZapisuMaField; }
            set { this.opisZapisuMaField = value; }
        }
    }

    /// <summary>
    /// The postings' count and the sums of both sides; like JPKDziennikCtrl it holds only what is
    /// assigned.
    /// </summary>
    public class JPKKontoZapisCtrl
    {
        private string liczbaWierszyKontoZapisjField;
        private decimal sumaWinienField;
        private decimal sumaMaField;

        /// <summary>
        /// The property name, ending in "Zapisj", is also the element name, so changing its
        /// spelling changes the XML element.
        /// </summary>
        public string LiczbaWierszyKontoZapisj
        {
            get { return this.liczbaWierszyKontoZapisjField; }
            set { this.liczbaWierszyKontoZapisjField = value; }
        }

        public decimal SumaWinien
        {
            get { return this.sumaWinienField; }
            set { this.sumaWinienField = value; }
        }

        public decimal SumaMa
        {
            get { return this.sumaMaField; }
            set { this.sumaMaField = value; }
        }
    }
}
