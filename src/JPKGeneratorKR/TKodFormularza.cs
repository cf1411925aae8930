using System.ComponentModel;

namespace JPKGeneratorKR
{
    /// <summary>
    /// Each Description attribute holds the form code text written out.
    /// </summary>
    public enum TKodFormularza
    {
        /// <summary>
        /// Jednolite Pliki Kontrolne Dziennik
        /// </summary>
        [Description("JPK_KR")]
        JPK_KR,
    }
}
