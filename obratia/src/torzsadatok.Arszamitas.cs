/*
 * Works out net unit prices for document lines and writes them back, and reads document headers,
 * VAT breakdowns and yearly document counts from the arcpenz and afabontas tables. Selling prices
 * come from Egysegarszamol, which prefers the newest dated partner price and otherwise falls back
 * to ervenyes_ar. Araktualizal_a_tetelben turns that price into home and foreign net prices by the
 * header's devizae and arfolyam, and Araktualizal_a_tetelekben applies it to every line of a
 * document, storing each field through TmpArctetbaEgyAdatUpdate before one SaveChanges. Supplier
 * lines use Araktualizal_a_tetelben_szallito instead, whose price source is picked by
 * prgvar.felkegysegar_szallito. Most methods take an entity context and report failure as false
 * from a catch rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace obratia
{
    public partial class torzsadatok
    {
        #region " ### Árak  ###"   

        //01. Egy Árkiolvasó rutin.Mindig a megfelelő árat adja vissza
        //korábban azt mondtuk,hogy partner_termar van és termárlista
        //de az nem jó,mert a termárlistából kikereshető a termék
        //termárban keresendő.
        public bool Egysegarszamol(webkalmarEntities wkdcx, int termekid, int kegysegid, int artipid, int partnerid, ref bool nemparttermar, double arfolyam, Int16 devizae, DateTime ervkezd, ref double ertek)
        {
            // The key fields are copied into one object so the LINQ filter below compares against
            // its members; none of them can throw, so this part sits outside the try.
            ArkeresKulcs m = new ArkeresKulcs();
            m.termekid = termekid;
            m.kegysegid = kegysegid;
            m.partnerid = partnerid;
            m.ervkezd = ervkezd;
            try
            {
                // The outputs are reset before any lookup, so a caller can reuse the same ref
                // variables across lines. For any devizae other than 0, 1 or 2 no branch below
                // runs, and the method returns true with ertek 0 and nemparttermar true.
                ertek = 0;
                nemparttermar = true;

                ///Tartós 1:1 partner_termár kereső rész
                ///Mert elöbb azt nézem meg,hogy 
                ///partner termárban nem e szerepel a cikkszám
                ///Ha nem akkor keresek a termárlistából
                if (devizae == 0 || devizae == 2)
                {
                    // Only partner prices already valid on ervkezd qualify, newest first, and
                    // Take(1) keeps just one. With prices starting on the 1st and the 15th, a date
                    // of the 20th picks the 15th and a date of the 10th picks the 1st. devizae 1
                    // skips this search entirely and goes straight to the price list.
                    var x = from j in wkdcx.parttermar
                            where (j.termekid == m.termekid) && (j.kegysegid == m.kegysegid) && (j.partnerid == m.partnerid) && (j.ervkezd <= m.ervkezd)
                            orderby j.ervkezd descending
                            select j;

                    foreach (var item in x.Take(1))
                    {
                        // hufarnetto is read for devizae 0 and replaced by eurarnetto for devizae
                        // 2, matching how Araktualizal_a_tetelben later treats nar as a home price
                        // for 0 and a foreign price for 2.
                        ertek = Convert.ToDouble(item.hufarnetto);
                        if (devizae == 2) ertek = Convert.ToDouble(item.eurarnetto);
                        nemparttermar = false;
                    }
                }

                
                if (nemparttermar)
                {
                    // Fallback when no partner price matched or devizae is 1: ervenyes_ar gets a
                    // last argument of 0 for devizae 0 and 1 and 1 for devizae 2, so the price
                    // list is read in the same currency sense as the partner price above.
                    if (devizae == 0 || devizae == 1) ertek = ervenyes_ar(wkdcx,m.kegysegid, artipid, m.ervkezd, 0);
                    if(devizae==2) ertek = ervenyes_ar(wkdcx,m.kegysegid, artipid, m.ervkezd, 1);
                }

                return true;
            } catch
            {
                // Any exception, such as a failed query, yields false with ertek and nemparttermar
                // holding whatever they had reached after the reset.
                return false;
            }            
        }

        //02. Tétel frissítés a tételeket likvidálni kell.
        //Azért va szükség erre,hogy akkor is felkegysegárazhassák
        public bool Araktualizal_a_tetelben(webkalmarEntities wkdcx, ref tteteladat item, int artipid, int partnerid, ref bool engilehet, double arfolyam, Int16 devizae, DateTime afateljdat, ref double nar)
        {

            // engilehet receives nemparttermar, so it is false when a partner price was used. nar
            // is the unit price in the home currency for devizae 0 and 1 and in the foreign
            // currency for devizae 2.
            bool x = Egysegarszamol(wkdcx, item.termekid, item.kegysegid, artipid, partnerid, ref engilehet, arfolyam, devizae, afateljdat, ref nar);
            // On failure the line's prices are left exactly as they came in.
            if (x==false) return false;

            if (devizae==0)
            {
                // devizae 0 is priced in the home currency only, so the foreign price is cleared.
                item.nettoeladar = nar; item.nettodevizaeladar = 0;
            }
            
            if (devizae==1)
            {
                // With a rate, the foreign price is derived from the home price: nar 1000 at
                // arfolyam 400 passes 2.5 to mker with 2. A zero rate zeroes both prices rather
                // than dividing by zero.
                if (arfolyam!=0)
                {
                    item.nettodevizaeladar = obratiacommon.strproc.mker(((nar / arfolyam)), 2);
                    item.nettoeladar = nar;
                }
                else
                {
                    item.nettoeladar = 0; 
                    item.nettodevizaeladar = 0;
                }
            }

            if (devizae==2)
            {
                if (nar!=0)
                {
                    // Here nar is the foreign price and the home price is derived by multiplying:
                    // nar 2.5 at arfolyam 400 passes 1000 to mker with 2.
                    item.nettodevizaeladar = nar;
                    item.nettoeladar = obratiacommon.strproc.mker(((nar * arfolyam)), 2);                    
                }
                else
                {
                    // Reached only when nar is 0, so nettoeladar becomes 0 and the foreign price
                    // becomes mker applied to a zero quotient.
                    if (arfolyam!=0)
                    {
                        item.nettodevizaeladar = obratiacommon.strproc.mker(((nar / arfolyam)), 2);
                        item.nettoeladar = nar;
                    }
                    else
                    {
                        item.nettoeladar = 0; 
                        item.nettodevizaeladar = 0;
                    }
                }
            }

            return x;
        }

        //02-a Tétel frissítés,mert a beszerzésnél nem áralkalmazással számolunk
        //Ott mindig tételes értelmezés van.Miatta lehetséges,hogy
        //más terméknek mondjuk 45-4 Euro az ára
        public bool Araktualizal_a_tetelben_szallito(webkalmarEntities wkdcx, ref tteteladat item, double arfolyam, Int16 devizae, DateTime afateljdat, 
            ref double nar,string devrovnev)
        {
            bool ret = true;

            // prgvar.felkegysegar_szallito picks the purchase-price source: 0 clears nar, 1 takes
            // the type 4 price list valid today, and 2 takes the newest matching purchase line
            // with the type 4 list as fallback. Any other value leaves the incoming nar untouched.
            switch (prgvar.felkegysegar_szallito)
            {
                case 0:
                    nar = 0;
                    break;
                case 1:
                    // For a devizae outside 0 to 2 neither call runs, so nar keeps the value it
                    // came in with; the same holds for the fallback in case 2.
                    if (devizae == 0 || devizae == 1) nar = ervenyes_ar(wkdcx, item.kegysegid, 4, DateTime.Today, 0);
                    if (devizae == 2) nar = ervenyes_ar(wkdcx, item.kegysegid, 4, DateTime.Today, 1);
                    break;
                case 2:
                    string sqlhez = string.Empty;
                    List<object> sqlparameterek = new List<object>();

                    // The query keeps documents of the listed biztipid values with storno 0 and
                    // eutip 0, priced either with an empty currency name, in HUF, or in the given
                    // devrovnev.
                    sqlhez += "SELECT TOP(1) T6.nettoeladar, T6.nettodevizaeladar " + Environment.NewLine;
                    sqlhez += "FROM arcpenz T5 WITH(NOLOCK)                 " + Environment.NewLine;
                    sqlhez += "INNER JOIN artetbadat T6 WITH(NOLOCK) ON T6.tranid = T5.tranid " + Environment.NewLine;
                    sqlhez += "WHERE(T5.biztipid IN(33, 34, 37))                    " + Environment.NewLine;
                    sqlhez += "AND(T5.storno = 0)                    " + Environment.NewLine;
                    sqlhez += "AND(T5.eutip = 0)                    " + Environment.NewLine;

                    // A blank devrovnev adds no parameter, so sqlparameterek stays empty and only
                    // '' and 'HUF' rows match; otherwise the currency is bound as @devrovnev
                    // rather than written into the text.
                    if (string.IsNullOrWhiteSpace(devrovnev)) sqlhez += "AND(T5.devrovnev IN ('', 'HUF'))                    " + Environment.NewLine;
                    else
                    {
                        sqlhez += "AND(T5.devrovnev IN ('', 'HUF', @devrovnev))                    " + Environment.NewLine;
                        sqlparameterek.Add(new SqlParameter("@devrovnev", devrovnev));
                    }

                    // termekid is an integer, so it is appended as text instead of being bound as
                    // a parameter.
                    sqlhez += "AND T6.termekid = " + item.termekid.ToString() + Environment.NewLine;
                    sqlhez += "ORDER BY T5.afateljdat DESC, T6.tetelid DESC                     " + Environment.NewLine;

                    // SqlQuery runs when the foreach enumerates it. Nothing in this method catches
                    // exceptions, so a failing query reaches the caller instead of returning
                    // false. With no matching row nar keeps its incoming value.
                    var datax = wkdcx.Database.SqlQuery<UtolsoBeszerzesiarsqlhez>(sqlhez, sqlparameterek.ToArray());
                    foreach (var xitem in datax)
                    {
                        // Only the newest row comes back (TOP(1) ordered by afateljdat, then
                        // tetelid, descending), so nar is that row's home price for devizae 0 and
                        // 1 and its foreign price for any other devizae.
                        if (devizae == 0 || devizae == 1) nar = Convert.ToDouble(xitem.nettoeladar); else nar = Convert.ToDouble(xitem.nettodevizaeladar);
                    }

                    // A zero here, whether from an empty result, a zero stored price or a zero
                    // incoming nar, falls back to the type 4 price list valid today.
                    if (nar == 0)
                    {
                        if (devizae == 0 || devizae == 1) nar = ervenyes_ar(wkdcx, item.kegysegid, 4, DateTime.Today, 0);
                        if (devizae == 2) nar = ervenyes_ar(wkdcx, item.kegysegid, 4, DateTime.Today, 1);
                    }

                    break;
            }

            if (ret==false) return false;

            // The conversion below follows the same rules as Araktualizal_a_tetelben: nar is read
            // as a home price for devizae 0 and 1 and as a foreign price for 2, and a zero rate
            // zeroes both prices.
            if (devizae == 0)
            {
                item.nettoeladar = nar; item.nettodevizaeladar = 0;
            }

            if (devizae == 1)
            {
                if (arfolyam != 0)
                {
                    item.nettodevizaeladar = obratiacommon.strproc.mker(((nar / arfolyam)), 2);
                    item.nettoeladar = nar;
                }
                else
                {
                    item.nettoeladar = 0;
                    item.nettodevizaeladar = 0;
                }
            }

            if (devizae == 2)
            {
                if (nar != 0)
                {
                    item.nettodevizaeladar = nar;
                    item.nettoeladar = obratiacommon.strproc.mker(((nar * arfolyam)), 2);
                }
                else
                {
                    if (arfolyam != 0)
                    {
                        item.nettodevizaeladar = obratiacommon.strproc.mker(((nar / arfolyam)), 2);
                        item.nettoeladar = nar;
                    }
                    else
                    {
                        item.nettoeladar = 0;
                        item.nettodevizaeladar = 0;
                    }
                }
            }

            return (ret);
        }
        
        //03. Bizonylat Frissítés.Frissíti a teljes bizonylatot (fejlécet,tételt)
        //mindig a bizonylat létrehozásakor Pótlólag ciklusosan lefrissítjük szervezés segédlet alapján.
        //Nem a ribbon-ból, az más kupac paraméter és más eljárásokat vár.
        //A jelenlegi gombok az ms_bizsztetel-be vannak.
        public bool Araktualizal_a_tetelekben(webkalmarEntities _wkdcx, ref tbizadat bizadat)
        {
            try
            {
                webkalmarEntities wkdcx;
                // A null context makes the method open its own from ConnString; all updates and
                // the final SaveChanges then run on that one context.
                if (_wkdcx != null)
                {
                    wkdcx = _wkdcx;
                } else
                {
                    wkdcx = new webkalmarEntities(ConnString);
                }
                
                //részekre bontom a végeredményt
                double x = 0;

                // x and engedhet are shared by every line, but Egysegarszamol resets both at the
                // start of each call, so no value leaks from one line into the next.
                bool engedhet = false;
                bool ret = false;

                //A bizonylat elemeit likvidálom
                //Transzformálom tényleges értékekre
                foreach (var item in bizadat.tetelek)
                {
                    //Most az átfrissítéskor 
                    var _item = item;
                    
                    // Each line is priced with the header's price type, partner, rate, devizae and
                    // VAT date, so all lines of a document use the same currency settings.
                    ret = Araktualizal_a_tetelben(wkdcx, ref _item, bizadat.fejlec.artipid, bizadat.fejlec.partnerid,ref engedhet, bizadat.fejlec.arfolyam, bizadat.fejlec.devizae, bizadat.fejlec.afateljdat, ref x);

                    //01/A.nettoeladar
                    ret = TmpArctetbaEgyAdatUpdate(wkdcx, _item.tetelid, "nettoeladar", _item.nettoeladar);
                    // The first failed field update returns false before SaveChanges runs, and
                    // lines after it are not repriced.
                    if (!ret) return false;

                    //02/A.nettodevizaeladar
                    ret = TmpArctetbaEgyAdatUpdate(wkdcx, _item.tetelid, "nettodevizaeladar", _item.nettodevizaeladar);
                    if (!ret) return false;

                    //Ez mindig ervenyes 4 artipossal történik valósidejűen                        
                    _item.nettonyilvar = ervenyes_ar(wkdcx,_item.kegysegid, 4, bizadat.fejlec.afateljdat, 0);
                    // nettonyilvar is taken with the same last argument 0 that home prices use,
                    // whatever devizae the document has.
                    ret = TmpArctetbaEgyAdatUpdate(wkdcx, _item.tetelid, "nettonyilvar", _item.nettonyilvar);
                    if (!ret) return false;
                    //maradhatnak engdheten ért.Ezt a kereseteknél nem kell feldolgozni,de ezt keresni kell.            
                }

                // SaveChanges runs once, only after every line has passed all three updates.
                wkdcx.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //04. Sztornó esetén minden árat 0-ra rakok.Különben sosemfog kigenerálódni.
        public bool Sztornohoznullaz(webkalmarEntities _wkdcx,ref tbizadat bizadat)
        {
            try
            {
                webkalmarEntities wkdcx;
                // A null context makes the method open its own from ConnString.
                if (_wkdcx != null)
                {
                    wkdcx = _wkdcx;
                }
                else
                {
                    wkdcx = new webkalmarEntities(ConnString);
                }

                bool ret = false;
                //A bizonylat elemeit likvidálom
                //Transzformálom tényleges értékekre
                foreach (var item in bizadat.tetelek)
                {
                    //Most az átfrissítéskor 
                    var _item = item;


                    //01/A.nettoeladar
                    ret = TmpArctetbaEgyAdatUpdate(wkdcx, _item.tetelid, "nettoeladar", 0);
                    // Only nettoeladar is zeroed; nettodevizaeladar and nettonyilvar keep their
                    // values, and unlike Araktualizal_a_tetelekben no SaveChanges follows here.
                    if (!ret) return false;
                   
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        //05. Arcpenz kiolvasás év, bizonylattípus és bizonylatszám alapján.Mindögyig a T_T_L helyére kellett minden.   
        //A WS-ben megvalósított rutinok között nem szerepel  //webkalmr_mskonvert
        //Ez mennyiaba kell. Feltételezem jó lesz
        public bool Arcpenzkiolvas(webkalmarEntities _wkdcx, ref tarcpenzadat fejlec, short ev, Int32 biztipid, Int32 bszam)
        {
            try
            {                
               
                webkalmarEntities wkdcx;
                if (_wkdcx != null)
                {
                    wkdcx = _wkdcx;
                }
                else
                {
                    wkdcx = new webkalmarEntities(ConnString);
                }


                // If several rows match, the loop leaves the last one's values in fejlec; if none
                // match, fejlec is left as it was and the method still returns true.
                var mennyia = from j in wkdcx.arcpenz                       
                              where j.ev == ev && j.biztipid == biztipid && j.bszam == bszam
                              select j;

                foreach (var item in mennyia)
                {
                    fejlec.afateljdat = Convert.ToDateTime(item.afateljdat);
                    fejlec.arfolyam = Convert.ToDouble(item.arfolyam);
                    fejlec.arftip = Convert.ToInt16(item.arftip);
                    fejlec.artipid = item.artipid;
                    fejlec.bankid = Convert.ToInt32(item.bankid);
                    fejlec.belsokod = item.belsokod;
                    fejlec.bizkelt = Convert.ToDateTime(item.bizkelt);
                    fejlec.biztipid = item.biztipid;
                    fejlec.bruttovegosszeg = Convert.ToDouble(item.bruttovegosszeg);
                    fejlec.bszam = item.bszam;
                    fejlec.bszamstr = item.bszamstr;
                    fejlec.devizabruttovegosszeg = Convert.ToDouble(item.devizabruttovegosszeg);
                    fejlec.devizae = Convert.ToInt16(item.devizae);
                    fejlec.devizanettovegosszeg = Convert.ToDouble(item.devizanettovegosszeg);
                    fejlec.devrovnev = item.devrovnev;
                    fejlec.eutip = Convert.ToInt16(item.eutip);
                    fejlec.ev = item.ev;
                    fejlec.feladva = Convert.ToDateTime(item.feladva);
                    fejlec.felelosid = Convert.ToInt32(item.felelosid);
                    fejlec.felhasznalva = Convert.ToInt16(item.felhasznalva);
                    fejlec.fizhat = Convert.ToDateTime(item.fizhat);
                    fejlec.fizmodid = Convert.ToInt32(item.fizmodid);
                    fejlec.iktatoszam = item.iktatoszam;
                    fejlec.kerekit = Convert.ToInt16(item.kerekit);
                    fejlec.kipont = Convert.ToInt16(item.kipont);
                    fejlec.kruserid = item.kruserid;
                    fejlec.megjbiz = item.megjbiz;
                    fejlec.megjnobiz = item.megjnobiz;
                    fejlec.mnbarfolyam = Convert.ToDouble(item.mnbarfolyam);
                    fejlec.modidate = Convert.ToDateTime(item.modidate);
                    fejlec.nettovegosszeg = Convert.ToDouble(item.nettovegosszeg);
                    fejlec.nyelvid = Convert.ToInt32(item.nyelvid);
                    fejlec.nyomtatva = Convert.ToInt16(item.nyomtatva);
                    fejlec.osszevon = Convert.ToInt16(item.osszevon);
                    fejlec.partnerid = Convert.ToInt32(item.partnerid);
                    fejlec.partnerkid = item.partnerkid;
                    fejlec.printdll = item.printdll;
                    fejlec.storno = Convert.ToInt16(item.storno);
                    fejlec.szerzszam = item.szerzszam;
                    fejlec.telephelyid = Convert.ToInt32(item.telephelyid);
                    fejlec.teljdat = Convert.ToDateTime(item.teljdat);
                    fejlec.tranid = Convert.ToInt32(item.tranid);
                    fejlec.ipcim = item.ipcim;
                    fejlec.tipus = Convert.ToInt16(item.tipus);
                    // A null generalva is filled with the current time at the moment of reading,
                    // so the value depends on when the header is loaded.
                    fejlec.generalva = item.generalva ?? DateTime.Now;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        //05. Arcpenz kiolvasás tranid alapján.Mindögyig a T_T_L helyére kellett minden.   
        //A WS-ben megvalósított rutinok között nem szerepel  //webkalmr_mskonvert
        //Ez mennyiaba kell. Feltételezem jó lesz
        public bool Arcpenzkiolvas(webkalmarEntities _wkdcx, ref tarcpenzadat fejlec, Int32 tranid)
        {
            try
            {

                webkalmarEntities wkdcx;
                if (_wkdcx != null)
                {
                    wkdcx = _wkdcx;
                }
                else
                {
                    wkdcx = new webkalmarEntities(ConnString);
                }


                // Same field mapping as the year, type and number overload, keyed by tranid
                // instead; an unknown tranid leaves fejlec unchanged and still returns true.
                var mennyia = from j in wkdcx.arcpenz 
                              where j.tranid == tranid
                              select j;

                foreach (var item in mennyia)
                {
                    fejlec.afateljdat = Convert.ToDateTime(item.afateljdat);
                    fejlec.arfolyam = Convert.ToDouble(item.arfolyam);
                    fejlec.arftip = Convert.ToInt16(item.arftip);
                    fejlec.artipid = item.artipid;
                    fejlec.bankid = Convert.ToInt32(item.bankid);
                    fejlec.belsokod = item.belsokod;
                    fejlec.bizkelt = Convert.ToDateTime(item.bizkelt);
                    fejlec.biztipid = item.biztipid;
                    fejlec.bruttovegosszeg = Convert.ToDouble(item.bruttovegosszeg);
                    fejlec.bszam = item.bszam;
                    fejlec.bszamstr = item.bszamstr;
                    fejlec.devizabruttovegosszeg = Convert.ToDouble(item.devizabruttovegosszeg);
                    fejlec.devizae = Convert.ToInt16(item.devizae);
                    fejlec.devizanettovegosszeg = Convert.ToDouble(item.devizanettovegosszeg);
                    fejlec.devrovnev = item.devrovnev;
                    fejlec.eutip = Convert.ToInt16(item.eutip);
                    fejlec.ev = item.ev;
                    fejlec.feladva = Convert.ToDateTime(item.feladva);
                    fejlec.felelosid = Convert.ToInt32(item.felelosid);
                    fejlec.felhasznalva = Convert.ToInt16(item.felhasznalva);
                    fejlec.fizhat = Convert.ToDateTime(item.fizhat);
                    fejlec.fizmodid = Convert.ToInt32(item.fizmodid);
                    fejlec.iktatoszam = item.iktatoszam;
                    fejlec.kerekit = Convert.ToInt16(item.kerekit);
                    fejlec.kipont = Convert.ToInt16(item.kipont);
                    fejlec.kruserid = item.kruserid;
                    fejlec.megjbiz = item.megjbiz;
                    fejlec.megjnobiz = item.megjnobiz;
                    fejlec.mnbarfolyam = Convert.ToDouble(item.mnbarfolyam);
                    fejlec.modidate = Convert.ToDateTime(item.modidate);
                    fejlec.nettovegosszeg = Convert.ToDouble(item.nettovegosszeg);
                    fejlec.nyelvid = Convert.ToInt32(item.nyelvid);
                    fejlec.nyomtatva = Convert.ToInt16(item.nyomtatva);
                    fejlec.osszevon = Convert.ToInt16(item.osszevon);
                    fejlec.partnerid = Convert.ToInt32(item.partnerid);
                    fejlec.partnerkid = item.partnerkid;
                    fejlec.printdll = item.printdll;
                    fejlec.storno = Convert.ToInt16(item.storno);
                    fejlec.szerzszam = item.szerzszam;
                    fejlec.telephelyid = Convert.ToInt32(item.telephelyid);
                    fejlec.teljdat = Convert.ToDateTime(item.teljdat);
                    fejlec.tranid = Convert.ToInt32(item.tranid);
                    fejlec.ipcim = item.ipcim;
                    fejlec.tipus = Convert.ToInt16(item.tipus);
                    // As in the other overload, a null generalva becomes the time of this read.
                    fejlec.generalva = item.generalva ?? DateTime.Now;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }



        //+ 02. Ez mennyiaba kell WS UD konext adatbázisból,mint futó SQL utasítás
        private bool MennyiaBizonylat(webkalmarEntities wkdcx, ref tbizadat bizadat)
        {
            try
            {
                // The year comes from bizkelt, and every arcpenz row of that year is counted,
                // whatever its biztipid or storno value.
                short ev = Convert.ToInt16(bizadat.fejlec.bizkelt.Year);

                var mennyiabizkiogy = (from j in wkdcx.arcpenz
                                       where (j.ev == ev)
                                       select j).Count();

                bizadat.bizonylatsum = mennyiabizkiogy;

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
               

        // How many documents a year an unregistered copy may save.
        private const int DemoBizonylatKorlat = 50;

        /// <summary>
        /// Whether final saving is allowed: a registered copy (registered company name present)
        /// always may; an unregistered one only while this year's documents are fewer than the
        /// demo limit.
        /// </summary>
        public bool MennyiaBizonylatDemo()
        {
            // Registration is checked first, so a registered copy never queries the database.
            if (!string.IsNullOrWhiteSpace(prgvar.Regisztracio.Reg_ceg)) return true;
            tbizadat bizadat = new tbizadat();
            bizadat.fejlec.bizkelt = DateTime.Today;
            // The count runs on the class-level wkdc context, and a failed count denies saving.
            // With 49 documents this year the result is true; with 50 it is false.
            if (!MennyiaBizonylat(wkdc, ref bizadat)) return false;
            return bizadat.bizonylatsum < DemoBizonylatKorlat;
        }

        /// <summary>
        /// Loads the stored VAT breakdown of an archived document into bizadat.afabont.
        /// </summary>
        public bool AfabontasKiolvas(webkalmarEntities wkdcx, short ev, int biztipid, int bszam, ref tbizadat bizadat)
        {
            try
            {
                var querydml = from p in wkdcx.afabontas
                               where p.ev == ev && p.biztipid == biztipid && p.bszam == bszam
                               orderby p.afatipid
                               select p;
                // Rows are handed to bizadat.afabont.Add in afatipid order.
                foreach (var QDV in querydml)
                {
                    double devnetto = Convert.ToDouble(QDV.devnetto);
                    double netto = Convert.ToDouble(QDV.netto);
                    // The rate is rebuilt from the stored amounts: netto 40000 over devnetto 100
                    // gives 400. A zero devnetto yields 0 instead of an infinite or undefined
                    // quotient.
                    double arfolyam = devnetto != 0 ? netto / devnetto : 0;
                    bizadat.afabont.Add(netto, Convert.ToDouble(QDV.afakulcs), devnetto, arfolyam, QDV.afatipid);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds one VAT-breakdown row and saves the context at once, so any other pending changes
        /// on wkdcx are saved along with it; any exception returns false.
        /// </summary>
        public bool AfabontasInsert(webkalmarEntities wkdcx, afabontas adat)
        {
            try
            {
                wkdcx.afabontas.Add(adat);
                wkdcx.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
