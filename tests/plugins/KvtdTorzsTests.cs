/*
 * Reads the p009 plug-in's Connectionextra1 script through its internal Resources class and checks
 * that it creates kvtdtorzs and kvtdcikk. It also checks that the script names every property of
 * ProductMaster and kvtdcikk as a column.
 */
extern alias p009;
using System.Reflection;
using System.Resources;
using Xunit;

namespace obratia.Tests.plugins
{
    public class KvtdTorzsTests
    {
        [Fact]
        public void DatabaseUpdateScriptCreatesTheTablesThePluginReads()
        {
            // DatabaseUpdate runs Connectionextra1 from the plug-in's string table.
            var rm = (ResourceManager)typeof(p009::ProductPlugin.ProductDisplay).Assembly.GetType("fenrador.Properties.Resources")
                .GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string script = rm.GetString("Connectionextra1");

            Assert.Contains("create table kvtdtorzs", script);
            Assert.Contains("create table kvtdcikk", script);
            // The trailing space stops a name from passing only as the prefix of a longer word.
            foreach (PropertyInfo pi in typeof(ProductMaster).GetProperties())
                Assert.Contains(pi.Name + " ", script);
            foreach (PropertyInfo pi in typeof(kvtdcikk).GetProperties())
                Assert.Contains(pi.Name + " ", script);
        }
    }
}
