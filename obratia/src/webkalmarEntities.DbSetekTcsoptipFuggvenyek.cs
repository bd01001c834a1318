/*
 * Gives the Entity Framework context typed access to a set of tables and wraps five database
 * functions as composable queries. Each wrapper turns its arguments into ObjectParameters, with a
 * name or a typed null for each, and hands them to ObjectContext.CreateQuery along with decoded
 * command text. It then returns an IQueryable that runs only when enumerated. The parameter names
 * and the query strings all come from EncodedStrings.Decode with fixed numeric keys. Two wrappers
 * reuse the same key for their date parameter.
 */
namespace obratia {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    
    public partial class webkalmarEntities : DbContext
    {
        /// <summary>
        /// Each DbSet is virtual, so a subclass or mocking library can override it. Queries against
        /// these sets are tracked by this context like any other entity set.
        /// </summary>
        public virtual DbSet<tcsoptip> tcsoptip { get; set; }

        public virtual DbSet<telephely> telephely { get; set; }

        public virtual DbSet<termek> termek { get; set; }

        public virtual DbSet<termekar> termekar { get; set; }

        public virtual DbSet<termekn> termekn { get; set; }

        public virtual DbSet<termengi> termengi { get; set; }

        public virtual DbSet<termkep> termkep { get; set; }

        public virtual DbSet<tetelcsopfej> tetelcsopfej { get; set; }

        public virtual DbSet<tetelcsoport> tetelcsoport { get; set; }

        public virtual DbSet<tmp_arcpenz> tmp_arcpenz { get; set; }

        public virtual DbSet<tmp_arctet> tmp_arctet { get; set; }

        public virtual DbSet<tmp_gyariszam> tmp_gyariszam { get; set; }

        public virtual DbSet<tmp_hivarcpenz> tmp_hivarcpenz { get; set; }

        public virtual DbSet<tranzakcio> tranzakcio { get; set; }

        public virtual DbSet<uzletkoto> uzletkoto { get; set; }

        public virtual DbSet<xmlsetlocal> xmlsetlocal { get; set; }

        public virtual DbSet<vtszchecknaplo> vtszchecknaplo { get; set; }

        /// <summary>
        /// The DbFunction attribute lets LINQ to Entities translate a call to this method inside a
        /// larger query into the store function, instead of running it on the client.
        /// </summary>
        [DbFunction("webkalmarEntities", "afa_aktualis")]
        public virtual IQueryable<afa_aktualis_Result> afa_aktualis(Nullable<int> afatipus_id, Nullable<System.DateTime> hivdat)
        {
            // A null argument still produces a parameter, typed by its CLR type, so the query
            // always receives both parameters and the database sees a typed null.
            var afatipus_idParameter = afatipus_id.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71388), afatipus_id) :
                new ObjectParameter(EncodedStrings.Decode(71388), typeof(int));
    
