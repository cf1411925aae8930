/*
 * Checks that the settings come back unchanged after a save and load, and what Load gives when the
 * file does not exist.
 */
using System.IO;
using System.Linq;
using JPKGeneratorConfig;
using Xunit;

namespace FKGeneratorJPK.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SavesAndLoadsTheSettings()
        {
            // A random name in the temp folder gives a file no other test uses.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            new Config
                {
                    SciezkaFK = @"C:\FK",
                    DomyslnaFirma = "DRUGA",
                    NazwaKodowania = "ibm852",
                    DaneFirm = new[]
                                   {
                                       new Podmiot { NazwaSystemowa = "PIERWSZA", SciezkaFirmy = "F1" },
                                       new Podmiot { NazwaSystemowa = "DRUGA", SciezkaFirmy = "F2" }
                                   }
                }.Save(path);

            Config config = Config.Load(path);
            // Comparing the three values as one array checks them all in a single assert.
            Assert.Equal(new[] { @"C:\FK", "DRUGA", "ibm852" }, new[] { config.SciezkaFK, config.DomyslnaFirma, config.NazwaKodowania });
            Assert.Equal(new[] { "PIERWSZA:F1", "DRUGA:F2" }, config.DaneFirm.Select(p => p.NazwaSystemowa + ":" + p.SciezkaFirmy));
        }

        [Fact]
        public void LoadsTheDefaultsWhereThereIsNoFile()
        {
            // A random path surely has no file, so Load must fall back to its defaults: the
            // Mazovia code page and a company list that is empty but not null, since Assert.Empty
            // fails on null.
            Config config = Config.Load(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Assert.Equal("Mazovia", config.NazwaKodowania);
            Assert.Empty(config.DaneFirm);
        }
    }
}
