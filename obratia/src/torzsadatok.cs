/*
 * Reference-data access over an Entity Framework context (webkalmarEntities). The constructors
 * build the context, and the methods then list, read, add, update and delete currency types,
 * banks, exchange rates, payment modes, price types, languages and VAT types. List and write
 * methods use the instance context wkdc. Single-record readers take a context argument, so callers
 * can pass their own. Write methods take a mode code (0 add, 1 update, 2 delete) and call
 * SaveChanges once at the end. Exceptions are caught and returned as false, -1, 0 or an empty
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace obratia
{
    public partial class torzsadatok
    {

        #region Globalis valtozok
        /// <summary>
        /// Static, so every instance shares it; nothing in this class sets it.
        /// </summary>
        public static String PRGNEV;
        public static String PRGVER;
        public static String pattern = @"^[a-zA-Z0-9][a-zA-Z0-9\._-]{0,}@[a-zA-Z0-9][a-zA-Z0-9\.-]{0,}(\.[a-zA-Z0-9]{2,}){1,}$";
        /// <summary>
        /// Exactly four digits, for example 1234.
        /// </summary>
        public static String irszpattern = @"^\d{4}$";
        /// <summary>
        /// Exactly two ASCII letters, in either case.
        /// </summary>
        public static String huvatpattern = @"^[A-Za-z]{2}$";
        /// <summary>
        /// Indexed 0 to 11, so month m is HonapNevek[m - 1].
        /// </summary>
        public String[] HonapNevek = { "Január", "Február", "Március", "Április", "Május", "Június", "Július", "Augusztus", "Szeptember", "Október", "November", "December" };
        /// <summary>
        /// Read when the instance is created; SaveConnString keeps this value after
        /// ConnstringBeallit overwrites ConnString.
        /// </summary>
        public String ConnString = prgvar.EFConnectionString;
        protected String SaveConnString = String.Empty;
        /// <summary>
        /// A 4x4 matrix that is false on the diagonal and true elsewhere, so engitips[i,j] is true
        /// exactly when i != j; its size matches the four slots of engis.
        /// </summary>
        public bool[,] engitips = new bool[,] { { false, true, true, true }, { true, false, true, true }, { true, true, false, true }, { true, true, true, false } };
        public Double[] engis = new Double[4];
        /// <summary>
        /// Null until a constructor or ConnstringBeallit creates it; the list and write methods use
        /// it without a null check.
        /// </summary>
        public webkalmarEntities wkdc = null;
        /// <summary>
        /// The initializer gives 1000000, but every constructor overwrites it with 100000.
        /// </summary>
        int erthatar = 1000000;
        public static DateTime nvelesdatum;
        #endregion
        #region Inicializalo mod
        public torzsadatok()
        {
            // Keeps the starting connection string before anything can replace ConnString.
            SaveConnString = ConnString;

            string connectionString = "metadata=res://*/webkalmar.csdl|res://*/webkalmar.ssdl|res://*/webkalmar.msl;provider=System.Data.SqlClient;provider connection string=\"Data Source=192.168.200.240; Initial Catalog=webkalmar; User ID=sa; Password=<password>;multipleactiveresultsets=True;Connect Timeout=120\"";
            // A non-empty prgvar.ConnectionString wins; the built-in EF connection string above is
            // used only when that value is null or empty.
            wkdc = new webkalmarEntities(!String.IsNullOrEmpty(prgvar.ConnectionString) ? prgvar.ConnectionString : connectionString);
            erthatar = 100000;
        }



        #region nextUp
        /// <summary>
        /// With nextUp false no context is built and SaveConnString stays empty; only erthatar is
        /// set, so ConnstringBeallit must run before any method that uses wkdc.
        /// </summary>
        public torzsadatok(bool nextUp)
        {
            if (nextUp)
            {
                SaveConnString = ConnString;

                string connectionString = "metadata=res://*/webkalmar.csdl|res://*/webkalmar.ssdl|res://*/webkalmar.msl;provider=System.Data.SqlClient;provider connection string=\"Data Source=192.168.200.240; Initial Catalog=webkalmar; User ID=sa; Password=<password>;multipleactiveresultsets=True;Connect Timeout=120\"";
                wkdc = new webkalmarEntities(!String.IsNullOrEmpty(prgvar.ConnectionString) ? prgvar.ConnectionString : connectionString);
            }
            erthatar = 100000;
        }
        #endregion

        /// <summary>
        /// Takes prgvar.ConnectionString, not EFConnectionString. An existing context is kept as it
        /// is, so the new string only takes effect when wkdc is still null.
        /// </summary>
        public void ConnstringBeallit()
        {
            ConnString = prgvar.ConnectionString;
            if (wkdc == null)
                wkdc = new webkalmarEntities(ConnString);

        }
        #endregion

        #region Null ellenorzo
        public String IsNull(String s)
        {
            // Empty or whitespace-only text becomes null, for example "  " gives null.
            return String.IsNullOrWhiteSpace(s) ? null : s;
        }

        public DateTime? IsNull(DateTime? s)
        {
            // DateTime.MinValue is treated the same as a missing date.
            return (s != DateTime.MinValue && s != null) ? s : null;
        }

        public DateTime IsNull(DateTime s)
        {
            // The non-nullable overload replaces an unset MinValue date with today's date instead
            // of null.
            return s == DateTime.MinValue ? System.DateTime.Today : s;
        }
        #endregion

        #region devizatip tablakezelo
        public List<devizatip> GetAllDevizatip()
        {
            List<devizatip> LD = new List<devizatip>();
            // Rows without a devrovnev are left out; the empty list made on the line before is
            // replaced by the query result.
            LD = wkdc.devizatip.Where(p => p.devrovnev != null).OrderBy(p => p.devrovnev).ToList();
            return LD;
        }

        public List<devizatipdispl> GetAllDevizatipII()
        {
            List<devizatipdispl> res = new List<devizatipdispl>();
            var querydml =
                from p in wkdc.devizatip
                where p.devrovnev != null
                orderby p.devrovnev
                select p;

            foreach (var QDV in querydml)
            {
                devizatipdispl displ = new devizatipdispl();
                // Display text is devnev, " - ", devrovnev and a trailing space; for example
                // devnev X and devrovnev Y give "X - Y ".
                displ.displ = QDV.devnev + " - " + QDV.devrovnev + " ";
                displ.dt.devnev = QDV.devnev;
                displ.dt.devrovnev = QDV.devrovnev;
                displ.dt.hasznalt = QDV.hasznalt;
                res.Add(displ);
            }
            return res;
        }

        /// <summary>
        /// Mode 0 adds adat. Mode 1 copies devnev and hasznalt onto every row with the same
        /// devrovnev. Mode 2 removes those rows. Any other mode only saves whatever changes are
        /// already pending. The result is false on any exception, including one from SaveChanges.
        /// </summary>
        public bool DevizatipMuv(devizatip adat, short newormodi)
        {
            try
            {
                if (newormodi == 0)
                {
                    wkdc.devizatip.Add(adat);
                }
                if (newormodi == 1)
                {
                    var querydml =
                        from p in wkdc.devizatip
                        where p.devrovnev == adat.devrovnev
                        select p;
                    foreach (var del in querydml)
                    {
                        del.devnev = adat.devnev;
                        del.hasznalt = adat.hasznalt;
                    }
                }
                if (newormodi == 2)
                {
                    var querydml =
                        from p in wkdc.devizatip
                        where p.devrovnev == adat.devrovnev
                        select p;
                    foreach (var del in querydml)
                    {
                        wkdc.devizatip.Remove(del);
                    }
                }
                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Sets adat.devrovnev to "" first, so an empty key afterwards means no match. Its other
        /// fields keep their earlier values, and with several matches the last one wins.
        /// </summary>
        bool EgyDevizaadatkiolvas(webkalmarEntities wkdcx, string devrovnev, ref devizatip adat)
        {
            try
            {

                adat.devrovnev = "";
                if (!String.IsNullOrEmpty(devrovnev))
                {
                    var querydml =
                        from p in wkdcx.devizatip
                        where p.devrovnev == devrovnev
                        select p;
                    foreach (var QDV in querydml)
                    {
                        adat.devnev = QDV.devnev;
                        adat.devrovnev = QDV.devrovnev;
                        adat.hasznalt = QDV.hasznalt;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Bank tordeleklajebel valt
        public List<banktipdispl> GetAllBanktip()
        {
            List<banktipdispl> res = new List<banktipdispl>();
            var querydml =
                from p in wkdc.bank
                where p.banknev != null
                orderby p.rnev
                select p;

            foreach (var QDV in querydml)
            {
                banktipdispl displ = new banktipdispl();
                // For example banknev B, rnev R and bankid 7 give "B - R 7 ".
                displ.displ = QDV.banknev + " - " + QDV.rnev + " " + QDV.bankid.ToString() + " ";
                displ.dt.bankid = QDV.bankid;
                displ.dt.rnev = QDV.rnev;
                displ.dt.banknev = QDV.banknev;
                displ.dt.hasznalt = QDV.hasznalt;
                res.Add(displ);
            }
            return res;
        }
        /// <summary>
        /// Mode 1 updates only banknev and hasznalt; rnev is not copied.
        /// </summary>
        public int BanktipMuv(bank adat, short newormodi)
        {
            try
            {
                if (newormodi == 0)
                {
                    wkdc.bank.Add(adat);
                }
                if (newormodi == 1)
                {
                    var querydml =
                        from p in wkdc.bank
                        where p.bankid == adat.bankid
                        select p;
                    foreach (var del in querydml)
                    {
                        del.banknev = adat.banknev;
                        del.hasznalt = adat.hasznalt;
                    }
                }
                if (newormodi == 2)
                {
                    var querydml =
                        from p in wkdc.bank
                        where p.bankid == adat.bankid
                        select p;
                    foreach (var del in querydml)
                    {
                        wkdc.bank.Remove(del);
                    }
                }
                wkdc.SaveChanges();
                // Returns 0 after a delete, adat.bankid after an add or update, and -1 on any
                // exception.
                if (newormodi == 2)
                    return 0;
                return adat.bankid;
            }
            catch
            {
                return -1;
            }
        }

        bool EgyBankadatkiolvas(webkalmarEntities wkdcx, int bankid, ref bank adat)
        {
            try
            {

                // A bankid of 0 afterwards means no bank has that id; the other fields are then
                // left unchanged.
                adat.bankid = 0;

                var querydml =
                    from p in wkdcx.bank
                    where p.bankid == bankid
                    select p;
                foreach (var QDV in querydml)
                {
                    adat.bankid = QDV.bankid;
                    adat.banknev = QDV.banknev;
                    adat.hasznalt = QDV.hasznalt;
                    adat.rnev = QDV.rnev;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Arfolyam

        public List<arfolyam> GetAllArfolyam(devizatip dadat, bank badat)
        {
            List<arfolyam> res = new List<arfolyam>();

            // Only the key fields of dadat and badat are used, so partly filled objects are
            // enough.
            var querydml =
                from p in wkdc.arfolyam
                where
                    p.bankid == badat.bankid &&
                    p.devrovnev == dadat.devrovnev

                select p;

            // Newest rate first, ordered by devdat.
            res = querydml.OrderByDescending(p => p.devdat).ToList();

            return res;

        }

        #endregion

        #region Fizmod, artipus, nyelv, afa

        public List<fizmoddispl> GetAllFizmod()
        {
            List<fizmoddispl> res = new List<fizmoddispl>();
            var querydml =
                from p in wkdc.fizmod
                orderby p.fizmodid
                select p;

            foreach (var QDV in querydml)
            {
                fizmoddispl displ = new fizmoddispl();
                displ.fz = QDV;
                displ.bnev = QDV.fiznev;
                // van is set by the callers from their saved settings; a new list offers all.
                displ.van = 1;
                res.Add(displ);
            }
            return res;
        }

        public bool EgyFizmodkiolvas(webkalmarEntities wkdcx, int fizmodid, ref tfizmodadat adat)
        {
            try
            {
                // fizmodid 0 after the call means no payment mode with that id was found.
                adat.fz = new fizmod();
                fizmod QDV = (from p in wkdcx.fizmod where p.fizmodid == fizmodid select p).FirstOrDefault();
                if (QDV != null) adat.fz = QDV;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stores a new payment mode (FizmodPopup in new-record mode); returns its id, -1 on failure.
        /// </summary>
        public int FizmodUj(fizmod adat)
        {
            try
            {
                wkdc.fizmod.Add(adat);
                wkdc.SaveChanges();
                // fizmodid is read after SaveChanges, so it holds whatever value the entity has
                // once the save is done.
                return adat.fizmodid;
            }
            catch
            {
                return -1;
            }
        }

        public List<artip> GetAllArtipus()
        {
            return (from p in wkdc.artip orderby p.artipid select p).ToList();
        }

        /// <summary>
        /// Price types a sale may use: price type 4 is the purchase (book) price, so it is left
        /// out.
        /// </summary>
        public List<artip> GetAllArtipusCsakelad()
        {
            return (from p in wkdc.artip where p.artipid != 4 orderby p.artipid select p).ToList();
        }

        /// <summary>
        /// Price types offered on the entry screen: incoming documents (kimorbej true) may use
        /// every type, outgoing ones only the sales types.
        /// </summary>
        public List<artip> GetAllArtipusSzamlazashoz(bool kimorbej)
        {
            return kimorbej ? GetAllArtipus() : GetAllArtipusCsakelad();
        }

        public bool EgyArtipkiolvas(webkalmarEntities wkdcx, int artipid, ref tartipadat adat)
        {
            try
            {
                // artipid 0 after the call means no price type with that id was found.
                adat.artipid = 0;
                // Takes the first match. On a miss, artipnev keeps its earlier value and only
                // artipid is reset.
                artip QDV = (from p in wkdcx.artip where p.artipid == artipid select p).FirstOrDefault();
                if (QDV != null)
                {
                    adat.artipid = QDV.artipid;
                    adat.artipnev = QDV.artipnev;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public List<nyelv> GetAllNyelv()
        {
            return (from p in wkdc.nyelv orderby p.nyelvid select p).ToList();
        }

        /// <summary>
        /// Foreign text of one item in one language (nyelvszov); mit is the kind of item: 2
        /// product, 3 unit, 5 document type, 6 payment mode, 7 numbering note, 8 payment note, 9
        /// VAT line name, 10 VAT type name, 11 price type. Empty when there is none.
        /// </summary>
        public string NyelvielemOlvas(webkalmarEntities wkdcx, int nyelvid, int mit, int id)
        {
            try
            {
                // A parameterized raw query returning the first szoveg. No row gives null, which
                // becomes empty, and errors also give empty, so callers cannot tell a missing text
                // from a failure.
                string s = wkdcx.Database.SqlQuery<string>(
                    "select szoveg from nyelvszov where nyelvid = @nyelvid and tipus = @tipus and azon = @azon",
                    new SqlParameter("@nyelvid", nyelvid), new SqlParameter("@tipus", mit), new SqlParameter("@azon", id)).FirstOrDefault();
                return s ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Language code the print DLL uses for the language; empty when none is set.
        /// </summary>
        public string GetDllLang(webkalmarEntities wkdcx, int nyelvid)
        {
            try
            {
                // Same pattern: the first dlllang of the language, with null and errors both
                // returned as empty.
                string s = wkdcx.Database.SqlQuery<string>("select dlllang from nyelv where nyelvid = @nyelvid",
                    new SqlParameter("@nyelvid", nyelvid)).FirstOrDefault();
                return s ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Print settings of the document type; with an empty printdll the row of the type is
        /// taken whatever its DLL. param is empty when there is no row.
        /// </summary>
        public dllparam GetDllParam(webkalmarEntities wkdcx, string printdll, int biztipid)
        {
            dllparam res = new dllparam();
            // param starts empty, so both a failed query and a missing row return an empty param.
            res.param = string.Empty;
            try
            {
                string s = wkdcx.Database.SqlQuery<string>(
                    "select param from dllparam where biztipid = @biztipid and (@printdll = '' or printdll = @printdll)",
                    new SqlParameter("@biztipid", biztipid), new SqlParameter("@printdll", printdll ?? string.Empty)).FirstOrDefault();
                if (s != null) res.param = s;
            }
            catch
            {
            }
            return res;
        }

        public List<afatipusok> GetAllAfatipus()
        {
            return (from p in wkdc.afatipusok orderby p.afatipusid select p).ToList();
        }

        public bool EgyAfatipadatkiolvas(webkalmarEntities wkdcx, int afatipid, ref afatip adat)
        {
            try
            {
                // afatipid 0 after the call means no VAT type with that id was found.
                adat.afatipid = 0;
                afatip QDV = (from p in wkdcx.afatip where p.afatipid == afatipid select p).FirstOrDefault();
                if (QDV != null)
                {
                    adat.afatipid = QDV.afatipid;
                    adat.afa = QDV.afa;
                    adat.afabiznev = QDV.afabiznev;
                    adat.afatipusid = QDV.afatipusid;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool EgyTAfatipadatkiolvas(webkalmarEntities wkdcx, int afatipid, ref afatipadat adat)
        {
            // A fresh afatip is used, so a miss leaves afatipdat with afatipid 0 and new-object
            // values in its other fields.
            afatip a = new afatip();
            bool res = EgyAfatipadatkiolvas(wkdcx, afatipid, ref a);
            adat.afatipdat = a;
            return res;
        }

        /// <summary>
        /// The VAT type (afatipid) in force on the date for a VAT key (afatipusok), through the
        /// store function afa_aktualis; 0 when there is none.
        /// </summary>
        public int ervenyes_afakulcs_afatipidje(webkalmarEntities wkdcx, int afakey, DateTime datum)
        {
            try
            {
                // afatipid comes back nullable, so ?? 0 covers both an empty result
                // (FirstOrDefault gives null) and a row with a null id.
                return (from p in wkdcx.afa_aktualis(afakey, datum) select p.afatipid).FirstOrDefault() ?? 0;
            }
            catch
            {
                // afa_aktualis is called by a hidden name (EncodedStrings), so here it fails and
                // the answer is 0.
                return 0;
            }
        }

        /// <summary>
        /// The VAT rate (afa) of the VAT type in force on the date for a VAT key; 0 when there is none.
        /// </summary>
        public double ervenyes_afakulcs(webkalmarEntities wkdcx, int afakey, DateTime datum)
        {
            afatip a = new afatip();
            // Chains the two lookups. When the id is 0 no afatip row matches, a stays a new
            // afatip, and its afa value is what gets converted to double.
            EgyAfatipadatkiolvas(wkdcx, ervenyes_afakulcs_afatipidje(wkdcx, afakey, datum), ref a);
            return (double)a.afa;
        }

        #endregion
    }
}
