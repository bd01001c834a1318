/*
 * Renders each tbizadat in bizonylatok into one PDF through the TPDFReport held in pdfb.
 * allnyomtat prepares per-document strings and the two lists for the top block, then calls
 * nyomtat. For every copy, nyomtat prints a top block drawn from the page top, free-text lines,
 * the table of tt lines and a closing block of afa values and totals, then adds optional melleklet
 * pages. Layout tracks a y position that only decreases; a row that would go below Alsomargo first
 * starts a new page, which redraws the top block or the table labels. The helpers share fields
 * such as ba, tt, pos, m_ and p_ and pdfb's numbered row templates, so they rely on the call order
 * nyomtat uses; tbiz2pdf_end then saves the result into pdfstring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using obratia;
using dllparams;
using uszovegek = dllparams.uszovegek;
using strproc;
using System.Security.Cryptography.X509Certificates;

namespace kprint
{
    public class tbiz2pdf
    {
        /// <summary>
        /// Format for amounts in the closing block: at least two and at most four decimals. For
        /// example 12.5 prints as "12.50" and 3.14159 as "3.1416".
        /// </summary>
        private string numberformat;
        /// <summary>
        /// Prefix joined directly to the FELSOKEP and ALSOKEP values by string concatenation, so it
        /// must carry its own trailing path separator.
        /// </summary>
        public string imagepath;
        public string dllpath;
        public string imageurl;
        /// <summary>
        /// Output settings that tbiz2pdf_end copies onto pdfb; autoprint is also copied by both
        /// load methods. kellattachment and attachment choose a file to embed before saving.
        /// </summary>
        public bool autoprint;
        public bool notallowsave;
        public bool kellsave;
        public string attachment;
        public bool kellattachment;

        /// <summary>
        /// Every drawing call goes through this object. Only the constructor taking a dll name
        /// creates it, so with the parameterless constructor it stays null and the printing, saving
        /// and loading methods throw NullReferenceException; XmlOutput just reports false.
        /// </summary>
        private TPDFReport pdfb;

        /// <summary>
        /// Set by allnyomtat to the tbizadat being printed. Every helper reads its data from here,
        /// so the helpers only make sense inside that loop.
        /// </summary>
        private tbizadat ba;
        /// <summary>
        /// kezdoldal is the pdfb page number where the current copy or melleklet run starts.
        /// sajatoldal and osszoldal count that copy's pages from 1, and ujbizoldal raises both.
        /// mellosszoldal counts melleklet pages. koldal and vegoldal record the page number at the
        /// start and at the end of nyomtat.
        /// </summary>
        private int koldal, vegoldal, sajatoldal, osszoldal, kezdoldal, mellosszoldal;
        /// <summary>
        /// Index passed to every uszovegek text lookup, and tested as ny &gt; 0 to add
        /// second-language texts joined by lsep. allnyomtat turns values above 2 into 1.
        /// </summary>
        private int ny;
        private bool vonalkell;
        private string eredetibiz, hivatkozottbiz;
        /// <summary>
        /// Show or hide columns 0 and 1 of the line table; nyomtat sets each from RAKTARKOD and
        /// TERMEKKOD being 1.
        /// </summary>
        private bool raktarkell, termekkodkell;
        /// <summary>
        /// mellekletpld is the number of melleklet runs (MELLEKLETPLD, default 1). fejlectip
        /// chooses which address vevoszalladatok puts on the right side. logisztika set to 1 adds
        /// the row of nw, gw, terf and pack sums.
        /// </summary>
        private int mellekletpld, fejlectip, logisztika;
        /// <summary>
        /// When false, the line table drops its price columns and the closing block skips the afa
        /// table and the totals lines.
        /// </summary>
        private bool arakis;
        /// <summary>
        /// When true, the closing block is anchored to the bottom margin even for the besorolas
        /// values that would otherwise print it right under the line table (see afanyomtat).
        /// </summary>
        private bool afalent;
        /// <summary>
        /// Lines for the right half of the top block, built by vevoszalladatok from ba.partner and
        /// related data. They are padded with empty strings so the list can be indexed in step with
        /// szall.
        /// </summary>
        private List<string> vev;
        /// <summary>
        /// Lines for the left half of the top block, built from ba.regcegnev and ba.cegadat. An
        /// entry that starts with the two-character marker is drawn in cell style 2 with the marker
        /// removed.
        /// </summary>
        private List<string> szall;
        /// <summary>
        /// tt is the list the line table prints: either ba.tetelek itself or ossze_tt, depending on
        /// fejlec.osszevon. ossze_tt is rebuilt by osszevonom and cleared by tbiz2pdf_end.
        /// </summary>
        private List<tteteladat> tt, ossze_tt;
        /// <summary>
        /// dbformat is the quantity format, rebuilt per document from DBFORMAT; with the default
        /// "00000#" it becomes "{0:0.00000#}", so 2 prints as "2.00000". lsep is the separator
        /// placed between first- and second-language texts.
        /// </summary>
        private string dbformat, lsep;
        /// <summary>
        /// Image ids returned by pdfb.AddImageReadID. 0 means no image, and fejlecprint draws each
        /// image only when its id is non-zero.
        /// </summary>
        private int felsokep, alsokep;

        public string outputFileName;

        /// <summary>
        /// The documents allnyomtat prints, in list order, into one PDF. Callers fill this list
        /// before allnyomtat.
        /// </summary>
        public List<tbizadat> bizonylatok;
        public bool error;
        /// <summary>
        /// Copy number set by the loop in nyomtat. fejlecprint hands it to pregyebszov_meghataroz
        /// to choose the centred text, whatever page index fejlecprint itself receives.
        /// </summary>
        public int Melyikpeldany;
        /// <summary>
        /// Buffer pre-allocated at 4,000,000 bytes and passed by ref to pdfSave and pdfLoad, which
        /// may fill it or replace it. GetpdfString returns whatever this field holds at that
        /// moment.
        /// </summary>
        public Byte[] pdfstring;
        public String xmlstring;

        /// <summary>
        /// True when any tt line has a non-zero engedmeny; it decides whether column 6 of the line
        /// table gets width.
        /// </summary>
        private bool engivan;
        /// <summary>
        /// Heights measured for the next table row: the two label rows (fejlecmag), the data row
        /// (sormag), its megjbiz line (megjmag) and its gysz line (gyariszammag). tetelenyomtat
        /// adds them up to decide whether a page break must come first.
        /// </summary>
        private double fejlecmag, sormag, megjmag, gyariszammag, szortimentmag;
        /// <summary>
        /// pos is the shared y cursor of the table code and the closing block: each step sets
        /// pdfb.Position, draws, then moves pos down by the row height. m_ and p_ hold the full and
        /// the single-line height of the row just measured.
        /// </summary>
        private double pos, m_, p_;
        private string szortistring;
        /// <summary>
        /// The tteteladat that the table helpers fill and draw; tetelenyomtat sets it before each
        /// call.
        /// </summary>
        private tteteladat seg;
        private string gyariszamstring;
        /// <summary>
        /// State of afanyomtat_szamolgatok. apos is the position where the closing block starts.
        /// no, ao and bo sum the three value columns of the afa table. w_ is the measured
        /// first-column width, tol the shift returned by JobbraIgazit, kellmeg the height the block
        /// needs and fsz the width of the total text.
        /// </summary>
        private double apos, no, bo, ao, w_, tol, kellmeg, fsz;
        /// <summary>
        /// Sums from afanyomtat_logisztikaiadatokszamol: each is a per-unit value from kegysegadat
        /// multiplied by mennyiseg, summed over ba.tetelek.
        /// </summary>
        private double nw, gw, terf, pack;

        /// <summary>
        /// Forwards to pdfb.XmlEnabled. Before pdfb exists, the getter returns false and the setter
        /// does nothing, so a value set at that time is lost.
        /// </summary>
        public bool XmlOutput
        {
            get
            {
                if (pdfb != null) return pdfb.XmlEnabled;
                else return false;
            }
            set
            {
                if (pdfb != null) pdfb.XmlEnabled = value;
            }
        }

        /// <summary>
        /// Sets the same defaults as the other constructor but leaves pdfb null, so no printing,
        /// saving or loading can run on this instance.
        /// </summary>
        public tbiz2pdf()
        {
            this.numberformat = "{0:0.00##}";
            this.imagepath = String.Empty;
            this.dllpath = String.Empty;
            this.imageurl = String.Empty;
            this.autoprint = false;
            this.notallowsave = false;
            this.kellsave = false;
            this.attachment = String.Empty;
            this.kellattachment = false;
            this.pdfb = null;
            this.ba = null;
            this.koldal = 0;
            this.vegoldal = 0;
            this.sajatoldal = 0;
            this.osszoldal = 0;
            this.kezdoldal = 0;
            this.mellosszoldal = 0;
            this.ny = 0;
            this.vonalkell = false;
            this.eredetibiz = String.Empty;
            this.hivatkozottbiz = String.Empty;
            this.raktarkell = false;
            this.termekkodkell = false;
            this.mellekletpld = 0;
            this.fejlectip = 0;
            this.logisztika = 0;
            this.arakis = true;
            this.afalent = false;
            this.vev = new List<string>();
            this.szall = new List<string>();
            this.tt = new List<tteteladat>();
            this.ossze_tt = new List<tteteladat>();
            this.dbformat = String.Empty;
            this.lsep = String.Empty;
            this.felsokep = 0;
            this.alsokep = 0;
            this.outputFileName = String.Empty;
            this.bizonylatok = new List<tbizadat>();
            error = false;
            Melyikpeldany = 0;
            pdfstring = new byte[4000000];
            xmlstring = String.Empty;
            engivan = false;
            fejlecmag = 0;
            sormag = 0;
            megjmag = 0;
            gyariszammag = 0;
            szortimentmag = 0;
            pos = 0;
            m_ = 0;
            p_ = 0;
            szortistring = String.Empty;
            gyariszamstring = String.Empty;
            apos = 0;
            no = 0;
            bo = 0;
            ao = 0;
            w_ = 0;
            tol = 0;
            kellmeg = 0;
            fsz = 0;
            nw = 0;
            gw = 0;
            terf = 0;
            pack = 0;
        }
        /// <summary>
        /// tbiz2pdf exe osztaly letrehozasa esetén vagy dll betöltése esetén kell megadni a dlls mappaban levő dll nevet
        /// </summary>
        /// <param name="dllname">dll teljes neve a dlls mappaban</param>
        public tbiz2pdf(string dllname,bool xmlk,string linkpath)
        {
            this.numberformat = "{0:0.00##}";
            this.imagepath = String.Empty;
            this.dllpath = String.Empty;
            this.imageurl = String.Empty;
            this.autoprint = false;
            this.notallowsave = false;
            this.kellsave = false;
            this.attachment = String.Empty;
            this.kellattachment = false;
            this.pdfb = null;
            this.ba = null;
            this.koldal = 0;
            this.vegoldal = 0;
            this.sajatoldal = 0;
            this.osszoldal = 0;
            this.kezdoldal = 0;
            this.mellosszoldal = 0;
            this.ny = 0;
            this.vonalkell = false;
            this.eredetibiz = String.Empty;
            this.hivatkozottbiz = String.Empty;
            this.raktarkell = false;
            this.termekkodkell = false;
            this.mellekletpld = 0;
            this.fejlectip = 0;
            this.logisztika = 0;
            this.arakis = true;
            this.afalent = false;
            this.vev = new List<string>();
            this.szall = new List<string>();
            this.tt = new List<tteteladat>();
            this.ossze_tt = new List<tteteladat>();
            this.dbformat = String.Empty;
            this.lsep = String.Empty;
            this.felsokep = 0;
            this.alsokep = 0;
            this.outputFileName = String.Empty;
            this.bizonylatok = new List<tbizadat>();
            error = false;
            Melyikpeldany = 0;
            pdfstring = new byte[4000000];
            xmlstring = String.Empty;
            engivan = false;
            fejlecmag = 0;
            sormag = 0;
            megjmag = 0;
            gyariszammag = 0;
            szortimentmag = 0;
            pos = 0;
            m_ = 0;
            p_ = 0;
            szortistring = String.Empty;
            gyariszamstring = String.Empty;
            apos = 0;
            no = 0;
            bo = 0;
            ao = 0;
            w_ = 0;
            tol = 0;
            kellmeg = 0;
            fsz = 0;
            nw = 0;
            gw = 0;
            terf = 0;
            pack = 0;

            // pdfb is created last, after all defaults are set; dllname and xmlk are passed on to
            // TPDFReport.
            pdfb = new TPDFReport(dllname, xmlk);
        }

        /// <summary>
        /// Returns the array reference itself, not a copy. It holds a finished PDF only after
        /// tbiz2pdf_end or one of the load methods has run.
        /// </summary>
        public Byte[] GetpdfString()
        {
            return pdfstring;
        }
        /// <summary>
        /// Finishes a run and must come after allnyomtat. It sets encryption off, copies autoprint,
        /// outputFileName and kellsave onto pdfb, embeds the attachment when requested, then saves
        /// into pdfstring.
        /// </summary>
        public void tbiz2pdf_end()
        {
            pdfb.encrypt = false;
            pdfb.autoprint = autoprint;
            pdfb.fname = outputFileName;
            pdfb.kellsave = kellsave;
            // The file is embedded only when kellattachment is set and the path names an existing
            // file; otherwise the step is skipped without any error.
            if (this.kellattachment)
            {
                if (System.IO.File.Exists(attachment))
                {
                    int id = pdfb.PDF.EmbedFile("ATTACHMENT", attachment, "ATTACHMENT");
                } 
            }
            pdfb.pdfSave(ref pdfstring);
            // Clearing ossze_tt after the save means a later run on this instance starts without
            // merged lines left from the previous document.
            ossze_tt.Clear();
        }
        public bool pdfbolSaveXml(String fname)
        {
            return true;
        }
        /// <summary>
        /// Loads through pdfb.pdfLoad with fl and sz, storing into pdfstring. autoprint is copied
        /// first so the load uses the current setting. Unlike PdfLoad, the result of the load is
        /// dropped.
        /// </summary>
        public void pdf_szoveg_kozepre(String fl, String sz)
        {
            pdfb.autoprint = autoprint;
            pdfb.pdfLoad(ref this.pdfstring, fl, sz);
        }
        /// <summary>
        /// Entry point of a run. It sets outputFileName from fn, then prepares and prints each
        /// tbizadat in bizonylatok in list order. Each document's index is passed to nyomtat, so
        /// every document after the first starts on a new page.
        /// </summary>
        public Boolean allnyomtat(String fn, DateTime verdate)
        {
            Boolean bolOK = true;
            // When verdate is earlier than the fixed cut-off in the condition, the method returns
            // false at once and prints nothing.
            if (verdate < new DateTime(2014, 10, 27)) return false;
            int i = 0;

            bolOK = true;

            // The separator is set once per run and also stored in uszovegek.SZOV_LSEP, so the
            // shared text code uses the same value.
            lsep = strproc.unicode2String("44");
            dllparams.uszovegek.uszovegek.SZOV_LSEP = lsep;
            outputFileName = fn;
            foreach (tbizadat seg in bizonylatok)
            {
                ba = seg;
                // Values above 2 become 1, so for the usual range ny ends up as 0, 1 or 2.
                ny = ba.fejlec.nyelvid; if (ny > 2) ny = 1;
                dbformat = "{0:0." + strproc.FindStringParam(ba.altpar, "DBFORMAT", "00000#") + "}";
                // ny, dbformat and fejlectip must be set before vevoszalladatok runs, because it
                // reads fejlectip and ny.
                fejlectip = dllparams.uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "Fejlectip", 0);
                vevoszalladatok();
                // Runs before hivatkozottbizstring, which sorts ba.hivbiz in place; eredetibiz
                // therefore lists entries in their incoming order.
                eredetibiz = eredetibizstring();
                hivatkozottbiz = hivatkozottbizstring();

                // Because && short-circuits, once bolOK turns false no later document is printed.
                // nyomtat as shown always returns true.
                bolOK = bolOK && nyomtat(i);
                i++;
            }
            return bolOK;
        }
        #region allnyomtat segedfüggvények
        /// <summary>
        /// Builds the eredetibiz text for the top block. For besorolas 3, 52 and 100 it takes
        /// hivbiz entries whose hivbesorolas is 1, 30, 50, 5 or 100; for besorolas 2 it takes only
        /// 1 and 30; any other besorolas gives "". Each match adds its name, an optional lsep plus
        /// foreign name, a space and bszamstr, with no separator between matches.
        /// </summary>
        private string eredetibizstring()
        {
            String rt = "";
            thivarcpenzadat bseg;

            if (strproc.Eleme_e(ba.biztip.bt.besorolas, new int[] { 3, 52, 100 }))
            {
                for (int i = 0; i < ba.hivbiz.Count; i++)
                {
                    bseg = ba.hivbiz[i];
                    if (strproc.Eleme_e(bseg.hivbesorolas, new int[] { 1, 30, 50, 5, 100 }))
                    {
                        String res = "";
                        // The foreign name is added only when ny > 0 and the name is non-empty. It
                        // brings its own trailing space, so the result reads "name" + lsep +
                        // "foreign " + " " + number, with two spaces before the number.
                        if (ny > 0 && bseg.idegenhivbiznev != "")
                        {
                            res = lsep + bseg.idegenhivbiznev + " ";
                        }
                        rt = rt + bseg.hivbiznev + res + " " + bseg.bszamstr;
                    }
                }
            }
            if (ba.biztip.bt.besorolas == 2)
            {
                for (int i = 0; i < ba.hivbiz.Count; i++)
                {
                    bseg = ba.hivbiz[i];
                    if (strproc.Eleme_e(bseg.hivbesorolas, new int[] { 1, 30 }))
                    {
                        String res = "";
                        if (ny > 0 && bseg.idegenhivbiznev != "")
                        {
                            res = lsep + bseg.idegenhivbiznev + " ";
                        }
                        rt = rt + bseg.hivbiznev + res + " " + bseg.bszamstr;
                    }
                }
            }
            return rt;
        }
        /// <summary>
        /// Lists every hivbiz entry whose hivbesorolas is not 1, 5, 30, 50 or 100, in the order set
        /// by ubiz2pdfxml.comparenameshiv, as "name number" pairs joined by ", ". For example,
        /// entries "X 12, " and "Y 7, " give "X 12, Y 7" once the tail is cut.
        /// </summary>
        private string hivatkozottbizstring()
        {
            String rt = "";
            // The sort reorders ba.hivbiz itself, so any later reader of that list sees this
            // order.
            ba.hivbiz.Sort(ubiz2pdfxml.comparenameshiv);
            thivarcpenzadat bseg;
            for (int i = 0; i < ba.hivbiz.Count; i++)
            {
                bseg = ba.hivbiz[i];
                if (!strproc.Eleme_e(bseg.hivbesorolas, new int[] { 1, 5, 30, 50, 100 }))
                {
                    String res = "";
                    if (ny > 0 && bseg.idegenhivbiznev != "")
                    {
                        res = lsep + bseg.idegenhivbiznev + " ";
                    }
                    rt = rt + bseg.hivbiznev + res + " " + bseg.bszamstr + ", ";
                }
            }
            // Every match leaves a trailing ", ", and cutting two characters removes exactly that.
            // With no match, rt stays "".
            if (rt.Length > 1) rt = rt.Substring(0, rt.Length - 2);
            return rt;
        }
        private void vevoszalladatok()
        {
            szall.Clear();
            szall.Add(ba.regcegnev);

            string cg, s;
            // The cegadat keys depend on devizae: "c" keys when it is 0, "d" keys otherwise, for
            // example "cszekhelycim2" or "dszekhelycim2".
            if (ba.fejlec.devizae == 0) cg = "c"; else cg = "d";
            for (int j = 2; j <= 4; j++)
            {
                s = strproc.FindStringParam(ba.cegadat, cg + "szekhelycim" + j.ToString(), "");
                if (s != "") { szall.Add(s); }
            }
            // faktorbank replaces the cegadat "bank" value only when fiztipus is above 1 and
            // faktorbank is non-blank.
            if (ba.fizmod.fz.fiztipus > 1 && ba.fizmod.fz.faktorbank != null && ba.fizmod.fz.faktorbank.Trim() != "")
                s = ba.fizmod.fz.faktorbank;
            else s = strproc.FindStringParam(ba.cegadat, "bank", "");
            if (s != "") { szall.Add(uszovegek.uszovegek.Szoveg(36, ny, ba.dlllang) + s); }
            s = strproc.FindStringParam(ba.cegadat, "adoszam", "");
            string sz = strproc.FindStringParam(ba.cegadat, "csopadoszam", "");
            // A single line holds adoszam with label 37, followed by label 46 and csopadoszam when
            // that is non-blank. The line appears when either value is present, so an empty
            // adoszam still gives label 37 followed by the csopadoszam part.
            if (s != "" || !string.IsNullOrWhiteSpace(sz))
            {
                String csp = !string.IsNullOrWhiteSpace(sz) ? uszovegek.uszovegek.Szoveg(46, ny, ba.dlllang) + sz : string.Empty;
                szall.Add(uszovegek.uszovegek.Szoveg(37, ny, ba.dlllang) + s + csp);
            }
            s = strproc.FindStringParam(ba.cegadat, "Ukcegnev", "");
            if (s != "") { szall.Add(uszovegek.uszovegek.Szoveg(38, ny, ba.dlllang) + s); }
            for (int j = 1; j <= 2; j++)
            {
                s = strproc.FindStringParam(ba.cegadat, cg + "szekhelycim" + j.ToString(), "");
                if (s != "") { szall.Add(s); }
            }
            if (ba.fejlec.szerzszam != null && ba.fejlec.szerzszam.Trim() != "")
            {
                szall.Add(uszovegek.uszovegek.Szoveg(40, ny, ba.dlllang) + ba.fejlec.szerzszam.Trim());
            }

            s = string.Empty;
            // Each true flag adds its name and ", "; with both set, the text is "SARLNEV, RTNEV"
            // once the last ", " is cut. The two-character marker placed in front makes
            // fejlecprint draw the line in style 2.
            if (strproc.FindBooleanParam(ba.altpar, "SARLNEV", false)) s += "SARLNEV" + ", ";
            if (strproc.FindBooleanParam(ba.altpar, "RTNEV", false)) s += "RTNEV" + ", ";
            if (s != string.Empty)
            {
                s = UnicodeToAsciiShortcut.Asciitoshortcut("3011272B00140020004100540041") + s.Substring(0, s.Length - 2);
                szall.Add(s);
            }
            // Pads the list to 31 entries when it holds fewer than 30, because k runs from Count
            // up to 30 inclusive; 9 entries get 22 empty strings. A list with 30 or more entries
            // is left unchanged.
            if (szall.Count < 30)
            {
                for (int k = szall.Count; k <= 30; k++) szall.Add("");
            }


            vev.Clear();
            // The first vev line is the first non-empty value among partnerkid, partner.kulsoid
            // and partnerid passed through strproc.strzero with 8.
            if (ba.fejlec.partnerkid != null && ba.fejlec.partnerkid.Trim() != "")
            {
                vev.Add(ba.fejlec.partnerkid);
            }
            else
            {
                if (!string.IsNullOrEmpty(ba.partner.kulsoid)) vev.Add(ba.partner.kulsoid);
                else vev.Add(strproc.strzero(ba.fejlec.partnerid.ToString(), 8));
            }
            s = ba.partner.nev1;
            if (s != "") { vev.Add(s); }
            s = ba.partner.nev2;
            if (s != "") { vev.Add(s); }
            // fejlectip 0 and 2 show the partner's address; 1 shows the telephely address instead.
            // The first address line is trimmed, while the street line keeps the spaces between
            // its parts. With 2, the telephely address also follows later under label 39, but only
            // when telephelyid > 0.
            if (strproc.Eleme_e(fejlectip, new int[] { 0, 2 }))    // 0 normal fejlec	
            {
                s = ba.partner.orszag;
                s = s + " " + ba.partner.irsz + " " + ba.partner.telepules;
                if (s.Trim() != "") { vev.Add(s.Trim()); }
                s = ba.partner.utca + " " + ba.partner.kozterjell + " " + ba.partner.hazszam + " " + ba.partner.epulet + " " + ba.partner.lepcsohaz + " " + ba.partner.emelet + " " + ba.partner.ajto;
                if (s.Trim() != "") { vev.Add(s); }
            }
            if (fejlectip == 1)    // 1 szallitasi cim	
            {
                s = ba.telephely.orszag;
                s = s + " " + ba.telephely.irsz + " " + ba.telephely.telepules;
                if (s.Trim() != "") { vev.Add(s.Trim()); }
                s = ba.telephely.utca + " " + ba.telephely.kozterjell + " " + ba.telephely.hazszam + " " + ba.telephely.epulet + " " + ba.telephely.lepcsohaz + " " + ba.telephely.emelet + " " + ba.telephely.ajto;
                if (s.Trim() != "") { vev.Add(s); }
            }
            s = ba.partner.bankszam == null ? String.Empty : ba.partner.bankszam;
            if (s.Trim() != "") { vev.Add(uszovegek.uszovegek.Szoveg(36, ny, ba.dlllang) + s); }

            string a, b;
            a = ba.partner.adoszam == null ? String.Empty : ba.partner.adoszam;
            if (a.Trim() != "") { a = uszovegek.uszovegek.Szoveg(37, ny, ba.dlllang) + a; }
            b = ba.partner.euadoszam == null ? String.Empty : ba.partner.euadoszam;
            if (b.Trim() != "") { b = uszovegek.uszovegek.Szoveg(38, ny, ba.dlllang) + b; }
            // a and b share one line. When only b is present, the line starts with a space.
            if (a + b.Trim() != "") vev.Add(a + " " + b.Trim());

            sz = ba.partner.csopadoszam == null ? String.Empty : ba.partner.csopadoszam;
            if (!string.IsNullOrWhiteSpace(sz)) { vev.Add((uszovegek.uszovegek.Szoveg(46, ny, ba.dlllang) + sz).Trim()); }


            if (fejlectip == 2 && ba.fejlec.telephelyid > 0)	// 2 eltero teljesites hely
            {
                s = uszovegek.uszovegek.Szoveg(39, ny, ba.dlllang);
                vev.Add(s.Trim());
                s = ba.telephely.orszag;
                s = s + " " + ba.telephely.irsz + " " + ba.telephely.telepules;
                if (s.Trim() != "") { vev.Add(s.Trim()); }
                s = ba.telephely.utca + " " + ba.telephely.kozterjell + " " + ba.telephely.hazszam + " " + ba.telephely.epulet + " " + ba.telephely.lepcsohaz + " " + ba.telephely.emelet + " " + ba.telephely.ajto;
                if (s.Trim() != "") { vev.Add(s); }
            }
            if (ba.partner.jovengszam != null && ba.partner.jovengszam.Trim() != "")
            {
                vev.Add("Vevők engedély száma: " + ba.partner.jovengszam.Trim());
            }
            if (ba.partner.mukengszam != null && ba.partner.mukengszam.Trim() != "")
            {
                vev.Add("M.e.: " + ba.partner.mukengszam.Trim());
            }

            // Same padding as for szall. fejlecprint reads vev[i] for every index of szall, which
            // needs vev to be at least as long as szall.
            if (vev.Count < 30)
            {
                for (int k = vev.Count; k <= 30; k++) vev.Add("");
            }
        }
        /// <summary>
        /// Chooses the centred text for copy o. For tipus 0-2, a fixed text is picked when the
        /// digit of nyomtatva for this copy is 1: the units digit for copy 1, the tens digit for
        /// any other copy. For example, nyomtatva 10 gives copy 1 no text and later copies the
        /// text. When storno is 1 and besorolas is not 2, a longer text chosen by nyelvid is
        /// returned.
        /// </summary>
        private string pregyebszov_meghataroz(int o)
        {
            String rt = string.Empty;
            // Splits off the units and tens digits: 21 gives a = 1 and b = 2. Values outside the
            // Int16 range make Convert.ToInt16 throw OverflowException.
            Int16 a = Convert.ToInt16(ba.fejlec.nyomtatva % 10);
            Int16 b = Convert.ToInt16(ba.fejlec.nyomtatva / 10);
            String pelda = String.Empty;
            if (strproc.Eleme_e(ba.fejlec.tipus, (new int[] { 0, 1, 2 })))
            {

                if (o == 1)
                {
                    if (a == 1)
                    {
                        pelda = strproc.unicode2String("41006C007000E90070007000E90072007400E9006B");
                    }
                }
                else
                {
                    if (b == 1)
                    {
                        pelda = strproc.unicode2String("41006C007000E90070007000E90072007400E9006B");
                    }
                }
            }
            // This unbraced if guards the statement that follows it, so the storno branch runs
            // only when besorolas is not 2.
            if(ba.biztip.bt.besorolas!=2)
            if (ba.fejlec.storno == 1 && strproc.Eleme_e(ba.fejlec.tipus, new int[] { 0, 1, 2 }))
            {
                if (ba.fejlec.nyelvid == 0) rt += pelda + strproc.unicode2String("106A012B0165007200FA0020006200610072010150007500E7006B0061") + " " + strproc.unicode2String("41006C0061007000E90072007400410020006600E900720061");
                else rt += pelda + strproc.unicode2String("5354“F2D5354“F2D00530054004F005200");
            }
            // Without storno text, the copy text alone is returned, and it may be "".
            if (rt == string.Empty) rt = pelda;
            return rt;
        }
        /// <summary>
        /// Draws the top block of a page and leaves pdfb.Position below it. The block holds the
        /// centred text, optional upper and lower images, the szall/vev columns, the eredetibiz and
        /// teljdat lines beside the title row, a four-pair row of dates and fizmod, and on the
        /// first page the hivatkozottbiz line. The y value m starts at Lapteteje and only
        /// decreases. When vonalkell is set, frame rules run between saved tops (magtolberak) and
        /// bottoms.
        /// </summary>
        private void fejlecprint(int o)
        {
            double m, n, b2, magtolberak, w2, h, rn, BK, e, line;
            string pr = ba.pregyebszov;
            // A preset pregyebszov survives only when its first 14 characters (or fewer) equal the
            // fixed text. Anything else is cleared and replaced by pregyebszov_meghataroz, which
            // receives Melyikpeldany rather than o.
            if (pr.Length >= 14) pr = pr.Substring(0, 14);
            if (pr != strproc.unicode2String("7000720065006700790065006200730060007600430073007000440078")) ba.pregyebszov = "";
            if (ba.pregyebszov == "") ba.pregyebszov = pregyebszov_meghataroz(Melyikpeldany);
            if (ba.pregyebszov != "")
            {
                pdfb.LapkozepereszovegRajzol(ba.pregyebszov);
            }

            // Width and height come from LOGWIDTH and LOGHEIGHT multiplied by MmToPoints.
            // LOGLOCATION 0 centres the image between Balmargo and PageRightEdge, 1 puts it at
            // Balmargo, 2 aligns its right edge to PageRightEdge, and any other value leaves x at
            // 0. With Balmargo 6, PageRightEdge 206 and width 100, the centred x is 6 + (206 - 6 -
            // 100) / 2 = 56.
            if (felsokep != 0)
            {
                n = 0;
                w2 = Convert.ToInt32(uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "LOGWIDTH", 0)) * pdfb.MmToPoints;
                h = Convert.ToInt32(uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "LOGHEIGHT", 0)) * pdfb.MmToPoints;
                b2 = pdfb.Lapteteje + pdfb.Felsomargo - (5 * pdfb.MmToPoints);
                switch (uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "LOGLOCATION", 0))
                {
                    case 0:
                        n = pdfb.Balmargo + (pdfb.PageRightEdge - pdfb.Balmargo - w2) / 2;
                        break;
                    case 1:
                        n = pdfb.Balmargo;
                        break;
                    case 2:
                        n = pdfb.Balmargo + (pdfb.PageRightEdge - pdfb.Balmargo - w2);
                        break;
                }
                pdfb.DrawImageAt(n, b2, w2, h, felsokep, true);
            }
            // The lower image uses the same location rule with the ALSOLOG keys. Its y is Lapalja
            // - Alsomargo plus its own height plus 5 × MmToPoints, while the upper image sits at
            // Lapteteje + Felsomargo minus 5 × MmToPoints.
            if (alsokep != 0)
            {
                n = 0;
                w2 = Convert.ToInt32(uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "ALSOLOGWIDTH", 0)) * pdfb.MmToPoints;
                h = Convert.ToInt32(uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "ALSOLOGHEIGHT", 0)) * pdfb.MmToPoints;
                b2 = pdfb.Lapalja - pdfb.Alsomargo + h +(5 * pdfb.MmToPoints);
                switch (uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "ALSOLOGLOCATION", 0))
                {
                    case 0:
                        n = pdfb.Balmargo + (pdfb.PageRightEdge - pdfb.Balmargo - w2) / 2;
                        break;
                    case 1:
                        n = pdfb.Balmargo;
                        break;
                    case 2:
                        n = pdfb.Balmargo + (pdfb.PageRightEdge - pdfb.Balmargo - w2);
                        break;
                }
                pdfb.DrawImageAt(n, b2, w2, h, alsokep, false);
            }

            m = pdfb.Lapteteje;
            pdfb.Position = m;

            if (vonalkell)
            {
                pdfb.VizVonalrajzolPozicioba(m, pdfb.Lapbalszel, pdfb.PageRightEdge);
            }
            magtolberak = m;
            // Row template 1 first holds labels 1 and 2 in a 1/49/1/49 layout, whose widths add up
            // to 100, and is drawn at Lapteteje minus its height.
            pdfb.Rows[1].fontsize = 7; pdfb.Rows[1].fontstyle = 0;
            pdfb.Rows[1].oszlopokszama = 4;
            pdfb.Rows[1].tablaszelesseg = 100;
            pdfb.Rows[1].balmargo = 0;
            pdfb.Rows[1].oszlopokszama = 4;
            pdfb.Rows[1].szelesseg[0] = 1; pdfb.Rows[1].szelesseg[1] = 49; pdfb.Rows[1].szelesseg[2] = 1; pdfb.Rows[1].szelesseg[3] = 49;
            pdfb.Rows[1].adat[1] = uszovegek.uszovegek.Szoveg(1, ny, ba.dlllang);
            pdfb.Rows[1].adat[3] = uszovegek.uszovegek.Szoveg(2, ny, ba.dlllang);

            m = pdfb.Lapteteje - pdfb.TablazatSorMaxHeight(1);

            pdfb.Position = m;
            pdfb.TablazatSorRajzolDirekt(1);


            pdfb.Rows[1].fontsize = 9;
            // Each index pairs szall[i] on the left with vev[i] on the right. Pairs where both are
            // empty are skipped, so the padding draws nothing. Each row sits one single-line
            // height below m, then m drops by the full row height, so a cell that wraps pushes the
            // next pair down.
            for (int i = 0; i < szall.Count; i++)
            {
                String sz = szall[i], vv = vev[i];
                if (vv != null && sz != null && sz + vv.Trim() != "")
                {
                    pdfb.Rows[1].adat[1] = sz;
                    // An entry starting with the marker from vevoszalladatok loses those two
                    // characters and uses cell style 2. The else branch resets the style so it
                    // does not carry over to the next pair.
                    if (sz.Length > 1 && sz.Substring(0, 2) == UnicodeToAsciiShortcut.Asciitoshortcut("3011272B00140020004100540041"))
                    {
                        pdfb.Rows[1].adat[1] = sz.Substring(2);
                        pdfb.Rows[1].cfontsstyle[1] = 2;
                    }
                    else
                    {
                        pdfb.Rows[1].cfontsstyle[1] = 0;
                    }
                    pdfb.Rows[1].adat[3] = vv;
                    line = pdfb.TablazatSorMaxHeight(1);
                    e = pdfb.TablazatSorMaxHeightEgysor(1);
                    pdfb.Position = m - e;
                    pdfb.TablazatSorRajzolDirekt(1);
                    m -= line;
                    pdfb.Position = m;
                }
            }

            // Closes the frame of the two-column area: a rule just under m and vertical rules at
            // the left, right and centre down from magtolberak. magtolberak then marks the top of
            // the next framed band.
            if (vonalkell)
            {
                rn = m - 1;
                pdfb.VizVonalrajzolPozicioba(rn, pdfb.Lapbalszel, pdfb.PageRightEdge);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.Lapbalszel);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.PageRightEdge);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) / 2);
                magtolberak = m;
            }
            // After a 10-unit gap, b2 saves the y where both the row-2 lines (left 26 units) and
            // the title row start, so the title is drawn beside those lines rather than below
            // them.
            m -= 10;
            b2 = m;
            BK = 0;
            // These lines print only when eredetibiz is non-empty or teljdat is set. They are
            // label 25 (empty when eredetibiz is ""), then eredetibiz, then, unless besorolas is
            // 15, a fixed label with teljdat in a fixed date pattern. BK records a point just
            // under the last of them.
            if (eredetibiz != "" || ba.fejlec.teljdat != System.DateTime.MinValue)
            {
                pdfb.Rows[2].fontsize = 7; pdfb.Rows[2].fontstyle = 0;
                pdfb.Rows[2].oszlopokszama = 2;
                pdfb.Rows[2].szelesseg[0] = 1; pdfb.Rows[2].szelesseg[1] = 26;
                pdfb.Rows[2].adat[1] = eredetibiz != "" ? uszovegek.uszovegek.Szoveg(25, ny, ba.dlllang) : String.Empty;
                e = pdfb.TablazatSorMaxHeightEgysor(1);
                line = pdfb.TablazatSorMaxHeight(2);
                pdfb.Position = m - e + 10;
                pdfb.TablazatSorRajzolDirekt(2);
                m = m - line;
                pdfb.Position = m;
                pdfb.Rows[2].adat[1] = eredetibiz;
                e = pdfb.TablazatSorMaxHeightEgysor(1);
                line = pdfb.TablazatSorMaxHeight(2);
                pdfb.Position = m - e + 10;
                pdfb.TablazatSorRajzolDirekt(2);
                m = m - line;
                pdfb.Position = m;

                if (ba.biztip.bt.besorolas != 15) pdfb.Rows[2].adat[1] = strproc.unicode2String("460065006C00760074002000640061007400750075006D00610020") + ba.fejlec.teljdat.ToString(strproc.unicode2String("595900590059002E004D004D002E00640064"));
                e = pdfb.TablazatSorMaxHeightEgysor(1);
                line = pdfb.TablazatSorMaxHeight(2);
                pdfb.Position = m - e + (eredetibiz != "" ? 10 : 10);
                pdfb.TablazatSorRajzolDirekt(2);
                m = m - line;
                pdfb.Position = m;

                BK = m - 0.5;
            }
            m = b2;
            pdfb.Position = m;
            // Title row in a 1/26/46/25/1 layout. The empty first cell leaves room for the row-2
            // lines. Column 2 holds ba.biztip.bt.nev, plus lsep and idegennev when ny > 0. Column
            // 3 holds label 26 with bszamstr, or with a fixed text when ba.preview is set.
            pdfb.Rows[1].oszlopokszama = 5;
            pdfb.Rows[1].szelesseg[0] = 1;
            pdfb.Rows[1].szelesseg[1] = 26; pdfb.Rows[1].szelesseg[2] = 46; pdfb.Rows[1].szelesseg[3] = 25;
            pdfb.Rows[1].szelesseg[4] = 1;

            pdfb.Rows[1].cfontsize[1] = 8; pdfb.Rows[1].cfontsstyle[1] = 0;
            pdfb.Rows[1].cfontsize[2] = 13; pdfb.Rows[1].igazitas[2] = 1; pdfb.Rows[1].cfontsstyle[2] = 2;
            pdfb.Rows[1].cfontsize[3] = 11; pdfb.Rows[1].cfontsstyle[3] = 2; pdfb.Rows[1].igazitas[3] = 2;

            pdfb.Rows[1].adat[1] = "";
            pdfb.Rows[1].adat[2] = ba.biztip.bt.nev;
            if (ny > 0 && ba.biztip.bt.idegennev != "")
            {
                pdfb.Rows[1].adat[2] = pdfb.Rows[1].adat[2] + lsep + ba.biztip.bt.idegennev;
            }
            if (ba.preview) pdfb.Rows[1].adat[3] = uszovegek.uszovegek.Szoveg(26, ny, ba.dlllang) + strproc.unicode2String("7020006C00650076010161007300");
            else pdfb.Rows[1].adat[3] = (uszovegek.uszovegek.Szoveg(26, ny, ba.dlllang) + " " + ba.fejlec.bszamstr).Trim();
            e = pdfb.TablazatSorMaxHeightEgysor(1);
            line = pdfb.TablazatSorMaxHeight(1);
            pdfb.Position = m - e + 2;
            pdfb.TablazatSorRajzolDirekt(1);
            m -= line;

            m -= 10;
            pdfb.Position = m;

            // Continues below whichever is lower, the title row or the row-2 lines: when BK lies
            // below m, m moves to BK. For example, m 500 and BK 480 give 480; with vonalkell the
            // rule goes at 479 and the next band starts there.
            if (vonalkell)
            {
                rn = m - 1;
                if (BK > 0 && BK < m)
                {
                    rn = BK - 1;
                }
                pdfb.VizVonalrajzolPozicioba(rn, pdfb.Lapbalszel, pdfb.PageRightEdge);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.Lapbalszel);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.PageRightEdge);
                m = rn;
                magtolberak = m;
            }
            else
            {
                if (BK > 0 && BK < m)
                {
                    m = BK;
                }
            }
            pdfb.Position = m;



            // Four label/value pairs in eight columns of 1/24 each, adding up to 100. The labels
            // are 27; 28, or 45 for besorolas 15; 29, or 45 for besorolas 14, only when fizhat is
            // set; and 30 only when fizmodid > 0.
            pdfb.SorAlapraallit(1);
            pdfb.Rows[1].oszlopokszama = 8;
            pdfb.Rows[1].szelesseg[0] = 1;
            pdfb.Rows[1].szelesseg[1] = 24; pdfb.Rows[1].szelesseg[2] = 1; pdfb.Rows[1].szelesseg[3] = 24;
            pdfb.Rows[1].szelesseg[4] = 1; pdfb.Rows[1].szelesseg[5] = 24; pdfb.Rows[1].szelesseg[6] = 1; pdfb.Rows[1].szelesseg[7] = 24;
            pdfb.Rows[1].fontsize = 7;
            pdfb.Rows[1].adat[1] = uszovegek.uszovegek.Szoveg(27, ny, ba.dlllang);
            pdfb.Rows[1].adat[3] = uszovegek.uszovegek.Szoveg(28, ny, ba.dlllang);
            if (ba.biztip.bt.besorolas == 15) pdfb.Rows[1].adat[3] = uszovegek.uszovegek.Szoveg(45, ny, ba.dlllang);
            if (ba.fejlec.fizhat != System.DateTime.MinValue)
            {
                pdfb.Rows[1].adat[5] = uszovegek.uszovegek.Szoveg(29, ny, ba.dlllang);
                if (ba.biztip.bt.besorolas == 14) pdfb.Rows[1].adat[5] = uszovegek.uszovegek.Szoveg(45, ny, ba.dlllang);
            }
            else
            {
                pdfb.Rows[1].adat[5] = "";
            }
            if (ba.fejlec.fizmodid > 0)
            {
                pdfb.Rows[1].adat[7] = uszovegek.uszovegek.Szoveg(30, ny, ba.dlllang);
            }
            e = pdfb.TablazatSorMaxHeightEgysor(1);
            line = pdfb.TablazatSorMaxHeight(1);
            pdfb.Position = m - e;
            pdfb.TablazatSorRajzolDirekt(1);
            m -= line;

            pdfb.Position = m;
            // Value row at font size 11: bizkelt; teljdat for besorolas 15, otherwise afateljdat;
            // fizhat when set; and fiznev (plus lsep and idegennev when ny > 0) when fizmodid > 0.
            pdfb.Rows[1].fontsize = 11;

            pdfb.Rows[1].adat[1] = ba.fejlec.bizkelt.ToString(strproc.unicode2String("595900590059002E004D004D002E00640064"));
            if (ba.biztip.bt.besorolas == 15) pdfb.Rows[1].adat[3] = ba.fejlec.teljdat.ToString(strproc.unicode2String("595900590059002E004D004D002E00640064"));
            else pdfb.Rows[1].adat[3] = ba.fejlec.afateljdat.ToString(strproc.unicode2String("595900590059002E004D004D002E00640064"));
            if (ba.fejlec.fizhat != System.DateTime.MinValue)
            {
                pdfb.Rows[1].adat[5] = ba.fejlec.fizhat.ToString(strproc.unicode2String("595900590059002E004D004D002E00640064"));
            }
            else
            {
                pdfb.Rows[1].adat[5] = "";
            }


            if (ba.fejlec.fizmodid > 0)
            {
                pdfb.Rows[1].adat[7] = ba.fizmod.fz.fiznev;
                if (ny > 0 && ba.fizmod.idegennev != "")
                {
                    pdfb.Rows[1].adat[7] += lsep + ba.fizmod.idegennev;
                }
            }
            else
            {
                pdfb.Rows[1].adat[7] = "";
            }
            e = pdfb.TablazatSorMaxHeightEgysor(1);
            line = pdfb.TablazatSorMaxHeight(1);
            pdfb.Position = m - e;
            pdfb.TablazatSorRajzolDirekt(1);
            m -= line;

            m -= 10;
            pdfb.Position = m;
            // Vertical rules at the left, right, half and quarter positions. The three-quarter
            // rule is drawn only when fizhat is set.
            if (vonalkell)
            {
                rn = m - 1;
                pdfb.VizVonalrajzolPozicioba(rn, pdfb.Lapbalszel, pdfb.PageRightEdge);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.Lapbalszel);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.PageRightEdge);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) / 2);
                pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) / 4);
                if (ba.fejlec.fizhat != System.DateTime.MinValue)
                {
                    pdfb.FuggVonalrajzolPozicioba(magtolberak, rn, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) * 3 / 4);
                }
                m = rn;
            }

            pdfb.Position = m;

            // Only the first page of a copy gets the hivatkozottbiz line. ujbizoldal passes
            // sajatoldal, which is 2 or more on every later page.
            if (o == 1)
            {
                if (hivatkozottbiz.Trim() != "")
                {
                    pdfb.SorAlapraallit(2);
                    pdfb.Rows[2].oszlopokszama = 1;
                    pdfb.Rows[2].fontsize = 8;
                    pdfb.Rows[2].szelesseg[0] = 100;
                    pdfb.Rows[2].adat[0] = uszovegek.uszovegek.Szoveg(33, ny, ba.dlllang) + " " + hivatkozottbiz;
                    pdfb.Rows[2].igazitas[0] = 3;
                    e = pdfb.TablazatSorMaxHeightEgysor(2);
                    line = pdfb.TablazatSorMaxHeight(2);
                    pdfb.Position = m - e;
                    pdfb.TablazatSorRajzolDirekt(2);
                    m -= line;
                    pdfb.Position = m;
                }
            }
            // Leaves a 10-unit gap and stores the new y in pdfb.Position, where the callers
            // continue.
            m -= 10;
            pdfb.Position = m;
        }
        /// <summary>
        /// Prints each string of ls as one full-width row, starting at the current position. If a
        /// row would cross Alsomargo, a new page with its top block is started first. Each row is
        /// drawn one single-line height below n, then n drops by the full row height.
        /// </summary>
        private void megjprint(List<string> ls)
        {
            double n = pdfb.Position;
            double e, line;
            pdfb.SorAlapraallit(3);
            pdfb.Rows[3].oszlopokszama = 1;
            pdfb.Rows[3].fontsize = 8;
            pdfb.Rows[3].szelesseg[0] = 100;
            pdfb.Rows[3].igazitas[0] = 3;
            for (int i = 0; i < ls.Count; i++)
            {
                string l = ls[i];
                pdfb.Rows[3].adat[0] = l;
                e = pdfb.TablazatSorMaxHeightEgysor(3);
                line = pdfb.TablazatSorMaxHeight(3);
                if (n - line < pdfb.Alsomargo)
                {
                    ujbizoldal();
                    n = pdfb.Position;
                }
                pdfb.Position = n - e;
                pdfb.TablazatSorRajzolDirekt(3);
                n -= line;
            }

            pdfb.Position = n;
        }
        /// <summary>
        /// Page break inside a copy. Both counters rise, so BizVeglegesit later receives the right
        /// page range, and the top block is redrawn with the new page index.
        /// </summary>
        private void ujbizoldal()
        {
            sajatoldal++;
            osszoldal++;
            pdfb.Ujoldal();
            fejlecprint(sajatoldal);
        }
        /// <summary>
        /// Sets up row templates 3-5 for the line table. Widths always add up to 100, because each
        /// hidden column's width moves into column 2. With raktarkell off (8), termekkodkell off
        /// (11), RAKTARBESOROLAS 0 (13) and no engedmeny (9), column 2 grows from 17 to 58. Row 3
        /// gets labels in language 0, row 4 labels for ny, and data row 5 copies the widths and
        /// alignment of row 3.
        /// </summary>
        public void tetelenyomtat_tetelsorinit()
        {
            engivan = false;
            for (int i = 0; i < tt.Count; i++)
            {
                tteteladat belseg = tt[i];
                if (belseg.engedmeny != 0)
                {
                    engivan = true;
                }
            }
            pdfb.SorAlapraallit(3);
            pdfb.Rows[3].oszlopokszama = 10;
            pdfb.Rows[3].fontsize = 8;
            pdfb.Rows[3].szelesseg[2] = 17;
            if (raktarkell)
            {
                pdfb.Rows[3].szelesseg[0] = 8;
            }
            else
            {
                pdfb.Rows[3].szelesseg[0] = 0;
                pdfb.Rows[3].szelesseg[2] = pdfb.Rows[3].szelesseg[2] + 8;
            }
            if (termekkodkell)
            {
                pdfb.Rows[3].szelesseg[1] = 11;
            }
            else
            {
                pdfb.Rows[3].szelesseg[1] = 0;
                pdfb.Rows[3].szelesseg[2] = pdfb.Rows[3].szelesseg[2] + 11;
            }
            if (uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "RAKTARBESOROLAS", 0) == 0)
            {
                pdfb.Rows[3].szelesseg[3] = 0;
                pdfb.Rows[3].szelesseg[2] = pdfb.Rows[3].szelesseg[2] + 13;
            }
            else
            {
                pdfb.Rows[3].szelesseg[3] = 13;
            }
            pdfb.Rows[3].szelesseg[4] = 8;
            pdfb.Rows[3].szelesseg[5] = 6;
            if (engivan)
            {
                pdfb.Rows[3].szelesseg[6] = 9;
            }
            else
            {
                pdfb.Rows[3].szelesseg[6] = 0;
                pdfb.Rows[3].szelesseg[2] = pdfb.Rows[3].szelesseg[2] + 9;
            }
            pdfb.Rows[3].szelesseg[7] = 10;
            pdfb.Rows[3].szelesseg[8] = 6;
            pdfb.Rows[3].szelesseg[9] = 12;
            pdfb.Rows[3].igazitas[4] = 2;
            pdfb.Rows[3].igazitas[6] = 2;
            pdfb.Rows[3].igazitas[7] = 2;
            pdfb.Rows[3].igazitas[8] = 2;
            pdfb.Rows[3].igazitas[9] = 2;
            pdfb.Rows[3].adat[0] = uszovegek.uszovegek.Szoveg(3, 0, ba.dlllang);
            pdfb.Rows[3].adat[1] = uszovegek.uszovegek.Szoveg(4, 0, ba.dlllang);
            pdfb.Rows[3].adat[2] = uszovegek.uszovegek.Szoveg(5, 0, ba.dlllang);
            pdfb.Rows[3].adat[3] = uszovegek.uszovegek.Szoveg(6, 0, ba.dlllang);
            pdfb.Rows[3].adat[4] = uszovegek.uszovegek.Szoveg(7, 0, ba.dlllang);
            pdfb.Rows[3].adat[5] = uszovegek.uszovegek.Szoveg(8, 0, ba.dlllang);
            pdfb.Rows[3].adat[6] = strproc.FindStringParam(ba.altpar, "BESOROLAS", strproc.unicode2String("42006500730020006F01510000"));
            pdfb.Rows[3].adat[7] = strproc.unicode2String("4E0E00660020") + ba.artipus.artipnev;


            pdfb.Rows[3].adat[8] = uszovegek.uszovegek.Szoveg(13, 0, ba.dlllang);
            pdfb.Rows[3].adat[9] = uszovegek.uszovegek.Szoveg(11, 0, ba.dlllang);

            // Without arakis, columns 6-9 fold into column 2 and the row keeps only 6 columns.
            // With all of them shown, 9 + 10 + 6 + 12 = 37 units move into column 2.
            if (!arakis)
            {
                double b1 = 0;
                for (int i = 6; i < pdfb.Rows[3].oszlopokszama; i++)
                {
                    b1 += pdfb.Rows[3].szelesseg[i];
                }
                pdfb.Rows[3].szelesseg[2] += b1;
                pdfb.Rows[3].oszlopokszama = 6;
            }

            pdfb.SorAlapraallit(4);
            pdfb.Rows[4].oszlopokszama = pdfb.Rows[3].oszlopokszama;
            pdfb.Rows[4].fontsize = pdfb.Rows[3].fontsize;

            pdfb.SorAlapraallit(5);
            pdfb.Rows[5].oszlopokszama = pdfb.Rows[3].oszlopokszama;
            pdfb.Rows[5].fontsize = 9;
            for (int i = 0; i < pdfb.Rows[3].oszlopokszama; i++)
            {
                pdfb.Rows[3].cfontsstyle[i] = 2;
                pdfb.Rows[4].cfontsstyle[i] = 2;
                pdfb.Rows[4].szelesseg[i] = pdfb.Rows[3].szelesseg[i];
                pdfb.Rows[4].igazitas[i] = pdfb.Rows[3].igazitas[i];
                pdfb.Rows[5].cfontsstyle[i] = 0;
                pdfb.Rows[5].szelesseg[i] = pdfb.Rows[3].szelesseg[i];
                pdfb.Rows[5].igazitas[i] = pdfb.Rows[3].igazitas[i];
            }
            pdfb.Rows[4].adat[0] = uszovegek.uszovegek.NyelvSzoveg(3, ny, ba.dlllang);
            pdfb.Rows[4].adat[1] = uszovegek.uszovegek.NyelvSzoveg(4, ny, ba.dlllang);
            pdfb.Rows[4].adat[2] = uszovegek.uszovegek.NyelvSzoveg(5, ny, ba.dlllang);
            pdfb.Rows[4].adat[3] = uszovegek.uszovegek.NyelvSzoveg(6, ny, ba.dlllang);
            pdfb.Rows[4].adat[4] = uszovegek.uszovegek.NyelvSzoveg(7, ny, ba.dlllang);
            pdfb.Rows[4].adat[5] = uszovegek.uszovegek.NyelvSzoveg(8, ny, ba.dlllang);
            pdfb.Rows[4].adat[6] = uszovegek.uszovegek.NyelvSzoveg(12, ny, ba.dlllang);
            pdfb.Rows[4].adat[7] = uszovegek.uszovegek.NyelvSzoveg(9, ny, ba.dlllang) + " " + ba.artipus.idegennev;
            pdfb.Rows[4].adat[8] = uszovegek.uszovegek.NyelvSzoveg(13, ny, ba.dlllang);
            pdfb.Rows[4].adat[9] = uszovegek.uszovegek.NyelvSzoveg(11, ny, ba.dlllang);
            // fejlecmag counts both label rows even when ny is 0 and row 4 is never drawn, so the
            // page-break tests keep that much extra room.
            fejlecmag = pdfb.TablazatSorMaxHeight(3) + pdfb.TablazatSorMaxHeight(4);
        }
        /// <summary>
        /// Fills data row 5 from seg and measures sormag. It also measures the megjbiz line
        /// (megjmag) and the gysz line (gyariszammag) in row 6 without drawing them, then empties
        /// row 6. It must run before the page-break test in tetelenyomtat and before
        /// tetelenyomtat_tetmegjprint, which reads gyariszamstring.
        /// </summary>
        public void tetelenyomtat_teteladatkitolt()
        {
            megjmag = 0;
            gyariszammag = 0;
            szortimentmag = 0;
            gyariszamstring = "";
            szortistring = "";
            pdfb.Rows[5].adat[0] = seg.raktid;
            // A non-empty termekkid is shown; otherwise termekid is shown.
            if (seg.termekkid != "")
            {
                pdfb.Rows[5].adat[1] = seg.termekkid;
            }
            else
            {
                pdfb.Rows[5].adat[1] = seg.termekid.ToString();
            }
            pdfb.Rows[5].adat[2] = seg.termek.nev;
            if (ny > 0 && seg.termek.idegennev.Trim() != "")
            {
                pdfb.Rows[5].adat[2] = seg.termek.nev + lsep + seg.termek.idegennev;
            }


            string w2 = "";
            // RAKTARBESOROLAS 1 shows besorolas1 and 2 shows besorolas2; any other value leaves
            // column 3 empty.
            if (uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "RAKTARBESOROLAS", 1) == 1)
            {
                if (seg.termek.besorolas1 != null && seg.termek.besorolas1.Trim() != "")
                {
                    w2 = seg.termek.besorolas1;
                }
            }
            if (uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "RAKTARBESOROLAS", 1) == 2)
            {
                if (seg.termek.besorolas2 != null && seg.termek.besorolas2.Trim() != "")
                {
                    w2 = seg.termek.besorolas2;
                }
            }
            pdfb.Rows[5].adat[3] = w2;
            pdfb.Rows[5].adat[4] = string.Format(dbformat, seg.mennyiseg);
            pdfb.Rows[5].adat[5] = seg.kegysegadat.knev;
            if (ny > 0 && !string.IsNullOrEmpty(seg.kegysegadat.idegenknev))
            {
                pdfb.Rows[5].adat[5] += lsep + seg.kegysegadat.idegenknev;
            }
            // With arakis off, the price cells are not filled, matching the six columns left by
            // tetelenyomtat_tetelsorinit. The amount is mennyiseg × unit price × (1 + engedmeny /
            // 100), using nettoeladar when devizae is 0 and nettodevizaeladar otherwise. For
            // example, 3 × 12.5 with engedmeny 0 prints "37.50 ".
            if (arakis)
            {
                pdfb.Rows[5].adat[6] = string.Format("{0:#0.00} ", seg.engedmeny);
                pdfb.Rows[5].adat[8] = seg.afatipadat.afatipdat.afatetnev;
                if (ny > 0 && seg.afatipadat.idegentetnev.Trim() != "")
                {
                    pdfb.Rows[5].adat[8] = seg.afatipadat.afatipdat.afatetnev + lsep + seg.afatipadat.idegentetnev;
                }
                if (ba.fejlec.devizae == 0)
                {
                    pdfb.Rows[5].adat[7] = string.Format("{0:#0.00} ", seg.nettoeladar);
                    pdfb.Rows[5].adat[9] = string.Format("{0:#0.00} ", seg.mennyiseg * seg.nettoeladar * (1 + seg.engedmeny / 100));
                }
                else
                {
                    pdfb.Rows[5].adat[7] = string.Format("{0:#0.00} ", seg.nettodevizaeladar);
                    pdfb.Rows[5].adat[9] = string.Format("{0:#0.00} ", seg.mennyiseg * seg.nettodevizaeladar * (1 + seg.engedmeny / 100));
                }
            }
            else
            {
            }

            sormag = pdfb.TablazatSorMaxHeight(5);



            pdfb.SorAlapraallit(6);
            pdfb.Rows[6].oszlopokszama = 1; pdfb.Rows[6].fontsize = 7; pdfb.Rows[6].szelesseg[0] = 100; pdfb.Rows[6].igazitas[0] = 3;
            pdfb.Rows[6].adat[0] = "";
            if (seg.megjbiz != null && seg.megjbiz.Trim() != "")
            {
                pdfb.Rows[6].adat[0] = seg.megjbiz.Trim();
                megjmag = pdfb.TablazatSorMaxHeight(6);
            }


            pdfb.Rows[6].adat[0] = "";
            w2 = "";
            // Builds the KATMEGJ2 text (or a fixed default), then lsep and text 14 when ny > 0,
            // then a fixed separator, then every gysz entry followed by ", ". The final ", " is
            // cut, so entries A1 and B2 end the line with "A1, B2".
            if (seg.gysz.Count > 0)
            {
                gyariszamstring = strproc.FindStringParam(ba.altpar, "KATMEGJ2", strproc.unicode2String("470079006100720020007300730007A"));
                if (ny > 0) w2 = uszovegek.uszovegek.NyelvSzoveg(14, ny, ba.dlllang);
                if (w2.Trim() != "") gyariszamstring = gyariszamstring + lsep + w2;
                gyariszamstring += strproc.unicode2String("200010");

                for (int k = 0; k < seg.gysz.Count; k++)
                {
                    gyariszamstring = gyariszamstring + seg.gysz[k] + ", ";
                }
                gyariszamstring = gyariszamstring.Substring(0, gyariszamstring.Length - 2);

                pdfb.Rows[6].adat[0] = gyariszamstring;
                gyariszammag = pdfb.TablazatSorMaxHeight(6);
            }
            pdfb.Rows[6].adat[0] = "";
            w2 = "";
        }
        /// <summary>
        /// Draws the label rows starting 1 unit below the current position: row 3 always, row 4
        /// only when ny &gt; 0. It then underlines the row 3 cells and leaves pos below the labels,
        /// where the first data row goes.
        /// </summary>
        public void tetelenyomtat_tetelfejlecprint()
        {
            pos = pdfb.Position - 1;
            pdfb.Position = pos;
            p_ = pdfb.TablazatSorMaxHeightEgysor(3);
            m_ = pdfb.TablazatSorMaxHeight(3);
            pdfb.Position = pos - p_;
            pdfb.TablazatSorRajzolDirekt(3);
            pos -= m_;
            if (ny > 0)
            {
                p_ = pdfb.TablazatSorMaxHeightEgysor(4);
                m_ = pdfb.TablazatSorMaxHeight(4);
                pdfb.Position = pos - p_;
                pdfb.TablazatSorRajzolDirekt(4);
                pos -= m_;
            }
            pdfb.Position = pos;
            pdfb.CellakatAlahuz(3);
        }
        /// <summary>
        /// Draws under the data row, in this order, the megjbiz text, the gysz line and
        /// szortistring, each only when non-empty. pos moves down by each row's height.
        /// </summary>
        public void tetelenyomtat_tetmegjprint()
        {
            pos = pdfb.Position;
            if (seg.megjbiz != null && seg.megjbiz.Trim() != "")
            {
                pdfb.Rows[6].adat[0] = seg.megjbiz.Trim();
                p_ = pdfb.TablazatSorMaxHeightEgysor(6);
                m_ = pdfb.TablazatSorMaxHeight(6);
                pdfb.Position = pos - p_;
                pdfb.TablazatSorRajzolDirekt(6);
                pos -= m_;
            }
            if (gyariszamstring != null && gyariszamstring.Trim() != "")
            {
                pdfb.Rows[6].adat[0] = gyariszamstring;
                p_ = pdfb.TablazatSorMaxHeightEgysor(6);
                m_ = pdfb.TablazatSorMaxHeight(6);
                pdfb.Position = pos - p_;
                pdfb.TablazatSorRajzolDirekt(6);
                pos -= m_;
            }
            if (szortistring != null && szortistring.Trim() != "")
            {
                pdfb.Rows[6].adat[0] = szortistring;
                p_ = pdfb.TablazatSorMaxHeightEgysor(6);
                m_ = pdfb.TablazatSorMaxHeight(6);
                pdfb.Position = pos - p_;
                pdfb.TablazatSorRajzolDirekt(6);
                pos -= m_;
            }
            pdfb.Position = pos;
        }
        /// <summary>
        /// Adds rows for each entry of ba.eloleg.szamlak, one per afafelbont rate. Column 2 shows
        /// the entry's name (idegenhivbiznev first when ny &gt; 0), bszamstr and afateljdat, and
        /// repeats on every rate row of that entry. Column 8 shows the rate name, and column 9 the
        /// negated net value, using DevNettoErtek when devizae &gt; 0. Columns 3 and 4 are folded
        /// into 2, and row 5 keeps those widths until tetelenyomtat_tetelsorinit resets it.
        /// </summary>
        private bool Elolegnyomtat()
        {
            bool bolOK = true;
            if (ba.eloleg.szamlak.Count > 0)
            {
                String l = String.Empty;
                
                pdfb.Rows[5].szelesseg[2] += pdfb.Rows[5].szelesseg[3];
                pdfb.Rows[5].szelesseg[2] += pdfb.Rows[5].szelesseg[4];
                pdfb.Rows[5].szelesseg[3] = 0;
                pdfb.Rows[5].szelesseg[4] = 0;
                foreach (thivarcpenzadat ciklus in ba.eloleg.szamlak)
                {
                    for (int i = 0; i < pdfb.Rows[5].oszlopokszama; i++) pdfb.Rows[5].adat[i] = string.Empty;
                    l = ciklus.hivbiznev;
                    if (ny > 0 && !string.IsNullOrEmpty(ciklus.idegenhivbiznev.Trim()))
                        l = ciklus.idegenhivbiznev + lsep + ciklus.hivbiznev;
                    l = l + " " + ciklus.bszamstr + ", " + ciklus.afateljdat.ToString("yyyy.MM.dd.");
                    pdfb.Rows[5].adat[2] = l;

                    for (int i = 0; i < ciklus.afafelbont.Count; i++)
                    {
                        pdfb.Rows[5].adat[8] = ciklus.afafelbont.Afanev(i);
                        if (ny > 0 && !string.IsNullOrEmpty(ciklus.afafelbont.Afaidegennev(i)))
                        {
                            pdfb.Rows[5].adat[8] = ciklus.afafelbont.Afaidegennev(i) + lsep + ciklus.afafelbont.Afanev(i);
                        }

                        if(ba.fejlec.devizae>0)
                        {
                            pdfb.Rows[5].adat[9] = string.Format("{0:#0.00} ", -1 * ciklus.afafelbont.DevNettoErtek(i));
                        } else
                        {
                            pdfb.Rows[5].adat[9] = string.Format("{0:#0.00} ", -1 * ciklus.afafelbont.NettoErtek(i));
                        }

                        sormag = pdfb.TablazatSorMaxHeight(5);
                        // Same page-break rule as the data rows: underline the table, start a new
                        // page with its top block, then repeat the label rows.
                        if (pdfb.Position -(sormag + 1.5) < pdfb.Alsomargo)
                        {
                            pdfb.CellakatAlahuz(3);
                            ujbizoldal();
                            tetelenyomtat_tetelfejlecprint();
                        }
                        p_ = sormag;
                        pdfb.Position = pos - p_;
                        pdfb.TablazatSorRajzolDirekt(5);
                        pos -= sormag;
                        pdfb.Position = pos;
                    }
                }
            }
            return bolOK;
        }

        /// <summary>
        /// Prints the line table. The first line is measured up front, so the labels never stand
        /// alone at a page foot: if labels, that line and its extra lines don't fit above
        /// Alsomargo, a new page starts. Each line then repeats the test with 1.5 to spare, closing
        /// the table and repeating the labels on a new page when needed. The eloleg rows follow,
        /// then the closing underline. With tt empty, nothing is drawn.
        /// </summary>
        private bool tetelenyomtat()
        {
            bool bolOK = true;
            pos = pdfb.Position;
            tetelenyomtat_tetelsorinit();
            if (tt.Count > 0)
            {
                // elso tepmlatsor kitoltese es magassagnak a kiszamitasa
                seg = tt[0];
                tetelenyomtat_teteladatkitolt();
                if (pdfb.Position - (fejlecmag + sormag + megjmag + gyariszammag + szortimentmag) < pdfb.Alsomargo)
                {
                    ujbizoldal();
                    pos = pdfb.Position;
                }

                tetelenyomtat_tetelfejlecprint();


                for (int i = 0; i < tt.Count; i++)
                {
                    seg = tt[i];
                    tetelenyomtat_teteladatkitolt();
                    // The test includes fejlecmag for every line, not only the first, so a page
                    // ends earlier than the data rows alone would need.
                    if (pdfb.Position - (fejlecmag + sormag + megjmag + gyariszammag + szortimentmag + 1.5) < pdfb.Alsomargo)
                    {
                        pdfb.CellakatAlahuz(3);
                        ujbizoldal();
                        tetelenyomtat_tetelfejlecprint();
                    }
                    p_ = pdfb.TablazatSorMaxHeightEgysor(5);
                    pdfb.Position = pos - p_;
                    pdfb.TablazatSorRajzolDirekt(5);
                    // The row is placed by its single-line height but pos moves by sormag;
                    // tetelenyomtat_tetmegjprint continues from the new pos.
                    pos -= sormag;
                    pdfb.Position = pos;
                    tetelenyomtat_tetmegjprint();
                }
                Elolegnyomtat();

                pdfb.CellakatAlahuz(3);

            }
            return bolOK;
        }
        /// <summary>
        /// Returns afatipadat.idegennev of the last line in ba.tetelek whose afatipid equals id, or
        /// "" when no line matches.
        /// </summary>
        public string afanyomtat_afatipidegennev(int id)
        {
            string segw = "";
            tteteladat seg;
            for (int i = 0; i < ba.tetelek.Count; i++)
            {
                seg = ba.tetelek[i];
                if (seg.afatipid == id)
                {
                    segw = seg.afatipadat.idegennev;
                }
            }
            return segw;
        }
        /// <summary>
        /// Sums over ba.tetelek rather than tt. For example, 2 units with nettotomeg 1.5 and 4
        /// units with 0.25 give nw = 3 + 1 = 4.
        /// </summary>
        public void afanyomtat_logisztikaiadatokszamol()
        {
            nw = 0;
            gw = 0;
            terf = 0;
            pack = 0;
            tteteladat seg;
            for (int i = 0; i < ba.tetelek.Count; i++)
            {
                seg = ba.tetelek[i];
                nw += seg.kegysegadat.nettotomeg * seg.mennyiseg;
                gw += seg.kegysegadat.bruttotomeg * seg.mennyiseg;
                terf += seg.kegysegadat.terfogat * seg.mennyiseg;
                pack += seg.kegysegadat.pack * seg.mennyiseg;
            }
        }

        /// <summary>
        /// Runs the closing block in two modes over the same sequence of rows. With csak true
        /// nothing is drawn: kellmeg adds each row height plus the gaps the drawing mode uses, and
        /// w_ takes the widest first-column text, capped at 40. With csak false the rows are drawn
        /// from pos downward using that w_. afanyomtat calls true, then false; each constant added
        /// to kellmeg must match the drawing branch, or the page-break test and bottom placement
        /// drift.
        /// </summary>
        public bool afanyomtat_szamolgatok(bool csak)
        {
            bool bolOK;
            int i;
            string w2 = string.Empty;
            bolOK = false;
            kellmeg = 0;
            no = 0;
            bo = 0;
            ao = 0;
            tol = 0;
            double magsor = 0;
            double magtolberak;
            
            if (arakis)
            {
                // afabomtas nyomtatasa
                if (ba.afabont.Count > 0)
                {
                    // afabontas tabla fejlecenek beallitasa
                    pdfb.SorAlapraallit(6);
                    pdfb.Rows[6].oszlopokszama = 4;
                    pdfb.Rows[6].fontsize = 9;
                    pdfb.Rows[6].szelesseg[1] = 18; pdfb.Rows[6].szelesseg[2] = 24; pdfb.Rows[6].szelesseg[3] = 18;
                    // w_ is 0 on the measuring pass, so that pass uses a 40/18/24/18 layout adding
                    // up to 100. On the drawing pass, column 0 takes w_ and JobbraIgazit returns
                    // the shift tol, which is applied to every row of this table.
                    if (w_ == 0)
                    {
                        pdfb.Rows[6].szelesseg[0] = 40;
                        pdfb.Rows[6].balmargo = 0; pdfb.Rows[6].tablaszelesseg = 100;
                    }
                    else
                    {
                        pdfb.Rows[6].szelesseg[0] = w_;
                        tol = pdfb.JobbraIgazit(6);
                    }

                    pdfb.Rows[6].igazitas[0] = 2; pdfb.Rows[6].igazitas[1] = 2; pdfb.Rows[6].igazitas[2] = 2; pdfb.Rows[6].igazitas[3] = 2;
                    pdfb.Rows[6].adat[0] = uszovegek.uszovegek.Szoveg(13, ny, ba.dlllang);
                    if (csak)
                    {
                        w_ = Math.Max(w_, pdfb.SzovegSzelesseg(6,1,pdfb.Rows[6].adat[0]));
                    }
                    pdfb.Rows[6].adat[1] = uszovegek.uszovegek.Szoveg(17, ny, ba.dlllang);
                    pdfb.Rows[6].adat[2] = uszovegek.uszovegek.Szoveg(18, ny, ba.dlllang);
                    pdfb.Rows[6].adat[3] = uszovegek.uszovegek.Szoveg(19, ny, ba.dlllang);
                    
                    if (!csak)
                    {
                        // kinyomtatom a fejlecet
                        p_ = pdfb.TablazatSorMaxHeightEgysor(6);
                        m_ = pdfb.TablazatSorMaxHeight(6);
                        pdfb.Position = pos - p_;
                        pdfb.TablazatSorRajzolDirekt_PluszEltol(6, tol);
                        pos -= m_;
                        pdfb.Position = pos;
                        pdfb.CellakatAlahuz_PluszEltol(6,tol);
                        pos = pdfb.Position;
                    }
                    else
                    {
                        // kiszamoljuk az ossz allomast
                        m_ = pdfb.TablazatSorMaxHeight(6);
                        kellmeg = kellmeg + m_ + 1.5;
                    }

                    // afakulcsok listazasa
                    for (i = 0; i < ba.afabont.Count; i++)
                    {
                        pdfb.Rows[6].adat[0] = ba.afabont.Afanev(i);
                        if (ny > 0)
                        {
                            w2 = afanyomtat_afatipidegennev(ba.afabont.Afakey(i));
                        }
                        if (ny > 0 && w2.Trim() != "")
                        {
                            pdfb.Rows[6].adat[0] = pdfb.Rows[6].adat[0] + lsep + w2;
                        }
                        if (csak)
                        {
                            w_ = Math.Max(w_,pdfb.SzovegSzelesseg(6,1,pdfb.Rows[6].adat[0]));
                        }
                        string segdev = "";
                        // For Belföldi documents with devizae > 0, the afa cell also shows
                        // AfaErtek in numberformat between fixed texts, and magsor sums these
                        // values for the total row.
                        if (ba.fejlec.eutip == torzsadatok.eu_tipus.Belföldi && ba.fejlec.devizae > 0)
                        {
                            segdev = strproc.unicode2String("2800") + string.Format(numberformat, ba.afabont.AfaErtek(i)) + "c";
                        }
                        // devizae 0 shows NettoErtek, AfaErtek and BruttoErtek; any other value
                        // shows the Dev values. no, ao and bo add up whichever set is shown, so
                        // rows of 100/27/127 and 200/54/254 give totals of 300/81/381.
                        if (ba.fejlec.devizae == 0)
                        {
                            pdfb.Rows[6].adat[1] = string.Format(numberformat, ba.afabont.NettoErtek(i));
                            pdfb.Rows[6].adat[2] = string.Format(numberformat, ba.afabont.AfaErtek(i));
                            pdfb.Rows[6].adat[3] = string.Format(numberformat, ba.afabont.BruttoErtek(i));
                            no += ba.afabont.NettoErtek(i);
                            ao += ba.afabont.AfaErtek(i);
                            bo += ba.afabont.BruttoErtek(i);
                        }
                        else
                        {
                            pdfb.Rows[6].adat[1] = string.Format(numberformat, ba.afabont.DevNettoErtek(i));
                            pdfb.Rows[6].adat[2] = string.Format(numberformat, ba.afabont.DevAfaErtek(i)) + segdev;
                            pdfb.Rows[6].adat[3] = string.Format(numberformat, ba.afabont.DevBruttoErtek(i));
                            magsor += ba.afabont.AfaErtek(i);
                            no += ba.afabont.DevNettoErtek(i);
                            ao += ba.afabont.DevAfaErtek(i);
                            bo += ba.afabont.DevBruttoErtek(i);
                        }


                        if (!csak)
                        {
                            p_ = pdfb.TablazatSorMaxHeightEgysor(6);
                            m_ = pdfb.TablazatSorMaxHeight(6);
                            pdfb.Position = pos - p_;
                            pdfb.TablazatSorRajzolDirekt_PluszEltol(6, tol);
                            pos -= m_;
                            pdfb.Position = pos;
                        }
                        else
                        {
                            m_ = pdfb.TablazatSorMaxHeight(6);
                            kellmeg += m_;
                        }
                    }

                    if (csak)
                    {
                        // The measured width never exceeds 40.
                        w_ = Math.Min(w_, 40);
                    }

                    String segamegdev = "";
                    if (ba.fejlec.eutip == torzsadatok.eu_tipus.Belföldi && ba.fejlec.devizae > 0)
                    {
                        segamegdev = strproc.unicode2String("2800") + string.Format(numberformat, magsor) + "c";
                    }
                    pdfb.Rows[6].adat[0] = "";
                    pdfb.Rows[6].adat[1] = string.Format(numberformat, no);
                    pdfb.Rows[6].adat[2] = string.Format(numberformat, ao) + segamegdev;
                    pdfb.Rows[6].adat[3] = string.Format(numberformat, bo);
                    // Total row: the cells are underlined first, then the sums are drawn, then a
                    // 5-unit gap follows. The measuring branch counts this as m_ + 6.5.
                    if (!csak)
                    {
                        pdfb.CellakatAlahuz_PluszEltol(6, tol);
                        pos = pdfb.Position;
                        p_ = pdfb.TablazatSorMaxHeightEgysor(6);
                        m_ = pdfb.TablazatSorMaxHeight(6);
                        pdfb.Position = pos - p_;
                        pdfb.TablazatSorRajzolDirekt_PluszEltol(6, tol);
                        pos -= m_ + 5;
                        pdfb.Position = pos;
                    }
                    else
                    {
                        m_ = pdfb.TablazatSorMaxHeight(6);
                        kellmeg = kellmeg + m_ + 6.5;
                    }
                }
            }
            
            // When teljdat is earlier than the fixed date in the condition and eutip is
            // Kozossegen_kivuliAFA_33, an extra fixed note line is added.
            if (ba.fejlec.teljdat < new System.DateTime(2013, 1, 1) && ba.fejlec.eutip == torzsadatok.eu_tipus.Kozossegen_kivuliAFA_33)
            {
                // csoportosan adozas
                pdfb.SorAlapraallit(7);
                pdfb.Rows[7].oszlopokszama = 1; pdfb.Rows[7].fontsize = 7; pdfb.Rows[7].szelesseg[0] = 100; pdfb.Rows[7].igazitas[0] = 2;
                pdfb.Rows[7].adat[0] = strproc.unicode2String("67004100700063007300F30072006F007A00E1007300200043007300F6006D00F600720074006F006B02510065006C006C016100E1006700200061007A0020004100660064006F006F002000540076002E002000320033002E17A8002000360066002900");
                if (!csak)
                {
                    p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    pdfb.Position = pos - p_;
                    pdfb.TablazatSorRajzolDirekt(7);
                    pos -= m_;
                    pdfb.Position = pos;
                }
                else
                {
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    kellmeg += m_;
                }
            }


            // Total line at font 12, style 3: label 20 with bruttovegosszeg when devizae is 0,
            // otherwise devizabruttovegosszeg and devrovnev, placed between fixed texts. In
            // drawing mode a thick rule as wide as the text (fsz from SzovegSzelesseg_mm) ends at
            // PageRightEdge; the measuring mode counts this as m_ + 2.5.
            if (arakis)
            {
                // osszesen - penznem
                pdfb.SorAlapraallit(7);
                pdfb.Rows[7].oszlopokszama = 1; pdfb.Rows[7].fontsize = 12; pdfb.Rows[7].szelesseg[0] = 100; pdfb.Rows[7].igazitas[0] = 2; pdfb.Rows[7].fontstyle = 3;
                pdfb.Rows[7].adat[0] = uszovegek.uszovegek.Szoveg(20, ny, ba.dlllang);

                if (ba.fejlec.devizae == 0)
                {
                    pdfb.Rows[7].adat[0] = pdfb.Rows[7].adat[0] + strproc.unicode2String("30001073002000640300002800") + string.Format(numberformat, ba.fejlec.bruttovegosszeg) + strproc.unicode2String("290017A8");
                }
                else
                {
                    pdfb.Rows[7].adat[0] = pdfb.Rows[7].adat[0] + strproc.unicode2String("30001073002000640300002800") + string.Format(numberformat, ba.fejlec.devizabruttovegosszeg) + " " + ba.fejlec.devrovnev;
                }

                if (!csak)
                {
                    p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    pdfb.Position = pos - p_;
                    pdfb.TablazatSorRajzolDirekt(7);
                    pos -= m_;
                    pdfb.Position = pos;
                    fsz = pdfb.SzovegSzelesseg_mm(7, 1, pdfb.Rows[7].adat[0]);
                    pos -= 1;
                    pdfb.VastagVizVonalrajzolPozicioba(pos, pdfb.PageRightEdge - fsz, pdfb.PageRightEdge);
                    pos -= 1.5;
                    pdfb.Position = pos;
                }
                else
                {
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    kellmeg = kellmeg + m_ + 2.5;
                }
                // Second line at font 8. When devizae is 0 it holds uszovegek.betusszam and filler
                // of bruttovegosszeg; otherwise fixed texts with ba.bank.rnev, devrovnev and
                // arfolyam in numberformat.
                pdfb.SorAlapraallit(7);
                pdfb.Rows[7].oszlopokszama = 1; pdfb.Rows[7].fontsize = 8; pdfb.Rows[7].szelesseg[0] = 100; pdfb.Rows[7].igazitas[0] = 2;
                if (ba.fejlec.devizae == 0)
                {
                    pdfb.Rows[7].adat[0] = uszovegek.uszovegek.betusszam(ba.fejlec.bruttovegosszeg) + " " + uszovegek.uszovegek.filler(ba.fejlec.bruttovegosszeg);
                }
                else
                {
                    pdfb.Rows[7].adat[0] = strproc.unicode2String("660069007A0065007400E9007300200063007300650072006501510000") + ba.bank.rnev + strproc.unicode2String("4000DA004000B300200065006C0073007A00E1006D006F006300760061006C007400E16200F30020006100720061006E0079006100200061007A002000340034003300200056002E") + ba.fejlec.devrovnev + " " + string.Format(numberformat, ba.fejlec.arfolyam);
                }
                if (!csak)
                {
                    p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    pdfb.Position = pos - p_;
                    pdfb.TablazatSorRajzolDirekt(7);
                    pos -= m_;
                    pdfb.Position = pos;
                }
                else
                {
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    kellmeg += m_;
                }
            }

            // Printed only with logisztika 1 and at least one positive sum; a sum of 0 leaves its
            // cell empty. With vonalkell the row gets a rule 1 above it, a rule 1.5 below it, a
            // further 0.5 gap and five vertical rules, which is the 3 extra units counted in
            // measuring mode.
            if (logisztika == 1)
            {
                // tabla kiolvasasa
                afanyomtat_logisztikaiadatokszamol();

                if ((nw > 0 || gw > 0 || terf > 0 || pack > 0))
                {
                    pdfb.SorAlapraallit(7);
                    pdfb.Rows[7].oszlopokszama = 8; pdfb.Rows[7].fontsize = 8;
                    pdfb.Rows[7].szelesseg[0] = 1;
                    pdfb.Rows[7].szelesseg[1] = 24;  pdfb.Rows[7].szelesseg[2] = 1; pdfb.Rows[7].szelesseg[3] = 24;
                    pdfb.Rows[7].szelesseg[4] = 1; pdfb.Rows[7].szelesseg[5] = 24; 
                    pdfb.Rows[7].szelesseg[6] = 1; pdfb.Rows[7].szelesseg[7] = 24; 
                    pdfb.Rows[7].adat[0] = " "; pdfb.Rows[7].adat[2] = " "; pdfb.Rows[7].adat[4] = " "; pdfb.Rows[7].adat[6] = " "; 
                    if (nw>0) pdfb.Rows[7].adat[1] = " " + uszovegek.uszovegek.Szoveg(41, ny, ba.dlllang) + string.Format(numberformat,nw);
                    if (gw > 0) pdfb.Rows[7].adat[3] = " " + uszovegek.uszovegek.Szoveg(42, ny, ba.dlllang) + string.Format(numberformat, gw);
                    if (terf > 0) pdfb.Rows[7].adat[5] = " " + uszovegek.uszovegek.Szoveg(43, ny, ba.dlllang) + string.Format(numberformat, terf);
                    if (pack > 0) pdfb.Rows[7].adat[7] = " " + uszovegek.uszovegek.Szoveg(44, ny, ba.dlllang) + string.Format(numberformat, pack);
                    if (!csak)
                    {
                        double bk = 0;
                        if (vonalkell)
                        {
                            pos = pdfb.Position - 1;
                            bk = pos;
                            pdfb.VizVonalrajzolPozicioba(pos, pdfb.Lapbalszel, pdfb.PageRightEdge);
                            pdfb.Position = pos;
                        }
                        p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                        m_ = pdfb.TablazatSorMaxHeight(7);
                        pdfb.Position = pos - p_;
                        pdfb.TablazatSorRajzolDirekt(7);
                        pos -= m_;
                        pdfb.Position = pos;
                        if (vonalkell)
                        {
                            pos = pdfb.Position - 1.5;
                            double vt = pos;
                            pdfb.VizVonalrajzolPozicioba(pos, pdfb.Lapbalszel, pdfb.PageRightEdge);
                            pos -= 0.5;
                            pdfb.FuggVonalrajzolPozicioba(bk, vt, pdfb.Lapbalszel);
                            pdfb.FuggVonalrajzolPozicioba(bk, vt, pdfb.PageRightEdge);
                            pdfb.FuggVonalrajzolPozicioba(bk, vt, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) / 2);
                            pdfb.FuggVonalrajzolPozicioba(bk, vt, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) / 4);
                            pdfb.FuggVonalrajzolPozicioba(bk, vt, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) * 3 / 4);
                            pdfb.Position = pos;
                        }
                    }
                    else
                    {
                        m_ = pdfb.TablazatSorMaxHeight(7);
                        kellmeg += m_;
                        if (vonalkell)
                        {
                            kellmeg = kellmeg + 3;
                        }
                    }
                }
            }

            // megjegyzes
            pdfb.SorAlapraallit(7);
            pdfb.Rows[7].oszlopokszama = 1; pdfb.Rows[7].fontsize = 8; pdfb.Rows[7].szelesseg[0] = 100; pdfb.Rows[7].igazitas[0] = 1;

            // The bs.kozlemeny text, then the fz.kozlemeny text, each printed only when non-blank.
            // When ny > 0 and a foreign text exists, the foreign text comes first, followed by
            // lsep.
            if (ba.biztip.bs.kozlemeny != null && ba.biztip.bs.kozlemeny.Trim() != "")
            {
                w2 = ba.biztip.bs.kozlemeny;
                if (ny > 0 && ba.biztip.bs.idegenkozlemeny.Trim() != "")
                {
                    w2 = ba.biztip.bs.idegenkozlemeny + lsep + w2;
                }
                pdfb.Rows[7].adat[0] = w2;
                if (!csak)
                {
                    p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    pdfb.Position = pos - p_;
                    pdfb.TablazatSorRajzolDirekt(7);
                    pos -= m_;
                    pdfb.Position = pos;
                }
                else
                {
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    kellmeg += m_;
                }
            }
            if (ba.fizmod.fz.kozlemeny != null && ba.fizmod.fz.kozlemeny.Trim() != "")
            {
                w2 = ba.fizmod.fz.kozlemeny;
                if (ny > 0 && ba.fizmod.idegenkozlemeny.Trim() != "")
                {
                    w2 = ba.fizmod.idegenkozlemeny + lsep + w2;
                }
                pdfb.Rows[7].adat[0] = w2;
                if (!csak)
                {
                    p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    pdfb.Position = pos - p_;
                    pdfb.TablazatSorRajzolDirekt(7);
                    pos -= m_;
                    pdfb.Position = pos;
                }
                else
                {
                    m_ = pdfb.TablazatSorMaxHeight(7);
                    kellmeg += m_;
                }
            }

            // After this fixed text, magsor is reused as the y of the next rule. The drawing
            // branch later runs vertical rules from that y down to the rule under row 8.
            pdfb.SorAlapraallit(7);
            pdfb.Rows[7].oszlopokszama = 1; pdfb.Rows[7].fontsize = 6; pdfb.Rows[7].szelesseg[0] = 100; pdfb.Rows[7].igazitas[0] = 1;
            pdfb.Rows[7].adat[0] = strproc.unicode2String("32004700290020017101510020006100200073007A00E1006D0006F00730020006300740061006700E10073006F0006B0007900E1007300610020006700E90070006900270073007A0076006501610007A00EA007300730065006C0020006100200006E00730063006800650020014200FC00640061007000650073007400210032");
            if (!csak)
            {
                p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                m_ = pdfb.TablazatSorMaxHeight(7);
                pdfb.Position = pos - p_;
                pdfb.TablazatSorRajzolDirekt(7);
                pos -= m_;
                pdfb.Position = pos;
                pos--;
                magsor = pos;
                pdfb.VizVonalrajzolPozicioba(pos, pdfb.Lapbalszel, pdfb.PageRightEdge);
                pos -= 0.5;
                pdfb.Position = pos;
            }
            else
            {
                
                m_ = pdfb.TablazatSorMaxHeight(7);
                kellmeg = kellmeg + m_ + 1.5;
            }
            // Row 8 uses labels 1 and 2 in the same 1/49/1/49 layout as the top block, drawn 1
            // unit higher. Then Soremeles(3), a rule and three vertical rules up to magsor frame
            // it; measuring mode counts this as m_ + 4.5.
            pdfb.SorAlapraallit(8);
            pdfb.Rows[8].oszlopokszama = 4;
            pdfb.Rows[8].fontsize = 7;

            pdfb.Rows[8].szelesseg[0] = 1; pdfb.Rows[8].szelesseg[1] = 49; pdfb.Rows[8].szelesseg[2] = 1; pdfb.Rows[8].szelesseg[3] = 49;
            pdfb.Rows[8].adat[1] = uszovegek.uszovegek.Szoveg(1, ny, ba.dlllang);
            pdfb.Rows[8].adat[3] = uszovegek.uszovegek.Szoveg(2, ny, ba.dlllang);
            if (!csak)
            {
                p_ = pdfb.TablazatSorMaxHeightEgysor(8);
                m_ = pdfb.TablazatSorMaxHeight(8);
                pdfb.Position = pos - p_+1;
                pdfb.TablazatSorRajzolDirekt(8);
                pos -= m_;
                pdfb.Soremeles(3);
                pos = pdfb.Position;
                pos--;
                pdfb.VizVonalrajzolPozicioba(pos, pdfb.Lapbalszel, pdfb.PageRightEdge);
                magtolberak = pos;
                pos -= 0.5;
                pdfb.Position = pos;
                pdfb.FuggVonalrajzolPozicioba(magsor, magtolberak, pdfb.Lapbalszel);
                pdfb.FuggVonalrajzolPozicioba(magsor, magtolberak, pdfb.PageRightEdge);
                pdfb.FuggVonalrajzolPozicioba(magsor, magtolberak, pdfb.Lapbalszel + (pdfb.PageRightEdge - pdfb.Lapbalszel) / 2);
            }
            else
            {
                m_ = pdfb.TablazatSorMaxHeight(8);
                kellmeg = kellmeg + m_ +  4.5;
            }

            // Last fixed text, raised by 0.8. pos ends below it, which marks the end of the block.
            pdfb.SorAlapraallit(7);
            pdfb.Rows[7].oszlopokszama = 1; pdfb.Rows[7].fontsize = 6; pdfb.Rows[7].szelesseg[0] = 100; pdfb.Rows[7].igazitas[0] = 1;
            pdfb.Rows[7].adat[0] = strproc.unicode2String("44006500720069006C006C00130075006B0060006F007400740061006701510020006100200075007400610006C00E100730061006E00E1006C002000610020007200650173007A0020006D0065007A0151006B0006B006C0020006900620073007A00E1006D006F006C006101510020006A0065006C007A0138010101510076006501730021");
            if (!csak)
            {
                p_ = pdfb.TablazatSorMaxHeightEgysor(7);
                m_ = pdfb.TablazatSorMaxHeight(7);
                pdfb.Position = pos - p_+0.8;
                pdfb.TablazatSorRajzolDirekt(7);
                pos -= m_;
                pdfb.Position = pos;
            }
            else
            {
                m_ = pdfb.TablazatSorMaxHeight(7);
                kellmeg += m_;
            }
            return bolOK;
        }

        /// <summary>
        /// Places the closing block. The measuring pass, with w_ reset to 0, gives kellmeg; if the
        /// block does not fit between apos and Alsomargo, a new page starts. For besorolas 1, 100,
        /// 5, 14, 15, 16 and 17 without afalent, the block starts right under the line table. Every
        /// other case starts it at Alsomargo + kellmeg so it ends on the bottom margin; Alsomargo
        /// 14 and kellmeg 120 start it at 134.
        /// </summary>
        private bool afanyomtat()
        {
            bool bolOK = true;
            double p = pdfb.Position;
            apos = pdfb.Position;
            w_ = 0;
            pos = pdfb.Position;
            kellmeg = 0;
            afanyomtat_szamolgatok(true);
            if (apos - kellmeg < pdfb.Alsomargo)
            {
                ujbizoldal();
                pos = pdfb.Position;
                p = pdfb.Position;
            }
            if (strproc.Eleme_e(ba.biztip.bt.besorolas, new int[] { 1, 100, 5, 14, 15, 16, 17 }))
            {
                if (!afalent)
                {
                    pos = p;
                }
                else
                {
                    pos = pdfb.Alsomargo + kellmeg;
                }
            }
            else
            {
                pos = pdfb.Alsomargo + kellmeg;
            }
            afanyomtat_szamolgatok(false);

            return bolOK;
        }

        /// <summary>
        /// Merges lines that match on the key fields into ossze_tt and adds up their quantities. A
        /// line with serial numbers never joins an existing merged line, nor does any line join
        /// it; its serial numbers are kept. If several merged lines match, the last one gets the
        /// quantity.
        /// </summary>
        private void osszevonom()
        {
            ossze_tt.Clear();
            for (int i = 0; i < ba.tetelek.Count; i++)
            {
                int j, k;
                tteteladat seg2;
                tteteladat seg = ba.tetelek[i];
                k = -1;
                for (j = 0; j < ossze_tt.Count; j++)
                {
                    tteteladat seg1 = ossze_tt[j];
                    if (
                          seg.raktid == seg1.raktid &&
                          seg.termekid == seg1.termekid &&
                          seg.kegysegid == seg1.kegysegid &&
                          seg.afatipid == seg1.afatipid &&
                          seg.afa == seg1.afa &&
                          seg.nettoeladar == seg1.nettoeladar &&
                          seg.nettodevizaeladar == seg1.nettodevizaeladar &&
                          seg.engedmeny == seg1.engedmeny &&
                          seg.viszony == seg1.viszony &&
                          seg.gyartasfejid == seg1.gyartasfejid &&
                          seg.gysz.Count == 0 && seg1.gysz.Count == 0
                        )
                    {
                        k = j;
                    }
                }
                // A new merged line copies the listed fields of the first source line with
                // mennyiseg 0, so the addition below also counts that first line. Fields not
                // assigned here keep whatever a new tteteladat holds.
                if (k == -1)
                {
                    ossze_tt.Add(new tteteladat());
                    k = ossze_tt.Count - 1;
                    if (ossze_tt[k] != null)
                    {
                        ossze_tt[k] = new tteteladat();
                        seg2 = ossze_tt[k];
                        seg2.tetelid = seg.tetelid;
                        seg2.hivtetelid = seg.hivtetelid;
                        seg2.raktid = seg.raktid;
                        seg2.termekid = seg.termekid;
                        seg2.termekkid = seg.termekkid;
                        seg2.kegysegid = seg.kegysegid;
                        seg2.ev = seg.ev;
                        seg2.biztipid = seg.biztipid;
                        seg2.bszam = seg.bszam;
                        seg2.afatipid = seg.afatipid;
                        seg2.afa = seg.afa;
                        seg2.nettoeladar = seg.nettoeladar;
                        seg2.nettodevizaeladar = seg.nettodevizaeladar;
                        seg2.nettonyilvar = seg.nettonyilvar;
                        seg2.mennyiseg = 0;
                        seg2.kiegymennyiseg = seg.kiegymennyiseg;
                        seg2.engedmeny = seg.engedmeny;
                        seg2.megjbiz = seg.megjbiz;
                        seg2.lefoglaltmenny = seg.lefoglaltmenny;
                        seg2.viszony = seg.viszony;
                        seg2.gyartasfejid = seg.gyartasfejid;
                        seg2.garanciajegy = seg.garanciajegy;
                        seg2.vmegrstatus = seg.vmegrstatus;
                        seg2.termek.nev = seg.termek.nev;
                        seg2.termek.idegennev = seg.termek.idegennev;
                        seg2.termek.besorolas1 = seg.termek.besorolas1;
                        seg2.termek.besorolas2 = seg.termek.besorolas2;
                        seg2.kegysegadat.knev = seg.kegysegadat.knev;
                        seg2.kegysegadat.idegenknev = seg.kegysegadat.idegenknev;
                        seg2.afatipadat.afatipdat.afatetnev = seg.afatipadat.afatipdat.afatetnev;
                        seg2.afatipadat.idegentetnev = seg.afatipadat.idegentetnev;
                        seg2.afatipadat.afatipdat.afabiznev = seg.afatipadat.afatipdat.afabiznev;
                        seg2.afatipadat.idegennev = seg.afatipadat.idegennev;
                        seg2.gysz.AddRange(seg.gysz);
                    }
                }
                tteteladat seg3 = ossze_tt[k];
                // For example, three matching lines of 2, 3 and 1 give one merged line of 6.
                seg3.mennyiseg = seg3.mennyiseg + seg.mennyiseg;
            }
        }

        /// <summary>
        /// Draws the melleklet page head from pos: pregyebszov centred when non-empty, title 34, a
        /// 20-unit feed and a rule. Then come labels 27, 25, 5, 7 and 8 in an 11/16/15/40/10/8
        /// layout adding up to 100, underlined, leaving pos below them. Callers set pos from
        /// Position first.
        /// </summary>
        public void mellekletnyomtat_mellekletfejlec()
        {
            if (ba.pregyebszov != "")
            {
                pdfb.LapkozepereszovegRajzol(ba.pregyebszov);
            }
            pdfb.SorAlapraallit(7);
            pdfb.Rows[7].oszlopokszama = 1; pdfb.Rows[7].fontsize = 12; pdfb.Rows[7].fontstyle = 2; pdfb.Rows[7].szelesseg[0] = 100; pdfb.Rows[7].igazitas[0] = 1;
            pdfb.Rows[7].adat[0] = uszovegek.uszovegek.Szoveg(34, ny, ba.dlllang);
            p_ = pdfb.TablazatSorMaxHeightEgysor(7);
            m_ = pdfb.TablazatSorMaxHeight(7);
            pdfb.Position = pos - p_;
            pdfb.TablazatSorRajzolDirekt(7);
            pdfb.Soremeles(20);
            pdfb.Vonalrajzol(0, 100);
            pos = pdfb.Position;
            pdfb.Position = pos;

            pdfb.SorAlapraallit(7);
            pdfb.Rows[7].oszlopokszama = 6;
            pdfb.Rows[7].szelesseg[0] = 11;
            pdfb.Rows[7].szelesseg[1] = 16; pdfb.Rows[7].szelesseg[2] = 15; pdfb.Rows[7].szelesseg[3] = 40;
            pdfb.Rows[7].szelesseg[4] = 10; pdfb.Rows[7].szelesseg[5] = 8; pdfb.Rows[7].igazitas[4] = 2;
            pdfb.Rows[7].adat[0] = uszovegek.uszovegek.Szoveg(27, ny, ba.dlllang);
            pdfb.Rows[7].adat[1] = uszovegek.uszovegek.Szoveg(25, ny, ba.dlllang);
            pdfb.Rows[7].adat[2] = "";
            pdfb.Rows[7].adat[3] = uszovegek.uszovegek.Szoveg(5, ny, ba.dlllang);
            pdfb.Rows[7].adat[4] = uszovegek.uszovegek.Szoveg(7, ny, ba.dlllang);
            pdfb.Rows[7].adat[5] = uszovegek.uszovegek.Szoveg(8, ny, ba.dlllang);
            pdfb.Rows[7].fontsize = 8;
            pdfb.Rows[7].fontstyle = 2;
            p_ = pdfb.TablazatSorMaxHeightEgysor(7);
            m_ = pdfb.TablazatSorMaxHeight(7);
            pdfb.Position = pos - p_;
            pdfb.TablazatSorRajzolDirekt(7);
            pos -= m_;
            pdfb.Position = pos;
            pdfb.CellakatAlahuz(7);
        }

        /// <summary>
        /// Lists every line of ba.tetelek, unmerged, after sorting that list in place with
        /// ubiz2pdfxml.comparenames. Each row shows hivbizkelt, hivbiznev (the foreign name first
        /// when ny &gt; 0), hivbszamstr, the product name, mennyiseg in dbformat and knev. A new
        /// page repeats only the melleklet head and raises mellosszoldal.
        /// </summary>
        private void mellekletnyomtat()
        {
            double magsor = 0;
            double magtolberak = 0;
            pos = pdfb.Position;
            mellekletnyomtat_mellekletfejlec();
            pos = pdfb.Position;

            pdfb.SorAlapraallit(8);
            pdfb.Rows[8].oszlopokszama = 6;
            pdfb.Rows[8].szelesseg[0] = 11;
            pdfb.Rows[8].szelesseg[1] = 16; pdfb.Rows[8].szelesseg[2] = 15; pdfb.Rows[8].szelesseg[3] = 40;
            pdfb.Rows[8].szelesseg[4] = 10; pdfb.Rows[8].szelesseg[5] = 8; pdfb.Rows[8].igazitas[4] = 2;
            pdfb.Rows[8].fontstyle = 0;
            ba.tetelek.Sort(ubiz2pdfxml.comparenames);
            for (int i = 0; i < ba.tetelek.Count; i++)
            {
                tteteladat seg = ba.tetelek[i];
                pdfb.Rows[8].adat[0] = seg.hivbizkelt.ToString("yyyy.MM.dd.");
                pdfb.Rows[8].adat[1] = seg.hivbiznev;
                if (ny > 0 && seg.hivbizidegennev.Trim() != "")
                {
                    pdfb.Rows[8].adat[1] = seg.hivbizidegennev + lsep + seg.hivbiznev;
                }
                pdfb.Rows[8].adat[2] = seg.hivbszamstr;
                pdfb.Rows[8].adat[3] = seg.termek.nev;
                if (ny > 0 && seg.termek.idegennev.Trim() != "")
                {
                    pdfb.Rows[8].adat[3] = seg.termek.idegennev + lsep + seg.termek.nev;
                }
                pdfb.Rows[8].adat[4] = string.Format(dbformat, seg.mennyiseg);
                pdfb.Rows[8].adat[5] = seg.kegysegadat.knev;
                // The test uses magsor, the height of the previous row, which is 0 for the first
                // row, because the current row is measured after the test.
                if (pos - (magsor + 1.5) < pdfb.Alsomargo)
                {
                    pdfb.CellakatAlahuz(8);
                    pdfb.Ujoldal();
                    pos = pdfb.Position;
                    mellekletnyomtat_mellekletfejlec();
                    pos = pdfb.Position;
                    mellosszoldal++;
                }
                magtolberak = pdfb.TablazatSorMaxHeightEgysor(8);
                magsor = pdfb.TablazatSorMaxHeight(8);
                pdfb.Position = pos - magtolberak;
                pdfb.TablazatSorRajzolDirekt(8);
                pos -= magsor;
                pdfb.Position = pos;
            }
            pdfb.CellakatAlahuz(8);
        }

        /// <summary>
        /// Prints every copy of ba, then its melleklet runs. It reads layout parameters from
        /// ba.dllparam: margins multiplied by MmToPoints (default 5), images, frame rules (on
        /// unless VONALKELL is not 1), column flags and ARAKIS (default true). It then picks tt
        /// and, for each copy, draws the top block, the megjbiz lines, the line table and the
        /// closing block, and passes the page range to BizVeglegesit.
        /// </summary>
        private bool nyomtat(int bsrsz)
        {
            bool bolOK = true;

            // Every document after the first starts on a new page; the first uses the page pdfb
            // already has.
            if (bsrsz != 0)
            {
                pdfb.Ujoldal();
            }
            pdfb.Oldalszamkell = false;
            pdfb.Oldaltipus = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "OLDALTIPUS", 0);
            pdfb.Felsomargo = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "FELSOMARGO", 5) * pdfb.MmToPoints;
            pdfb.Alsomargo = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "ALSOMARGO", 5) * pdfb.MmToPoints;
            pdfb.Balmargo = 6;
            pdfb.Jobbmargo = 6;
            // When the two margins, divided back by MmToPoints, add up to more than 100, the top
            // margin becomes at least 100 and the bottom margin 100 minus it.
            if (pdfb.Felsomargo / pdfb.MmToPoints + pdfb.Alsomargo / pdfb.MmToPoints > 100)
            {
                pdfb.Felsomargo = Math.Max(pdfb.Felsomargo, 100);
                pdfb.Alsomargo = 100 - pdfb.Felsomargo;
            }

            pdfb.imageurl = imageurl;
            string s;
            s = strproc.FindStringParam(ba.dllparam.param, "FELSOKEP", "");
            // An image id is set only when its parameter is non-empty. Otherwise felsokep and
            // alsokep keep their values from an earlier document of the same run, since nothing
            // here resets them.
            if (!string.IsNullOrEmpty(s))
            {
                felsokep = pdfb.AddImageReadID(imagepath + s);
                pdfb.felsokep = s;
            }
            s = strproc.FindStringParam(ba.dllparam.param, "ALSOKEP", "");
            if (!string.IsNullOrEmpty(s))
            {
                alsokep = pdfb.AddImageReadID(imagepath + s);
                pdfb.alsokep = s;
            }
            vonalkell = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "VONALKELL", 1) == 1;
            pdfb.Fonttipus = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "FONTTIPUS", 0);
            raktarkell = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "RAKTARKOD", 0) == 1;
            termekkodkell = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "TERMEKKOD", 0) == 1;
            mellekletpld = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "MELLEKLETPLD", 1);

            logisztika = uszovegek.uszovegek.FindIntParam(ba.dllparam.param, "LOGISZTIKA", 0);
            arakis = strproc.FindBooleanParam(ba.dllparam.param, "ARAKIS", true);
            afalent = strproc.FindBooleanParam(ba.dllparam.param, "AFALENT", false);
            koldal = pdfb.AktualisOldalszam;
            String s1 = uszovegek.uszovegek.Szoveg(22, ny, ba.dlllang);
            String s2 = uszovegek.uszovegek.Szoveg(23, ny, ba.dlllang);

            // osszevon 0 prints ba.tetelek directly. Any other value prints the merged lines and
            // later adds the melleklet runs that list the original lines.
            if (ba.fejlec.osszevon == 0)
            {
                tt = ba.tetelek;
            }
            else
            {
                osszevonom();
                tt = ossze_tt;
            }
            // peldanytol 1 with peldany 3 prints copies 1, 2 and 3, each starting on a new page.
            // If peldanytol is above peldany, no copy is printed.
            for (int peldany = ba.peldanytol; peldany <= ba.biztip.bs.peldany; peldany++)
            {
                Melyikpeldany = peldany;
                if (peldany != ba.peldanytol)
                {
                    pdfb.Ujoldal();
                }
                kezdoldal = pdfb.AktualisOldalszam;
                sajatoldal = 1;
                osszoldal = 1;
                fejlecprint(sajatoldal);
                List<string> ls = new List<string>();
                // megjbiz is split into rows by replacing NewLine with a fixed text and then
                // splitting at 'Ł'. Every piece, empty ones included, becomes one row.
                if (ba.fejlec.megjbiz != null)
                {
                    String segw = ba.fejlec.megjbiz.Replace(Environment.NewLine, strproc.unicode2String("310000"));
                    string[] ss = segw.Split(new char[] { 'Ł' });
                    foreach (string s_ in ss) ls.Add(s_);
                }
                megjprint(ls);
                tetelenyomtat();
                afanyomtat();
                // The copy's page range: starting on page 4 with osszoldal 2 covers pages 4 to 5.
                pdfb.BizVeglegesit(kezdoldal, kezdoldal + osszoldal - 1, peldany, s1, s2);
            }
            // Melleklet runs are numbered from 1 to mellekletpld, so a value of 0 or less prints
            // none. Each run starts on a new page and reports its own page range.
            if (ba.fejlec.osszevon != 0)
            {
                for (int i = 1; i <= mellekletpld; i++)
                {
                    pdfb.Ujoldal();
                    kezdoldal = pdfb.AktualisOldalszam;
                    mellosszoldal = 1;
                    mellekletnyomtat();
                    pdfb.BizVeglegesit(kezdoldal, kezdoldal + mellosszoldal - 1, i, s1, s2);
                }
            }
            vegoldal = pdfb.AktualisOldalszam;
            return bolOK;
        }

        /// <summary>
        /// Same load as pdf_szoveg_kozepre, but it returns the result of pdfLoad.
        /// </summary>
        public Boolean PdfLoad(String fname, String szovegkozepre)
        {
            pdfb.autoprint = autoprint;
            return pdfb.pdfLoad(ref this.pdfstring, fname, szovegkozepre);
        }
        #endregion
    }
}
