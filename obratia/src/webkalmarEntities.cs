/*
 * Reads single values from the bizonylat and bizsorsz tables with raw parameterised SQL, builds
 * the EF model through ModellBeallit, and exposes entity sets as DbSet properties over private
 * fields. The three lookup methods all take the same triple (ev, biztipid, bszam) and run through
 * this context's Database connection, so they share its connection and any open transaction. Each
 * collapses "no row" and "NULL column" into 0, so callers cannot tell a missing document from a
 * zero value. Further private DbSet fields follow the properties with no property of their own in
 * this part of the class.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace obratia
{
    public partial class webkalmarEntities : DbContext
    {
        /// <summary>
        /// Inside a LINQ to Entities query, the DbFunction attribute maps the call to the
        /// "ekalmarmodel" function of the same name and the C# body is not run; called directly,
        /// the body below queries the database.
        /// </summary>
        [System.Data.Entity.DbFunctionAttribute("ekalmarmodel", "StronozottEE")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int StronozottEE(short ev, int biztipid, int bszam)
        {
            // ISNULL turns a NULL stronozott into 0, and FirstOrDefault gives null when no
            // bizonylat row matches, which GetValueOrDefault also turns into 0. For example, a
            // triple with no row and a row whose stronozott is NULL both return 0. The short
            // result is widened to int. With several matching rows, the first one the server
            // returns is used, since there is no ORDER BY.
            return this.Database.SqlQuery<System.Nullable<short>>("\tSELECT ISNULL(stronozott,0)\r\n\tFROM bizonylat b\r\n\tWHERE ev=@ev AND biztipid=@biztipid AND bszam=@bszam", new object[] { new System.Data.SqlClient.SqlParameter("ev", ev), new System.Data.SqlClient.SqlParameter("biztipid", biztipid), new System.Data.SqlClient.SqlParameter("bszam", bszam)}).FirstOrDefault().GetValueOrDefault();
        }

        [System.Data.Entity.DbFunctionAttribute("ekalmarmodel", "StornoBizonylatE")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int StornoBizonylatE(short ev, int biztipid, int bszam)
        {
            // Same pattern as StronozottEE, but reads stornohiva as a nullable int. A missing row
            // or a NULL stornohiva yields 0, so 0 cannot be told apart from a stored 0.
            return this.Database.SqlQuery<System.Nullable<int>>("\tSELECT ISNULL(b.stornohiva,0)\r\n\tFROM bizonylat b\r\n\tWHERE ev=@ev AND biztipid=@biztipid AND bszam=@bszam", new object[] { new System.Data.SqlClient.SqlParameter("ev", ev), new System.Data.SqlClient.SqlParameter("biztipid", biztipid), new System.Data.SqlClient.SqlParameter("bszam", bszam)}).FirstOrDefault().GetValueOrDefault();
        }

        [System.Data.Entity.DbFunctionAttribute("ekalmarmodel", "FelletthasznalvaE")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int FelletthasznalvaE(short ev, int biztipid, int bszam)
        {
            // The outer SELECT has no FROM, so it always returns exactly one row: the CASE gives
            // TOP 1 bizszam when the COUNT is above 0, otherwise 0. The filter compares column
            // bizszam with the ev argument, so any nonzero result equals ev. FirstOrDefault is
            // null only when the chosen bizszam is NULL, and GetValueOrDefault maps that to 0.
            // With no ORDER BY, the row TOP 1 picks among several is up to the server.
            return this.Database.SqlQuery<System.Nullable<int>>("\t\tSELECT\r\n\t\t\tCASE\r\n\t\t\t\tWHEN\r\n\t\t\t\t\t(\r\n\t\t\t\t\t\tSELECT count(*)\r\n\t\t\t\t\t\tFROM bizsorsz\r\n\t\t\t\t\t\tWHERE bizszam=@ev and biztipid=@biztipid AND bizfsorszam=@bszam\r\n\t\t\t\t\t)>0\r\n\t\t\t\tTHEN\r\n\t\t\t\t\t(\r\n\t\t\t\t\t\tSELECT top 1 bizszam\r\n\t\t\t\t\t\tFROM bizsorsz\r\n\t\t\t\t\t\tWHERE bizszam=@ev and biztipid=@biztipid AND bizfsorszam=@bszam\r\n\t\t\t\t\t)\r\n\t\t\t\tELSE 0\r\n\t\t\tEND", new object[] { new System.Data.SqlClient.SqlParameter("ev", ev), new System.Data.SqlClient.SqlParameter("biztipid", biztipid), new System.Data.SqlClient.SqlParameter("bszam", bszam)}).FirstOrDefault().GetValueOrDefault();
        }

        /// <summary>
        /// The model is built from the entity classes over the existing database (see
        /// ModellBeallit); no initializer runs, so EF never creates or changes the schema.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base implementation is not called, so all model configuration for this context
            // comes from ModellBeallit.
            ModellBeallit(modelBuilder);
        }
    
        /// <summary>
        /// These backing fields start null. The DbContext constructor fills them through the public
        /// DbSet properties below, which EF6 finds and assigns by reflection when they have a
        /// public setter.
        /// </summary>
        private DbSet<afabontas> afabontas1;
        private DbSet<afatip> afatip1;
        private DbSet<afatipusok> afatipusok1;
        private DbSet<arcpenz> arcpenz1;
        private DbSet<arctet> arctet1;
        private DbSet<arfolyam> arfolyam1;
        private DbSet<artip> artip1;
        private DbSet<bank> bank1;
        private DbSet<bizonylat> bizonylat1;
        private DbSet<biztip> biztip1;
        private DbSet<bizsorsz> bizsorsz1;
        private DbSet<crmmentettkeresesek> crmmentettkeresesek1;
        private DbSet<crmmetatipus> crmmetatipus1;
        private DbSet<crmobject> crmobject1;

        /// <summary>
        /// Each set property is a plain pass-through to its field. Being virtual, a derived context
        /// or test double can override it to return a different set. Assigning through the setter
        /// replaces the set that EF put there.
        /// </summary>
        public virtual DbSet<afabontas> afabontas
        {
            get { return afabontas1; }
            set { afabontas1 = value; }
        }

        public virtual DbSet<afatip> afatip
        {
            get { return afatip1; }
            set { afatip1 = value; }
        }

        public virtual DbSet<afatipusok> afatipusok
        {
            get { return afatipusok1; }
            set { afatipusok1 = value; }
        }

        public virtual DbSet<arcpenz> arcpenz
        {
            get { return arcpenz1; }
            set { arcpenz1 = value; }
        }

        public virtual DbSet<arctet> arctet
        {
            get { return arctet1; }
            set { arctet1 = value; }
        }

        public virtual DbSet<arfolyam> arfolyam
        {
            get { return arfolyam1; }
            set { arfolyam1 = value; }
        }

        public virtual DbSet<artip> artip
        {
            get { return artip1; }
            set { artip1 = value; }
        }

        public virtual DbSet<bank> bank
        {
            get { return bank1; }
            set { bank1 = value; }
        }

        public virtual DbSet<bizonylat> bizonylat
        {
            get { return bizonylat1; }
            set { bizonylat1 = value; }
        }

        public virtual DbSet<biztip> biztip
        {
            get { return biztip1; }
            set { biztip1 = value; }
        }

        public virtual DbSet<bizsorsz> bizsorsz
        {
            get { return bizsorsz1; }
            set { bizsorsz1 = value; }
        }

        public virtual DbSet<crmmentettkeresesek> crmmentettkeresesek
        {
            get { return crmmentettkeresesek1; }
            set { crmmentettkeresesek1 = value; }
        }

        public virtual DbSet<crmmetatipus> crmmetatipus
        {
            get { return crmmetatipus1; }
            set { crmmetatipus1 = value; }
        }

        public virtual DbSet<crmobject> crmobject
        {
            get { return crmobject1; }
            set { crmobject1 = value; }
        }
        /// <summary>
        /// This second group of backing fields has no property in this part of the class. EF's
        /// automatic set initialisation goes through public setters, so a field here stays null
        /// until something assigns it.
        /// </summary>
        private DbSet<crmobjectmeta> crmobjectmeta1;
        private DbSet<crmtipusok> crmtipusok1;
        private DbSet<devizatip> devizatip1;
        private DbSet<dllparam> dllparam1;
        private DbSet<dockat> dockat1;
        private DbSet<dokumentumok> dokumentumok1;
        private DbSet<feladpar> feladpar1;
        private DbSet<felbontas> felbontas1;
        private DbSet<felbonttip> felbonttip1;
        private DbSet<fizfelsz> fizfelsz1;
        private DbSet<fizmod> fizmod1;
        private DbSet<forgeng> forgeng1;
        private DbSet<gyariszam> gyariszam1;
        private DbSet<hivarcpenz> hivarcpenz1;
        private DbSet<kategoria> kategoria1;
        private DbSet<kegyseg> kegyseg1;
        private DbSet<kegysegn> kegysegn1;
        private DbSet<keszlet> keszlet1;
        private DbSet<kivcikk> kivcikk1;
        private DbSet<kivfelbont> kivfelbont1;
        private DbSet<kivpartner> kivpartner1;
        private DbSet<krceg> krceg1;
        private DbSet<krfolyo> krfolyo1;
        private DbSet<krgrjog> krgrjog1;
        private DbSet<krkiegy> krkiegy1;
        private DbSet<krlock> krlock1;
        private DbSet<krnaplo> krnaplo1;
        private DbSet<krnaploparam> krnaploparam1;
        private DbSet<krparam> krparam1;
        private DbSet<kruser> kruser1;
        private DbSet<krusergroup> krusergroup1;
        private DbSet<kruserjog> kruserjog1;
        private DbSet<krusernaplo> krusernaplo1;
        private DbSet<kvtdarctet> kvtdarctet1;
        private DbSet<kvtdcikk> kvtdcikk1;
        /// <summary>
        /// The field name kvtdtorzs1 does not follow the type name as the others do. It holds the
        /// ProductMaster set, so code that looks the field up by entity name will not find it.
        /// </summary>
        private DbSet<ProductMaster> kvtdtorzs1;
        private DbSet<leltar> leltar1;
        private DbSet<leltartetel> leltartetel1;
        private DbSet<listaparam> listaparam1;
        private DbSet<minkeszl> minkeszl1;
        private DbSet<nav_apv> nav_apv1;
        private DbSet<nav_nyo> nav_nyo1;
        private DbSet<nav_nyt> nav_nyt1;
        private DbSet<navegyseg> navegyseg1;
        private DbSet<navtranzakcio> navtranzakcio1;
        private DbSet<navtranzakcion> navtranzakcion1;
        private DbSet<nyelv> nyelv1;
        private DbSet<nyelvszov> nyelvszov1;
        private DbSet<partner> partner1;
        private DbSet<partnerkulsoid> partnerkulsoid1;
        private DbSet<partnern> partnern1;
        private DbSet<partterm> partterm1;
        private DbSet<parttermar> parttermar1;
        private DbSet<partugynok> partugynok1;
        private DbSet<pcsop> pcsop1;
        private DbSet<pcsoptip> pcsoptip1;
        private DbSet<pkontakt> pkontakt1;
        private DbSet<raktar> raktar1;
        private DbSet<sorozatszla> sorozatszla1;
        private DbSet<sorpartner> sorpartner1;
        private DbSet<sortermek> sortermek1;
        private DbSet<tcsop> tcsop1;
        private DbSet<tcsoptip> tcsoptip1;
        private DbSet<telephely> telephely1;
        private DbSet<termek> termek1;
        private DbSet<termekar> termekar1;
        private DbSet<termekn> termekn1;
        private DbSet<termengi> termengi1;
        private DbSet<termkep> termkep1;
        private DbSet<tetelcsopfej> tetelcsopfej1;
        private DbSet<tetelcsoport> tetelcsoport1;
        private DbSet<tmp_arcpenz> tmp_arcpenz1;
        private DbSet<tmp_arctet> tmp_arctet1;
        private DbSet<tmp_gyariszam> tmp_gyariszam1;
        private DbSet<tmp_hivarcpenz> tmp_hivarcpenz1;
        private DbSet<tranzakcio> tranzakcio1;
        private DbSet<uzletkoto> uzletkoto1;
        private DbSet<xmlsetlocal> xmlsetlocal1;
        /// <summary>
        /// The last field follows the same rule as the rest: null until assigned, with no property
        /// of its own in this part of the class.
        /// </summary>
        private DbSet<vtszchecknaplo> vtszchecknaplo1;
    }
}