            // Key 71414 is also used for hivdat in arfolyam_ertek, so both functions share one
            // decoded parameter name.
            var hivdatParameter = hivdat.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71414), hivdat) :
                new ObjectParameter(EncodedStrings.Decode(71414), typeof(System.DateTime));
    
            // CreateQuery only builds the query. Nothing reaches the database until the result is
            // enumerated, and a caller can add Where or Select first and have them composed into
            // the same command.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<afa_aktualis_Result>(EncodedStrings.Decode(71430), afatipus_idParameter, hivdatParameter);
        }
    
        /// <summary>
        /// Takes three optional inputs, any of which may be null. Each one becomes a named
        /// parameter in the same order as the method arguments.
        /// </summary>
        [DbFunction("webkalmarEntities", "arfolyam_ertek")]
        public virtual IQueryable<arfolyam_ertek_Result> arfolyam_ertek(Nullable<int> hivbank, string hivdev, Nullable<System.DateTime> hivdat)
        {
            var hivbankParameter = hivbank.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71548), hivbank) :
                new ObjectParameter(EncodedStrings.Decode(71548), typeof(int));
    
            // A string is a reference type, so the null test is != null. An empty string counts as
            // a value and is passed through rather than turned into a typed null.
            var hivdevParameter = hivdev != null ?
                new ObjectParameter(EncodedStrings.Decode(71566), hivdev) :
                new ObjectParameter(EncodedStrings.Decode(71566), typeof(string));
    
            var hivdatParameter = hivdat.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71414), hivdat) :
                new ObjectParameter(EncodedStrings.Decode(71414), typeof(System.DateTime));
    
            // The three parameters are passed to the decoded command text, whose references must
            // match the decoded parameter names.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<arfolyam_ertek_Result>(EncodedStrings.Decode(71582), hivbankParameter, hivdevParameter, hivdatParameter);
        }
    
        /// <summary>
        /// Follows the same pattern with two int parameters and one DateTime parameter. Each null
        /// input becomes a typed null.
        /// </summary>
        [DbFunction("webkalmarEntities", "bszam_read")]
        public virtual IQueryable<bszam_read_Result> bszam_read(Nullable<int> hivev, Nullable<int> hivbiztipid, Nullable<System.DateTime> hivdatum)
        {
            var hivevParameter = hivev.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71714), hivev) :
                new ObjectParameter(EncodedStrings.Decode(71714), typeof(int));
    
            var hivbiztipidParameter = hivbiztipid.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71728), hivbiztipid) :
                new ObjectParameter(EncodedStrings.Decode(71728), typeof(int));
    
            var hivdatumParameter = hivdatum.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71754), hivdatum) :
                new ObjectParameter(EncodedStrings.Decode(71754), typeof(System.DateTime));
    
            // Returns a deferred IQueryable of bszam_read_Result.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<bszam_read_Result>(EncodedStrings.Decode(71774), hivevParameter, hivbiztipidParameter, hivdatumParameter);
        }
    
        /// <summary>
        /// The last argument is a short, so its typed null uses typeof(short). Declaring it as int
        /// would change the parameter's type.
        /// </summary>
        [DbFunction("webkalmarEntities", "ervenyes_ar")]
        public virtual IQueryable<ervenyes_ar_Result> ervenyes_ar(Nullable<int> p_kegysegazonosito, Nullable<int> p_artipusazonosito, Nullable<System.DateTime> p_datum, Nullable<short> p_artipus)
        {
            var p_kegysegazonositoParameter = p_kegysegazonosito.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71908), p_kegysegazonosito) :
                new ObjectParameter(EncodedStrings.Decode(71908), typeof(int));
    
            var p_artipusazonositoParameter = p_artipusazonosito.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71948), p_artipusazonosito) :
                new ObjectParameter(EncodedStrings.Decode(71948), typeof(int));
    
            var p_datumParameter = p_datum.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(71988), p_datum) :
                new ObjectParameter(EncodedStrings.Decode(71988), typeof(System.DateTime));
    
            var p_artipusParameter = p_artipus.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(72006), p_artipus) :
                new ObjectParameter(EncodedStrings.Decode(72006), typeof(short));
    
            // All four parameters are supplied on every call, whether or not they hold values.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<ervenyes_ar_Result>(EncodedStrings.Decode(72028), p_kegysegazonositoParameter, p_artipusazonositoParameter, p_datumParameter, p_artipusParameter);
        }
    
        /// <summary>
        /// Here the parameter names are plain words, but the decoded names are still what the query
        /// uses, not the C# argument names.
        /// </summary>
        [DbFunction("webkalmarEntities", "termekar_lista")]
        public virtual IQueryable<termekar_lista_Result> termekar_lista(Nullable<int> termek, Nullable<int> egyseg, Nullable<System.DateTime> datum)
        {
            var termekParameter = termek.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(72226), termek) :
                new ObjectParameter(EncodedStrings.Decode(72226), typeof(int));
    
            var egysegParameter = egyseg.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(72242), egyseg) :
                new ObjectParameter(EncodedStrings.Decode(72242), typeof(int));
    
            var datumParameter = datum.HasValue ?
                new ObjectParameter(EncodedStrings.Decode(72258), datum) :
                new ObjectParameter(EncodedStrings.Decode(72258), typeof(System.DateTime));
    
            // The call is deferred like the others, so an exception from the database appears on
            // enumeration, not here.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<termekar_lista_Result>(EncodedStrings.Decode(72272), termekParameter, egysegParameter, datumParameter);
        }
    }
}
