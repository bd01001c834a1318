/*
 * Stores a batch of documents in one database transaction. For each document it reserves the next
 * number through a stored procedure and stamps that number on the header, the referenced
 * documents, the VAT breakdown and the lines. It then writes the lines with their serial numbers,
 * stock write-backs and fee components, and queues what must be sent later. Whether the
 * transaction is committed or rolled back depends on the combined res flag, while h and error
 * collect the kind of failure. Only after commit or rollback, and after the connection is closed,
 * does the finally block run the plug-in hook, post e-invoices from the PDF and XML saved during
 * the loop, and send the queued documents to Navonlinepost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Returns true only if every document got a positive number and every step that feeds res
        /// succeeded. Steps that only set h (2, 3, 4, 9) do not clear res, so the batch can still
        /// be committed. Such a document comes back with veglegesbsz 0, however, and is not queued
        /// for e-invoice sending.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Fotarol(ref List<tbizadat> badats, ref string warning, ref string error, Int16 sid, Boolean kimorbej, ref int h, Int16 fiok)
        {
            //h-> 0: minden OK, 2: arctet tarolas, 3: gyszam tarolas, 4: afabontasok, 9: hasznaltteszteles
            //   negativ: bizonylatszam kiosztasi hiba

            Boolean res = true;
            // The connection is opened explicitly below, so the transaction and every stored
            // procedure call share it. The finally block closes it.
            webkalmarEntities wkd = new webkalmarEntities(ConnString);
            // Holds the keys of documents with besorolas 1, 5 or 100. They are sent only after the
            // whole batch is committed, and only those dated on or after nvelesdatum.
            List<BetoltBizAdat> navall = new List<BetoltBizAdat>();
            // Stays null if opening the connection throws, which is why the catch checks it before
            // rolling back.
            DbContextTransaction ocatran = null;
            // Set once the transaction is committed; the plug-ins' after-save hook runs only then.
            bool tarolva = false;
            // Holds reduced copies (date, final number, tipus, type id, partner) of documents that
            // finished with h still 0. The finally block uses them to send e-invoices.
            List<tbizadat> tbadats = new List<tbizadat>();

            try
            {
                // Both are cleared once per call; every later message is appended, so one call can
                // collect texts from several documents.
                error = string.Empty;
                warning = string.Empty;

                // h is reset only here, not per document. Once one document sets it, every later
                // document in the same call fails the h == 0 test, gets veglegesbsz 0 and skips
                // the price write-back.
                h = 0;
                wkd.Database.Connection.Open();
                // One transaction for the whole batch: a single failing document rolls back all
                // the others too.
                ocatran = wkd.Database.BeginTransaction();

                foreach (tbizadat akt in badats)
                {
                    // A local copy is also needed because a foreach variable cannot be passed by
                    // ref, as Bizonylatkiolvas and TeteladatokKiolvas require below.
                    tbizadat tbadat = akt; //ez azért fontos, mert lambda kifejezéseknél nem referenciát, hanem értéket használ!!
                    // The year of the document date selects the number series and is stamped as ev
                    // on the header, the VAT rows, the references and the lines.
                    short ev = Convert.ToInt16(tbadat.fejlec.bizkelt.Year);

                    #region bizsorsz alaptablaban evi bejegyzes vizsgalat, (tarolas elott)

                    List<bizsorsz> lbszsz = new List<bizsorsz>();
                    // When the year has no numbering rows yet, Evnyitas opens it, and the type's
                    // series is reread into biztip.bs so the prefix and printdll below come from
                    // the new year.
                    lbszsz = (from s in wkd.bizsorsz where s.ev == ev select s).OrderBy(x => x.ev).Distinct().ToList();

                    if (lbszsz.Count() == 0)
                    {
                        this.Evnyitas(ev);
                        this.EgyBizsorszkiolvas(wkd, tbadat.fejlec.biztipid, Convert.ToInt16(tbadat.fejlec.bizkelt.Year), ref tbadat.biztip.bs);
                    }

                    #endregion bizsorsz alaptablaban evi bejegyzes vizsgalat, (tarolas elott)

                    #region Bizszavuvanyaz

                    // bszam_read gets the year, the type id and the date as yyyy-MM-dd text; s1 of
                    // the first row is the reserved number. A positive value is the number, and
                    // -1, -2 and -3 map to the messages in the else branch. With no row, linq is
                    // null, the next line throws, and the catch rolls everything back.
                    IEnumerable<bszam_readResult> result = wkd.Database.SqlQuery<bszam_readResult>("[bszam_read] @ev,@biztipid,@bizkeltdat ", new object[] { new SqlParameter("@ev", ev), new SqlParameter("@biztipid", tbadat.fejlec.biztipid), new SqlParameter("@bizkeltdat", tbadat.fejlec.bizkelt.ToString("yyyy-MM-dd")) });
                    bszam_readResult linq = (from s in result select s).FirstOrDefault();
                    int bsz = Convert.ToInt32(linq.s1);

                    // A failed number makes res false for good, but the loop continues with the
                    // remaining documents; the whole batch is rolled back at the end anyway.
                    res &= bsz > 0;
                    if (bsz > 0)
                    {
                        // New documents start as unprinted, and the print module name is taken
                        // from the number series.
                        tbadat.fejlec.nyomtatva = 0;
                        tbadat.fejlec.printdll = tbadat.biztip.bs.printdll;

                        tbadat.fejlec.ev = ev;
                        tbadat.fejlec.bszam = bsz;

                        // kerekit and bodastermkvissz are read from the altpar parameter text with
                        // default 0. Only the value 1 for bodastermkvissz enables the sale price
                        // write-back further down.
                        tbadat.fejlec.kerekit = Convert.ToInt16(obratiacommon.strproc.FindIntegerParam(tbadat.altpar, kifejezesek.kerekit, 0));
                        Boolean bodastermkvissz = Convert.ToInt16(obratiacommon.strproc.FindIntegerParam(tbadat.altpar, kifejezesek.bodastermkvissz, 0)) == 1;

                        if (tbadat.fejlec.bszamstr == null) tbadat.fejlec.bszamstr = string.Empty;
                        // Number text is built only when the caller gave none. For example, bsz 15
                        // gives "15/" followed by the year. With betujel "A", prevagypost 0 puts
                        // the letter in front ("A15/…"); any other value appends it after the
                        // year.
                        if (tbadat.fejlec.bszamstr.Trim() == "")
                        {
                            tbadat.fejlec.bszamstr = bsz.ToString() + "/" + tbadat.fejlec.ev.ToString();
                            if (tbadat.biztip.bs.betujel != null && tbadat.biztip.bs.betujel.Trim() != "")
                            {
                                if (tbadat.biztip.bs.prevagypost == 0) { tbadat.fejlec.bszamstr = tbadat.biztip.bs.betujel.Trim() + tbadat.fejlec.bszamstr; }
                                else { tbadat.fejlec.bszamstr = tbadat.fejlec.bszamstr + tbadat.biztip.bs.betujel.Trim(); }
                            }
                        }

                        // osszevon survives only on documents with MivanBetoltve 1 and besorolas 1
                        // or 30; everything else is stored with 0.
                        if (tbadat.MivanBetoltve != 1 || (!obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 1, 30 })))
                            tbadat.fejlec.osszevon = 0;

                        res &= this.ArcpenzTarol(tbadat.fejlec, kifejezesek.Kimenoegyesarcpen, wkd, tbadat.rkod_src_kod, tbadat.rkod_dest_kod);
                
                        // A VIES check log row is written only for EU taxpayers on besorolas 1, 5
                        // or 100 with check data present, keyed by the newly assigned number.
                        if (tbadat.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany && obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 1, 5, 100 }) && tbadat.vies!=null)
                        {
                            vtszchecknaplo vtszchecknapl = new vtszchecknaplo();
                            vtszchecknapl.ev = tbadat.fejlec.ev;
                            vtszchecknapl.biztipid = tbadat.fejlec.biztipid;
                            vtszchecknapl.bszam = tbadat.fejlec.bszam;
                            vtszchecknapl.reqdate = tbadat.vies.reqdate;
                            vtszchecknapl.naplo = tbadat.vies.naplo;
                            Vtszcheckmuv(wkd, vtszchecknapl, 0);
                        }

                        // Each reference row gets the new year and number and is stored. The
                        // referenced document's type is then read, because its besorolas decides
                        // whether Hivarcpenzhasznalttatesz is called with 1 or -1.
                        foreach (var hiv in tbadat.hivbiz)
                        {
                            hiv.ev = ev;
                            hiv.bszam = bsz;

                            res &= this.HivarcpenzInsert(wkd, hiv, kifejezesek.Kimenohivcpen);
                            tbiztipadat tbta = new tbiztipadat();
                            res &= this.EgyBiztipkiolvas(wkd, hiv.hivbiztipid, ref tbta);

                            // Case table: the current type is not 100/52 and the referenced type
                            // is 5, 17, 18, 1, 30 or 50 → 1. The current type is 100/52 and the
                            // referenced type is 17, 18, 1, 30 or 50 → -1 (next block). The
                            // current type is 100/52 and the referenced type is 5 → 1 (the block
                            // after). Failure sets h to 9 but leaves res alone.
                            if (!obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 100, 52 }) && obratiacommon.strproc.Eleme_e(tbta.besorolas, new int[] { 5, 17, 18, 1, 30, 50 }))
                            {
                                Boolean fv = Hivarcpenzhasznalttatesz(wkd, hiv.hivev, 1, hiv.hivbiztipid, hiv.hivbszam);
                                if (!fv) { h = 9; error = error + kifejezesek.Hivarcpenzhasznalttatesz; }
                            }
                            if (obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 100, 52 }) && obratiacommon.strproc.Eleme_e(tbta.besorolas, new int[] { 17, 18, 1, 30, 50 }))
                            {
                                Boolean fv = Hivarcpenzhasznalttatesz(wkd, hiv.hivev, -1, hiv.hivbiztipid, hiv.hivbszam);
                                if (!fv) { h = 9; error = error + kifejezesek.Hivarcpenzhasznalttatesz; }
                            }
                            if (obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 100, 52 }) && obratiacommon.strproc.Eleme_e(tbta.besorolas, new int[] { 5 }))
                            {
                                Boolean fv = Hivarcpenzhasznalttatesz(wkd, hiv.hivev, 1, hiv.hivbiztipid, hiv.hivbszam);
                                if (!fv) { h = 9; error = error + kifejezesek.Hivarcpenzhasznalttatesz; }
                            }
                        }

                        // The VAT breakdown is stored only for the listed besorolas values, as one
                        // afabontas row per index of afabont. A failed insert sets h to 4 without
                        // clearing res; a successful one marks the VAT type as used.
                        if (obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 1, 2, 3, 5, 6, 10, 11, 17, 30, 50, 52, 100 }))
                        {
                            for (int index = 0; index < tbadat.afabont.Count; index++)
                            {
                                afabontas afa = new afabontas();
                                afa.afaertek = Convert.ToDecimal(tbadat.afabont.AfaErtek(index));
                                afa.afakulcs = Convert.ToDecimal(tbadat.afabont.AfaKulcs(index));
                                afa.brutto = Convert.ToDecimal(tbadat.afabont.BruttoErtek(index));
                                afa.devafaertek = Convert.ToDecimal(tbadat.afabont.DevAfaErtek(index));
                                afa.devbrutto = Convert.ToDecimal(tbadat.afabont.DevBruttoErtek(index));
                                afa.devnetto = Convert.ToDecimal(tbadat.afabont.DevNettoErtek(index));
                                afa.netto = Convert.ToDecimal(tbadat.afabont.NettoErtek(index));
                                afa.ev = ev;
                                afa.biztipid = tbadat.fejlec.biztipid;
                                afa.bszam = bsz;
                                afa.afatipid = tbadat.afabont.Afakey(index);

                                Boolean afabontres = this.AfabontasInsert(wkd, afa);
                                if (!afabontres)
                                {
                                    h = 4;
                                    error = error + kifejezesek.Afablokk;
                                }
                                else
                                {
                                    wkd.hasznalta_tesz(kifejezesek.afatipus, kifejezesek.Kod_n1 + afa.afatipid.ToString());
                                }
                            }
                        }

                        // The partner is always marked as used; the bank account only when bankid
                        // is nonzero, and the currency only when devrovnev is not empty.
                        wkd.hasznalta_tesz(kifejezesek.kpartner, kifejezesek.partnerid + tbadat.fejlec.partnerid.ToString() + kifejezesek.ModHasznaltatesz0);
                        if (tbadat.fejlec.bankid != 0) wkd.hasznalta_tesz(kifejezesek.bankszlaszam, kifejezesek.bankid + tbadat.fejlec.bankid.ToString());
                        if (!string.IsNullOrEmpty(tbadat.fejlec.devrovnev)) wkd.hasznalta_tesz(kifejezesek.letoltarfolyam, kifejezesek.devnev + tbadat.fejlec.devrovnev + kifejezesek.ModHasznaltatesz0);

                        // The assigned number is written back to the series inside the same
                        // transaction, so a rollback also undoes the reservation.
                        res &= this.Bizsorszvisszair(wkd, ev, tbadat.fejlec.biztipid, bsz);

                        foreach (var akttetel in tbadat.tetelek)
                        {
                            // Every line is keyed to the new header. tetelid is zeroed so that
                            // storing creates a new line, and kiegymennyiseg restarts from 0.
                            akttetel.ev = ev;
                            akttetel.bszam = bsz;
                            akttetel.biztipid = tbadat.fejlec.biztipid;
                            akttetel.tetelid = 0;
                            akttetel.kiegymennyiseg = 0;

                            // vmegrstatus only varies on besorolas 15. Service lines (termek.tipus
                            // 1) get 0. Product lines get 1 when the full quantity is reserved and
                            // 4 otherwise; for example, 10 ordered with 6 reserved gives 4. Every
                            // other type gets 0.
                            if (tbadat.biztip.bt.besorolas == 15)
                            {
                                if (akttetel.termek.tipus == 1) akttetel.vmegrstatus = 0;

                                if (akttetel.termek.tipus == 0)
                                {
                                    if (akttetel.mennyiseg == akttetel.lefoglaltmenny) akttetel.vmegrstatus = 1;
                                    else akttetel.vmegrstatus = 4;
                                }
                            }
                            else { akttetel.vmegrstatus = 0; }

                            // Service lines carry no warehouse.
                            if (akttetel.termek.tipus == 1) akttetel.raktid = string.Empty;

                            // Both branches store the line the same way. They differ in the stock
                            // write-back: types 3, 52 and 100 go through the referenced line's own
                            // reference, the others write back directly with true.
                            if (obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 3, 52, 100 }))
                            {
                                tteteladat ti = new tteteladat();
                                ti = akttetel;

                                ti.afateljdat = tbadat.fejlec.afateljdat;
                                // With KVTD enabled and kipont 2, the fakt placeholder in the line
                                // note is replaced by the document's number text.
                                if (prgvar.kvtdvan && tbadat.fejlec.kipont == 2) ti.megjbiz = ti.megjbiz.Replace(kifejezesek.fakt, tbadat.fejlec.bszamstr);

                                Boolean tires = this.ArctetTarol(ref ti, kifejezesek.arctd, wkd);
                                // The new line id in ti.tetelid is read after this save and
                                // becomes the owner of the serial numbers.
                                wkd.SaveChanges();

                                if (!tires)
                                {
                                    h = 2;
                                    error = error + kifejezesek.Arctarolas;
                                }

                                int attid = ti.tetelid;

                                foreach (string gysz in akttetel.gysz)
                                {
                                    // Each serial number is stored against the new line id with
                                    // direction be. A failure sets h to 3 and appends the message,
                                    // but leaves res alone.
                                    Boolean gsres = this.GyszTarol(gysz, gysz, kifejezesek.be, attid, wkd, 1);
                                    if (!gsres)
                                    {
                                        h = 3;
                                        error = error + kifejezesek.Gyszam;
                                    }
                                }

                                tteteladat ta = new tteteladat();
                                tteteladat tta = new tteteladat();
                                tteteladat tta2 = new tteteladat();
                                tbiztipadat tbt_hiv = new tbiztipadat();

                                if (ti.hivtetelid != 0)
                                {
                                    // ta is the line this line refers to. If ta itself refers
                                    // further, stock is rewritten against that earlier line with
                                    // false. ta's document type is then read to decide the sibling
                                    // handling below.
                                    res &= this.EgykonkretTetelKiolvas(wkd, ti.hivtetelid, ref ta);
                                    if (ta.hivtetelid != 0) res &= this.Hivatkozottkeszletvisszair(wkd, ti, ta.hivtetelid, false);
                                    res &= this.EgyBiztipkiolvas(wkd, ta.biztipid, ref tbt_hiv);

                                    if (obratiacommon.strproc.Eleme_e(tbt_hiv.besorolas, new int[] { 3, 100, 52 }) && ti.mennyiseg != 0)
                                    {
                                        // When the referenced type is also 3, 100 or 52, every
                                        // stored line pointing at the same line as ta is reloaded.
                                        // Its quantity is negated and written back against its own
                                        // reference's reference. For example, a sibling with
                                        // quantity 4 is passed as -4.
                                        var tetelvonat = from x in wkd.arctet where x.hivtetelid == ta.hivtetelid select x;
                                        foreach (var tar in tetelvonat)
                                        {
                                            res &= this.EgykonkretTetelKiolvas(wkd, Convert.ToInt32(tar.tetelid), ref tta);
                                            res &= this.EgykonkretTetelKiolvas(wkd, tta.hivtetelid, ref tta2);
                                            if (tta.hivtetelid != 0)
                                            {
                                                tta.mennyiseg *= -1;
                                                res &= this.Hivatkozottkeszletvisszair(wkd, tta, tta2.hivtetelid, false);
                                            }
                                        }
                                    }
                                }

                                // The price write-back runs only with bodastermkvissz on,
                                // besorolas 50 or 52, a nonzero quantity and h still 0. This
                                // branch also needs a positive quantity and a positive net sale
                                // price.
                                if (bodastermkvissz && obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 50, 52 }) && ti.mennyiseg != 0 && h == 0)
                                {
                                    if (ti.mennyiseg > 0 && ti.nettoeladar > 0)
                                    {
                                        // Picks the price row with artipid 4 for the line's
                                        // product and unit. The HUF net price always comes from
                                        // the line. The EUR price is set only when the document
                                        // currency matches the Euro text and the currency price is
                                        // positive.
                                        termekar tar = (from x in wkd.termekar where (x.termekid == ti.termekid && x.artipid == 4 && x.kegysegid == ti.kegysegid) select x).FirstOrDefault();
                                        tar.hufarnetto = Convert.ToDecimal(ti.nettoeladar);
                                        if (tbadat.fejlec.devrovnev?.ToUpper() == kifejezesek.Euro && ti.nettodevizaeladar > 0)
                                        {
                                            tar.eurarnetto = Convert.ToDecimal(ti.nettodevizaeladar);
                                        }

                                        TermekarUjModi(tar, wkd);
                                    }
                                }

                                // Fee components are stored only with KVTD enabled, for domestic
                                // documents of besorolas 1, 100 or 30.
                                if (prgvar.kvtdvan && tbadat.fejlec.eutip == eu_tipus.Belföldi && obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 1, 100, 30 }))
                                {
                                    KvtdTetelTarol(wkd, tbadat, ti);
                                }
                            }
                            else
                            {
                                tteteladat ti = new tteteladat();
                                ti = akttetel;

                                ti.afateljdat = tbadat.fejlec.afateljdat;
                                if (prgvar.kvtdvan && tbadat.fejlec.kipont == 2) ti.megjbiz = ti.megjbiz.Replace(kifejezesek.fakt, tbadat.fejlec.bszamstr);

                                Boolean tires = this.ArctetTarol(ref ti, kifejezesek.arctd, wkd);
                                wkd.SaveChanges();

                                if (!tires)
                                {
                                    h = 2;
                                    error = error + kifejezesek.Arctarolas;
                                }

                                int attid = ti.tetelid;

                                foreach (string gysz in akttetel.gysz)
                                {
                                    Boolean gsres = this.GyszTarol(gysz, gysz, kifejezesek.be, attid, wkd, 1);
                                    if (!gsres)
                                    {
                                        h = 3;
                                        error = error + kifejezesek.Gyszam;
                                    }
                                }

                                // For the other types the line's own reference gets the stock
                                // write-back, with true.
                                if (ti.hivtetelid != 0) res &= this.Hivatkozottkeszletvisszair(wkd, ti, ti.hivtetelid, true);

                                if (bodastermkvissz && obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 50, 52 }) && ti.mennyiseg != 0 && h == 0)
                                {
                                    // Unlike the branch above, only the price must be positive
                                    // here, so a negative quantity still updates the price.
                                    if (ti.nettoeladar > 0)
                                    {
                                        termekar tar = (from x in wkd.termekar where (x.termekid == ti.termekid && x.artipid == 4 && x.kegysegid == ti.kegysegid) select x).FirstOrDefault();
                                        tar.hufarnetto = Convert.ToDecimal(ti.nettoeladar);
                                        if (tbadat.fejlec.devrovnev?.ToUpper() == kifejezesek.Euro && ti.nettodevizaeladar > 0)
                                        {
                                            tar.eurarnetto = Convert.ToDecimal(ti.nettodevizaeladar);
                                        }

                                        TermekarUjModi(tar, wkd);
                                    }
                                }

                                if (prgvar.kvtdvan && tbadat.fejlec.eutip == eu_tipus.Belföldi && obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 1, 100, 30 }))
                                {
                                    KvtdTetelTarol(wkd, tbadat, ti);
                                }
                            }
                        }

                        // The PDF, and for tipus 2 the XML, is saved only while res is still true,
                        // with allapot 5 and the standard name. The result of the save does not
                        // affect res.
                        if (res && obratiacommon.strproc.Eleme_e(tbadat.fejlec.tipus, new int[] { 0, 1, 2 }))
                            this.BizonylatPdfSave(tbadat, 5, string.Empty);

                        // tipus 1 is also uploaded for remote printing, using the partner's joined
                        // name, e-mail and number text. A failure only appends a message; res
                        // stays unchanged.
                        if (res && obratiacommon.strproc.Eleme_e(tbadat.fejlec.tipus, new int[] { 1 }))
                        {
                            Tavnyomtatasparameter tpm = this.GetTavnyomtatasparameter(null);
                            Boolean tavres = this.TavPrxmlFeltolt(tpm, ev, tbadat.fejlec.biztipid, bsz, (tbadat.partner.nev1 + kifejezesek.nevkozi + tbadat.partner.nev2).Trim(), tbadat.partner.email, tbadat.fejlec.bszamstr, tbadat.biztip.bt.nev);

                            if (tavres) { }
                            else
                            {
                                error = error + kifejezesek.Tavnyomtatashiba;
                            }
                        }

                        var navonlbizres = this.Kellanavonline20(wkd, tbadat);
                        int navkell = obratiacommon.strproc.FindIntegerParam(tbadat.partner.param, kifejezesek.navkell, -1); // ez a partner-partnerlocal kell online allapota

                        #region Navonline

                        // Only these document types are queued for sending after the commit.
                        if (obratiacommon.strproc.Eleme_e(tbadat.biztip.bt.besorolas, new int[] { 1, 5, 100 }))
                        {
                            BetoltBizAdat navbadatbe = new BetoltBizAdat();
                            navbadatbe.ev = ev;
                            navbadatbe.biztipid = tbadat.fejlec.biztipid;
                            navbadatbe.bszam = bsz;
                            navbadatbe.bizkelt = tbadat.fejlec.bizkelt;
                            navall.Add(navbadatbe);
                        }

                        #endregion
                    }
                    else
                    {
                        // The negative codes from bszam_read become h, and the collected error
                        // text is copied to the document.
                        if (bsz == -1) error = error + kifejezesek.Sorteb;
                        if (bsz == -2) error = error + kifejezesek.Nincsreteb;
                        if (bsz == -3) { error = error + kifejezesek.Nincsbszsorsz; }
                        h = bsz;
                        res = false;

                        tbadat.error = error;
                    }

                    #endregion Bizszavuvanyaz

                    // Runs only when no step in this call has set h, not just in this document.
                    if (h == 0)
                    {
                        // Only the fields needed by the e-invoice step are copied, because that
                        // step runs after the transaction is closed.
                        tbizadat tbadatuj = new tbizadat();
                        tbadatuj.fejlec.bizkelt = tbadat.fejlec.bizkelt;
                        tbadatuj.veglegesbsz = bsz;
                        tbadatuj.fejlec.tipus = tbadat.fejlec.tipus;
                        tbadatuj.fejlec.biztipid = tbadat.fejlec.biztipid;
                        tbadatuj.fejlec.partnerid = tbadat.fejlec.partnerid;
                        tbadats.Add(tbadatuj);

                        Int16 aktuser = Convert.ToInt16(prgvar.Aktuseradat.kruserid);
                        // With a nonzero fiok, the lines and the document are reread into tbadat
                        // inside the transaction, and the branch base is set from fiok.
                        if (fiok != 0)
                        {
                            res &= TeteladatokKiolvas(wkd, aktuser, tbadat.fejlec.biztipid, fiok, ref tbadat, kifejezesek.atfrissit, false);
                            res &= this.Fiokalapraallit(wkd, fiok, tbadat.fejlec.biztipid, tbadat);
                            res &= this.Bizonylatkiolvas(wkd, ref tbadat, fiok, aktuser, tbadat.fejlec.biztipid, fiok, false, false);
                        }

                        // veglegesbsz tells the caller the number this document finally got; 0
                        // marks one that was not finished.
                        tbadat.veglegesbsz = bsz;
                    }
                    else
                    {
                        tbadat.veglegesbsz = 0;
                    }
                }

                // tarolva is set only after Commit returns. If Commit throws, it stays false, the
                // catch rolls back, and the hook is skipped.
                if (res)
                        ocatran.Commit();
                    else
                        ocatran.Rollback();
                tarolva = res;

                return res;
            }
            catch (Exception tobbfelemashiba)
            {
                // Any exception rolls back the whole batch. The exception text is not passed on,
                // and the call returns false.
                if (ocatran != null)
                    ocatran.Rollback();
                res = false;
                return false;
            }
            finally
            {
                // Closed before the hook and the sending, so both run outside the finished
                // transaction.
                if (wkd.Database.Connection.State == System.Data.ConnectionState.Open) wkd.Database.Connection.Close();
                // After a committed save each loaded plug-in's hook gets the stored documents.
                if (tarolva) PluginHost.BizonylatTarolasUtan(badats);

                // Runs even after a failure, but its only action needs res to be true.
                foreach (tbizadat akttb in tbadats)
                {
                    tbizadat tajbadat = akttb;  //ez azért fontos, mert lambda kifejezéseknél nem referenciát, hanem értéket használ!!
                    short ev = Convert.ToInt16(tajbadat.fejlec.bizkelt.Year);

                    // ESzamla
                    #region ESzamla_kuldes
                    if (res && obratiacommon.strproc.Eleme_e(tajbadat.fejlec.tipus, new int[] { 2 }))
                    {
                        string errorwarning = string.Empty;
                        // Uses veglegesbsz because the reduced copy's header carries no number.
                        // The error text lands on the copy in tbadats, not on the caller's
                        // document.
                        Boolean tav = this.ESzamlaPost(ev, tajbadat.fejlec.biztipid, tajbadat.veglegesbsz, tajbadat.fejlec.partnerid, ref errorwarning);
                        error = error + errorwarning;
                        tajbadat.error = error;
                    }
                    #endregion Eszamla kuldes
                }

                #region Navonline
                // Documents are sent only after a successful commit, and only those dated on or
                // after nvelesdatum; earlier ones are skipped silently.
                if (res)
                {
                    foreach (BetoltBizAdat navb in navall)
                    {
                        if (navb.bizkelt >= nvelesdatum)
                            Navonlinepost(navb.ev, navb.biztipid, navb.bszam);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Adds one kvtdarctet row per fee component valid for the line's product on the VAT
        /// fulfilment date. The rows carry the unit price, code and quantity from the query and are
        /// keyed by the stored line's id. They are only added to the context, so they are written
        /// by its next SaveChanges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void KvtdTetelTarol(webkalmarEntities wkdcx, tbizadat badat, tteteladat adat)
        {
            string partsql = kvtdtools.KvtdTetelcsiraTetelFJM(badat, adat);

            // The date and the product id are passed as plain values, which SqlQuery names @p0 and
            // @p1, matching the placeholders in the SQL text.
            IEnumerable<kvtdtetelmegj> kvtdtetmeg = wkdcx.Database.SqlQuery<kvtdtetelmegj>(partsql, new object[] { badat.fejlec.afateljdat, adat.termekid });
            foreach (kvtdtetelmegj tel in kvtdtetmeg)
            {
                kvtdarctet uj = new kvtdarctet();
                uj.egysegar = tel.kvtdtorzsegysegar;
                uj.kvtdtorzskod = tel.kvtdtorzskod;
                uj.mennyiseg = tel.mennyiseg;
                uj.tetelid = adat.tetelid;
                wkdcx.kvtdarctet.Add(uj);
            }
        }

        /// <summary>
        /// Name of a stored document's PDF in the PDF folder, built the way pdfszamlacreate builds
        /// it (the e-invoice XML lies beside it under the same name).
        /// </summary>
        private static string BizonylatPdfNev(int ev, int biztipid, int bszam)
        {
            // The name is the type id, the number and the year, joined by the same localized
            // separator, with a localized extension appended. The same three keys always give the
            // same path, which is how ESzamlaPost finds the file.
            string azon = biztipid + Localization.Szoveg(@"E..ZMw13nM") + bszam + Localization.Szoveg(@"E..ZMw13nM") + ev;
            return prgvar.PdfDir + azon + Localization.Szoveg(@"G.FzY");
        }

        /// <summary>
        /// Renders the document with the invoice printer plugin (kprint's tbiz2pdf, loaded the way
        /// pdfszamlacreate loads it) and saves it as filenev; the final save (allapot 5) passes no
        /// name, and the document is saved under its own name in the PDF folder. An e-invoice
        /// (tipus 2) also gets the XML beside it that ESzamlaPost uploads. False when the plugin is
        /// missing or rendering fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BizonylatPdfSave(tbizadat bizadat, int allapot, string filenev)
        {
            try
            {
                // An empty name means the standard name, so a later e-invoice upload finds the
                // file.
                if (string.IsNullOrEmpty(filenev)) filenev = BizonylatPdfNev(bizadat.fejlec.ev, bizadat.fejlec.biztipid, bizadat.fejlec.bszam);
                string pluginPath = prgvar.AbsPath() + Localization.Szoveg(@"bcb~ddh");
                if (!System.IO.File.Exists(pluginPath)) return false;
                // The plugin assembly is loaded from its path on every call. Its constructor gets
                // the PDF dll path, an e-invoice flag (tipus 2) and an empty string.
                System.Reflection.Assembly _Assembly = System.Reflection.Assembly.LoadFrom(pluginPath);
                object[] _args = { obratiacommon.strproc.PdfDllPath(), bizadat.fejlec.tipus == 2, string.Empty };
                object plugIn = _Assembly.CreateInstance(Localization.Szoveg(@"RNbZYO8ymZnQHe"), false, System.Reflection.BindingFlags.CreateInstance, null, _args, null, null);
                if (plugIn == null) return false;
                Type t = plugIn.GetType();
                ((List<tbizadat>)t.GetField("bizonylatok").GetValue(plugIn)).Add(bizadat);
                t.GetField("kellsave").SetValue(plugIn, true);
                bool res = (bool)t.GetMethod("allnyomtat").Invoke(plugIn, new object[] { filenev, DateTime.Today });
                if (res) t.GetMethod("tbiz2pdf_end").Invoke(plugIn, null);
                return res && System.IO.File.Exists(filenev);
            }
            catch
            {
                // Any failure, from reflection lookups to rendering, is reported only as false.
                return false;
            }
        }

        /// <summary>
        /// Sends a stored e-invoice (its PDF and XML saved by BizonylatPdfSave) to the partner's
        /// e-invoice account through the e-invoice service, logged in with the account of the
        /// remote-print settings. What went wrong is added to errorwarning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ESzamlaPost(short ev, int biztipid, int bszam, int partnerid, ref string errorwarning)
        {
            try
            {
                partner p = new partner();
                // Reads the partner's e-invoice id and record, whose e-mail address goes along
                // with the upload.
                string pid = EgyPartnerESzamlaidkiolvas(partnerid, ref p);
                e_szamla esz = new e_szamla();
                string error = string.Empty;
                // Because of &&, the upload runs only when the session opened. On failure, the
                // service's last message is appended to errorwarning.
                bool res = E_szamlaSession(esz, ref error) && esz.EgySzamlaPost(BizonylatPdfNev(ev, biztipid, bszam), pid, p.email);
                if (!res) errorwarning += esz.LastErrorMessage + Environment.NewLine;
                esz.EndSession();
                return res;
            }
            catch (Exception ex)
            {
                // An exception skips EndSession and only adds its message.
                errorwarning += ex.Message + Environment.NewLine;
                return false;
            }
        }
    }

    /// <summary>
    /// Environmental product fee (KVTD) texts.
    /// </summary>
    public static class kvtdtools
    {
        /// <summary>
        /// The fee components of a line's product that are valid on the VAT fulfilment date: @p0
        /// is that date, @p1 the product id. The same components as the line note of
        /// kvtdtetelstring shows, so what is stored matches what is printed.
        /// </summary>
        public static string KvtdTetelcsiraTetelFJM(tbizadat badat, tteteladat adat)
        {
            // A component counts when its validity starts on or before the date and has no end or
            // ends on or after it, so one ending exactly on the fulfilment date is still included.
            // The columns fill kvtdtetelmegj by name.
            return "select t.tnev, k.kvtdtorzskod, k.kvtdtorzsmegyseg, k.kvtdtorzsegysegar, tk.mennyiseg "
                + "from termekkvtd tk inner join kvtdtorzs k on k.kvtdtorzsid = tk.kvtdtorzsid inner join termek t on t.termekid = tk.termekid "
                + "where k.ervkezdet <= @p0 and (k.ervvege is null or k.ervvege >= @p0) and tk.termekid = @p1";
        }
    }
}
