/*
 * Exposes database tables to Entity Framework 6 as typed DbSet properties on the webkalmarEntities
 * context, one per entity type, ordered alphabetically by property name. The class is partial and
 * derives from DbContext, so these properties join every other declaration of webkalmarEntities
 * into one context type. When a context instance is constructed, DbContext finds each public
 * settable DbSet property and assigns it a set bound to that instance. Queries run as LINQ over a
 * set, and entities that are added, changed or removed through a set stay tracked by the context
 * until SaveChanges writes them.
 */
namespace obratia
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Runtime.CompilerServices;
    
    public partial class webkalmarEntities : DbContext
    {
        /// <summary>
        /// Every property follows one pattern. It is virtual, so a subclass or a test double can
        /// replace the set. It has a public setter, so DbContext's automatic discovery can assign
        /// it during construction. Both accessors carry MethodImplOptions.NoInlining, so the JIT
        /// emits a real call for each get and set instead of folding the backing-field access into
        /// the caller. A new table should copy the whole line, because a property without a public
        /// setter is not filled in by discovery and stays null.
        /// </summary>
        public virtual DbSet<crmobjectmeta> crmobjectmeta { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// A set belongs to the context instance that assigned it. Entities attached through
        /// crmtipusok or any other set here are saved only by that same instance's SaveChanges, and
        /// are not seen by another webkalmarEntities object.
        /// </summary>
        public virtual DbSet<crmtipusok> crmtipusok { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<devizatip> devizatip { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<dllparam> dllparam { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<dockat> dockat { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<dokumentumok> dokumentumok { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<feladpar> feladpar { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<felbontas> felbontas { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<felbonttip> felbonttip { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<fizfelsz> fizfelsz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<fizmod> fizmod { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<forgeng> forgeng { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<gyariszam> gyariszam { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<hivarcpenz> hivarcpenz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kategoria> kategoria { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kegyseg> kegyseg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// kegyseg and kegysegn are distinct entity types with separate sets, so a query on one
        /// never returns rows of the other. partner and partnern, and navtranzakcio and
        /// navtranzakcion, work the same way, so near-identical names must not be merged or swapped
        /// when editing callers.
        /// </summary>
        public virtual DbSet<kegysegn> kegysegn { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<keszlet> keszlet { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kivcikk> kivcikk { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kivfelbont> kivfelbont { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kivpartner> kivpartner { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krceg> krceg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krfolyo> krfolyo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krgrjog> krgrjog { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krkiegy> krkiegy { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Each set is a live query root rather than a cached list. Reading krlock or any other
        /// property hits the database only when the query is enumerated, for example by ToList or
        /// First. Until then no rows are loaded.
        /// </summary>
        public virtual DbSet<krlock> krlock { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krnaplo> krnaplo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krnaploparam> krnaploparam { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krparam> krparam { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kruser> kruser { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krusergroup> krusergroup { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kruserjog> kruserjog { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<krusernaplo> krusernaplo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kvtdarctet> kvtdarctet { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<kvtdcikk> kvtdcikk { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// This is the only property whose name differs from its entity type. Callers reach
        /// ProductMaster rows through kvtdtorzs, so a search for a set named after the type finds
        /// nothing. Renaming the property changes every caller while leaving the entity type
        /// untouched. Entity Framework maps a CLR type to a single entity set per context, so
        /// ProductMaster must not get a second DbSet property here.
        /// </summary>
        public virtual DbSet<ProductMaster> kvtdtorzs { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<leltar> leltar { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<leltartetel> leltartetel { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<listaparam> listaparam { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<minkeszl> minkeszl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<nav_apv> nav_apv { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<nav_nyo> nav_nyo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<nav_nyt> nav_nyt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<navegyseg> navegyseg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<navtranzakcio> navtranzakcio { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// navtranzakcion sits next to navtranzakcio only because of alphabetical order.
        /// Declaration order has no effect on which set a query uses, since each property is
        /// resolved by its own name and type.
        /// </summary>
        public virtual DbSet<navtranzakcion> navtranzakcion { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<nyelv> nyelv { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<nyelvszov> nyelvszov { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<partner> partner { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<partnerkulsoid> partnerkulsoid { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<partnern> partnern { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<partterm> partterm { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<parttermar> parttermar { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<partugynok> partugynok { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<pcsop> pcsop { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<pcsoptip> pcsoptip { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<pkontakt> pkontakt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Once the context is disposed, queries through raktar or any other set here throw
        /// ObjectDisposedException. A set must therefore not be cached beyond the lifetime of the
        /// context that owns it.
        /// </summary>
        public virtual DbSet<raktar> raktar { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<sorozatszla> sorozatszla { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<sorpartner> sorpartner { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public virtual DbSet<sortermek> sortermek { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// tcsop ends the list. New entity types can be added anywhere in the class, but keeping
        /// the alphabetical order makes duplicates, such as a second set for an existing type,
        /// easier to spot before the context fails at model building.
        /// </summary>
        public virtual DbSet<tcsop> tcsop { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
