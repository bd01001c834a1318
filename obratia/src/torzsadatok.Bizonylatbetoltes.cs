/*
 * Loads existing documents into the current user's editing slot. Bizonylatokbetolteshez lists the
 * source documents a partner has, building an SQL query from text fragments chosen by document
 * kind and running it through the context field wkdc. Bizonylatbetolt then copies one chosen
 * source document, named by year, type id and number, into the slot described by badat.fejlec. It
 * works inside one transaction on its own context: it resets the slot with Fiokalapraallit, copies
 * header fields and lines or only a reference, depending on mittoltokbe, and then rereads the slot
 * into badat. Fiokalapraallit has to run before the copying, since it deletes the slot's lines and
 * zeroes its totals.
 */
using System;
using System.Windows;
using System.Data.Entity;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ServiceModel;
using System.Data;
using System.Runtime.CompilerServices;
using obratiacommon;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Returns the source documents that can be loaded for one partner. tip picks the fragment
        /// sequence: 1, 2, 3 and 5 each have their own, while 4 and 6 share one. Any other value
        /// returns an empty list without querying. Fragments are concatenated in the order shown,
        /// so reordering them changes the SQL text. partnerid is the first positional query
        /// parameter in every case, and devizatip is passed only in case 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<BetoltBizAdat> Bizonylatokbetolteshez(int partnerid, string devizatip, Int16 tip, short eutip=0)
        {          
            List<BetoltBizAdat> lista = new List<BetoltBizAdat>();
            // Starts empty so the += concatenations below build the query from nothing.
            string sqlt = string.Empty;

            switch (tip)
            {
                case 1://saját arajánlat
                    sqlt += Fuggvenyek.Sqs(117492);
                    sqlt += Fuggvenyek.Sqs(117920);
                    sqlt += Fuggvenyek.Sqs(117974);
                    sqlt += Fuggvenyek.Sqs(118034);
                    sqlt += Fuggvenyek.Sqs(118146);
                    sqlt += Fuggvenyek.Sqs(118180);
                    sqlt += Fuggvenyek.Sqs(118224);
                    sqlt += Fuggvenyek.Sqs(118276);
                    // SqlQuery maps result columns onto BetoltBizAdat properties by name. ToList
                    // runs the query at once, and no exception is caught in this method, so
                    // database errors reach the caller.
                    lista = wkdc.Database.SqlQuery<BetoltBizAdat>(
                        sqlt,
                        partnerid
                    ).ToList();
                    break;
                case 2://szállítólevél
                    sqlt += Fuggvenyek.Sqs(117492);
                    sqlt += Fuggvenyek.Sqs(118358);
                    sqlt += Fuggvenyek.Sqs(117974);
                    sqlt += Fuggvenyek.Sqs(118034);
                    sqlt += Fuggvenyek.Sqs(118604);
                    // eutip is written into the SQL text as a number between two fragments, unlike
                    // partnerid and devizatip, which go as parameters. It defaults to 0 when the
                    // caller omits it.
                    sqlt += Fuggvenyek.Sqs(118704) + eutip.ToString() + Fuggvenyek.Sqs(10680);
                    sqlt += Fuggvenyek.Sqs(118180);
                    sqlt += Fuggvenyek.Sqs(118732);
                    // The fragment depends on whether devizatip is null or empty, but devizatip is
                    // passed as the second parameter in both branches, so only the chosen fragment
                    // decides whether it is used.
                    if (!string.IsNullOrEmpty(devizatip))
                        sqlt += Fuggvenyek.Sqs(118782);
                    else
                        sqlt += Fuggvenyek.Sqs(118826);
                    sqlt += Fuggvenyek.Sqs(118878);
                    sqlt += Fuggvenyek.Sqs(118276);
                    lista = wkdc.Database.SqlQuery<BetoltBizAdat>(
                        sqlt,
                     partnerid, devizatip
                    ).ToList();
                    break;
                case 3://számla
                    sqlt += Fuggvenyek.Sqs(118922);
                    sqlt += Fuggvenyek.Sqs(118358);
                    sqlt += Fuggvenyek.Sqs(117974);
                    sqlt += Fuggvenyek.Sqs(118034);
                    sqlt += Fuggvenyek.Sqs(119348);
                    sqlt += Fuggvenyek.Sqs(118180);
                    sqlt += Fuggvenyek.Sqs(119446);
                    sqlt += Fuggvenyek.Sqs(118878);
                    lista = wkdc.Database.SqlQuery<BetoltBizAdat>(
                        sqlt,
                        partnerid
                    ).ToList();
                    break;
                case 4://rend
                case 6://szamlabol                  
                    sqlt += Fuggvenyek.Sqs(118922);
                    sqlt += Fuggvenyek.Sqs(118358);
                    sqlt += Fuggvenyek.Sqs(117974);
                    sqlt += Fuggvenyek.Sqs(118034);
                    sqlt += Fuggvenyek.Sqs(119348);
                    sqlt += Fuggvenyek.Sqs(118180);
                    sqlt += Fuggvenyek.Sqs(119502);
                    sqlt += Fuggvenyek.Sqs(118878);
                    lista = wkdc.Database.SqlQuery<BetoltBizAdat>(
                        sqlt,
                        partnerid
                    ).ToList();
                    break;
                // Builds a sequence like case 3's with a different closing fragment, then appends
                // another fragment and a second such sequence, so both parts run as one query text
                // with the single partnerid parameter.
                case 5://outlet
                    sqlt += Fuggvenyek.Sqs(118922);
                    sqlt += Fuggvenyek.Sqs(118358);
                    sqlt += Fuggvenyek.Sqs(117974);
                    sqlt += Fuggvenyek.Sqs(118034);
                    sqlt += Fuggvenyek.Sqs(119348);
                    sqlt += Fuggvenyek.Sqs(118180);
                    sqlt += Fuggvenyek.Sqs(119554);
                    sqlt += Fuggvenyek.Sqs(118878);
                    sqlt += Fuggvenyek.Sqs(119614);
                    sqlt += Fuggvenyek.Sqs(118922);
                    sqlt += Fuggvenyek.Sqs(118358);
                    sqlt += Fuggvenyek.Sqs(117974);
                    sqlt += Fuggvenyek.Sqs(118034);
                    sqlt += Fuggvenyek.Sqs(119348);
                    sqlt += Fuggvenyek.Sqs(119638);
                    sqlt += Fuggvenyek.Sqs(118180);
                    sqlt += Fuggvenyek.Sqs(119746);
                    sqlt += Fuggvenyek.Sqs(119800);
                    sqlt += Fuggvenyek.Sqs(119846);
                    lista = wkdc.Database.SqlQuery<BetoltBizAdat>(
                        sqlt,
                        partnerid
                    ).ToList();
                    break;
            }
            // Holds the query result, or the empty list when tip matched no case.
            return lista;
        }

        /// <summary>
        /// Copies the source document (ev, biztipid, bszam) into the user's slot named by
        /// badat.fejlec and refreshes badat from the database. With mittoltokbe 1 it copies header
        /// fields, totals and lines. With 2 it only adds a reference row. With 3 it copies the
        /// header without totals, with dates chosen by ttip, plus the lines. With 4 it does the
        /// same as 3 but rebuilds the lines, setting quantities from the source type's
        /// classification. Other values copy nothing but still save, reread and commit. It returns
        /// false on a failed step or an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Bizonylatbetolt(ref tbizadat badat, Int16 ev, int biztipid, int bszam,int mittoltokbe,short ttip)
        {
            // A new context on ConnString, separate from the wkdc field used by
            // Bizonylatokbetolteshez. Every helper below receives this instance, so their work
            // runs under dbTran.
            webkalmarEntities wkdc = new webkalmarEntities(ConnString);
            System.Data.Entity.DbContextTransaction dbTran = null;            
            try
            {
                // hiba starts true and is ANDed with each step's bool result, so true means no
                // step has failed yet. &= does not short-circuit, so later calls still run after a
                // failure until the next if (!hiba) check.
                bool hiba = true;
                tbizadat ureskitoltveach = new tbizadat();
                tarcpenzadat ureskitoltveacharcpen = new tarcpenzadat();
                string connString = string.Empty;                
                // Opening the connection explicitly keeps one connection for the transaction and
                // all helper calls; the finally block closes it.
                wkdc.Database.Connection.Open();
                dbTran = wkdc.Database.BeginTransaction();
                //az árajánlat / vevői rendelés / számla -> árajánlat / vevői rendelés / számla
                if (mittoltokbe == 1)
                {
                    hiba &= Fiokalapraallit(wkdc, Convert.ToInt16(badat.fejlec.bszam), badat.fejlec.biztipid, badat);
                    hiba &= Arcpenzkiolvas(wkdc, ref ureskitoltveacharcpen, ev, biztipid, bszam);
                    // This and the later early returns leave without calling Commit. Only the
                    // catch block calls Rollback.
                    if (!hiba) return false;
                    // Each call writes one named column of the slot's header row, taking the value
                    // from the source header that Arcpenzkiolvas read into ureskitoltveacharcpen.
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "fizmodid", ureskitoltveacharcpen.fizmodid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "telephelyid", ureskitoltveacharcpen.telephelyid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizaid", ureskitoltveacharcpen.devizae);
                    // The exchange rate is set to the constant 1 rather than copied from the
                    // source.
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizarfolyam", Convert.ToInt16(1));
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "eutip", ureskitoltveacharcpen.eutip);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "artiptalalt", ureskitoltveacharcpen.artipid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "bankszamlaid", ureskitoltveacharcpen.bankid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "doksnyelv", ureskitoltveacharcpen.nyelvid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "kartnev", ureskitoltveacharcpen.partnerkid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "bizmegj", ureskitoltveacharcpen.megjbiz);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "belmegj", ureskitoltveacharcpen.megjnobiz);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "szerzszam", ureskitoltveacharcpen.szerzszam);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizjel", ureskitoltveacharcpen.devrovnev);
                    // Only mode 1 copies the four totals. Modes 3 and 4 leave them at the zeros
                    // Fiokalapraallit wrote.
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "vegossznettoossz", ureskitoltveacharcpen.nettovegosszeg);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "vegossznyilvantart", ureskitoltveacharcpen.bruttovegosszeg);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "vegosszdevallatareszben", ureskitoltveacharcpen.devizanettovegosszeg);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "vegosszdevvetellatareszben", ureskitoltveacharcpen.devizabruttovegosszeg);
                    // Reads the source document's lines into ureskitoltveach.tetelek.
                    hiba &= TeteladatokKiolvas(wkdc, ev, biztipid, bszam, ref ureskitoltveach, "forrasbiztip", false);
                    foreach (tteteladat UjTetel in ureskitoltveach.tetelek)
                    {
                        UjTetel.ev = badat.fejlec.ev;
                        UjTetel.biztipid = badat.fejlec.biztipid;
                        UjTetel.bszam = badat.fejlec.bszam;
                        UjTetel.vmegrstatus = 0;
                        // The source line id is kept in hivtetelid as a link, and tetelid is
                        // zeroed before storing. ArctetTarol receives the line by ref, and the
                        // tetelid read after it is the id the serial numbers are attached to.
                        UjTetel.hivtetelid = UjTetel.tetelid;
                        UjTetel.tetelid = 0;
                        UjTetel.kiegymennyiseg = 0;
                        // A separate variable is needed because a foreach iteration variable
                        // cannot be passed by ref.
                        var tetel = UjTetel;
                        tetel.afateljdat = badat.fejlec.afateljdat;
                        hiba &= ArctetTarol(ref tetel, Fuggvenyek.Sqs(100722),   wkdc);
                        foreach (string UjGys in UjTetel.gysz)
                        {
                            hiba &= GyszTarol(UjGys, UjGys, "tgysz", tetel.tetelid, wkdc, 1);
                        }
                    }
                    if (!hiba) return false;
                }
                //az árajánlat / vevői rendelés / számla -> szerződés             
                if (mittoltokbe == 2)
                {
                    hiba &= Arcpenzkiolvas(wkdc, ref ureskitoltveacharcpen, ev, biztipid, bszam);
                    if (!hiba) return false;
                    // Mode 2 does not reset the slot or copy any header or lines. It inserts one
                    // row into "thivarcpen" that links the source document (hiv fields) to the
                    // target in badat.fejlec.
                    thivarcpenzadat hivaradat = new thivarcpenzadat();
                    hivaradat.hivev = ureskitoltveacharcpen.ev;
                    hivaradat.hivbiztipid = ureskitoltveacharcpen.biztipid;
                    hivaradat.hivbszam = ureskitoltveacharcpen.bszam;
                    hivaradat.ev = badat.fejlec.ev;
                    hivaradat.biztipid = badat.fejlec.biztipid;
                    hivaradat.bszam = badat.fejlec.bszam;
                    hiba &= HivarcpenzInsert(wkdc, hivaradat, "thivarcpen");
                    if (!hiba) return false;
                }
                //az árajánlat / számla -> vevői rendelés
                if (mittoltokbe == 3)
                {
                    hiba &= Fiokalapraallit(wkdc, Convert.ToInt16(badat.fejlec.bszam), badat.fejlec.biztipid, badat);
                    hiba &= Arcpenzkiolvas(wkdc, ref ureskitoltveacharcpen, ev, biztipid, bszam);
                    if (!hiba) return false;
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "fizmodid", ureskitoltveacharcpen.fizmodid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "telephelyid", ureskitoltveacharcpen.telephelyid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizaid", ureskitoltveacharcpen.devizae);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizarfolyam", Convert.ToInt16(1));
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "eutip", ureskitoltveacharcpen.eutip);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "artiptalalt", ureskitoltveacharcpen.artipid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "bankszamlaid", ureskitoltveacharcpen.bankid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "doksnyelv", ureskitoltveacharcpen.nyelvid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "kartnev", ureskitoltveacharcpen.partnerkid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "bizmegj", ureskitoltveacharcpen.megjbiz);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "belmegj", ureskitoltveacharcpen.megjnobiz);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "szerzszam", ureskitoltveacharcpen.szerzszam);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizjel", ureskitoltveacharcpen.devrovnev);
                    // ttip chooses the reference date: 0 takes the source bizkelt and 1 takes its
                    // teljdat. Any other value leaves referkelt unwritten. teljdat always receives
                    // the source bizkelt.
                    if(ttip==0)
                      hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "referkelt", ureskitoltveacharcpen.bizkelt);
                    if (ttip == 1)
                        hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "referkelt", ureskitoltveacharcpen.teljdat);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "teljdat", ureskitoltveacharcpen.bizkelt);
                    if (!hiba) return false;
                    hiba &= TeteladatokKiolvas(wkdc, ev, biztipid, bszam, ref ureskitoltveach, "forrasbiztip", false);
                    foreach (tteteladat UjTetel in ureskitoltveach.tetelek)
                    {
                        UjTetel.ev = badat.fejlec.ev;
                        UjTetel.biztipid = badat.fejlec.biztipid;
                        UjTetel.bszam = badat.fejlec.bszam;
                        UjTetel.vmegrstatus = 0;
                        UjTetel.hivtetelid = UjTetel.tetelid;
                        UjTetel.tetelid = 0;
                        UjTetel.kiegymennyiseg = 0;
                        var tetel = UjTetel;
                        tetel.afateljdat = badat.fejlec.afateljdat;
                        hiba &= ArctetTarol(ref tetel, Fuggvenyek.Sqs(100722), wkdc);
                        foreach (string UjGys in UjTetel.gysz)
                        { 
                            hiba &= GyszTarol(UjGys, UjGys, "tgysz", tetel.tetelid, wkdc, 1);
                        }
                    }
                    if (!hiba) return false;
                }
                //árajánlat -> szállítólevel
                if (mittoltokbe == 4)
                {
                    hiba &= Fiokalapraallit(wkdc, Convert.ToInt16(badat.fejlec.bszam), badat.fejlec.biztipid, badat);
                    hiba &= Arcpenzkiolvas(wkdc, ref ureskitoltveacharcpen, ev, biztipid, bszam);
                    tbiztipadat biztipadat = new tbiztipadat();
                    // Reads the record of the source document's type so its besorolas can decide
                    // the line quantities below.
                    hiba &= EgyBiztipkiolvas(wkdc, ureskitoltveacharcpen.biztipid, ref biztipadat);
                    if (!hiba) return false;
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "fizmodid", ureskitoltveacharcpen.fizmodid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "telephelyid", ureskitoltveacharcpen.telephelyid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizaid", ureskitoltveacharcpen.devizae);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizarfolyam", Convert.ToInt16(1));
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "eutip", ureskitoltveacharcpen.eutip);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "artiptalalt", ureskitoltveacharcpen.artipid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "bankszamlaid", ureskitoltveacharcpen.bankid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "doksnyelv", ureskitoltveacharcpen.nyelvid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "kartnev", ureskitoltveacharcpen.partnerkid);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "bizmegj", ureskitoltveacharcpen.megjbiz);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "belmegj", ureskitoltveacharcpen.megjnobiz);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "szerzszam", ureskitoltveacharcpen.szerzszam);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "devizjel", ureskitoltveacharcpen.devrovnev);
                    if (ttip == 0)
                        hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "referkelt", ureskitoltveacharcpen.bizkelt);
                    if (ttip == 1)
                        hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "referkelt", ureskitoltveacharcpen.teljdat);
                    hiba &= TmpArcpubaEgyAdatUpdate(wkdc, badat.fejlec.bszam, "teljdat", ureskitoltveacharcpen.bizkelt);
                    if (!hiba) return false;
                    hiba &= TeteladatokKiolvas(wkdc, ev, biztipid, bszam, ref ureskitoltveach, "forrasbiztip", false);
                    foreach (tteteladat UjTetel in ureskitoltveach.tetelek)
                    {
                        // Unlike modes 1 and 3, this builds a fresh line object. Only the fields
                        // listed are taken from the source, so mennyiseg, for example, is not
                        // copied from it.
                        tteteladat tteteladat = new tteteladat();
                        tteteladat.ev = badat.fejlec.ev;
                        tteteladat.biztipid = badat.fejlec.biztipid;
                        tteteladat.bszam = badat.fejlec.bszam;
                        tteteladat.vmegrstatus = 0;
                        tteteladat.hivtetelid = UjTetel.tetelid;
                        tteteladat.tetelid = 0;
                        tteteladat.kiegymennyiseg = 0;
                        tteteladat.afa = UjTetel.afa;
                        tteteladat.afatipid = UjTetel.afatipid;
                        tteteladat.engedmeny = UjTetel.engedmeny;
                        tteteladat.garanciajegy = UjTetel.garanciajegy;
                        tteteladat.gyartasfejid = UjTetel.gyartasfejid;
                        tteteladat.gysz = UjTetel.gysz;
                        tteteladat.kegysegid = UjTetel.kegysegid;
                        tteteladat.lefoglaltmenny = 0;
                        tteteladat.megjbiz = UjTetel.megjbiz;
                        tteteladat.nettodevizaeladar = UjTetel.nettodevizaeladar;
                        tteteladat.nettoeladar = UjTetel.nettoeladar;
                        tteteladat.nettonyilvar = UjTetel.nettonyilvar;
                        tteteladat.raktid = UjTetel.raktid;
                        tteteladat.termekid = UjTetel.termekid;
                        tteteladat.termekkid = UjTetel.termekkid;
                        tteteladat.viszony = UjTetel.viszony;
                        tteteladat.afateljdat = badat.fejlec.afateljdat;
                        //benne van a karton/ Outletbe belépő
                        bool bentvan = strproc.Eleme_e(biztipadat.besorolas, new int[] { 1, 5, 30 }) || (biztipadat.besorolas == bizbesorol.Helyesbito && UjTetel.mennyiseg >= 0);
                        // With besorolas 1, 5 or 30 the quantity is 0. With 100 it is the negated
                        // source quantity, so a source quantity of 3 gives -3. Any other
                        // classification leaves the quantity as the new object holds it.
                        if (strproc.Eleme_e(biztipadat.besorolas, new int[] { 1, 5, 30 }))
                            tteteladat.mennyiseg = 0;
                        if (strproc.Eleme_e(biztipadat.besorolas, new int[] { 100 }))
                            tteteladat.mennyiseg = -1 * UjTetel.mennyiseg;
                        hiba &= ArctetTarol(ref tteteladat, Fuggvenyek.Sqs(100722), wkdc);
                        foreach (string UjGys in UjTetel.gysz)
                        {
                            hiba &= GyszTarol(UjGys, UjGys, "tgysz", tteteladat.tetelid, wkdc, 1);
                        }
                    }
                    if (!hiba) return false;
                }                
                // The user id is converted to short. An OverflowException here lands in the catch
                // and rolls back.
                var teljkuser = Convert.ToInt16(prgvar.Aktuseradat.kruserid);
                // Flushes the changes still tracked by the context before the slot is read back.
                wkdc.SaveChanges();
                // Rereads the slot into badat, passing the slot number in two argument positions.
                // Its result is ANDed into hiba, but Commit follows regardless, so a false return
                // can come with committed changes.
                hiba &= Bizonylatkiolvas(wkdc, ref badat, Convert.ToInt16(badat.fejlec.bszam), teljkuser, badat.fejlec.biztipid, Convert.ToInt16(badat.fejlec.bszam), false, false);
                dbTran.Commit();                                
                return hiba;
            }
            catch
            {
                // dbTran is still null when the failure happened before BeginTransaction, for
                // example while opening the connection.
                if (dbTran != null) dbTran.Rollback();
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns, and closes the connection only
                // if it is still open.
                if (wkdc.Database.Connection.State == System.Data.ConnectionState.Open)
                    wkdc.Database.Connection.Close();
            }
        }

        /// <summary>
        /// Resets the user's editing slot (fiók) to its base state: its lines (arctet), their serial
        /// numbers and references are removed and the header totals are cleared, so a document can be
        /// loaded into it. The slot's rows are those with ev = user id and bszam = fiók.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Fiokalapraallit(webkalmarEntities _wkdc, short fiok, int biztipid, tbizadat badat)
        {
            try
            {
                // The slot's rows are keyed by the user id stored in ev. Converting it to short
                // can throw, which the catch turns into false.
                short uid = Convert.ToInt16(prgvar.Aktuseradat.kruserid);
                // ToList loads the rows before any removal, so a query is never enumerated while
                // its set changes. Each line's serial numbers are removed before the line itself.
                foreach (var tet in _wkdc.arctet.Where(a => a.ev == uid && a.bszam == fiok).ToList())
                {
                    foreach (var gysz in _wkdc.gyariszam.Where(g => g.tetelid == tet.tetelid).ToList())
                        _wkdc.gyariszam.Remove(gysz);
                    _wkdc.arctet.Remove(tet);
                }
                // Drops the slot's reference rows so links from an earlier load do not remain.
                foreach (var hiv in _wkdc.tmp_hivarcpenz.Where(h => h.ev == uid && h.bszam == fiok).ToList())
                    _wkdc.tmp_hivarcpenz.Remove(hiv);
                foreach (var fej in _wkdc.tmp_arcpenz.Where(f => f.ev == uid && f.bszam == fiok).ToList())
                {
                    // Header rows stay and are retagged with the target type, with all four totals
                    // zeroed. If the slot has no header row, none is created.
                    fej.biztipid = biztipid;
                    fej.nettovegosszeg = 0;
                    fej.bruttovegosszeg = 0;
                    fej.devizanettovegosszeg = 0;
                    fej.devizabruttovegosszeg = 0;
                }
                // A single SaveChanges for all removals and updates. Under Bizonylatbetolt it runs
                // inside that method's transaction, so it is not final until the commit.
                _wkdc.SaveChanges();
                // The in-memory lists are cleared only after the save succeeded, so badat matches
                // the emptied slot.
                badat.tetelek.Clear();
                badat.hivbiz.Clear();
                return true;
            }
            catch
            {
                // Any exception returns false, which then turns the caller's hiba false.
                return false;
            }
        }
    }
}
