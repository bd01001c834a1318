/*
 * Collects the option lists for the customer/supplier list screen and builds the SQL text for
 * several list queries by joining strings. Getvevoszallitolistaseged fills a vszlistadisplayseged
 * with user data, document types, payment modes, groups, warehouses and currencies, and puts
 * placeholder entries in front of the lists. Each query builder writes its select list and the
 * start of a subquery, then appends the shared filter fragment from
 * vevoszallitolistasqlosszeallit_szures, which reads the same Listaparams flags. The select-side
 * test on gyariszam, kivcikk, raktartip, cikkcsopid and reszletes must therefore match the join
 * test in the filter. Date, card, group, article-group and currency values stay as named
 * parameters that the caller must bind, while year, type and number arguments are written straight
 * into the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace obratia
{
    /// <summary>
    /// Hozza létre a törzsadat rögzítések objektumait.
    /// </summary>
    public partial class torzsadatok
    {
        //Vevő/szállító lista beolvasásához a paraméterek összegyűjtése
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public vszlistadisplayseged Getvevoszallitolistaseged(bool kimorbej,bool junior) //miből szürhetés
        {
            vszlistadisplayseged result = new vszlistadisplayseged();

            // Loads the current user's data from the session user id. If kruserid cannot be
            // converted, Convert.ToInt32 throws and no result object is returned.
            result.up = UserAdatKiolvas( Convert.ToInt32(prgvar.Aktuseradat.kruserid), true);
            short be_ki= 0;
            // be_ki is 0 when kimorbej is true and 1 otherwise; with junior it selects which
            // document types are offered.
            if (!kimorbej) be_ki= 1;
            List<tbiztipadat> tempbiztip = BizRogzBizonylatSelectSqlAllit(be_ki, junior);
            result.rogzbiztips = new List<tbiztipadat>();
            tbiztipadat tempo;
            // Builds a new tbiztipadat for each type, so the name suffix below changes only the
            // copies placed in rogzbiztips and not the objects in tempbiztip.
            foreach (var item in tempbiztip)
            {
                tempo = new tbiztipadat();
                tempo.besorolas=item.besorolas;
                tempo.bestip=item.bestip;
                tempo.biztipid=item.biztipid;
                tempo.idegennev=item.idegennev;
                tempo.iranya=item.iranya;
                tempo.mozog=item.mozog;
                // Appends the type id to the shown name, e.g. a type named "Számla" with biztipid
                // 1 is listed as "Számla(1)".
                tempo.nev=item.nev+"(" + item.biztipid.ToString()+")";
                tempo.van=item.van;
                result.rogzbiztips.Add(tempo);
            }

            result.rogzfizmods = GetAllFizmod();
            // Groups are sorted by name, and the "--nincs megadva--" entry with id 0 is then put
            // at index 0, so it always stays first whatever the names sort to.
            result.tcsoptip = wkdc.tcsoptip.OrderBy(X => X.tcsnev).ToList();
            tcsoptip tempo2 = new tcsoptip();
            tempo2.tcsnev = "--nincs megadva--";
            tempo2.tcstipid = 0;
            result.tcsoptip.Insert(0, tempo2);
            // Warehouses are sorted by raktid before the two placeholders are added.
            result.rogzraktars = wkdc.raktar.OrderBy(X => X.raktid).ToList();
            raktar tempo3 = new raktar();
            tempo3.raktarnev = "--nincs megadva--";
            tempo3.raktid = string.Empty;
            raktar tempo4 = new raktar();
            tempo4.raktarnev = "Normál raktárak";
            tempo4.raktid = string.Empty;
            result.rogzraktars.Insert(0, tempo4);
            // tempo4 is inserted at index 0 first and tempo3 after it, so the final order is
            // "--nincs megadva--", "Normál raktárak", then the warehouses. Both placeholders carry
            // an empty raktid.
            result.rogzraktars.Insert(0, tempo3);
            result.pcsoptip = wkdc.pcsoptip.OrderBy(X => X.pcsnev).ToList();
            pcsoptip tempo7 = new pcsoptip();
            tempo7.pcsnev = "--nincs megadva--";
            tempo7.pcstipid = 0;
            // As with the other group list, the id 0 entry goes in front after sorting. In the
            // filter builder a pcsopid of 0 adds no group condition.
            result.pcsoptip.Insert(0, tempo7);
            result.devizas = GetAllDevizatipII();
            devizatipdispl tempo5 = new devizatipdispl();
            tempo5.displ = "minden deviza";
            // devrovnev "összes" is the exact value that vevoszallitolistasqlosszeallit_szures
            // compares devizatip against, and it adds no currency filter for that choice. The two
            // strings must stay equal.
            tempo5.dt.devrovnev = "összes";
            result.devizas.Insert(0, tempo5);
            // Inserted after "minden deviza", so this empty entry ends up first and "minden
            // deviza" second. An empty value also adds no currency condition in the filter.
            devizatipdispl tempo6 = new devizatipdispl();
            tempo6.displ = "--nincs megadva--";
            tempo6.dt.devrovnev = string.Empty;
            result.devizas.Insert(0, tempo6);
            return result;
        }

        /// <summary>
        /// Vevő/szállító lista query összerakása szűrések alapján
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string vevoszallitolistasqlosszeallit_szures(Listaparams par, bool osszesen, bool reszletes)
        {
            // Returns only a fragment. Callers append it right after their own subquery column
            // list, so it must start with a condition or join that fits there.
            string result = string.Empty;
            // With osszesen false, storno documents are excluded only when par.sztorno is false
            // and reszletes is false. With osszesen true the fragment begins with "where" and
            // always excludes them. Every caller shown passes false.
            if (!osszesen)
            {
                //stornók, amennyiben végösszesen lekérdezés nem ellenőrizzük a sztornokat
                if (!par.sztorno && !reszletes) result = result + "and bizonylatok.sztorno=false" + System.Environment.NewLine; //ha nem veszünk be sztornókat
            }
            else
            {
                //végösszesen esetén mindenképp nem vesszük be a sztornókat
                result = result + "where bizonylatok.sztorno=false" + System.Environment.NewLine;
            }

            // Skipped entirely when reszletes is true, so detailed queries get no document type,
            // partner, payment, date, group or card condition from here.
            if (!reszletes)
            {
                // biztips is a comma-separated list turned into SQL literals by sqlinlista, e.g.
                // "1,6,7" gives IN (1,6,7).
                result = result + " and bizonylatok.biztipid IN (" + sqlinlista(par.biztips) + ")" + System.Environment.NewLine; //milyen bizonylattípusokat veszünk be
                result = result + "and vevoszallitok.vevoszall=true" + System.Environment.NewLine; //csak vevőket
                // Payment modes filter only when a list is given; an empty or null fizmods keeps
                // all partners.
                if (!string.IsNullOrEmpty(par.fizmods)) result = result + " and vevoszallitok.fizmodid IN (" + sqlinlista(par.fizmods) + ")" + System.Environment.NewLine; //csak ezek a fizmódok döntik el à korbefolyásoló fizmód is innen megy
                // This ')' ends the subquery parenthesis opened by the caller's text, so the
                // conditions appended after it are written outside that parenthesis.
                result = result + ")" ;

                //a lekért dátumok buktatnának , itt az ellenőrzés
                if (par.datumtip == 0)
                {
                    result = result + "and (((bizonylatok.teljdatum between @kezdodatum and @zarodatum) and (bizonylatok.biztipid != 2))" + System.Environment.NewLine; //default esetben teljesítési dátum szerint davàja, kivéve a rendeléseket... ott 'hozzunk el mindent... rendelés dátumig bezáródik
                    result = result + "or   ((bizonylatok.bizdatum between @kezdodatum and @zarodatum) and (bizonylatok.biztipid = 2)))" + System.Environment.NewLine; //vevőrendelés esetén bizdátum szerint
                }
                if (par.datumtip == 1)
                {
                    result = result + "and (bizonylatok.bizdatum between @kezdodatum" + System.Environment.NewLine; //módosított esetben bizdátum szerint davàja
                    result = result + "and @zarodatum)" + System.Environment.NewLine;
                }
                if (par.datumtip == 2)
                {
                    result = result + "and (bizonylatok.teljdatum between @kezdodatum" + System.Environment.NewLine; //teljesítési dátum hátha kell
                    result = result + "and @zarodatum)" + System.Environment.NewLine;
                }

                //csak azok a partnerek melyek bizonyloml szerepelnek innentől nem korábbi verzió esetén
                if (par.kivpartner)
                {
                    result = result + " and (select count(*) from bizonylatok where bizonylatok.vevoid=vevoszallitok.vevoszallitoid" + System.Environment.NewLine;
                    result = result + "     and ((bizonylatok.teljdatum between @kezdodatum and @zarodatum) or (bizonylatok.bizdatum between @kezdodatum and @zarodatum))" + System.Environment.NewLine;
                    result = result + "     )>0" + System.Environment.NewLine;
                }

                //pénzügyi csoptip korbefolyásoló tényező
                if (par.pcsopid != 0)
                {
                    result = result + " and (select count(*) from pcsoptips where vevoszallitoid=vevoszallitok.vevoszallitoid" + System.Environment.NewLine;
                    result = result + "     and pcsoptips.pcsopid=@pcsopid and pcsoptips.uzlethelyid=1)>0" + System.Environment.NewLine;
                }

                // Only the presence of vevokartya is tested here; its value must be bound to
                // @vevokarty by the caller.
                if (!string.IsNullOrEmpty(par.vevokartya)) result = result + "and vevoszallitok.vevokarty=@vevokarty" + System.Environment.NewLine;
            }
            // Any eutip other than -1 adds only an SQL comment line, so it does not change which
            // rows are returned.
            if (par.eutip!=-1)
            {
                result = result + "--eu tipus nem ellenőrzés nem envan eu" + System.Environment.NewLine;
            }
            // Item-level joins are added when any item-based filter or reszletes is set.
            // vevoszallitolistasqlosszeallit tests the same flags before selecting gyariszam,
            // cikkszam or ceskod, and those columns need these joins.
            if (!string.IsNullOrEmpty(par.gyariszam) || par.kivcikk || par.raktartip != 0 || par.cikkcsopid != 0 ||par.reszletes)
            {
                result = result + ") as sq inner join tetelek on tetelek.bizonylatid=sq.bizid" + System.Environment.NewLine; //ha van szerinem mindenképp ellenőrzöm
                result = result + "join termektorzs on termektorzs.termekid  =tetelek.termekid" + System.Environment.NewLine; //ellenőrzések miatt itt van termektorzs join
                result = result + "join raktartetelek on raktartetelek.tetelid=tetelek.tetelid" + System.Environment.NewLine;
                if (!string.IsNullOrEmpty(par.gyariszam)) result = result + "join gyariszam on gyariszam.tetelid= tetelek.tetelid" + System.Environment.NewLine; //gyári szám név megadására
                // raktartip 0 adds no warehouse join, 1 keeps normal warehouses (projektstruk
                // false), and 2 or any other value keeps project warehouses (projektstruk true).
                switch (par.raktartip)
                {
                    case 0:
                        result = result + "";
                        break;
                    case 1:
                        result = result + "join raktar on raktar.raktid= raktartetelek.rhelykod and raktar.projektstruk =false" + System.Environment.NewLine; //normál raktárak szerinti szűrés
                        break;
                    case 2:
                        result = result + "join raktar on raktar.raktid= raktartetelek.rhelykod and raktar.projektstruk =true" + System.Environment.NewLine; //projekt/beruházás raktárak szerinti szűrés
                        break;
                    default:
                        result = result + "join raktar on raktar.raktid= raktartetelek.rhelykod and raktar.projektstruk =true" + System.Environment.NewLine; //projekt/beruházás raktárak szerinti szűrés
                        break;
                }
                if (par.kivcikk)
                {
                    result = result + "join cikkek on cikkek.cikkid =termektorzs.cikkid" + System.Environment.NewLine; //cikkes esetén már kérek egy joint is
                    result = result + "join termekar on termekar.termekid =termektorzs.termekid" + System.Environment.NewLine; //cikkes esetén már kérek egy joint is
                    // Only price lists with artipus true are joined, so an article with no such
                    // price list row drops out of the result.
                    result = result + "join arlista on arlista.tartomanyid =termekar.tartomanyid and arlista.artipus =true" + System.Environment.NewLine;  //árlista jointja cikkes keresésnél így lehet rá szürni, árlistából van egy beltartományi, kül,É-i
                }
                if (par.cikkcsopid != 0)
                {
                    // The article group code is bound through @ceskod; cikkcsopid itself only
                    // switches the condition on and is not written into the text.
                    result = result + " and termektorzs.ceskod=" + System.Environment.NewLine; //cikk csoportot direktben szürünk a termektörzson
                    result = result + "@ceskod" + System.Environment.NewLine;
                }
            }

            // "összes" comes from the "minden deviza" entry and, like an empty value, adds no
            // currency condition. Any other non-empty value is passed as the @devizatip parameter.
            if (!string.IsNullOrEmpty(par.devizatip) && par.devizatip != "összes") result = result + "and bizonylatok.devizanem=@devizatip" + System.Environment.NewLine;
            return result;
        }

        //Vesszővel elválasztott lista elemeinek SQL literállá alakítása (szám marad szám, egyéb szöveg literál lesz)
        private static string sqlinlista(string lista)
        {
            // A null or empty list is returned unchanged.
            if (string.IsNullOrEmpty(lista)) return lista;
            List<string> elemek = new List<string>();
            // Example: "1, 6,'EUR',a'b" gives 1,6,'EUR','a''b'. Numbers are trimmed and
            // re-printed, one pair of outer quotes is removed, inner quotes are doubled.
            foreach (string resz in lista.Split(','))
            {
                string elem = resz.Trim();
                long szam;
                // Invariant culture with NumberStyles.Integer accepts a leading sign, so "+5"
                // becomes 5 and "007" becomes 7. Text too long for a long, or an empty item as in
                // "1,,2", is not a number and becomes a quoted string ('' for the empty item).
                if (long.TryParse(elem, NumberStyles.Integer, CultureInfo.InvariantCulture, out szam))
                {
                    elemek.Add(szam.ToString(CultureInfo.InvariantCulture));
                    continue;
                }
                if (elem.Length >= 2 && elem.StartsWith("'") && elem.EndsWith("'")) elem = elem.Substring(1, elem.Length - 2);
                // Backslashes are doubled and single quotes doubled before the item is wrapped in
                // quotes.
                elemek.Add("'" + elem.Replace("\\", "\\\\").Replace("'", "''") + "'");
            }
            return string.Join(",", elemek);
        }

        /// <summary>
        /// Vevő/szállító lista teljes query összerakása a paraméterekkel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string vevoszallitolistasqlosszeallit(Listaparams par)
        {
            // The partner-level list: one row per partner with document count, net total and
            // estimated gross, built from a document subquery plus the shared filter.
            string result = string.Empty;

            result = result + "select   vevoszallitok.vevoszallitoid as vszid, vevoszallitok.hivnev as hivnev, vevoszallitok.nev as nev" + System.Environment.NewLine; //partnerazonosító hívónév név
            result = result + ", vevoszallitok.cim  as cim, vevoszallitok.vevokarty as vevokarty" + System.Environment.NewLine;  //partner címe vevőkártya száma

            result = result + ",count(*) as bizonylatok , sum(sq.szamlaertek) as netto" + System.Environment.NewLine; //bizonylatszám, nettó érték
            // Gross is estimated with a fixed 27% rate, e.g. net 1000 gives becsatler 1270.
            result = result + ",sum(sq.szamlaertek*1.27) as becsatler" + System.Environment.NewLine; //becsült bruttó
            // Computes net plus 27% in two sums, e.g. 1000 + 270 = 1270, so for the same rows it
            // gives the same value as becsatler.
            result = result + ",sum(sq.szamlaertek)+sum(sq.szamlaertek*0.27) as ossz" + System.Environment.NewLine; //nettó+becsült ÁFA
            // When the flag is off an empty string is selected under the same alias, so the result
            // always has a bizmegj column; the same holds for biznomegj.
            if (par.bizmegj) result = result + ",bizmegj" + System.Environment.NewLine; else result = result + ",'' as bizmegj" + System.Environment.NewLine; //input paraméter
            if (par.biznomegj) result = result + ",biznomegj" + System.Environment.NewLine; else result = result + ",'' as biznomegj" + System.Environment.NewLine; //input paraméter
            result = result + ", vevoszallitok.termekar as termekar, vevoszallitok.vtsz as vtsz" + System.Environment.NewLine; //egyéb partneradatok
            result = result + ", vevoszallitok.telefon as telefon" + System.Environment.NewLine;
            if (!string.IsNullOrEmpty(par.vevokartya)) result = result + ", vevoszallitok.vevokarty" + System.Environment.NewLine;

            result = result + ", vevoszallitok.uvel as uvel, vevoszallitok.euvevo as euvevo" + System.Environment.NewLine; //egyéb partner adatok
            if (par.kivpartner) result = result + ",vevoszallitok.cim as vevocim" + System.Environment.NewLine;
            // korbefolyas is selected only when a group filter is given, matching the group
            // condition the filter adds.
            if (par.pcsopid != 0) result = result + ", pcsoptips.korbefolyas as korbefolyas" + System.Environment.NewLine;

            // Same flag test as the join block in vevoszallitolistasqlosszeallit_szures. Changing
            // one without the other selects columns whose tables were not joined, or joins without
            // selecting.
            if (!string.IsNullOrEmpty(par.gyariszam) || par.kivcikk || par.raktartip != 0 || par.cikkcsopid != 0 ||par.reszletes)
            {
                result = result + " /*szűrt mezők*/" + System.Environment.NewLine;
                if (!string.IsNullOrEmpty(par.gyariszam)) result = result + ", gyariszam.gyariszam" + System.Environment.NewLine; //sorsszám név
                if (par.kivcikk) result = result + ", cikkek.cikkszam" + System.Environment.NewLine;
                if (par.cikkcsopid != 0) result = result + ",termektorzs.ceskod" + System.Environment.NewLine;
            }

            // Opens the derived table and the document subquery; the filter fragment appended next
            // continues this text.
            result = result + "from(" + System.Environment.NewLine;//sub query
            result = result + "(select bizonylatok.bizid as bizid, bizonylatok.biztipid as biztipid, bizonylatok.vevoid as partnerid, bizonylatok.szamlaertek as szamlaertek" + System.Environment.NewLine; //bizonylatok mezői
            // Called with osszesen and reszletes both false, so storno documents are excluded
            // unless par.sztorno is set.
            result += vevoszallitolistasqlosszeallit_szures(par, false, false);

            // sorrend 0 sorts by name and then a date chosen by datumtip (datumtip 2 sorts the
            // date descending). 1 sorts by hivnev, 2 by partner id, and any other value adds no
            // order by.
            switch (par.sorrend)
            {
                case 0:
                    if (par.datumtip == 0) result = result + "order by vevoszallitok.nev, bizonylatok.teljdatum" + System.Environment.NewLine;
                    if (par.datumtip == 1) result = result + "order by vevoszallitok.nev, bizonylatok.bizdatum" + System.Environment.NewLine;
                    if (par.datumtip == 2) result = result + "order by vevoszallitok.nev, bizonylatok.teljdatum desc" + System.Environment.NewLine;
                    break;
                case 1:
                    result = result + "order by vevoszallitok.hivnev" + System.Environment.NewLine;
                    break;
                case 2:
                    result = result + "order by vevoszallitok.vevoszallitoid" + System.Environment.NewLine;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Termék értékesítési lista query összerakása
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Felhsqlosszeallit(Listaparams par)
        {
            // The product sales list works on items rather than documents, summing quantities and
            // amounts per product and partner.
            string result = string.Empty;
            result = result + "select termektorzs.termekid, termektorzs.termekkod, '' as rendbszam, cikkek.cikkszam, cikkek.cikknev" + System.Environment.NewLine;
            if (!string.IsNullOrEmpty(par.vevokartya)) result = result + ", vevoszallitok.vevokarty" + System.Environment.NewLine;
            // Value sums multiply unit price by quantity per item, e.g. items 3×100 and 2×50 give
            // nettoertek 400.
            result = result + ", termektorzs.vtsz, termektorzs.afa, sq.vevoszallitoid as partnerid, vevoszallitok.nev, vevoszallitok.hivnev, count(*) as biztetelszam, sum(sq.mennyiseg) as bizmennyiseg, '' as egyseg, sum(sq.nettoar*sq.mennyiseg) as nettoertek, sum(sq.afaertek) as afaertek, sum(sq.bruttoar*sq.mennyiseg) as bruttoertek" + System.Environment.NewLine; //minta adatok
            if (par.kivpartner) result = result + ",vevoszallitok.cim as vevocim" + System.Environment.NewLine;
            if (par.pcsopid != 0) result = result + ", pcsoptips.korbefolyas as korbefolyas" + System.Environment.NewLine;
            // True when a serial number is given, kivcikk is set, raktartip or cikkcsopid is
            // non-zero, or reszletes is set: the same condition as the partner list, written in
            // negated form.
            if (!(string.IsNullOrEmpty(par.gyariszam) && !par.kivcikk && par.raktartip == 0 && par.cikkcsopid == 0) || par.reszletes)
            {
                result = result + " /*szűrt mezők*/";
                if (!string.IsNullOrEmpty(par.gyariszam)) result = result + ",gyariszam.gyariszam" + System.Environment.NewLine;
                if (par.kivcikk) result = result + ", cikkek.cikkszam" + System.Environment.NewLine;
                if (par.cikkcsopid != 0) result = result + ",termektorzs.ceskod" + System.Environment.NewLine;
            }
            result = result + "from(select bizonylatok.vevoid as vevoszallitoid ,tetelek.tetelid, tetelek.termekid, tetelek.brutto as bruttoar, tetelek.afaertek, tetelek.netto as nettoar, tetelek.mennyiseg" + System.Environment.NewLine;//subq
            // Appends the shared filter once; assigning result to itself has no further effect.
            result = result += vevoszallitolistasqlosszeallit_szures(par, false, false);
            return result;
        }

        /// <summary>
        /// Művelet értékesítési lista query összerakása
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Artipqlosszeallit(Listaparams par)
        {
            // The price range sales list groups by price range name (tartomany.tartnev) and
            // partner name.
            string result = string.Empty;
            result = result + "select tartomany.tartnev, '' as rendbszam, vevoszallitok.nev as partnernev /*mintaadatok*/, '' as egyseg" + System.Environment.NewLine;
            if (!string.IsNullOrEmpty(par.vevokartya)) result = result + ", vevoszallitok.vevokarty" + System.Environment.NewLine;
            // menny multiplies the summed quantity by prar.ar, e.g. a total quantity of 4 at an ar
            // of 250 gives 1000.
            result = result + ",  count(*) as biztetelszam, sum(sq.mennyiseg) as bizmennyiseg, sum(sq.mennyiseg)*prar.ar as menny, sum(sq.nettoar*sq.mennyiseg) as nettoertek, sum(sq.afaertek) as afaertek, sum(sq.bruttoar*sq.mennyiseg) as bruttoertek " + System.Environment.NewLine;
            if (par.kivpartner) result = result + ",vevoszallitok.cim as vevocim" + System.Environment.NewLine;
            if (par.pcsopid != 0) result = result + ", pcsoptips.korbefolyas as korbefolyas" + System.Environment.NewLine;
            // Same item-filter test as the other builders, so the filtered columns are selected
            // only when the filter joins their tables.
            if (!(string.IsNullOrEmpty(par.gyariszam) && !par.kivcikk && par.raktartip == 0 && par.cikkcsopid == 0) || par.reszletes)
            {
                result = result + " /*szűrt mezők*/" + System.Environment.NewLine;
                if (!string.IsNullOrEmpty(par.gyariszam)) result = result + ",gyariszam.gyariszam" + System.Environment.NewLine;
                if (par.kivcikk) result = result + ", cikkek.cikkszam" + System.Environment.NewLine;
                if (par.cikkcsopid != 0) result = result + ",termektorzs.ceskod" + System.Environment.NewLine;
            }
            result = result + "from( select bizonylatok.vevoid as vevoszallitoid ,tetelek.tetelid, tetelek.termekid, tetelek.brutto as bruttoar, tetelek.afaertek, tetelek.netto as nettoar, tetelek.mennyiseg" + System.Environment.NewLine; //sub sel
            // Uses the same non-detailed filter as the partner list, so document type, customer,
            // date and storno conditions all apply.
            result = result += vevoszallitolistasqlosszeallit_szures(par, false, false);
            return result;
        }

        /// <summary>
        /// Hivatkozott query összerakása
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Hivatkozottqlosszeallit(Listaparams par, short ev, int biztipid, int bszam)
        {
            // Lists items linked to one given document. Quantity and amount columns are fixed at
            // 0; only the item count and VAT are summed.
            string result = string.Empty;
            result = result + "select termektorzs.termekid, termektorzs.termekkod, '' as rendbszam, cikkek.cikkszam, cikkek.cikknev"; //termékazonosítók  hivatkozotthoz képest mást hozok...
            if (!string.IsNullOrEmpty(par.vevokartya)) result = result + ", vevoszallitok.vevokarty";
            result = result + ", termektorzs.vtsz, termektorzs.afa, sq.vevoszallitoid as partnerid, vevoszallitok.nev, vevoszallitok.hivnev, count(*) as biztetelszam, 0 as bizmennyiseg, '' as egyseg, 0 as nettoertek, sum(sq.afaertek) as afaertek, 0 as bruttoertek"; //minta adatok
            // Unlike the other builders, this test uses the raktar string instead of raktartip, so
            // a raktartip alone does not switch on the filtered columns here.
            if (!(string.IsNullOrEmpty(par.gyariszam) && !par.kivcikk && string.IsNullOrEmpty(par.raktar) && par.cikkcsopid == 0) || par.reszletes)
            {
                result = result + " /*szűrt mezők*/";
                if (!string.IsNullOrEmpty(par.gyariszam)) result = result + ",gyariszam.gyariszam";
                if (par.kivcikk) result = result + ", cikkek.cikkszam";
                if (par.cikkcsopid != 0) result = result + ",termektorzs.ceskod";
            }

            // The inner select finds the items of the given document, and the outer part keeps
            // items that tetelhiv1x links to them through elotetid.
            result = result + " from(select bizonylatok.vevoid as vevoszallitoid, tetelek.tetelid, tetelek.termekid, tetelek.brutto as bruttoar, tetelek.afaertek, tetelek.netto as nettoar, tetelek.mennyiseg from kalmarnew.tetelek join tetelhiv1x on tetelhiv1x.forras=tetelek.tetelid and tetelhiv1x.elotetid in(select tetelek.tetelid from tetelek";//sq
            // Year, type and number are written into the SQL as numbers, and the referenced
            // document must not be storno.
            result = result + " join bizonylatok on bizonylatok.bizid=tetelek.bizonylatid and bizonylatok.evkod=" + ev.ToString() + "";
            result = result + " and bizonylatok.biztipid= " + biztipid.ToString();
            result = result + " and bizonylatok.bizszam=" + bszam.ToString();
            result = result + " and bizonylatok.sztorno =false)"; //sq-ben sqtart
            result = result + " join bizonylatok on bizonylatok.bizid=tetelek.bizonylatid";
            result = result + ") as sq";
            result = result + " join vevoszallitok on vevoszallitok.vevoszallitoid=sq.vevoszallitoid";
            result = result + " join termektorzs on termektorzs.termekid=sq.termekid";
            result = result + " join cikkek on cikkek.cikkid=termektorzs.cikkid";
            // Passing reszletes true skips the storno check and the whole document, partner, date,
            // group and card block. Only the item joins and the currency condition can still be
            // added.
            result = result += vevoszallitolistasqlosszeallit_szures(par, false, true);
            // Groups per product and partner, so the count is per product and partner pair.
            result = result + " group by termektorzs.termekid, termektorzs.termekkod, cikkek.cikkszam, cikkek.cikknev, termektorzs.vtsz, termektorzs.afa, sq.vevoszallitoid, vevoszallitok.nev, vevoszallitok.hivnev, vevoszallitok.cim, vevoszallitok.vevokarty";
            return result;
        }

        /// <summary>
        /// Returns the item ids of non-storno documents of type 1, 6 or 7 with bszaml set that
        /// helyhi1x links (forras to elotid) to the document given by year, type and number. That
        /// document must also be of type 1, 6 or 7, so a biztipid argument outside these gives no
        /// rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string HelyesbitettEsqlosszeallit(short ev, int biztipid, int bszam)
        {
            string result = string.Empty;
            result = result + "select e.tetelid as tetelid from bizonylatok as e";
            result = result + " inner join bizonylattipusok as f on f.biztipid=e.biztipid and f.bszaml  =true";
            result = result + " and (f.biztipid = 1 or f.biztipid = 6 or f.biztipid = 7)";
            result = result + " inner join helyhi1x as g on e.bizid = g.forras";
            result = result + " inner join bizonylatok as h on h.bizid = g.elotid";
            result = result + " inner join bizonylattipusok as k on k.biztipid = h.biztipid";
            result = result + " and (k.biztipid = 1 or k.biztipid = 6 or k.biztipid = 7)";
            result = result + " where e.sztorno = false";
            result = result + " and h.evkod=" + ev.ToString();
            result = result + " and h.biztipid= " + biztipid.ToString();
            result = result + " and h.bizszam=" + bszam.ToString();
            return result;

        }

        /// <summary>
        /// Returns serial numbers of corrected items whose documents helyhi1x links to the given
        /// document, and only when that document's type is flagged megsemmisult or jovairas. Year,
        /// type and number are written into the text as numbers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Gyariszamarcpenzqlosszeallit(short ev, int biztipid, int bszam)
        {
            string result = string.Empty;
            result = result + "select gyariszam.gyariszam from kalmarnew.helyesbitett";
            result = result + " join gyariszam on gyariszam.tetelid=helyesbitett.tetelid inner join bizonylatok as e on e.tetelid= gyariszam.tetelid inner join helyhi1x as g on e.bizid = g.forras";
            result = result + " inner join bizonylatok as h on h.bizid = g.elotid and h.evkod=" + ev.ToString();
            result = result + " and h.biztipid= " + biztipid.ToString();
            result = result + " and h.bizszam=" + bszam.ToString();
            result = result + " inner join bizonylattipusok as k on k.biztipid = h.biztipid and (k.megsemmisult = true or k.jovairas = true)";
            return result;
        }

        /// <summary>
        /// Returns the serial numbers of one corrected item, matched by its item id in
        /// helyesbitett; the id is written into the text as a number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Gyariszamarctetqlosszeallit(int tetelid)
        {
            string result = string.Empty;
            result = result + "select gyariszam.gyariszam from kalmarnew.helyesbitett";
            result = result + " join gyariszam on gyariszam.tetelid=helyesbitett.tetelid";
            result = result + " where helyesbitett.tetelid=" + tetelid.ToString();
            return result;
        }
    }
}
