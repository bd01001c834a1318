/*
 * Gathers what a document-entry screen needs at open and supplies helpers for its line items.
 * Getbizrogzitseged loads the current user's data, keeps only the document types whose category
 * passes a ujogok.JogaVan check against that user, and fills the remaining lookup lists from the
 * shared entity context wkdc. TetelAdatokKiolvas_Termekkid picks an item code through a chain of
 * fallbacks that ends at the product id. TetelGyariszamokAdatkiolvas collects serial numbers from
 * a temporary or a permanent table, and TmpTetelek copies temporary line rows into arctet objects.
 * kvtdtetelstring sums a fee for a line with a raw SQL query and puts the resulting text in front
 * of the line's note.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity; // A Local adatbázis eléréséhez
using System.Linq;
using obratiacommon;

namespace obratia
{
    //--------------------------------------------------------------------------------------------------------
    //-- Ebben vannak a törzsadatok gyakoriságának beállítását jelentő osztályok
    //--------------------------------------------------------------------------------------------------------
    public partial class torzsadatok
    {
        //--------------------------------------------------------------------------------------------------------
        //-- Visszatérési értékbe beleolvassa a rögzítés képernyő nyitásakor a szükséges adatokat (listák feltöltése)
        //--------------------------------------------------------------------------------------------------------
        public bizrogzitseged Getbizrogzitseged(bool kimorbej, bool junior)
        {
            // The result object is filled step by step and returned whole, so the screen gets
            // every list in one call.
            bizrogzitseged b = new bizrogzitseged();
            // b.up must be loaded before the loop below, because every JogaVan check there is made
            // against this user data.
            b.up = UserAdatKiolvas(Convert.ToInt32(prgvar.Aktuseradat.kruserid), true);
            // mor is 1 when kimorbej is false and 0 when it is true. It is passed on with junior
            // to select the candidate document types.
            short mor = 0;
            if (!kimorbej) mor = 1;
            //**************** bizrogztipusok ***************************************
            List<tbiztipadat> bizrogztipusok = BizRogzBizonylatSelectSqlAllit(mor, junior);
            // ......................................................................
            b.rogzbiztips = new List<tbiztipadat>();
            // be is reset to false for each type at the start of the loop, so a type is added only
            // when its own case sets it.
            bool be;
            // Each candidate type is kept or dropped by its besorolas category. A category with no
            // case in the switch leaves be false, so that type is never offered.
            foreach (tbiztipadat bz in bizrogztipusok)
            {
                be = false;
                // Each case pairs one category with one right number passed to JogaVan together
                // with b.up; the type is kept only when that call returns true.
                switch (bz.besorolas)
                {
                    // Category 1 is checked with right 120.
                    case 1: // eladási bizonylat
                        if (ujogok.JogaVan(b.up, 120)) // eladó bizonylat joga
                        {
                            be = true;
                        }; break;
                    // Categories 3 and 100 are both checked with right 121, so one right controls
                    // both.
                    case 3:  // teljesítéskor
                        if (ujogok.JogaVan(b.up, 121)) // teljesítési bizonylat joga
                        {
                            be = true;
                        }; break;
                    // Category 100 reuses right 121 from the case above instead of having its own
                    // number.
                    case 100: // átmeneti bizonylat
                        if (ujogok.JogaVan(b.up, 121)) // teljesítési bizonylat joga
                        {
                            be = true;
                        }; break;
                    // From here to category 18 the right numbers rise by one per case: 5→122,
                    // 7→123, 8→124, 9→125, 10→126, 11→127, 14→128, 15→129, 16→130, 17→131, 18→132.
                    case 5: // szerződés
                        if (ujogok.JogaVan(b.up, 122)) // szerződés bizonylat joga
                        {
                            be = true;
                        }; break;
                    case 7:  // ajánlat
                        if (ujogok.JogaVan(b.up, 123)) // Ajánlat joga
                        {
                            be = true;
                        }; break;
                    case 8: // rendelés
                        if (ujogok.JogaVan(b.up, 124)) // Rendelés joga
                        {
                            be = true;
                        }; break;
                    case 9: // foglalás
                        if (ujogok.JogaVan(b.up, 125)) // foglalás joga
                        {
                            be = true;
                        }; break;
                    case 10: // számla bizonylat
                        if (ujogok.JogaVan(b.up, 126)) // számla bizonylat joga
                        {
                            be = true;
                        }; break;
                    case 11: // Elszámoló
                        if (ujogok.JogaVan(b.up, 127)) // elszámoló bizonylat joga
                        {
                            be = true;
                        }; break;
                    case 14: // Pénztárbizonylat bizonylat
                        if (ujogok.JogaVan(b.up, 128)) // Penztarbizonylat joga
                        {
                            be = true;
                        }; break;
                    case 15: // Beszerzési bizonylat bizonylat
                        if (ujogok.JogaVan(b.up, 129)) // Beszerzésibizonylat joga
                        {
                            be = true;
                        }; break;
                    case 16: // Rendelésfelvétel bizonylat
                        if (ujogok.JogaVan(b.up, 130)) // Rendelésfelvétel joga
                        {
                            be = true;
                        }; break;
                    case 17: // készletvisszavételi bizonylat
                        if (ujogok.JogaVan(b.up, 131)) // készletvisszavételi bizonylat joga
                        {
                            be = true;
                        }; break;
                    case 18: // készletátvételi bizonylat
                        if (ujogok.JogaVan(b.up, 132)) // készletátvételi bizonylat joga
                        {
                            be = true;
                        }; break;
                    // The remaining categories continue the sequence in case order: 30→133,
                    // 31→134, 50→135, 52→136, 55→137, 56→138, 57→139, 58→140, 62→141, 63→142.
                    case 30:
                        if (ujogok.JogaVan(b.up, 133))
                        {
                            be = true;
                        }; break;
                    case 31:
                        if (ujogok.JogaVan(b.up, 134))
                        {
                            be = true;
                        }; break;
                    case 50:
                        if (ujogok.JogaVan(b.up, 135))
                        {
                            be = true;
                        }; break;
                    case 52:
                        if (ujogok.JogaVan(b.up, 136))
                        {
                            be = true;
                        }; break;
                    case 55:
                        if (ujogok.JogaVan(b.up, 137))
                        {
                            be = true;
                        }; break;
                    case 56:
                        if (ujogok.JogaVan(b.up, 138))
                        {
                            be = true;
                        }; break;
                    case 57:
                        if (ujogok.JogaVan(b.up, 139))
                        {
                            be = true;
                        }; break;
                    case 58:
                        if (ujogok.JogaVan(b.up, 140))
                        {
                            be = true;
                        }; break;
                    case 62:
                        if (ujogok.JogaVan(b.up, 141))
                        {
                            be = true;
                        }; break;
                    case 63:
                        if (ujogok.JogaVan(b.up, 142))
                        {
                            be = true;
                        }; break;
                }
                // A new tbiztipadat is built rather than adding bz itself, so the renamed display
                // text stays out of the list returned by BizRogzBizonylatSelectSqlAllit.
                if (be)
                {
                    tbiztipadat t = new tbiztipadat();
                    t.besorolas = bz.besorolas;
                    t.bestip = bz.bestip;
                    t.biztipid = bz.biztipid;
                    t.idegennev = bz.idegennev;
                    t.iranya = bz.iranya;
                    t.mozog = bz.mozog;
                    // The id is appended to the name for display. For example, a type named
                    // "Számla" with biztipid 12 is shown as "Számla (B: 12)".
                    t.nev = bz.nev + " (B: " + bz.biztipid.ToString() + ")";
                    t.van = bz.van;
                    b.rogzbiztips.Add(t);
                }
            };
            // ......................................................................
            //**************** fizmodok ***************************************
            b.rogzfizmods = GetAllFizmod();
            // ......................................................................
            //**************** artipusok ***************************************
            b.rogzartips = GetAllArtipusSzamlazashoz(kimorbej);
            // ......................................................................
            //**************** nyelvek ***************************************
            b.rogznyelvs = GetAllNyelv();
            // ......................................................................
            //**************** bankok ***************************************
            b.rogzbanks = GetAllBanktip();
            // ......................................................................
            //**************** rögzítendő devizák  ***************************************
            b.rogzdevizatips = GetAllDevizatipII();
            // ......................................................................
            //**************** tcs törzs ***************************************
            b.tcsoptip = wkdc.tcsoptip.OrderBy(i => i.tcsnev).ToList();
            // A placeholder entry with id 0 is inserted at index 0 after sorting, so it is always
            // first in the list whatever the other names are.
            tcsoptip t0 = new tcsoptip();
            t0.tcsnev = " érvényes: 0";
            t0.tcstipid = 0;
            b.tcsoptip.Insert(0, t0);
            // ......................................................................            
            // Raktár lista   *******************************
            b.rogzraktars = wkdc.raktar.OrderBy(i => i.raktid).ToList();
            // .................................
            b.rogzafatip = wkdc.afatip.Where(i => i.afatipusid != null).OrderBy(i => i.afatipusid).ToList();
            // ....................................
            return b;
        }

        //--------------------------------------------------------------------------------------------------------
        //-- A törzsfüggő lesorolás összetevőlekérdezése
        //--------------------------------------------------------------------------------------------------------
        public bool TetelAdatokKiolvas_Termekkid(webkalmarEntities wkdcx, ref string kod, int termekid, int kegysegid, int partnerid, short kkodtip, ttermekadat tadat, tkegysegadat kadat)
        {
            // The chosen code goes into the ref parameter kod. The method returns true when no
            // exception occurs and false on any exception, such as a null tadat or kadat in a case
            // that reads it, or a failed query.
            try
            {
                // A kkodtip outside 0–8 matches no case and leaves kod as the caller passed it in.
                // The guard after the switch replaces it only if it is empty.
                switch (kkodtip)
                {
                    // Case 0 uses the product id as text, for example termekid 512 gives "512".
                    case 0: // Terméktörzs ID
                        kod = termekid.ToString();
                        break;
                    // Cases 1 to 3 each read a single code and fall back to the product id when
                    // that code is null or empty.
                    case 1: // Mass_Termék  cikkszám1
                        kod = tadat.kid1;
                        if (string.IsNullOrEmpty(kod)) kod = termekid.ToString();
                        break;
                    case 2: // Mass_termék  cikkszám2
                        kod = tadat.kid2;
                        if (string.IsNullOrEmpty(kod)) kod = termekid.ToString();
                        break;
                    case 3: // Mass-kegység  cikkszám
                        kod = kadat.kid1;
                        if (string.IsNullOrEmpty(kod)) kod = termekid.ToString();
                        break;
                    // Cases 4 and 5 try kadat.kid1 first and then a tadat code. If both are empty,
                    // the guard after the switch supplies the product id.
                    case 4: // Mass_kegység  cikkszám 1 vagy Mass_termék cikkszám1
                        kod = kadat.kid1;
                        if (string.IsNullOrEmpty(kod)) kod = tadat.kid1;
                        break;
                    case 5: // Mass-kegység  cikkszám 1 vagy Mass_termék cikkszám2
                        kod = kadat.kid1;
                        if (string.IsNullOrEmpty(kod)) kod = tadat.kid2;
                        break;
                    // Cases 6 to 8 first look up a partterm row for this product and partner. They
                    // differ only in the fallback used when that row gives no code.
                    case 6: // Limitáló Partner - Termék kapcsolótáblából - termékid & partnerid -> először ha nincs akkor Terméktörzs ID
                    case 7: // Limitáló Partner - Termék kapcsolótáblából - termékid & partnerid -> először ha nincs akkor Mass_Termék  cikkszám1
                    case 8: // Limitáló Partner - Termék kapcsolótáblából - termékid & partnerid -> először ha nincs akkor Mass_termék  cikkszám2
                        // kod is cleared first so that, when no partterm row matches, the caller's
                        // incoming value does not survive into the fallback test.
                        kod = string.Empty;
                        // When several rows match, the gyartokod of the last row enumerated is
                        // kept. The query sets no ordering.
                        foreach (var item in wkdcx.partterm.Where(i => i.termekid == termekid && i.partnerid == partnerid))
                        {
                            kod = item.gyartokod;
                        }
                        if (string.IsNullOrEmpty(kod))
                        {
                            // Fallback by type: 7 uses tadat.kid1, 8 uses tadat.kid2, and 6 uses
                            // the product id.
                            kod = kkodtip == 7 ? tadat.kid1 : kkodtip == 8 ? tadat.kid2 : termekid.ToString();
                        }
                        break;
                }
                // This catches any empty result from the cases above. For example, case 5 with
                // kadat.kid1 and tadat.kid2 both empty and termekid 512 ends with kod "512".
                if (string.IsNullOrEmpty(kod)) kod = termekid.ToString();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //--------------------------------------------------------------------------------------------------------
        //-- A Gyáripari számok kiolvasása - A gyáripari számok adat kiolvasása
        //--------------------------------------------------------------------------------------------------------
        public bool TetelGyariszamokAdatkiolvas(webkalmarEntities _wkdcx, int tetelid, ref List<string> gysz, string tname)
        {
            // The caller's context is used when one is given; otherwise a new one is created from
            // ConnString.
            webkalmarEntities wkdcx;
            if (_wkdcx != null) wkdcx = _wkdcx;
            else wkdcx = new webkalmarEntities(ConnString);
            // Serial numbers are appended to gysz and the list is never cleared, so entries the
            // caller already had are kept. If an exception stops the loop partway, entries added
            // before it stay in the list.
            try
            {
                // tname is compared case-insensitively, so "TMP_GYARISZAM" also reads the
                // temporary table. Any other value reads the gyariszam table. A null tname throws
                // inside the try, and the method returns false.
                if (tname.ToLower() == "tmp_gyariszam")
                {
                    foreach (tmp_gyariszam item in wkdcx.tmp_gyariszam.Where(i => i.tetelid == tetelid))
                    {
                        gysz.Add(item.gyariszam);
                    }
                }
                else
                {
                    foreach (gyariszam item in wkdcx.gyariszam.Where(i => i.tetelid == tetelid))
                    {
                        // In the permanent table the serial number column is gyariszam1, not
                        // gyariszam.
                        gysz.Add(item.gyariszam1);
                    }
                }
                // A tetelid with no rows still returns true and leaves gysz unchanged.
                return true;
            }
            catch
            {
                return false;
            }
        }

        //-- Temporary sor kiolvasása
        private List<arctet> TmpTetelek(webkalmarEntities wkdcx, int ev, int biztipid, int bszam)
        {
            // Temporary rows for one document, identified by year, document type and number, are
            // read in tetelid order, and that order is kept in the returned list.
            List<tmp_arctet> lista = wkdcx.tmp_arctet
                    .Where(i => i.ev == ev && i.biztipid == biztipid && i.bszam == bszam).OrderBy(i => i.tetelid).ToList();
            List<arctet> x = new List<arctet>();
            foreach (tmp_arctet item in lista)
            {
                // Each temporary row becomes a new arctet with the same field values, so callers
                // can handle temporary rows with the same type as permanent ones.
                arctet xa = new arctet();
                xa.ev = item.ev;
                xa.biztipid = item.biztipid;
                xa.bszam = item.bszam;
                xa.hivtetelid = item.hivtetelid;
                xa.tetelid = item.tetelid;
                xa.kiegymennyiseg = item.kiegymennyiseg;
                xa.afa = item.afa;
                xa.afatipid = item.afatipid;
                xa.engedmeny = item.engedmeny;
                xa.garanciajegy = item.garanciajegy;
                xa.gyartasfejid = item.gyartasfejid;
                xa.kegysegid = item.kegysegid;
                xa.lefoglaltmenny = item.lefoglaltmenny;
                xa.megjbiz = item.megjbiz;
                xa.nettodevizaeladar = item.nettodevizaeladar;
                xa.nettoeladar = item.nettoeladar;
                xa.nettonyilvar = item.nettonyilvar;
                xa.raktid = item.raktid;
                xa.termekid = item.termekid;
                xa.termekkid = item.termekkid;
                xa.viszony = item.viszony;
                xa.vmegrstatus = item.vmegrstatus;
                xa.mennyiseg = item.mennyiseg;
                x.Add(xa);
            }
            // When no rows match, the returned list is empty, never null.
            return x;
        }

        //--------------------------------------------------------------------------------------------------------
        //-- KVTD "leíró" szöveg beillesztése
        //--------------------------------------------------------------------------------------------------------
        private void kvtdtetelstring(webkalmarEntities wkdcx, tbizadat bizadat, tteteladat tet)
        {
            // Csak akkor ha jó a kiírási mód
            if (strproc.Eleme_e(bizadat.fejlec.kipont, 1, 2, 9, 10, 11, 12, 13))
            {
                // The query is built as text but the values are sent as parameters: @p0 receives
                // afateljdat and @p1 receives termekid, in the order they are passed to SqlQuery.
                string s = string.Empty;
                s = s + "select " + System.Environment.NewLine;
                s = s + "    t.tnev, " + System.Environment.NewLine;
                s = s + "    k.kvtdtorzskod, " + System.Environment.NewLine;
                s = s + "    k.kvtdtorzsmegyseg, " + System.Environment.NewLine;
                s = s + "    k.kvtdtorzsegysegar, " + System.Environment.NewLine;
                s = s + "    tk.mennyiseg " + System.Environment.NewLine;
                s = s + "from termekkvtd tk " + System.Environment.NewLine;
                s = s + "    inner join kvtdtorzs k on k.kvtdtorzsid = tk.kvtdtorzsid " + System.Environment.NewLine;
                s = s + "    inner join termek t on t.termekid = tk.termekid " + System.Environment.NewLine;
                // A kvtdtorzs record counts if its validity started on or before the date and has
                // no end or ends on or after it.
                s = s + "where k.ervkezdet <= @p0 " + System.Environment.NewLine;
                s = s + "    and (k.ervvege is null or k.ervvege >= @p0) " + System.Environment.NewLine;
                s = s + "    and tk.termekid = @p1 " + System.Environment.NewLine;
                // The query runs lazily, when the foreach below enumerates it.
                var lista = wkdcx.Database.SqlQuery<kvtdtetelmegj>(s, bizadat.fejlec.afateljdat, tet.termekid);
                // sumdij adds up the fee of every matching row, nxl holds a label text, xsrep
                // holds the detail lines for kipont 2, and totalrep is the final text.
                double sumdij = 0;
                string nxl = string.Empty;
                string xsrep = string.Empty;
                string totalrep = string.Empty;
                foreach (kvtdtetelmegj il in lista)
                {
                    // Row fee = row quantity × unit price × line quantity × viszony. For example,
                    // 2 × 57 × 3 × 1 = 342.
                    sumdij += Convert.ToDouble(il.mennyiseg * il.kvtdtorzsegysegar) * tet.mennyiseg * tet.viszony;
                    // nxl is overwritten by each matching row, so the last row whose tnev is "gép"
                    // or "alk" decides the label. If neither appears, the label stays empty.
                    if (il.tnev == "gép") nxl = "Díjköteles háztartási gép";
                    if (il.tnev == "alk") nxl = "Termékdíjköteles alkatrész";
                    // For kipont 2 only, each row adds one detail line. Its fee is computed as in
                    // the sum above and passed through strproc.mker with 0.
                    if (bizadat.fejlec.kipont == 2) xsrep = xsrep + "Termeknev:" + il.tnev + ", Termekkod:" + il.kvtdtorzskod + ", Beszerzesiar:" + string.Format(prgvar.numformat, il.kvtdtorzsegysegar) + " Ft/" + il.kvtdtorzsmegyseg + ", Termekdij:" + string.Format(prgvar.numformat, strproc.mker(Convert.ToDouble(il.mennyiseg * il.kvtdtorzsegysegar) * tet.mennyiseg * tet.viszony, 0)) + " Ft" + System.Environment.NewLine;
                }
                // The total is passed through strproc.mker with 0 before the test, and a result of
                // zero produces no text at all.
                sumdij = strproc.mker(sumdij, 0);
                if (sumdij != 0)
                {
                    // For kipont 1 and 9–13, the text is a single total line.
                    if (strproc.Eleme_e(bizadat.fejlec.kipont, 1, 9, 10, 11, 12, 13)) totalrep = "Termékdíj (" + nxl + "): " + string.Format(prgvar.numformat, sumdij) + " Ft";
                    // For kipont 2, the text is the per-row lines followed by the payer's name,
                    // address, tax number and date. This replaces any total line.
                    if (strproc.Eleme_e(bizadat.fejlec.kipont, 2))
                    {
                        xsrep = xsrep + "A termékdíjat megfizette: " + bizadat.regcegnev;
                        // devizae 0 reads address keys cim2–cim4, and any other value reads
                        // devizacim2–devizacim4 from cegadat. Blank parts are skipped.
                        string kulcs = bizadat.fejlec.devizae == 0 ? "cim" : "devizacim";
                        for (int t = 2; t <= 4; t++)
                        {
                            string w = strproc.FindStringParam(bizadat.cegadat, kulcs + t.ToString(), "");
                            xsrep += !string.IsNullOrWhiteSpace(w) ? " " + w + " " : string.Empty;
                        }
                        xsrep = xsrep + ", Adószám: " + strproc.FindStringParam(bizadat.cegadat, "adoszam", "");
                        xsrep = xsrep + ", Kelt: " + bizadat.fejlec.bizkelt.ToString("yyyy.MM.dd");
                        totalrep = xsrep;
                    }
                }
                // The text is placed in front of the line's existing note, separated by a newline.
                // A blank note is replaced outright, and an empty totalrep leaves the note as it
                // was.
                if (!string.IsNullOrWhiteSpace(totalrep)) tet.megjbiz = string.IsNullOrWhiteSpace(tet.megjbiz) ? totalrep : totalrep + System.Environment.NewLine + tet.megjbiz;
            }
        }
    }
}
