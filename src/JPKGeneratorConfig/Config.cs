namespace JPKGeneratorConfig
{
    public class Config
    {
        string startPath = "";
        string defaultName = "";
        string codeName = "Mazovia";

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
    }
}
