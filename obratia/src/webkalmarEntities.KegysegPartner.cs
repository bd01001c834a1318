/*
 * Maps four database stored procedures onto methods of a partial DbContext subclass, so callers
 * can run them with ordinary C# arguments. Each method turns every argument into a named
 * ObjectParameter. A present argument gets a parameter with a value, and a null one gets a typed
 * parameter with no value. The method then passes the procedure name, those inputs and the
 * caller's sikeres parameter to ExecuteFunction. The methods keep no state of their own and do not
 * depend on one another, so they can be called in any order, and results come back both as the int
 * return and through sikeres.
 */
namespace obratia
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    
    public partial class webkalmarEntities : DbContext
    {
        /// <summary>
        /// Wraps the kegyseg_update stored procedure. Every input is optional on the C# side, but
        /// each one is still sent: a missing value goes out as a typed database null. The procedure
        /// therefore always receives all fifteen inputs plus sikeres.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual int kegyseg_update(Nullable<int> kegysegid, Nullable<int> termekid, string kid1, string knev, Nullable<short> alap, Nullable<decimal> viszony, Nullable<decimal> nettotomeg, Nullable<decimal> bruttotomeg, Nullable<decimal> terfogat, Nullable<decimal> pack, string polc, Nullable<short> szortie, Nullable<short> megjelenik, Nullable<short> szortibiz, Nullable<int> kruserid, ObjectParameter sikeres)
        {
            // Boxing a Nullable<int> that holds a value yields a plain boxed int, so both branches
            // produce an Int32 parameter. For example, kegysegid = 42 gives a parameter named
            // kegysegid with value 42, while null gives the same name and type with no value. The
            // typeof in the null branch has to stay in step with the argument's type.
            var kegysegidParameter = kegysegid.HasValue ?
                new ObjectParameter("kegysegid", kegysegid) :
                new ObjectParameter("kegysegid", typeof(int));
    
            // termekid follows the same rule: zero is a real value and is sent as 0, never turned
            // into null.
            var termekidParameter = termekid.HasValue ?
                new ObjectParameter("termekid", termekid) :
                new ObjectParameter("termekid", typeof(int));
    
            // Strings are checked with != null rather than HasValue. Any non-null string is sent
            // exactly as given, with no trimming or length check here, so length limits are
            // enforced only by the database.
            var kid1Parameter = kid1 != null ?
                new ObjectParameter("kid1", kid1) :
                new ObjectParameter("kid1", typeof(string));
    
            var knevParameter = knev != null ?
                new ObjectParameter("knev", knev) :
                new ObjectParameter("knev", typeof(string));
    
            // alap is Int16 on the C# side, so values outside -32768 to 32767 cannot reach this
            // method and the caller has to narrow them first. The null branch uses typeof(short)
            // to match.
            var alapParameter = alap.HasValue ?
                new ObjectParameter("alap", alap) :
                new ObjectParameter("alap", typeof(short));
    
            // No precision or scale is set on the decimal parameters built here, so the provider
            // and the procedure's declared types decide how a value such as 1.23456 is stored.
            var viszonyParameter = viszony.HasValue ?
                new ObjectParameter("viszony", viszony) :
                new ObjectParameter("viszony", typeof(decimal));
    
            var nettotomegParameter = nettotomeg.HasValue ?
                new ObjectParameter("nettotomeg", nettotomeg) :
                new ObjectParameter("nettotomeg", typeof(decimal));
    
            // bruttotomeg is built independently of nettotomeg; nothing here compares the two or
            // checks that either is non-negative.
            var bruttotomegParameter = bruttotomeg.HasValue ?
                new ObjectParameter("bruttotomeg", bruttotomeg) :
                new ObjectParameter("bruttotomeg", typeof(decimal));
    
            var terfogatParameter = terfogat.HasValue ?
                new ObjectParameter("terfogat", terfogat) :
                new ObjectParameter("terfogat", typeof(decimal));
    
            // pack is a decimal as well, so fractional values pass through unchanged rather than
            // being rounded to a whole number here.
            var packParameter = pack.HasValue ?
                new ObjectParameter("pack", pack) :
                new ObjectParameter("pack", typeof(decimal));
    
            var polcParameter = polc != null ?
                new ObjectParameter("polc", polc) :
                new ObjectParameter("polc", typeof(string));
    
            // szortie, megjelenik and szortibiz are all shorts, and any value in the short range
            // is sent as given, not only 0 or 1.
            var szortieParameter = szortie.HasValue ?
                new ObjectParameter("szortie", szortie) :
                new ObjectParameter("szortie", typeof(short));
    
            var megjelenikParameter = megjelenik.HasValue ?
                new ObjectParameter("megjelenik", megjelenik) :
                new ObjectParameter("megjelenik", typeof(short));
    
            var szortibizParameter = szortibiz.HasValue ?
                new ObjectParameter("szortibiz", szortibiz) :
                new ObjectParameter("szortibiz", typeof(short));
    
            // A null kruserid still produces a parameter, so it is sent like every other input,
            // just without a value.
            var kruseridParameter = kruserid.HasValue ?
                new ObjectParameter("kruserid", kruserid) :
                new ObjectParameter("kruserid", typeof(int));
    
            // The first argument is the stored procedure's name and must match it exactly. The
            // int returned is the affected-row count reported by the provider, not
            // the outcome. The caller reads sikeres.Value after this call, because output values
            // are copied back into the ObjectParameter once execution completes.
            return this.ExecuteFunction("kegyseg_update", kegysegidParameter, termekidParameter, kid1Parameter, knevParameter, alapParameter, viszonyParameter, nettotomegParameter, bruttotomegParameter, terfogatParameter, packParameter, polcParameter, szortieParameter, megjelenikParameter, szortibizParameter, kruseridParameter, sikeres);
        }
        /// <summary>
        /// nyelv_torol takes one id and the caller's sikeres. Being virtual, it can be overridden
        /// by a subclass, and NoInlining keeps it as its own frame in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual int nyelv_torol(Nullable<int> nyelviid, ObjectParameter sikeres)
        {
            // A null nyelviid is not rejected here; the parameter is still created and sent
            // without a value, so what happens for a missing id is decided entirely by the
            // procedure.
            var nyelviidParameter = nyelviid.HasValue ?
                new ObjectParameter("nyelviid", nyelviid) :
                new ObjectParameter("nyelviid", typeof(int));
    
            // sikeres is passed through unchanged and is not null-checked. The caller must create
            // it; the procedure's output comes back converted to its type.
            return this.ExecuteFunction("nyelv_torol", nyelviidParameter, sikeres);
        }
        /// <summary>
        /// partner_torol has the same shape as nyelv_torol: one int key, here pid, plus sikeres,
        /// passed straight to its procedure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual int partner_torol(Nullable<int> pid, ObjectParameter sikeres)
        {
            // As with the other id arguments, pid = 0 is sent as the value 0, and only null
            // produces the valueless Int32 parameter.
            var pidParameter = pid.HasValue ?
                new ObjectParameter("pid", pid) :
                new ObjectParameter("pid", typeof(int));
    
            // There is no try/catch here, so any exception raised by ExecuteFunction, such as a
            // database error, reaches the caller unchanged.
            return this.ExecuteFunction("partner_torol", pidParameter, sikeres);
        }
        /// <summary>
        /// partner_update sends forty inputs plus sikeres. Many neighbouring arguments share a
        /// type, such as the run of strings from p_nev1 to p_szallitofszam. A positional call that
        /// swaps two of them therefore still compiles and sends each value to the wrong procedure
        /// input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual int partner_update(Nullable<int> p_partnerid, Nullable<int> p_pidregi, string p_nev1, string p_nev2, string p_orszag, string p_irsz, string p_telepules, string p_utca, string p_megjegyzes, string p_vevofszam, string p_szallitofszam, Nullable<short> p_engtermek, Nullable<short> p_engforg, Nullable<short> p_engpartcsoport, Nullable<short> p_megjelenik, Nullable<short> p_fizmodtip, Nullable<short> p_csodjelzo, string p_csjelzoindok, string p_ugyintezo, string p_telefon, string p_fax, string p_email, string p_adoszam, string p_euadoszam, string p_bankszam, Nullable<short> p_artipid, Nullable<short> p_atutalasnap, Nullable<int> p_kruserid, Nullable<short> p_hasznalt, string p_kulsoid, string p_kozterjell, string p_hazszam, string p_epulet, string p_lepcsohaz, string p_emelet, string p_ajto, Nullable<decimal> p_engi, string p_jovengszam, string p_mukengszam, string p_idegenid, ObjectParameter sikeres)
        {
            // p_partnerid and p_pidregi are both nullable ints built the same way. Each null
            // becomes its own valueless Int32 parameter, and nothing here compares the two.
            var p_partneridParameter = p_partnerid.HasValue ?
                new ObjectParameter("p_partnerid", p_partnerid) :
                new ObjectParameter("p_partnerid", typeof(int));
    
            var p_pidregiParameter = p_pidregi.HasValue ?
                new ObjectParameter("p_pidregi", p_pidregi) :
                new ObjectParameter("p_pidregi", typeof(int));
    
            // Like the strings in kegyseg_update, p_nev1 through p_szallitofszam are passed
            // without trimming or length checks; only null becomes a typed null.
            var p_nev1Parameter = p_nev1 != null ?
                new ObjectParameter("p_nev1", p_nev1) :
                new ObjectParameter("p_nev1", typeof(string));
    
            var p_nev2Parameter = p_nev2 != null ?
                new ObjectParameter("p_nev2", p_nev2) :
                new ObjectParameter("p_nev2", typeof(string));
    
            var p_orszagParameter = p_orszag != null ?
                new ObjectParameter("p_orszag", p_orszag) :
                new ObjectParameter("p_orszag", typeof(string));
    
            var p_irszParameter = p_irsz != null ?
                new ObjectParameter("p_irsz", p_irsz) :
                new ObjectParameter("p_irsz", typeof(string));
    
            var p_telepulesParameter = p_telepules != null ?
                new ObjectParameter("p_telepules", p_telepules) :
                new ObjectParameter("p_telepules", typeof(string));
    
            var p_utcaParameter = p_utca != null ?
                new ObjectParameter("p_utca", p_utca) :
                new ObjectParameter("p_utca", typeof(string));
    
            var p_megjegyzesParameter = p_megjegyzes != null ?
                new ObjectParameter("p_megjegyzes", p_megjegyzes) :
                new ObjectParameter("p_megjegyzes", typeof(string));
    
            var p_vevofszamParameter = p_vevofszam != null ?
                new ObjectParameter("p_vevofszam", p_vevofszam) :
                new ObjectParameter("p_vevofszam", typeof(string));
    
            var p_szallitofszamParameter = p_szallitofszam != null ?
                new ObjectParameter("p_szallitofszam", p_szallitofszam) :
                new ObjectParameter("p_szallitofszam", typeof(string));
    
            // p_engtermek, p_engforg and p_engpartcsoport are shorts, each sent as given, so any
            // value in the short range reaches the procedure, not only 0 and 1.
            var p_engtermekParameter = p_engtermek.HasValue ?
                new ObjectParameter("p_engtermek", p_engtermek) :
                new ObjectParameter("p_engtermek", typeof(short));
    
            var p_engforgParameter = p_engforg.HasValue ?
                new ObjectParameter("p_engforg", p_engforg) :
                new ObjectParameter("p_engforg", typeof(short));
    
            var p_engpartcsoportParameter = p_engpartcsoport.HasValue ?
                new ObjectParameter("p_engpartcsoport", p_engpartcsoport) :
                new ObjectParameter("p_engpartcsoport", typeof(short));
    
            var p_megjelenikParameter = p_megjelenik.HasValue ?
                new ObjectParameter("p_megjelenik", p_megjelenik) :
                new ObjectParameter("p_megjelenik", typeof(short));
    
            var p_fizmodtipParameter = p_fizmodtip.HasValue ?
                new ObjectParameter("p_fizmodtip", p_fizmodtip) :
                new ObjectParameter("p_fizmodtip", typeof(short));
    
            // p_csodjelzo and p_csjelzoindok are independent arguments; this method does not
            // require one when the other is set.
            var p_csodjelzoParameter = p_csodjelzo.HasValue ?
                new ObjectParameter("p_csodjelzo", p_csodjelzo) :
                new ObjectParameter("p_csodjelzo", typeof(short));
    
            var p_csjelzoindokParameter = p_csjelzoindok != null ?
                new ObjectParameter("p_csjelzoindok", p_csjelzoindok) :
                new ObjectParameter("p_csjelzoindok", typeof(string));
    
            var p_ugyintezoParameter = p_ugyintezo != null ?
                new ObjectParameter("p_ugyintezo", p_ugyintezo) :
                new ObjectParameter("p_ugyintezo", typeof(string));
    
            var p_telefonParameter = p_telefon != null ?
                new ObjectParameter("p_telefon", p_telefon) :
                new ObjectParameter("p_telefon", typeof(string));
    
            var p_faxParameter = p_fax != null ?
                new ObjectParameter("p_fax", p_fax) :
                new ObjectParameter("p_fax", typeof(string));
    
            // p_email is not validated here, like the other contact fields; any non-null string is
            // sent as it is.
            var p_emailParameter = p_email != null ?
                new ObjectParameter("p_email", p_email) :
                new ObjectParameter("p_email", typeof(string));
    
            var p_adoszamParameter = p_adoszam != null ?
                new ObjectParameter("p_adoszam", p_adoszam) :
                new ObjectParameter("p_adoszam", typeof(string));
    
            var p_euadoszamParameter = p_euadoszam != null ?
                new ObjectParameter("p_euadoszam", p_euadoszam) :
                new ObjectParameter("p_euadoszam", typeof(string));
    
            var p_bankszamParameter = p_bankszam != null ?
                new ObjectParameter("p_bankszam", p_bankszam) :
                new ObjectParameter("p_bankszam", typeof(string));
    
            // p_artipid and p_atutalasnap are shorts, so their null branches use typeof(short),
            // unlike the int-typed p_kruserid below. Keeping each typeof equal to the argument's
            // underlying type makes the null and valued branches produce the same parameter type.
            var p_artipidParameter = p_artipid.HasValue ?
                new ObjectParameter("p_artipid", p_artipid) :
                new ObjectParameter("p_artipid", typeof(short));
    
            var p_atutalasnapParameter = p_atutalasnap.HasValue ?
                new ObjectParameter("p_atutalasnap", p_atutalasnap) :
                new ObjectParameter("p_atutalasnap", typeof(short));
    
            var p_kruseridParameter = p_kruserid.HasValue ?
                new ObjectParameter("p_kruserid", p_kruserid) :
                new ObjectParameter("p_kruserid", typeof(int));
    
            // p_hasznalt is a short; 0 is sent as 0, not treated as missing.
            var p_hasznaltParameter = p_hasznalt.HasValue ?
                new ObjectParameter("p_hasznalt", p_hasznalt) :
                new ObjectParameter("p_hasznalt", typeof(short));
    
            var p_kulsoidParameter = p_kulsoid != null ?
                new ObjectParameter("p_kulsoid", p_kulsoid) :
                new ObjectParameter("p_kulsoid", typeof(string));
    
            // The address parts from p_kozterjell to p_ajto are separate strings sent alongside
            // p_utca; this method does no joining or splitting of them.
            var p_kozterjellParameter = p_kozterjell != null ?
                new ObjectParameter("p_kozterjell", p_kozterjell) :
                new ObjectParameter("p_kozterjell", typeof(string));
    
            var p_hazszamParameter = p_hazszam != null ?
                new ObjectParameter("p_hazszam", p_hazszam) :
                new ObjectParameter("p_hazszam", typeof(string));
    
            var p_epuletParameter = p_epulet != null ?
                new ObjectParameter("p_epulet", p_epulet) :
                new ObjectParameter("p_epulet", typeof(string));
    
            var p_lepcsohazParameter = p_lepcsohaz != null ?
                new ObjectParameter("p_lepcsohaz", p_lepcsohaz) :
                new ObjectParameter("p_lepcsohaz", typeof(string));
    
            var p_emeletParameter = p_emelet != null ?
                new ObjectParameter("p_emelet", p_emelet) :
                new ObjectParameter("p_emelet", typeof(string));
    
            var p_ajtoParameter = p_ajto != null ?
                new ObjectParameter("p_ajto", p_ajto) :
                new ObjectParameter("p_ajto", typeof(string));
    
            // p_engi is the only decimal input in this method. With no precision or scale set
            // here, a value such as 12.5 reaches the provider unchanged.
            var p_engiParameter = p_engi.HasValue ?
                new ObjectParameter("p_engi", p_engi) :
                new ObjectParameter("p_engi", typeof(decimal));
    
            var p_jovengszamParameter = p_jovengszam != null ?
                new ObjectParameter("p_jovengszam", p_jovengszam) :
                new ObjectParameter("p_jovengszam", typeof(string));
    
            var p_mukengszamParameter = p_mukengszam != null ?
                new ObjectParameter("p_mukengszam", p_mukengszam) :
                new ObjectParameter("p_mukengszam", typeof(string));
    
            // p_idegenid is the last input built before sikeres. A null here still produces a
            // parameter, so the procedure always receives all forty inputs.
            var p_idegenidParameter = p_idegenid != null ?
                new ObjectParameter("p_idegenid", p_idegenid) :
                new ObjectParameter("p_idegenid", typeof(string));
    
            // Each quoted ObjectParameter name must match the procedure's parameter name.
            // Renaming a C# argument is harmless, but changing a quoted name breaks the binding.
            // When adding an input, create its parameter and also add it to this list, or it is
            // never sent.
            return this.ExecuteFunction("partner_update", p_partneridParameter, p_pidregiParameter, p_nev1Parameter, p_nev2Parameter, p_orszagParameter, p_irszParameter, p_telepulesParameter, p_utcaParameter, p_megjegyzesParameter, p_vevofszamParameter, p_szallitofszamParameter, p_engtermekParameter, p_engforgParameter, p_engpartcsoportParameter, p_megjelenikParameter, p_fizmodtipParameter, p_csodjelzoParameter, p_csjelzoindokParameter, p_ugyintezoParameter, p_telefonParameter, p_faxParameter, p_emailParameter, p_adoszamParameter, p_euadoszamParameter, p_bankszamParameter, p_artipidParameter, p_atutalasnapParameter, p_kruseridParameter, p_hasznaltParameter, p_kulsoidParameter, p_kozterjellParameter, p_hazszamParameter, p_epuletParameter, p_lepcsohazParameter, p_emeletParameter, p_ajtoParameter, p_engiParameter, p_jovengszamParameter, p_mukengszamParameter, p_idegenidParameter, sikeres);
        }
    }
}
