/*
 * Holds the namespace URIs and the schema location for the JPK root. The static constructor builds
 * the shared prefix set once: an empty prefix for the default namespace, plus xsi, etd and kck.
 * JPK exposes this set for declaration on the root, and CreateXLS passes the same object to
 * Serialize.
 */
using System.Xml.Serialization;

namespace JPKGeneratorKR
{
    public static class NameSpaces
    {
        public const string Default = "http://jpk.mf.gov.pl/wzor/2016/03/09/03091/";
        public const string Etd = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/";
        public const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        public const string Kck = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2013/05/23/eD/KodyCECHKRAJOW/";
        /// <summary>
        /// Two space-separated tokens, the namespace and then its schema file, as
        /// xsi:schemaLocation requires.
        /// </summary>
        public const string SchemaLocation = @"http://jpk.mf.gov.pl/wzor/2016/03/09/03091/ http://www.mf.gov.pl/documents/764034/5134536/Schemat_JPK_KR(1)_v1-0.xsd";
        private static readonly XmlSerializerNamespaces namespaces;

        static NameSpaces()
        {
            namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", Default);
            namespaces.Add("xsi", Xsi);
            namespaces.Add("etd", Etd);
            namespaces.Add("kck", Kck);
        }

        /// <summary>
        /// Every call returns the same shared instance, so an Add made by any caller would change
        /// all later serializations.
        /// </summary>
        public static XmlSerializerNamespaces XmlSerializerNamespaces
        {
            get { return namespaces; }
        }


    }
}
