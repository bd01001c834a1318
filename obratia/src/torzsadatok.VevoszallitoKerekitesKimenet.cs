using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using obratia.ProgressDialog;
using obratiacommon;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Builds the document list as one CSV: a row per document, or, when par.reszletes is set,
        /// a row per detail line that repeats the document's columns. Columns 1–13 are fixed. After
        /// them, bizmegj, biznomegj, hivatkozottbizonylatis and gyariszamis (without reszletes)
        /// each append one column in that order, so the detail columns begin right after the last
        /// enabled one. The csvcreate is returned even when the list is empty or the user cancels.
        /// </summary>
        public csvcreate VevoSzallitoListaCSV(ref BackgroundWorker bw, DoWorkEventArgs we, Listaparams par)
        {
            csvcreate rcsv = new csvcreate(scrBizonylatFej, GeneralFunctions.gettexts(scrBizonylatFej), txtListaNev);
            bool bbreak = true;
            // All queries of the loop, the per-document subqueries included, go through this one
            // context, which is disposed when the block ends; rcsv is created before it and
            // outlives it.
            using (var wkdc = new webkalmarEntities())
            {
                // KerLoad fills KerParams on this clone by ref, and the clone's User.kruserid is
                // the value passed as @p3 to every query below.
                UserParams ip = _user.Clone();
                // A saved query id replaces the caller's filter values in par field by field, so
                // every later query in this method runs with the stored values instead of the ones
                // set on screen; without an id, par is used as passed.
                if (par.kerloptid != null)
                {
                    GeneralFunctions.KerLoad(wkdc, ref ip, par.kerloptid, par.kerlopttetid);
                    par.datumtol = ip.KerParams.Datumtol;
                    par.datumig = ip.KerParams.Datumig;
                    par.listakod = ip.KerParams.Listakod;
                    par.pcsopid = ip.KerParams.Penzcsopid;
                    par.vevokartya = ip.KerParams.Vevokartya;
                    par.eutip = ip.KerParams.Eutip;
                    par.gyariszam = ip.KerParams.Gyariszam;
                    par.raktar = ip.KerParams.Raktar;
                    par.cikkcsopid = ip.KerParams.Cikkcsopid;
                    par.devizatip = ip.KerParams.Devizatip;
                    par.alap = ip.KerParams.Alaplistanev;
                    par.uzlet = ip.KerParams.Uzletkoto;
                    par.selkod = ip.KerParams.Selejtkod;
                    par.selnev = ip.KerParams.Selejtnev;
                    par.erfizmod = ip.KerParams.Erfizmod;
                    par.kerupdate = 0;
                }
                // Passing true adds ORDER BY biztipid, ev, bszam, so the documents of one type
                // arrive together, ordered within the type by year and number.
                string sql = listaosszbizszurofeltet(true, wkdc, par, ip);
                // The eleven fixed values must stay in this order because listaszurofeltetelek
                // refers to them as @p0–@p10, and the IN-list values from listaszuroertekek follow
                // from @p11. Example: biztips "1,2" and fizmods "5" add three values that become
                // @p11, @p12 and @p13. ToList reads all master rows before the loop issues its own
                // queries on the same context.
                List<Vevoszallitolistamaster> master = wkdc.Database.SqlQuery<Vevoszallitolistamaster>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid, par.devizatip }.Concat(listaszuroertekek(par)).ToArray()).ToList();
                // count drives the progress percentage; with zero rows the loop is skipped and an
                // empty CSV is returned.
                int count = master.Count();
                int darabszam = 0;
                if (count > 0)
                {
                    // inci is the number of the last filled column; each optional block below
                    // writes at inci + 1 and then advances it, which keeps the variable set of
                    // columns contiguous.
                    int inci;
                    foreach (Vevoszallitolistamaster master1 in master)
                    {
                        // csvcreate file kiirasa
                        rcsv.Cellamodi(1, master1.biztipnev, csvCellState.texString);
                        // An empty cell is written instead of skipping the column, so the column
                        // has a value on every row; a missing payment mode arrives as null through
                        // the LEFT JOIN of the master query.
                        if (!String.IsNullOrEmpty(master1.fiznev)) rcsv.Cellamodi(2, master1.fiznev, csvCellState.texString);
                        else rcsv.Cellamodi(2, "", csvCellState.texString);
                        rcsv.Cellamodi(3, master1.bszamstr, csvCellState.texString);
                        // Nullable dates are written as yyyy.MM.dd. with a trailing dot, or as an
                        // empty cell when null; columns 5 and 6 follow the same rule.
                        if (master1.bizkelt != null) rcsv.Cellamodi(4, master1.bizkelt.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(4, "", csvCellState.texString);
                        if (master1.teljdat != null) rcsv.Cellamodi(5, master1.teljdat.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(5, "", csvCellState.texString);
                        if (master1.fizhat != null) rcsv.Cellamodi(6, master1.fizhat.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(6, "", csvCellState.texString);
                        rcsv.Cellamodi(7, master1.partnerid.ToString(), csvCellState.texString);
                        rcsv.Cellamodi(8, master1.nev1, csvCellState.texString);
                        // A new tartipadat per row is filled by ref from master1.artipid, and its
                        // artipnev becomes column 9; this is one extra lookup for every document.
                        tartipadat tartipadat = new tartipadat();
                        EgyArtipkiolvas(wkdc, master1.artipid, ref tartipadat);
                        rcsv.Cellamodi(9, tartipadat.artipnev, csvCellState.texString);
                        // Column 10 holds the translated text "9" for a storno document (storno =
                        // 1) and stays empty otherwise.
                        if (master1.storno == 1) rcsv.Cellamodi(10, Translationwithparam.GetWord("9"), csvCellState.texString);
                        else rcsv.Cellamodi(10, "", csvCellState.texString);
                        // devizae > 0 selects the currency totals and puts the currency code
                        // devrovnev into column 12; otherwise the base totals are used with an
                        // empty column 12. par.netto picks net over gross in either case, and the
                        // amounts are written with decimal.ToString(), not with the mask that the
                        // text and PDF exports apply.
                        if (master1.devizae > 0)
                        {
                            if (par.netto) rcsv.Cellamodi(11, master1.devizanettovegosszeg.ToString(), csvCellState.texFloat);
                            else rcsv.Cellamodi(11, master1.devizabruttovegosszeg.ToString(), csvCellState.texFloat);
                            rcsv.Cellamodi(12, master1.devrovnev, csvCellState.texString);
                        }
                        else
                        {
                            if (par.netto) rcsv.Cellamodi(11, master1.nettovegosszeg.ToString(), csvCellState.texFloat);
                            else rcsv.Cellamodi(11, master1.bruttovegosszeg.ToString(), csvCellState.texFloat);
                            rcsv.Cellamodi(12, "", csvCellState.texString);
                        }

                        // The creator's name is looked up from master1.kruserid with a separate
                        // call for every document.
                        UserParams up = UserAdatKiolvas(master1.kruserid, false);
                        rcsv.Cellamodi(13, up.User.krusernev, csvCellState.texString);

                        // Columns 1–13 are filled now, so the first optional column is 14.
                        inci = 13;
                        // Example of the cursor: with bizmegj and hivatkozottbizonylatis on and
                        // biznomegj off, the remark goes to column 14, the referenced documents to
                        // column 15, and the detail columns start at 16.
                        if (par.bizmegj)
                        {
                            if (!String.IsNullOrEmpty(master1.megjbiz))
                            {
                                rcsv.Cellamodi(inci + 1, master1.megjbiz, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        if (par.biznomegj)
                        {
                            if (!String.IsNullOrEmpty(master1.megjnobiz))
                            {
                                rcsv.Cellamodi(inci + 1, master1.megjnobiz, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        // The referenced-document query gets ten positional values, @p0–@p9,
                        // without devizatip. Each hit adds its name, its number and a ";" to aux,
                        // with nothing between name and number.
                        if (par.hivatkozottbizonylatis)
                        {
                            sql = Hivatkozottqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);

                            List<ehivarcpenzadat> hivbiz = wkdc.Database.SqlQuery<ehivarcpenzadat>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid }).ToList();

                            string aux = String.Empty;
                            foreach (ehivarcpenzadat bt in hivbiz)
                            {
                                aux = aux + bt.hivbiznev + "" + bt.bszamstr + ";";
                            }

                            // Every hit leaves at least one ";" in aux, and the last separator is
                            // cut off, so two hits "A", "1" and "B", "2" give "A1;B2". A single
                            // hit with empty name and number leaves aux as ";" of length 1, which
                            // falls to the empty-cell branch.
                            if (aux.Length > 1)
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                rcsv.Cellamodi(inci + 1, aux, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        // Document-level serial numbers are written only without reszletes; in
                        // detailed mode they are listed per detail line in column 11 + inci
                        // instead.
                        if (par.gyariszamis && !par.reszletes)
                        {
                            sql = Gyariszamarcpenzqlosszeallit(master1.ev, master1.biztipid, master1.bszam);
                            List<string> gybiz = wkdc.Database.SqlQuery<string>(sql).ToList();
                            string aux = String.Empty;
                            foreach (string bt in gybiz)
                            {
                                aux = aux + bt + ";";
                            }

                            // Each serial number is followed by ";" and the last separator is cut
                            // off, so "S1" and "S2" become "S1;S2"; a document without serial
                            // numbers gets an empty cell.
                            if (!String.IsNullOrEmpty(aux))
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                rcsv.Cellamodi(inci + 1, aux, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        // In detailed mode each detail line becomes one row: the document cells
                        // set above stay filled and the line columns start at inci + 1. A document
                        // whose detail query returns no lines produces no row at all, because
                        // Write is called only inside the loop.
                        if (par.reszletes)
                        {
                            sql = Reszletessqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);
                            string gyarsql;
                            List<Vevoszallitolistadetail> detail = wkdc.Database.SqlQuery<Vevoszallitolistadetail>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid }).ToList();
                            // The mask comes from the "mask" key of par.altparam, "N2" when
                            // absent, giving for example "{0:N2}", which prints 1234.5 with two
                            // decimals.
                            string numberformat = "{0:" + strproc.FindStringParam(par.altparam, "mask", "N2") + "}"; ;
                            decimal bruttoar;

                            foreach (Vevoszallitolistadetail detail1 in detail)
                            {
                                rcsv.Cellamodi(1 + inci, detail1.raktid ?? "", csvCellState.texString);
                                if (!String.IsNullOrEmpty(detail1.termekkid)) rcsv.Cellamodi(2 + inci, detail1.termekkid, csvCellState.texString);
                                else rcsv.Cellamodi(2 + inci, detail1.termekid.ToString(), csvCellState.texString);
                                rcsv.Cellamodi(3 + inci, detail1.termeknev, csvCellState.texString);
                                rcsv.Cellamodi(4 + inci, String.Format(numberformat, detail1.mennyiseg), csvCellState.texFloat);
                                rcsv.Cellamodi(5 + inci, detail1.kegysegnev, csvCellState.texString);
                                rcsv.Cellamodi(6 + inci, String.Format(numberformat, detail1.engedmeny), csvCellState.texFloat);
                                // Column 7 + inci shows the net unit price, in the document's
                                // currency when devizae > 0.
                                if (master1.devizae > 0)
                                {
                                    bruttoar = detail1.nettodevizaeladar;
                                }
                                else
                                {
                                    bruttoar = detail1.nettoeladar;
                                }
                                rcsv.Cellamodi(7 + inci, String.Format(numberformat, bruttoar), csvCellState.texFloat);
                                rcsv.Cellamodi(8 + inci, String.Format(numberformat, detail1.afa), csvCellState.texFloat);
                                // The line value is quantity × net unit price × (1 + engedmeny /
                                // 100); without par.netto it is multiplied again by (1 + afa /
                                // 100). Example: 2 × 100 × (1 + 10 / 100) = 220, and with afa 27
                                // the gross value is 220 × 1.27 = 279.40.
                                if (master1.devizae > 0)
                                {
                                    bruttoar = detail1.mennyiseg * detail1.nettodevizaeladar * (1 + detail1.engedmeny / 100);
                                }
                                else
                                {
                                    bruttoar = detail1.mennyiseg * detail1.nettoeladar * (1 + detail1.engedmeny / 100);
                                }
                                if (!par.netto)
                                {
                                    bruttoar *= (1 + detail1.afa / 100);
                                }
                                rcsv.Cellamodi(9 + inci, String.Format(numberformat, bruttoar), csvCellState.texFloat);
                                // Columns 10 + inci and 11 + inci are set to empty before the
                                // optional fills, so they hold a value on every line even when
                                // tetelmegj or gyariszamis is off.
                                rcsv.Cellamodi(10 + inci, "", csvCellState.texString);
                                if (par.tetelmegj)
                                {
                                    if (!String.IsNullOrEmpty(detail1.megjbiz))
                                    {
                                        rcsv.Cellamodi(10 + inci, detail1.megjbiz, csvCellState.texString);
                                    }
                                    else
                                    {
                                        rcsv.Cellamodi(10 + inci, "", csvCellState.texString);
                                    }
                                }
                                rcsv.Cellamodi(11 + inci, "", csvCellState.texString);
                                if (par.gyariszamis)
                                {
                                    // Serial numbers are fetched by tetelid, one query for every
                                    // detail line while gyariszamis is set; they are joined with
                                    // ";" like the document-level ones.
                                    gyarsql = Gyariszamarctetqlosszeallit(detail1.tetelid);
                                    List<string> geklist = wkdc.Database.SqlQuery<string>(gyarsql).ToList();
                                    string geksor = String.Empty;
                                    foreach (string reit in geklist)
                                    {
                                        geksor = geksor + reit + ";";
                                    }
                                    if (!String.IsNullOrEmpty(geksor))
                                    {
                                        geksor = geksor.Substring(0, geksor.Length - 1);
                                        if (par.tetelmegj) rcsv.Cellamodi(11 + inci, geksor, csvCellState.texString);
                                        else rcsv.Cellamodi(11 + inci, geksor, csvCellState.texString);
                                    }
                                }
                                // Each detail line is written with false, whereas the
                                // document-only row below is written with true.
                                rcsv.Write(false);
                            }
                        }
                        else
                        {
                            rcsv.Write(true);
                        }

                        // The percentage uses integer division: row 3 of 7 gives 100 × 3 / 7 = 42.
                        // When ReportWithCancellationCheck returns true the loop stops, and the
                        // rows written so far stay in the result.
                        darabszam++;
                        if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * darabszam / count),
                            GeneralFunctions.gettexts(scrBizonylatFej, 9) + ": {0}/{1}", darabszam, count))
                        {
                            bbreak = true;
                            break;
                        }
                    }
                }
            }

            // rcsv is disposed here and then returned in every case: the normal path, a
            // cancellation and an empty list.
            rcsv.Dispose();

            return rcsv;
        }

        /// <summary>
        /// Builds the document list as separate csvcreate records with ";" as separator, one for
        /// each shown document, and adds them to txtcs. Unlike the CSV export the column positions
        /// are fixed: a disabled option still writes an empty cell, so columns 14–17 always carry
        /// the same field and the detail fields always sit in 18–28. No progress is reported. The
        /// result tells whether the master query returned any row, even if the storno filter then
        /// skipped every one.
        /// </summary>
        public bool VevoSzallitoListaTXT(ref List<csvcreate> txtcs, Listaparams par)
        {
            csvcreate rcsv;
            using (var wkdc = new webkalmarEntities())
            {
                UserParams ip = _user.Clone();
                if (par.kerloptid != null)
                {
                    GeneralFunctions.KerLoad(wkdc, ref ip, par.kerloptid, par.kerlopttetid);
                    par.datumtol = ip.KerParams.Datumtol;
                    par.datumig = ip.KerParams.Datumig;
                    par.listakod = ip.KerParams.Listakod;
                    par.pcsopid = ip.KerParams.Penzcsopid;
                    par.vevokartya = ip.KerParams.Vevokartya;
                    par.eutip = ip.KerParams.Eutip;
                    par.gyariszam = ip.KerParams.Gyariszam;
                    par.raktar = ip.KerParams.Raktar;
                    par.cikkcsopid = ip.KerParams.Cikkcsopid;
                    par.devizatip = ip.KerParams.Devizatip;
                    par.alap = ip.KerParams.Alaplistanev;
                    par.uzlet = ip.KerParams.Uzletkoto;
                    par.selkod = ip.KerParams.Selejtkod;
                    par.selnev = ip.KerParams.Selejtnev;
                    par.erfizmod = ip.KerParams.Erfizmod;
                }
                string sql = listaosszbizszurofeltet(true, wkdc, par, ip);
                // Same positional parameter layout as the other exports: eleven fixed values, then
                // the IN-list values from @p11.
                List<Vevoszallitolistamaster> izgeti = wkdc.Database.SqlQuery<Vevoszallitolistamaster>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid, par.devizatip }.Concat(listaszuroertekek(par)).ToArray()).ToList();

                foreach (Vevoszallitolistamaster master1 in izgeti)
                {
                    // latszs 1 hides storno documents and 0 shows all of them; any other value
                    // skips every document, so txtcs is left unchanged while the method can still
                    // return true.
                    if ((par.latszs == 1 && master1.storno == 0) || par.latszs == 0)
                    {
                        // A new csvcreate per document, so each document's rows end up in their
                        // own entry of txtcs.
                        rcsv = new csvcreate(GeneralFunctions.gettexts(scrBizonylatFej), ";");
                        string stromval = string.Empty;
                        // stromval stays empty for a non-storno document, which gives an empty
                        // column 9.
                        if (master1.storno == 1) stromval = Translationwithparam.GetWord("9");

                        string numberformat = "{0:" + strproc.FindStringParam(par.altparam, "mask", "N2") + "}";

                        UserParams up = UserAdatKiolvas(master1.kruserid, false);

                        // Column 1 joins type name and number with a space; here the performance
                        // date comes before the issue date, the reverse of the CSV export.
                        rcsv.Cellamodi(1, master1.biztipnev + " " + master1.bszamstr, csvCellState.texString);
                        if (master1.teljdat != null) rcsv.Cellamodi(2, master1.teljdat.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(2, "", csvCellState.texString);
                        if (master1.bizkelt != null) rcsv.Cellamodi(3, master1.bizkelt.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(3, "", csvCellState.texString);
                        if (master1.fizhat != null) rcsv.Cellamodi(4, master1.fizhat.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(4, "", csvCellState.texString);
                        if (!String.IsNullOrEmpty(master1.fiznev)) rcsv.Cellamodi(5, master1.fiznev, csvCellState.texString);
                        else rcsv.Cellamodi(5, "", csvCellState.texString);
                        rcsv.Cellamodi(6, master1.partnerid.ToString(), csvCellState.texString);
                        rcsv.Cellamodi(7, master1.nev1, csvCellState.texString);
                        tartipadat tartipadat = new tartipadat();
                        EgyArtipkiolvas(wkdc, master1.artipid, ref tartipadat);
                        rcsv.Cellamodi(8, tartipadat.artipnev, csvCellState.texString);
                        if (!String.IsNullOrEmpty(stromval)) rcsv.Cellamodi(9, stromval, csvCellState.texString);
                        else rcsv.Cellamodi(9, "", csvCellState.texString);

                        // The totals are formatted with the mask here. devizae > 0 again chooses
                        // the currency totals and fills column 11 with the currency code.
                        if (master1.devizae > 0)
                        {
                            if (par.netto) rcsv.Cellamodi(10, String.Format(numberformat, master1.devizanettovegosszeg), csvCellState.texFloat);
                            else rcsv.Cellamodi(10, String.Format(numberformat, master1.devizabruttovegosszeg), csvCellState.texFloat);
                            rcsv.Cellamodi(11, master1.devrovnev, csvCellState.texString);
                        }
                        else
                        {
                            if (par.netto) rcsv.Cellamodi(10, String.Format(numberformat, master1.nettovegosszeg), csvCellState.texFloat);
                            else rcsv.Cellamodi(10, String.Format(numberformat, master1.bruttovegosszeg), csvCellState.texFloat);
                            rcsv.Cellamodi(11, "", csvCellState.texString);
                        }

                        rcsv.Cellamodi(12, up.User.krusernev, csvCellState.texString);
                        // Column 13 carries czikkszam, which the CSV export does not write.
                        rcsv.Cellamodi(13, master1.czikkszam, csvCellState.texString);
                        // Each optional field keeps its own column (14 to 17) and writes an empty
                        // cell when its option is off or its value is missing.
                        if (par.bizmegj)
                        {
                            if (!String.IsNullOrEmpty(master1.megjbiz))
                            {
                                rcsv.Cellamodi(14, master1.megjbiz, csvCellState.texString);
                            }
                            else
                            {
                                rcsv.Cellamodi(14, "", csvCellState.texString);
                            }
                        }
                        else
                        {
                            rcsv.Cellamodi(14, "", csvCellState.texString);
                        }
                        if (par.biznomegj)
                        {
                            if (!String.IsNullOrEmpty(master1.megjnobiz))
                            {
                                rcsv.Cellamodi(15, master1.megjnobiz, csvCellState.texString);
                            }
                            else
                            {
                                rcsv.Cellamodi(15, "", csvCellState.texString);
                            }
                        }
                        else
                        {
                            rcsv.Cellamodi(15, "", csvCellState.texString);
                        }
                        if (par.hivatkozottbizonylatis)
                        {
                            sql = Hivatkozottqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);

                            List<ehivarcpenzadat> hivbiz = wkdc.Database.SqlQuery<ehivarcpenzadat>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid }).ToList();

                            string aux = String.Empty;
                            foreach (ehivarcpenzadat bt in hivbiz)
                            {
                                // Here name and number are separated by a space and each entry
                                // ends in " ;". Cutting only the last character leaves the final
                                // space, so "A", "1" and "B", "2" give "A 1 ;B 2 ".
                                aux = aux + bt.hivbiznev + " " + bt.bszamstr + " ;";
                            }

                            if (aux.Length > 1)
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                rcsv.Cellamodi(16, aux, csvCellState.texString);
                            }
                            else
                            {
                                rcsv.Cellamodi(16, "", csvCellState.texString);
                            }
                        }
                        else
                        {
                            rcsv.Cellamodi(16, "", csvCellState.texString);
                        }
                        // Document-level serial numbers go to column 17 only without reszletes.
                        // Each entry ends in " ;" and only the final ";" is cut, so "S1", "S2"
                        // give "S1 ;S2 ".
                        if (par.gyariszamis && !par.reszletes)
                        {
                            sql = Gyariszamarcpenzqlosszeallit(master1.ev, master1.biztipid, master1.bszam);
                            List<string> gybiz = wkdc.Database.SqlQuery<string>(sql).ToList();
                            string aux = String.Empty;
                            foreach (string bt in gybiz)
                            {
                                aux = aux + bt + " ;";
                            }

                            if (!String.IsNullOrEmpty(aux))
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                rcsv.Cellamodi(17, aux, csvCellState.texString);
                            }
                            else
                            {
                                rcsv.Cellamodi(17, "", csvCellState.texString);
                            }
                        }
                        else
                        {
                            rcsv.Cellamodi(17, "", csvCellState.texString);
                        }
                        // Columns 18–23 are emptied before the branch, so they hold a value before
                        // the first detail line fills them.
                        rcsv.Cellamodi(18, "", csvCellState.texString);
                        rcsv.Cellamodi(19, "", csvCellState.texString);
                        rcsv.Cellamodi(20, "", csvCellState.texString);
                        rcsv.Cellamodi(21, "", csvCellState.texString);
                        rcsv.Cellamodi(22, "", csvCellState.texString);
                        rcsv.Cellamodi(23, "", csvCellState.texString);
                        // Each detail line fills columns 18–28 and is written at once, so a
                        // document gives as many rows as it has lines; with no lines nothing is
                        // written for it.
                        if (par.reszletes)
                        {
                            sql = Reszletessqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);
                            List<Vevoszallitolistadetail> detail = wkdc.Database.SqlQuery<Vevoszallitolistadetail>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid }).ToList();
                            numberformat = "{0:" + strproc.FindStringParam(par.altparam, "mask", "N2") + "}"; ;
                            decimal afaval;
                            // kiirtv makes the blanking of columns 29 to 42, fourteen cells, run
                            // once per document, after its first detail line has been written.
                            bool kiirtv = true;

                            foreach (Vevoszallitolistadetail detail1 in detail)
                            {
                                rcsv.Cellamodi(18, detail1.raktid ?? "", csvCellState.texString);
                                if (!String.IsNullOrEmpty(detail1.termekkid)) rcsv.Cellamodi(19, detail1.termekkid, csvCellState.texString);
                                else rcsv.Cellamodi(19, detail1.termekid.ToString(), csvCellState.texString);
                                rcsv.Cellamodi(20, detail1.termeknev, csvCellState.texString);
                                rcsv.Cellamodi(21, String.Format(numberformat, detail1.mennyiseg), csvCellState.texFloat);
                                rcsv.Cellamodi(22, detail1.kegysegnev, csvCellState.texString);
                                rcsv.Cellamodi(23, String.Format(numberformat, detail1.engedmeny), csvCellState.texFloat);
                                if (master1.devizae > 0)
                                {
                                    afaval = detail1.nettodevizaeladar;
                                }
                                else
                                {
                                    afaval = detail1.nettoeladar;
                                }
                                // Column 24 shows the net unit price, in the document's currency
                                // when devizae > 0; afaval is then reused for the line value.
                                rcsv.Cellamodi(24, String.Format(numberformat, afaval), csvCellState.texFloat);
                                rcsv.Cellamodi(25, String.Format(numberformat, detail1.afa), csvCellState.texFloat);
                                // The line value is computed as in the CSV export: quantity × net
                                // unit price × (1 + engedmeny / 100), times (1 + afa / 100)
                                // without netto. Example: 3 × 50 × 1.0 = 150, and with afa 27 the
                                // gross value is 190.50.
                                if (master1.devizae > 0)
                                {
                                    afaval = detail1.mennyiseg * detail1.nettodevizaeladar * (1 + detail1.engedmeny / 100);
                                }
                                else
                                {
                                    afaval = detail1.mennyiseg * detail1.nettoeladar * (1 + detail1.engedmeny / 100);
                                }
                                if (!par.netto)
                                {
                                    afaval *= (1 + detail1.afa / 100);
                                }
                                rcsv.Cellamodi(26, String.Format(numberformat, afaval), csvCellState.texFloat);
                                if (par.tetelmegj)
                                {
                                    if (!String.IsNullOrEmpty(detail1.megjbiz))
                                    {
                                        rcsv.Cellamodi(27, detail1.megjbiz, csvCellState.texString);
                                    }
                                    else
                                    {
                                        rcsv.Cellamodi(27, "", csvCellState.texString);
                                    }
                                }
                                else
                                {
                                    rcsv.Cellamodi(27, "", csvCellState.texString);
                                }
                                // Column 28 is emptied first and receives the ";"-joined serial
                                // numbers only when the line has any.
                                rcsv.Cellamodi(28, "", csvCellState.texString);
                                if (par.gyariszamis)
                                {
                                    sql = Gyariszamarctetqlosszeallit(detail1.tetelid);
                                    List<string> geklist = wkdc.Database.SqlQuery<string>(sql).ToList();
                                    string geksor = String.Empty;
                                    foreach (string reit in geklist)
                                    {
                                        geksor = geksor + reit + ";";
                                    }
                                    if (!String.IsNullOrEmpty(geksor))
                                    {
                                        geksor = geksor.Substring(0, geksor.Length - 1);
                                        rcsv.Cellamodi(28, geksor, csvCellState.texString);
                                    }
                                }
                                rcsv.Write(false);
                                if (kiirtv)
                                {
                                    for (int inci = 29; inci < 43; inci++)
                                        rcsv.Cellamodi(inci, "", csvCellState.texString);
                                    kiirtv = false;
                                }
                            }
                        }
                        else
                        {
                            // Without detail mode, columns 18–28 are emptied and the single
                            // document row is written with true.
                            rcsv.Cellamodi(18, "", csvCellState.texString);
                            rcsv.Cellamodi(19, "", csvCellState.texString);
                            rcsv.Cellamodi(20, "", csvCellState.texString);
                            rcsv.Cellamodi(21, "", csvCellState.texString);
                            rcsv.Cellamodi(22, "", csvCellState.texString);
                            rcsv.Cellamodi(23, "", csvCellState.texString);
                            rcsv.Cellamodi(24, "", csvCellState.texString);
                            rcsv.Cellamodi(25, "", csvCellState.texString);
                            rcsv.Cellamodi(26, "", csvCellState.texString);
                            rcsv.Cellamodi(27, "", csvCellState.texString);
                            rcsv.Cellamodi(28, "", csvCellState.texString);
                            rcsv.Write(true);
                        }
                        // The record is added for every shown document, including one in detailed
                        // mode whose detail query returned no lines and so wrote no row.
                        txtcs.Add(rcsv);
                    }
                }
                // Any() runs on the list read above, so it is true whenever the master query
                // matched anything, regardless of latszs.
                return izgeti.Any();
            }
        }

        /// <summary>
        /// Draws the document list as a PDF table: a header, then for each document a data row
        /// followed by optional extra rows for correcting documents, remarks, referenced documents,
        /// serial numbers and detail lines. Totals per currency are collected in osszesen and
        /// printed after the loop. With no matching document the user gets a message box and the
        /// method returns null instead of the report.
        /// </summary>
        public TPDFReport VevoSzallitoListaPDF(ref BackgroundWorker bw, DoWorkEventArgs we, Listaparams par)
        {
            // hkim 0 chooses pdffekvo and any other value pdfalbvo.
            TPDFReport PDFReport = new TPDFReport(ref bw, we)
            {
                orientacio = par.hkim == 0 ? TPDFReport.Lap.pdffekvo : TPDFReport.Lap.pdfalbvo
            };
            bool bbreak = true;
            using (var wkdc = new webkalmarEntities())
            {
                UserParams ip = _user.Clone();
                if (par.kerloptid != null)
                {
                    GeneralFunctions.KerLoad(wkdc, ref ip, par.kerloptid, par.kerlopttetid);
                    par.datumtol = ip.KerParams.Datumtol;
                    par.datumig = ip.KerParams.Datumig;
                    par.listakod = ip.KerParams.Listakod;
                    par.pcsopid = ip.KerParams.Penzcsopid;
                    par.vevokartya = ip.KerParams.Vevokartya;
                    par.eutip = ip.KerParams.Eutip;
                    par.gyariszam = ip.KerParams.Gyariszam;
                    par.raktar = ip.KerParams.Raktar;
                    par.cikkcsopid = ip.KerParams.Cikkcsopid;
                    par.devizatip = ip.KerParams.Devizatip;
                    par.alap = ip.KerParams.Alaplistanev;
                    par.uzlet = ip.KerParams.Uzletkoto;
                    par.selkod = ip.KerParams.Selejtkod;
                    par.selnev = ip.KerParams.Selejtnev;
                    par.erfizmod = ip.KerParams.Erfizmod;
                }

                string sql = listaosszbizszurofeltet(true, wkdc, par, ip);
                // master is not materialized, so Any, Count and ToList each enumerate the raw
                // query again; the master SQL can run up to three times.
                IEnumerable<Vevoszallitolistamaster> master = wkdc.Database.SqlQuery<Vevoszallitolistamaster>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid, par.devizatip }.Concat(listaszuroertekek(par)).ToArray());

                // keszit runs before the empty check, so it is called even when the method returns
                // null just below.
                PDFReport.keszit(bw, we, Translationwithparam.GetWord("24"));

                if (!master.Any())
                {
                    MessageBox.Show(Translationwithparam.GetWord("2"), Translationwithparam.GetWord("1"), System.Windows.MessageBoxButton.OK);
                    return null;
                }
                PDFReport.Fbetu("DejaVu Sans Condensed", 6, false, false);
                // The layout string starts with "r:1" and gets one suffix for each enabled option,
                // in a fixed order. Example: with gyariszamis and reszletes on and the rest off it
                // becomes "r:1,r:7,r:5". The biznomegj suffix is added only when giripar is 0.
                string tallcs = "r:1";
                if (par.gyariszamis) tallcs = tallcs + ",r:7";
                if (par.hivatkozottbizonylatis) tallcs = tallcs + ",r:14";
                if (par.tetelmegj) tallcs = tallcs + ",r:4";
                if (par.bizmegj) tallcs = tallcs + ",r:2";
                if (par.giripar == 0 && par.biznomegj) tallcs = tallcs + ",r:3";
                if (par.reszletes) tallcs = tallcs + ",r:5";

                PDFReport.Tablazatcreate(ref bw, we, tallcs);

                // The header captions go into the same r[1].adat cells that each data row
                // overwrites later, so TablazatFejlecRajzol(1) must draw them before the loop
                // starts.
                PDFReport.r[1].adat[0] = Translationwithparam.GetWord("3");
                PDFReport.r[1].adat[1] = Translationwithparam.GetWord("4");
                PDFReport.r[1].adat[2] = Translationwithparam.GetWord("5");
                PDFReport.r[1].adat[3] = Translationwithparam.GetWord("6");
                PDFReport.r[1].adat[4] = Translationwithparam.GetWord("7");
                PDFReport.r[1].adat[5] = Translationwithparam.GetWord("16");
                PDFReport.r[1].adat[6] = Translationwithparam.GetWord("17");
                PDFReport.r[1].adat[7] = Translationwithparam.GetWord("18");
                PDFReport.r[1].adat[8] = Translationwithparam.GetWord("19");
                PDFReport.r[1].adat[9] = Translationwithparam.GetWord("20");
                PDFReport.r[1].adat[10] = Translationwithparam.GetWord("21");
                PDFReport.r[1].adat[11] = Translationwithparam.GetWord("22");
                PDFReport.r[1].adat[12] = Translationwithparam.GetWord("2");
                PDFReport.TablazatFejlecRajzol(1);
                // numberformat comes from the "mask" key of par.altparam, "N2" when absent, and
                // formats every amount in this report except the final totals.
                string numberformat = "{0:" + strproc.FindStringParam(par.altparam, "mask", "N2") + "}";
                // osszesen gathers one running total per currency name through Osszesenadd;
                // base-currency documents are added under the translated text "34".
                List<TOsszesen> osszesen = new List<TOsszesen>();

                int count = master.Count();
                int darabszam = 0;
                if (count > 0)
                {
                    // b1 is true for the first data row only; it is passed to TablazatSorRajzol
                    // and cleared after the first draw.
                    bool b1 = true;
                    foreach (Vevoszallitolistamaster master1 in master.ToList())
                    {
                        PDFReport.r[1].adat[0] = master1.biztipnev;
                        if (!String.IsNullOrEmpty(master1.fiznev))
                        {
                            PDFReport.r[1].adat[1] = master1.fiznev;
                        }
                        else PDFReport.r[1].adat[1] = string.Empty;
                        PDFReport.r[1].adat[2] = master1.bszamstr;
                        if (master1.bizkelt != null) PDFReport.r[1].adat[3] = master1.bizkelt.Value.ToString("yyyy.MM.dd.");
                        else PDFReport.r[1].adat[3] = string.Empty;

                        if (master1.teljdat != null) PDFReport.r[1].adat[4] = master1.teljdat.Value.ToString("yyyy.MM.dd.");
                        else PDFReport.r[1].adat[4] = string.Empty;
                        if (master1.fizhat != null) PDFReport.r[1].adat[5] = master1.fizhat.Value.ToString("yyyy.MM.dd.");
                        else PDFReport.r[1].adat[5] = string.Empty;
                        PDFReport.r[1].adat[6] = master1.partnerid.ToString();
                        PDFReport.r[1].adat[7] = master1.nev1;
                        // The PDF shows the raw artipid and, in adat[12], the raw kruserid, not
                        // the names that the CSV export looks up.
                        PDFReport.r[1].adat[8] = master1.artipid.ToString();
                        if (master1.storno == 0) PDFReport.r[1].adat[9] = string.Empty;
                        else PDFReport.r[1].adat[9] = Translationwithparam.GetWord("9");
                        // Currency documents show and total their currency amounts under
                        // devrovnev, and other documents use the base amounts. The total follows
                        // the same netto choice as the shown value and is converted to double for
                        // Osszesenadd.
                        if (master1.devizae > 0)
                        {
                            if (par.netto)
                            {
                                PDFReport.r[1].adat[10] = string.Format(numberformat, master1.devizanettovegosszeg);
                                Osszesenadd(master1.devrovnev, Convert.ToDouble(master1.devizanettovegosszeg), ref osszesen);
                            }
                            else
                            {
                                PDFReport.r[1].adat[10] = string.Format(numberformat, master1.devizabruttovegosszeg);
                                Osszesenadd(master1.devrovnev, Convert.ToDouble(master1.devizabruttovegosszeg), ref osszesen);
                            }
                            PDFReport.r[1].adat[11] = master1.devrovnev;
                        }
                        else
                        {
                            if (par.netto)
                            {
                                PDFReport.r[1].adat[10] = string.Format(numberformat, master1.nettovegosszeg);
                                Osszesenadd(Translationwithparam.GetWord("34"), Convert.ToDouble(master1.nettovegosszeg), ref osszesen);
                            }
                            else
                            {
                                PDFReport.r[1].adat[10] = string.Format(numberformat, master1.bruttovegosszeg);
                                Osszesenadd(Translationwithparam.GetWord("34"), Convert.ToDouble(master1.bruttovegosszeg), ref osszesen);
                            }
                            PDFReport.r[1].adat[11] = string.Empty;
                        }

                        PDFReport.r[1].adat[12] = master1.kruserid.ToString();

                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        PDFReport.Soremeles(0);

                        // Documents whose type has besorolas 1, 30 or 50 list their correcting
                        // documents, one r[2] line each. A line holds the translated text "23",
                        // the issue date in the pattern from translated text "25", the number and
                        // an amount chosen by the same devizae and netto rules as the main row.
                        if (strproc.Eleme_e(master1.besorolas, new int[] { 1, 30, 50 }))
                        {
                            sql = HelyesbitettEsqlosszeallit(master1.ev, master1.biztipid, master1.bszam);

                            IEnumerable<helyesbitetteadat> helyeslist = wkdc.Database.SqlQuery<helyesbitetteadat>(sql).ToList();
                            foreach (helyesbitetteadat bt in helyeslist)
                            {
                                string aux = Translationwithparam.GetWord("23") + bt.bizkelt.ToString(Translationwithparam.GetWord("25")) + " - " + bt.bszamstr + " - ";
                                if (bt.devizae > 0)
                                {
                                    if (par.netto)
                                    {
                                        aux = aux + string.Format(numberformat, bt.devizanettovegosszeg);
                                    }
                                    else
                                    {
                                        aux = aux + string.Format(numberformat, bt.devizabruttovegosszeg);
                                    }
                                }
                                else
                                {
                                    if (par.netto)
                                    {
                                        aux = aux + string.Format(numberformat, bt.nettovegosszeg);
                                    }
                                    else
                                    {
                                        aux = aux + string.Format(numberformat, bt.bruttovegosszeg);
                                    }
                                }
                                PDFReport.r[2].adat[0] = aux;
                                PDFReport.TablazatSorRajzol(2);
                                PDFReport.Soremeles(0);
                            }
                        }

                        // Unlike the CSV export, a remark is printed only when its option is on
                        // and the remark is not empty; otherwise no line is drawn.
                        if (par.bizmegj && !String.IsNullOrEmpty(master1.megjbiz))
                        {
                            PDFReport.r[2].adat[0] = Translationwithparam.GetWord("26") + master1.megjbiz;
                            PDFReport.TablazatSorRajzol(2);
                            PDFReport.Soremeles(0);
                        }

                        if (par.biznomegj && !String.IsNullOrEmpty(master1.megjnobiz))
                        {
                            PDFReport.r[2].adat[0] = Translationwithparam.GetWord("27") + master1.megjnobiz;
                            PDFReport.TablazatSorRajzol(2);
                            PDFReport.Soremeles(0);
                        }

                        // Each referenced document is drawn into r[4] with an empty first cell and
                        // its name and number in the next two; bel is true only for the first of
                        // them.
                        if (par.hivatkozottbizonylatis)
                        {
                            sql = Hivatkozottqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);

                            IEnumerable<ehivarcpenzadat> hivbiz = wkdc.Database.SqlQuery<ehivarcpenzadat>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid, par.devizatip });

                            bool bel = true;
                            foreach (ehivarcpenzadat bt in hivbiz)
                            {
                                PDFReport.r[4].adat[0] = "";
                                PDFReport.r[4].adat[1] = bt.hivbiznev;
                                PDFReport.r[4].adat[2] = bt.bszamstr;

                                PDFReport.TablazatSorRajzol(4, bel);
                                bel = false;
                            }
                        }

                        // Serial numbers are joined with ";" and prefixed by the "gyariszamstring"
                        // value of par.altparam ("Gyári szám " when absent) and the translated
                        // text "28". A document without serial numbers draws no line.
                        if (par.gyariszamis && !par.reszletes)
                        {
                            sql = Gyariszamarcpenzqlosszeallit(master1.ev, master1.biztipid, master1.bszam);
                            List<string> gybiz = wkdc.Database.SqlQuery<string>(sql).ToList();
                            string aux = String.Empty;
                            foreach (string bt in gybiz)
                            {
                                aux = aux + bt + ";";
                            }

                            if (!String.IsNullOrEmpty(aux))
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                PDFReport.r[2].adat[0] = strproc.FindStringParam(par.altparam, "gyariszamstring", "Gyári szám ") +
                                Translationwithparam.GetWord("28") + aux;
                                PDFReport.TablazatSorRajzol(2);
                                PDFReport.Soremeles(0);
                            }
                        }

                        if (par.reszletes)
                        {
                            sql = Reszletessqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);

                            // Detail lines go into r[5]. numberformat2, the mask placed between
                            // the translated texts "10" and "11", is the format string for the
                            // quantity.
                            IEnumerable<Vevoszallitolistadetail> detail = wkdc.Database.SqlQuery<Vevoszallitolistadetail>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid, par.devizatip });
                            bool b = true;
                            string numberformat2 = Translationwithparam.GetWord("10") + strproc.FindStringParam(par.altparam, "mask", "N2") + Translationwithparam.GetWord("11");
                            decimal bruttoar = 0;
                            foreach (Vevoszallitolistadetail detail1 in detail)
                            {
                                PDFReport.r[5].adat[0] = detail1.raktid == null ? "" : detail1.raktid;
                                if (!String.IsNullOrEmpty(detail1.termekkid)) PDFReport.r[5].adat[1] = detail1.termekkid;
                                else PDFReport.r[5].adat[1] = detail1.termekid.ToString();
                                PDFReport.r[5].adat[2] = detail1.termeknev;
                                PDFReport.r[5].adat[3] = string.Format(numberformat2, detail1.mennyiseg);
                                PDFReport.r[5].adat[4] = detail1.kegysegnev;
                                // A zero discount prints as an empty cell instead of a formatted
                                // 0.
                                if (detail1.engedmeny != 0)
                                {
                                    PDFReport.r[5].adat[5] = string.Format(numberformat, detail1.engedmeny);
                                }
                                else
                                {
                                    PDFReport.r[5].adat[5] = "";
                                }

                                // adat[6] holds the line value, quantity × net unit price × (1 +
                                // engedmeny / 100), times (1 + afa / 100) without netto. Example:
                                // 4 × 25 × 1.05 = 105, and with afa 27 the gross value is 133.35.
                                if (master1.devizae > 0)
                                {
                                    bruttoar = detail1.mennyiseg * detail1.nettodevizaeladar * (1 + detail1.engedmeny / 100);
                                }
                                else
                                {
                                    bruttoar = detail1.mennyiseg * detail1.nettoeladar * (1 + detail1.engedmeny / 100);
                                }
                                if (!par.netto)
                                {
                                    bruttoar *= (1 + detail1.afa / 100);
                                }
                                PDFReport.r[5].adat[6] = string.Format(numberformat, bruttoar);
                                // b is true only for the first detail line of each document and is
                                // cleared right after the draw.
                                PDFReport.TablazatSorRajzol(5, b);
                                b = false;
                                if (par.tetelmegj && !String.IsNullOrEmpty(detail1.megjbiz))
                                {
                                    PDFReport.r[6].adat[0] = Translationwithparam.GetWord("26") + detail1.megjbiz;
                                    PDFReport.TablazatSorRajzol(6);
                                    PDFReport.Soremeles(0);
                                }
                                // Per-line serial numbers are drawn into r[2], the row also used
                                // for the document-level extras, with the same prefix as above.
                                if (par.gyariszamis)
                                {
                                    sql = Gyariszamarctetqlosszeallit(detail1.tetelid);
                                    List<string> geklist = wkdc.Database.SqlQuery<string>(sql).ToList();
                                    string geksor = String.Empty;
                                    foreach (string reit in geklist)
                                    {
                                        geksor = geksor + reit + ";";
                                    }
                                    if (!String.IsNullOrEmpty(geksor))
                                    {
                                        geksor = geksor.Substring(0, geksor.Length - 1);
                                        PDFReport.r[2].adat[0] = strproc.FindStringParam(par.altparam, "gyariszamstring", "Gyári szám ") +
                                        Translationwithparam.GetWord("28") + geksor;
                                        PDFReport.TablazatSorRajzol(2);
                                        PDFReport.Soremeles(0);
                                    }
                                }
                                // b was cleared right after the line was drawn, so this advance of
                                // 5 runs after every detail line.
                                if (!b) PDFReport.Soremeles(5);
                            }
                        }

                        darabszam++;
                        // The percentage is an integer, so 5 of 8 rows give 62. On cancellation
                        // the loop ends, but the totals of the rows processed so far are still
                        // printed and the report is closed and returned.
                        if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * darabszam / count),
                            GeneralFunctions.gettexts(scrBizonylatFej, 9) + ": {0}/{1}", darabszam, count))
                        {
                            bbreak = true;
                            break;
                        }
                    }
                    // Totals are printed only when at least one document was added to osszesen.
                    if (osszesen.Count > 0) osszesenkiir(osszesen, ref PDFReport);
                }
                // The closing line and Lezar run for every non-empty result, also after a
                // cancellation.
                TablazatLablecKiiratas(PDFReport);
                PDFReport.Lezar();
            }
            return PDFReport;
        }

        /// <summary>
        /// Kerekítési eltérés lista elkészítése CSV formátumban
        /// </summary>
        /// <param name="bw">Hátterben futó worker eljárás objektum (BackgroundWorker)</param>
        /// <param name="we">Hátterben futó worker eljárás event</param>
        /// <param name="par">Listaparams struktúra</param>
        /// <returns></returns>
        public csvcreate KerekitesCSV(ref BackgroundWorker bw, DoWorkEventArgs we, Listaparams par)
        {
            // The master query returns one row per document line, so each master1 here is a line
            // carrying its document's header fields. Columns 1–17 are fixed, and the optional
            // columns use the same inci cursor as the document list CSV. With a saved query the
            // overlay sets kerupdate to 0, so columns 13–15 are filled only when no saved query is
            // used and kerupdate is 1.
            csvcreate rcsv = new csvcreate(scrBizonylatFej, GeneralFunctions.gettexts(scrBizonylatFej), txtListaNev);
            bool bbreak = true;
            using (var wkdc = new webkalmarEntities())
            {
                UserParams ip = _user.Clone();
                if (par.kerloptid != null)
                {
                    GeneralFunctions.KerLoad(wkdc, ref ip, par.kerloptid, par.kerlopttetid);
                    par.datumtol = ip.KerParams.Datumtol;
                    par.datumig = ip.KerParams.Datumig;
                    par.listakod = ip.KerParams.Listakod;
                    par.pcsopid = ip.KerParams.Penzcsopid;
                    par.vevokartya = ip.KerParams.Vevokartya;
                    par.eutip = ip.KerParams.Eutip;
                    par.gyariszam = ip.KerParams.Gyariszam;
                    par.raktar = ip.KerParams.Raktar;
                    par.cikkcsopid = ip.KerParams.Cikkcsopid;
                    par.devizatip = ip.KerParams.Devizatip;
                    par.alap = ip.KerParams.Alaplistanev;
                    par.uzlet = ip.KerParams.Uzletkoto;
                    par.selkod = ip.KerParams.Selejtkod;
                    par.selnev = ip.KerParams.Selejtnev;
                    par.erfizmod = ip.KerParams.Erfizmod;
                    par.kerupdate = 0;
                }

                // kerekitesistablaosszeallit yields the rounded price and values per line; for
                // KEREKITESIELTERES it keeps only the lines whose price changes on rounding.
                string sql = kerekitesistablaosszeallit(par, ip);
                // The same positional parameter layout as the document list: eleven fixed values,
                // then the IN-list values from @p11.
                List<Kerekiteslistamaster> master = wkdc.Database.SqlQuery<Kerekiteslistamaster>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid, par.devizatip }.Concat(listaszuroertekek(par)).ToArray()).ToList();

                int count = master.Count();
                int darabszam = 0;
                int inci;
                if (count > 0)
                {
                    foreach (Kerekiteslistamaster master1 in master)
                    {
                        // csvcreate file kiirasa
                        rcsv.Cellamodi(1, master1.biztipnev, csvCellState.texString);
                        if (!String.IsNullOrEmpty(master1.fiznev)) rcsv.Cellamodi(2, master1.fiznev, csvCellState.texString);
                        else rcsv.Cellamodi(2, "", csvCellState.texString);
                        rcsv.Cellamodi(3, master1.bszamstr, csvCellState.texString);
                        if (master1.bizkelt != null) rcsv.Cellamodi(4, master1.bizkelt.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(4, "", csvCellState.texString);
                        if (master1.teljdat != null) rcsv.Cellamodi(5, master1.teljdat.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(5, "", csvCellState.texString);
                        if (master1.fizhat != null) rcsv.Cellamodi(6, master1.fizhat.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else rcsv.Cellamodi(6, "", csvCellState.texString);

                        rcsv.Cellamodi(7, master1.termekid.ToString(), csvCellState.texString);
                        rcsv.Cellamodi(8, master1.termeknev, csvCellState.texString);

                        // Base prices are shown when devizatip is "HUF" or empty, or when devizae
                        // is 1; any other case, for example devizatip "összes" with devizae 2,
                        // shows the currency prices. Only one of column 10 (net, with netto) and
                        // column 11 (gross, without) is written on a row.
                        if (par.devizatip == "HUF" || par.devizatip == "" || master1.devizae == 1)
                        {
                            rcsv.Cellamodi(9, master1.eladar.ToString(), csvCellState.texFloat);
                            if (par.netto)
                            {
                                rcsv.Cellamodi(10, Convert.ToDecimal(master1.nettoeladar).ToString(), csvCellState.texFloat);
                            }
                            else
                            {
                                rcsv.Cellamodi(11, Convert.ToDecimal(master1.bruttoeladar).ToString(), csvCellState.texFloat);
                            }
                        }
                        else
                        {
                            rcsv.Cellamodi(9, master1.devizaeladar.ToString(), csvCellState.texFloat);
                            if (par.netto)
                            {
                                rcsv.Cellamodi(10, Convert.ToDecimal(master1.nettodevizaeladar).ToString(), csvCellState.texFloat);
                            }
                            else
                            {
                                rcsv.Cellamodi(11, Convert.ToDecimal(master1.bruttodevizaeladar).ToString(), csvCellState.texFloat);
                            }
                        }
                        rcsv.Cellamodi(12, Convert.ToDecimal(master1.bruttototnetto).ToString(), csvCellState.texFloat);
                        // This branch writes "OK" and the rounded and original line values.
                        // Example: price 123.456, kerekit 2 and quantity 3 give ujertek = 123.46 ×
                        // 3 = 370.38 and arertek = 370.368.
                        if (par.kerupdate == 1)
                        {
                            rcsv.Cellamodi(13, "OK", csvCellState.texString);
                            if (par.devizatip == "HUF" || par.devizatip == "" || master1.devizae == 1)
                            {
                                rcsv.Cellamodi(14, master1.ujertek.ToString(), csvCellState.texFloat);
                                rcsv.Cellamodi(15, Convert.ToDecimal(master1.arertek).ToString(), csvCellState.texFloat);
                            }
                            else
                            {
                                rcsv.Cellamodi(14, master1.ujdevizaertek.ToString(), csvCellState.texFloat);
                                rcsv.Cellamodi(15, Convert.ToDecimal(master1.devizaarertek).ToString(), csvCellState.texFloat);
                            }
                        }
                        else
                        {
                            rcsv.Cellamodi(13, "", csvCellState.texString);
                            rcsv.Cellamodi(14, "", csvCellState.texString);
                            rcsv.Cellamodi(15, "", csvCellState.texString);
                        }
                        if (master1.storno == 1) rcsv.Cellamodi(16, Translationwithparam.GetWord("9"), csvCellState.texString);
                        else rcsv.Cellamodi(16, "", csvCellState.texString);

                        UserParams up = UserAdatKiolvas(master1.kruserid, false);
                        rcsv.Cellamodi(17, up.User.krusernev, csvCellState.texString);

                        // Columns 1–17 are filled now, so the first optional column is 18.
                        inci = 17;
                        if (par.bizmegj)
                        {
                            if (!String.IsNullOrEmpty(master1.megjbiz))
                            {
                                rcsv.Cellamodi(inci + 1, master1.megjbiz, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        if (par.biznomegj)
                        {
                            if (!String.IsNullOrEmpty(master1.megjnobiz))
                            {
                                rcsv.Cellamodi(inci + 1, master1.megjnobiz, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        // Referenced documents are joined exactly as in the document list CSV:
                        // "name" + "number" + ";" per hit, with the last ";" removed.
                        if (par.hivatkozottbizonylatis)
                        {
                            sql = Hivatkozottqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);

                            List<ehivarcpenzadat> hivbiz = wkdc.Database.SqlQuery<ehivarcpenzadat>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid }).ToList();

                            string aux = String.Empty;
                            foreach (ehivarcpenzadat bt in hivbiz)
                            {
                                aux = aux + bt.hivbiznev + "" + bt.bszamstr + ";";
                            }

                            if (aux.Length > 1)
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                rcsv.Cellamodi(inci + 1, aux, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        if (par.gyariszamis && !par.reszletes)
                        {
                            sql = Gyariszamarcpenzqlosszeallit(master1.ev, master1.biztipid, master1.bszam);
                            List<string> gybiz = wkdc.Database.SqlQuery<string>(sql).ToList();
                            string aux = String.Empty;
                            foreach (string bt in gybiz)
                            {
                                aux = aux + bt + ";";
                            }

                            if (!String.IsNullOrEmpty(aux))
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                rcsv.Cellamodi(inci + 1, aux, csvCellState.texString);
                                inci++;
                            }
                            else
                            {
                                rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                                inci++;
                            }
                        }

                        // The detail query is keyed by the current row's document (ev, biztipid,
                        // bszam). Each returned line is written as a row with false, and the line
                        // columns start at inci + 1.
                        if (par.reszletes)
                        {
                            sql = Reszletessqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);
                            string gyarsql;
                            List<Vevoszallitolistadetail> detail = wkdc.Database.SqlQuery<Vevoszallitolistadetail>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid }).ToList();
                            string numberformat = "{0:" + strproc.FindStringParam(par.altparam, "mask", "N2") + "}"; ;
                            // bruttoesdiff, marzs and bisz are declared once per document and keep
                            // their last value from line to line; they are reassigned only when
                            // kerloptid is set and erfizmod is 0, 1 or 2.
                            decimal bruttoar, bruttoesdiff = 0, marzs = 0, bisz = 0;

                            foreach (Vevoszallitolistadetail detail1 in detail)
                            {
                                rcsv.Cellamodi(1 + inci, detail1.raktid ?? "", csvCellState.texString);
                                if (!String.IsNullOrEmpty(detail1.termekkid)) rcsv.Cellamodi(2 + inci, detail1.termekkid, csvCellState.texString);
                                else rcsv.Cellamodi(2 + inci, detail1.termekid.ToString(), csvCellState.texString);
                                rcsv.Cellamodi(3 + inci, detail1.termeknev, csvCellState.texString);
                                rcsv.Cellamodi(4 + inci, String.Format(numberformat, detail1.mennyiseg), csvCellState.texFloat);
                                rcsv.Cellamodi(5 + inci, detail1.kegysegnev, csvCellState.texString);
                                rcsv.Cellamodi(6 + inci, String.Format(numberformat, detail1.engedmeny), csvCellState.texFloat);
                                if (master1.devizae > 0)
                                {
                                    bruttoar = detail1.nettodevizaeladar;
                                }
                                else
                                {
                                    bruttoar = detail1.nettoeladar;
                                }
                                rcsv.Cellamodi(7 + inci, String.Format(numberformat, bruttoar), csvCellState.texFloat);
                                rcsv.Cellamodi(8 + inci, String.Format(numberformat, detail1.afa), csvCellState.texFloat);
                                if (master1.devizae > 0)
                                {
                                    bruttoar = detail1.mennyiseg * detail1.nettodevizaeladar * (1 + detail1.engedmeny / 100);
                                }
                                else
                                {
                                    bruttoar = detail1.mennyiseg * detail1.nettoeladar * (1 + detail1.engedmeny / 100);
                                }
                                if (!par.netto)
                                {
                                    bruttoar *= (1 + detail1.afa / 100);
                                }
                                rcsv.Cellamodi(9 + inci, String.Format(numberformat, bruttoar), csvCellState.texFloat);
                                // With a saved query, erfizmod 1 sets bruttoesdiff to 1, which
                                // prints with the mask ("1.00" with N2). Modes 0 and 2 set 0 and
                                // leave the cell empty, and any other value keeps the previous
                                // value, initially 0.
                                if (par.kerloptid != null)
                                {
                                    switch (par.erfizmod)
                                    {
                                        case 0:
                                            bruttoesdiff = 0;  //nincs
                                            break;
                                        case 1:
                                            bruttoesdiff = 1;  //sorokra
                                            break;
                                        case 2:
                                            bruttoesdiff = 0;  //osszesitve
                                            break;
                                    }

                                    if (bruttoesdiff == 0) rcsv.Cellamodi(10 + inci, "", csvCellState.texString);
                                    else rcsv.Cellamodi(10 + inci, String.Format(numberformat, bruttoesdiff), csvCellState.texFloat);
                                }
                                else
                                {
                                    rcsv.Cellamodi(10 + inci, "", csvCellState.texString);
                                }
                                // With tetelmegj the remark is written afterwards into the same
                                // cell 10 + inci, replacing what the step above put there.
                                if (par.tetelmegj)
                                {
                                    if (!String.IsNullOrEmpty(detail1.megjbiz))
                                    {
                                        rcsv.Cellamodi(10 + inci, detail1.megjbiz, csvCellState.texString);
                                    }
                                    else
                                    {
                                        rcsv.Cellamodi(10 + inci, "", csvCellState.texString);
                                    }
                                }
                                rcsv.Cellamodi(11 + inci, "", csvCellState.texString);
                                if (par.gyariszamis)
                                {
                                    gyarsql = Gyariszamarctetqlosszeallit(detail1.tetelid);
                                    List<string> geklist = wkdc.Database.SqlQuery<string>(gyarsql).ToList();
                                    string geksor = String.Empty;
                                    foreach (string reit in geklist)
                                    {
                                        geksor = geksor + reit + ";";
                                    }
                                    if (!String.IsNullOrEmpty(geksor))
                                    {
                                        geksor = geksor.Substring(0, geksor.Length - 1);
                                        if (par.tetelmegj) rcsv.Cellamodi(11 + inci, geksor, csvCellState.texString);
                                        else rcsv.Cellamodi(11 + inci, geksor, csvCellState.texString);
                                    }
                                }

                                // With a saved query, erfizmod decides what fills columns 12 +
                                // inci and 13 + inci. Mode 0 gives the unit and total margin
                                // before rounding, mode 1 the rounded unit margin only, and mode 2
                                // the rounded total only. Example: nettoeladar 10.456,
                                // nettonyilvar 8, kerekit 1 and quantity 4 give "2.46" and "9.82"
                                // in mode 0, "2.50" in mode 1 and "10.00" in mode 2 with N2.
                                // Without a saved query both cells stay empty.
                                string marzsaz = "";
                                string bzsaz = "";
                                if (par.kerloptid != null)
                                {
                                    switch (par.erfizmod)
                                    {
                                        case 0:
                                            marzs = 1;  //Marzsoron
                                            bisz = 1;  //Besz.soron
                                            break;
                                        case 1:
                                            marzs = 2;  //Marzsoron
                                            bisz = 0;  //Besz.soron
                                            break;
                                        case 2:
                                            marzs = 0;  //Marzsoron
                                            bisz = 2;  //Besz.soron
                                            break;
                                    }

                                    // Each of these helpers runs its own query through
                                    // kerekitesmarzs, so mode 0 costs two extra database round
                                    // trips per detail line.
                                    if (marzs == 1) marzsaz = String.Format(numberformat, kerekitesmarzsfeszerhat(detail1.tetelid));
                                    if (marzs == 2) marzsaz = String.Format(numberformat, kerekitesmarzsatlehul(detail1.tetelid));
                                    if (bisz == 1) bzsaz = String.Format(numberformat, kerekitesfeszerhatosszesen(detail1.tetelid));
                                    if (bisz == 2) bzsaz = String.Format(numberformat, kerekiteslehulosszesen(detail1.tetelid));
                                }
                                rcsv.Cellamodi(12 + inci, marzsaz, csvCellState.texString);
                                rcsv.Cellamodi(13 + inci, bzsaz, csvCellState.texString);

                                rcsv.Write(false);
                            }
                        }
                        else
                        {
                            // Without detail mode the three cells after inci are emptied and one
                            // row per line item is written with true.
                            rcsv.Cellamodi(inci + 1, "", csvCellState.texString);
                            rcsv.Cellamodi(inci + 2, "", csvCellState.texString);
                            rcsv.Cellamodi(inci + 3, "", csvCellState.texString);
                            rcsv.Write(true);
                        }

                        // Same integer percentage and cancellation rule as the other exports;
                        // after a break the rows written so far remain.
                        darabszam++;
                        if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * darabszam / count),
                            GeneralFunctions.gettexts(scrBizonylatFej, 9) + ": {0}/{1}", darabszam, count))
                        {
                            bbreak = true;
                            break;
                        }
                    }
                }
            }
            // rcsv is disposed and returned on every path, cancellation and empty list included.
            rcsv.Dispose();
            return rcsv;
        }


        /// <summary>
        /// Kerekítési eltérés lista elkészítése PDF formátumban
        /// </summary>
        /// <param name="bw">Hátterben futó worker eljárás objektum (BackgroundWorker)</param>
        /// <param name="we">Hátterben futó worker eljárás event</param>
        /// <param name="par">Listaparams struktúra</param>
        /// <returns></returns>
        public TPDFReport KerekitesPDF(ref BackgroundWorker bw, DoWorkEventArgs we, Listaparams par)
        {
            // Draws the rounding list as a PDF: one r[1] row per document line with the last
            // purchase price and the rounded price and value, followed by a price row, remark,
            // serial numbers, referenced documents and detail lines. When a saved query is used,
            // the header layout depends on erfizmod and kerupdate and is tracked by the column
            // offset ik. With kerupdate 1 each changed rounded price is written back to the price
            // table while the report is built. Unlike KerekitesCSV, the overlay here does not
            // reset kerupdate.
            TPDFReport PDFReport = new TPDFReport(ref bw, we)
            {
                orientacio = par.hkim == 0 ? TPDFReport.Lap.pdffekvo : TPDFReport.Lap.pdfalbvo
            };
            bool bbreak = true;
            using (var wkdc = new webkalmarEntities())
            {
                UserParams ip = _user.Clone();
                if (par.kerloptid != null)
                {
                    GeneralFunctions.KerLoad(wkdc, ref ip, par.kerloptid, par.kerlopttetid);
                    par.datumtol = ip.KerParams.Datumtol;
                    par.datumig = ip.KerParams.Datumig;
                    par.listakod = ip.KerParams.Listakod;
                    par.pcsopid = ip.KerParams.Penzcsopid;
                    par.vevokartya = ip.KerParams.Vevokartya;
                    par.eutip = ip.KerParams.Eutip;
                    par.gyariszam = ip.KerParams.Gyariszam;
                    par.raktar = ip.KerParams.Raktar;
                    par.cikkcsopid = ip.KerParams.Cikkcsopid;
                    par.devizatip = ip.KerParams.Devizatip;
                    par.alap = ip.KerParams.Alaplistanev;
                    par.uzlet = ip.KerParams.Uzletkoto;
                    par.selkod = ip.KerParams.Selejtkod;
                    par.selnev = ip.KerParams.Selejtnev;
                    par.erfizmod = ip.KerParams.Erfizmod;
                }

                string sql = kerekitesistablaosszeallit(par, ip);

                // master is not materialized: Any, Count and the foreach each run the master SQL
                // again, and the foreach reads its rows while other commands run on the same
                // context.
                IEnumerable<Kerekiteslistamaster> master = wkdc.Database.SqlQuery<Kerekiteslistamaster>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid, par.devizatip }.Concat(listaszuroertekek(par)).ToArray());

                PDFReport.keszit(bw, we, Translationwithparam.GetWord("24"));

                // Same empty handling as the document list PDF: a message box and null, after
                // keszit has already run.
                if (!master.Any())
                {
                    MessageBox.Show(Translationwithparam.GetWord("2"), Translationwithparam.GetWord("1"), System.Windows.MessageBoxButton.OK);
                    return null;
                }
                PDFReport.Fbetu("DejaVu Sans Condensed", 6, false, false);
                string tallcs = "r:1";
                if (par.gyariszamis) tallcs = tallcs + ",r:7";
                if (par.hivatkozottbizonylatis) tallcs = tallcs + ",r:14";
                if (par.tetelmegj) tallcs = tallcs + ",r:4";
                if (par.bizmegj) tallcs = tallcs + ",r:2";
                if (par.giripar == 0 && par.biznomegj) tallcs = tallcs + ",r:3";
                if (par.reszletes) tallcs = tallcs + ",r:5";

                PDFReport.Tablazatcreate(ref bw, we, tallcs);

                // Captions for adat 0–8 are drawn first. When there are rows, the erfizmod and
                // kerupdate adjustments below place the remaining captions and the header is drawn
                // a second time.
                PDFReport.r[1].adat[0] = Translationwithparam.GetWord("3");
                PDFReport.r[1].adat[1] = Translationwithparam.GetWord("4");
                PDFReport.r[1].adat[2] = Translationwithparam.GetWord("5");
                PDFReport.r[1].adat[3] = Translationwithparam.GetWord("6");
                PDFReport.r[1].adat[4] = Translationwithparam.GetWord("7");
                PDFReport.r[1].adat[5] = Translationwithparam.GetWord("16");
                PDFReport.r[1].adat[6] = Translationwithparam.GetWord("17");
                PDFReport.r[1].adat[7] = Translationwithparam.GetWord("18");
                PDFReport.r[1].adat[8] = Translationwithparam.GetWord("19");
                PDFReport.TablazatFejlecRajzol(1);
                string numberformat = "{0:" + strproc.FindStringParam(par.altparam, "mask", "N2") + "}";

                int count = master.Count();
                int darabszam = 0;
                int tossz = 0, inci;
                if (count > 0)
                {
                    bool b1 = true;
                    // kerek, o, ik and szor describe the column layout; ik is the offset added to
                    // 7 and 8 for the rounded price and value cells.
                    short kerek = 0;
                    decimal bruttoar, marzs, bisz;
                    double o = 0;
                    short ik = 1, szor = 1;

                    // Mode 1 sets adat[7] and adat[8] again with the texts "18" and "19" and makes
                    // o = 1, ik = 2, szor = 2. Every other mode, unknown values included, calls
                    // torol(7) on r[1] and keeps o = 0, ik = 1, szor = 1.
                    if (par.kerloptid != null)
                    {
                        switch (par.erfizmod)
                        {
                            case 0:
                                o = 0;  //nincs
                                PDFReport.r[1].torol(7);
                                break;
                            case 1:
                                o = 1;  //sorokra
                                ik = 2;
                                PDFReport.r[1].adat[7] = Translationwithparam.GetWord("18");
                                PDFReport.r[1].adat[8] = Translationwithparam.GetWord("19");
                                szor = 2;
                                break;
                            case 2:
                                o = 0;  //osszesitve
                                PDFReport.r[1].torol(7);
                                break;
                            default:
                                o = 0;
                                PDFReport.r[1].torol(7);
                                break;
                        }

                        // kerek is read from par.altparam with Convert.ToInt16, so for these two
                        // ids altparam must hold a whole number or the conversion throws; a null
                        // altparam gives 0. Any other id leaves kerek at 0.
                        kerek = 0;
                        switch (par.kerloptid)
                        {
                            case KEREKITESIELTERES:
                                if (Convert.ToInt16(par.altparam) != 0) kerek = Convert.ToInt16(par.altparam);
                                break;
                            case LEALAPARKEREKITES:
                                kerek = Convert.ToInt16(par.altparam);
                                break;
                        }
                        // ik = ik + szor × o, so mode 1 gives 2 + 2 × 1 = 4 and every other mode 1
                        // + 1 × 0 = 1.
                        ik = (short)(ik + szor * (short)o);
                        // With kerupdate 1, two captions go to adat[11 - ik] and adat[12 - ik] and
                        // ik drops by two: mode 1 writes adat[7] and adat[8] and ends with ik 2,
                        // the other modes write adat[10] and adat[11] and end with ik -1. Without
                        // an update, torol(11 - ik) runs twice at the same index (7 in mode 1, 10
                        // otherwise) and ik stays unchanged.
                        if (par.kerupdate == 1)
                        {
                            PDFReport.r[1].adat[11 - ik] = Translationwithparam.GetWord("26");
                            ik--;
                            PDFReport.r[1].adat[11 - ik] = Translationwithparam.GetWord("27");
                            ik--;
                        }
                        else
                        {
                            PDFReport.r[1].torol(11 - ik);
                            PDFReport.r[1].torol(11 - ik);
                        }
                    }
                    // kerekbalresz places the translated texts "20", "21" and "22" according to
                    // the mode and update settings, for example at 8, 7 and 6 without a saved
                    // query.
                    PDFReport.r[1].adat[kerekbalresz(par, 2)] = Translationwithparam.GetWord("20");
                    PDFReport.r[1].adat[kerekbalresz(par, 1)] = Translationwithparam.GetWord("21");
                    PDFReport.r[1].adat[kerekbalresz(par, 0)] = Translationwithparam.GetWord("22");
                    PDFReport.r[1].adat[9] = Translationwithparam.GetWord("2");
                    PDFReport.TablazatFejlecRajzol(1);

                    foreach (Kerekiteslistamaster master1 in master)
                    {
                        // The three working values are reset for every row so that one document
                        // line cannot carry its figures into the next.
                        bruttoar = 0;
                        marzs = 0;
                        bisz = 0;
                        PDFReport.r[1].adat[0] = master1.biztipnev;
                        PDFReport.r[1].adat[1] = master1.bszamstr;
                        if (master1.bizkelt != null) PDFReport.r[1].adat[2] = master1.bizkelt.Value.ToString("yyyy.MM.dd.");
                        else PDFReport.r[1].adat[2] = string.Empty;
                        if (master1.teljdat != null) PDFReport.r[1].adat[3] = master1.teljdat.Value.ToString("yyyy.MM.dd.");
                        else PDFReport.r[1].adat[3] = string.Empty;
                        if (master1.fizhat != null) PDFReport.r[1].adat[4] = master1.fizhat.Value.ToString("yyyy.MM.dd.");
                        else PDFReport.r[1].adat[4] = string.Empty;
                        PDFReport.r[1].adat[5] = master1.termekid.ToString();
                        PDFReport.r[1].adat[6] = master1.termeknev;
                        // The last purchase price before this document's issue date, rounded to an
                        // integer, goes to adat[7]. The four values are passed in the order of the
                        // SQL's @p0–@p3, and FirstOrDefault shows 0 when no purchase is found.
                        sql = kerekitesbeszerzesSql(master1.termekid, master1.ev, master1.biztipid, master1.bszam);
                        int uj = wkdc.Database.SqlQuery<int>(sql, master1.termekid, master1.ev, master1.biztipid, master1.bszam).FirstOrDefault();
                        PDFReport.r[1].adat[7] = uj.ToString();
                        if (par.kerloptid != null)
                        {
                            // The rounded price uses the "mask" key of altparam or, by default,
                            // "N" plus the document's decimal count, so kerekites 2 prints 123.46
                            // with two decimals.
                            PDFReport.r[1].adat[7 + ik] = String.Format("{0:" + strproc.FindStringParam(par.altparam, "mask", "N" + master1.kerekites.ToString()) + "}", master1.ujeladar);
                            // tossz grows by kerek × 100 for base documents (devizae below 1) and
                            // by kerek × 10000 otherwise; with kerek 2 a base row adds 200.
                            if (master1.devizae < 1) tossz = tossz + kerek * 100;
                            else tossz = tossz + kerek * 10000;
                            // The rounded line value is shown without decimals, so 370.38 prints
                            // as "370"; zero prints as "0".
                            if (master1.ujertek == 0) PDFReport.r[1].adat[8 + ik] = "0";
                            else PDFReport.r[1].adat[8 + ik] = Convert.ToString(Math.Round(master1.ujertek, 0));

                            // Only rows whose price changes on rounding are written back, and only
                            // with kerupdate 1. The four values match @p0–@p3 of
                            // kerekitesupdatesql, and "OK" goes to adat[9 + ik]. The price table
                            // changes as each such row is reached, so the rows processed before a
                            // cancellation stay updated.
                            if (master1.eladar != master1.ujeladar)
                            {
                                if (par.kerupdate == 1)
                                {
                                    sql = kerekitesupdatesql(master1.ujeladar, master1.termekid);
                                    wkdc.Database.ExecuteSqlCommand(sql, master1.ujeladar, master1.termekid, master1.artipid, master1.kegysegid);
                                    PDFReport.r[1].adat[8 + ik + 1] = "OK";
                                }
                            }
                        }
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        PDFReport.Soremeles(0);

                        // With a saved query an r[2] row shows the price, net or gross by netto.
                        // Base prices are used when devizatip is "HUF" or empty or devizae is 1,
                        // and currency prices otherwise, each with its own translated label around
                        // numberformat.
                        if (par.kerloptid != null)
                        {
                            if (par.devizatip == "HUF" || par.devizatip == "" || master1.devizae == 1)
                            {
                                if (par.netto) { bruttoar = Convert.ToDecimal(master1.nettoeladar); PDFReport.r[2].adat[0] = Translationwithparam.GetWord("10") + numberformat + Translationwithparam.GetWord("11"); PDFReport.r[2].nm(0, master1.nettoeladar); }
                                else { bruttoar = Convert.ToDecimal(master1.bruttoeladar); PDFReport.r[2].adat[0] = Translationwithparam.GetWord("12") + numberformat + Translationwithparam.GetWord("11"); PDFReport.r[2].nm(0, master1.bruttoeladar); }
                            }
                            else
                            {
                                if (par.netto) { bruttoar = Convert.ToDecimal(master1.nettodevizaeladar); PDFReport.r[2].adat[0] = Translationwithparam.GetWord("28") + numberformat + Translationwithparam.GetWord("11"); PDFReport.r[2].nm(0, master1.nettodevizaeladar); }
                                else { bruttoar = Convert.ToDecimal(master1.bruttodevizaeladar); PDFReport.r[2].adat[0] = Translationwithparam.GetWord("29") + numberformat + Translationwithparam.GetWord("11"); PDFReport.r[2].nm(0, master1.bruttodevizaeladar); }
                            }
                            PDFReport.r[2].adat[1] = string.Empty;
                            PDFReport.TablazatSorRajzol(2);
                        }
                        PDFReport.Soremeles(0);

                        // In this report tetelmegj governs the document remark, which is labelled
                        // with the translated text "30".
                        if (par.tetelmegj && !String.IsNullOrEmpty(master1.megjbiz))
                        {
                            PDFReport.r[2].adat[0] = Translationwithparam.GetWord("30") + master1.megjbiz;
                            PDFReport.TablazatSorRajzol(2);
                            PDFReport.Soremeles(0);
                        }

                        // Serial numbers of this product's lines on this document; the four values
                        // follow the SQL's order ev, biztipid, bszam, termekid.
                        if (par.gyariszamis)
                        {
                            sql = Gyariszamarccsoportqlosszeallit(master1.termekid, master1.ev, master1.biztipid, master1.bszam);
                            List<string> gybiz = wkdc.Database.SqlQuery<string>(sql, master1.ev, master1.biztipid, master1.bszam, master1.termekid).ToList();
                            string aux = String.Empty;
                            foreach (string bt in gybiz)
                            {
                                aux = aux + bt + ";";
                            }

                            if (!String.IsNullOrEmpty(aux))
                            {
                                aux = aux.Substring(0, aux.Length - 1);
                                PDFReport.r[2].adat[0] = strproc.FindStringParam(par.altparam, "gyariszamstring", "Gyári szám ") +
                                Translationwithparam.GetWord("31") + aux;
                                PDFReport.TablazatSorRajzol(2);
                                PDFReport.Soremeles(0);
                            }
                        }

                        if (par.hivatkozottbizonylatis)
                        {
                            sql = Hivatkozottqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);

                            IEnumerable<ehivarcpenzadat> hivbiz = wkdc.Database.SqlQuery<ehivarcpenzadat>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid });

                            bool bot = true;
                            foreach (ehivarcpenzadat bt in hivbiz)
                            {
                                PDFReport.r[4].adat[0] = "";
                                PDFReport.r[4].adat[1] = bt.hivbiznev;
                                PDFReport.r[4].adat[2] = bt.bszamstr;

                                PDFReport.TablazatSorRajzol(4, bot);
                                bot = false;
                            }
                        }

                        // Detail lines of the row's document go into r[5], and a zero discount
                        // prints as an empty cell.
                        if (par.reszletes)
                        {
                            sql = Reszletessqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);

                            IEnumerable<Vevoszallitolistadetail> detail = wkdc.Database.SqlQuery<Vevoszallitolistadetail>(sql, new object[] { par.datumtol, par.datumig, par.listakod, ip.User.kruserid, par.pcsopid, par.vevokartya, par.eutip, par.gyariszam, par.raktar, par.cikkcsopid });
                            bool bel = true;
                            string numberformat2 = Translationwithparam.GetWord("10") + strproc.FindStringParam(par.altparam, "mask", "N2") + Translationwithparam.GetWord("11");
                            string numberformat3 = strproc.FindStringParam(par.altparam, "mask", "N2") + "%";
                            decimal bruttoesdiff = 0;
                            foreach (Vevoszallitolistadetail detail1 in detail)
                            {
                                inci = 0;
                                PDFReport.r[5].adat[0] = detail1.raktid == null ? "" : detail1.raktid;
                                if (!String.IsNullOrEmpty(detail1.termekkid)) PDFReport.r[5].adat[1] = detail1.termekkid;
                                else PDFReport.r[5].adat[1] = detail1.termekid.ToString();
                                PDFReport.r[5].adat[2] = detail1.termeknev;
                                PDFReport.r[5].adat[3] = string.Format(numberformat2, detail1.mennyiseg);
                                PDFReport.r[5].adat[4] = detail1.kegysegnev;
                                if (detail1.engedmeny != 0)
                                {
                                    PDFReport.r[5].adat[5] = string.Format(numberformat3, detail1.engedmeny);
                                }
                                else
                                {
                                    PDFReport.r[5].adat[5] = "";
                                }

                                // The line value is computed as in the document list, e.g. 2 × 100
                                // × 1.1 = 220 net.
                                if (master1.devizae > 0) bruttoar = detail1.mennyiseg * detail1.nettodevizaeladar * (1 + detail1.engedmeny / 100);
                                else bruttoar = detail1.mennyiseg * detail1.nettoeladar * (1 + detail1.engedmeny / 100);

                                if (!par.netto) bruttoar *= (1 + detail1.afa / 100);

                                PDFReport.r[5].adat[6] = string.Format(numberformat, bruttoar);

                                // With a saved query, adat[7 + ik] and adat[8 + ik] get the unit
                                // and total margin before rounding, and then the mode switch adds
                                // or replaces cells. Mode 1 (o = 1) fills adat[7], [8] and [9];
                                // mode 2 puts into adat[8] the sum of the unit margins before and
                                // after rounding, e.g. 2.456 + 2.5 = 4.956. adat[10] gets the
                                // translated text "23" in every mode.
                                if (par.kerloptid != null)
                                {
                                    PDFReport.r[5].adat[7 + ik] = string.Format(numberformat, kerekitesmarzsfeszerhat(detail1.tetelid));
                                    PDFReport.r[5].adat[8 + ik] = string.Format(numberformat, kerekitesfeszerhatosszesen(detail1.tetelid));
                                    switch (par.erfizmod)
                                    {
                                        case 0:
                                            PDFReport.r[5].adat[6 + (int)o] = Translationwithparam.GetWord("22");
                                            break;
                                        case 1:
                                            PDFReport.r[5].adat[6 + (int)o] = Translationwithparam.GetWord("16");
                                            PDFReport.r[5].adat[7 + (int)o] = Translationwithparam.GetWord("36") +
                                            string.Format(numberformat, kerekitesmarzsatlehul(detail1.tetelid));
                                            PDFReport.r[5].adat[8 + (int)o] = Translationwithparam.GetWord("36") + string.Format(numberformat, kerekiteslehulosszesen(detail1.tetelid));
                                            break;
                                        case 2:
                                            PDFReport.r[5].adat[7] = Translationwithparam.GetWord("19");
                                            bruttoar = 0;
                                            bisz = 0;
                                            marzs = kerekitesmarzsfeszerhat(detail1.tetelid);
                                            PDFReport.r[5].adat[8] = string.Format(numberformat, marzs + kerekitesmarzsatlehul(detail1.tetelid));
                                            PDFReport.r[5].adat[9] = Translationwithparam.GetWord("22");
                                            break;
                                        default:
                                            PDFReport.r[5].adat[7 + ik] = string.Empty; PDFReport.r[5].adat[8 + ik] = string.Empty;
                                            PDFReport.r[5].adat[9] = Translationwithparam.GetWord("22");
                                            break;
                                    }
                                    PDFReport.r[5].adat[10] = Translationwithparam.GetWord("23");
                                }

                                PDFReport.TablazatSorRajzol(5, bel);
                                bel = false;

                                // After each detail line, r[10] shows 1 formatted with the mask in
                                // mode 1 ("1.00" with N2) and the translated text "22" in modes 0
                                // and 2; any other mode keeps the previous value.
                                if (par.kerloptid != null)
                                {
                                    switch (par.erfizmod)
                                    {
                                        case 0:
                                            bruttoesdiff = 0;  //nincs
                                            break;
                                        case 1:
                                            bruttoesdiff = 1;  //sorokra
                                            break;
                                        case 2:
                                            bruttoesdiff = 0;  //osszesitve
                                            break;
                                    }

                                    if (bruttoesdiff == 0) PDFReport.r[10].adat[0] = Translationwithparam.GetWord("22");
                                    else PDFReport.r[10].adat[0] = string.Format(numberformat, bruttoesdiff);
                                    PDFReport.TablazatSorRajzol(10);
                                }

                                if (par.tetelmegj && !String.IsNullOrEmpty(detail1.megjbiz))
                                {
                                    PDFReport.r[6].adat[0] = Translationwithparam.GetWord("30") + detail1.megjbiz;
                                    PDFReport.TablazatSorRajzol(6);
                                    PDFReport.Soremeles(0);
                                }

                                // When the line has serial numbers they are drawn into r[2] with
                                // the translated text "31", followed by an advance of 5 here and
                                // another one below.
                                if (par.gyariszamis)
                                {
                                    sql = Gyariszamarctetqlosszeallit(detail1.tetelid);
                                    List<string> geklist = wkdc.Database.SqlQuery<string>(sql).ToList();
                                    string geksor = String.Empty;
                                    foreach (string reit in geklist)
                                    {
                                        geksor = geksor + reit + ";";
                                    }
                                    if (!String.IsNullOrEmpty(geksor))
                                    {
                                        geksor = geksor.Substring(0, geksor.Length - 1);
                                        PDFReport.r[2].adat[0] = Translationwithparam.GetWord("31") + geksor;
                                        PDFReport.TablazatSorRajzol(2);
                                        PDFReport.Soremeles(5);
                                    }
                                }

                                // Every detail line ends with an advance of 5, so a line with
                                // serial numbers advances twice.
                                PDFReport.Soremeles(5);
                            }
                        }

                        // Same integer percentage and cancellation rule; after a break the closing
                        // line and Lezar still run and the partial report is returned.
                        darabszam++;
                        if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * darabszam / count),
                            GeneralFunctions.gettexts(scrBizonylatFej, 9) + ": {0}/{1}", darabszam, count))
                        {
                            bbreak = true;
                            break;
                        }
                    }

                }
                TablazatLablecKiiratas(PDFReport);
                PDFReport.Lezar();

            }
            return PDFReport;
        }
    

        // A listát kérő felhasználó, a lista szövegeinek kulcsa és a lista neve.
        public UserParams _user = new UserParams { User = prgvar.Aktuseradat };
        /// <summary>
        /// The key passed to csvcreate and to GeneralFunctions.gettexts; gettexts with index 9
        /// supplies the prefix of the "darabszam/count" progress message.
        /// </summary>
        public string scrBizonylatFej = "scrBizonylatFej";
        /// <summary>
        /// txtListaNev is passed to the csvcreate constructor by both CSV exports and stays empty
        /// unless set from outside.
        /// </summary>
        public string txtListaNev = string.Empty;

        // Mentett lekérdezések listakódjai (Listaparams.kerloptid): kerekítési eltérés lista (a
        // vevoszallreport is 300-as kóddal kéri) és a lefelé, alapárra kerekítés.
        public const int KEREKITESIELTERES = 300;
        /// <summary>
        /// kerekitesistablaosszeallit narrows to differing prices only for KEREKITESIELTERES, so
        /// with this id every line is listed; KerekitesPDF also reads kerek from altparam for this
        /// id even when the value is 0.
        /// </summary>
        public const int LEALAPARKEREKITES = 302;

        /// <summary>
        /// A bizonylatlisták közös szűrőfeltételei az arcpenz (a) / partner (p) táblákra. A
        /// paraméterek sorrendje: @p0 datumtol, @p1 datumig, @p2 listakod, @p3 kruserid,
        /// @p4 pcsopid, @p5 vevokartya, @p6 eutip, @p7 gyariszam, @p8 raktar, @p9 cikkcsopid,
        /// @p10 devizatip, @p11-től a típusok és fizetési módok (listaszuroertekek).
        /// </summary>
        private string listaszurofeltetelek(Listaparams par)
        {
            // Starting with WHERE 1=1 lets every condition start with AND, whether or not one came
            // before it. The date range includes both ends; datumtip 1 filters on bizkelt and any
            // other value on teljdat.
            string sql = " WHERE 1=1";
            if (par.datumtip == 1) sql += " AND a.bizkelt >= @p0 AND a.bizkelt <= @p1";
            else sql += " AND a.teljdat >= @p0 AND a.teljdat <= @p1";
            // The IN lists are numbered from @p11 because @p0–@p10 are the fixed values every
            // caller passes. Their position in the text does not matter, only the placeholder
            // numbers do.
            sql += listaszuroinlistak(par, 11);
            // Storno documents are excluded unless par.sztorno is set.
            if (!par.sztorno) sql += " AND a.storno = 0";
            // The partner and product selection lists are matched on list code @p2 and user @p3,
            // so a selection stored for another list or user does not apply here.
            if (par.kivpartner) sql += " AND EXISTS (SELECT 1 FROM cs$partner k WHERE k.Id = a.partnerid AND k.Lista = @p2 AND k.kruser = @p3)";
            // pcsopid 0 means no partner group filter; cikkcsopid 0 and eutip -1 likewise switch
            // off their conditions.
            if (par.pcsopid != 0) sql += " AND EXISTS (SELECT 1 FROM pcsop pc WHERE pc.partnerid = a.partnerid AND pc.pcstipid = @p4)";
            if (par.eutip != -1) sql += " AND a.eutip = @p6";
            if (par.kivcikk) sql += " AND EXISTS (SELECT 1 FROM arctet t1 INNER JOIN kivcikk kc ON kc.termekid = t1.termekid WHERE t1.ev = a.ev AND t1.biztipid = a.biztipid AND t1.bszam = a.bszam AND kc.listakod = @p2 AND kc.kruserid = @p3)";
            // The serial number filter matches a prefix, so gyariszam "AB1" finds a document
            // holding "AB123".
            if (!string.IsNullOrEmpty(par.gyariszam)) sql += " AND EXISTS (SELECT 1 FROM arctet t2 INNER JOIN gyariszam g ON g.tetelid = t2.tetelid WHERE t2.ev = a.ev AND t2.biztipid = a.biztipid AND t2.bszam = a.bszam AND g.gyariszam LIKE @p7 + '%')";
            if (!string.IsNullOrEmpty(par.raktar)) sql += " AND EXISTS (SELECT 1 FROM arctet t3 WHERE t3.ev = a.ev AND t3.biztipid = a.biztipid AND t3.bszam = a.bszam AND t3.raktid = @p8)";
            if (par.cikkcsopid != 0) sql += " AND EXISTS (SELECT 1 FROM arctet t4 INNER JOIN tcsop tc ON tc.termekid = t4.termekid WHERE t4.ev = a.ev AND t4.biztipid = a.biztipid AND t4.bszam = a.bszam AND tc.tcstipid = @p9)";
            // "összes" a "minden deviza" választás: minden pénznem, nincs feltétel.
            if (!string.IsNullOrEmpty(par.devizatip) && par.devizatip != "összes") sql += " AND a.devrovnev = @p10";
            return sql;
        }

        /// <summary>
        /// A típusok és fizetési módok IN listái, a helyek @p{elso}-től; értékeik a listaszuroertekek.
        /// </summary>
        private static string listaszuroinlistak(Listaparams par, int elso)
        {
            // The fizmods placeholders start after those of biztips: with elso 11, biztips
            // "1,2,'X'" takes @p11–@p13 and fizmods "5" takes @p14. An empty list adds neither a
            // condition nor placeholders.
            string sql = string.Empty;
            if (!string.IsNullOrEmpty(par.biztips)) sql += " AND a.biztipid IN (" + sqlinhelyek(par.biztips, elso) + ")";
            if (!string.IsNullOrEmpty(par.fizmods)) sql += " AND a.fizmodid IN (" + sqlinhelyek(par.fizmods, elso + sqlinelemek(par.biztips).Count) + ")";
            return sql;
        }

        /// <summary>
        /// A listaszurofeltetelek IN listáinak értékei (@p11-től a biztips, utánuk a fizmods
        /// elemei); a hívók a tizenegy szűrőérték után adják át őket.
        /// </summary>
        public object[] listaszuroertekek(Listaparams par)
        {
            // The values come out in placeholder order, biztips first, so they line up when the
            // caller appends them after the eleven fixed values.
            return sqlinelemek(par.biztips).Concat(sqlinelemek(par.fizmods)).ToArray();
        }

        /// <summary>
        /// Egy vesszővel elválasztott lista elemei paraméterértékként: a szám számként, más elem
        /// (egy pár határoló aposztróf nélkül) szövegként, mint az sqlinlista literáljai.
        /// </summary>
        private static List<object> sqlinelemek(string lista)
        {
            // Example: " 12, 'AB' ,C" gives 12 as a long, "AB" and "C". Empty entries are kept, so
            // "1,,2" yields three values with "" in the middle, and a lone "'" stays as written
            // because it is shorter than two characters.
            List<object> elemek = new List<object>();
            if (string.IsNullOrEmpty(lista)) return elemek;
            foreach (string resz in lista.Split(','))
            {
                string elem = resz.Trim();
                long szam;
                // Numbers are parsed with the invariant culture and an optional sign, so "-5"
                // becomes a long while "1.5" fails and is passed as text.
                if (long.TryParse(elem, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out szam)) elemek.Add(szam);
                else if (elem.Length >= 2 && elem.StartsWith("'") && elem.EndsWith("'")) elemek.Add(elem.Substring(1, elem.Length - 2));
                else elemek.Add(elem);
            }
            return elemek;
        }

        /// <summary>A lista elemeinek helyei az IN listában: @p{elso},@p{elso+1},...</summary>
        private static string sqlinhelyek(string lista, int elso)
        {
            // Only the element count matters here: "a,b,c" with elso 11 gives "@p11,@p12,@p13".
            return string.Join(",", sqlinelemek(lista).Select((e, i) => "@p" + (elso + i)));
        }

        /// <summary>
        /// A bizonylatlista (Vevoszallitolistamaster sorok) lekérdezése a felhasználó szűrőivel,
        /// rendezve esetén bizonylattípus, év és sorszám szerint rendezve.
        /// </summary>
        public string listaosszbizszurofeltet(bool rendezve, webkalmarEntities wkdc, Listaparams par, UserParams up)
        {
            // The LEFT JOIN keeps documents without a payment mode; their fiznev is then null,
            // which the writers turn into an empty cell. Base totals are forced to 0 with ISNULL
            // while currency totals can stay null, and storno is cast to int, which the writers
            // compare with 0 and 1.
            string sql = "SELECT a.ev, a.biztipid, a.bszam, b.besorolas, b.nev AS biztipnev, a.fizmodid, f.fiznev, a.bszamstr,"
                + " a.bizkelt, a.teljdat, a.fizhat, a.partnerid, p.nev1, a.artipid, CAST(a.storno AS int) AS storno, a.devrovnev, a.devizae,"
                + " ISNULL(a.nettovegosszeg,0) AS nettovegosszeg, ISNULL(a.bruttovegosszeg,0) AS bruttovegosszeg,"
                + " a.devizanettovegosszeg, a.devizabruttovegosszeg, a.kruserid, p.kulsoid, p.ugyintezo AS szemely, p.email,"
                + " p.telefon AS telfonszam, p.fax AS faxszam, a.megjbiz, a.megjnobiz"
                + " FROM arcpenz a INNER JOIN biztip b ON b.biztipid = a.biztipid"
                + " INNER JOIN partner p ON p.partnerid = a.partnerid"
                + " LEFT JOIN fizmod f ON f.fizmodid = a.fizmodid";
            sql += listaszurofeltetelek(par);
            // Without rendezve no ORDER BY is added and the database decides the row order.
            if (rendezve) sql += " ORDER BY a.biztipid, a.ev, a.bszam";
            return sql;
        }

        /// <summary>
        /// A kerekítési lista (Kerekiteslistamaster sorok): a bizonylatok tételei a bizonylat
        /// kerekítése (arcpenz.kerekit tizedes) szerint kerekített új eladási árral és értékkel;
        /// a kerekítési eltérés listában csak az eltérő árú tételek.
        /// </summary>
        public string kerekitesistablaosszeallit(Listaparams par, UserParams up)
        {
            // ar picks the currency net price for currency documents and the base net price
            // otherwise; it feeds eladar, ujeladar, arertek and the KEREKITESIELTERES filter.
            // Example: price 123.456 with kerekit 2 gives ujeladar 123.46. ujertek and
            // ujdevizaertek instead round the base price and the currency price separately and
            // multiply by mennyiseg.
            string ar = "CASE WHEN a.devizae > 0 THEN t.nettodevizaeladar ELSE t.nettoeladar END";
            string sql = "SELECT a.ev, a.biztipid, a.bszam, b.nev AS biztipnev, a.fizmodid, f.fiznev, a.bszamstr,"
                + " a.bizkelt, a.teljdat, a.fizhat, p.nev1, ISNULL(a.bruttovegosszeg,0) AS bruttovegosszeg, a.devizae, a.kruserid,"
                + " CAST(a.storno AS int) AS storno, a.megjbiz, a.megjnobiz, t.termekid, tm.nev AS termeknev, a.artipid, t.kegysegid,"
                + " " + ar + " AS eladar, t.nettoeladar, t.nettoeladar * (1 + t.afa / 100) AS bruttoeladar,"
                + " t.nettodevizaeladar, t.nettodevizaeladar * (1 + t.afa / 100) AS bruttodevizaeladar,"
                + " CAST(a.kerekit AS int) AS kerekites, ROUND(" + ar + ", a.kerekit) AS ujeladar,"
                + " ROUND(t.nettoeladar, a.kerekit) * t.mennyiseg AS ujertek, ROUND(t.nettodevizaeladar, a.kerekit) * t.mennyiseg AS ujdevizaertek,"
                + " " + ar + " * t.mennyiseg AS arertek"
                + " FROM arcpenz a INNER JOIN arctet t ON t.ev = a.ev AND t.biztipid = a.biztipid AND t.bszam = a.bszam"
                + " INNER JOIN biztip b ON b.biztipid = a.biztipid"
                + " INNER JOIN partner p ON p.partnerid = a.partnerid"
                + " INNER JOIN termek tm ON tm.termekid = t.termekid"
                + " LEFT JOIN fizmod f ON f.fizmodid = a.fizmodid";
            sql += listaszurofeltetelek(par);
            // Example: with kerekit 1 a price of 123.50 equals its rounded value and is left out,
            // while 123.456 differs from 123.5 and is listed.
            if (par.kerloptid == KEREKITESIELTERES) sql += " AND " + ar + " <> ROUND(" + ar + ", a.kerekit)";
            // tetelid is added to the ordering so that a document's lines come in line order.
            sql += " ORDER BY a.biztipid, a.ev, a.bszam, t.tetelid";
            return sql;
        }

        /// <summary>
        /// Egy tétel árrése a nyilvántartási árhoz képest: [0] egységnyi a kerekítés előtti,
        /// [1] a kerekített eladási árral, [2] a tétel mennyisége.
        /// </summary>
        private decimal[] kerekitesmarzs(int tetelid)
        {
            // Each call opens its own context and reads the line joined to its document to get the
            // decimal count kerekit; an unknown tetelid gives three zeros. Math.Round on a decimal
            // rounds midpoints to even by default, so 2.25 with kerekit 1 becomes 2.2. Example:
            // nettoeladar 10.456, nettonyilvar 8, kerekit 1 and mennyiseg 4 give { 2.456, 2.5, 4
            // }.
            using (var wkdc = new webkalmarEntities())
            {
                var t = (from tt in wkdc.arctet
                         join a in wkdc.arcpenz on new { tt.ev, tt.biztipid, tt.bszam } equals new { a.ev, a.biztipid, a.bszam }
                         where tt.tetelid == tetelid
                         select new { tt.nettoeladar, tt.nettonyilvar, tt.mennyiseg, a.kerekit }).FirstOrDefault();
                if (t == null) return new decimal[] { 0, 0, 0 };
                return new decimal[] { t.nettoeladar - t.nettonyilvar, Math.Round(t.nettoeladar, t.kerekit) - t.nettonyilvar, t.mennyiseg };
            }
        }

        /// <summary>
        /// Unit margin before rounding, 2.456 in the example above.
        /// </summary>
        public decimal kerekitesmarzsfeszerhat(int tetelid)
        {
            return kerekitesmarzs(tetelid)[0];
        }

        /// <summary>
        /// Unit margin after rounding, 2.5 in that example.
        /// </summary>
        public decimal kerekitesmarzsatlehul(int tetelid)
        {
            return kerekitesmarzs(tetelid)[1];
        }

        /// <summary>
        /// Total margin before rounding, 2.456 × 4 = 9.824; each of these wrappers makes its own
        /// database round trip.
        /// </summary>
        public decimal kerekitesfeszerhatosszesen(int tetelid)
        {
            decimal[] m = kerekitesmarzs(tetelid);
            return m[0] * m[2];
        }

        /// <summary>
        /// Total margin after rounding, 2.5 × 4 = 10.0.
        /// </summary>
        public decimal kerekiteslehulosszesen(int tetelid)
        {
            decimal[] m = kerekitesmarzs(tetelid);
            return m[1] * m[2];
        }

        /// <summary>
        /// A kerekítési lista nettó / ÁFA / bruttó fejléccellájának (i = 2, 1, 0) oszlopa: a
        /// fejlécfeliratok utolsó három oszlopa, azután, hogy a hívó erfizmod és kerupdate szerint
        /// oszlopokat törölt (a 7.-et az 1-es módon kívül, az 1-es mód árfrissítés nélkül a 7. és 8.-at).
        /// </summary>
        public int kerekbalresz(Listaparams par, int i)
        {
            // Traced for i = 2, 1, 0: no saved query gives 8, 7, 6; an erfizmod other than 1 gives
            // 7, 6, 5; mode 1 gives 8, 7, 6 with kerupdate 1 and 6, 5, 4 without it.
            if (par.kerloptid == null) return 8 - i;
            if (par.erfizmod != 1) return 7 - i;
            return (par.kerupdate == 1 ? 8 : 6) - i;
        }

        /// <summary>
        /// A termék utolsó beszerzési ára (33, 34, 37 típusú bizonylatok) egészre kerekítve, a
        /// megadott bizonylat kelte előttről. Paraméterek: @p0 termekid, @p1 ev, @p2 biztipid, @p3 bszam.
        /// </summary>
        public string kerekitesbeszerzesSql(int termekid, short ev, int biztipid, int bszam)
        {
            // The date comparison includes the document's own day, so a purchase on that day
            // counts, and a tie on the date goes to the highest tetelid. If the referenced
            // document does not exist, the subquery yields null, no row matches and the caller
            // gets 0.
            string sql = "SELECT TOP(1) CAST(ROUND(t.nettoeladar, 0) AS int) FROM arctet t";
            sql += " INNER JOIN arcpenz a ON a.ev = t.ev AND a.biztipid = t.biztipid AND a.bszam = t.bszam";
            sql += " WHERE a.biztipid IN (33, 34, 37) AND a.storno = 0 AND t.termekid = @p0";
            sql += " AND a.bizkelt <= (SELECT h.bizkelt FROM arcpenz h WHERE h.ev = @p1 AND h.biztipid = @p2 AND h.bszam = @p3)";
            sql += " ORDER BY a.bizkelt DESC, t.tetelid DESC";
            return sql;
        }

        /// <summary>
        /// A kerekített eladási ár visszaírása a termék ma érvényes forintos árába, a bizonylat
        /// ártípusának és a tétel egységének sorába. Paraméterek: @p0 ujeladar, @p1 termekid,
        /// @p2 artipid, @p3 kegysegid.
        /// </summary>
        public string kerekitesupdatesql(decimal ujeladar, int termekid)
        {
            // The subquery picks the price row that started most recently on or before the current
            // time for the product, price type and unit, with termekarid breaking ties. If there
            // is none it yields null and no row is updated. The caller passes the four values in
            // @p order.
            return "UPDATE termekar SET hufarnetto = @p0 WHERE termekarid = (SELECT TOP(1) termekarid FROM termekar"
                + " WHERE termekid = @p1 AND artipid = @p2 AND kegysegid = @p3 AND ervkezd <= GETDATE()"
                + " ORDER BY ervkezd DESC, termekarid DESC)";
        }

        /// <summary>
        /// Egy bizonylat adott termékű tételeinek gyári számai. Paraméterek: @p0 ev, @p1 biztipid,
        /// @p2 bszam, @p3 termekid.
        /// </summary>
        public string Gyariszamarccsoportqlosszeallit(int termekid, short ev, int biztipid, int bszam)
        {
            // The caller fills the four placeholders in the order ev, biztipid, bszam, termekid; a
            // line with several serial numbers returns each of them.
            string result = "select gyariszam.gyariszam from gyariszam";
            result = result + " join arctet on arctet.tetelid = gyariszam.tetelid";
            result = result + " where arctet.ev=@p0";
            result = result + " and arctet.biztipid=@p1";
            result = result + " and arctet.bszam=@p2";
            result = result + " and arctet.termekid=@p3";
            return result;
        }

        /// <summary>
        /// Devizanemenkénti összesen sorok a lista végére (érték a 10., devizanem a 11. cellában).
        /// </summary>
        public void osszesenkiir(List<TOsszesen> osszesen, ref TPDFReport PDFReport)
        {
            // One advance separates the totals from the table. Each total reuses r[1], clears adat
            // 0–9 and 12, and always formats with N2 regardless of the mask; only the first total
            // row is drawn with true.
            bool kellfolso = true;
            PDFReport.Soremeles(1);
            foreach (TOsszesen o in osszesen)
            {
                for (int i = 0; i < 10; i++) PDFReport.r[1].adat[i] = string.Empty;
                PDFReport.r[1].adat[10] = String.Format("{0:N2}", o.osszeg);
                PDFReport.r[1].adat[11] = o.devizanem;
                PDFReport.r[1].adat[12] = string.Empty;
                PDFReport.TablazatSorRajzol(1, kellfolso);
                PDFReport.Soremeles(0);
                kellfolso = false;
            }
        }

        /// <summary>
        /// A táblázat lezáró vonala a lista végén.
        /// </summary>
        public void TablazatLablecKiiratas(TPDFReport PDFReport)
        {
            PDFReport.Soremeles(0);
            PDFReport.AlapSorRajzol(false);
            PDFReport.Soremeles(0);
        }
    }
}
