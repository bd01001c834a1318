/*
 * Builds the header of a PDF list report before it is printed. The method fills the report's file
 * name, company, registration and program fields, then picks the list title and the human-readable
 * filter lines from the list code. For list codes 303 and 304 it also runs two SQL queries through
 * the entity context to list the matching users and product items. Those queries take their values
 * from Listaszuroparameterek, which is called once per query. The header is printed at the end, in
 * the same call, once every title and filter line has been set.
 */
using System;
using System.Data.SqlClient;
using System.Data.Linq.SqlClient;
using obratiacommon;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// The values of the list filters, named as the SQL texts of Felhsqlosszeallit,
        /// Artipqlosszeallit and vevoszallitolistasqlosszeallit declare them; a name a text does
        /// not use is ignored. A SqlParameter belongs to one query, so each query gets new ones.
        /// </summary>
        SqlParameter[] Listaszuroparameterek(Listaparams par)
        {
            // A null reference is swapped for DBNull.Value because ADO.NET treats a parameter
            // whose Value is null as not supplied, while DBNull.Value sends SQL NULL. The date and
            // group id values are passed as they are; only the two strings can be null.
            return new[] {
                new SqlParameter("@kezdodatum", par.datumtol),
                new SqlParameter("@zarodatum", par.datumig),
                new SqlParameter("@pcsopid", par.pcsopid),
                new SqlParameter("@vevokarty", (object)par.vevokartya ?? DBNull.Value),
                new SqlParameter("@ceskod", par.cikkcsopid),
                new SqlParameter("@devizatip", (object)par.devizatip ?? DBNull.Value) };
        }

        /// <summary>
        /// Fills PDFReport's header fields and filter lines for the list chosen by par.listakod and
        /// ends by printing the header. The attribute keeps the JIT from inlining this method.
        /// altpar is read only for the serial-number label of lists 303 and 304.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void pdflistafejlecekkitolt(webkalmarEntities _wkdc, ref TPDFReport PDFReport, Listaparams par, string altpar)
        {
            // fejlécek
            CegadatokXmlbol cegadatok = CegnevRead(prgvar.Cegnyitasbolcegadat.Id);
            // Only the list 150 branch uses this value, but it is converted for every list code. A
            // kruserid that Convert.ToInt32 cannot turn into an int therefore stops every header.
            int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            // The file name is the list code and the user id joined under PdfListDir. For example,
            // list 303 run by user 12 gives "<PdfListDir>\303_12.pdf", so the same user running
            // the same list always gets the same name.
            PDFReport.fname = prgvar.PdfListDir + "\\" + par.listakod.ToString() + "_" + prgvar.Aktuseradat.kruserid.ToString() + ".pdf";
            PDFReport.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
            PDFReport.regfelh = prgvar.Regisztracio.Reg_ceg;
            PDFReport.PRGNEV = PRGNEV;
            PDFReport.PRGVER = PRGVER;
            // Only the table text of the main header is cleared here; the title and filter lines
            // are set by the list branches below.
            PDFReport.FoFejlec.tablak = "";

            // Page type and font come straight from the caller's parameters, the same way for
            // every list code.
            PDFReport.Oldaltipus = par.pdfoldaltip;
            PDFReport.Fonttipus = par.pdffont;

            // Each of the following blocks is a separate if, not an else-if, and no list code
            // appears in two arrays, so at most one block runs. A code that none of them names
            // gets no title or filter lines, but the file name is still set and the header is
            // still printed. Lists 303 and 304 share all filters and differ only in title.
            if (obratiacommon.strproc.Eleme_e(par.listakod, new[]{303,304}))
            {
                if (par.listakod==303) PDFReport.FoFejlec.listanev = "Vevők, beszállítók lista";
                if (par.listakod==304) PDFReport.FoFejlec.listanev="Termékcikk lista";

                // szűrőfeltételek 
                if (par.datumtip==0) PDFReport.FoFejlec.SzuroAdd("Érvényesség: "+par.datumtol.ToString("yyyy.MM.dd")+" - "+par.datumig.ToString("yyyy.MM.dd"));
                // Only datumtip 0 and 1 add a date line; any other value leaves the date range out
                // of the header.
                if (par.datumtip == 1) PDFReport.FoFejlec.SzuroAdd("Nyitva lévők állapota: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                if (par.eutip > 0) PDFReport.FoFejlec.SzuroAdd(par.eutipnev);
                if (par.kivpartner) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott partnerek");
                if (par.pcsopid!=0) PDFReport.FoFejlec.SzuroAdd("Partnercsoport: "+par.pcsopnev);
                if (par.sztorno) PDFReport.FoFejlec.SzuroAdd("Sztornók kizárása");
                // The customer-group line is added even when biznevek is empty, unlike the
                // payment-method line below.
                PDFReport.FoFejlec.SzuroAdd("Vevőcsoport: "+par.biznevek);
                if (!string.IsNullOrEmpty(par.fiznevek)) PDFReport.FoFejlec.SzuroAdd("Fizetési mód: "+par.fiznevek);

                // SqlQuery is deferred, so the query runs when the foreach enumerates it. Each row
                // adds "name (id); ". With ids 3 and 7 the text becomes "Felhasználók: A (3); B
                // (7);" after Trim drops the trailing space. With no rows only the label is added.
                string sql = Felhsqlosszeallit(par);
                var _Felhelyezesek = _wkdc.Database.SqlQuery<KruserLista>(sql, Listaszuroparameterek(par));
                string s = "Felhasználók: ";
                foreach (KruserLista m in _Felhelyezesek)
                {
                    s = s + m.krusernev + " (" + m.kruserid.ToString() + "); ";
                }
                PDFReport.FoFejlec.SzuroAdd(s.Trim());

                // A second query, built by Artipqlosszeallit, is run with a fresh parameter set.
                // It is joined into a line the same way, with the same trailing semicolon and the
                // same bare label when it returns no rows.
                sql = Artipqlosszeallit(par);
                var _Felhelyezesek2 = _wkdc.Database.SqlQuery<ArtipLista>(sql, Listaszuroparameterek(par));
                s = "Termékcikkek: ";
                foreach (ArtipLista m in _Felhelyezesek2)
                {
                    s = s + m.artipnev + " (" + m.artipid.ToString() + "); ";
                }
                PDFReport.FoFejlec.SzuroAdd(s.Trim());

                // The card's contact data is loaded into _koord through the ref argument. Each of
                // the person, e-mail, phone and fax fields is appended only when it is non-empty,
                // so a card with only an e-mail gives "Vevőkártya: X; E-mail: Y".
                if (!string.IsNullOrEmpty(par.vevokartya))
                {
                    partnerkulsoid _koord=new partnerkulsoid();
                    EgyVevokartyaadatkiolvas(_wkdc, par.vevokartya, ref _koord);

                    string s1 = "Vevőkártya: " + par.vevokartya;
                    if (!string.IsNullOrEmpty(_koord.szemely)) s1 = s1 + "; Szemely: "+_koord.szemely;
                    if (!string.IsNullOrEmpty(_koord.email)) s1 = s1 + "; E-mail: "+_koord.email;
                    if (!string.IsNullOrEmpty(_koord.telfonszam)) s1 = s1 + "; Telefon: "+_koord.telfonszam;
                    if (!string.IsNullOrEmpty(_koord.faxszam)) s1 = s1 + "; Fax: "+_koord.faxszam;
                  
                    PDFReport.FoFejlec.SzuroAdd(s1);
                }


                // The label before the serial number is looked up in altpar by the two keys shown.
                // The text after it is always ": " followed by par.gyariszam.
                if (!string.IsNullOrEmpty(par.gyariszam))
                    PDFReport.FoFejlec.SzuroAdd(strproc.FindStringParam(altpar, "Termck/torzskeszlet_case=0", "termck/torzskeszlet_case=0")+": " + par.gyariszam);
                // The warehouse name is shown only when a warehouse type above zero is selected.
                if (par.raktartip>0) PDFReport.FoFejlec.SzuroAdd("Raktártípus: "+par.raktar);
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid != 0)
                    PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: " +par.tcsopnev);

            }

            // List 300 always shows the full date range, whatever par.datumtip holds.
            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 300 }))
            {
                PDFReport.FoFejlec.listanev = "Bank- és pénztáradatok";
                PDFReport.FoFejlec.SzuroAdd("Érvényesség: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                if (!string.IsNullOrEmpty(par.fiznevek)) PDFReport.FoFejlec.SzuroAdd("Fizetési mód: " + par.fiznevek);
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new []{301}))
            {
                PDFReport.FoFejlec.listanev = "Partnerkoordináták";
                if (par.kivpartner) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott partnerek");
                if (par.pcsopid!=0) PDFReport.FoFejlec.SzuroAdd("Partnercsoport: "+par.pcsopnev);
                // This is the same card lookup and line building as in the 303/304 block.
                if (!string.IsNullOrEmpty(par.vevokartya))
                {
                    partnerkulsoid _koord = new partnerkulsoid();
                    EgyVevokartyaadatkiolvas(_wkdc, par.vevokartya, ref _koord);

                    string s1 = "Vevőkártya: " + par.vevokartya;
                    if (!string.IsNullOrEmpty(_koord.szemely)) s1 = s1 + "; Szemely: " + _koord.szemely;
                    if (!string.IsNullOrEmpty(_koord.email)) s1 = s1 + "; E-mail: " + _koord.email;
                    if (!string.IsNullOrEmpty(_koord.telfonszam)) s1 = s1 + "; Telefon: " + _koord.telfonszam;
                    if (!string.IsNullOrEmpty(_koord.faxszam)) s1 = s1 + "; Fax: " + _koord.faxszam;

                    PDFReport.FoFejlec.SzuroAdd(s1);
                }
                if (!string.IsNullOrEmpty(par.orszag)) PDFReport.FoFejlec.SzuroAdd("Ország: "+par.orszag);
                if (!string.IsNullOrEmpty(par.torszag)) PDFReport.FoFejlec.SzuroAdd("Törzs ország: " + par.torszag);
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 302 }))
            {
                PDFReport.FoFejlec.listanev = "Cikktörzs adatok";
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid != 0)
                    PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: " +par.tcsopnev);
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 305 }))
            {
                PDFReport.FoFejlec.listanev = "Törölt vevők listája";
                PDFReport.FoFejlec.SzuroAdd("Érvényesség: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                PDFReport.FoFejlec.SzuroAdd("Csak a törölt és aktivitás ki nem jelölt vevők kerültek betöltésre!");
                PDFReport.FoFejlec.SzuroAdd("Vevőcsoport: " + par.biznevek);
                if (!string.IsNullOrEmpty(par.fiznevek)) PDFReport.FoFejlec.SzuroAdd("Fizetési mód: " + par.fiznevek);
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 312 }))
            {
                PDFReport.FoFejlec.listanev = "Készletmozgás listája (teljesített)";
                PDFReport.FoFejlec.SzuroAdd("Érvényesség: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                PDFReport.FoFejlec.SzuroAdd("Vevőcsoport: " + par.biznevek);
                if (!string.IsNullOrEmpty(par.fiznevek)) PDFReport.FoFejlec.SzuroAdd("Fizetési mód: " + par.fiznevek);
                if (par.kivpartner) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott partnerek");
                if (par.pcsopid != 0) PDFReport.FoFejlec.SzuroAdd("Partnercsoport: " + par.pcsopnev);
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 311 }))
            {
                PDFReport.FoFejlec.listanev = "Készletmozgás listája (nem teljesített)";
                PDFReport.FoFejlec.SzuroAdd("Érvényesség: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                PDFReport.FoFejlec.SzuroAdd("Vevőcsoport: " + par.biznevek);
                if (!string.IsNullOrEmpty(par.fiznevek)) PDFReport.FoFejlec.SzuroAdd("Fizetési mód: " + par.fiznevek);
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid != 0)
                    PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: " +par.tcsopnev);
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 150 })) // Felhasználói tevékenységnapló
            {
                PDFReport.FoFejlec.listanev = "Felhasználói tevékenység";
                if (par.reszletes) PDFReport.FoFejlec.SzuroAdd("Részletes lista");
                // Only the start date is shown here; par.datumig does not appear in this header.
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + par.datumtol.ToString("yyyy.MM.dd"));
                PDFReport.FoFejlec.SzuroAdd("Vevőcsoport: " + par.biznevek);
                // The current user's name comes from UserAdatKiolvas by the converted kruserid.
                // The chosen user is printed from par.krusernev as it stands, and the header text
                // itself says -1 means all users.
                UserParams _Userpar = UserAdatKiolvas(kruserid, false);
                PDFReport.FoFejlec.SzuroAdd("Aktuális felhasználó: "+ _Userpar.User.krusernev + " Felhasználó: "+ par.krusernev+" (Ha -1: ALL felh.)");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 1 }))
            {
                PDFReport.FoFejlec.listanev = "Küldőrendszer-termék riport";
                // Here datumtip 1 labels the range as validity and 0 as date, the reverse of the
                // 303/304 mapping. Any other value adds no date line.
                if (par.datumtip==1) PDFReport.FoFejlec.SzuroAdd("Érvényesség: "+par.datumtol.ToString("yyyy.MM.dd")+" - "+par.datumig.ToString("yyyy.MM.dd")); 
                if (par.datumtip==0) PDFReport.FoFejlec.SzuroAdd("Dátum: "+par.datumtol.ToString("yyyy.MM.dd")+" - "+par.datumig.ToString("yyyy.MM.dd")); 

            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 151 ,318}))
            {
                PDFReport.FoFejlec.listanev = "Cikktörzs csoportjai";
                // The vevok flag chooses between the foreign-currency and forint value headings.
                // Only sorrend 0 and 1 add an ordering line.
                PDFReport.FoFejlec.SzuroAdd((par.vevok == true) ? "CSOPORT - DEVIZA ÉRTÉK" : "CSOPORT - FORINT ÉRTÉK");
                if (par.sorrend == 0) PDFReport.FoFejlec.SzuroAdd("Csoport név szerinti rendezés");
                if (par.sorrend == 1) PDFReport.FoFejlec.SzuroAdd("Garanciális aktivitás szerinti rendezés");
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 309 }))
            {
                PDFReport.FoFejlec.listanev = "Készlet riport";
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                // keszletertek 0 prints "nincs" and 1 prints "minden". Every other value, not just
                // 2, falls through to "csak készlettel rendelkezők".
                PDFReport.FoFejlec.SzuroAdd("Készletérték: " + ((par.keszletertek == 0) ? "nincs" : ((par.keszletertek == 1) ? "minden" : "csak készlettel rendelkezők")));
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid != 0) PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: " + par.tcsopnev);
                if (par.csaka0tolelteroek) PDFReport.FoFejlec.SzuroAdd("Csak a 0-tól eltérőek");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 308 }))
            {
                PDFReport.FoFejlec.listanev = "Készletsakk riport";
                // The stock-chess header shows the day before datumtol, so a start on the first of
                // a month prints the last day of the previous month. datumig is not shown.
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + par.datumtol.AddDays(-1d).ToString("yyyy.MM.dd"));
                PDFReport.FoFejlec.SzuroAdd("Készletérték: " + ((par.keszletertek == 0) ? "nincs" : ((par.keszletertek == 1) ? "minden" : "csak készlettel rendelkezők")));
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid != 0) PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: " + par.tcsopnev);
                if (par.csaka0tolelteroek) PDFReport.FoFejlec.SzuroAdd("Csak a 0-tól eltérőek");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 314 }))
            {
                PDFReport.FoFejlec.listanev = "Készleten felüli raktárak riport";
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                PDFReport.FoFejlec.SzuroAdd("Készletérték: " + ((par.keszletertek == 0) ? "nincs" : ((par.keszletertek == 1) ? "minden" : "csak készlettel rendelkezők")));
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid != 0) PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: " + par.tcsopnev);
                if (par.csaka0tolelteroek) PDFReport.FoFejlec.SzuroAdd("Csak a 0-tól eltérőek");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 307 }))
            {
                // The bizad flag only switches the title between document data and
                // closing-document data; the filter lines are the same either way.
                if (par.bizad==true)
                    PDFReport.FoFejlec.listanev = "Cikkcsoportok bizonylatadatai";
                else PDFReport.FoFejlec.listanev = "Cikkcsoportok zárobizonylat adatai";
                if (par.kivpartner) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott partnerek");
                if (par.pcsopid != 0) PDFReport.FoFejlec.SzuroAdd("Partnercsoport: " + par.pcsopnev);
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid!=0) PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: " + par.tcsopnev);
                if (par.csaka0tolelteroek) PDFReport.FoFejlec.SzuroAdd("Csak a 0-tól eltérőek");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 310 }))
            {
                PDFReport.FoFejlec.listanev = "Kulcsszavas készlet riport";
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
                // The warehouse, item-selection, item-group and non-zero filters here match those
                // of list 313 below; only the date line differs.
                if (par.raktartip>0) PDFReport.FoFejlec.SzuroAdd("Raktártípus: "+par.raktar);
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid!=0) PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: "+par.tcsopnev);
                if (par.csaka0tolelteroek) PDFReport.FoFejlec.SzuroAdd("Csak a 0-tól eltérőek");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 313 }))
            {
                PDFReport.FoFejlec.listanev = "Árszámítást kalkulált kulcsszavas készlet riport";
                // Only the end date is printed for this list; datumtol is ignored.
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + par.datumig.ToString("yyyy.MM.dd"));
                if (par.raktartip>0) PDFReport.FoFejlec.SzuroAdd("Raktártípus: "+par.raktar);
                if (par.kivcikk) PDFReport.FoFejlec.SzuroAdd("Csak kiválasztott cikkek");
                if (par.cikkcsopid!=0) PDFReport.FoFejlec.SzuroAdd("Cikkcsoport: "+par.tcsopnev);
                if (par.csaka0tolelteroek) PDFReport.FoFejlec.SzuroAdd("Csak a 0-tól eltérőek");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 315 }))
            {
                PDFReport.FoFejlec.listanev = "Kottagenerátor";
                // par.ev is printed with ToString; the product name is added even when it is
                // empty.
                PDFReport.FoFejlec.SzuroAdd("Termék: " + par.termeknev);
                PDFReport.FoFejlec.SzuroAdd("Év: " + par.ev.ToString());
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 319 }))
            {
                PDFReport.FoFejlec.listanev = "Cikktörzs adatai";
                PDFReport.FoFejlec.SzuroAdd((par.vevok == true) ? "CSOPORT - DEVIZA ÉRTÉK" : "CSOPORT - FORINT ÉRTÉK");
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 320 }))
            {
                PDFReport.FoFejlec.listanev = "Garanciális termék riport";
                // datumtip 0 labels the range as validity; every other value labels it as date.
                PDFReport.FoFejlec.SzuroAdd(((par.datumtip == 0) ? "Érvényesség: " : "Dátum: ") + par.datumtol.ToString("yyyy.MM.dd") + " - " + par.datumig.ToString("yyyy.MM.dd"));
            }

            if (obratiacommon.strproc.Eleme_e(par.listakod, new[] { 321 }))
            {
                // List 321 sets only a title and adds no filter lines.
                PDFReport.FoFejlec.listanev = "Törzs export ellenőrző lista";
            }

            // The header is printed once for every call, after at most one list branch has run,
            // whether or not any branch matched.
            PDFReport.FoFejlecPrint();
        }
    }
}
