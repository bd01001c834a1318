/*
 * Connects the Entity Framework 6 code-first context to an existing database and builds its model
 * by hand. Every constructor passes its argument through ProviderConnectionString. That method
 * resolves a config name and strips an EntityClient wrapper, leaving a SQL Server string that
 * DbContext can use directly. ModellBeallit sets table names and keys one entity at a time, drops
 * a list of types, and then ignores every type that has no set property on the context, using
 * HalmazTipus for that test. The static constructor turns off database initialization, so the
 * model must match the existing tables as they are.
 */
namespace obratia
{
    using System;
    using System.Configuration;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class webkalmarEntities : DbContext
    {
        /// <summary>
        /// A static constructor runs once, before the first instance or static member is used, so
        /// the initializer is switched off before any context can touch the database.
        /// </summary>
        static webkalmarEntities()
        {
            // The database exists; the context never creates or migrates it.
            Database.SetInitializer<webkalmarEntities>(null);
        }

        /// <summary>
        /// The config name takes the same path as any other string, so an EntityClient entry in the
        /// config file also ends up as a plain provider string.
        /// </summary>
        public webkalmarEntities()
            : this("name=webkalmarEntities")
        {
        }

        /// <summary>
        /// Takes either an EntityClient string (metadata=…;provider connection string="…") or a
        /// plain SQL Server connection string, or name=… of the config file.
        /// </summary>
        public webkalmarEntities(string connectionString)
            : base(ProviderConnectionString(connectionString))
        {
        }

        /// <summary>
        /// Example: metadata=…;provider=System.Data.SqlClient;provider connection string="data
        /// source=.;initial catalog=x" yields data source=.;initial catalog=x. A plain SQL Server
        /// string has no such key and comes back unchanged. A null argument throws at StartsWith.
        /// </summary>
        private static string ProviderConnectionString(string connectionString)
        {
            if (connectionString.StartsWith("name=", StringComparison.OrdinalIgnoreCase))
            {
                // Substring(5) skips the five characters of name=, so name=webkalmarEntities looks
                // up the entry webkalmarEntities.
                ConnectionStringSettings beallitas = ConfigurationManager.ConnectionStrings[connectionString.Substring(5)];
                // With no such entry, the name=… form is passed on unchanged, and resolving or
                // rejecting it is left to DbContext.
                if (beallitas == null)
                    return connectionString;
                connectionString = beallitas.ConnectionString;
            }
            // The builder parses the key=value pairs and unquotes the quoted provider string, so
            // the semicolons inside it stay within one value; key lookup ignores case.
            DbConnectionStringBuilder sb = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object provider;
            // The edmx named by metadata= is not part of the program; the model is built from the
            // entity classes, so only the provider connection string is used.
            return sb.TryGetValue("provider connection string", out provider) ? (string)provider : connectionString;
        }

        /// <summary>
        /// The model in place of the edmx: table names are the class names, keys are those the
        /// code reads and writes by.
        /// </summary>
        public static void ModellBeallit(DbModelBuilder modelBuilder)
        {
            // Without this, EF would look for the plural of each class name as its table, not for
            // a table named exactly like the class.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            // In a composite key, the order of the anonymous type's members is the key order, and
            // DbSet.Find expects its values in that order: here ev, biztipid, bszam, afatipid.
            modelBuilder.Entity<afabontas>().HasKey(x => new { x.ev, x.biztipid, x.bszam, x.afatipid });
            modelBuilder.Entity<afatipusok>().HasKey(x => x.afatipusid);
            modelBuilder.Entity<arcpenz>().HasKey(x => new { x.ev, x.biztipid, x.bszam });
            modelBuilder.Entity<arctet>().HasKey(x => x.tetelid);
            modelBuilder.Entity<arfolyam>().HasKey(x => new { x.bankid, x.devrovnev, x.devdat });
            modelBuilder.Entity<bizsorsz>().HasKey(x => new { x.ev, x.biztipid });
            modelBuilder.Entity<crmmentettkeresesek>().HasKey(x => x.keresesid);
            modelBuilder.Entity<crmmetatipus>().HasKey(x => x.metatipusid);
            // By EF convention a lone integer key is generated by the store. Setting None means
            // inserts send the crmid the code has set, and EF does not expect the database to fill
            // it.
            modelBuilder.Entity<crmobject>().HasKey(x => x.crmid).Property(x => x.crmid).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<crmobjectmeta>().HasKey(x => x.metaid);
            modelBuilder.Entity<crmtipusok>().HasKey(x => x.crmtipusid);
            modelBuilder.Entity<devizatip>().HasKey(x => x.devrovnev);
            modelBuilder.Entity<dllparam>().HasKey(x => x.param);
            modelBuilder.Entity<dockat>().HasKey(x => new { x.dokid, x.kategoriaid });
            modelBuilder.Entity<dokumentumok>().HasKey(x => x.dokid);
            modelBuilder.Entity<feladpar>().HasKey(x => new { x.biztipid, x.fizmodid });
            // No key is declared here, so felbonttip's key comes from EF's naming conventions. The
            // two ignored properties get no columns and are neither read nor written.
            modelBuilder.Entity<felbonttip>().Ignore(x => x.felbtipid).Ignore(x => x.felbiroid);
            // A C# member cannot have the same name as its class, so the property is gyariszam1
            // and is mapped back to the column gyariszam. tmp_gyariszam has a different name and
            // keeps the plain property name.
            modelBuilder.Entity<gyariszam>().HasKey(x => new { x.tetelid, x.gyariszam1 }).Property(x => x.gyariszam1).HasColumnName("gyariszam");
            modelBuilder.Entity<hivarcpenz>().HasKey(x => new { x.ev, x.biztipid, x.bszam, x.hivev, x.hivbiztipid, x.hivbszam });
            modelBuilder.Entity<krceg>().HasKey(x => x.cegnev);
            modelBuilder.Entity<krgrjog>().HasKey(x => new { x.krusergroupid, x.jog });
            modelBuilder.Entity<krkiegy>().HasKey(x => new { x.ev, x.biztipid, x.bszam });
            // krparam.ev is the key and must be supplied by the code on insert, for the same
            // reason as crmid.
            modelBuilder.Entity<krparam>().HasKey(x => x.ev).Property(x => x.ev).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<kruserjog>().HasKey(x => new { x.kruserid, x.jog, x.ervkezd });
            modelBuilder.Entity<kvtdarctet>().HasKey(x => new { x.tetelid, x.kvtdtorzskod });
            modelBuilder.Entity<kvtdcikk>().HasKey(x => new { x.termekid, x.kegysegid, x.kvtdtorzskod });
            modelBuilder.Entity<leltartetel>().HasKey(x => new { x.leltarid, x.termekid });
            modelBuilder.Entity<listaparam>().HasKey(x => new { x.listakod, x.kruserid });
            modelBuilder.Entity<minkeszl>().HasKey(x => new { x.termekid, x.ervkezd });
            modelBuilder.Entity<nav_apv>().HasKey(x => x.valt_nev);
            modelBuilder.Entity<nav_nyo>().HasKey(x => new { x.nyomtip_azon, x.eazon });
            modelBuilder.Entity<nav_nyt>().HasKey(x => x.nyomtip_azon);
            modelBuilder.Entity<navegyseg>().HasKey(x => x.navkod);
            modelBuilder.Entity<navtranzakcio>().HasKey(x => x.navid);
            modelBuilder.Entity<navtranzakcion>().HasKey(x => new { x.navid, x.navnaploido });
            modelBuilder.Entity<partnerkulsoid>().HasKey(x => new { x.partnerid, x.kulsoid });
            modelBuilder.Entity<partterm>().HasKey(x => new { x.partnerid, x.termekid });
            modelBuilder.Entity<parttermar>().HasKey(x => new { x.partnerid, x.termekid, x.kegysegid, x.ervkezd });
            modelBuilder.Entity<pcsop>().HasKey(x => new { x.partnerid, x.pcstipid });
            modelBuilder.Entity<pcsoptip>().HasKey(x => x.pcstipid);
            modelBuilder.Entity<pkontakt>().HasKey(x => new { x.partnerid, x.tipus });
            // ProductMaster is the only class whose name differs from its table, so ToTable maps
            // it explicitly to kvtdtorzs.
            modelBuilder.Entity<ProductMaster>().ToTable("kvtdtorzs").HasKey(x => x.kvtdtorzsid);
            modelBuilder.Entity<raktar>().HasKey(x => x.raktid);
            modelBuilder.Entity<tcsop>().HasKey(x => new { x.termekid, x.tcstipid });
            modelBuilder.Entity<tcsoptip>().HasKey(x => x.tcstipid);
            modelBuilder.Entity<tetelcsopfej>().HasKey(x => x.tetelcsopid);
            modelBuilder.Entity<tetelcsoport>().HasKey(x => new { x.tetelcsopid, x.termekid, x.kegysegid });
            modelBuilder.Entity<tmp_arcpenz>().HasKey(x => new { x.ev, x.biztipid, x.bszam });
            modelBuilder.Entity<tmp_arctet>().HasKey(x => x.tetelid);
            modelBuilder.Entity<tmp_gyariszam>().HasKey(x => new { x.tetelid, x.gyariszam });
            modelBuilder.Entity<tmp_hivarcpenz>().HasKey(x => new { x.ev, x.biztipid, x.bszam, x.hivev, x.hivbiztipid, x.hivbszam });
            modelBuilder.Entity<tranzakcio>().HasKey(x => x.tranid);
            modelBuilder.Entity<uzletkoto>().HasKey(x => x.uzkotoid);
            modelBuilder.Entity<vtszchecknaplo>().HasKey(x => new { x.ev, x.biztipid, x.bszam });
            // xmlsetlocal.xmlsetid is likewise never filled by the database; the code sets it
            // before saving.
            modelBuilder.Entity<xmlsetlocal>().HasKey(x => x.xmlsetid).Property(x => x.xmlsetid).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);

            // Tables whose columns no code uses (webkalmar.Entities.Egyeb.cs).
            modelBuilder.Ignore(new[] { typeof(bizonylat), typeof(kegysegn), typeof(keszlet), typeof(kivcikk), typeof(kivfelbont), typeof(kivpartner), typeof(krfolyo), typeof(krlock), typeof(krnaplo), typeof(krnaploparam), typeof(krusernaplo), typeof(nyelvszov), typeof(partnern), typeof(partugynok), typeof(sorozatszla), typeof(sorpartner), typeof(sortermek), typeof(termekn) });

            // Only the classes of the sets are tables: the display classes that derive from them
            // (CrmobjectDisplay : crmobject …) are not mapped.
            modelBuilder.Types().Where(t => !HalmazTipus(t)).Configure(c => c.Ignore());
        }

        /// <summary>
        /// Returns true when some public property of the context is generic with t as its first
        /// type argument, which is how the DbSet&lt;T&gt; properties are found. The comparison is
        /// exact, so a class derived from a set's type returns false and ModellBeallit ignores it.
        /// A type reached only through navigation from a set is ignored as well.
        /// </summary>
        private static bool HalmazTipus(Type t)
        {
            // The reflection scan runs on every call and gives the same answer each time, because
            // the context's property list does not change.
            foreach (var p in typeof(webkalmarEntities).GetProperties())
                if (p.PropertyType.IsGenericType && p.PropertyType.GetGenericArguments()[0] == t)
                    return true;
            return false;
        }
    }
}
