using System.Linq;

namespace FKGeneratorJPK.Csharp
{
    public static class MainStatic
    {
        /// <summary>
        /// The NIP as JPK wants it: its ten digits, with separators such as '-' dropped.
        /// </summary>
        public static string Getnip(string nip)
        {
            return new string(nip.Where(char.IsDigit).ToArray());
        }
    }
}
