using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Xunit;

namespace obratia.Tests.obratia
{
    public class ModelTests
    {
        // The model the context builds from its sets and ModellBeallit, for SQL Server, without
        // a connection: a set type without a key or a wrong mapping makes Build throw.
        [Fact]
        public void ModelBuildsFromTheEntitiesWithoutEdmx()
        {
            var mb = new DbModelBuilder();
            foreach (var p in typeof(webkalmarEntities).GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)))
                mb.RegisterEntityType(p.PropertyType.GetGenericArguments()[0]);
            webkalmarEntities.ModellBeallit(mb);
            DbModel model = mb.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));
            model.Compile();

            var tablak = model.StoreModel.Container.EntitySets.ToDictionary(s => s.Table, s => s);
            Assert.Contains("partner", tablak.Keys);
            Assert.Contains("kvtdtorzs", tablak.Keys);
            Assert.DoesNotContain("bizonylat", tablak.Keys);
            Assert.Equal(new[] { "tetelid", "gyariszam" }, tablak["gyariszam"].ElementType.KeyMembers.Select(m => m.Name));
            Assert.Equal(new[] { "ev", "biztipid", "bszam" }, tablak["arcpenz"].ElementType.KeyMembers.Select(m => m.Name));
        }

        // The program passes the EntityClient string of the generated model; the context keeps
        // only its provider connection string.
        [Fact]
        public void EntityClientStringBecomesProviderString()
        {
            const string sql = "Data Source=127.0.0.1;Initial Catalog=webkalmar;Integrated Security=True";
            using (var ctx = new webkalmarEntities("metadata=res://*/webkalmar.csdl|res://*/webkalmar.ssdl|res://*/webkalmar.msl;provider=System.Data.SqlClient;provider connection string=\"" + sql + "\""))
                Assert.Equal(sql, ctx.Database.Connection.ConnectionString);
        }
    }
}
