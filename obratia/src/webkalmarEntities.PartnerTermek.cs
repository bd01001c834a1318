/*
 * Exposes a set of database stored procedures as methods on the webkalmarEntities context. Each
 * method turns its C# arguments into named ObjectParameter objects and passes them to
 * ExecuteFunction, with the caller's sikeres parameter last, under a procedure name looked up
 * through RejtettSzovegek.Szoveg. Every argument except sikeres follows one pattern: a present
 * value becomes a parameter that carries it, and null becomes a parameter declared by type alone,
 * with no value. Parameter names come from numeric keys, and wherever two methods send the same
 * argument they reuse the same key. The methods keep no state of their own beyond the context.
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
        /// Calls the partner_updateparam stored procedure. The caller creates sikeres as an
        /// ObjectParameter and reads its Value after this returns. The int result is what
        /// ExecuteFunction reports, not the success flag.
        /// </summary>
        public virtual int partner_updateparam(Nullable<int> p_partnerid, string p_param, ObjectParameter sikeres)
        {
            // Passing the Nullable<int> boxes it to a plain int, so both branches produce an
            // int-typed parameter; the typeof(int) branch still tells the provider the type when
            // there is no value to infer it from.
            var p_partneridParameter = p_partnerid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(74724), p_partnerid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(74724), typeof(int));
    
            // Only null takes the typed, value-less branch; an empty string is not null, so it is
            // sent as an empty value.
            var p_paramParameter = p_param != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75700), p_param) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75700), typeof(string));
    
            // The name passed to ExecuteFunction and each parameter name must match the stored
            // procedure's, or the call throws at run time. They are hidden strings, so here it
            // throws.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(75718), p_partneridParameter, p_paramParameter, sikeres);
        }

        /// <summary>
        /// Sends userazon, passw_old and passw_new, then sikeres, to the procedure named by key
        /// 75824. sikeres is passed through unchanged, so whatever the procedure sets on it is read
        /// from the caller's own object.
        /// </summary>
        public virtual int passwordmodi(Nullable<int> userazon, string passw_old, string passw_new, ObjectParameter sikeres)
        {
            // A null userazon still yields an int-typed parameter, so the procedure receives a
            // user id parameter with no value instead of a missing parameter.
            var userazonParameter = userazon.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75760), userazon) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75760), typeof(int));
    
            // The old password text is passed exactly as given, with no trimming or other
            // transformation before it reaches the procedure.
            var passw_oldParameter = passw_old != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75780), passw_old) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75780), typeof(string));
    
            // The two password parameters are checked independently, so one can carry a value
            // while the other is sent as a typed parameter with no value.
            var passw_newParameter = passw_new != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75802), passw_new) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75802), typeof(string));
    
            // New ObjectParameter objects are built on every call, so the only parameter object
            // shared between calls is sikeres, which the caller creates and owns.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(75824), userazonParameter, passw_oldParameter, passw_newParameter, sikeres);
        }

        /// <summary>
        /// Sends a partner id, a group id and two short values to the procedure named by key 75946.
        /// Keys 75888, 75924 and 75936 are the same keys tcsop_tool uses, so the two methods differ
        /// only in their first parameter and their procedure key.
        /// </summary>
        public virtual int pcsop_tool(Nullable<int> partnerazonosito, Nullable<int> csoportazonosito, Nullable<short> prim, Nullable<short> add, ObjectParameter sikeres)
        {
            // Key 75852 is used only here; tcsop_tool puts its own key in this first position.
            var partnerazonositoParameter = partnerazonosito.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75852), partnerazonosito) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75852), typeof(int));
    
            var csoportazonositoParameter = csoportazonosito.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75888), csoportazonosito) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75888), typeof(int));
    
            // prim and add are shorts, so the null branch declares typeof(short), and a present
            // value boxes to short. Both branches therefore agree on the type the procedure
            // receives.
            var primParameter = prim.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75924), prim) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75924), typeof(short));
    
            var addParameter = add.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75936), add) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75936), typeof(short));
    
            // Arguments go in signature order, and sikeres comes after the four built parameters,
            // as in every other method here.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(75946), partnerazonositoParameter, csoportazonositoParameter, primParameter, addParameter, sikeres);
        }

        /// <summary>
        /// Sends one id and sikeres to the procedure named by key 75994; no check on the id is made
        /// before the call.
        /// </summary>
        public virtual int pcsoptip_torol(Nullable<int> pcsoptipid, ObjectParameter sikeres)
        {
            var pcsoptipidParameter = pcsoptipid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75970), pcsoptipid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75970), typeof(int));
    
            // Both parameters for this procedure call are already built, so nothing else is
            // computed here.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(75994), pcsoptipidParameter, sikeres);
        }

        /// <summary>
        /// Nineteen parameters are forwarded in signature order. The address parameter names are
        /// shared with telephely_update through the same keys, from 76054 to 76276, so both stay
        /// aligned with the procedures.
        /// </summary>
        public virtual int pkontakt_update(Nullable<int> partnerid, Nullable<short> tipus, string param, Nullable<short> aktiv, string orszag, string telepules, string irsz, string utca, string ugyintezo, string telefon, string fax, string email, string kozterjell, string hazszam, string epulet, string lepcsohaz, string emelet, string ajto, ObjectParameter sikeres)
        {
            // Key 72446 is the same key telephely_update uses for its partnerid, so both
            // procedures receive the partner id under one name.
            var partneridParameter = partnerid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(72446), partnerid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(72446), typeof(int));
    
            // tipus is a short; a null tipus gives a short-typed parameter with no value.
            var tipusParameter = tipus.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(73344), tipus) :
                new ObjectParameter(RejtettSzovegek.Szoveg(73344), typeof(short));
    
            var paramParameter = param != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76026), param) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76026), typeof(string));
    
            // aktiv is typed as short rather than bool, so callers pass a number, and a present
            // value boxes to short.
            var aktivParameter = aktiv.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76040), aktiv) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76040), typeof(short));
    
            // Each address and contact field is checked for null on its own. For example, with
            // only orszag and telepules set, those two carry values and the other twelve of the
            // fourteen string fields go out as typed parameters with no value.
            var orszagParameter = orszag != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76054), orszag) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76054), typeof(string));
    
            var telepulesParameter = telepules != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76070), telepules) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76070), typeof(string));
    
            var irszParameter = irsz != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76092), irsz) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76092), typeof(string));
    
            var utcaParameter = utca != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76104), utca) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76104), typeof(string));
    
            var ugyintezoParameter = ugyintezo != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76116), ugyintezo) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76116), typeof(string));
    
            var telefonParameter = telefon != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76138), telefon) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76138), typeof(string));
    
            var faxParameter = fax != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76156), fax) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76156), typeof(string));
    
            // email is passed as given; no format check happens before the procedure sees it.
            var emailParameter = email != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76166), email) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76166), typeof(string));
    
            var kozterjellParameter = kozterjell != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76180), kozterjell) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76180), typeof(string));
    
            var hazszamParameter = hazszam != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76204), hazszam) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76204), typeof(string));
    
            var epuletParameter = epulet != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76222), epulet) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76222), typeof(string));
    
            var lepcsohazParameter = lepcsohaz != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76238), lepcsohaz) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76238), typeof(string));
    
            var emeletParameter = emelet != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76260), emelet) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76260), typeof(string));
    
            var ajtoParameter = ajto != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76276), ajto) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76276), typeof(string));
    
            // ExecuteFunction takes a variable number of parameters here, since its calls in this
            // class pass anywhere from two to nineteen arguments. Dropping an argument from this
            // list would therefore still compile, so the signature and this list must be edited
            // together.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(76288), partneridParameter, tipusParameter, paramParameter, aktivParameter, orszagParameter, telepulesParameter, irszParameter, utcaParameter, ugyintezoParameter, telefonParameter, faxParameter, emailParameter, kozterjellParameter, hazszamParameter, epuletParameter, lepcsohazParameter, emeletParameter, ajtoParameter, sikeres);
        }

        /// <summary>
        /// Mirrors pcsop_tool with termekazonosito in place of partnerazonosito. Its own keys are
        /// 76322 for that id and 76356 for the procedure.
        /// </summary>
        public virtual int tcsop_tool(Nullable<int> termekazonosito, Nullable<int> csoportazonosito, Nullable<short> prim, Nullable<short> add, ObjectParameter sikeres)
        {
            var termekazonositoParameter = termekazonosito.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76322), termekazonosito) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76322), typeof(int));
    
            // This is the same key 75888 that pcsop_tool uses, so whatever name it resolves to
            // must suit both procedures' group parameter.
            var csoportazonositoParameter = csoportazonosito.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75888), csoportazonosito) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75888), typeof(int));
    
            // prim and add reuse keys 75924 and 75936 from pcsop_tool, with the same short typing
            // for both present and null values.
            var primParameter = prim.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75924), prim) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75924), typeof(short));
    
            var addParameter = add.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(75936), add) :
                new ObjectParameter(RejtettSzovegek.Szoveg(75936), typeof(short));
    
            // The parameter order matches pcsop_tool: item id, group, prim, add, then sikeres.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(76356), termekazonositoParameter, csoportazonositoParameter, primParameter, addParameter, sikeres);
        }

        /// <summary>
        /// Sends one id and sikeres to the procedure named by key 76404, following the same pattern
        /// as pcsoptip_torol but with its own keys.
        /// </summary>
        public virtual int tcsoptip_torol(Nullable<int> tcsoptipid, ObjectParameter sikeres)
        {
            var tcsoptipidParameter = tcsoptipid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76380), tcsoptipid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76380), typeof(int));
    
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(76404), tcsoptipidParameter, sikeres);
        }

        /// <summary>
        /// Uses key 72492 for telephelyid, which is the same key telephely_update uses, so deleting
        /// and updating a site send the id under one name.
        /// </summary>
        public virtual int telephely_torol(Nullable<int> telephelyid, ObjectParameter sikeres)
        {
            // A null telephelyid is not rejected here; it is sent as an int-typed parameter with
            // no value.
            var telephelyidParameter = telephelyid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(72492), telephelyid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(72492), typeof(int));
    
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(76436), telephelyidParameter, sikeres);
        }

        /// <summary>
        /// Takes the same fourteen address and contact strings as pkontakt_update. It leads with
        /// telephelyid and partnerid instead of partnerid, tipus, param and aktiv, and forwards
        /// seventeen arguments in all.
        /// </summary>
        public virtual int telephely_update(Nullable<int> telephelyid, Nullable<int> partnerid, string orszag, string telepules, string irsz, string utca, string ugyintezo, string telefon, string fax, string email, string kozterjell, string hazszam, string epulet, string lepcsohaz, string emelet, string ajto, ObjectParameter sikeres)
        {
            // Nothing here rejects a null telephelyid; it becomes an int-typed parameter without a
            // value, and the procedure decides what that means.
            var telephelyidParameter = telephelyid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(72492), telephelyid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(72492), typeof(int));
    
            // Uses key 72446, the same key pkontakt_update uses for partnerid.
            var partneridParameter = partnerid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(72446), partnerid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(72446), typeof(int));
    
            var orszagParameter = orszag != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76054), orszag) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76054), typeof(string));
    
            var telepulesParameter = telepules != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76070), telepules) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76070), typeof(string));
    
            var irszParameter = irsz != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76092), irsz) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76092), typeof(string));
    
            var utcaParameter = utca != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76104), utca) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76104), typeof(string));
    
            var ugyintezoParameter = ugyintezo != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76116), ugyintezo) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76116), typeof(string));
    
            var telefonParameter = telefon != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76138), telefon) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76138), typeof(string));
    
            var faxParameter = fax != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76156), fax) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76156), typeof(string));
    
            var emailParameter = email != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76166), email) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76166), typeof(string));
    
            var kozterjellParameter = kozterjell != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76180), kozterjell) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76180), typeof(string));
    
            var hazszamParameter = hazszam != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76204), hazszam) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76204), typeof(string));
    
            var epuletParameter = epulet != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76222), epulet) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76222), typeof(string));
    
            var lepcsohazParameter = lepcsohaz != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76238), lepcsohaz) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76238), typeof(string));
    
            var emeletParameter = emelet != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76260), emelet) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76260), typeof(string));
    
            // ajto is the last field built; the string fields run in the same order as in
            // pkontakt_update, orszag through ajto.
            var ajtoParameter = ajto != null ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76276), ajto) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76276), typeof(string));
    
            // The two ids come first, then the fourteen strings in signature order, then sikeres,
            // in the call to the procedure named by key 76470.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(76470), telephelyidParameter, partneridParameter, orszagParameter, telepulesParameter, irszParameter, utcaParameter, ugyintezoParameter, telefonParameter, faxParameter, emailParameter, kozterjellParameter, hazszamParameter, epuletParameter, lepcsohazParameter, emeletParameter, ajtoParameter, sikeres);
        }

        /// <summary>
        /// Sends the id tid and sikeres to the procedure named by key 76516. The id uses key 76506,
        /// which no other method here uses.
        /// </summary>
        public virtual int termek_torol(Nullable<int> tid, ObjectParameter sikeres)
        {
            var tidParameter = tid.HasValue ?
                new ObjectParameter(RejtettSzovegek.Szoveg(76506), tid) :
                new ObjectParameter(RejtettSzovegek.Szoveg(76506), typeof(int));
    
            // As in the other methods, only the int from ExecuteFunction is returned; any other
            // result has to be read from sikeres by the caller.
            return this.ExecuteFunction(RejtettSzovegek.Szoveg(76516), tidParameter, sikeres);
        }
    }
}
