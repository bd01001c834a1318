/*
 * Validates an invoice-like document (tbizadat) before it is accepted, collecting every problem as
 * a line in the error string instead of stopping at the first one. Mindcheck runs header, partner,
 * payment, currency, date and VAT checks that depend on the document class (biztip.bt.besorolas),
 * reads helper data from the database, and calls Kellanavonline20 for the reporting-threshold flag
 * and Viescheck for the EU VAT-number check. It then checks each item, its stock and the VAT
 * breakdown, and calls MennyiaBizonylat last. The boolean it returns comes only from Viescheck,
 * the referenced-row reads and the per-item checks, so callers must also test whether error is
 * empty.
 */
using navonline;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using obratia.Properties;
using obratiacommon;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Entry point of the check. The ref strings are outputs, and sid is not read here.
        /// kimorbej and the loaded-content flag are passed on to the stock check. Many rules below
        /// depend on membership of besorolas in a small set, tested with strproc.Eleme_e.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Mindcheck(tbizadat badat, ref string warning, ref string error, short sid, bool kimorbej)
        {


            // Everything runs inside one try, so a failed query or a null navigation property ends
            // the whole check through the catch below.
            try
            {
                // Each call opens its own context on ConnString. The same context is passed to
                // every helper that reads the database, so they all see one connection.
                var dbcontext = new webkalmarEntities(ConnString);
                // Starts true and is replaced by Viescheck's result, then ANDed with the
                // referenced-row reads and item checks. Messages appended to error do not change
                // it.
                var ret = true;

                // Both outputs are reset, so text left from an earlier call cannot appear among
                // this document's messages.
                warning = string.Empty;
                error = string.Empty;

                List<bizsorsz> csv = new List<bizsorsz>();

                // Number sequences (bizsorsz) open for the calendar year of the document's issue
                // date. When none exist, a message with that year is added.
                var gf = (from i in dbcontext.bizsorsz where i.ev == badat.fejlec.bizkelt.Year select i);
                csv = gf.OrderBy(p => p.ev).Distinct().ToList();

                if (csv.Count() == 0) error += "Nincs nyitott számlasorszám a megfelelő évre. (" + badat.fejlec.bizkelt.Year + ")" + Environment.NewLine;

                // A partner id of 0 means no partner was chosen.
                if (badat.fejlec.partnerid == 0) { error += "Nincs kiválasztva partner." + Environment.NewLine; }

                // EU-taxable partners need an EU tax number, and third-country VAT needs a
                // domestic tax number. Both are read from the loaded partner record.
                if ((badat.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany) && (string.IsNullOrEmpty(badat.partner.euadoszam))) error += "EU áfa kód megadásához kötelező a vevő EU adószámának megadása." + Environment.NewLine;
                if ((badat.fejlec.eutip == eu_tipus.Kozossegen_kivuliAFA_33) && (string.IsNullOrEmpty(badat.partner.adoszam))) error += "Harmadik ország áfa kód megadásához kötelező a vevő adószámának megadása." + Environment.NewLine;

                //Telephelyek ellenőrzése
                if (badat.telephely.telephelyid != badat.fejlec.telephelyid)
                {
                    // The loaded site record must be the one the header points to. A mismatch
                    // means the document was assembled from inconsistent data.
                    error += "A fejlecben https://webhelp.example/index.php?p=343 hiba." + Environment.NewLine;
                }

                // Only checked when the partner's external-id record has a value, so a partner
                // without a linked external id passes.
                if ((badat.partnerkulsoidadat.kulsoid != badat.fejlec.partnerkid) && (badat.partnerkulsoidadat.kulsoid != null))
                {
                    error += "A partner kapcsolt üzlet adatai https://webhelp.example/index.php?p=344 hiba." + Environment.NewLine;
                }

                // For these classes the printed address must be complete: a postcode of at least
                // four characters, plus a non-blank city and street.
                if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)))
                {
                    if (badat.partner.irsz.Length < 4) error += "A megjelenítendő irányítószám rossz https://webhelp.example/index.php?p=341 Kérem, a partnernél pótolja." + Environment.NewLine;
                    if (string.IsNullOrWhiteSpace(badat.partner.telepules)) error += "A megjelenítendő városnév rossz Kérem, a partnernél pótolja." + Environment.NewLine;
                    if (string.IsNullOrWhiteSpace(badat.partner.utca)) error += "A megjelenítendő utcanév rossz https://webhelp.example/index.php?p=340 Kérem, a partnernél pótolja." + Environment.NewLine;
                }
                // A document type id of 0 means none is set.
                if (badat.fejlec.biztipid == 0) { error += "Nincs bizonylattípus beállítva. Kérem állítsa be VS-ben, kalmar-cloud-ban. https://webhelp.example/index.php?p=212" + Environment.NewLine; }

                // This line and the next use the same class set and complement each other: these
                // classes require a payment method, and every other class must have none.
                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 3, 5, 17, 30, 50, 52, 100) && badat.fejlec.fizmodid == 0) { error += "Nincs fizetési mód beállítva. https://webhelp.example/index.php?p=420 Kérem állítsa be VS-ben, kalmar-cloud-ban" + Environment.NewLine; }
                if (!strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 3, 5, 17, 30, 50, 52, 100) && badat.fejlec.fizmodid != 0) { error += "Fizetési típus nem megengedett az aktuális bizonylattípushoz. Kérem állítsa be VS-ben, kalmar-cloud-ban https://webhelp.example/index.php?p=420" + Environment.NewLine; }

                // These classes need a document identifier string.
                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 30, 31, 50, 52, 55, 56, 58, 59) && string.IsNullOrEmpty(badat.fejlec.bszamstr)) { error += "Bizonylatazonosító kitöltése kötelező. Kérem állítsa be VS-ben, kalmar-cloud-ban. https://webhelp.example/index.php?p=420" + Environment.NewLine; }


                // Every class except 12 and 59 needs a price type.
                if (!strproc.Eleme_e(badat.biztip.bt.besorolas, 12, 59))
                {
                    if (badat.fejlec.artipid == 0) error += "Nincs ártípus beállítva. Kérem állítsa be VS-ben, kalmar-cloud-ban" + Environment.NewLine;
                }

                // A positive devizae marks a foreign-currency document, which needs a bank, a
                // currency name and a non-zero exchange rate.
                if (badat.fejlec.devizae > 0) //devizás
                {
                    if (badat.fejlec.bankid == 0) error += "Nincs deviza bank beállítva. Kérem állítsa be VS-ben, kalmar-cloud-ban" + Environment.NewLine;
                    if (badat.fejlec.devrovnev == "") error += "Nincs deviza nem megnevezés beállítva. Kérem állítsa be VS-ben, kalmar-cloud-ban" + Environment.NewLine;
                    if (badat.fejlec.arfolyam == 0) error += "Nincs deviza árfolyam beállítva. Kérem állítsa be VS-ben, kalmar-cloud-ban" + Environment.NewLine;
                }


                // Classes outside the payment set may only use the domestic VAT type.
                if (!strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 3, 5, 17, 30, 50, 52, 100) && badat.fejlec.eutip != eu_tipus.Belföldi) error += "Áfatipus beállítási hiba. Kérem állítsa be VS-ben, kalmar-cloud-ban" + Environment.NewLine;
                // The five altpar settings are multiplied together, and a missing setting reads as
                // 0. The product is 0 if any one of them is 0. For example, 3*4*0*7*9 = 0, so the
                // message is only added when all five settings are present.
                if ((badat.fejlec.eutip != eu_tipus.Belföldi) && (strproc.FindIntegerParam(badat.altpar, "adomag", 0) * strproc.FindIntegerParam(badat.altpar, "alanySajatAbaERTKAFA", 0) * strproc.FindIntegerParam(badat.altpar, "alanySajat27afa", 0) * strproc.FindIntegerParam(badat.altpar, "alanySajat5afa", 0) * strproc.FindIntegerParam(badat.altpar, "alanySajatmentesafa", 0)) != 0) error += "Végszámla/számla nem lehet alanyi adómentesnél/EKAER tartalom/Utólagos áfa számításnál" + Environment.NewLine;

                // For these classes, looks for a later advance or receipt document in the same
                // year. If one is dated after this document, the document is rejected.
                if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 3, 5, 6, 10, 11, 17, 100)))
                {
                    //Bekért előlegszámlához képest régebbi a számla kelte
                    int ev = badat.fejlec.bizkelt.Year;
                    // Takes the latest matching document of the same year, because of ORDER BY
                    // DESC and FirstOrDefault. Parameters @p0 and @p1 are the year and this
                    // document's type id.
                    var dt = dbcontext.Database.SqlQuery<DateTime?>("Select bizkelt From bizfejlec Where EXTRACT(YEAR FROM bizkelt) = @p0 And ((biztipid = 14 And doktipus = 1)  Or (biztipid = @p1 And doktipus = 1) Or biztipid = 70) Order By bizkelt DESC", ev, badat.fejlec.biztipid).ToList().FirstOrDefault();
                    // With no matching row, d becomes DateTime.MinValue, which is never later than
                    // any issue date, so no message is added.
                    DateTime d;
                    if (!dt.HasValue) d = DateTime.MinValue; else d = dt.Value;
                    if (d > badat.fejlec.bizkelt) error += "Kiállított bizonylatához képest újabb dátummal rendelkező előlegszámlát/nyugta bizonylatot talált a rendszer. Előbb szerkessze meg az érintett számlákat." + Environment.NewLine;
                }


                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 3, 5, 6, 10, 11, 17, 30, 100))
                {
                    //ha korábbi a bizonylatdátum mint a teljesítésdátum


                    if (badat.fejlec.bizkelt < badat.fejlec.teljdat)
                    {
                        // Only reached when the issue date is before the performance date. In that
                        // case the VAT performance date must not be after the payment deadline.
                        if (badat.fejlec.afateljdat > badat.fejlec.fizhat)
                        {
                            error += "Az áfateljesitesi dátum nem lehet nagyobb, mint a fizetési határidő. http://ugyfelszolgalat.example/index.php?p=382" + Environment.NewLine;
                        }


                    }
                }


                // Compares dates only. A deadline on the same day as the issue date at a later
                // clock time still passes.
                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 3, 5, 17, 100, 14))
                {
                    //ha a fizhat kissebb mint bizkelt akkor hiba
                    if (badat.fejlec.fizhat.Date < badat.fejlec.bizkelt.Date)
                        error += "Korábbi fizetési határidőt állít be, mint a bizonylatkészítés napja. " + Environment.NewLine;
                }


                // A csodjelzo value of 2 blocks these classes outright, with no regard to payment
                // method.
                if (badat.partner.csodjelzo == 2 && strproc.Eleme_e(badat.biztip.bt.besorolas, 1,17,7))
                {
                    //csoda gyanús partner nem lehet számla alapja!
                    error += "Olyan partnert vetett fel, amely gyanúsnak minősült a <a href=\"https://www.apeh.hu/nav/tajekoztatok/csodaceges_listak\">csődhámozó legyen a nevem!</a> kampányunk keretén belül. Amennyiben valóban kereskedni szeretne velük, kérem írjon nekünk a csoda@ugyfelszolgalat.example címre, hogy mit utána írjak nekik." + Environment.NewLine;
                }

                // A csodjelzo value of 1 is lighter: classes 1 and 17 are only rejected when the
                // payment method's fiztipus is not 1.
                if (badat.partner.csodjelzo == 1 && strproc.Eleme_e(badat.biztip.bt.besorolas, 1,17))
                {
                    if (badat.fizmod.fz.fiztipus!=1)
                    {
                        //csoda gyanús partner nem lehet számla alapja!
                        error += "Olyan partnert vetett fel, amely gyanúsnak minősült a <a href=\"https://www.apeh.hu/nav/tajekoztatok/csodaceges_listak\">csődhámozó legyen a nevem!</a> kampányunk keretén belül. Amennyiben valóban kereskedni szeretne velük, kérem írjon nekünk a csoda@ugyfelszolgalat.example címre, hogy mit utána írjak nekik, illetve kérem állítsa előre fizetési módba, kizárólag készpénz esetében fizetésre tartozó bizonylatnál, számlánál http://ugyfelszolgalat.example/index.php?p=418" + Environment.NewLine;
                    }

                }

                // tipus 1 needs the partner's e-mail address. tipus 2 needs the partner's
                // e-invoice address read by EgyPartnerESzamlaidkiolvas. Both messages come from
                // resources.
                if ((badat.fejlec.tipus == 1) && (string.IsNullOrEmpty(badat.partner.email))) error += Resources.wbizmailneccesary + Environment.NewLine;
                if (badat.fejlec.tipus == 2)
                {
                    string permailcs = EgyPartnerESzamlaidkiolvas(badat.fejlec.partnerid);
                    if (string.IsNullOrEmpty(permailcs)) error += Resources.wbizmailneccesary2 + Environment.NewLine;
                }



                // Only the szazezer flag of the result is used in this method.
                helyesorokosszeszed ae = Kellanavonline20(dbcontext, badat);
                // A missing navonlinemagazas parameter reads as -1, which is kept apart from an
                // explicit 0 until the domestic branch below.
                int navonlinemagazas = strproc.FindIntegerParam(badat.partner.param, "navonlinemagazas", -1);


                if (badat.fejlec.eutip == eu_tipus.Belföldi)
                {
                    // Domestic documents of classes 1, 5 and 100 are checked only when the
                    // threshold flag is set and the partner setting is 0 or unset.
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 0 || navonlinemagazas == -1) && (ae.szazezer))
                    {
                        // The tax number must be non-blank and pass the check-digit test. Blank
                        // numbers skip the test because of the short-circuit &&.
                        bool adoszamok = (!string.IsNullOrWhiteSpace(badat.partner.adoszam)) && (onlineinvoice.TaxNumberCDVCheck(badat.partner.adoszam));

                        if (!adoszamok)
                        {
                            error += "Magyarországi partnernek, áfa fordítás nélküli számlát állít ki. 10m feletti ügylet nem adható be NAV-ba. Előre jelzi a Partner modul adószám, irányítószám mezőjét. Ilyen esetben az Adószám 2. helyes formátumát adja meg. http://ugyfelszolgalat.example/index.php?p=180" + Environment.NewLine;
                        }

                        // An unset setting with a valid tax number marks the partner as domestic
                        // (partneradoszamtipus 0) and sets the setting to 0 for the EU branches
                        // below.
                        if ((navonlinemagazas == -1) && (adoszamok))
                        {
                            //belföldi
                            badat.partneradoszamtipus = 0;
                            navonlinemagazas = 0;
                        }

                        // The default postcode in the general parameters is checked here together
                        // with the partner's postcode.
                        Tavnyomtatasparameter pars = GetTavnyomtatasparameter(dbcontext);

                        string tavnyomtatasirsz = pars.irsz;
                        string partnerirsz = badat.partner.irsz;
                        // Both postcodes must match irszpattern, contain only letters or digits,
                        // and equal their upper-case form. If any one test fails, a single message
                        // covers both postcodes.
                        if ((!Regex.IsMatch(tavnyomtatasirsz, irszpattern)) || (!Regex.IsMatch(partnerirsz, irszpattern)) ||
                            (!strproc.IsLetterOrDigit(tavnyomtatasirsz)) ||
                            (!strproc.IsLetterOrDigit(partnerirsz)) ||
                            (tavnyomtatasirsz != tavnyomtatasirsz.ToUpper()) || (partnerirsz != partnerirsz.ToUpper()))
                        {
                            error += "Irányítószám rossz a Beállított általános paraméterek Alapértelmezett irányítószáma mező vagy e számlához tartozó partner esetében. Partner javításához kérem, szerkessze a partnert. Általános paramétereket http://ugyfelszolgalat.example/index.php?p=98 listázza ki, és szerkessze. Az irányítószám kizárólag számokból állhat, és hossza minimum négy karakteres kell legyen,  kérem, ezt előre ellenőrizze. A partnernél kérem állítsa be SZO 'Mindkettő' értéken az alapértelmezett postaméretet. http://ugyfelszolgalat.example/index.php?p=221" + Environment.NewLine;
                        }
                    }
                }


                // Any remaining -1 is treated as 0, so the EU and third-country checks below see
                // one default value.
                if (navonlinemagazas == -1)
                {
                    navonlinemagazas = 0;

                }

                if (badat.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany)
                {
                    // For EU-taxable partners, settings 0 and 1 need an EU tax number. Settings 2
                    // and 3 each add their own resource message.
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 0 || navonlinemagazas == 1))
                    {
                        if (string.IsNullOrWhiteSpace(badat.partner.euadoszam)) error += "EU áfa kód megadásához kötelező a vevő EU adószámának megadása." + Environment.NewLine;
                    }

                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 2)) { error += Resources.wbizackognav + Environment.NewLine; }
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 3)) { error += Resources.wbiznavrejected + Environment.NewLine; }
                }

                if (badat.fejlec.eutip == eu_tipus.Kozossegen_belul)
                {
                    // Intra-community documents are rejected for settings 0, 1 and 3, so only
                    // setting 2 passes.
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 0)) { error += Resources.wbiznogood + Environment.NewLine; }
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 1)) { error += Resources.wbiznogood + Environment.NewLine; }
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 3)) { error += Resources.wbiznogood + Environment.NewLine; }
                }

                if (badat.fejlec.eutip == eu_tipus.Kozossegen_kivuliAFA_33)
                {
                    // Third-country documents with setting 0 need a valid domestic tax number.
                    // Settings 1, 2 and 3 are each rejected.
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 0 || navonlinemagazas == -1))
                    {
                        //magyarnak kell lennie áfanak, ezért meg kell adni adószámnak
                        bool adoszamok = (!string.IsNullOrWhiteSpace(badat.partner.adoszam)) && (onlineinvoice.TaxNumberCDVCheck(badat.partner.adoszam));
                        if (!adoszamok)
                        {
                            error += "A vevő a Partner modulban meg van nyitva vevőként, de nem ad meg érvényesen adószám mezőt. Kérjük Partner szerkesztése nevű almenüben, szerkessze meg és pótolja a hiányzó adatokat." + Environment.NewLine;
                        }
                    }
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 1)) { error += Resources.wbiznogood + Environment.NewLine; }
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 2)) { error += Resources.wbiznogood + Environment.NewLine; }
                    if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100)) && (navonlinemagazas == 3)) { error += Resources.wbiznogood + Environment.NewLine; }
                }

                // Applies only when the program flag kvtdvan is on and the header's kipont is 6, 7
                // or 8. Domestic documents of classes 1, 100 and 30 then need a filing number.
                if (prgvar.kvtdvan && strproc.Eleme_e(badat.fejlec.kipont, 6, 7, 8))
                {
                 
                    if (badat.fejlec.eutip == eu_tipus.Belföldi)
                    {
                        if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 100, 30) && string.IsNullOrWhiteSpace(badat.fejlec.iktatoszam))
                        {
                            error += "Kérem, adja meg az iktatószámot! https://webhelp.example/index.php?p=94" + Environment.NewLine;
                        }
                    }
                }


                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100))
                {
                    // From a fixed cutoff issue date onward, these classes need the number
                    // sequence's letter prefix (betujel).
                    if ((badat.fejlec.bizkelt.Date >= new DateTime(2016, 1, 1)) && string.IsNullOrWhiteSpace(badat.biztip.bs.betujel))
                    {
                        error += "Rövidítés mező üres a bizonylatszámhoz. https://webhelp.example/index.php?p=373 Kérem, rögzítse a partneri adatok modulban!" + Environment.NewLine;
                    }
                }

                // DateTime.MinValue is the unset value of teljdat, so these classes cannot go
                // ahead without a performance date.
                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100) && (badat.fejlec.teljdat.Date == DateTime.MinValue))
                {
                    error += "Kérem valamely dátumot be állítsa a következők közül: 'Bizotnylatkészítés ideje', 'Szolgáltatás dátuma', 'Kiállítás dátuma'" + Environment.NewLine;


                }


                // Class 14, the foreign-currency request document, uses the same unset test on
                // teljdat.
                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 14) && (badat.fejlec.teljdat.Date == DateTime.MinValue))
                {
                    error += "Deviza bekérő bizonylathoz kérem a teljesítés dátumot állítsa be (Árfolyam átvétele dátuma mező alatt) ." + Environment.NewLine;
                }

                // Replaces ret instead of ANDing with it. Before this point ret is still true,
                // because earlier checks only append to error.
                ret = Viescheck(badat, ref warning, ref error);

                //biztipid == 3
                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 3, 100))
                {
                    // For correcting classes, each non-correction line is compared with the
                    // referenced line read by EgykonkretTetelKiolvas. Domestic documents compare
                    // net price, and currency documents compare net currency price. If everything
                    // matches, the correction changes nothing and is rejected.
                    var eq = true;
                    tteteladat akth = new tteteladat();
                    foreach (var tetelk in badat.tetelek)
                    {
                        if (!tetelk.helyesor)
                        {
                            // ret is cumulative, so after the first failed read no later line is
                            // compared. eq then keeps whatever the earlier lines gave.
                            ret &= EgykonkretTetelKiolvas(dbcontext, tetelk.hivtetelid, ref akth);
                            if (ret)
                            {
                                if (badat.fejlec.devizae == 0)
                                    eq &= tetelk.mennyiseg == akth.mennyiseg && tetelk.nettoeladar == akth.nettoeladar && tetelk.engedmeny == akth.engedmeny && tetelk.afatipid == akth.afatipid;
                                else
                                    eq &= tetelk.mennyiseg == akth.mennyiseg && tetelk.nettodevizaeladar == akth.nettodevizaeladar && tetelk.engedmeny == akth.engedmeny && tetelk.afatipid == akth.afatipid;
                            }
                        }
                    }
                    // eq also stays true when every line is a correction line (helyesor), so such
                    // a document also gets this message.
                    if (eq) error += "Pontosan ugyan azokat a sorokat mutatja mint az előlegszámla. Helyesbítő számlának ez nem megfelelő. https://webhelp.example/index.php?p=341" + Environment.NewLine;
                }

                // Skipped for cancelling documents (megsemmisito). Flags a correction whose
                // referenced lines include a negative quantity while at least one of its own lines
                // has a non-zero quantity.
                if ((strproc.Eleme_e(badat.biztip.bt.besorolas, 3, 100)) && (!badat.megsemmisito))
                {
                    var probtstornos = false;
                    tteteladat kitorltetel = new tteteladat();
                    bool wasMinusmenny = false;
                    var allnullmenny = true;
                    foreach (var tetelk in badat.tetelek)
                    {
                        
                        if (!tetelk.helyesor)
                        {
                            ret &= EgykonkretTetelKiolvas(dbcontext, tetelk.hivtetelid, ref kitorltetel);
                            if (ret)
                            {
                                if (kitorltetel.mennyiseg < 0) wasMinusmenny = true;
                            }
                            // allnullmenny starts true and only turns false on a non-zero
                            // quantity, so a document with no non-correction lines counts as
                            // all-zero and is not flagged.
                            if (tetelk.mennyiseg != 0) allnullmenny = false;
                        }
                    }
              
                    if (wasMinusmenny && !allnullmenny ) probtstornos = true;
                    if (probtstornos) error += "Nem stornózhat olyan helyesbítő számlát, amelyen van hivatkozási alap, de a mennyiség mező üres vagy stornózott volt." + Environment.NewLine;
                }



                // Per-item pass: bh numbers the items from 1 for the "Tétel: n" header. The header
                // is only written when that item has an item error or a stock problem.
                string tetelparte = string.Empty;
                int bh = 1;
                string warningblockfortetel = string.Empty;
                string errorblockfortetel = string.Empty;
                double tetelekossz = 0;
                foreach (var tbet in badat.tetelek)
                {

                    tetelparte = "Tétel: " + (bh).ToString() + Environment.NewLine;
                    bh ++;
                    // Absolute values stop lines from cancelling out. For example, quantities 2
                    // and -3 with viszony 1 add up to 5. The total is 0 only when every line's
                    // quantity times viszony is 0.
                    tetelekossz += Math.Abs(tbet.mennyiseg * tbet.viszony);
                    // The item's error text is collected in errorblockfortetel and copied under
                    // the item header when it is not empty.
                    ret &= Egytettelcheck(tbet, ref warningblockfortetel, ref errorblockfortetel);
                    if (errorblockfortetel != string.Empty)
                    {
                        error += tetelparte;
                        error += errorblockfortetel;
                    }

                    //készlet
                    if (!tbet.helyesor)
                    {
                        string tav = string.Empty;

                        // Stock is checked only for non-correction lines. The helper returns false
                        // and fills tav with the reason.
                        if (!Keszletvizsgal(dbcontext, tbet, ref tav, kimorbej, badat.MivanBetoltve,badat.biztip.bt.besorolas)) //ha nem jó a készlet akkor visszad egy stringet.
                        {
                            // If the item header was already written because of item errors, the
                            // stock reason is added under it. Otherwise the header is written
                            // first.
                            if (errorblockfortetel == string.Empty)
                            {
                                error += tetelparte;
                                error += tav + Environment.NewLine;
                            }
                            else //ha errorblock bennevan, akkor fovbbra is ie, nem ujsorba rakjuk.
                            {
                                error += tav + Environment.NewLine;
                            }
                        }
                    }
                    

                    // For classes 1 and 5, a zero-percent VAT item whose VAT type id equals the
                    // altpar adomhm setting is rejected.
                    if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5))
                    {
                       var arf = new { k = tbet.afatipid };

                        if (tbet.afatipadat.afatipdat.afa == 0)
                        {

                            var afafelosztas = (from i in dbcontext.afatip select i).Where(s => s.afatipid == arf.k).FirstOrDefault();

                            int idx = tbet.afatipadat.afatipdat.afatipusid;

                            if (strproc.FindIntegerParam(badat.altpar, "adomhm", 0) == idx)
                            {
                                error += "Nem lehet nulla százalékú áfával rendelkező tétel esetén személyi jellegű adómentes bizonylatra felvenni. http://ugyfelszolgalat.example/index.php?p=335#odmnovelt" + Environment.NewLine;

                            }
                        }
                    }
                }


                // An empty item list gives one message. Otherwise a zero total is rejected, except
                // for correcting classes 3 and 100, where a zero-quantity correction is allowed.
                if ((from i in badat.tetelek select i).Count() == 0) error += "Nincs kiválasztott tétel." + Environment.NewLine;
                else
                    if ((tetelekossz == 0) && (!strproc.Eleme_e(badat.biztip.bt.besorolas, 3, 100))) error += "A bizonylat merőben nulla összegből áll." + Environment.NewLine;


                // Walks the VAT breakdown by index. Each zero-rate key must be one of the fifteen
                // configured tax-exempt VAT types read from altpar. A key that matches none of
                // them adds the wafave18 message once for that key.
                if (strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100))
                {
                    int bid = 0;

                    while (bid < badat.afabont.Count)
                    {
                        var akth = new { k = badat.afabont.Afakey(bid) };
                        double af = badat.afabont.AfaKulcs(bid); 

                        if (af == 0)
                        {
                            var cid = (from i in dbcontext.afatip select i).Where(s => s.afatipid == akth.k).FirstOrDefault();

                            // The comparison uses afatipusid from the afatip row, not the key
                            // itself, because the altpar settings hold VAT type ids.
                            int idx = cid.afatipusid;
                            if ((strproc.FindIntegerParam(badat.altpar, "adomag", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "alanySajatAbaERTKAFA", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "alanySajat27afa", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "alanySajat5afa", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "alanySajatmentesafa", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "tmentes", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "tmentessaját", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "adomhm", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "adomb", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "adomhsz", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "adomhk", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "adombe", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "adomeu", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "adomt", 0) !=(  idx))
                                && (strproc.FindIntegerParam(badat.altpar, "sajatatv", 0) !=(  idx)))
                            {
                              
                                error += Resources.wafave18 + Environment.NewLine;
                            }
                        }

                        bid++;
                    }
                }

                // Runs after every check, whether or not messages were collected, and gets badat
                // by ref. Its result does not change ret.
                MennyiaBizonylat(dbcontext, ref badat);

            
                // True does not mean valid: the caller must also test error, because most rules
                // only append text.
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception ends validation with false. The messages gathered up to that point
                // are kept in error, and the exception's message is added after them.
                error += ex.Message + Environment.NewLine;
                // Ends with false after the exception message has been added to error.
                return false;
            }

        }

        /// <summary>
        /// Data the NAV online report of a correcting invoice needs: the original invoice's number,
        /// whether the original was never reported (withoutmaster), the index of this modification,
        /// the number of lines the original and the earlier corrections already hold, and whether
        /// the VAT of the document reaches the 100 000 HUF reporting threshold (szazezer).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public helyesorokosszeszed Kellanavonline20(webkalmarEntities ent, tbizadat badat)
        {
            // Always computes the threshold flag. As a worked example, hb 1 270 000 and hn 1 000
            // 000 differ by 270 000, so szazezer is true. The absolute value lets negative
            // corrections count too.
            helyesorokosszeszed ret = new helyesorokosszeszed();
            ret.szazezer = Math.Abs(badat.hb - badat.hn) >= 100000;
            thivarcpenzadat eredeti = badat.hivbiz.FirstOrDefault();
            // Other classes, or a correcting document without a referenced original in hivbiz, get
            // only szazezer. The remaining fields keep their default values.
            if (badat.biztip.bt.besorolas != bizbesorol.Helyesbito || eredeti == null)
                return ret;

            // When no context is passed in, the class-level wkdc context is used.
            var _ent = ent ?? wkdc;
            short hev = eredeti.hivev, ev = badat.fejlec.ev;
            int hbiztipid = eredeti.hivbiztipid, hbszam = eredeti.hivbszam, biztipid = badat.fejlec.biztipid, bszam = badat.fejlec.bszam;
            arcpenz orig = _ent.arcpenz.FirstOrDefault(a => a.ev == hev && a.biztipid == hbiztipid && a.bszam == hbszam);
            // Prefers the number string stored on the original's own header, and falls back to the
            // one kept on the reference record when that header is not found.
            ret.originalInvoiceNumber = (orig != null) ? orig.bszamstr : eredeti.bszamstr;
            // withoutmaster is true when no transaction for the original exists in navtranzakcio.
            ret.withoutmaster = !_ent.navtranzakcio.Any(n => n.ev == hev && n.biztipid == hbiztipid && n.bszam == hbszam);

            // Collects the earlier corrections of the same original, leaving out the document
            // being checked so a re-check does not count it. Joining to arcpenz gives their
            // headers, sorted by issue date.
            var elozok = _ent.hivarcpenz.Where(h => h.hivev == hev && h.hivbiztipid == hbiztipid && h.hivbszam == hbszam
                    && !(h.ev == ev && h.biztipid == biztipid && h.bszam == bszam))
                .Join(_ent.arcpenz, h => new { h.ev, h.biztipid, h.bszam }, a => new { a.ev, a.biztipid, a.bszam }, (h, a) => a)
                .OrderBy(a => a.bizkelt).ToList();
            // Each earlier correction moves the index up by one. With two earlier corrections this
            // document gets sorszam 3, and elozomodosito is the number of the latest-dated one.
            ret.sorszam = elozok.Count + 1;
            if (elozok.Count > 0)
                ret.elozomodosito = elozok.Last().bszamstr;
            // Line count of the original plus every earlier correction. For example, 5 original
            // lines and corrections with 2 and 3 lines give 10.
            ret.sorok = _ent.arctet.Count(t => t.ev == hev && t.biztipid == hbiztipid && t.bszam == hbszam);
            foreach (var e in elozok)
                ret.sorok += _ent.arctet.Count(t => t.ev == e.ev && t.biztipid == e.biztipid && t.bszam == e.bszam);
            return ret;
        }

        /// <summary>
        /// EU VAT-number check of the partner through the VIES service (vtszcheck) for EU documents
        /// of class 1, 5 and 100; the answer is kept in badat.vies for the check log.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Viescheck(tbizadat badat, ref string warning, ref string error)
        {
            // Other EU types and other classes pass with no remote call, so Mindcheck's ret stays
            // true for them.
            if (badat.fejlec.eutip != eu_tipus.EUs_adószámos_adóalany || !strproc.Eleme_e(badat.biztip.bt.besorolas, 1, 5, 100))
                return true;

            vtszcheck vies = new vtszcheck();
            // Splits the partner's EU tax number into the country code and number fields of the
            // same vtszcheck object, which check then sends.
            vies.VatAndNumber(badat.partner.euadoszam, ref vies.countryCode, ref vies.vatNumber);
            bool ok = vies.check();
            // The request time and the answer data are stored on the document even when the number
            // is rejected, so the log also records failed checks.
            badat.vies.reqdate = vies.requestDatetime;
            badat.vies.naplo = vies.VatData2params();
            // The message quotes the number exactly as it was entered on the partner, before it
            // was split.
            if (!ok)
                error += "A partner közösségi adószáma (" + badat.partner.euadoszam + ") a VIES szerint nem érvényes." + Environment.NewLine;
            return ok;
        }
    }
}
