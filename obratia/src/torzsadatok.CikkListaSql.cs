/*
 * Restores the saved column, label and ordering choices for an article list from an XML settings
 * string, turns them into SQL text, and formats values read back from a query. The restore step
 * copies template entries from a umeconst instance into the lists of a PartnerListaParams. It also
 * adds one generated column per artip record returned by GetAllArtipus. It then marks entries as
 * selected, or gives them a new oid, using semicolon-separated index strings from the XML. Those
 * indices are list positions, so the copy order and the numbering of generated entries must stay
 * aligned with what was saved. The query builders read the selected entries' attnev fragments and
 * order values from the filled object, and the field formatter maps a numeric column id to text
 * from an open SqlDataReader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using System.Data;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO.Compression;
using System.Security.Authentication;
using System.Runtime.CompilerServices;
using System.Net.Mail;

namespace obratia
{
    public partial class torzsadatok
    {
        //Meghivja a fuggveny ami feltolti a listazashoz szukseges dolgokat az xmlbol, fuggvenyek listatipusokat nem kell baloldalra rakni
        [MethodImpl(MethodImplOptions.NoInlining)]
       public PartnerListaParams CikkListaParamsKiolvas(int listakod,DateTime ervkezd)
        {
            // Every setting string below is assigned only when its node exists, so a missing node
            // leaves that property at whatever PartnerListaParams gives it by default.
            PartnerListaParams par = new PartnerListaParams();
            // Listaparamload supplies the stored XML for the list code. XmlDocument.Load throws on
            // malformed text and nothing here catches it, so a bad stored string aborts the whole
            // method.
            string xmlstring = Listaparamload(listakod);
            XmlDocument docs = new XmlDocument();
            docs.Load(new StringReader(xmlstring));
            // The leading // searches the whole document, so if a path occurs more than once the
            // first match in document order wins.
            XmlNode falist = docs.SelectSingleNode(@"//EtikettListkivalasztottaktip/oszlopaktip");
            if (falist != null)
                par.EtikettListaSorrendOszlopok = falist.InnerText;
            falist = docs.SelectSingleNode(@"//EtikettListkivalasztottaktip/oszlopaksorrendtip");
            if (falist != null)
                par.EtikettListaSorrendOszlopokSorrend = falist.InnerText;
            falist = docs.SelectSingleNode(@"//EtikettListkivalasztottaktip/etikettkivalasztott");
            if (falist != null)
                par.Etikettkivalasztott = falist.InnerText;
            falist = docs.SelectSingleNode(@"//EtikettListkivalasztottaktip/etikettsorrend");
            if (falist != null)
                par.Etikettsorrend = falist.InnerText;
            falist = docs.SelectSingleNode(@"//EtikettListkivalasztottaktip/etikettsorrendfontmeret");
            if (falist != null)
                par.Etikettsorrendfontmeret = falist.InnerText;
            
            // These four strings belong to the partner and site sections and are parsed later, in
            // the regions that fill PartnerListaAdat and PartnerListaAdattelephely.
            falist = docs.SelectSingleNode(@"//PartnerFeltoltkivalasztottaktip/listakerulopartneradat");
            if (falist != null)
                par.Listarakerulopartneradat = falist.InnerText;
            falist = docs.SelectSingleNode(@"//PartnerFeltoltkivalasztottaktip/listakerulotelephelyadat");
            if (falist != null)
                par.Listarakerulotelephelyadat = falist.InnerText;
            falist = docs.SelectSingleNode(@"//PartnerFeltoltkivalasztottaktip/listakerulopartneradatsorrend");
            if (falist != null)
                par.Listarakerulopartneradatsorrend = falist.InnerText;
            falist = docs.SelectSingleNode(@"//PartnerFeltoltkivalasztottaktip/listakerulotelephelyadtssorrend");
            if (falist != null)
                par.Listarakerulotelephelyadatsorrend = falist.InnerText;

            // These two are read from the EtikettListkivalasztottaktip section, yet they restore
            // the PartnerListaSorrend list further down.
            falist = docs.SelectSingleNode(@"//EtikettListkivalasztottaktip/oszlopaktile");
            if (falist != null)
                par.PartnerListaSorrendOszlopok = falist.InnerText;
            falist = docs.SelectSingleNode(@"//EtikettListkivalasztottaktip/oszlopaksorrendtile");
            if (falist != null)
                par.PartnerListaSorrendOszlopokSorrend = falist.InnerText;
            // Each elemtip node becomes one EtikettAdat, and a missing child node leaves that
            // field at its default.
            XmlNodeList fanode = docs.SelectNodes(@"//nyomtatvanytip/elemek/elemtip");
            if (fanode != null)
            {
                foreach (XmlNode elem in fanode)
                {
                    // A non-numeric id or size makes Convert.ToInt32 throw. The empty catch then
                    // drops that whole element from Etikettek instead of adding it half-filled.
                    try
                    {
                        EtikettAdat eta = new EtikettAdat();
                        // Without an id attribute the entry keeps the EtikettAdat default id.
                        if (elem.Attributes["id"] != null)
                            eta.id = Convert.ToInt32(elem.Attributes["id"].InnerText);
                        falist = elem.SelectSingleNode("etikettnev");
                        if (falist != null)
                            eta.etikettnev = falist.InnerText;
                        falist = elem.SelectSingleNode("efontnev");
                        if (falist != null)
                            eta.efontnev = falist.InnerText;
                        falist = elem.SelectSingleNode("elapszelesseg");
                        if (falist != null)
                            eta.elapszelesseg = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("elapmagassag");
                        if (falist != null)
                            eta.elapmagassag = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("ebalmargo");
                        if (falist != null)
                            eta.ebalmargo = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("eetikettbalmargo");
                        if (falist != null)
                            eta.eetikettbalmargo = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("eetikettmagassag");
                        if (falist != null)
                            eta.eetikettmagassag = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("eetikettszelesseg");
                        if (falist != null)
                            eta.eetikettszelesseg = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("efelsomargo");
                        if (falist != null)
                            eta.efelsomargo = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("efontmeret");
                        if (falist != null)
                            eta.efontmeret = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("efontstilus");
                        if (falist != null)
                            eta.efontstilus = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("evonalkodmagassag");
                        if (falist != null)
                            eta.evonalkodmagassag = Convert.ToInt32(falist.InnerText);
                        falist = elem.SelectSingleNode("evonalkodszelesseg");
                        if (falist != null)
                            eta.evonalkodszelesseg = Convert.ToInt32(falist.InnerText);
                        par.Etikettek.Add(eta);
                    }
                    catch { }
                }
            }
            // um holds the template lists. Each region copies template entries field by field into
            // new objects, so setting b or oid on par's entries leaves um's entries unchanged.
            umeconst um = new umeconst();
           
            #region Cikk kezdetu resz
            foreach (EtikettListaSorrend ei in um.CikkSorrend)
            {
                
                try
                {
                    EtikettListaSorrend eft = new EtikettListaSorrend();
                    eft.b = ei.b;
                    eft.id = ei.id;
                    eft.nev = ei.nev;
                    eft.order = ei.order;
                    eft.oid = ei.oid;
                    par.EtikettListaSorrend.Add(eft);
                }
                catch
                {
                }
            }
            //Korabbi kivalasztas visszaallitasa
            string[] split = par.EtikettListaSorrendOszlopok.Split(new Char[] { ';' });
            // The saved string holds list positions; for example "0;3;" marks entries 0 and 3 as
            // selected, and the empty piece after the last semicolon is skipped. Only the indexing
            // is inside the try, so a position past the end is ignored, but a non-numeric piece
            // throws out of the method.
            foreach (string s in split)
            {
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        int id = Convert.ToInt32(s);
                        try
                        {
                            par.EtikettListaSorrend[id].b = true;

                        }
                        catch { }
                    }
                }
            }
            split = par.EtikettListaSorrendOszlopokSorrend.Split(new Char[] { ';' });
            // j grows only when the indexer succeeds, because the element is fetched before j++
            // runs. With "4;1", entry 4 gets oid 0 and entry 1 gets oid 1. Entries not listed keep
            // the oid copied from the template.
            int j = 0;
            foreach (string s in split)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    int id = Convert.ToInt32(s);
                    try
                    {
                        par.EtikettListaSorrend[id].oid = j++;

                    }
                    catch { }
                }
            }
            //partner parameterek reszere
            foreach (EtikettListaSorrend ei in um.CikkSorrend)
            {
                
                try
                {
                    // PartnerListaSorrend is filled from the same CikkSorrend template as
                    // EtikettListaSorrend. The two lists start identical and differ only through
                    // their own saved selection and order strings.
                    EtikettListaSorrend eft = new EtikettListaSorrend();
                    eft.b = ei.b;
                    eft.id = ei.id;
                    eft.nev = ei.nev;
                    eft.order = ei.order;
                    eft.oid = ei.oid;
                    par.PartnerListaSorrend.Add(eft);
                }
                catch
                {
                }
            }

            //Korabbi kivalasztas visszaallitasa
            split = par.PartnerListaSorrendOszlopok.Split(new Char[] { ';' });
            foreach (string s in split)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    int id = Convert.ToInt32(s);
                    try
                    {
                        par.PartnerListaSorrend[id].b = true;

                    }
                    catch { }
                }
            }
            split = par.PartnerListaSorrendOszlopokSorrend.Split(new Char[] { ';' });
            j = 0;
            foreach (string s in split)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    int id = Convert.ToInt32(s);
                    try
                    {
                        par.PartnerListaSorrend[id].oid = j++;

                    }
                    catch { }
                }
            }
            #endregion Cikk kezdetu resz
            #region Kiszolg
            // ikszam counts the entries copied from CikkEtikettAdatok, so it stays equal to the
            // list's count. For example, with 12 template entries the first generated artip column
            // gets position, id, oid and alias suffix 12.
            int ikszam = 0;
            foreach (EtikettListaAdat eadat in um.CikkEtikettAdatok)
            {
                try
                {
                    EtikettListaAdat eft = new EtikettListaAdat();
                    eft.b = eadat.b;
                    eft.id = eadat.id;
                    eft.nev = eadat.nev;
                    eft.attnev = eadat.attnev;
                    eft.fsize = eadat.fsize;
                    eft.tnev = eadat.tnev;
                    eft.oid = eadat.oid;
                    eft.igazit = eadat.igazit;

                    par.EtikettListaAdat.Add(eft);
                    ikszam++;
                }
                catch { }
            }
            //Artipusok valasztasanak osszeillitasa
            List<artip> amiArtip = GetAllArtipus();
            // Each artip record yields one extra selectable column. Its id is later replaced by
            // its list position, so the saved index strings can address it like any template
            // entry.
            foreach(artip elem in amiArtip)
            {
                try
                {
                    EtikettListaAdat eft = new EtikettListaAdat();
                    eft.b = false;
                    eft.id = elem.artipid;
                    eft.nev = elem.artipnev;
                    eft.fsize = 9;
                    eft.tnev = @"gener_Cikktable";
                    eft.oid = ikszam;
                    // ck is the subquery's own table alias, for example c12 at position 12, so
                    // several generated columns can be selected together without alias clashes.
                    string ck = @"c" + ikszam.ToString();
                    // Both variants gather the storzsszam values of the articles linked to this
                    // artip into one '|'-separated string. FOR XML PATH('') concatenates the rows,
                    // and STUFF removes the leading separator. a.cikkid ties the subquery to the
                    // outer row. For artipid above 4, only rows whose ervkezd is not later than
                    // the given date, written as yyyy.MM.dd text, take part, and the values are
                    // sorted by storzsszam.
                    if (eft.id > 4)
                        eft.attnev = @" CONVERT(VARCHAR(2000), (STUFF((select '|' + " + ck + ".storzsszam from cikktorzs " + ck + " where " + ck + ".cikkid= a.cikkid and " + ck + ".cikkid in (select artipcikkid from artipus_cikk_kapcs where artipid=" + eft.id.ToString() + @") and " + ck + ".ervkezd<='" + ervkezd.ToString("yyyy.MM.dd") + @"' Order by " + ck + ".storzsszam for Xml Path('')), 1, 1, ''))) " + @" as artip_" + ikszam.ToString();
                    else
                        eft.attnev = @" CONVERT(VARCHAR(2000), (STUFF((select '|' + " + ck + ".storzsszam from cikktorzs " + ck + " where " + ck + ".cikkid= a.cikkid and " + ck + ".cikkid in (select artipcikkid from artipus_cikk_kapcs where artipid=" + eft.id.ToString() + @") for Xml Path('')), 1, 1, ''))) " + @" as artip_" + ikszam.ToString();
                    // id is overwritten only after the SQL text is built, because the text needs
                    // the real artipid while the list needs the position.
                    eft.id = ikszam;
                    ikszam++;
                    eft.igazit = 2;
                    par.EtikettListaAdat.Add(eft);
                }
                catch { }
            }
            // Etikettkivalasztott and Etikettsorrend index EtikettListaAdat, which now holds both
            // template and generated entries, so a saved position can point at a generated artip
            // column.
            split = par.Etikettkivalasztott.Split(new Char[] { ';' });
            foreach (string s in split)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    int id = Convert.ToInt32(s);
                    try
                    {
                        par.EtikettListaAdat[id].b = true;

                    }
                    catch { }
                }
            }

            //Sorrend visszaallitasa
            split = par.Etikettsorrend.Split(new Char[] { ';' });
            // Positions named in Etikettsorrend get oids 0, 1, 2 in the order listed. Unlisted
            // template entries keep their template oid, and generated entries keep their position
            // as oid.
            j = 0;
            foreach (string s in split)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    int id = Convert.ToInt32(s);
                    try
                    {
                        par.EtikettListaAdat[id].oid = j++;
                    }
                    catch { }
                }
            }
            //Fontméret visszaallitasa
            split = par.Etikettsorrendfontmeret.Split(new Char[] { ';' });
            // Each piece has the form position|size; for example "14|12" sets the font size of
            // entry 14 to 12. Pieces without a '|' are skipped, and since the conversions here are
            // inside the try, malformed pieces are ignored as well.
            j = 0;
            foreach (string s in split)
            {
                try
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        string[] fontmerets = s.Split(new Char[] { '|' });
                        if (fontmerets.Count() > 1)
                        {
                            int id = Convert.ToInt32(fontmerets[0]);
                            int fmeret = Convert.ToInt32(fontmerets[1]);
                            par.EtikettListaAdat[id].fsize = fmeret; ;

                        }
                    }
                }
                catch { }
            }

            // The built-in Alap entry with id 0 is inserted at index 0 after the XML entries were
            // added, so it is always first in Etikettek.
            EtikettAdat ut = new EtikettAdat();
            ut.id = 0;
            ut.etikettnev = @"Alap";
            par.Etikettek.Insert(0, ut);
            #endregion Kiszolg
            #region partner
            // The partner list gets no generated entries, so saved positions map straight to the
            // CikkListaAdatok template order.
            foreach (EtikettListaAdat eadat in um.CikkListaAdatok)
            {
                try
                {
                    EtikettListaAdat eft = new EtikettListaAdat();
                    eft.b = eadat.b;
                    eft.id = eadat.id;
                    eft.nev = eadat.nev;
                    eft.attnev = eadat.attnev;
                    eft.fsize = eadat.fsize;
                    eft.tnev = eadat.tnev;
                    eft.oid = eadat.oid;
                    eft.igazit = eadat.igazit;

                    par.PartnerListaAdat.Add(eft);
                }
                catch { }
            }
            //Korabbi kivalasztas visszaallitasa
           split = par.Listarakerulopartneradat.Split(new Char[] { ';' });
            foreach (string s in split)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    int id = Convert.ToInt32(s);
                    try
                    {
                        par.PartnerListaAdat[id].b = true;
                    }
                    catch { }
                }
            }
            // This is the same restore against PartnerListaAdat: listed positions get consecutive
            // oids from 0, and out-of-range positions are skipped without using up a number.
            split = par.Listarakerulopartneradatsorrend.Split(new Char[] { ';' });
            j = 0;
            foreach (string s in split)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    int id = Convert.ToInt32(s);
                    try
                    {
                        par.PartnerListaAdat[id].oid = j++;
                    }
                    catch { }
                }
            }

            #endregion
            #region Telephelyek
            // The site list starts with the CikkKegysegAdatok template entries, and the generated
            // artip entries are appended after them.
            foreach (EtikettListaAdat eadat in um.CikkKegysegAdatok)
            {
                try
                {

                    EtikettListaAdat eft = new EtikettListaAdat();
                    eft.b = eadat.b;
                    eft.id = eadat.id;
                    eft.nev = eadat.nev;
                    eft.attnev = eadat.attnev;
                    eft.fsize = eadat.fsize;
                    eft.tnev = eadat.tnev;
                    eft.oid = eadat.oid;
                    eft.igazit = eadat.igazit;
                    par.PartnerListaAdattelephely.Add(eft);
                }
                catch { }
            }
             //Artipusok valasztasanak osszeillitasa
            
             ikszam = 1;
            // Numbering restarts at 1 here instead of following the template count. Ids, oids and
            // the c and artip_ suffixes therefore run 1, 2, and so on, independent of where the
            // entry sits in PartnerListaAdattelephely. The saved index strings below still address
            // list positions.
            foreach (artip elem in amiArtip)
            {
                try
                {
                    EtikettListaAdat eft = new EtikettListaAdat();
                    eft.b = false;
                    eft.id = elem.artipid;
                    eft.nev = elem.artipnev;
                    // Unlike the label variant, this entry gets font size 10 and no tnev.
                    eft.fsize = 10;
                    eft.oid = ikszam;
                    string ck = @"c" + ikszam.ToString();
                    // For artipid above 4 the fragment holds two select items with the same
                    // expression, aliased artip_N and aartip_N, so selecting the entry adds both
                    // columns to the result.
                    if (eft.id > 4)
                    {
                        eft.attnev = @" CONVERT(VARCHAR(2000), (STUFF((select '|' + " + ck + ".storzsszam from cikktorzs " + ck + " where " + ck + ".cikkid= a.cikkid and " + ck + ".cikkid in (select artipcikkid from artipus_cikk_kapcs where artipid=" + eft.id.ToString() + @") and " + ck + ".ervkezd<='" + ervkezd.ToString("yyyy.MM.dd") + @"' Order by " + ck + ".storzsszam for Xml Path('')), 1, 1, ''))) " + @" as artip_" + ikszam.ToString();
                        eft.attnev += @", CONVERT(VARCHAR(2000), (STUFF((select '|' + " + ck + ".storzsszam from cikktorzs " + ck + " where " + ck + ".cikkid= a.cikkid and " + ck + ".cikkid in (select artipcikkid from artipus_cikk_kapcs where artipid=" + eft.id.ToString() + @") and " + ck + ".ervkezd<='" + ervkezd.ToString("yyyy.MM.dd") + @"' Order by " + ck + ".storzsszam for Xml Path('')), 1, 1, ''))) " + @" as aartip_" + ikszam.ToString();
                    }
                    else
                        eft.attnev = @" CONVERT(VARCHAR(2000), (STUFF((select '|' + " + ck + ".storzsszam from cikktorzs " + ck + " where " + ck + ".cikkid= a.cikkid and " + ck + ".cikkid in (select artipcikkid from artipus_cikk_kapcs where artipid=" + eft.id.ToString() + @") for Xml Path('')), 1, 1, ''))) " + @" as artip_" + ikszam.ToString();
                    eft.id = ikszam;
                    ikszam++;
                    eft.igazit = 2;
                    par.PartnerListaAdattelephely.Add(eft);
                }
                catch { }
            }

            //Korabbi kivalasztas visszaallitasa
            split = par.Listarakerulotelephelyadat.Split(new Char[] { ';' });
            // Here the conversion is inside the try too, so malformed and out-of-range pieces are
            // both skipped silently.
            foreach (string s in split)
            {
                try
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        int id = Convert.ToInt32(s);
                        par.PartnerListaAdattelephely[id].b = true;

                    }
                }
                catch { }
            }
            // Listed positions get consecutive oids from 0; a failing piece is skipped before j is
            // increased.
            split = par.Listarakerulotelephelyadatsorrend.Split(new Char[] { ';' });
            j = 0;
            foreach (string s in split)
            {
                try
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        int id = Convert.ToInt32(s);
                        par.PartnerListaAdattelephely[id].oid = j++;
                    }
                }
                catch { }
            }
            #endregion
            // The two SQL builders below take an object of this type as ppar and read its
            // PartnerListaAdat, PartnerListaSorrend and PartnerListaAdattelephely lists.
            return par;
        }
        //Beolvassa a speckalist es osszeepiti
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Cikklistasqlosszeallit(Listaparams par,PartnerListaParams ppar)
        {
            string sqlstring = string.Empty;
            // kruserid must convert to int. It is used only in the adoszam filter when kivcikk is
            // set, but the conversion runs on every call and throws if it fails.
            int bruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);//Konvertálás int-é
            bool vanlista = !String.IsNullOrEmpty(par.torszag);//Szűrő lista megadva
            // fix starts true and is never set false, so the fixed columns are always appended.
            // The id 8 test only keeps that entry's attnev out of the column list.
            bool fix = true;
            //Oszlopok kiirasa
            sqlstring = @"select ";

            string sqlstring_oszlopok = string.Empty;
            foreach (EtikettListaAdat sl in ppar.PartnerListaAdat)
            {
                if (sl.b)
                {
                    if (!(sl.id == 8))
                        sqlstring_oszlopok = sqlstring_oszlopok + sl.attnev + @",";
                    if (sl.id == 8)
                        fix = true;
                }
            }
            if (fix)
            {
                // The fixed columns always close the select list. Datumtol is a literal text
                // column holding par.datumtol as yyyy.MM.dd, repeated on every row.
                sqlstring_oszlopok = sqlstring_oszlopok + @"a.cikkid,ISNULL(a.storzsszam,'') as Torzsszam,ISNULL(a.ecikkszam,'') as Ecikkszam " + @",ISNULL(a.topsp_csomag,'') as Csomagszam,a.elavulas_ido as Elavulasipont,'" + par.datumtol.ToString("yyyy.MM.dd") + @"' as Datumtol ";
            }
            // Because the fixed block always comes last and ends in a space, this Substring
            // removes that space. Every comma left by a selected attnev is followed by the fixed
            // block, so none is left dangling.
            sqlstring_oszlopok = sqlstring_oszlopok.Substring(0, sqlstring_oszlopok.Length - 1);//Vesszo eltavolitasa
            sqlstring = sqlstring + sqlstring_oszlopok + @" ";
            if (par.kivcikk)
            {
                // With kivcikk, the article table is joined twice to adoszam_cikk_super_kapcs:
                // alias b for the adoid=0 test and alias c for the user's adoszam list. An article
                // therefore yields one row for each matching b and c pair.
                sqlstring = sqlstring + @" from cikktorzs a inner join adoszam_cikk_super_kapcs b on a.cikkid=b.cikkid inner join adoszam_cikk_super_kapcs c on a.cikkid=c.cikkid where a.cikkid>0 ";
            }
            else
            {
                sqlstring = sqlstring + @" from cikktorzs a where a.cikkid>0 ";
            }
            if(par.kivcikk)
                sqlstring = sqlstring + " and b.adoid=0 ";
            if (par.cikkcsopid != 0)
                sqlstring = sqlstring + " and a.cikkcsoprtetegid =" + par.cikkcsopid.ToString()+" ";
            // elso stays true, so every added condition is joined with " and ". The group filter
            // then appears again here, after the one already added with " and " above.
            bool elso = true;
            if (par.kivcikk)
            {
                if (elso)
                {
                    // elso is never changed, so this branch always runs and every condition is
                    // joined with and.
                    sqlstring = sqlstring + @" and ";
                }
                else
                {
                    sqlstring = sqlstring + @" or ";
                }
                // Only articles whose linked adoszam appears in kruser_adoszam for the current
                // user are kept.
                sqlstring = sqlstring + @" c.adoszam in (select adoszam from kruser_adoszam where kruserid=" + bruserid.ToString() + @" ";
                sqlstring = sqlstring + @") ";

            }
            if (par.cikkcsopid != 0)
            {
                if (elso)
                {
                    sqlstring = sqlstring + @" and ";
                }
                else
                {
                    sqlstring = sqlstring + @" or ";
                }
                sqlstring = sqlstring + @" a.cikkcsoprtetegid";
                sqlstring = sqlstring + @" = " + par.cikkcsopid.ToString() + @" ";

            }
            // Unless logtoroltis is set, rows with torolt equal to 1 are dropped, and a NULL
            // torolt counts as not deleted.
            if (!par.logtoroltis)
            {
                if (elso)
                {
                    sqlstring = sqlstring + @" and ";
                }
                else
                {
                    sqlstring = sqlstring + @" or ";
                }
                sqlstring = sqlstring + @" (a.torolt is null or a.torolt<>1) ";
            }
            string sqlstring_order = string.Empty;
            sqlstring_order = string.Empty;
            // The sorted list is assigned back to ppar, so the caller's object keeps the sorted
            // order after this call.
            ppar.PartnerListaSorrend = ppar.PartnerListaSorrend.OrderBy(h => h.order).ToList();
            // Each selected entry's order value is both its sort key and the text placed after
            // ORDER BY. For example, two selected entries with order values X and Y give order by
            // X,Y.
            foreach (EtikettListaSorrend sl in ppar.PartnerListaSorrend)
            {
                if (sl.b)
                    sqlstring_order = sqlstring_order +  sl.order+ @",";
            }
            // When no entry is selected, no ORDER BY clause is added and the row order is left to
            // the server.
            if (!String.IsNullOrEmpty(sqlstring_order))
            {
                sqlstring_order = sqlstring_order.Substring(0, sqlstring_order.Length - 1);
                sqlstring = sqlstring +@" order by "+sqlstring_order;
            }
            return sqlstring;

        }
        //Beolvassa a speckalist es osszeepiti
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Cikfromkegysegklistasqlosszeallit(Listaparams par, PartnerListaParams ppar)
        {
            // The result holds only the selected PartnerListaAdattelephely fragments followed by
            // an ORDER BY, with no select or from. The fragments refer to a.cikkid, so the query
            // that receives this text must define alias a.
            string sqlstring = string.Empty;
            //Oszlopok kiirasa
            sqlstring = @" ";

            string sqlstring_oszlopok = string.Empty;
            foreach (EtikettListaAdat sl in ppar.PartnerListaAdattelephely)
            {
                if (sl.b)
                {
                    sqlstring_oszlopok = sqlstring_oszlopok + sl.attnev + @",";
                }
            }
            // The Substring runs only when something was selected. For example, fragments F1 and
            // F2 give " F1,F2  order by a.cikkid", and an empty selection gives only the blank and
            // the order by.
            if (sqlstring_oszlopok.Length > 0)
                sqlstring_oszlopok = sqlstring_oszlopok.Substring(0, sqlstring_oszlopok.Length - 1);//Vesszo eltavolitasa
            sqlstring = sqlstring + sqlstring_oszlopok + " ";
                sqlstring = sqlstring + @" order by a.cikkid";
            return sqlstring;

        }
        //Itt strirozasok pl fizetesi mod
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CikkMezostrir(int id, SqlDataReader re)
        {
            // id chooses one of ten fixed columns, 0 to 9, and any other id returns an empty
            // string. The reader must be positioned on a row, and GetOrdinal throws if the named
            // column is not in the result.
            string adat = String.Empty;
            switch (id)
            {

                case 0:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("cikkid")) ? "" : ((re["cikkid"].ToString())));
                    break;
                case 1:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("storzsszam")) ? "" : ((re["storzsszam"].ToString())));
                    break;
                case 2:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("cikknev")) ? "" : ((re["cikknev"].ToString())));
                    break;
                case 3:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("gyartostorzsszam")) ? "" : ((re["gyartostorzsszam"].ToString())));
                    break;
                case 4:
                    // Case 4 reads afakulcs_tipus without a DBNull test. A value of 0 gives
                    // normál, and any other number gives mentes.
                    if (Convert.ToInt16(re["afakulcs_tipus"]) == 0)
                        adat = adat + @"normál";
                    else
                        adat = adat + @"mentes";
                    break;
                case 5:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("me_nev")) ? "" : ((re["me_nev"].ToString())));
                    break;
                case 6:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("cikkcsop_nev")) ? "" : ((re["cikkcsop_nev"].ToString())));
                    break;
                case 7:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("cikkcsop_rt")) ? "" : ((re["cikkcsop_rt"].ToString())));
                    break;
                case 8:
                    // elavulas_ido is shown with two decimals and group separators in the current
                    // culture; for example, 1234.5 becomes 1,234.50 under an English culture.
                    adat = adat + (re.IsDBNull(re.GetOrdinal("elavulas_ido")) ? "" : string.Format("{0:N2}", Convert.ToDouble(re["elavulas_ido"])));
                    break;
                case 9:
                    adat = adat + (re.IsDBNull(re.GetOrdinal("topsp_csomag")) ? "" : ((re["topsp_csomag"].ToString())));
                    break;

            }
            return adat;

        }

    }
}
