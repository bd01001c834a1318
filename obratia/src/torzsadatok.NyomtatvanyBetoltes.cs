/*
 * Loads form definitions into the database from two kinds of file: an XML export with tables named
 * nav_nyt, nav_apv, nav_nyo and Nav_altpar, and a comma-separated file read in code page 1250.
 * Both loaders open their own context's connection and begin a transaction. They stage inserts,
 * updates and deletes through helper methods, and they call SaveChanges and Commit only when the
 * run ends without a recorded error. An exception rolls back and puts the message into err, and
 * the finally block closes the connection. Small helpers split "^"-prefixed fixed-width strings
 * and CSV fields. GetAktBevallasok lists the stored forms for one usage value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using System.Data.Entity;
using obratiacommon;
using System.Data;

namespace obratia
{
    public partial class torzsadatok
    {

        /// <summary>
        /// Builds a new list of five fixed name/label pairs on every call, so a caller may change
        /// the list it gets without affecting later calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] //optimizer kikapcsol
        public List<Fuggvenyek> GetAllFuggvenyek()
        {
            var result = new List<Fuggvenyek>();
                result.Add(new Fuggvenyek { valt_nev = "ana001-az@step", valt_label = "Bevallás azonosítója (6. bevallás)" });
                result.Add(new Fuggvenyek { valt_nev = "ana002-as@step", valt_label = "Szervezeti adat szűréséhez" });
                result.Add(new Fuggvenyek { valt_nev = "ana003-sta@step", valt_label = "STATISZTIKAI AZONOSÍTÓ" });
                result.Add(new Fuggvenyek { valt_nev = "ana004-sjel@step", valt_label = "SZERVEZET-azonosítójele" });
                result.Add(new Fuggvenyek { valt_nev = "ana005-alt@step", valt_label = "ALTALANOS" });
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Editoken(string s0)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(s0))
            {
                // Only strings starting with '^' yield a token: up to nine characters after the
                // caret, lowercased and trimmed. For example, "^Name12345restvalue" gives
                // Substring(1, Math.Min(9, 18)) = "Name12345", which becomes "name12345". Anything
                // else, including null, gives an empty string.
                if (s0[0] == '^') return s0.Substring(1, Math.Min(9, s0.Length - 1)).ToLower().Trim();
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string EdiValue(string s0)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(s0))
            {
                // Pairs with Editoken: the value starts at index 10, after the caret and the
                // nine-character token field. For example, "^Name12345restvalue" gives
                // "restvalue". A string of length 10 or less, or one without the caret, gives an
                // empty string.
                if ((s0[0] == '^') && (s0.Length > 10)) return s0.Substring(10).Trim();
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] EdiValues(string s0)
        {
            // An empty value still splits into one empty element, so callers always get at least
            // one entry.
            return EdiValue(s0).Split('|');
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        #region AynetBetolt
        public bool AnynetBetolt(string filename, ref string err)
        {
            // d takes the header's anyverzio timestamp. It is stamped on every imported nav_nyt
            // and stored as the anyvaltd parameter. hlst takes gepnev and is written into
            // hasznalt.
            DateTime d = DateTime.MinValue;
            var hlst = 0;
            webkalmarEntities _wkdc = new webkalmarEntities(ConnString);

            System.Data.Entity.DbContextTransaction _transaction = null;

            try
            {
                // The connection is opened explicitly so that the transaction and every query made
                // through the helper methods share it until the finally block closes it.
                _wkdc.Database.Connection.Open();
                _transaction = _wkdc.Database.BeginTransaction();

                XElement doc = XElement.Load(filename);
                if (doc != null)
                {
                    // A missing header attribute sets err and returns false before anything is
                    // saved. An unparsable value makes Convert throw, which the catch block turns
                    // into err.
                    if (doc.Attribute("anyverzio")!=null) d = Convert.ToDateTime(doc.Attribute("anyverzio").Value);  else { err = "Hiányos állomány: hiányzó fejléc adat."; return false; }
                    if (doc.Attribute("gepnev")!=null) hlst = Convert.ToInt32(doc.Attribute("gepnev").Value); else { err = "Hiányos állomány: hiányzó fejléc adat."; return false; }

                //NYTadat léte és transzfer
                    //Definíció jellemzők;
                    var nyomt = doc.Elements("table").Where(elem => elem.Attribute("name").Value == "nav_nyt");

                    // Where gives an empty sequence, not null, when no table has that name, so the
                    // loop below then runs zero times.
                    if (nyomt != null)
                    {
                        // Elements over the sequence collects the row children of every table with
                        // the matching name.
                        var row = nyomt.Elements("row").Select(r => r);
                        foreach (var r in row)
                        {
                            var nav_nyt = new nav_nyt();
                            var nodes = r.Elements("col").Select(c => c);
                            foreach (var node in nodes)
                            {
                                // Each col element's name attribute picks the property that
                                // strproc.SetProperty fills with the element text.
                                string attribute_0 = node.Attribute("name").Value; string value_1 = node.Value;
                                // The escaped "&#xD;" text is turned into a carriage return first,
                                // so the next replacement turns both escaped and real carriage
                                // returns into line feeds.
                                value_1 = StringExtensions.MindStringCsere(value_1, "&#xD;", "\r");
                                value_1 = StringExtensions.MindStringCsere(value_1, "\r", "\n");
                                strproc.SetProperty(nav_nyt, attribute_0, value_1);
                            }

                            // Rows with no form identifier are skipped entirely.
                            if (string.IsNullOrWhiteSpace(nav_nyt.nyomtip_azon) == false)
                            {
                                nav_nyt.nyomtip_friss = d;
                                var eredeti = Egynav_nytadatkiolvas(_wkdc, nav_nyt.nyomtip_azon);
                                // A row is imported when no stored form exists, when the stored
                                // timestamp is null, or when the stored timestamp is not later
                                // than the file's. A stored form with a later nyomtip_friss than
                                // anyverzio is left untouched, while equal timestamps cause a
                                // re-import.
                                bool vanmidpl = (eredeti == null) ? true : (eredeti.nyomtip_friss == null) ? (DateTime.MinValue <= nav_nyt.nyomtip_friss) : (eredeti.nyomtip_friss <= nav_nyt.nyomtip_friss);
                                if (vanmidpl)
                                {
                                    nav_nyt.hasznalt = (short)hlst;
                                    
                                    // &= always evaluates its right side, so the nav_nyo reload
                                    // runs even when the header upsert reports failure. Either
                                    // failure aborts the whole import with a message naming the
                                    // form.
                                    bool vsk = nav_nytadatujmodi(_wkdc, nav_nyt);
                                    vsk &= Anyomtatvanyload(_wkdc, doc, nav_nyt.nyomtip_azon);

                                    if (!vsk)
                                    {
                                        err = "Hiba a(z) " + nav_nyt.nyomtip_azon + " nyomtatvány(ok) helyi felvitelénél, a folytatáshoz a tartalom törlése szükséges.";
                                        return false;
                                    }
                                }
                            }
                        
                        }
                    }

                    // nav_apv rows are upserted by valt_nev: an unknown name is added, and a known
                    // one has nine fields overwritten.
                    var apv = doc.Elements("table").Where(elem => elem.Attribute("name").Value == "nav_apv");
                    if (apv != null)
                    {
                        var row = apv.Elements("row").Select(r => r);
                        foreach (var r in row)
                        {
                            var nodes = r.Elements("col").Select(c => c);
                            var nyt = new nav_apv();
                            foreach (var node in nodes)
                            {
                                string attribute_0 = node.Attribute("name").Value; string value_1 = node.Value;
                                value_1 = StringExtensions.MindStringCsere(value_1, "&#xD;", "\r");
                                value_1 = StringExtensions.MindStringCsere(value_1, "\r", "\n");
                                strproc.SetProperty(nyt, attribute_0, value_1);
                            }
                            // This query goes to the database, so entities added earlier in this
                            // loop and not yet saved are not seen. Two file rows with the same new
                            // valt_nev are therefore both added.
                            var row2 = from nav_apv in _wkdc.nav_apv where nav_apv.valt_nev == nyt.valt_nev select nav_apv;
                            if (row2.Count() == 0) _wkdc.nav_apv.Add(nyt);
                            else
                            {
                                // Every stored row sharing the valt_nev is updated, not just the
                                // first.
                                var row3 = from nav_apv in _wkdc.nav_apv where nav_apv.valt_nev == nyt.valt_nev select nav_apv;
                                foreach (var a in row3)
                                {
                                    a.valt_formatum = nyt.valt_formatum;
                                    a.valt_hint = nyt.valt_hint;
                                    a.valt_hossz = nyt.valt_hossz;
                                    a.valt_label = nyt.valt_label;
                                    a.valt_mezo = nyt.valt_mezo;
                                    a.valt_mezobol = nyt.valt_mezobol;
                                    a.valt_sorrend = nyt.valt_sorrend;
                                    a.valt_tabla = nyt.valt_tabla;
                                    a.valt_tipus = nyt.valt_tipus;
                                }
                            }
                        }
                    }

                //PARAMADAT Transzfer
                    var par = doc.Elements("table").Where(elem => elem.Attribute("name").Value == "Nav_altpar");
                    // The stored parameter string is read before the merge, so file columns
                    // overwrite or add single entries and leave the others as they were.
                    string altpar = GetAltparxml(_wkdc);
                    if (par != null)
                    {
                        var row = par.Elements("row").Select(r => r);
                        foreach (var r in row)
                        {
                            var nodes = r.Elements("col").Select(c => c);

                            foreach (var node in nodes)
                            {
                                string attribute_0 = node.Attribute("name").Value; string value_1 = node.Value;
                                value_1 = StringExtensions.MindStringCsere(value_1, "&#xD;", "\r");
                                value_1 = StringExtensions.MindStringCsere(value_1, "\r", "\n");
                                // Each column of every Nav_altpar row is written as a string
                                // parameter under its column name. A name repeated in a later row
                                // overwrites the earlier value.
                                strproc.SetStringParam(ref altpar, attribute_0, value_1);
                            }
                        }
                        // Written after the column loop, so anyvaltd always holds the header date
                        // even if the file has a column with that name.
                        strproc.SetDatumParam(ref altpar, "anyvaltd", d);

                        // The merged string is saved as the parameter record for ev 0.
                        var _par = new krparam();
                        _par.ev = 0;
                        _par.param = altpar;

                        AltparModi(_wkdc, _par);
                    }


                }

                // err must come in empty: a value already set by the caller causes a rollback and
                // a false result here.
                if (String.IsNullOrEmpty(err))
                {
                    _wkdc.SaveChanges();
                    _transaction.Commit();
                }
                else
                {
                   if (_transaction!=null) _transaction.Rollback();
                }
                return String.IsNullOrEmpty(err);

            }
            catch (Exception x)
            {
                if (_transaction != null) _transaction.Rollback();
                // The inner exception's message is appended on a new line when present, since
                // Entity Framework often reports the database cause only there.
                err = "Hiba: " + x.Message + ((x.InnerException != null) ? Environment.NewLine + x.InnerException.Message : string.Empty);
                return false;
            }
            finally
            {
                // Also runs after the early returns inside try, so the connection is closed on
                // every exit path.
                if (_wkdc.Database.Connection.State == ConnectionState.Open) _wkdc.Database.Connection.Close();
            }

        }
        #endregion

        /// <summary>
        /// Replaces all nav_nyo rows of one form: it deletes the stored rows, then adds those rows
        /// from the file's nav_nyo table whose nyomtip_azon matches. The file table may hold rows
        /// for many forms, so each call rescans all of it and keeps only its own. The result
        /// reflects only the delete step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Anyomtatvanyload(webkalmarEntities _wkdc, XElement doc, string nyomtip_azon)
        {
            bool result = true;

            var nyomt_all = doc.Elements("table").Where(elem => elem.Attribute("name").Value == "nav_nyo");


            if (nyomt_all != null)
            {
                // Deleting before adding makes a repeated import replace the rows instead of
                // duplicating them.
                result &= nav_nyomindtorol(_wkdc, nyomtip_azon);
                var row = nyomt_all.Elements("row").Select(r => r);
                foreach (var r in row)
                {
                    var nav_nyo = new nav_nyo();
                    var nodes = r.Elements("col").Select(c => c);
                    foreach (var node in nodes)
                    {
                        string attribute_0 = node.Attribute("name").Value; string value_1 = node.Value;
                        value_1 = StringExtensions.MindStringCsere(value_1, "&#xD;", "\r");
                        value_1 = StringExtensions.MindStringCsere(value_1, "\r", "\n");
                        strproc.SetProperty(nav_nyo, attribute_0, value_1);
                    }
                    // String equality here is ordinal and case-sensitive.
                    if (nav_nyo.nyomtip_azon == nyomtip_azon)
                    {
                        _wkdc.nav_nyo.Add(nav_nyo);
                    }
                }
            }
            return result;
        }

     
        #region NAVCSV
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] NavcsvValues(string s0)
        {
            // Splits on every comma with no quote handling, so a field containing a comma shifts
            // all later indexes.
            return s0.Split(',');
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Navcsvindexszerint(string[] csvtomb, int index)
        {
            // An index past the end gives an empty string instead of throwing. For example, with
            // five fields, index 8 gives "".
            if (csvtomb.Count()<=index) return string.Empty;
            else return csvtomb[index];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NavcsvBetolt(string filename, ref string err)
        {
            DateTime d = DateTime.MinValue;
            
            webkalmarEntities _wkdc = new webkalmarEntities(ConnString);

            System.Data.Entity.DbContextTransaction _transaction = null;

            try
            {
                _wkdc.Database.Connection.Open();
                _transaction = _wkdc.Database.BeginTransaction();


                // All lines are read at once and decoded as Windows code page 1250.
                string[] csv = System.IO.File.ReadAllLines(filename, Encoding.GetEncoding(1250));


                //NYOMTATVANY TRANSZFER
                    string elozo = string.Empty;
                    // ok gathers the result of every row upsert. A single false rolls back
                    // everything and sets the validation message.
                    bool ok = true;
                    
                    foreach (var cs1 in csv){

                        string[] s0 = NavcsvValues(cs1);

                        // Lines whose first field is exactly "aaa" are skipped.
                        if(Navcsvindexszerint(s0, 0) == "aaa"){continue;}
                 
                        // Rows are grouped by their first field. The lookup, and either the insert
                        // or the delete, runs each time that field differs from the previous
                        // processed row, so each form's rows should be contiguous.
                        if (elozo != Navcsvindexszerint(s0, 0))
                        {
                            elozo = Navcsvindexszerint(s0, 0);
                
                            nav_nyt _nav_nyt = Egynav_nytadatkiolvas(_wkdc, elozo);
  
                            if (_nav_nyt == null)
                            {
                                var _nyt = new nav_nyt();
                                short b = 0;
                                // The usage year comes from "20" plus the first two characters of
                                // the form id, so "23ABC" gives 2023. If parsing fails, b stays 0.
                                // An id shorter than two characters throws, and the catch block
                                // handles it.
                                short.TryParse(@"20" + elozo.Substring(0,2),out b);
                                _nyt.hasznalt = b;
                                _nyt.nyomtip_azon = elozo;
                                _nyt.tablazat = 0;
                                _wkdc.nav_nyt.Add(_nyt);
                            }
                            else
                            {
                                // For a known form, its stored nav_nyo rows are deleted by direct
                                // SQL inside the open transaction, so a rollback restores them.
                                _wkdc.Database.ExecuteSqlCommand("DELETE FROM nav_nyo WHERE nyomtip_azon=@nyomtip_azon", new System.Data.SqlClient.SqlParameter("@nyomtip_azon", elozo));
                            }
                        }
                        var eredeti = nav_nyoEgysorkiolvas(_wkdc, elozo, Navcsvindexszerint(s0, 1));

                        var uj = false;
                        // An empty nyomtip_azon on the returned record marks it as new. New
                        // records get default flags and nemhaszn1 = 2, and existing ones get
                        // nemhaszn1 = 1.
                        if (string.IsNullOrEmpty(eredeti.nyomtip_azon))
                        {
                            uj = true;
                            eredeti.nemhaszn1 = 2;
                            eredeti.kellnullas = 0;
                            eredeti.nemhaszn2 = 0;
                            eredeti.nemhaszn3 = 0;
                            eredeti.nemhaszn4 = 0;
                            eredeti.nemhaszn5 = 0;
                            eredeti.nemhaszn6 = 0;
                        }
                        else
                        {
                            eredeti.nemhaszn1 = 1;
                        }
                        eredeti.nyomtip_azon = elozo;
                        eredeti.kod = Navcsvindexszerint(s0, 1);
                        // Column layout: 1 kod, 2 adoazon, 3 adattip, 4 max_hossz, 5 lap, 6 sor, 7
                        // oszlop, 8 dinamikus, 9 eazon.
                        eredeti.adattip = Navcsvindexszerint(s0, 3);
                        eredeti.adoazon =Navcsvindexszerint(s0, 2);
                        // Only the exact text "Kitöltött" sets dinamikus to 1, and any other value
                        // sets 0.
                        eredeti.dinamikus = (Navcsvindexszerint(s0, 8)==@"Kitöltött")?(short)1 : (short)0;
                        eredeti.eazon = Navcsvindexszerint(s0, 9);
                        eredeti.lap = Navcsvindexszerint(s0, 5);
                        // An empty or missing numeric field makes Convert.ToInt16 throw a
                        // FormatException, which aborts the whole load through the catch block.
                        eredeti.max_hossz = Convert.ToInt16(Navcsvindexszerint(s0, 4));
                        eredeti.oszlop = Convert.ToInt16(Navcsvindexszerint(s0, 7));
                        eredeti.sor = Convert.ToInt16(Navcsvindexszerint(s0, 6));

                        ok &= nav_nyoadatujmodi(_wkdc, eredeti, uj);
                    }
                    if (ok)
                    {
                        _wkdc.SaveChanges();
                        _transaction.Commit();
                    }
                    else
                    {
                        err = "Csak valid csv ellenőrzött. A rekord lslap(1..22), sor(1..64), oszlop(1..50).";
                        if (_transaction != null) _transaction.Rollback();
                    }
                    // Returns true only when the run committed and err was empty on entry.
                    return String.IsNullOrEmpty(err) & ok;
            }
            catch (Exception x)
            {
                if (_transaction != null) _transaction.Rollback();
                err = "Hiba: " + x.Message + ((x.InnerException != null) ? Environment.NewLine + x.InnerException.Message : string.Empty);
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == ConnectionState.Open) _wkdc.Database.Connection.Close();
            }

          
        }
        #endregion

        /// <summary>
        /// Uses a separate, short-lived context and materializes with ToList before disposing it.
        /// It returns the forms whose hasznalt equals iid or is 0, ordered by nyomtip_azon.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public List<nav_nyt> GetAktBevallasok(int iid)
        {
            using (webkalmarEntities wkw = new webkalmarEntities(prgvar.EFConnectionString))
            {
                var row = from c in wkw.nav_nyt where ((iid)==c.hasznalt) || (0==c.hasznalt)  orderby c.nyomtip_azon select c;
                return row.ToList();
            }
        }
    }
}
