/*
 * Loads one document (bizonylat) into a tbizadat aggregate, either from the per-user temporary
 * editing tables when fiok is nonzero or from the stored tables by year, document type and number
 * when fiok is zero. The header is filled first, and its ids then drive helper readers of this
 * partial class for document type, sequence, payment mode, partner, site, currency, VAT breakdown,
 * items, referenced documents and advance invoices, all sharing one webkalmarEntities context. In
 * the temporary path, header fields are normalized by the document's classification and each
 * change is written back with TmpArcpubaEgyAdatUpdate. Any false helper result or any exception
 * ends the read with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using obratiacommon;
using Microsoft.Win32;
using StrokeCollection = System.Windows.Ink.StrokeCollection;

namespace obratia
{
    /// <summary>
    /// Törzsadatok
    /// </summary>
    public partial class torzsadatok
    {


        /// <summary>
        /// Bizonylat kiolvasás
        /// </summary>
        /// <param name="_wkdcx">Aktuális DbContext (webkalmarEntities)</param>
        /// <param name="bizadat">Kiolvasott bizonylat</param>
        /// <param name="fiok">Fiók</param>
        /// <param name="ev">Év</param>
        /// <param name="biztipid">Biztipid</param>
        /// <param name="bszam">Bizonylatszám</param>
        /// <param name="full">Teljes bizonylatolvasás</param>
        /// <param name="kvtd">Konvertálás történt az adatokban (]true], ha igen)</param>
        /// <returns>Siekrült-e a művelet (]true], ha igen)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Bizonylatkiolvas(webkalmarEntities _wkdcx, ref tbizadat bizadat, Int16 fiok, Int16 ev, int biztipid, int bszam, Boolean full, bool kvtd = false)
        {
            // Current user id, taken from prgvar.Aktuseradat.kruserid; it also keys the temporary
            // header rows below.
            int uid;

            // Running success flag; it starts true so that optional steps which never run leave it
            // passing at the later checks.
            bool t0 = true;
            // Output id from arcpenz_insertupdate when a temporary header row has to be created;
            // zero there means the insert failed.
            int? mxbsz;
            webkalmarEntities context;
            // A caller-supplied context is reused so the reads share its connection and pending
            // state; only when none is given is a new one opened with ConnString.
            if (_wkdcx != null)
            {
                // Ha létezik a példány, akkor azt kell használni
                context = _wkdcx;
            }
            else
            {
                // Ha nem létezik a példány, akkor létrehozzuk
                context = new webkalmarEntities(ConnString);
            }
            // Pending changes in the context are saved before any query, so the reads below see
            // them in the database.
            context.SaveChanges();

            mxbsz = 1;
            uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            // Every sub-object and list is created if missing, so later helpers can fill them
            // through ref without null checks, and a caller gets a usable empty structure even on
            // an early false return.
            if (bizadat == null) bizadat = new tbizadat();
            if (bizadat.partner == null) bizadat.partner = new partner();
            if (bizadat.telephely == null) bizadat.telephely = new telephely();
            if (bizadat.pcsop == null) bizadat.pcsop = new pcsoptip();
            if (bizadat.fejlec == null) bizadat.fejlec = new tarcpenzadat();
            if (bizadat.bank == null) bizadat.bank = new bank();
            if (bizadat.deviza == null) bizadat.deviza = new devizatip();
            if (bizadat.arfolyam == null) bizadat.arfolyam = new arfolyam();
            if (bizadat.artipus == null) bizadat.artipus = new tartipadat();
            if (bizadat.fizmod == null) bizadat.fizmod = new tfizmodadat();
            if (bizadat.biztip == null) bizadat.biztip = new tbiztipalladat();
            if (bizadat.partnerkulsoidadat == null) bizadat.partnerkulsoidadat = new partnerkulsoid();
            if (bizadat.hivbiz == null) bizadat.hivbiz = new List<thivarcpenzadat>();
            if (bizadat.tetelek == null) bizadat.tetelek = new List<tteteladat>();
            if (bizadat.afabont == null) bizadat.afabont = new TAfaFelbont();
            if (bizadat.afabontminusz == null) bizadat.afabontminusz = new TAfaFelbont();
            if (bizadat.eloleg == null) bizadat.eloleg = new telolegszamlaadat();
            if (bizadat.tranzakcio == null) bizadat.tranzakcio = new tranzakcio();
            // Without a user id no temporary row can be located, so the read stops here; bizadat
            // keeps the empty defaults set above.
            if (uid == 0) return false;
            // The advance invoice list is cleared because the same bizadat may be reused between
            // calls and those readers append to it.
            bizadat.eloleg.szamlak.Clear();
            try
            {
                string t;
                int t1;
                int t2;
                int t3;
                int t4;
                string t5;

                // Temporary header rows matching the current user and fiok; normally zero or one
                // row.
                List<tmp_arcpenz> lt;
                lt = new List<tmp_arcpenz>();
                tmp_arcpenz t12;


                // Reusable VAT type buffer for the name lookups at the end of the method.
                afatip artip = new afatip();

                // Nonzero fiok selects the temporary editing path; zero selects reading a stored
                // document by ev, biztipid and bszam.
                if (fiok != 0)
                {
                    // Temporary rows are matched with ev equal to the user id and bszam equal to
                    // fiok, so each user has their own slot per fiok.
                    lt = context.tmp_arcpenz.Where(p => p.ev == (Int16)uid && p.bszam == fiok).ToList();
                    // No row yet for this user and slot: one is created through the stored
                    // procedure, then the query is repeated.
                    if (lt.Count() == 0)
                    {
                        ObjectParameter resid = new ObjectParameter("resid", 0);
                        // The only difference between the two calls is the third argument, 1 when
                        // fiok is below 10 and 22 otherwise; the other arguments are default
                        // header values with DateTime.Now dates.
                        if (fiok < 10)
                        {
                            context.arcpenz_insertupdate(1, (Int16?)uid, 1, fiok, 1, 0, null, 0, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now, null, null, null, 0, 0, 0, 0, null, null, 0, 0, 0, 0, null, 7, null, 0, DateTime.Now, Convert.ToInt32(prgvar.Aktuseradat.kruserid), 0, 0, 0, 0,
                            0, null, 0, 0, 0, 0, null, null, null, null, null, 0, null, resid);
                        }
                        else
                        {
                            context.arcpenz_insertupdate(1, (Int16?)uid, 22, fiok, 1, 0, null, 0, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now, null, null, null, 0, 0, 0, 0, null, null, 0, 0, 0, 0, null, 7, null, 0, DateTime.Now, Convert.ToInt32(prgvar.Aktuseradat.kruserid), 0, 0, 0, 0,
                            0, null, 0, 0, 0, 0, null, null, null, null, null, 0, null, resid);
                        }
                        // resid is the procedure's output parameter; a zero value is treated as a
                        // failed insert and ends the read.
                        mxbsz = (int)resid.Value;
                        if (mxbsz == 0) return false;
                        lt = context.tmp_arcpenz.Where(p => p.ev == (Int16)uid && p.bszam == fiok).ToList();
                    }
                    // The first matching row is used; if the query after the insert still finds
                    // none, indexing throws and the catch returns false.
                    t12 = lt[0];

                    // Header fields are copied one by one; the Convert calls turn null nullable
                    // columns into 0 or DateTime.MinValue instead of failing.
                    bizadat.fejlec.afateljdat = Convert.ToDateTime(t12.afateljdat);
                    bizadat.fejlec.arfolyam = Convert.ToDouble(t12.arfolyam);
                    bizadat.fejlec.arftip = Convert.ToInt16(t12.arftip);
                    bizadat.fejlec.artipid = t12.artipid;
                    bizadat.fejlec.bankid = Convert.ToInt32(t12.bankid);
                    bizadat.fejlec.belsokod = t12.belsokod;
                    bizadat.fejlec.bizkelt = Convert.ToDateTime(t12.bizkelt);
                    bizadat.fejlec.biztipid = t12.biztipid;
                    bizadat.fejlec.bruttovegosszeg = Convert.ToDouble(t12.bruttovegosszeg);
                    bizadat.fejlec.bszam = t12.bszam;
                    bizadat.fejlec.bszamstr = t12.bszamstr;
                    bizadat.fejlec.devizabruttovegosszeg = Convert.ToDouble(t12.devizabruttovegosszeg);
                    bizadat.fejlec.devizae = Convert.ToInt16(t12.devizae);
                    bizadat.fejlec.devizanettovegosszeg = Convert.ToDouble(t12.devizanettovegosszeg);
                    bizadat.fejlec.devrovnev = t12.devrovnev;
                    bizadat.fejlec.eutip = Convert.ToInt16(t12.eutip);
                    bizadat.fejlec.ev = t12.ev;
                    bizadat.fejlec.feladva = Convert.ToDateTime(t12.feladva);
                    bizadat.fejlec.felelosid = Convert.ToInt32(t12.felelosid);
                    bizadat.fejlec.felhasznalva = Convert.ToInt16(t12.felhasznalva);
                    bizadat.fejlec.fizhat = Convert.ToDateTime(t12.fizhat);
                    bizadat.fejlec.fizmodid = Convert.ToInt32(t12.fizmodid);
                    bizadat.fejlec.iktatoszam = t12.iktatoszam;
                    bizadat.fejlec.kerekit = Convert.ToInt16(t12.kerekit);
                    bizadat.fejlec.kipont = Convert.ToInt16(t12.kipont);
                    bizadat.fejlec.kruserid = t12.kruserid;
                    bizadat.fejlec.megjbiz = t12.megjbiz;
                    bizadat.fejlec.megjnobiz = t12.megjnobiz;
                    bizadat.fejlec.mnbarfolyam = Convert.ToDouble(t12.mnbarfolyam);
                    bizadat.fejlec.modidate = Convert.ToDateTime(t12.modidate);
                    bizadat.fejlec.nettovegosszeg = Convert.ToDouble(t12.nettovegosszeg);
                    bizadat.fejlec.nyelvid = Convert.ToInt32(t12.nyelvid);
                    bizadat.fejlec.nyomtatva = Convert.ToInt16(t12.nyomtatva);
                    bizadat.fejlec.osszevon = Convert.ToInt16(t12.osszevon);
                    bizadat.fejlec.partnerid = Convert.ToInt32(t12.partnerid);
                    bizadat.fejlec.partnerkid = t12.partnerkid;
                    bizadat.fejlec.printdll = t12.printdll;
                    bizadat.fejlec.storno = Convert.ToInt16(t12.storno);
                    bizadat.fejlec.szerzszam = t12.szerzszam;
                    bizadat.fejlec.telephelyid = Convert.ToInt32(t12.telephelyid);
                    bizadat.fejlec.teljdat = Convert.ToDateTime(t12.teljdat);

                    // The two rkod codes go onto bizadat itself, not into the header.
                    bizadat.rkod_dest_kod = t12.rkod_dest;
                    bizadat.rkod_src_kod = t12.rkod_scr;
                    // ipcim is always reset to empty for a temporary read.
                    bizadat.fejlec.ipcim = string.Empty;
                    bizadat.fejlec.tipus = Convert.ToInt16(t12.tipus);

                    

                }
                else
                {
                    // Stored path: Arcpenzkiolvas fills the header from the stored tables; a
                    // transaction record is read only when the header has a nonzero tranid.
                    t0 = Arcpenzkiolvas(context, ref bizadat.fejlec, ev, biztipid, bszam);
                    if (!t0) return false;
                    if (bizadat.fejlec.tranid != 0)
                        t0 = TranzakcioRead(context, ref bizadat.tranzakcio, bizadat.fejlec.tranid);
                }

                // From here both paths continue with the header filled, and each lookup uses ids
                // taken from it.
                t0 = EgyArtipkiolvas(context, bizadat.fejlec.artipid, ref bizadat.artipus);
                if (!t0) return false;

                t0 = EgyBiztipkiolvas(context, bizadat.fejlec.biztipid, ref bizadat.biztip.bt);
                if (!t0) return false;

                // Document classifications (besorolas) in this list cannot carry foreign currency.
                ArrayList tkod = new ArrayList { 9, 10, 11, 15, 18, 58, 62, 63 };
                // devizalehet is true only when the classification is not in the list above; for
                // example a classification of 9 gives false.
                bizadat.devizalehet = tkod.Contains(bizadat.biztip.bt.besorolas) == false;

                if (bizadat.devizalehet == false)
                {
                    // A no-currency type forces devizae to 0 both in memory and in the temporary
                    // row.
                    bizadat.fejlec.devizae = 0;
                    t0 = TmpArcpubaEgyAdatUpdate(context, fiok, "devizae", (Int16)0);
                    if (!t0) return false;
                }

                // The sequence settings are read for the year of the document date (bizkelt), not
                // for the ev argument.
                t0 = EgyBizsorszkiolvas(context, bizadat.fejlec.biztipid, Convert.ToInt16(bizadat.fejlec.bizkelt.Year), ref bizadat.biztip.bs);
                if (!t0) return false;

                t0 = EgyFizmodkiolvas(context, bizadat.fejlec.fizmodid, ref bizadat.fizmod);
                if (!t0) return false;

                // partnerid is reset so the fallback test below can tell whether the log read
                // found a partner.
                bizadat.partner.partnerid = 0;
                if (fiok == 0)
                {
                    // A stored document first takes the partner from the partner log (Naplo) as it
                    // was when generalva was set.
                    t0 = EgypartnerkiolvasNaplobol(context, bizadat.fejlec.partnerid, ref bizadat.partner, bizadat.fejlec.generalva);
                }

                // If the log gave nothing, or on the temporary path, the current partner master
                // record is read.
                if (bizadat.partner.partnerid == 0)
                    t0 = Egypartnerkiolvas(context, bizadat.fejlec.partnerid, ref bizadat.partner);
                if (!t0) return false;

                // Tax number type comes from the partner's param text, with 0 when the
                // ADOSZAMTIPUS key is missing.
                t1 = strproc.FindIntegerParam(bizadat.partner.param, "ADOSZAMTIPUS", 0);
                bizadat.partneradoszamtipus = t1;
                
                t0 = EgyPartnercsoportkiolvas(context, bizadat.fejlec.partnerid, ref bizadat.pcsop);
                if (!t0) return false;

                t0 = EgyTelephelykiolvas(context, bizadat.fejlec.telephelyid, ref bizadat.telephely);
                if (!t0) return false;

                // The customer card data is read only when the header has a partnerkid; its result
                // is not checked.
                if (!string.IsNullOrEmpty(bizadat.fejlec.partnerkid))
                {
                    EgyVevokartyaadatkiolvas(context, bizadat.fejlec.partnerid, bizadat.fejlec.partnerkid, ref bizadat.partnerkulsoidadat);
                }

                // General settings (altpar) are loaded once here and then read for several keys.
                bizadat.altpar = GetAltparxml(context);

                // ENGTIPOK packs two values in decimal digits: tens and units. For example 35
                // gives t2 = 3 and t3 = 5, so engitips[1,1] and engitips[3,3] are set; a digit of
                // 0 or 1 sets nothing.
                t2 = Convert.ToInt32((strproc.mker(strproc.FindIntegerParam(bizadat.altpar, "ENGTIPOK", 0)/10,0)));
                if (t2 > 1)
                {
                    engitips[t2 - 2, t2 - 2] = true;
                }
                t3 = Convert.ToInt32((strproc.mker(strproc.FindIntegerParam(bizadat.altpar, "ENGTIPOK", 0) % 10, 0)));
                if (t3 > 1)
                {
                    engitips[t3 - 2, t3 - 2] = true;
                }
                bizadat.FORGENGTIP = strproc.FindIntegerParam(bizadat.altpar, "FORGENGTIP", 0);
                bizadat.ENGVISZONY = strproc.FindIntegerParam(bizadat.altpar, "ENGVISZONY", 0);
                // The partner discount (partengi) is computed only when fiok is below 10, which
                // includes the stored path where fiok is 0.
                if (fiok < 10) bizadat.partengi = partengikiszamol(context, ref bizadat);


                // Bank and currency master data are needed only for a currency document.
                if (bizadat.fejlec.devizae > 0)
                {
                    t0 = EgyBankadatkiolvas(context, bizadat.fejlec.bankid, ref bizadat.bank);
                    if (!t0) return false;
                    t0 = EgyDevizaadatkiolvas(context, bizadat.fejlec.devrovnev, ref bizadat.deviza);
                    if (!t0) return false;
                }

                // The VAT breakdown is reset before filling; on the stored path it is read here,
                // on the temporary path it is built during the later steps.
                bizadat.afabont.Init();
                if (fiok == 0)
                {
                    AfabontasKiolvas(context, bizadat.fejlec.ev, bizadat.fejlec.biztipid, bizadat.fejlec.bszam, ref bizadat);
                }

                // A full read adds data used for printing: foreign language texts, company data,
                // the registered company name and print DLL parameters.
                if (full)
                {
                    // Language texts are read only when the document has a language set; the
                    // numeric argument selects the kind of element, paired with the matching id.
                    if (bizadat.fejlec.nyelvid > 0)
                    {
                        bizadat.biztip.bt.idegennev = NyelvielemOlvas(context, bizadat.fejlec.nyelvid, 5, bizadat.biztip.bt.biztipid);
                        bizadat.biztip.bs.idegenkozlemeny = NyelvielemOlvas(context, bizadat.fejlec.nyelvid, 7, bizadat.biztip.bs.biztipid);
                        bizadat.fizmod.idegennev = NyelvielemOlvas(context, bizadat.fejlec.nyelvid, 6, bizadat.fizmod.fz.fizmodid);
                        bizadat.fizmod.idegenkozlemeny = NyelvielemOlvas(context, bizadat.fejlec.nyelvid, 8, bizadat.fizmod.fz.fizmodid);
                        bizadat.artipus.idegennev = NyelvielemOlvas(context, bizadat.fejlec.nyelvid, 11, bizadat.artipus.artipid);
                        bizadat.dlllang = GetDllLang(context, bizadat.fejlec.nyelvid);
                    }
                    bizadat.cegadat=GetCegadatxml(context);
                    // The registered company name is used when set, otherwise prgvar.demonev.
                    bizadat.regcegnev = !string.IsNullOrWhiteSpace(prgvar.Regisztracio.Reg_ceg)
                        ? prgvar.Regisztracio.Reg_ceg
                        : prgvar.demonev;

                    // Print parameters are requested with an empty first argument and the document
                    // type id.
                    bizadat.dllparam = GetDllParam(context, String.Empty, bizadat.fejlec.biztipid);

                }

                // Note prefixing runs only when conversion was requested (kvtd), on the temporary
                // path, when prgvar.kvtdvan is set, for a domestic (Belföldi) document whose
                // classification is 1, 100 or 30.
                if (kvtd && fiok != 0 && prgvar.kvtdvan && bizadat.fejlec.eutip == eu_tipus.Belföldi &&
                    (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 100 ,30 })))
                {
                    t = string.Empty;
                    // kipont picks the prefix text; values 1 to 12 and 14 to 19 have a text, any
                    // other value leaves t empty and megjbiz unchanged.
                    switch (bizadat.fejlec.kipont)
                    {
                        case 1:
                            t = "Ez a bizonylat készpénzes bizonylat!";
                            break;
                        case 2:
                            t = "Ez a bizonylat készpénzes bizonylat!";
                            break;
                        case 3:
                            t = "Ez a bizonylat kedvezményes bizonylat!";
                            break;
                        case 4:
                            t = "Ez a bizonylat kedvezményes bizonylat!";
                            break;
                        case 5:
                            t = "Ez a bizonylat kedvezményes bizonylat!";
                            break;
                        case 6:
                            // These texts include the current iktatoszam so the note shows the
                            // filing number.
                            t = "Ez a bizonylat utólagos kvtd-ből való visszakeresés!" +
                                System.Environment.NewLine + "Iktatószám: " + bizadat.fejlec.iktatoszam + ", Ez is arra utal, hogy korábban nem volt kvtd.";
                            break;
                        case 7:
                            t = "Ez a bizonylat utólagos kvtd-ből való visszakeresés!" +
                                System.Environment.NewLine + "Iktatószám: " + bizadat.fejlec.iktatoszam + ", Ez is arra utal, hogy korábban nem volt kvtd.";
                            break;
                        case 8:
                            t = "Ez a bizonylat utólagos kvtd-ből való visszakeresés!" +
                                System.Environment.NewLine + "Iktatószám: " + bizadat.fejlec.iktatoszam + ", Ez is arra utal, hogy korábban nem volt kvtd.";
                            break;
                        case 9:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat készpénzes bizonylat és utólagos kvtd-ből visszakeresett bizonylat is! ";
                            break;
                        case 10:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd :  Ez a bizonylat kedvezményes bizonylat és utólagos kvtd-ből visszakeresett bizonylat is!";
                            break;
                        case 11:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat stornó és utólagos kvtd-ből visszakeresett bizonylat is!";
                            break;
                        case 12:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat törölt és  utólagos kvtd-ből visszakeresett bizonylat is!";
                            break;
                        case 14:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd :  Ez egy elektronikus ellenőrzött pénztárgépről történt kiolvasás másolata! ";
                            break;
                        case 15:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat készpénzes bizonylat és elektronikus ellenőrzött pénztárgépről történt kiolvasás másolata! ElektronikusBizonylatMásolása";
                            break;
                        case 16:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat kedvezményes bizonylat és elektronikus ellenőrzött pénztárgépről történt kiolvasás másolata!";
                            break;
                        case 17:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat stornó és elektronikus ellenőrzött pénztárgépről történt kiolvasás másolata!";
                            break;
                        case 18:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat törölt és elektronikus ellenőrzött pénztárgépről történt kiolvasás másolata!";
                            break;
                        case 19:
                            t = "Ez is arra utal, hogy melyik azok közül, ahol korábban nem volt kvtd : Ez a bizonylat készpénzes bizonylat és elektronikus ellenőrzött pénztárgépről történt kiolvasás másolata! ElektronikusBizonylatMásolása és Utólagos kvtd-ből visszakeresett bizonylat is!";
                            break;
                    }
                    // The selected text is placed before the existing note on its own line.
                    if (!string.IsNullOrWhiteSpace(t))
                        bizadat.fejlec.megjbiz = t + System.Environment.NewLine + bizadat.fejlec.megjbiz;
                }

                // Without currency, rate, central bank rate, currency code and bank are cleared
                // and written to the temporary row; with currency on the temporary path, the
                // current rate is fetched for the VAT fulfilment date.
                if (bizadat.fejlec.devizae == 0)
                {
                    bizadat.fejlec.arfolyam = 0;
                    bizadat.fejlec.mnbarfolyam = 0;
                    TmpArcpubaEgyAdatUpdate(context, fiok, "arfolyam", bizadat.fejlec.arfolyam);
                    TmpArcpubaEgyAdatUpdate(context, fiok, "mnbarfolyam", bizadat.fejlec.mnbarfolyam);
                    bizadat.fejlec.devrovnev = string.Empty;
                    bizadat.fejlec.bankid = 0;
                    TmpArcpubaEgyAdatUpdate(context, fiok, "devrovnev", bizadat.fejlec.devrovnev);
                    TmpArcpubaEgyAdatUpdate(context, fiok, "bankid", bizadat.fejlec.bankid);
                }
                else
                {
                    if (fiok != 0)
                    {
                        // devizae 2 always means EUR here, whatever devrovnev held before.
                        if (bizadat.fejlec.devizae == 2) bizadat.fejlec.devrovnev = "EUR";
                        t0 = GetAktualisArfolyam(context, bizadat.fejlec.bankid, bizadat.fejlec.devrovnev, bizadat.fejlec.afateljdat,
                            ref bizadat.arfolyam);
                        if (!t0) return false;
                        // The header rate is taken from the fetched rate's devertk field, so the
                        // item prices below use it.
                        bizadat.fejlec.arfolyam = Convert.ToDouble(bizadat.arfolyam.devertk);
                    }

                }

                if (fiok != 0)
                {
                    // Temporary items are read by user id and fiok in the order
                    // "teteladatokrendezve"; kvtd is passed through.
                    t0 = TeteladatokKiolvas(context, uid, bizadat.fejlec.biztipid, fiok, ref bizadat, "teteladatokrendezve",
                        kvtd);
                    if (bizadat.fejlec.devizae > 0)
                    {
                        // For currency documents each item's local net price is recomputed as the
                        // currency net price times the header rate through strproc.mker with 2;
                        // only items whose stored value differs are updated.
                        double karf = bizadat.fejlec.arfolyam;

                        foreach (tteteladat it in bizadat.tetelek)
                        {
                            if (it.nettoeladar != strproc.mker(it.nettodevizaeladar * karf, 2))
                            {
                                it.nettoeladar = strproc.mker(it.nettodevizaeladar * karf, 2);
                                // &= keeps a single failed write from being overwritten by later
                                // successes; the check after the loop then fails the read.
                                t0 &= TmpArctetbaEgyAdatUpdate(context, it.tetelid, "nettoeladar", it.nettoeladar);
                            }
                        }
                    }
                    if (!t0) return false;
                    bizadat.megsemmisito = false;
                    // MivanBetoltve is derived from the loaded data; its value 0 enables the
                    // product remark step near the end.
                    bizadat.MivanBetoltve = Mivanbetoltvemeghataroz(context, ref bizadat, fiok);

                    // The VAT fulfilment date is written back to the temporary row as it stands in
                    // the header.
                    TmpArcpubaEgyAdatUpdate(context, fiok, "afateljdat", bizadat.fejlec.afateljdat);
                    // The following blocks clear or set header fields by classification; each
                    // change is written to the temporary row as well. Here the payment mode is
                    // cleared for classifications outside the list.
                    if (!strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 3, 5, 6, 17, 30, 50, 52, 100 }))
                    {
                        bizadat.fejlec.fizmodid = 0;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "fizmodid", bizadat.fejlec.fizmodid);
                    }

                    // The EU type is reset for classifications outside this list.
                    if (!strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 3, 5, 17, 30, 50, 52, 100 }))
                    {
                        bizadat.fejlec.eutip = 0;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "eutip", bizadat.fejlec.eutip);
                    }

                    // Currency is switched off for classifications outside this list, which can
                    // change the currency branch further down.
                    if (!strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 3, 5, 7, 8, 14, 17, 30, 31, 50, 52, 55, 56, 57, 100 }))
                    {
                        bizadat.fejlec.devizae = 0;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "devizae", bizadat.fejlec.devizae);
                    }

                    // For these classifications the payment deadline is set to DateTime.MinValue.
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 7, 8, 9, 10, 11, 12, 15, 18, 31,55,56,57, 58, 59, 62 }))
                    {
                        bizadat.fejlec.fizhat = DateTime.MinValue;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "fizhat", bizadat.fejlec.fizhat);
                    }

                    // Classifications 10 and 11 use partner 1 and no site, so both are re-read
                    // from master data and replace what was read earlier.
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 10, 11 }))
                    {
                        bizadat.fejlec.partnerid = 1;
                        bizadat.fejlec.telephelyid = 0;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "partnerid", bizadat.fejlec.partnerid);
                        TmpArcpubaEgyAdatUpdate(context, fiok, "telephelyid", bizadat.fejlec.telephelyid);

                        t0 = Egypartnerkiolvas(context, bizadat.fejlec.partnerid, ref bizadat.partner);
                        if (!t0) return false;
                        t0 = EgyTelephelykiolvas(context, bizadat.fejlec.telephelyid, ref bizadat.telephely);
                        if (!t0) return false;
                    }

                    // When the payment mode's fiztipus is 1 or 4 and the classification is in the
                    // list, the payment deadline becomes the document date.
                    if (bizadat.fejlec.fizmodid > 0 && bizadat.fizmod.fz.fiztipus == 1 && strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 2, 3, 5, 6, 31 }))
                    {
                        bizadat.fejlec.fizhat = bizadat.fejlec.bizkelt;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "fizhat", bizadat.fejlec.fizhat);
                    }

                    if (bizadat.fejlec.fizmodid > 0 && bizadat.fizmod.fz.fiztipus == 4 && strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 2, 3, 5, 6, 31 }))
                    {
                        bizadat.fejlec.fizhat = bizadat.fejlec.bizkelt;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "fizhat", bizadat.fejlec.fizhat);
                    }

                    // The currency block repeats after the classification resets, because devizae
                    // may have been cleared just above.
                    if (bizadat.fejlec.devizae == 0)
                    {
                        bizadat.fejlec.arfolyam = 0;
                        bizadat.fejlec.mnbarfolyam = 0;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "arfolyam", bizadat.fejlec.arfolyam);
                        TmpArcpubaEgyAdatUpdate(context, fiok, "mnbarfolyam", bizadat.fejlec.mnbarfolyam);
                        bizadat.fejlec.devrovnev = string.Empty;
                        bizadat.fejlec.bankid = 0;
                        TmpArcpubaEgyAdatUpdate(context, fiok, "devrovnev", bizadat.fejlec.devrovnev);
                        TmpArcpubaEgyAdatUpdate(context, fiok, "bankid", bizadat.fejlec.bankid);
                    }
                    else
                    {
                        if (bizadat.fejlec.devizae == 2) bizadat.fejlec.devrovnev = "EUR";
                        t0 = GetAktualisArfolyam(context, bizadat.fejlec.bankid, bizadat.fejlec.devrovnev, bizadat.fejlec.afateljdat,
                            ref bizadat.arfolyam);
                        if (!t0) return false;
                        bizadat.fejlec.arfolyam = Convert.ToDouble(bizadat.arfolyam.devertk);

                    }
                }
                else
                {
                    // Stored path: items come from the stored tables by year, type and number in
                    // the "teteladatok" order, without conversion.
                    t0 = TeteladatokKiolvas(context, bizadat.fejlec.ev, bizadat.fejlec.biztipid, bizadat.fejlec.bszam, ref bizadat, "teteladatok", false);
                    if (!t0) return false;
                }
                if (fiok != 0)
                {
                    // Hivbizepit prepares the referenced document rows for this user and slot, and
                    // HivbizsOlvas then reads them, so the order matters.
                    t0 = Hivbizepit(context, fiok, uid, bizadat.fejlec.biztipid);
                    if (!t0) return false;
                }
                if (fiok != 0)
                {
                    t0 = HivbizsOlvas(context, uid, bizadat.fejlec.biztipid, fiok, ref bizadat.hivbiz, "hivbizsorszam",
                        bizadat.fejlec.nyelvid);
                    if (!t0) return false;
                    // Advance invoices are read for classifications 1 and 30; for classification
                    // 100 they are read for invalidation only when megsemmisito is set.
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 30 }))
                        t0 = ElolegSzamlakKiolvas(context, uid, bizadat.fejlec.biztipid, fiok, ref bizadat,
                            "elolegszamlakorder");
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 100 }) && bizadat.megsemmisito == true)
                        t0 = ElolegSzamlakKiolvas_ervenyteleniteshez(context, uid, bizadat.fejlec.biztipid, fiok, ref bizadat,
                            "elolegszamlakorder");

                    // If neither advance step ran, t0 still holds the successful HivbizsOlvas
                    // result.
                    if (!t0) return false;
                    // Totals are calculated last, after items, referenced documents and advance
                    // invoices are in place.
                    t0 = Vegosszegszamolo(context, ref bizadat, fiok);
                    if (!t0) return false;
                }
                else
                {
                    t0 = HivbizsOlvas(context, bizadat.fejlec.ev, bizadat.fejlec.biztipid, bizadat.fejlec.bszam, ref bizadat.hivbiz,
                        "hivbizsorszamsorrend", bizadat.fejlec.nyelvid);
                    if (!t0) return false;
                    t0 = ElolegSzamlakKiolvas(context, bizadat.fejlec.ev, bizadat.fejlec.biztipid, bizadat.fejlec.bszam, ref bizadat, "");
                    // megsemmisito is true only when the StornoBizonylatE procedure returns 1 for
                    // this document.
                    bizadat.megsemmisito = Convert.ToInt16(context.StornoBizonylatE(Convert.ToInt16(bizadat.fejlec.ev),
                        Convert.ToInt32(bizadat.fejlec.biztipid),
                        Convert.ToInt32(bizadat.fejlec.bszam))) == 1;
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 100 }) && bizadat.megsemmisito == true)
                        t0 = ElolegSzamlakKiolvas_ervenyteleniteshez(context, bizadat.fejlec.ev, bizadat.fejlec.biztipid, bizadat.fejlec.bszam, ref bizadat, "");
                    if (!t0) return false;
                }

                // Each key of the VAT breakdown gets its VAT type name, and in foreign language
                // documents its foreign name; keys with no VAT type found keep their current
                // names.
                t4 = 0;
                artip = new afatip();
                t5 = string.Empty;
                for (int i = 0; i < bizadat.afabont.Count; i++)
                {
                    t4 = bizadat.afabont.Afakey(i);
                    t0 = EgyAfatipadatkiolvas(context, t4, ref artip);
                    if (t0 && artip.afatipid != 0)
                    {
                        bizadat.afabont.AfanevModi(i, artip.afabiznev);
                        if (bizadat.fejlec.nyelvid > 0)
                        {
                            t5 = NyelvielemOlvas(context, bizadat.fejlec.nyelvid, 10, artip.afatipid);
                            bizadat.afabont.AfaidegennevModi(i, t5);
                        }
                    }

                }

                // Quantity data and e-invoice eligibility are set for temporary documents; a
                // document not eligible for e-invoicing loses tipus 2 and its osszevon flag.
                if (fiok != 0)
                {
                    MennyiaBizonylat(context, ref bizadat);
                    bizadat.eszamlalehet = E_SzamlaLehet_e(bizadat);
                    if (bizadat.eszamlalehet == false && bizadat.fejlec.tipus == 2)
                    {
                        bizadat.fejlec.tipus = 0;
                        bizadat.fejlec.osszevon = 0;
                    }
                }

                // For classifications 1 and 7 with MivanBetoltve 0, an item whose product remark
                // contains the fixed marker text gets its note from Cikkeval, which processes the
                // remark with the document data.
                if (fiok != 0 && bizadat.MivanBetoltve == 0 && strproc.Eleme_e(bizadat.biztip.bt.besorolas, new[] { 1, 7 }))
                {
                    foreach (tteteladat it in bizadat.tetelek)
                    {
                        termek gychel = context.termek.FirstOrDefault(p => p.termekid == it.termekid);
                        if (gychel != null && gychel.megjegyzes != null && gychel.megjegyzes.Contains(@""""""""""""))
                            it.megjbiz = Cikkeval(gychel.megjegyzes, bizadat);
                    }
                }

                if (full)
                {
                    // The full read also lists the partner's debts through Tartozasoklista with
                    // arguments 0 and 10000 and adds up their osszeg values.
                    bizadat.tartlist = Tartozasoklista(0, bizadat.partner.partnerid, 10000, context);
                    bizadat.tartozas = 0;
                    foreach (FelszolitoTetelSeged it in bizadat.tartlist)
                    {
                        bizadat.tartozas += (double)it.osszeg;
                    }
                }
                // For EU taxable partners, the VIES check log entry is looked up using the ev
                // argument with the header's type and number.
                if (bizadat.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany)
                {
                    // Local copies are needed because a ref parameter like bizadat cannot be used
                    // inside the lambda.
                    var bz = bizadat.fejlec.biztipid;
                    var bsz = bizadat.fejlec.bszam;
                    bizadat.vies =
                        context.vtszchecknaplo.FirstOrDefault(p => p.ev == ev && p.biztipid == bz && p.bszam == bsz);
                }
                // Reaching here means every checked step succeeded and bizadat holds the complete
                // document.
                return true;
            }
            catch
            {
                // Any exception, including a failed query or an empty row list, makes the read
                // fail with false; bizadat may be partly filled.
                return false;
            }
            finally { }
        }

    }

}
