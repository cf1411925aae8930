/*
 * Application settings stored as XML: the program folder, a default company name, a text encoding
 * name and the company records. They are read with Load and written with Save, both through
 * XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;

namespace JPKGeneratorConfig
{
    public class Config
    {
        string startPath = "";
        string defaultName = "";
        /// <summary>
        /// Stays the encoding name unless a loaded file supplies another one.
        /// </summary>
        string codeName = "Mazovia";

        /// <summary>
        /// Starts as an empty array, so a new Config never exposes a null company list.
        /// </summary>
        Podmiot[] daneFirm = new Podmiot[0];

        public string SciezkaFK
        {
            get { return startPath; }
            set { startPath = value; }
        }

        public string DomyslnaFirma
        {
            get { return defaultName; }
            set { defaultName = value; }
        }

        public string NazwaKodowania
        {
            get { return codeName; }
            set { codeName = value; }
        }

        public Podmiot[] DaneFirm
        {
            get { return daneFirm; }
            set { daneFirm = value; }
        }

        /// <summary>
        /// Reads the settings from path. Where there is no file, the defaults stand.
        /// </summary>
        public static Config Load(string path)
        {
            if (!File.Exists(path))
                return new Config();
            using (var stream = File.OpenRead(path))
                return (Config)new XmlSerializer(typeof(Config)).Deserialize(stream);
        }

        public void Save(string path)
        {
            // File.Create replaces any existing file, so each save overwrites the whole previous
            // configuration.
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(Config)).Serialize(stream, this);
        }
    }
}
