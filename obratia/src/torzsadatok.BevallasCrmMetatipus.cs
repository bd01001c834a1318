/*
 * Builds tax-form XML and maintains CRM meta-type records in the webkalmarEntities database.
 * Navabevjavaxmlfelad loads per-day PTGSZLAA rows into a shared ValtozoKiertekelesehezseged helper
 * and creates the Nyomtatvanyok root. It then calls Egybevallasfeldolgoz, which writes the header
 * and one evaluation per page; errors gathered in the helper's SumErr decide whether the file is
 * saved. NAVParam2Xml dumps rows of the given tables into a parameter XML file over a plain
 * SqlConnection. The remaining methods read, add or modify and delete crmtipusok and crmmetatipus
 * rows, each opening its own context on ConnString and reporting failure through return values
 * instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Appends a nyomtatvanyok element under the given parent and fills its header via Xmlfej.
        /// It then adds a lapok element holding the evaluation of each page of the form. Pages come
        /// from the form's nav_nyo rows as distinct (lap, dinamikus) pairs, ordered by page name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Egybevallasfeldolgoz(webkalmarEntities _wkdc, string nyomtnev, XmlDocument doc, XmlNode nyomtatvanyok, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {
            XmlNode node;
            node = doc.CreateElement("nyomtatvanyok");
            nyomtatvanyok.AppendChild(node);
            Xmlfej(_wkdc, doc, node, nyomtnev, vseged);

            XmlNode lapok = doc.CreateElement("lapok");
            IOrderedQueryable<LapDinamikus<string, short?>> q = (from p in _wkdc.nav_nyo
                                                       where p.nyomtip_azon == nyomtnev
                                                       select new LapDinamikus<string, short?>(p.lap, p.dinamikus)).Distinct().OrderBy(lm => lm.lap);
            foreach (LapDinamikus<string, short?> s in q)
            {
                // Static pages (flag 0) are evaluated for any form. Dynamic pages (flag 1) are
                // evaluated only when the form name starts with NyomtatvanyMunkavegzesiLAP. Pages
                // with any other flag value, including null, produce nothing.
                if (s.dinamikus == 0) Statikusoldalkiertekel(_wkdc, doc, lapok, nyomtnev, s.lap, vseged, kiertekelo);
                if (s.dinamikus == 1 && nyomtnev.StartsWith("NyomtatvanyMunkavegzesiLAP")) DinamikusoldalkiertekelPTGSZLAA(_wkdc, doc, lapok, nyomtnev, s.lap, vseged, kiertekelo);
            }
            // lapok is attached after all pages are filled, so it follows whatever Xmlfej already
            // added to node.
            node.AppendChild(lapok);
        }
        /// <summary>
        /// Returns true and writes xmlfilenev only if the document was built and no evaluation
        /// error was collected; otherwise it returns false with err set. An exception replaces err
        /// with its message plus the inner exception's message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Navabevjavaxmlfelad(string nyomtnev, DateTime datumtol, DateTime datumig, string xmlfilenev, ref string err)
        {
            bool ret = true;
            try
            {
                using (webkalmarEntities mdbc = new webkalmarEntities(prgvar.EFConnectionString))
                {
                    ValtozoKiertekelesehezseged vseged = new ValtozoKiertekelesehezseged(mdbc, null);
                    // Only the date parts are kept, so a range passed with a time of day still
                    // starts and ends on whole days.
                    vseged.datumtol = datumtol.Date;
                    vseged.datumig = datumig.Date;

                    KontirKiertekelo kiertekelo = new KontirKiertekelo(vseged);
                    var sql = PTGSZLAASql(vseged);
                    // The SQL text from PTGSZLAASql receives datumtol and datumig as its two
                    // positional parameters. The rows are materialized into a list so the page
                    // evaluators can reuse them through vseged.
                    vseged.PTGSZLAAadatok = mdbc.Database.SqlQuery<PTGSZLAA_adat>(sql, vseged.datumtol, vseged.datumig).ToList();
                    // The distinct, sorted csoport values serve as the list of days; an empty list
                    // means no daily returns were found in the range.
                    vseged.PTGSZLAAhetnapjai = vseged.PTGSZLAAadatok.Select(r => r.csoport).Distinct().OrderBy(r => r).ToList();
                    if (nyomtnev.StartsWith("NyomtatvanyMunkavegzesiLAP") && vseged.PTGSZLAAhetnapjai.Count() == 0) 
                    {
                        // This path appends to err, whereas the exception path overwrites it.
                        err = err + "Nem találuk a napi bevallásokat!";
                        return false;
                    }
                    XmlDocument doc = new XmlDocument();
                    XmlNode xmlnode = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                    doc.AppendChild(xmlnode);
                    XmlNode Nyomtatvanyok = doc.CreateElement("Nyomtatvanyok");
                    XmlAttribute nyomtatvanyokattribute = doc.CreateAttribute("xmlns");
                    nyomtatvanyokattribute.Value = "http://schemas.nav.gov.hu/NTCA/1.0/nyomtatvany";
                    Nyomtatvanyok.Attributes.Append(nyomtatvanyokattribute);
                    doc.AppendChild(Nyomtatvanyok);

                    Egybevallasfeldolgoz(mdbc, nyomtnev, doc, Nyomtatvanyok, vseged, kiertekelo);

                    // SumErr is filled by the evaluators during Egybevallasfeldolgoz; a non-empty
                    // value suppresses saving, so no partial file is written.
                    if (!string.IsNullOrEmpty(vseged.SumErr))
                    {
                        err = vseged.SumErr;
                        ret = false;
                    }
                    else
                    {
                        doc.Save(xmlfilenev);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception raised while querying, building or saving ends up here and is
                // reported only through err.
                err = "Hiba! Html=>kalkulálandó xml-fájl nem készült el. Hiba=" + e.Message + (e.InnerException != null ? Environment.NewLine + e.InnerException.Message : string.Empty);
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Writes a NavParamok document with Nev, dbseged and Datum attributes. For each name in
        /// tablak it adds a table element whose Oszlop children each hold one row, as Mezo elements
        /// named after the columns. On any exception it returns false with err set, and the file is
        /// not saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NAVParam2Xml(string[] tablak, string filenev, string Display, string nyomtip_azon, ref string err)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode xmlnode = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xmlnode);
                XmlNode NAVPARAMS = doc.CreateElement("NavParamok");
                XmlAttribute fomegjelenit = doc.CreateAttribute("Nev");
                fomegjelenit.Value = Display;
                NAVPARAMS.Attributes.Append(fomegjelenit);

                XmlAttribute dbseged = doc.CreateAttribute("dbseged");
                dbseged.Value = "hu";
                NAVPARAMS.Attributes.Append(dbseged);

                XmlAttribute datum = doc.CreateAttribute("Datum");
                NAVPARAMS.Attributes.Append(datum);
                datum.Value = DateTime.Today.ToString("yyyy.MM.dd.");

                doc.AppendChild(NAVPARAMS);

                // One connection serves all tables; each reader is disposed before the next
                // command runs, since a connection allows only one open reader by default.
                using (var mdbconn = new System.Data.SqlClient.SqlConnection(prgvar.ConnectionString))
                {
                    mdbconn.Open();

                    foreach (var t in tablak)
                    {
                        XmlNode tabla = doc.CreateElement("table");
                        XmlAttribute tablanev = doc.CreateAttribute("Nev");
                        tablanev.Value = t;
                        tabla.Attributes.Append(tablanev);

                        NAVPARAMS.AppendChild(tabla);

                        var sqltxt = string.Empty;
                        switch (t)
                        {
                            // Only this table name is read whole; every other table is filtered on
                            // Nyomtip_azon.
                            case "NAV_TABLA_PLACEHOLDER":
                                sqltxt = "Select * from " + t;
                                break;
                            default:
                                sqltxt = "Select * from " + t + " where Nyomtip_azon=@nyomtip_azon";
                                break;
                        }

                        var mycommand = new SqlCommand(sqltxt, mdbconn);
                        // The parameter is added even when the query text does not use it, and a
                        // null form id is sent as an empty string.
                        mycommand.Parameters.AddWithValue("@nyomtip_azon", nyomtip_azon ?? string.Empty);
                        using (var myreader = mycommand.ExecuteReader())
                        {
                            while (myreader.Read())
                            {
                                XmlNode oszlop = doc.CreateElement("Oszlop");
                                tabla.AppendChild(oszlop);

                                for (int i = 0; i < myreader.FieldCount; i++)
                                {
                                    var oszlopnev = myreader.GetName(i);
                                    // Convert.ToString turns DBNull into an empty string and
                                    // formats numbers and dates with the current culture.
                                    var oszlopertek = Convert.ToString(myreader.GetValue(i));
                                    XmlNode mezo = doc.CreateElement("Mezo");
                                    XmlAttribute nev = doc.CreateAttribute("Nev");
                                    nev.Value = oszlopnev;
                                    mezo.Attributes.Append(nev);

                                    // The csoport column keeps its Mezo element but with empty
                                    // text, so every row still lists the same set of fields.
                                    if (oszlopnev == "csoport")
                                    {
                                        mezo.InnerText = string.Empty;
                                    }
                                    else
                                    {
                                        mezo.InnerText = oszlopertek;
                                    }
                                    oszlop.AppendChild(mezo);
                                }

                            }
                        }
                    }
                }

                doc.Save(filenev);
                return true;
            }
            catch (Exception e)
            {
                err = "Hiba! Html=>kalkulálandó xml-fájl nem készült el. Hiba=" + e.Message + (e.InnerException != null ? Environment.NewLine + e.InnerException.Message : string.Empty);
                return false;
            }
        }
        /// <summary>
        /// ToList runs inside the using, so the query finishes before the context is disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<crmtipusok> GetAllCrmTipus()
        {
            using (webkalmarEntities mdbc = new webkalmarEntities(ConnString))
            {
                return (from pea in mdbc.crmtipusok
                        orderby pea.crmtipusid
                        select pea).ToList();
            }
        }
        /// <summary>
        /// Returns null when no type has the given id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public crmtipusok GetCrmTipus(short crmtipusid)
        {
            using (webkalmarEntities mdbc = new webkalmarEntities(ConnString))
            {
                return (from pea in mdbc.crmtipusok
                        where pea.crmtipusid == crmtipusid
                        select pea).FirstOrDefault();
            }
        }
        /// <summary>
        /// Copies each crmmetatipus row, ordered by label, into a crmmetatipusdisplay field by
        /// field. Callers therefore get plain objects rather than entities of the disposed context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<crmmetatipusdisplay> GetAllCrmMetatipus()
        {
            using (webkalmarEntities mdbc = new webkalmarEntities(ConnString))
            {
                var rendezett = from pea in mdbc.crmmetatipus
                                orderby pea.label
                                select pea;
                List<crmmetatipusdisplay> ret = new List<crmmetatipusdisplay>();
                // Rows stream from the database while the context is open. A field added to
                // crmmetatipus must also be copied here to appear in the result.
                foreach (var item in rendezett)
                {
                    crmmetatipusdisplay data = new crmmetatipusdisplay();
                    data.defaultertek = item.defaultertek;
                    data.errormessage = item.errormessage;
                    data.formatum = item.formatum;
                    data.kotelezo = item.kotelezo;
                    data.label = item.label;
                    data.listaxml = item.listaxml;
                    data.maximalishossz = item.maximalishossz;
                    data.maximumertek = item.maximumertek;
                    data.metanev = item.metanev;
                    data.metatipus = item.metatipus;
                    data.metatipusid = item.metatipusid;
                    data.minimumertek = item.minimumertek;
                    data.naptarbanis = item.naptarbanis;
                    data.oszlopokszama = item.oszlopokszama;
                    data.sorokszama = item.sorokszama;
                    data.tizedesekszama = item.tizedesekszama;
                    ret.Add(data);
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns null when no meta-type has the given id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public crmmetatipus GetCrmMetatipus(int id)
        {
            using (webkalmarEntities mdbc = new webkalmarEntities(ConnString))
            {
                return (from pea in mdbc.crmmetatipus
                        where pea.metatipusid == id
                        select pea).FirstOrDefault();
            }
        }
        /// <summary>
        /// An id of 0 means insert; any other id updates the existing row. Returns false on any
        /// exception, including when no row has that id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MetatipusAddOrModi(crmmetatipus adat)
        {
            using (webkalmarEntities mdbc = new webkalmarEntities(ConnString))
            {
                try
                {
                    bool tmp = false;
                    if (adat.metatipusid == 0)
                    {
                        mdbc.crmmetatipus.Add(adat);
                        tmp = true;
                    }
                    else
                    {
                        // Single throws when the id has no row, which the catch turns into false.
                        crmmetatipus losttypetochange = mdbc.crmmetatipus.Where((pa) => pa.metatipusid == adat.metatipusid).Single();
                        mdbc.crmmetatipus.Attach(losttypetochange);
                        // metanev is taken from the stored row before SetValues, so an update
                        // never changes it.
                        adat.metanev = losttypetochange.metanev;
                        // SetValues copies matching property values from adat onto the tracked
                        // entity, so only values that differ are written.
                        mdbc.Entry(losttypetochange).CurrentValues.SetValues(adat);
                    }
                    // After this save, the database-assigned metatipusid is set on the newly
                    // inserted adat.
                    mdbc.SaveChanges();
                    if (tmp)
                    {
                        // New rows get their id appended to the name; for example, metanev "mezo"
                        // with new id 12 becomes "mezo12". A second save is needed because the id
                        // exists only after the insert.
                        adat.metanev = adat.metanev + adat.metatipusid.ToString();
                        mdbc.Entry(adat).State = EntityState.Modified;
                        mdbc.SaveChanges();
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns 1 when a crmobjectmeta row still uses the type, in which case nothing is
        /// deleted. Returns 0 after a successful delete, and -1 on any exception, including an id
        /// with no row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short MetatipusDelete(int id)
        {
            using (webkalmarEntities mdbc = new webkalmarEntities(ConnString))
            {
                try
                {
                    // The usage check runs first, so a type still referenced by objects is never
                    // removed.
                    crmobjectmeta oc = mdbc.crmobjectmeta.Where((pa) => pa.metatipusid == id).FirstOrDefault();
                    if (oc != null)
                        return 1;
                    crmmetatipus mycrmmetatipus = mdbc.crmmetatipus.Where((pa) => pa.metatipusid == id).Single();
                    mdbc.crmmetatipus.Remove(mycrmmetatipus);
                    mdbc.SaveChanges();
                    return 0;
                }
                catch
                {
                    return -1;
                }
            }
        }
    }
}
