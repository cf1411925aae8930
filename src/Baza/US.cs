using JPKGeneratorKR;

namespace Baza
{
    /// <summary>
    /// A tax office: its name and the code written to KodUrzedu.
    /// </summary>
    public class US
    {
        public string Nazwa { get; set; }

        public TKodUS KodUS { get; set; }
    }

    public class Wojewodztwo
    {
        public string Nazwa { get; set; }
    }
}
