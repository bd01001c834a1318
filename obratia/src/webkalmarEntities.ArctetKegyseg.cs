/*
 * Wraps database stored procedures as methods on the context, one method per procedure. Each
 * method turns its arguments into named ObjectParameter objects and passes them, with the
 * procedure's name, to ExecuteFunction, returning whatever integer that call returns. Every method
 * except hasznalta_tesz also takes a caller-owned sikeres output parameter. That parameter goes
 * through untouched as the last argument, so the outcome is read from it after the call. The
 * methods share no fields and need no particular call order. Each one stands alone apart from the
 * context it runs on.
 */
namespace obratia
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;
    
    public partial class webkalmarEntities : DbContext
    {
        /// <summary>
        /// Each nullable argument becomes one named parameter of the stored procedure. The names
        /// must match the procedure's parameters, or ExecuteFunction cannot bind them. Any argument
        /// may be null, and the procedure then receives a database NULL for it.
        /// </summary>
        public virtual int arctet_insertupdate(Nullable<short> melyiktabla, Nullable<int> tetelid, Nullable<int> hivtetelid, string raktid, Nullable<int> termekid, string termekkid, Nullable<int> kegysegid, Nullable<short> ev, Nullable<int> biztipid, Nullable<int> bszam, Nullable<int> afatipid, Nullable<decimal> afa, Nullable<decimal> nettoeladar, Nullable<decimal> nettodevizaeladar, Nullable<decimal> nettonyilvar, Nullable<decimal> mennyiseg, Nullable<decimal> kiegymennyiseg, Nullable<decimal> engedmeny, string megjbiz, Nullable<decimal> lefoglaltmenny, Nullable<decimal> viszony, Nullable<int> gyartasfejid, Nullable<short> garanciajegy, Nullable<short> vmegrstatus, Nullable<System.DateTime> afateljdat, ObjectParameter sikeres)
        {
            // When the argument has a value, the parameter's type comes from that value. When it
            // is null there is no value to take a type from, so the second constructor names the
            // type explicitly. This keeps the parameter typed as a short even though it carries no
            // value. The same two-branch pattern repeats for every argument in this file.
            var melyiktablaParameter = melyiktabla.HasValue ?
                new ObjectParameter("melyiktabla", melyiktabla) :
                new ObjectParameter("melyiktabla", typeof(short));
    
            var tetelidParameter = tetelid.HasValue ?
                new ObjectParameter("tetelid", tetelid) :
                new ObjectParameter("tetelid", typeof(int));
    
            var hivtetelidParameter = hivtetelid.HasValue ?
                new ObjectParameter("hivtetelid", hivtetelid) :
                new ObjectParameter("hivtetelid", typeof(int));

            // Strings are tested against null rather than with HasValue. An empty string is not
            // null, so it goes to the procedure as an empty string value and not as NULL.
            var raktidParameter = raktid != null ?
                new ObjectParameter("raktid", raktid) :
                new ObjectParameter("raktid", typeof(string));

            var termekidParameter = termekid.HasValue ?
                new ObjectParameter("termekid", termekid) :
                new ObjectParameter("termekid", typeof(int));

            var termekkidParameter = termekkid != null ?
                new ObjectParameter("termekkid", termekkid) :
                new ObjectParameter("termekkid", typeof(string));

            var kegysegidParameter = kegysegid.HasValue ?
                new ObjectParameter("kegysegid", kegysegid) :
                new ObjectParameter("kegysegid", typeof(int));

            var evParameter = ev.HasValue ?
                new ObjectParameter("ev", ev) :
                new ObjectParameter("ev", typeof(short));

            var biztipidParameter = biztipid.HasValue ?
                new ObjectParameter("biztipid", biztipid) :
                new ObjectParameter("biztipid", typeof(int));

            var bszamParameter = bszam.HasValue ?
                new ObjectParameter("bszam", bszam) :
                new ObjectParameter("bszam", typeof(int));

            var afatipidParameter = afatipid.HasValue ?
                new ObjectParameter("afatipid", afatipid) :
                new ObjectParameter("afatipid", typeof(int));

            var afaParameter = afa.HasValue ?
                new ObjectParameter("afa", afa) :
                new ObjectParameter("afa", typeof(decimal));

            var nettoeladarParameter = nettoeladar.HasValue ?
                new ObjectParameter("nettoeladar", nettoeladar) :
                new ObjectParameter("nettoeladar", typeof(decimal));

            var nettodevizaeladarParameter = nettodevizaeladar.HasValue ?
                new ObjectParameter("nettodevizaeladar", nettodevizaeladar) :
                new ObjectParameter("nettodevizaeladar", typeof(decimal));

            var nettonyilvarParameter = nettonyilvar.HasValue ?
                new ObjectParameter("nettonyilvar", nettonyilvar) :
                new ObjectParameter("nettonyilvar", typeof(decimal));

            var mennyisegParameter = mennyiseg.HasValue ?
                new ObjectParameter("mennyiseg", mennyiseg) :
                new ObjectParameter("mennyiseg", typeof(decimal));

            var kiegymennyisegParameter = kiegymennyiseg.HasValue ?
                new ObjectParameter("kiegymennyiseg", kiegymennyiseg) :
                new ObjectParameter("kiegymennyiseg", typeof(decimal));

            var engedmenyParameter = engedmeny.HasValue ?
                new ObjectParameter("engedmeny", engedmeny) :
                new ObjectParameter("engedmeny", typeof(decimal));

            var megjbizParameter = megjbiz != null ?
                new ObjectParameter("megjbiz", megjbiz) :
                new ObjectParameter("megjbiz", typeof(string));

            var lefoglaltmennyParameter = lefoglaltmenny.HasValue ?
                new ObjectParameter("lefoglaltmenny", lefoglaltmenny) :
                new ObjectParameter("lefoglaltmenny", typeof(decimal));

            var viszonyParameter = viszony.HasValue ?
                new ObjectParameter("viszony", viszony) :
                new ObjectParameter("viszony", typeof(decimal));

            var gyartasfejidParameter = gyartasfejid.HasValue ?
                new ObjectParameter("gyartasfejid", gyartasfejid) :
                new ObjectParameter("gyartasfejid", typeof(int));

            var garanciajegyParameter = garanciajegy.HasValue ?
                new ObjectParameter("garanciajegy", garanciajegy) :
                new ObjectParameter("garanciajegy", typeof(short));

            var vmegrstatusParameter = vmegrstatus.HasValue ?
                new ObjectParameter("vmegrstatus", vmegrstatus) :
                new ObjectParameter("vmegrstatus", typeof(short));

            // Any DateTime value, including DateTime.MinValue, counts as present and is sent as
            // is. Only a null afateljdat becomes a typed empty parameter.
            var afateljdatParameter = afateljdat.HasValue ?
                new ObjectParameter("afateljdat", afateljdat) :
                new ObjectParameter("afateljdat", typeof(System.DateTime));
            // The result is the count of rows affected as the command reports it, not a success
            // flag. The outcome comes back in sikeres. The caller creates that ObjectParameter and
            // reads its Value only after this call returns.
            return this.ExecuteFunction("arctet_insertupdate", melyiktablaParameter, tetelidParameter, hivtetelidParameter, raktidParameter, termekidParameter, termekkidParameter, kegysegidParameter, evParameter, biztipidParameter, bszamParameter, afatipidParameter, afaParameter, nettoeladarParameter, nettodevizaeladarParameter, nettonyilvarParameter, mennyisegParameter, kiegymennyisegParameter, engedmenyParameter, megjbizParameter, lefoglaltmennyParameter, viszonyParameter, gyartasfejidParameter, garanciajegyParameter, vmegrstatusParameter, afateljdatParameter, sikeres);
        }
    
        /// <summary>
        /// Has the same signature and body as arctet_lfupdate and differs only in the procedure
        /// name it passes. Calling the wrong one of the two still compiles and binds, so callers
        /// must pick by name. A null mennymod still makes the call and sends NULL for the change
        /// amount.
        /// </summary>
        public virtual int arctet_kmupdate(Nullable<int> tetelid, Nullable<decimal> mennymod, ObjectParameter sikeres)
        {
            var tetelidParameter = tetelid.HasValue ?
                new ObjectParameter("tetelid", tetelid) :
                new ObjectParameter("tetelid", typeof(int));

            var mennymodParameter = mennymod.HasValue ?
                new ObjectParameter("mennymod", mennymod) :
                new ObjectParameter("mennymod", typeof(decimal));

            // The sikeres object is passed through unchanged, so any value the procedure writes
            // lands in the instance the caller supplied.
            return this.ExecuteFunction("arctet_kmupdate", tetelidParameter, mennymodParameter, sikeres);
        }
    
        /// <summary>
        /// Builds the same tetelid and mennymod parameters as arctet_kmupdate, but targets
        /// arctet_lfupdate. Any change to one parameter list should be checked against the other
        /// procedure's definition.
        /// </summary>
        public virtual int arctet_lfupdate(Nullable<int> tetelid, Nullable<decimal> mennymod, ObjectParameter sikeres)
        {
            var tetelidParameter = tetelid.HasValue ?
                new ObjectParameter("tetelid", tetelid) :
                new ObjectParameter("tetelid", typeof(int));

            var mennymodParameter = mennymod.HasValue ?
                new ObjectParameter("mennymod", mennymod) :
                new ObjectParameter("mennymod", typeof(decimal));

            // The integer returned is whatever ExecuteFunction reports, not the value written to
            // sikeres. Callers must check sikeres for the outcome.
            return this.ExecuteFunction("arctet_lfupdate", tetelidParameter, mennymodParameter, sikeres);
        }
    
        /// <summary>
        /// Takes a single key and the sikeres output. A null artipusid does not stop the call; it
        /// reaches the procedure as NULL.
        /// </summary>
        public virtual int artip_torol(Nullable<int> artipusid, ObjectParameter sikeres)
        {
            var artipusidParameter = artipusid.HasValue ?
                new ObjectParameter("artipusid", artipusid) :
                new ObjectParameter("artipusid", typeof(int));

            return this.ExecuteFunction("artip_torol", artipusidParameter, sikeres);
        }
    
        /// <summary>
        /// Follows the same single-key pattern as artip_torol, differing only in the parameter name
        /// biztipid and the procedure called.
        /// </summary>
        public virtual int biztip_torol(Nullable<int> biztipid, ObjectParameter sikeres)
        {
            var biztipidParameter = biztipid.HasValue ?
                new ObjectParameter("biztipid", biztipid) :
                new ObjectParameter("biztipid", typeof(int));

            return this.ExecuteFunction("biztip_torol", biztipidParameter, sikeres);
        }
    
        /// <summary>
        /// Follows the same single-key pattern, with fizmodid as the only input. The method is
        /// virtual, like the others here, so a derived context can override it, for example to
        /// stand in for the database in tests.
        /// </summary>
        public virtual int fizmod_torol(Nullable<int> fizmodid, ObjectParameter sikeres)
        {
            var fizmodidParameter = fizmodid.HasValue ?
                new ObjectParameter("fizmodid", fizmodid) :
                new ObjectParameter("fizmodid", typeof(int));

            return this.ExecuteFunction("fizmod_torol", fizmodidParameter, sikeres);
        }
    
        /// <summary>
        /// Takes two shorts, muvelet and melyiktabla, that the procedure receives as they are. No
        /// range check happens here, so any short value, or NULL, reaches the database.
        /// </summary>
        public virtual int gyariszam_insertupdate(Nullable<short> muvelet, Nullable<short> melyiktabla, Nullable<int> tetelid, string gyariszam, string ujgyariszam, ObjectParameter sikeres)
        {
            var muveletParameter = muvelet.HasValue ?
                new ObjectParameter("muvelet", muvelet) :
                new ObjectParameter("muvelet", typeof(short));

            var melyiktablaParameter = melyiktabla.HasValue ?
                new ObjectParameter("melyiktabla", melyiktabla) :
                new ObjectParameter("melyiktabla", typeof(short));

            var tetelidParameter = tetelid.HasValue ?
                new ObjectParameter("tetelid", tetelid) :
                new ObjectParameter("tetelid", typeof(int));

            // gyariszam and ujgyariszam are converted independently. One can be NULL while the
            // other carries a value, including an empty string.
            var gyariszamParameter = gyariszam != null ?
                new ObjectParameter("gyariszam", gyariszam) :
                new ObjectParameter("gyariszam", typeof(string));

            var ujgyariszamParameter = ujgyariszam != null ?
                new ObjectParameter("ujgyariszam", ujgyariszam) :
                new ObjectParameter("ujgyariszam", typeof(string));

            return this.ExecuteFunction("gyariszam_insertupdate", muveletParameter, melyiktablaParameter, tetelidParameter, gyariszamParameter, ujgyariszamParameter, sikeres);
        }
    
        /// <summary>
        /// This is the only method in the file without a sikeres output. Its sole result is the
        /// integer from ExecuteFunction. Both arguments are plain strings passed on as values, so
        /// their content goes to the procedure unchanged.
        /// </summary>
        public virtual int hasznalta_tesz(string tablenev, string feltetel)
        {
            var tablenevParameter = tablenev != null ?
                new ObjectParameter("tablenev", tablenev) :
                new ObjectParameter("tablenev", typeof(string));

            var feltetelParameter = feltetel != null ?
                new ObjectParameter("feltetel", feltetel) :
                new ObjectParameter("feltetel", typeof(string));

            // Only two parameters are passed here, so the procedure must declare no further
            // required parameters for this call to bind.
            return this.ExecuteFunction("hasznalta_tesz", tablenevParameter, feltetelParameter);
        }
    
        /// <summary>
        /// Takes two sets of ev, biztipid and bszam values. The hiv-prefixed set travels as
        /// separate parameters, so any of the seven may be NULL independently of the others.
        /// </summary>
        public virtual int hivarcpenz_insertupdate(Nullable<short> melyiktabla, Nullable<short> ev, Nullable<int> biztipid, Nullable<int> bszam, Nullable<short> hivev, Nullable<int> hivbiztipid, Nullable<int> hivbszam, ObjectParameter sikeres)
        {
            var melyiktablaParameter = melyiktabla.HasValue ?
                new ObjectParameter("melyiktabla", melyiktabla) :
                new ObjectParameter("melyiktabla", typeof(short));

            var evParameter = ev.HasValue ?
                new ObjectParameter("ev", ev) :
                new ObjectParameter("ev", typeof(short));

            var biztipidParameter = biztipid.HasValue ?
                new ObjectParameter("biztipid", biztipid) :
                new ObjectParameter("biztipid", typeof(int));

            var bszamParameter = bszam.HasValue ?
                new ObjectParameter("bszam", bszam) :
                new ObjectParameter("bszam", typeof(int));

            // hivev is typed short like ev, while hivbiztipid and hivbszam are int, matching their
            // unprefixed counterparts.
            var hivevParameter = hivev.HasValue ?
                new ObjectParameter("hivev", hivev) :
                new ObjectParameter("hivev", typeof(short));

            var hivbiztipidParameter = hivbiztipid.HasValue ?
                new ObjectParameter("hivbiztipid", hivbiztipid) :
                new ObjectParameter("hivbiztipid", typeof(int));

            var hivbszamParameter = hivbszam.HasValue ?
                new ObjectParameter("hivbszam", hivbszam) :
                new ObjectParameter("hivbszam", typeof(int));

            // Seven inputs are built, and sikeres is appended as the eighth argument without
            // conversion.
            return this.ExecuteFunction("hivarcpenz_insertupdate", melyiktablaParameter, evParameter, biztipidParameter, bszamParameter, hivevParameter, hivbiztipidParameter, hivbszamParameter, sikeres);
        }
    
        /// <summary>
        /// The key is named kegysegkod here, not kegysegid as in arctet_insertupdate. The
        /// ObjectParameter name must follow this procedure's own parameter name.
        /// </summary>
        public virtual int kegyseg_torol(Nullable<int> kegysegkod, ObjectParameter sikeres)
        {
            var kegysegkodParameter = kegysegkod.HasValue ?
                new ObjectParameter("kegysegkod", kegysegkod) :
                new ObjectParameter("kegysegkod", typeof(int));

            // As in the other single-key methods, the key parameter comes first and sikeres comes
            // last.
            return this.ExecuteFunction("kegyseg_torol", kegysegkodParameter, sikeres);
        }
    }
}
