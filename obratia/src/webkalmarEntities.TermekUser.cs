/*
 * Extends the webkalmarEntities Entity Framework context with wrappers that run database stored
 * procedures by name through ExecuteFunction. Each wrapper turns every argument into an
 * ObjectParameter. A present value becomes a value parameter, and a null becomes a parameter that
 * carries only its type, so the procedure still receives every declared parameter. The caller must
 * create the sikeres ObjectParameter beforehand, and every wrapper forwards it unchanged as its
 * last argument.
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
        /// Calls the termek_update stored procedure with one parameter per argument, by the names
        /// the procedure declares. The procedure reports its outcome through the
        /// sikeres output parameter, so read sikeres.Value after the call rather than relying on
        /// the return value.
        /// </summary>
        public virtual int termek_update(Nullable<int> termekid, string kid1, string kid2, string nev, Nullable<short> tipus, Nullable<short> megjelenik, Nullable<System.DateTime> kifutas, string besorolas1, string besorolas2, Nullable<short> engpartner, Nullable<short> engpartcsoport, Nullable<short> engforg, string megjegyzes, Nullable<int> afakeybesz, Nullable<int> afakeyert, Nullable<int> kruserid, string leiras, ObjectParameter sikeres)
        {
            // A null termekid becomes a parameter with type int and no value, so the database
            // receives NULL for it instead of the parameter being left out.
            var termekidParameter = termekid.HasValue ?
                new ObjectParameter("termekid", termekid) :
                new ObjectParameter("termekid", typeof(int));
    
            // For strings the test is for null only: an empty string is sent as a real empty
            // value, not as NULL.
            var kid1Parameter = kid1 != null ?
                new ObjectParameter("kid1", kid1) :
                new ObjectParameter("kid1", typeof(string));
    
            var kid2Parameter = kid2 != null ?
                new ObjectParameter("kid2", kid2) :
                new ObjectParameter("kid2", typeof(string));
    
            var nevParameter = nev != null ?
                new ObjectParameter("nev", nev) :
                new ObjectParameter("nev", typeof(string));
    
            // Short-typed flags such as tipus and megjelenik are passed through as given, with no
            // range check, so any short value reaches the procedure.
            var tipusParameter = tipus.HasValue ?
                new ObjectParameter("tipus", tipus) :
                new ObjectParameter("tipus", typeof(short));
    
            var megjelenikParameter = megjelenik.HasValue ?
                new ObjectParameter("megjelenik", megjelenik) :
                new ObjectParameter("megjelenik", typeof(short));
    
            // A missing kifutas is sent as a NULL typed as DateTime, and a present one keeps its
            // full date and time.
            var kifutasParameter = kifutas.HasValue ?
                new ObjectParameter("kifutas", kifutas) :
                new ObjectParameter("kifutas", typeof(System.DateTime));
    
            var besorolas1Parameter = besorolas1 != null ?
                new ObjectParameter("besorolas1", besorolas1) :
                new ObjectParameter("besorolas1", typeof(string));
    
            var besorolas2Parameter = besorolas2 != null ?
                new ObjectParameter("besorolas2", besorolas2) :
                new ObjectParameter("besorolas2", typeof(string));
    
            var engpartnerParameter = engpartner.HasValue ?
                new ObjectParameter("engpartner", engpartner) :
                new ObjectParameter("engpartner", typeof(short));
    
            var engpartcsoportParameter = engpartcsoport.HasValue ?
                new ObjectParameter("engpartcsoport", engpartcsoport) :
                new ObjectParameter("engpartcsoport", typeof(short));
    
            var engforgParameter = engforg.HasValue ?
                new ObjectParameter("engforg", engforg) :
                new ObjectParameter("engforg", typeof(short));
    
            var megjegyzesParameter = megjegyzes != null ?
                new ObjectParameter("megjegyzes", megjegyzes) :
                new ObjectParameter("megjegyzes", typeof(string));
    
            // afakeybesz and afakeyert are independent, so either one can be NULL while the other
            // carries a value.
            var afakeybeszParameter = afakeybesz.HasValue ?
                new ObjectParameter("afakeybesz", afakeybesz) :
                new ObjectParameter("afakeybesz", typeof(int));
    
            var afakeyertParameter = afakeyert.HasValue ?
                new ObjectParameter("afakeyert", afakeyert) :
                new ObjectParameter("afakeyert", typeof(int));
    
            // kruserid is forwarded exactly as the caller supplies it, since this method does no
            // lookup of the current user.
            var kruseridParameter = kruserid.HasValue ?
                new ObjectParameter("kruserid", kruserid) :
                new ObjectParameter("kruserid", typeof(int));
    
            var leirasParameter = leiras != null ?
                new ObjectParameter("leiras", leiras) :
                new ObjectParameter("leiras", typeof(string));
    
            // The parameter names must match the procedure's exactly. If a parameter is renamed
            // or dropped here, the call fails at run time rather than at compile time.
            return this.ExecuteFunction("termek_update", termekidParameter, kid1Parameter, kid2Parameter, nevParameter, tipusParameter, megjelenikParameter, kifutasParameter, besorolas1Parameter, besorolas2Parameter, engpartnerParameter, engpartcsoportParameter, engforgParameter, megjegyzesParameter, afakeybeszParameter, afakeyertParameter, kruseridParameter, leirasParameter, sikeres);
        }
    
        /// <summary>
        /// Sends a product id and one string to termek_updateparam, using the same null handling as
        /// termek_update. What the procedure does with the string is not decided here.
        /// </summary>
        public virtual int termek_updateparam(Nullable<int> termekid, string param, ObjectParameter sikeres)
        {
            var termekidParameter = termekid.HasValue ?
                new ObjectParameter("termekid", termekid) :
                new ObjectParameter("termekid", typeof(int));
    
            var paramParameter = param != null ?
                new ObjectParameter("param", param) :
                new ObjectParameter("param", typeof(string));
    
            // sikeres passes through unchanged, so once this returns it holds whatever the
            // procedure wrote to it.
            return this.ExecuteFunction("termek_updateparam", termekidParameter, paramParameter, sikeres);
        }
    
        /// <summary>
        /// Forwards a product, unit, price type, start time, raktid and two net prices to
        /// termekar_insertupdate. This wrapper has no branching, so whether a row is inserted or
        /// updated is left entirely to the procedure.
        /// </summary>
        public virtual int termekar_insertupdate(Nullable<int> termekid, Nullable<int> kegysegid, Nullable<int> artipid, Nullable<System.DateTime> ervkezd, string raktid, Nullable<decimal> hufarnetto, Nullable<decimal> eurarnetto, Nullable<int> kruserid, ObjectParameter sikeres)
        {
            var termekidParameter = termekid.HasValue ?
                new ObjectParameter("termekid", termekid) :
                new ObjectParameter("termekid", typeof(int));
    
            var kegysegidParameter = kegysegid.HasValue ?
                new ObjectParameter("kegysegid", kegysegid) :
                new ObjectParameter("kegysegid", typeof(int));
    
            var artipidParameter = artipid.HasValue ?
                new ObjectParameter("artipid", artipid) :
                new ObjectParameter("artipid", typeof(int));
    
            var ervkezdParameter = ervkezd.HasValue ?
                new ObjectParameter("ervkezd", ervkezd) :
                new ObjectParameter("ervkezd", typeof(System.DateTime));
    
            // raktid is a string here, unlike the int identifiers around it, so a null and an
            // empty value reach the procedure differently.
            var raktidParameter = raktid != null ?
                new ObjectParameter("raktid", raktid) :
                new ObjectParameter("raktid", typeof(string));
    
            // Prices are sent as given, with no rounding or currency conversion. hufarnetto and
            // eurarnetto are built independently, so one price can be set while the other is NULL.
            var hufarnettoParameter = hufarnetto.HasValue ?
                new ObjectParameter("hufarnetto", hufarnetto) :
                new ObjectParameter("hufarnetto", typeof(decimal));
    
            var eurarnettoParameter = eurarnetto.HasValue ?
                new ObjectParameter("eurarnetto", eurarnetto) :
                new ObjectParameter("eurarnetto", typeof(decimal));
    
            var kruseridParameter = kruserid.HasValue ?
                new ObjectParameter("kruserid", kruserid) :
                new ObjectParameter("kruserid", typeof(int));
    
            // The argument list must keep all eight inputs plus sikeres. Dropping one changes what
            // the procedure receives without any compile-time error.
            return this.ExecuteFunction("termekar_insertupdate", termekidParameter, kegysegidParameter, artipidParameter, ervkezdParameter, raktidParameter, hufarnettoParameter, eurarnettoParameter, kruseridParameter, sikeres);
        }
    
        /// <summary>
        /// Takes only the price-row identifier. A null identifier still runs the procedure, with
        /// NULL as its only input.
        /// </summary>
        public virtual int termekar_torol(Nullable<int> termekarazonosito, ObjectParameter sikeres)
        {
            var termekarazonositoParameter = termekarazonosito.HasValue ?
                new ObjectParameter("termekarazonosito", termekarazonosito) :
                new ObjectParameter("termekarazonosito", typeof(int));
    
            // As in the other wrappers, the int returned here comes straight from ExecuteFunction
            // and is not inspected before being handed back.
            return this.ExecuteFunction("termekar_torol", termekarazonositoParameter, sikeres);
        }
    
        /// <summary>
        /// Targets an existing price row by termekarazonosito rather than by product id. Only the
        /// two prices and kruserid can be changed through this call.
        /// </summary>
        public virtual int termekar_update(Nullable<int> termekarazonosito, Nullable<decimal> hufarnetto, Nullable<decimal> eurarnetto, Nullable<int> kruserid, ObjectParameter sikeres)
        {
            var termekarazonositoParameter = termekarazonosito.HasValue ?
                new ObjectParameter("termekarazonosito", termekarazonosito) :
                new ObjectParameter("termekarazonosito", typeof(int));
    
            var hufarnettoParameter = hufarnetto.HasValue ?
                new ObjectParameter("hufarnetto", hufarnetto) :
                new ObjectParameter("hufarnetto", typeof(decimal));
    
            var eurarnettoParameter = eurarnetto.HasValue ?
                new ObjectParameter("eurarnetto", eurarnetto) :
                new ObjectParameter("eurarnetto", typeof(decimal));
    
            // kruserid is the only non-price input besides the row identifier, and it follows the
            // same typed-NULL rule when missing.
            var kruseridParameter = kruserid.HasValue ?
                new ObjectParameter("kruserid", kruserid) :
                new ObjectParameter("kruserid", typeof(int));
    
            return this.ExecuteFunction("termekar_update", termekarazonositoParameter, hufarnettoParameter, eurarnettoParameter, kruseridParameter, sikeres);
        }
    
        /// <summary>
        /// Passes seven transaction fields to tranzakcio_insert. Each string becomes NULL only when
        /// it is null, so empty strings are stored as given.
        /// </summary>
        public virtual int tranzakcio_insert(string sid, Nullable<short> status, string ipcim, string csomag, string hiba, string backurl, string email, ObjectParameter sikeres)
        {
            var sidParameter = sid != null ?
                new ObjectParameter("sid", sid) :
                new ObjectParameter("sid", typeof(string));
    
            // status is a nullable short, and a missing value is sent as a NULL typed as short.
            var statusParameter = status.HasValue ?
                new ObjectParameter("status", status) :
                new ObjectParameter("status", typeof(short));
    
            var ipcimParameter = ipcim != null ?
                new ObjectParameter("ipcim", ipcim) :
                new ObjectParameter("ipcim", typeof(string));
    
            var csomagParameter = csomag != null ?
                new ObjectParameter("csomag", csomag) :
                new ObjectParameter("csomag", typeof(string));
    
            var hibaParameter = hiba != null ?
                new ObjectParameter("hiba", hiba) :
                new ObjectParameter("hiba", typeof(string));
    
            var backurlParameter = backurl != null ?
                new ObjectParameter("backurl", backurl) :
                new ObjectParameter("backurl", typeof(string));
    
            var emailParameter = email != null ?
                new ObjectParameter("email", email) :
                new ObjectParameter("email", typeof(string));
    
            // Parameter order here follows the method's own argument order. The caller reads the
            // outcome from sikeres after the call.
            return this.ExecuteFunction("tranzakcio_insert", sidParameter, statusParameter, ipcimParameter, csomagParameter, hibaParameter, backurlParameter, emailParameter, sikeres);
        }
    
        /// <summary>
        /// Runs user_torol with a single user identifier. A null identifier is still sent, as a
        /// NULL typed as int.
        /// </summary>
        public virtual int user_torol(Nullable<int> userazon, ObjectParameter sikeres)
        {
            var userazonParameter = userazon.HasValue ?
                new ObjectParameter("userazon", userazon) :
                new ObjectParameter("userazon", typeof(int));
    
            return this.ExecuteFunction("user_torol", userazonParameter, sikeres);
        }
    
        /// <summary>
        /// Runs usergroup_torol for the group given in csoport, with the same typed-NULL handling
        /// when it is missing.
        /// </summary>
        public virtual int usergroup_torol(Nullable<int> csoport, ObjectParameter sikeres)
        {
            var csoportParameter = csoport.HasValue ?
                new ObjectParameter("csoport", csoport) :
                new ObjectParameter("csoport", typeof(int));
    
            // Like every wrapper above, this returns the ExecuteFunction result unchanged and
            // leaves sikeres for the caller to read.
            return this.ExecuteFunction("usergroup_torol", csoportParameter, sikeres);
        }
    }
}
