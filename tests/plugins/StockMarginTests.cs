/*
 * Builds Sqls from Listaparams and inspects the generated SQL text. The checks cover the margin
 * list with a blank country, the margin detail's join and id tests, and the stock list's country
 * filter and ordering.
 */
using obratia;
using stockmargin;
using Xunit;

namespace obratia.Tests.plugins
{
    public class StockMarginTests
    {
        [Fact]
        public void MarginListSqlHasNoCountryFilterForABlankCountry()
        {
            Sqls sqls = new Sqls(new Listaparams { biztips = "1,3", fizmods = "2,4", orszag = " " });

            // A blank country adds no filter line.
            Assert.DoesNotContain("orszag like", sqls.arresmaster);
            // Generated lines end with Environment.NewLine, so the final line is matched with it.
            Assert.EndsWith("order by kid1" + System.Environment.NewLine, sqls.arresmaster);
        }

        [Fact]
        public void MarginDetailSqlJoinsItsTableAndComparesWithTheChosenIds()
        {
            string sql = new Sqls(new Listaparams { biztips = "3", fizmods = "4" }).arresdetail;

            Assert.Contains("termektörzs t, btdarabjegyzek", sql);
            // A single id in biztips and in fizmods becomes an equality test on partnerid and
            // egyostipus.
            Assert.Contains("and btdarabjegyzek.partnerid = 3" + System.Environment.NewLine, sql);
            Assert.Contains("and btdarabjegyzek.egyostipus = 4" + System.Environment.NewLine, sql);
        }

        [Fact]
        public void StockListSqlIsOrderedAsChosen()
        {
            // sorrend 1 orders by knev, and a non-blank country adds a parameterized like filter.
            string sql = new Sqls(new Listaparams { sorrend = 1, orszag = "A100" }).keszletmaster;

            Assert.Contains("and orszag like @orszag", sql);
            Assert.EndsWith("order by knev" + System.Environment.NewLine, sql);
        }
    }
}
