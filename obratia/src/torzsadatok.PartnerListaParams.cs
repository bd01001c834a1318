/*
 * Builds the choice lists for a partner list screen and stores and restores per-user list settings
 * as an XML string in the listaparam table. Getpartnerlistaseged reads group types and towns from
 * the database, puts a leading " Összes " entry at index 0 of each list, and attaches the settings
 * that PartnerListaParamsKiolvas reads for list 301. PartnerListaParamsSaveAndKiolvas writes a
 * PartnerListaParams into a <param> document, stores it through Listaparamsave and reads it back,
 * so the caller gets the stored form. PartnerListaParamsKiolvas parses the text from
 * Listaparamload, copies item lists from umeconst templates, and marks those lists from
 * semicolon-separated index strings. Both storage methods find the row by the current user's
 * kruserid and the list code, and they swallow exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Windows;
using System.Windows.Media.Effects;
using System.Xml;
using obratiacommon;

namespace obratia
{
    public partial class torzsadatok
    {
        #region "Partnerlista 2013.10.22"

        /// <summary>
        /// Three result lists each get their leading pseudo-entry. The group-type list gets it
        /// before the sorted rows are added, and the two town lists get it after.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public partnerlistadisplayseged Getpartnerlistaseged(bool junior)
        {
            // telepules and ttelepules are filled below without being created here, so this code
            // relies on the partnerlistadisplayseged constructor creating them.
            partnerlistadisplayseged pseged = new partnerlistadisplayseged();

            pseged.tcsoptip = new List<tcsoptip>();
            // The pseudo-entry has id 0 and comes before all database group types.
            tcsoptip tcs = new tcsoptip();
            tcs.tcsnev = " Összes ";
            tcs.tcstipid = 0;
            pseged.tcsoptip.Add(tcs);
            // The query runs when the foreach enumerates it. Each row is copied into a new
            // tcsoptip that carries only the name and the id.
            var tcsoptipek = from p in wkdc.pcsoptip orderby p.pcsnev select p;
            foreach (var tt in tcsoptipek)
            {
                pseged.tcsoptip.Add(new tcsoptip() { tcsnev = tt.pcsnev, tcstipid = tt.pcstipid });
            }

            //telepulesek
            string sqlst = "SELECT ISNULL(vtelepules,'') as Expr1 FROM   (SELECT szakallapotkod,vtelepules FROM tpartner UNION  SELECT szakallapotkod,ptelepules FROM tpartner) K WHERE(szakallapotkod = 0 OR szakallapotkod is null) GROUP BY vtelepules ORDER BY  vtelepules";
            // The inner UNION puts vtelepules and ptelepules into one column named vtelepules, so
            // a town listed in either address column appears once. Only partners with
            // szakallapotkod 0 or NULL count, and NULL towns come back as empty strings. ToList
            // runs the query at once.
            IEnumerable<string> dtsztelepules = wkdc.Database.SqlQuery<string>(sqlst).ToList();
            foreach (var nev in dtsztelepules)
            {
                // Each row is added in the SQL order, so the list stays sorted.
                string s = nev;
                pseged.telepules.Add(s);
            }

            // Inserting at index 0 after loading keeps the sorted towns behind the entry. For
            // example, rows "Eger" and "Pécs" give [" Összes ", "Eger", "Pécs"].
            pseged.telepules.Insert(0, " Összes ");

            //telephely telepulesek
            sqlst = "SELECT ISNULL(t.vtelepules,'') as Expr1 FROM   tpartner p inner join tpartnerttulajdonsag t on p.partnerid=t.partnerid WHERE p.szakallapotkod = 0 and t.ttulajdonsagkod=10 GROUP BY ISNULL(t.vtelepules,'') ORDER BY  ISNULL(t.vtelepules,'')";
            // Site towns come only from attribute rows with ttulajdonsagkod 10. Unlike the query
            // above, a partner with NULL szakallapotkod is left out, because "= 0" is not true for
            // NULL. Grouping on the ISNULL expression merges NULL and empty towns into one entry.
            IEnumerable<string> dttelepules = wkdc.Database.SqlQuery<string>(sqlst).ToList();
            foreach (var nev in dttelepules)
            {
                string s = nev;
                pseged.ttelepules.Add(s);
            }

            // As with telepules, the entry goes in after the load so it lands ahead of the sorted
            // site towns.
            pseged.ttelepules.Insert(0, " Összes ");

            // The settings always come from list code 301 here, whatever list the caller shows.
            pseged.ppar = PartnerListaParamsKiolvas(301);
            return pseged;
        }

        /// <summary>
        /// Element names written here must match the XPath paths read in PartnerListaParamsKiolvas.
        /// A name that differs is read back as a missing node, and that property keeps its default.
        /// The header strings are inserted as their plain text. etikettnev passes through
        /// XmlKarCsere, and the other label values are inserted as their ToString text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PartnerListaParams PartnerListaParamsSaveAndKiolvas(PartnerListaParams ppar)
        {
            // The header elements come first, directly under <param>. The label entries follow in
            // their own block, and the closing </param> is appended last.
            string xmls = "<param><EtikettListaSorrendOszlopok>" + ppar.EtikettListaSorrendOszlopok + "</EtikettListaSorrendOszlopok><EtikettListaSorrendOszlopokSorrend>" + ppar.EtikettListaSorrendOszlopokSorrend + "</EtikettListaSorrendOszlopokSorrend>";
            xmls = xmls + "<Etikettkivalasztott>" + ppar.Etikettkivalasztott + "</Etikettkivalasztott><Etikettsorrend>" + ppar.Etikettsorrend + "</Etikettsorrend><Etikettsorrendfontmeret>" + ppar.Etikettsorrendfontmeret + "</Etikettsorrendfontmeret><Listarakerulopartneradat>" + ppar.Listarakerulopartneradat + "</Listarakerulopartneradat><Listarakerulotelephelyadat>" + ppar.Listarakerulotelephelyadat + "</Listarakerulotelephelyadat><Listarakerulovevokartyaadat>" + ppar.Listarakerulovevokartyaadat + "</Listarakerulovevokartyaadat><Listarakerulopartneradatsorrend>" + ppar.Listarakerulopartneradatsorrend + "</Listarakerulopartneradatsorrend><Listarakerulotelephelyadatsorrend>" + ppar.Listarakerulotelephelyadatsorrend + "</Listarakerulotelephelyadatsorrend><Listarakerulovevokartyaadatsorrend>" + ppar.Listarakerulovevokartyaadatsorrend + "</Listarakerulovevokartyaadatsorrend><PartnerListaSorrendOszlopok>" + ppar.PartnerListaSorrendOszlopok + "</PartnerListaSorrendOszlopok><PartnerListaSorrendOszlopokSorrend>" + ppar.PartnerListaSorrendOszlopokSorrend + "</PartnerListaSorrendOszlopokSorrend>";
            string xmlet = "<etikettekmujveletek>";
            // Each label setting becomes one pimuvelet element, in the order of ppar.Etikettek.
            foreach (EtikettAdat et in ppar.Etikettek)
            {
                // Entries with id 0 are not written. This leaves out the " Új beállítás "
                // placeholder that PartnerListaParamsKiolvas puts at index 0 with id 0, and it
                // also leaves out any other entry whose id is still 0.
                if (et.id != 0)
                {
                    // The id goes into an attribute, and every other value becomes a child
                    // element. On reading, the id and all numeric children pass through
                    // Convert.ToInt32.
                    xmlet = xmlet + "<pimuvelet id=\"" + et.id.ToString() + "\">";
                    xmlet = xmlet + "<nev>" + et.etikettnev.XmlKarCsere() + "</nev>";
                    xmlet = xmlet + "<elapszelesseg>" + et.elapszelesseg.ToString() + "</elapszelesseg>";
                    xmlet = xmlet + "<elapmagassag>" + et.elapmagassag.ToString() + "</elapmagassag>";
                    xmlet = xmlet + "<ebalmargo>" + et.ebalmargo.ToString() + "</ebalmargo>";
                    xmlet = xmlet + "<eetikettbalmargo>" + et.eetikettbalmargo.ToString() + "</eetikettbalmargo>";
                    xmlet = xmlet + "<eetikettmagassag>" + et.eetikettmagassag.ToString() + "</eetikettmagassag>";
                    xmlet = xmlet + "<eetikettszelesseg>" + et.eetikettszelesseg.ToString() + "</eetikettszelesseg>";
                    xmlet = xmlet + "<efelsomargo>" + et.efelsomargo.ToString() + "</efelsomargo>";
                    xmlet = xmlet + "<efontmeret>" + et.efontmeret.ToString() + "</efontmeret>";
                    xmlet = xmlet + "<efontnev>" + et.efontnev.ToString() + "</efontnev>";
                    xmlet = xmlet + "<efontstilus>" + et.efontstilus.ToString() + "</efontstilus>";
                    xmlet = xmlet + "<evonalkodmagassag>" + et.evonalkodmagassag.ToString() + "</evonalkodmagassag>";
                    xmlet = xmlet + "<evonalkodszelesseg>" + et.evonalkodszelesseg.ToString() + "</evonalkodszelesseg>";
                    xmlet = xmlet + "</pimuvelet>";
                }
            }
            // The label block closes before </param>, so it sits at param/etikettekmujveletek,
            // where the reader looks for it.
            xmls += xmlet + "</etikettekmujveletek>";
            xmls += "</param>";

            // The read below runs whatever Listaparamsave returns. When the save returns false,
            // the caller gets whatever is already stored for the list.
            bool isadtaok = Listaparamsave(ppar.listakod, xmls);

            PartnerListaParams izz = null;
            // List code 301 is read back by PartnerListaParamsKiolvas. Any other code goes to
            // CikkListaParamsKiolvas with the current time.
            if (ppar.listakod == 301) izz = PartnerListaParamsKiolvas(ppar.listakod); else izz = CikkListaParamsKiolvas(ppar.listakod, DateTime.Now);
            return izz;
        }

        /// <summary>
        /// Turns the stored XML into a PartnerListaParams in four steps: it copies the header
        /// strings, rebuilds Etikettek, creates five item lists from umeconst templates, and then
        /// marks those lists. Each index string holds list positions separated by ';'. A selection
        /// string sets b on those items, and an order string sets oid to each item's running
        /// position in the string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PartnerListaParams PartnerListaParamsKiolvas(int listakod)
        {
            PartnerListaParams rpar = new PartnerListaParams();
            // Listaparamload returns "<param/>" when nothing is stored, so LoadXml always gets a
            // root element. Every SelectSingleNode below then finds nothing, and the properties
            // keep their PartnerListaParams defaults. The Split calls further down need those
            // defaults to be non-null strings.
            string xml = Listaparamload(301);

            XmlDocument Xmlpar = new XmlDocument();
            Xmlpar.LoadXml(xml);

            // One XmlNode variable is reused for every header element. A missing element leaves
            // its property untouched.
            XmlNode filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/EtikettListaSorrendOszlopok");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.EtikettListaSorrendOszlopok = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/EtikettListaSorrendOszlopokSorrend");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.EtikettListaSorrendOszlopokSorrend = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Etikettkivalasztott");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Etikettkivalasztott = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Etikettsorrend");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Etikettsorrend = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Etikettsorrendfontmeret");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Etikettsorrendfontmeret = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Listarakerulopartneradat");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Listarakerulopartneradat = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Listarakerulotelephelyadat");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Listarakerulotelephelyadat = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Listarakerulovevokartyaadat");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Listarakerulovevokartyaadat = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Listarakerulopartneradatsorrend");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Listarakerulopartneradatsorrend = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Listarakerulotelephelyadatsorrend");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Listarakerulotelephelyadatsorrend = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/Listarakerulovevokartyaadatsorrend");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.Listarakerulovevokartyaadatsorrend = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/PartnerListaSorrendOszlopok");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.PartnerListaSorrendOszlopok = filenameEtikettListaSorrendOszlopok.InnerText;

            filenameEtikettListaSorrendOszlopok = Xmlpar.SelectSingleNode("param/PartnerListaSorrendOszlopokSorrend");
            if (filenameEtikettListaSorrendOszlopok != null) rpar.PartnerListaSorrendOszlopokSorrend = filenameEtikettListaSorrendOszlopok.InnerText;

            // Each pimuvelet element under etikettekmujveletek becomes one EtikettAdat, in
            // document order.
            XmlNodeList etntlistselmode = Xmlpar.SelectNodes("param/etikettekmujveletek/pimuvelet");
            if (etntlistselmode != null)
            {
                foreach (XmlNode listselmode in etntlistselmode)
                {
                    // The try covers one whole entry. If any numeric child fails Convert.ToInt32,
                    // that entry is never added, and the loop goes on with the next one.
                    try
                    {
                        EtikettAdat eparam = new EtikettAdat();

                        // A missing id attribute leaves the id at the EtikettAdat default.
                        if (listselmode.Attributes["id"] != null) eparam.id = Convert.ToInt32(listselmode.Attributes["id"].InnerText);

                        XmlNode filenameElearhetoseg = listselmode.SelectSingleNode("nev");
                        if (filenameElearhetoseg != null) eparam.etikettnev = filenameElearhetoseg.InnerText;

                        filenameElearhetoseg = listselmode.SelectSingleNode("efontnev");
                        if (filenameElearhetoseg != null) eparam.efontnev = filenameElearhetoseg.InnerText;

                        filenameElearhetoseg = listselmode.SelectSingleNode("elapszelesseg");
                        if (filenameElearhetoseg != null) eparam.elapszelesseg = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("elapmagassag");
                        if (filenameElearhetoseg != null) eparam.elapmagassag = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("ebalmargo");
                        if (filenameElearhetoseg != null) eparam.ebalmargo = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("eetikettbalmargo");
                        if (filenameElearhetoseg != null) eparam.eetikettbalmargo = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("eetikettmagassag");
                        if (filenameElearhetoseg != null) eparam.eetikettmagassag = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("eetikettszelesseg");
                        if (filenameElearhetoseg != null) eparam.eetikettszelesseg = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("efelsomargo");
                        if (filenameElearhetoseg != null) eparam.efelsomargo = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("efontmeret");
                        if (filenameElearhetoseg != null) eparam.efontmeret = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("efontstilus");
                        if (filenameElearhetoseg != null) eparam.efontstilus = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("evonalkodmagassag");
                        if (filenameElearhetoseg != null) eparam.evonalkodmagassag = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        filenameElearhetoseg = listselmode.SelectSingleNode("evonalkodszelesseg");
                        if (filenameElearhetoseg != null) eparam.evonalkodszelesseg = Convert.ToInt32(filenameElearhetoseg.InnerText);

                        // The entry is added only after every present child has been read without
                        // error.
                        rpar.Etikettek.Add(eparam);
                    }
                    catch { }
                }
            }
            // The template items are copied field by field into new objects, so the marking below
            // changes only rpar's items and not ec's.
            umeconst ec = new umeconst();
            foreach (var v1 in ec.EListaSorrend)
            {
                try
                {
                    EtikettListaSorrend F = new EtikettListaSorrend();
                    F.b = v1.b;
                    F.id = v1.id;
                    F.nev = v1.nev;
                    F.order = v1.order;
                    F.oid = v1.oid;
                    rpar.EtikettListaSorrend.Add(F);
                }
                catch { }
            }

            string[] cskes;
            // The numbers are positions in the list, not id values. For example, "2;5;" sets b on
            // items 2 and 5. The empty piece after the trailing ';' is skipped. A piece that is
            // not a number or is out of range throws, and only that piece is dropped.
            cskes = rpar.EtikettListaSorrendOszlopok.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.EtikettListaSorrend[ks].b = true;
                    }
                }
                catch { }
            }

            // i is taken only after the index is read and the piece has converted, so rejected
            // pieces use no order number. For example, "4;x;1" gives item 4 oid 0 and item 1 oid
            // 1. Items that are not named keep their template oid.
            int i = 0;
            cskes = rpar.EtikettListaSorrendOszlopokSorrend.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.EtikettListaSorrend[ks].oid = i++;
                    }
                }
                catch { }
            }

            // PartnerListaSorrend is built from the same EListaSorrend template as
            // EtikettListaSorrend, but from its own copies, so the two lists are marked
            // independently.
            foreach (var v1 in ec.EListaSorrend)
            {
                try
                {
                    EtikettListaSorrend F = new EtikettListaSorrend();
                    F.b = v1.b;
                    F.id = v1.id;
                    F.nev = v1.nev;
                    F.order = v1.order;
                    F.oid = v1.oid;
                    rpar.PartnerListaSorrend.Add(F);
                }
                catch { }
            }

            // These are the same selection rules as for EtikettListaSorrend, applied to the
            // partner list columns.
            cskes = rpar.PartnerListaSorrendOszlopok.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaSorrend[ks].b = true;
                    }
                }
                catch { }
            }

            // The order counter starts again at 0 for each list.
            i = 0;
            cskes = rpar.PartnerListaSorrendOszlopokSorrend.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaSorrend[ks].oid = i++;
                    }
                }
                catch { }
            }

            // The label field template also carries attnev, fsize and tnev. The fsize value stays
            // as the default unless Etikettsorrendfontmeret overrides it below.
            foreach (var v1 in ec.EListaAdat)
            {
                try
                {
                    EtikettListaAdat F = new EtikettListaAdat();
                    F.b = v1.b;
                    F.id = v1.id;
                    F.nev = v1.nev;
                    F.attnev = v1.attnev;
                    F.fsize = v1.fsize;
                    F.tnev = v1.tnev;
                    F.oid = v1.oid;
                    rpar.EtikettListaAdat.Add(F);
                }
                catch { }
            }

            // Selected label fields, by position in EtikettListaAdat.
            cskes = rpar.Etikettkivalasztott.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.EtikettListaAdat[ks].b = true;
                    }
                }
                catch { }
            }

            i = 0;
            // Order of the label fields. Pieces that are not numbers or are out of range are
            // skipped without using a number.
            cskes = rpar.Etikettsorrend.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.EtikettListaAdat[ks].oid = i++;
                    }
                }
                catch { }
            }

            // Each piece is an "index|size" pair. For example, "2|12;5|9" sets fsize 12 on item 2
            // and 9 on item 5. A piece without '|' is skipped, and parts after the second one are
            // ignored.
            cskes = rpar.Etikettsorrendfontmeret.Split(';');
            i = 0;
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        string[] vpar;
                        vpar = v1.Split('|');
                        if (vpar.Count() > 1)
                        {
                            int ks = Convert.ToInt32(vpar[0]);
                            int fz = Convert.ToInt32(vpar[1]);
                            rpar.EtikettListaAdat[ks].fsize = fz;
                        }
                    }

                }
                catch { }
            }
            // The placeholder goes in after the stored entries have been read, so those entries
            // start at index 1. Its id is 0, so saving never writes it back.
            EtikettAdat febalre;
            febalre = new EtikettAdat();
            febalre.id = 0;
            febalre.etikettnev = " Új beállítás ";
            rpar.Etikettek.Insert(0, febalre);

            // The partner field template, marked from Listarakerulopartneradat and ordered from
            // Listarakerulopartneradatsorrend.
            foreach (var v1 in ec.PListaAdat)
            {
                try
                {
                    EtikettListaAdat F = new EtikettListaAdat();
                    F.b = v1.b;
                    F.id = v1.id;
                    F.nev = v1.nev;
                    F.attnev = v1.attnev;
                    F.fsize = v1.fsize;
                    F.tnev = v1.tnev;
                    F.oid = v1.oid;
                    rpar.PartnerListaAdat.Add(F);
                }
                catch { }
            }

            cskes = rpar.Listarakerulopartneradat.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaAdat[ks].b = true;
                    }
                }
                catch { }
            }

            i = 0;
            cskes = rpar.Listarakerulopartneradatsorrend.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaAdat[ks].oid = i++;
                    }
                }
                catch { }
            }

            // The site field template, marked and ordered from the two Listarakerulotelephely
            // strings.
            foreach (var v1 in ec.PListaAdatTelephely)
            {
                try
                {
                    EtikettListaAdat F = new EtikettListaAdat();
                    F.b = v1.b;
                    F.id = v1.id;
                    F.nev = v1.nev;
                    F.attnev = v1.attnev;
                    F.fsize = v1.fsize;
                    F.tnev = v1.tnev;
                    F.oid = v1.oid;
                    rpar.PartnerListaAdattelephely.Add(F);
                }
                catch { }
            }

            cskes = rpar.Listarakerulotelephelyadat.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaAdattelephely[ks].b = true;
                    }
                }
                catch { }
            }

            i = 0;
            cskes = rpar.Listarakerulotelephelyadatsorrend.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaAdattelephely[ks].oid = i++;
                    }
                }
                catch { }
            }

            // The customer card field template, marked and ordered from the two
            // Listarakerulovevokartya strings.
            foreach (var v1 in ec.PListaAdatVevokartya)
            {
                try
                {
                    EtikettListaAdat F = new EtikettListaAdat();
                    F.b = v1.b;
                    F.id = v1.id;
                    F.nev = v1.nev;
                    F.attnev = v1.attnev;
                    F.fsize = v1.fsize;
                    F.tnev = v1.tnev;
                    F.oid = v1.oid;
                    rpar.PartnerListaAdatvevokartya.Add(F);
                }
                catch { }
            }

            cskes = rpar.Listarakerulovevokartyaadat.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaAdatvevokartya[ks].b = true;
                    }
                }
                catch { }
            }

            i = 0;
            cskes = rpar.Listarakerulovevokartyaadatsorrend.Split(';');
            foreach (var v1 in cskes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(v1))
                    {
                        int ks = Convert.ToInt32(v1);
                        rpar.PartnerListaAdatvevokartya[ks].oid = i++;
                    }
                }
                catch { }
            }
            // Lists whose strings were empty come back with only their template b and oid values.
            return rpar;
        }
        #endregion "Partnerlista 2013.10.22"

        /// <summary>
        /// The saved settings of a list for the logged-in user; "&lt;param/&gt;" when none.
        /// </summary>
        public string Listaparamload(int listakod)
        {
            // This default is what callers get when there is no row, when the stored text is
            // empty, or when any step fails.
            string s = "<param/>";
            try
            {
                // A kruserid that cannot be converted throws here, and the catch returns the
                // default.
                int uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                // The row is found by the current user and the list code. If several rows match,
                // the first one is used.
                listaparam lp = (from c in wkdc.listaparam where c.kruserid == uid && c.listakod == listakod select c).FirstOrDefault();
                if (lp != null && !string.IsNullOrEmpty(lp.param)) s = lp.param;
            }
            catch { }
            return s;
        }

        /// <summary>
        /// Stores the settings of a list for the logged-in user, adding the row when missing.
        /// </summary>
        public bool Listaparamsave(int listakod, string param)
        {
            try
            {
                // Uses the same user and list-code key as Listaparamload, so a later load finds
                // this row.
                int uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                listaparam lp = (from c in wkdc.listaparam where c.kruserid == uid && c.listakod == listakod select c).FirstOrDefault();
                // When no row exists, a new one is created and added, so the same call both
                // inserts and updates.
                if (lp == null)
                {
                    lp = new listaparam();
                    lp.kruserid = uid;
                    lp.listakod = listakod;
                    wkdc.listaparam.Add(lp);
                }
                lp.param = param;
                // SaveChanges commits every pending change tracked by wkdc, not only this row.
                wkdc.SaveChanges();
                // true means only that SaveChanges completed without throwing.
                return true;
            }
            catch { return false; }
        }
    }
}
