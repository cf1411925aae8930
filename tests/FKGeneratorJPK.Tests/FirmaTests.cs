/*
 * Checks that Firma.Refresh takes the close date stored in the company's DBF files. When that
 * stored date is empty, it falls back to the last day of the last month that has journal entries.
 */
using System;
using System.IO;
using System.Text;
using JPKGeneratorConfig;
using Xunit;

namespace FKGeneratorJPK.Tests
{
    public class FirmaTests
    {
        static DateTime Zamkniecie(string program)
        {
            var firma = new Firma(program) { SciezkaFirmy = "FIRMA", Kodowanie = Encoding.ASCII };
            firma.Refresh();
            return firma.CloseDate;
        }

        [Fact]
        public void RefreshReadsTheCloseDateOrFallsBackToTheLastJournalMonth()
        {
            Assert.Equal(new DateTime(2024, 5, 31), Zamkniecie(DbfPliki.Firma()));
            Assert.Equal(new DateTime(2024, 4, 30), Zamkniecie(DbfPliki.Firma(zamkniecie: "")));
        }
    }
}
