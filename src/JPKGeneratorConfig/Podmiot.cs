namespace JPKGeneratorConfig
{
    /// <summary>
    /// A company that the settings know: its name in the program and its folder under SciezkaFK.
    /// </summary>
    public class Podmiot
    {
        string nazwaSys = "";
        string sciezkaBazy = "";

        public string NazwaSystemowa
        {
            get { return nazwaSys; }
            set { nazwaSys = value; }
        }

        public string SciezkaFirmy
        {
            get { return sciezkaBazy; }
            set { sciezkaBazy = value; }
        }
    }
}
