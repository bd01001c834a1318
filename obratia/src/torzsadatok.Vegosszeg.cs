/*
 * Computes document totals from line items and advance invoices, and writes single values into the
 * entity context's temporary tables by property name. The TmpArcpubaEgyAdatUpdate overloads are
 * chosen by the value's static type. Each finds the tmp_arcpenz rows whose ev equals the logged-in
 * user's kruserid and whose bszam equals the account number, then sets one named property on every
 * such row. These overloads and TmpArctetbaEgyAdatUpdate only change tracked entities, so nothing
 * reaches the database until SaveChanges runs on that context. Vegosszegszamolo rebuilds the VAT
 * breakdown, sums it into the header, optionally rounds, deducts advance invoices and pushes the
 * four totals through the overloads. Mivanbetoltvemeghataroz classifies the source document the
 * items were loaded from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Xml.Linq;
using obratiacommon;
using System.Windows;
using Microsoft.Win32;
using System.Reflection;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Xaml;
using System.Data.Entity;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Sets the property named attr to ertek, converted to decimal, on every matching
        /// tmp_arcpenz row. A fiok of 0 does nothing and still returns true. An attr that names no
        /// public property is skipped silently. Any exception returns false, for example a kruserid
        /// that is not a number or a target property that is not decimal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TmpArcpubaEgyAdatUpdate(webkalmarEntities wkdcx, int fiok, string attr, double ertek)
        {
            var fiokadat = new {
               fiok = fiok, };
            try
            {
                if (fiokadat.fiok != 0)
                {
                    var szuro = new {
                      fiokadat = fiokadat, uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid), };
                    
                    // The query runs lazily. Enumerating it in the foreach loads the matching rows
                    // into wkdcx, so the setter below changes entities that the context tracks.
                    var arcpenzek = from arcpenz in wkdcx.tmp_arcpenz
                        where (arcpenz.ev == szuro.uid && arcpenz.bszam == szuro.fiokadat.fiok)
                         select arcpenz;
  
                    foreach (var tmparprashiv in arcpenzek)
                    {
                        // The lookup uses the exact, case-sensitive property name on the runtime
                        // type, so callers must pass the entity's property name spelled as
                        // declared.
                        var tulajdonsag = tmparprashiv.GetType().GetProperty(attr);
                        if (tulajdonsag != null)
				            tulajdonsag.SetValue(tmparprashiv, Convert.ToDecimal(ertek),null);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same as the double overload, but stores the value as Int32. The C# compiler picks the
        /// overload from the static type of ertek, so an int argument takes this path, not the
        /// decimal one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TmpArcpubaEgyAdatUpdate(webkalmarEntities wkdcx, int fiok, string attr, int ertek)
        {
           var fiokadat = new {
               fiok = fiok, };
            try
            {
                if (fiokadat.fiok != 0)
                {
                      var szuro = new {
                      fiokadat = fiokadat, uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid), };
                    
                    var arcpenzek = from arcpenz in wkdcx.tmp_arcpenz
                        where (arcpenz.ev == szuro.uid && arcpenz.bszam == szuro.fiokadat.fiok)
                         select arcpenz;
  
                    foreach (var tmparprashiv in arcpenzek)
                    {
                        var tulajdonsag = tmparprashiv.GetType().GetProperty(attr);
                        if (tulajdonsag != null)
				            tulajdonsag.SetValue(tmparprashiv, Convert.ToInt32(ertek),null);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same lookup and filter again, storing the value as Int16, so the target property must be
        /// short or SetValue throws and false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TmpArcpubaEgyAdatUpdate(webkalmarEntities wkdcx, int fiok, string attr, short ertek)
        {
           var fiokadat = new {
               fiok = fiok, };
            try
            {
                if (fiokadat.fiok != 0)
                {
                    var szuro = new {
                      fiokadat = fiokadat, uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid), };
                    
                    var arcpenzek = from arcpenz in wkdcx.tmp_arcpenz
                        where (arcpenz.ev == szuro.uid && arcpenz.bszam == szuro.fiokadat.fiok)
                         select arcpenz;
  
                    foreach (var tmparprashiv in arcpenzek)
                    {
                        var tulajdonsag = tmparprashiv.GetType().GetProperty(attr);
                        if (tulajdonsag != null)
				            tulajdonsag.SetValue(tmparprashiv, Convert.ToInt16(ertek),null);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// String version of the update. The filter and silent skipping of unknown property names
        /// match the numeric overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TmpArcpubaEgyAdatUpdate(webkalmarEntities wkdcx, int fiok, string attr, string ertek)
        {
           var fiokadat = new {
               fiok = fiok, };
            try
            {
                if (fiokadat.fiok != 0)
                {
                    var szuro = new {
                      fiokadat = fiokadat, uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid), };
                    
                    // An empty string is stored as null, so a cleared text field becomes a
                    // database NULL rather than an empty string.
                    ertek = string.IsNullOrEmpty(ertek) ? null : ertek;
                    
                    var arcpenzek = from arcpenz in wkdcx.tmp_arcpenz
                        where (arcpenz.ev == szuro.uid && arcpenz.bszam == szuro.fiokadat.fiok)
                         select arcpenz;
  
                    foreach (var tmparprashiv in arcpenzek)
                    {
                        var tulajdonsag = tmparprashiv.GetType().GetProperty(attr);
                        if (tulajdonsag != null)
				            tulajdonsag.SetValue(tmparprashiv, ertek,null);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// DateTime version of the update. DateTime.MinValue stands for no date and is written as
        /// null. That only works when the target property is nullable; otherwise SetValue throws
        /// and the method returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TmpArcpubaEgyAdatUpdate(webkalmarEntities wkdcx, int fiok, string attr, DateTime ertek)
        {
           var fiokadat = new {
               fiok = fiok, };
            try
            {
                if (fiokadat.fiok != 0)
                {
                    DateTime? datumertek = ertek;
                    if (ertek == DateTime.MinValue) datumertek = null;
                    
                    
                      var szuro = new {
                      fiokadat = fiokadat, uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid), };
                    
                    var arcpenzek = from arcpenz in wkdcx.tmp_arcpenz
                        where (arcpenz.ev == szuro.uid && arcpenz.bszam == szuro.fiokadat.fiok)
                         select arcpenz;

                    foreach (var tmparprashiv in arcpenzek)
                    {
                        var tulajdonsag = tmparprashiv.GetType().GetProperty(attr);
                        if (tulajdonsag != null)
                        {
                            if (ertek == DateTime.MinValue)
                                tulajdonsag.SetValue(tmparprashiv,null,null);
                            else
				                tulajdonsag.SetValue(tmparprashiv, Convert.ToDateTime(ertek),null);
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Sets a decimal property on the tmp_arctet rows with the given tetelid. A tetelid of 0 is
        /// a no-op that returns true. As with the tmp_arcpenz updates, nothing is saved here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TmpArctetbaEgyAdatUpdate(webkalmarEntities wkdcx, int tetelid, string attr, double ertek)
        {
           
            var tetelszuro = new {
              tetelid = tetelid, };
            try
            {
                if (tetelszuro.tetelid != 0)
                {
                    var tmptetelek = from tmptetel in wkdcx.tmp_arctet
                        where (tmptetel.tetelid == tetelszuro.tetelid)
                         select tmptetel;
                    foreach (var tmpTet in tmptetelek)
                    {
                        var tulajdonsag = tmpTet.GetType().GetProperty(attr);
                        if (tulajdonsag != null)
                            tulajdonsag.SetValue(tmpTet, Convert.ToDecimal(ertek), null);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same as the temporary-item update but on the arctet table. It calls SaveChanges after
        /// the loop, which also writes every other pending change tracked by wkdcx, including
        /// earlier unsaved Tmp updates on the same context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ArctetbaEgyAdatUpdate(webkalmarEntities wkdcx, int tetelid, string attr, double ertek)
        {
            var tetelszuro = new {
              tetelid = tetelid, };
            try
            {
                if (tetelszuro.tetelid != 0)
                {
                    var tetelek = from tetel in wkdcx.arctet
                        where (tetel.tetelid == tetelszuro.tetelid)
                         select tetel;
                    foreach (var Tet in tetelek)
                    {
                        var tulajdonsag = Tet.GetType().GetProperty(attr);
                        if (tulajdonsag != null)
                            tulajdonsag.SetValue(Tet, Convert.ToDecimal(ertek), null);
                    }
                    wkdcx.SaveChanges();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Deletes the temporary item rows with the given tetelid and the tmp_gyariszam rows linked
        /// to it. It uses the caller's context, or creates one from ConnString when _wkdcx is null,
        /// then saves. Returns false on any exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TmpArctetDel(webkalmarEntities _wkdcx, int tetelid)
        {
            var tetelszuro = new {
              tetelid = tetelid, };
            try
            {
                webkalmarEntities wkdcx = null;
                if (_wkdcx != null)
                {
                    wkdcx = _wkdcx;
                }
                else
                {
                    wkdcx = new webkalmarEntities(ConnString);
                }

                // A tetelid of 0 deletes nothing and still returns true.
                if (tetelszuro.tetelid != 0)
                {
                      var tmptetelek = from tmptetel in wkdcx.tmp_arctet
                                      where (tmptetel.tetelid == tetelszuro.tetelid)
                                     select tmptetel;
                     foreach (var tmpTet in tmptetelek)
                     {
                          // Remove only marks rows as deleted. Both the item rows and their
                          // tmp_gyariszam rows go to the database in the single SaveChanges call
                          // below.
                          wkdcx.tmp_arctet.Remove(tmpTet);
                     }
                     var gyariszamok = from gyariszam in wkdcx.tmp_gyariszam
                                     where (gyariszam.tetelid == tetelszuro.tetelid)
                                      select gyariszam;
                                foreach (var tmpgysz in gyariszamok)
                                {
                                    wkdcx.tmp_gyariszam.Remove(tmpgysz);
                                }
                                wkdcx.SaveChanges();
                            }
            
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Recomputes the header totals of bizadat in place and returns true only if every
        /// write-back succeeded. The four totals are first summed from the VAT breakdown, then
        /// optionally rounded, then recomputed after advance-invoice deductions. When fiok is not 0
        /// they are copied to tmp_arcpenz without saving.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Vegosszegszamolo(webkalmarEntities wkdcx, ref tbizadat bizadat, int fiok)
        {
            try
            {
                // The breakdown is cleared first, so calling this again does not add the items
                // twice.
                bizadat.afabont.Init();
                foreach (var tetcs in bizadat.tetelek)
                {
                    // Line value is quantity times net unit price times (1 + engedmeny / 100). For
                    // example, 2 × 100 with engedmeny −10 gives 2 × 100 × 0.9 = 180.
                    var bruttonetto = tetcs.mennyiseg * tetcs.nettoeladar * (1 + tetcs.engedmeny / 100.0);
                    var bruttonettoder = tetcs.mennyiseg * tetcs.nettodevizaeladar * (1 + tetcs.engedmeny / 100.0);
                    // Each item goes in with its VAT rate, its foreign-currency value, the header
                    // exchange rate and its VAT type id.
                    bizadat.afabont.Add(bruttonetto, tetcs.afa, bruttonettoder, bizadat.fejlec.arfolyam, tetcs.afatipid);
                }
                // The totals are zeroed because the loop below accumulates with +=.
                bizadat.fejlec.nettovegosszeg = 0;
                bizadat.fejlec.bruttovegosszeg = 0;
                bizadat.fejlec.devizanettovegosszeg = 0;
                bizadat.fejlec.devizabruttovegosszeg = 0;

                // Atszamol runs before the rows are read, so the per-row net, gross and currency
                // values reflect devizae.
                bizadat.afabont.Atszamol(bizadat.fejlec.devizae);
                for (int i = 0; i < bizadat.afabont.Count; i++)
                {
                    bizadat.fejlec.nettovegosszeg += bizadat.afabont.NettoErtek(i);
                    bizadat.fejlec.bruttovegosszeg += bizadat.afabont.BruttoErtek(i);
                    bizadat.fejlec.devizanettovegosszeg += bizadat.afabont.DevNettoErtek(i);
                    bizadat.fejlec.devizabruttovegosszeg += bizadat.afabont.DevBruttoErtek(i);
                }
                // Rounding of the gross total happens only when devizae is 0.
                if (bizadat.fejlec.devizae == 0)
                {
                    // KERPENDEZ comes from the altpar parameter string. Its default of 0 falls
                    // into the default case and leaves the gross total unrounded.
                    int kerpendez = obratiacommon.strproc.FindIntegerParam(bizadat.altpar, "KERPENDEZ", 0);
                    // The VAT amount is taken before rounding. The net total is then derived from
                    // the rounded gross, so the rounding difference lands in the net and the VAT
                    // stays the same. For example, gross 1273.4 and net 1002.7 give VAT 270.7; if
                    // mker returns 1300, the net becomes 1029.3.
                    double afaertek = bizadat.fejlec.bruttovegosszeg - bizadat.fejlec.nettovegosszeg;
                    switch(kerpendez)
                    {
                          // Codes 1 to 5 pass 1, 0, 10, 100 and 1000 to mker respectively.
                          case 1:
                              bizadat.fejlec.bruttovegosszeg = obratiacommon.strproc.mker(bizadat.fejlec.bruttovegosszeg, 1);
                              break;
                          case 2:
                              bizadat.fejlec.bruttovegosszeg = obratiacommon.strproc.mker(bizadat.fejlec.bruttovegosszeg, 0);
                              break;
                          case 3:
                              bizadat.fejlec.bruttovegosszeg = obratiacommon.strproc.mker(bizadat.fejlec.bruttovegosszeg, 10);
                              break;
                          case 4:
                              bizadat.fejlec.bruttovegosszeg = obratiacommon.strproc.mker(bizadat.fejlec.bruttovegosszeg, 100);
                              break;
                          case 5:
                              bizadat.fejlec.bruttovegosszeg = obratiacommon.strproc.mker(bizadat.fejlec.bruttovegosszeg, 1000);
                              break;
                          default:
                             break;
                     }
                    bizadat.fejlec.nettovegosszeg = bizadat.fejlec.bruttovegosszeg-afaertek;
                }
                
                
                  //2012.01.01-től a 2011-es előlegszámla AFA25%-ot 27%-ra emeljük
                  if (bizadat.eloleg.szamlak.Count()>0)
                  {
                      // All three flags stay false unless bizkelt falls after 2011, so earlier
                      // documents never take the rate remapping below.
                      bool volt11es = false;
                      bool volt25 = false;
                      bool volt27 = false;
                      int afa27key = -1;
                      if (bizadat.fejlec.bizkelt.Year>2011)
                      {
                          foreach (var elszla in bizadat.eloleg.szamlak)
                          {
                             // This sets volt11es if any advance invoice has hivev 2011.
                             if (elszla.hivev==2011)
                             {
                                 volt11es = true;
                             }
                          }
                          for (int i = 0; i < bizadat.eloleg.afafelbont.Count; i++)
                          {
                              if (bizadat.eloleg.afafelbont.AfaKulcs(i) == 25)
                                  volt25 = true;
                          }
                         // If several breakdown rows are at 27, afa27key keeps the key of the last
                         // one.
                         for (int i = 0; i < bizadat.afabont.Count; i++)
                          {
                              if (bizadat.afabont.AfaKulcs(i) == 27)
                                  {
                                    volt27 = true;
                                    afa27key = bizadat.afabont.Afakey(i);
                                  }
                          }
                      }
                      
                      // Each advance breakdown row is added back with its net and currency net
                      // negated, which deducts the advance from the document totals.
                      for (int i = 0; i < bizadat.eloleg.afafelbont.Count; i++)
                      {
                        double eloleg = -1 * bizadat.eloleg.afafelbont.NettoErtek(i);
                        double afaKulcs = bizadat.eloleg.afafelbont.AfaKulcs(i);
                        double eloleg_dev = -1 * bizadat.eloleg.afafelbont.DevNettoErtek(i);
                        int afakey = bizadat.eloleg.afafelbont.Afakey(i);
                        // A 25 rate is booked at 27 with the current document's 27 key only when
                        // all three conditions hold. Otherwise the advance keeps its own rate and
                        // key.
                        if (volt11es & volt25 & volt27 && afaKulcs == 25)
                        {
                            bizadat.afabont.Add(eloleg, 27, eloleg_dev, bizadat.fejlec.arfolyam, afa27key);
                        }
                        else
                        {
                            bizadat.afabont.Add(eloleg, afaKulcs, eloleg_dev, bizadat.fejlec.arfolyam, afakey);
                        }

                      }
                      // The breakdown is recalculated after the deductions, because the rows read
                      // below must include them.
                      bizadat.afabont.Atszamol(bizadat.fejlec.devizae);

                  // The totals are rebuilt from the breakdown alone. This replaces the values
                  // computed above, including any KERPENDEZ rounding.
                  bizadat.fejlec.nettovegosszeg = 0;
                bizadat.fejlec.bruttovegosszeg = 0;
                bizadat.fejlec.devizanettovegosszeg = 0;
                bizadat.fejlec.devizabruttovegosszeg = 0;
                for (int i = 0; i < bizadat.afabont.Count; i++)
                {
                    bizadat.fejlec.nettovegosszeg += bizadat.afabont.NettoErtek(i);
                    bizadat.fejlec.bruttovegosszeg += bizadat.afabont.BruttoErtek(i);
                    bizadat.fejlec.devizanettovegosszeg += bizadat.afabont.DevNettoErtek(i);
                    bizadat.fejlec.devizabruttovegosszeg += bizadat.afabont.DevBruttoErtek(i);
                }
                  }
                
                // ret is combined with &=, so all four writes are attempted even after one fails,
                // and any failure makes the result false. The totals are doubles, so the
                // decimal-converting overload runs.
                var ret = true;
                if (fiok != 0 )
                {
                    ret &= TmpArcpubaEgyAdatUpdate(wkdcx, fiok, "nettovegosszeg", bizadat.fejlec.nettovegosszeg);
                    ret &= TmpArcpubaEgyAdatUpdate(wkdcx, fiok, "bruttovegosszeg", bizadat.fejlec.bruttovegosszeg);
                    ret &= TmpArcpubaEgyAdatUpdate(wkdcx, fiok, "devizanettovegosszeg", bizadat.fejlec.devizanettovegosszeg);
                    ret &= TmpArcpubaEgyAdatUpdate(wkdcx, fiok, "devizabruttovegosszeg", bizadat.fejlec.devizabruttovegosszeg);
                }
                return ret;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Returns a code for the kind of document the items were loaded from, taken from the
        /// category (besorolas) of the document type of the item referenced by hivtetelid. It
        /// returns 0 for no items, no reference, an unlisted category or any exception. As a side
        /// effect it may set bizadat.megsemmisito.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short Mivanbetoltvemeghataroz(webkalmarEntities wkdcx, ref tbizadat bizadat, int fiok)
        {
            try
            {
                short retinst = 0;
                bool betletbta = false;
                    if (bizadat.tetelek.Count() > 0)
                {
                    int hivtetid = bizadat.tetelek[0].hivtetelid;
                    // For the categories reported by Eleme_e among 3, 52 and 100, the reference is
                    // read from the second item. With only one item this index throws and the
                    // catch returns 0.
                    if (obratiacommon.strproc.Eleme_e(bizadat.biztip.bt.besorolas,new int[]{3,52,100})) hivtetid = bizadat.tetelek[1].hivtetelid;
                    // A hivtetid of 0 means no reference, so retinst stays 0 and betletbta stays
                    // false.
                    if (hivtetid != 0)
                    {
                        var hivtet = new tteteladat();
                        // The ret2 results are not checked. The switch below uses whatever
                        // mibetolthettuk holds after both reads.
                        var ret2 = EgykonkretTetelKiolvas(wkdcx, hivtetid, ref hivtet);

                        var mibetolthettuk = new tbiztipadat();
                        ret2 = EgyBiztipkiolvas(wkdcx, hivtet.biztipid, ref mibetolthettuk);

                        // Several categories share a code: 7, 31, 32, 55 and 64 give 1; 15 and 63
                        // give 2; 1 and 30 give 3. Only 5, 1 and 30 request the item check below.
                        switch (mibetolthettuk.besorolas)
                        {
                            case 5: // áttöltések egyéb áttöltések
                                retinst = 7;
                                betletbta = true;
                                break;
                            case 7: //áttöltések árajánlat
                            case 31: //beszerzés -> árajánlat 
                                retinst = 1;
                                break;
                            case 32: //árajánlat -> árajánlat
                                retinst = 1;
                                break;
                            case 64:
                            case 55:
                                retinst = 1; // árajánlat -> áttöltések árajánlat,  áttöltések árajánlat - > új árajánlat (mindkét esetben elsődleges hivatkozás!!!) 
                                break;
                            case 15: // rendelés -> rendelésre 
                            case 63: //árajánlat -> rendelés ( csak másodlagos hivatkozás)
                                retinst = 2;
                                break;
                            case 1: // rendelés -> szállítólevél
                                retinst =3;
                                betletbta = true;
                                break;
                            case 30: // rendelés -> IGAZOLÁS
                                retinst = 3;
                                betletbta = true;
                                break;
                            case 100:// selejtezési értesítő
                                // Category 100 sets megsemmisito directly without setting
                                // betletbta, so the recount below does not overwrite it.
                                retinst = 8;
                                bizadat.megsemmisito = true;
                                break;
                            case 14: // szállítólevél -> normál számla
                                retinst = 5;
                                break;
                            case 17: // szállítólevél -> nettó módosító számla
                                retinst = 4;
                                break;
                            case 18: // rendelés-> nettó módosító számla (előleg számla)
                                retinst = 6;
                                break;
                            case 9:
                                retinst = 9; //Normál számla -> Bizonylatfelbontás
                                break;
                            default:
                                retinst = 0;
                                break;
                        }
                    }
                    
                    if (betletbta)
                    {
                        // megsemmisito becomes true only when no item has opadat.megsemm equal to
                        // 1. For example, items with megsemm 0, 0 and 1 give false.
                        bizadat.megsemmisito = (from nezd in bizadat.tetelek where nezd.opadat.megsemm==1 select nezd).Count() == 0 ? true : false;
                    }

                }
                
                
                return retinst;
                
                
             }
            catch
            {
                // Any exception gives 0, the same value as an unknown source.
                return 0;
            }
        }
        
        
        
        
    }
}
