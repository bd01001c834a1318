/*
 * Runs the stored procedure arcpenz_insertupdate through ExecuteFunction on this partial
 * DbContext. The one method turns each of its forty-eight input arguments into a named
 * ObjectParameter. An argument without a value becomes a typed parameter with no value instead.
 * All of them, plus the caller's sikeres output parameter, go to a single ExecuteFunction call.
 * Nothing reaches the database until that last call, so the long run of parameter building only
 * prepares values in memory and can be reordered without effect.
 */
namespace obratia {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;

    public partial class webkalmarEntities : DbContext
    {
        public virtual int arcpenz_insertupdate(Nullable<short> melyiktabla, Nullable<short> ev, Nullable<int> biztipid, Nullable<int> bszam, Nullable<int> fizmodid, Nullable<int> partnerid, string partnerkid, Nullable<int> telephelyid, Nullable<System.DateTime> bizkelt, Nullable<System.DateTime> teljdat, Nullable<System.DateTime> fizhat, Nullable<System.DateTime> afateljdat, string megjbiz, string megjnobiz, string bszamstr, Nullable<short> storno, Nullable<short> kerekit, Nullable<decimal> arfolyam, Nullable<decimal> mnbarfolyam, Nullable<System.DateTime> feladva, string szerzszam, Nullable<short> nyomtatva, Nullable<short> devizae, Nullable<short> arftip, Nullable<short> eutip, string iktatoszam, Nullable<int> artipid, string printdll, Nullable<short> osszevon, Nullable<System.DateTime> modidate, Nullable<int> kruserid, Nullable<decimal> nettovegosszeg, Nullable<decimal> bruttovegosszeg, Nullable<decimal> devizanettovegosszeg, Nullable<decimal> devizabruttovegosszeg, Nullable<int> felelosid, string devrovnev, Nullable<int> bankid, Nullable<int> nyelvid, Nullable<short> kipont, Nullable<short> felhasznalva, string kapcsolat, string belsokod, string rkod_scr, string rkod_dest, Nullable<int> tranid, Nullable<short> tipus, string ipcim, ObjectParameter sikeres)
        {
            // This pattern repeats for each argument. A value that is present is wrapped as the
            // parameter's value. Otherwise the constructor taking a Type is used, which gives the
            // parameter a type but a null Value, so the provider can still declare it and pass
            // NULL. For example, melyiktabla = 3 yields parameter "melyiktabla" holding 3, while
            // melyiktabla = null yields "melyiktabla" typed short with Value null. The quoted name
            // is a literal, separate from the C# argument name. Renaming the argument changes
            // nothing sent to the database, but editing the literal changes the name the procedure
            // sees.
            var melyiktablaParameter = melyiktabla.HasValue ?
                new ObjectParameter("melyiktabla", melyiktabla) :
                new ObjectParameter("melyiktabla", typeof(short));
    
            // The Type in the null branch matches the Nullable's underlying type (short here).
            // That way the parameter carries the same type whether or not a value was supplied.
            var evParameter = ev.HasValue ?
                new ObjectParameter("ev", ev) :
                new ObjectParameter("ev", typeof(short));
    
            var biztipidParameter = biztipid.HasValue ?
                new ObjectParameter("biztipid", biztipid) :
                new ObjectParameter("biztipid", typeof(int));
    
            var bszamParameter = bszam.HasValue ?
                new ObjectParameter("bszam", bszam) :
                new ObjectParameter("bszam", typeof(int));
    
            var fizmodidParameter = fizmodid.HasValue ?
                new ObjectParameter("fizmodid", fizmodid) :
                new ObjectParameter("fizmodid", typeof(int));
    
            var partneridParameter = partnerid.HasValue ?
                new ObjectParameter("partnerid", partnerid) :
                new ObjectParameter("partnerid", typeof(int));
    
            // Strings are reference types, so the test is against null rather than HasValue. An
            // empty string "" is not null and is sent as an empty string. A caller who wants NULL
            // in the database must pass null, not "".
            var partnerkidParameter = partnerkid != null ?
                new ObjectParameter("partnerkid", partnerkid) :
                new ObjectParameter("partnerkid", typeof(string));
    
            var telephelyidParameter = telephelyid.HasValue ?
                new ObjectParameter("telephelyid", telephelyid) :
                new ObjectParameter("telephelyid", typeof(int));
    
            // A DateTime is passed whole, time of day included. If only the date part should be
            // stored, the caller has to strip the time before calling, because nothing here
            // truncates it.
            var bizkeltParameter = bizkelt.HasValue ?
                new ObjectParameter("bizkelt", bizkelt) :
                new ObjectParameter("bizkelt", typeof(System.DateTime));
    
            var teljdatParameter = teljdat.HasValue ?
                new ObjectParameter("teljdat", teljdat) :
                new ObjectParameter("teljdat", typeof(System.DateTime));
    
            var fizhatParameter = fizhat.HasValue ?
                new ObjectParameter("fizhat", fizhat) :
                new ObjectParameter("fizhat", typeof(System.DateTime));
    
            var afateljdatParameter = afateljdat.HasValue ?
                new ObjectParameter("afateljdat", afateljdat) :
                new ObjectParameter("afateljdat", typeof(System.DateTime));
    
            var megjbizParameter = megjbiz != null ?
                new ObjectParameter("megjbiz", megjbiz) :
                new ObjectParameter("megjbiz", typeof(string));
    
            var megjnobizParameter = megjnobiz != null ?
                new ObjectParameter("megjnobiz", megjnobiz) :
                new ObjectParameter("megjnobiz", typeof(string));
    
            var bszamstrParameter = bszamstr != null ?
                new ObjectParameter("bszamstr", bszamstr) :
                new ObjectParameter("bszamstr", typeof(string));
    
            // Flag-like short values such as storno and kerekit are passed through unchanged, with
            // no range check here. Which numbers are accepted and what they mean is decided by the
            // procedure, not by this method.
            var stornoParameter = storno.HasValue ?
                new ObjectParameter("storno", storno) :
                new ObjectParameter("storno", typeof(short));
    
            var kerekitParameter = kerekit.HasValue ?
                new ObjectParameter("kerekit", kerekit) :
                new ObjectParameter("kerekit", typeof(short));
    
            // Exchange-rate decimals are sent as given. This method does no rounding or scaling,
            // so any fit to the procedure's decimal precision happens after the value leaves this
            // code.
            var arfolyamParameter = arfolyam.HasValue ?
                new ObjectParameter("arfolyam", arfolyam) :
                new ObjectParameter("arfolyam", typeof(decimal));
    
            var mnbarfolyamParameter = mnbarfolyam.HasValue ?
                new ObjectParameter("mnbarfolyam", mnbarfolyam) :
                new ObjectParameter("mnbarfolyam", typeof(decimal));
    
            var feladvaParameter = feladva.HasValue ?
                new ObjectParameter("feladva", feladva) :
                new ObjectParameter("feladva", typeof(System.DateTime));
    
            var szerzszamParameter = szerzszam != null ?
                new ObjectParameter("szerzszam", szerzszam) :
                new ObjectParameter("szerzszam", typeof(string));
    
            var nyomtatvaParameter = nyomtatva.HasValue ?
                new ObjectParameter("nyomtatva", nyomtatva) :
                new ObjectParameter("nyomtatva", typeof(short));
    
            var devizaeParameter = devizae.HasValue ?
                new ObjectParameter("devizae", devizae) :
                new ObjectParameter("devizae", typeof(short));
    
            var arftipParameter = arftip.HasValue ?
                new ObjectParameter("arftip", arftip) :
                new ObjectParameter("arftip", typeof(short));
    
            var eutipParameter = eutip.HasValue ?
                new ObjectParameter("eutip", eutip) :
                new ObjectParameter("eutip", typeof(short));
    
            var iktatoszamParameter = iktatoszam != null ?
                new ObjectParameter("iktatoszam", iktatoszam) :
                new ObjectParameter("iktatoszam", typeof(string));
    
            var artipidParameter = artipid.HasValue ?
                new ObjectParameter("artipid", artipid) :
                new ObjectParameter("artipid", typeof(int));
    
            var printdllParameter = printdll != null ?
                new ObjectParameter("printdll", printdll) :
                new ObjectParameter("printdll", typeof(string));
    
            var osszevonParameter = osszevon.HasValue ?
                new ObjectParameter("osszevon", osszevon) :
                new ObjectParameter("osszevon", typeof(short));
    
            // modidate is taken from the caller like every other date. Nothing here fills it with
            // the current time when it is null, so a null modidate reaches the procedure as NULL.
            var modidateParameter = modidate.HasValue ?
                new ObjectParameter("modidate", modidate) :
                new ObjectParameter("modidate", typeof(System.DateTime));
    
            var kruseridParameter = kruserid.HasValue ?
                new ObjectParameter("kruserid", kruserid) :
                new ObjectParameter("kruserid", typeof(int));
    
            // The four total amounts (net, gross and their currency counterparts) are passed
            // independently. This method neither computes one from another nor checks that they
            // agree, so keeping them consistent is the caller's job.
            var nettovegosszegParameter = nettovegosszeg.HasValue ?
                new ObjectParameter("nettovegosszeg", nettovegosszeg) :
                new ObjectParameter("nettovegosszeg", typeof(decimal));
    
            var bruttovegosszegParameter = bruttovegosszeg.HasValue ?
                new ObjectParameter("bruttovegosszeg", bruttovegosszeg) :
                new ObjectParameter("bruttovegosszeg", typeof(decimal));
    
            var devizanettovegosszegParameter = devizanettovegosszeg.HasValue ?
                new ObjectParameter("devizanettovegosszeg", devizanettovegosszeg) :
                new ObjectParameter("devizanettovegosszeg", typeof(decimal));
    
            var devizabruttovegosszegParameter = devizabruttovegosszeg.HasValue ?
                new ObjectParameter("devizabruttovegosszeg", devizabruttovegosszeg) :
                new ObjectParameter("devizabruttovegosszeg", typeof(decimal));
    
            var felelosidParameter = felelosid.HasValue ?
                new ObjectParameter("felelosid", felelosid) :
                new ObjectParameter("felelosid", typeof(int));
    
            var devrovnevParameter = devrovnev != null ?
                new ObjectParameter("devrovnev", devrovnev) :
                new ObjectParameter("devrovnev", typeof(string));
    
            var bankidParameter = bankid.HasValue ?
                new ObjectParameter("bankid", bankid) :
                new ObjectParameter("bankid", typeof(int));
    
            var nyelvidParameter = nyelvid.HasValue ?
                new ObjectParameter("nyelvid", nyelvid) :
                new ObjectParameter("nyelvid", typeof(int));
    
            var kipontParameter = kipont.HasValue ?
                new ObjectParameter("kipont", kipont) :
                new ObjectParameter("kipont", typeof(short));
    
            var felhasznalvaParameter = felhasznalva.HasValue ?
                new ObjectParameter("felhasznalva", felhasznalva) :
                new ObjectParameter("felhasznalva", typeof(short));
    
            // kapcsolat, belsokod and the other text fields follow the same null rule as the
            // earlier strings. Their length is not checked here, so a string longer than the
            // procedure's parameter allows is only caught, if at all, when the call runs.
            var kapcsolatParameter = kapcsolat != null ?
                new ObjectParameter("kapcsolat", kapcsolat) :
                new ObjectParameter("kapcsolat", typeof(string));
    
            var belsokodParameter = belsokod != null ?
                new ObjectParameter("belsokod", belsokod) :
                new ObjectParameter("belsokod", typeof(string));
    
            var rkod_scrParameter = rkod_scr != null ?
                new ObjectParameter("rkod_scr", rkod_scr) :
                new ObjectParameter("rkod_scr", typeof(string));
    
            var rkod_destParameter = rkod_dest != null ?
                new ObjectParameter("rkod_dest", rkod_dest) :
                new ObjectParameter("rkod_dest", typeof(string));
    
            // tranid is an int like the other identifiers. A caller with no value passes null,
            // which sends NULL rather than 0, so the procedure can tell a missing identifier from
            // a zero one.
            var tranidParameter = tranid.HasValue ?
                new ObjectParameter("tranid", tranid) :
                new ObjectParameter("tranid", typeof(int));
    
            var tipusParameter = tipus.HasValue ?
                new ObjectParameter("tipus", tipus) :
                new ObjectParameter("tipus", typeof(short));
    
            // ipcim is the last input parameter built. Building a parameter is not enough: it is
            // sent only if it also appears in the ExecuteFunction argument list below. A new
            // argument added to this method therefore needs both a block like this one and an
            // entry in that list.
            var ipcimParameter = ipcim != null ?
                new ObjectParameter("ipcim", ipcim) :
                new ObjectParameter("ipcim", typeof(string));
    
            // The int returned here is the row count the provider reports for the procedure, not a
            // success flag. Success comes back through sikeres, whose Value can be read once this
            // call returns. The caller creates sikeres under a name of its own (Errid, resid);
            // ExecuteFunction gives it the procedure parameter that no other name matches, the
            // output. Every other parameter name built above must match the procedure's exactly,
            // or the call fails when it runs.
            return this.ExecuteFunction("arcpenz_insertupdate", melyiktablaParameter, evParameter, biztipidParameter, bszamParameter, fizmodidParameter, partneridParameter, partnerkidParameter, telephelyidParameter, bizkeltParameter, teljdatParameter, fizhatParameter, afateljdatParameter, megjbizParameter, megjnobizParameter, bszamstrParameter, stornoParameter, kerekitParameter, arfolyamParameter, mnbarfolyamParameter, feladvaParameter, szerzszamParameter, nyomtatvaParameter, devizaeParameter, arftipParameter, eutipParameter, iktatoszamParameter, artipidParameter, printdllParameter, osszevonParameter, modidateParameter, kruseridParameter, nettovegosszegParameter, bruttovegosszegParameter, devizanettovegosszegParameter, devizabruttovegosszegParameter, felelosidParameter, devrovnevParameter, bankidParameter, nyelvidParameter, kipontParameter, felhasznalvaParameter, kapcsolatParameter, belsokodParameter, rkod_scrParameter, rkod_destParameter, tranidParameter, tipusParameter, ipcimParameter, sikeres);
        }
    }
}
