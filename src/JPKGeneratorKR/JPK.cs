/*
 * Defines the object tree that XmlSerializer writes as the JPK root element and its header. JPK
 * holds a header, an entity, arrays of balance entries, journal entries and account postings, and
 * two control records. The arrays marked XmlElement are written as repeated sibling elements with
 * no wrapping element. TNaglowek starts with defaults (form variant 1, today's date, PLN).
 * TNaglowekKodFormularza carries two preset attributes and writes the form code as element text.
 * The root's prefix declarations and schema location come from NameSpaces, so this file,
 * NameSpaces and the serializer call in CreateXLS must all name the same default namespace.
 */
using System;
using System.Xml.Serialization;

namespace JPKGeneratorKR
{
    /// <summary>
    /// This namespace must match the default namespace given to the XmlSerializer constructor in
    /// CreateXLS and the empty-prefix entry in NameSpaces, so that child elements are written
    /// without a prefix.
    /// </summary>
    [XmlRootAttribute("JPK", Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03091/")]
    public class JPK
    {
        private TNaglowek naglowekField;

        private JPKPodmiot1 podmiot1Field;

        /// <summary>
        /// Filled with one entry per chart account by CreateJPKZoiS, ordered by account code.
        /// </summary>
        private JPKZOiS[] zOiSField;

        private JPKDziennik[] dziennikField;

        private JPKDziennikCtrl dziennikCtrlField;

        private JPKKontoZapis[] kontoZapisField;

        private JPKKontoZapisCtrl kontoZapisCtrlField;

        public TNaglowek Naglowek
        {
            get
            {
                return this.naglowekField;
            }
            set
            {
                this.naglowekField = value;
            }
        }

        public JPKPodmiot1 Podmiot1
        {
            get
            {
                return this.podmiot1Field;
            }
            set
            {
                this.podmiot1Field = value;
            }
        }

        /// <summary>
        /// XmlElement on an array writes each item as its own ZOiS element directly under JPK, with
        /// no enclosing element; a null array writes nothing.
        /// </summary>
        [XmlElement("ZOiS")]
        public JPKZOiS[] ZOiS
        {
            get
            {
                return this.zOiSField;
            }
            set
            {
                this.zOiSField = value;
            }
        }

        [XmlElement("Dziennik")]
        public JPKDziennik[] Dziennik
        {
            get
            {
                return this.dziennikField;
            }
            set
            {
                this.dziennikField = value;
            }
        }

        /// <summary>
        /// Count and total of the Dziennik entries, built from counters that CreateDziennik
        /// accumulates.
        /// </summary>
        public JPKDziennikCtrl DziennikCtrl
        {
            get
            {
                return this.dziennikCtrlField;
            }
            set
            {
                this.dziennikCtrlField = value;
            }
        }

        [XmlElement("KontoZapis")]
        public JPKKontoZapis[] KontoZapis
        {
            get
            {
                return this.kontoZapisField;
            }
            set
            {
                this.kontoZapisField = value;
            }
        }

        /// <summary>
        /// Count and debit and credit totals of the KontoZapis postings, built from the same
        /// counters.
        /// </summary>
        public JPKKontoZapisCtrl KontoZapisCtrl
        {
            get
            {
                return this.kontoZapisCtrlField;
            }
            set
            {
                this.kontoZapisCtrlField = value;
            }
        }

        /// <summary>
        /// The serializer skips this member, as it has no setter. CreateXLS passes the same
        /// namespaces to Serialize, which declares them on the root element.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlsn { get { return NameSpaces.XmlSerializerNamespaces; } }

        /// <summary>
        /// This is emitted as xsi:schemaLocation. The serializer writes only members that can be
        /// set, so the setter is there but ignores what is read.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string XSDSchemaLocation { get { return NameSpaces.SchemaLocation; } set { } }
    }

    /// <summary>
    /// The field initialisers give defaults, but CreateNaglowek in JPKKsiegiRachunkowe overwrites
    /// every property when it builds the header.
    /// </summary>
    public class TNaglowek
    {
        private TNaglowekKodFormularza kodFormularzaField = new TNaglowekKodFormularza();
        private sbyte wariantFormularzaField = 1;
        private sbyte celZlozeniaField;

        /// <summary>
        /// This property has no DataType, so it is written as a full dateTime with its time part,
        /// while DataOd and DataDo below are cut to the date.
        /// </summary>
        private DateTime dataWytworzeniaJPKField = DateTime.Today;
        private DateTime dataOdField;
        private DateTime dataDoField;

        private currCode_Type domyslnyKodWalutyField = currCode_Type.PLN;

        private TKodUS kodUrzeduField;

        public TNaglowekKodFormularza KodFormularza
        {
            get { return this.kodFormularzaField; }
            set { this.kodFormularzaField = value; }
        }

        public sbyte WariantFormularza
        {
            get { return this.wariantFormularzaField; }
            set { this.wariantFormularzaField = value; }
        }

        public sbyte CelZlozenia
        {
            get { return this.celZlozeniaField; }
            set { this.celZlozeniaField = value; }
        }

        public DateTime DataWytworzeniaJPK
        {
            get { return this.dataWytworzeniaJPKField; }
            set { this.dataWytworzeniaJPKField = value; }
        }

        /// <summary>
        /// DataType "date" makes the serializer write only the year, month and day; any time of day
        /// in the value is dropped.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public DateTime DataOd
        {
            get { return this.dataOdField; }
            set { this.dataOdField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public DateTime DataDo
        {
            get { return this.dataDoField; }
            set { this.dataDoField = value; }
        }

        public currCode_Type DomyslnyKodWaluty
        {
            get { return this.domyslnyKodWalutyField; }
            set { this.domyslnyKodWalutyField = value; }
        }

        public TKodUS KodUrzedu
        {
            get { return this.kodUrzeduField; }
            set { this.kodUrzeduField = value; }
        }
    }

    /// <summary>
    /// Serialized as an element whose two attributes carry the system code and the schema version,
    /// and whose text is the TKodFormularza value.
    /// </summary>
    public class TNaglowekKodFormularza
    {
        private string kodSystemowyField = "JPK_KR (1)";

        private string wersjaSchemyField = "1-0";

        private TKodFormularza valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string kodSystemowy
        {
            get
            {
                return this.kodSystemowyField;
            }
            set
            {
                this.kodSystemowyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string wersjaSchemy
        {
            get
            {
                return this.wersjaSchemyField;
            }
            set
            {
                this.wersjaSchemyField = value;
            }
        }

        /// <summary>
        /// XmlText writes the enum's XML name as the element's content rather than as a child
        /// element, next to the two attributes above.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public TKodFormularza Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
