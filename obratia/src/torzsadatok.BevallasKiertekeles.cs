/*
 * Builds the field content of a return's XML from formula strings. An expression is split on '$',
 * and each segment after the first is matched by its shortest leading prefix against a variable
 * name in nav_apv. The static overload replaces that name with a type code. The dynamic overload
 * replaces it with a value from Valtertek and, if the result starts with '#', passes the rest to
 * KontirKiertekelo. Sheet cells from nav_nyo carry an XML formula whose text is evaluated, trimmed
 * by MezoertekVag and written as an M element keyed by its eazon. The PTGSZLAA variant repeats its
 * sheet's cells once per record for each listed day, using state kept in
 * ValtozoKiertekelesehezseged.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using obratiacommon;
using System.ServiceModel;

namespace obratia
{
    public partial class torzsadatok
    {
        //statikus adatok kiértékelése
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Tobbvaltozoerteke(string kif)
        {
            string Eretek = String.Empty;
            // The context exists only for this call and is disposed when the loop ends, so the
            // queries below must run inside the using block.
            using (webkalmarEntities _wkdc = new webkalmarEntities(prgvar.EFConnectionString))
            {
                string[] kiferek = kif.Split('$');
                foreach (string kiferek_val in kiferek)
                {
                    // Text before the first '$' holds no variable and is copied as is; an empty
                    // first segment falls through and adds nothing, because the prefix loop then
                    // never runs.
                    if (kiferek_val == kiferek.FirstOrDefault() && !String.IsNullOrEmpty(kiferek_val))
                    {
                        Eretek += kiferek_val;
                        continue;
                    }
                    string Ujkif = kiferek_val;
                    string Txt_elotte = String.Empty;
                    string ValtKif = String.Empty;
                    // Prefixes grow by one character, and the first that names a variable wins, so
                    // the shortest matching name is taken. Each length issues its own database
                    // query until one matches.
                    for (int i = 0; i < kiferek_val.Length; i++)
                    {
                        // Only the prefix is lowercased; the remainder kept in Ujkif keeps its
                        // case.
                        ValtKif = kiferek_val.Substring(0, i + 1).ToLower();
                        var q = from x in _wkdc.nav_apv
                                where (x.valt_nev == ValtKif)
                                select x;
                        if (q.Count() > 0)
                        {
                            Ujkif = kiferek_val.Substring(i + 1);
                            // Types 0, 1 and 2 map to OS, BK and PK; any other type leaves the
                            // name dropped and no code in its place. Example: "x$osszeg*2" with
                            // osszeg of type 0 gives "xOS*2".
                            if (q.First().valt_tipus == 0) Txt_elotte = "OS";
                            if (q.First().valt_tipus == 1) Txt_elotte = "BK";
                            if (q.First().valt_tipus == 2) Txt_elotte = "PK";
                            break;
                        }
                    }
                    // A segment with no matching prefix is appended unchanged, minus its '$'.
                    Eretek += Txt_elotte + Ujkif;
                }
            }
            return Eretek;
        }

        //dinamikus adatok kiértékelése
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Tobbvaltozoerteke(webkalmarEntities _wkdc, string kif, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {
            string Eretek = String.Empty;
            string[] kiferek = kif.Split('$');
            foreach (string kiferek_val in kiferek)
            {
                // Same splitting and shortest-prefix rule as the static overload, but names are
                // looked up in the preloaded vseged.nav_apv_ossz list rather than the database.
                if (kiferek_val == kiferek.FirstOrDefault() && !String.IsNullOrEmpty(kiferek_val))
                {
                    Eretek += kiferek_val;
                    continue;
                }
                string Ujkif = kiferek_val;
                string Valt_ertek = String.Empty;
                string ValtKif = String.Empty;
                for (int i = 0; i < kiferek_val.Length; i++)
                {
                    ValtKif = kiferek_val.Substring(0, i + 1).ToLower();
                    var q = vseged.nav_apv_ossz.Where(x => x.valt_nev == ValtKif);
                    if (q.Count() > 0)
                    {
                        Ujkif = kiferek_val.Substring(i + 1);
                        // The matched name is replaced by its formatted value. Example:
                        // "#$alap*0.27" with alap worth 1000 becomes "#1000*0.27".
                        Valt_ertek = Valtertek(_wkdc, ValtKif, vseged);
                        break;
                    }
                }
                Eretek += Valt_ertek + Ujkif;
            }
            //ha ki van értékelve akkor kistszámolás szükséges
            if (Eretek.Length > 0 && Eretek.Substring(0, 1) == "#")
            {
                if (kiertekelo.Kiertekeles(Eretek.Substring(1)))
                {
                    // With the example above, Kiertekeles("1000*0.27") succeeds and its double
                    // result, as a string, replaces the text.
                    Eretek = kiertekelo.doubleretek.ToString();
                }
                else
                {
                    // On failure the field stays empty, and the original expression with the
                    // evaluator's message is added to vseged.SumErr, so errors from all cells
                    // accumulate there.
                    Eretek = String.Empty;
                    vseged.SumErr += kif + " - " + kiertekelo.KifErr + Environment.NewLine;
                }
            }
            return Eretek;
        }

        //dinamikus adatok kiértékelése
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Valtertek(webkalmarEntities _wkdc, string valt, ValtozoKiertekelesehezseged vseged)
        {
            string Eretek = String.Empty;
            string ValtKif = valt;
            // Every nav_apv row with this name is processed in turn, and a later row overwrites
            // Eretek, so the last row decides the value.
            var q = vseged.nav_apv_ossz.Where(x => x.valt_nev == ValtKif);
            foreach (nav_apv qval in q)
            {
                //céges napjának kiolvasása
                if (qval.valt_mezobol == 0)
                {
                    Eretek = vseged.cegparam.FindStringParam(ValtKif, String.Empty);
                }
                //általános paramétertáblából kolvasunk
                if (qval.valt_mezobol == 1)
                {
                    // Source 1 reads only when the table is "altparam", keyed by the lowercased
                    // field name; other tables leave Eretek as it was.
                    if (qval.valt_tabla.ToLower() == "altparam")
                        Eretek = vseged.cegparam.FindStringParam(qval.valt_mezo.ToLower(), String.Empty);
                }
                //hibaplasztik paraméterek
                if (qval.valt_mezobol == 2)
                {
                    switch (qval.valt_nev)
                    {
                        case "datumtol":
                            // The period and the current day are formatted as yyyy.MM.dd, the
                            // format the header uses too. napidatum is set per day by the PTGSZLAA
                            // loop.
                            Eretek = vseged.datumtol.ToString("yyyy.MM.dd");
                            break;
                        case "datumig":
                            Eretek = vseged.datumig.ToString("yyyy.MM.dd");
                            break;
                        case "napidatum":
                            Eretek = vseged.napidatum.ToString("yyyy.MM.dd");
                            break;
                        case "egyeb_jd":
                            Eretek = DateTime.Today.ToString("yyyyMMdd");
                            break;
                        case "hp":
                            // The BEVHIBAPLASZTIK setting 0, 1 or 2 gives NEM, OS or BK; any other
                            // value leaves Eretek unchanged.
                            switch (vseged.hpparam.FindIntegerParam("BEVHIBAPLASZTIK", 0))
                            {
                                case 0: Eretek = "NEM";
                                    break;
                                case 1: Eretek = "OS";
                                    break;
                                case 2: Eretek = "BK";
                                    break;
                            }
                            break;
                    }
                }
                    //PTGSZLAA_ADATÓL KELL KOLVÁSNÉ $
                else if(qval.valt_mezobol == 3)
                {
                    Eretek = vseged.aktPTGSZLAAadat.GetProperty(qval.valt_mezo).Trim();
                }

                //típus beállítása
                if (qval.valt_tipus == 3 && !String.IsNullOrEmpty(Eretek))
                {
                    // Type 3 needs a string that Convert.ToDateTime can parse; otherwise it
                    // throws. DateTime.MinValue is treated as no date and gives an empty field.
                    if (Convert.ToDateTime(Eretek) == DateTime.MinValue) Eretek=String.Empty;
                    else Eretek = Convert.ToDateTime(Eretek).ToString(qval.valt_formatum);
                }
                //string esetén hossz
                if (qval.valt_tipus == 1 && !String.IsNullOrEmpty(Eretek))
                    Eretek = Eretek.Substring(0, Math.Min(qval.valt_hossz ?? Eretek.Length, Eretek.Length));
                //szám esetén batározat és formátum
                if (qval.valt_tipus == 0 && !String.IsNullOrEmpty(Eretek) && !String.IsNullOrEmpty(qval.valt_formatum))
                {
                    double ertek = 0;
                    // A number that does not parse is formatted as 0, and the formatted text is
                    // then cut to valt_hossz.
                    double.TryParse(Eretek, out ertek);
                    Eretek = String.Format("{0:" + qval.valt_formatum + "}", ertek);
                    Eretek = Eretek.Substring(0, Math.Min(qval.valt_hossz ?? Eretek.Length, Eretek.Length));
                }
            }
            return Eretek;
        }
       
        
        //XML file összeállítása
        //xml fejének elkészítése
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Xmlfej(webkalmarEntities _wkdc, XmlDocument doc, XmlNode own, string nyomtnev, ValtozoKiertekelesehezseged vseged)
        {
            // The Fejlec element goes onto own before its children are filled, so it keeps its
            // place even if later steps add nothing.
            XmlNode Fejlec = doc.CreateElement("Fejlec");
            own.AppendChild(Fejlec);

            XmlNode Nyomtnev = doc.CreateElement("Nyomtnev");
            Nyomtnev.InnerText = nyomtnev;
            Fejlec.AppendChild(Nyomtnev);

            XmlNode Cegmeta = doc.CreateElement("Cegmeta");
            XmlNode Cegnev = doc.CreateElement("Nev");
            Cegnev.InnerText = Valtertek(_wkdc, "cegnev", vseged);
            Cegmeta.AppendChild(Cegnev);

            XmlNode Adoszam = doc.CreateElement("Adoszam");
            // The name is compared from its third character on, so a name shorter than two
            // characters throws. Names ending in AC00A after that point take the tax number from
            // adoszam2.
            if (nyomtnev.Substring(2).ToUpper() == "AC00A")
            {
                Adoszam.InnerText = Valtertek(_wkdc, "adoszam2", vseged);
            }
            else
            {
                Adoszam.InnerText = Valtertek(_wkdc, "adoszam", vseged);
            }
            Cegmeta.AppendChild(Adoszam);

            Fejlec.AppendChild(Cegmeta);

            XmlNode Idoszak = doc.CreateElement("Idoszak");
            XmlNode Kezdet = doc.CreateElement("Kezdet");
            // The period comes straight from vseged, not through Valtertek, so no variable
            // formatting applies.
            Kezdet.InnerText = vseged.datumtol.ToString("yyyy.MM.dd");
            Idoszak.AppendChild(Kezdet);
            XmlNode Veg = doc.CreateElement("Veg");
            Veg.InnerText = vseged.datumig.ToString("yyyy.MM.dd");
            Idoszak.AppendChild(Veg);

            Fejlec.AppendChild(Idoszak);

        }

        //nap bevallás lapjainak cellái
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<nav_nyo> NavBevallasLapCellai(webkalmarEntities _wkdc, string nyomtnev, string lap)
        {
            // Only cells with a formula and a positive nemhaszn1 are used. Sorting by row, column
            // and code fixes the order of M elements and of evaluation within each pass.
            List<nav_nyo> q = (from x in _wkdc.nav_nyo
                               where x.nyomtip_azon == nyomtnev
                               && x.lap == lap
                               && x.keplet != null
                               && x.nemhaszn1 > 0
                               orderby x.sor, x.oszlop, x.kod
                               select x).ToList();

            return q;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string MezoertekVag(string ertek, nav_nyo adat)
        {
            if (!String.IsNullOrEmpty(ertek))
            {
                string ret = ertek;
                // For numeric type "0", a value that parses to zero, or fails to parse, is blanked
                // unless kellnullas asks for the zero.
                if (adat.adattip == "0")
                {
                    double ervertek = 0;
                    double.TryParse(ertek, out ervertek);
                    if (ervertek == 0 && adat.kellnullas == 0) 
                        ret = String.Empty;
                }
                // Text of any non-numeric type is cut to max_hossz, so a max_hossz of 0 gives an
                // empty result; numeric values are cut only when a length is set. Example:
                // max_hossz 5 turns "ABCDEFG" into "ABCDE".
                if (adat.adattip != "0" || adat.max_hossz != 0) 
                    ret = ertek.Substring(0, Math.Min(Convert.ToInt32(adat.max_hossz), ret.Length));
                // Trimming follows the cut, so the result can be shorter than max_hossz.
                return ret.Trim();
            }
            return String.Empty;
        }

        //Statikus oldal és hibaplasztika feltöltése
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Statikusoldalkiertekel(webkalmarEntities _wkdc, XmlDocument doc, XmlNode mezok, string nyomtnev, string lap, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {
            List<nav_nyo> q = NavBevallasLapCellai(_wkdc, nyomtnev, lap);
            foreach (nav_nyo qval in q)
            {
                string Excombox = qval.keplet;
                // The formula is stored as an XML element: its text is the expression and its f
                // attribute names the cell function. Parse throws on malformed markup.
                XElement plication_xml = XElement.Parse(Excombox);
                Excombox = plication_xml.Value;
                XAttribute Excomn_30_txt = plication_xml.Attribute("f");
                string Excomn_30 = Excomn_30_txt.Value;
                string txterdkif = Tobbvaltozoerteke(_wkdc, Excombox, vseged, kiertekelo);
                XmlNode Mezo = doc.CreateElement("M");
                txterdkif = MezoertekVag(txterdkif, qval);
                // An empty value still yields an M element, carrying only its e key.
                if (!String.IsNullOrEmpty(txterdkif)) Mezo.InnerText = txterdkif;
                XmlAttribute Attrsor = doc.CreateAttribute("e");
                Attrsor.Value = qval.eazon.Trim();
                Mezo.Attributes.Append(Attrsor);
                mezok.AppendChild(Mezo);
            }
        }

        //16os tábla Where feltétele
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string PTGSZLAASql(ValtozoKiertekelesehezseged vseged)
        {
            string Sql = String.Empty;
            // Returns only a where clause for ptgszlaa_conto; the caller must supply the FROM part
            // and bind @egyed_id, @datumtol and @datumig.
            Sql += "where ptgszlaa_conto.egyed_id=@egyed_id" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.jogv_foly='I'" + Environment.NewLine;
            // Contracts are kept when active and overlapping the period, with strict comparisons
            // at both ends, and when their site and kencelbe are set.
            Sql += "and	ptgszlaa_conto.jogv_kezd<@datumig" + Environment.NewLine;
            Sql += "and	ptgszlaa_conto.jogv_veg>@datumtol" + Environment.NewLine;
            Sql += "and	ptgszlaa_conto.telephely_id<>0" + Environment.NewLine;
            Sql += "and	ptgszlaa_conto.kencelbe<>0" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.PTGSZLAA_CONTO_ID not in" + Environment.NewLine;
            Sql += "(SELECT szerz_id" + Environment.NewLine;
            Sql += "FROM szla2szld left join szamla_alap on szamla_alap.szamla_alap_id=szla2szld.szla_id" + Environment.NewLine;
            Sql += "where szamla_alap.szamla_kelte>=@datumtol" + Environment.NewLine;   
            Sql += "AND szamla_alap.szamla_kelte<=@datumig)" + Environment.NewLine;    
            Sql += "and ptgszlaa_conto.kencelbe not in" + Environment.NewLine;
            Sql += "(select	ptgszlaa_szamlak.ptgszlaa_szamla_id" + Environment.NewLine;
            Sql += "FROM ptgszlaa_szamlak" + Environment.NewLine;
            Sql += "WHERE ptgszlaa_szamlak.ptgszlaa_szamla_id=ptgszlaa_conto.kencelbe" + Environment.NewLine;
            Sql += "and ptgszlaa_szamlak.szam_kelt>=@datumtol" + Environment.NewLine;
            Sql += "and ptgszlaa_szamlak.szam_kelt<=@datumig)" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.jogv_foly = 'I'" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.kezd_dat < @datumig" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.veg_dat>@datumtol" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.telephely_id<>0" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.kencelbe<>0" + Environment.NewLine;
            Sql += "and ptgszlaa_conto.PTGSZLAA_CONTO_ID not in" + Environment.NewLine;
            Sql += "(SELECT ptgszlaa_mozgas.szerz_azon" + Environment.NewLine;
            Sql += "FROM ptgszlaa_mozgas" + Environment.NewLine;
            Sql += "where ptgszlaa_mozgas.szerz_azon = ptgszlaa_conto.PTGSZLAA_CONTO_ID" + Environment.NewLine;
            Sql += "and ptgszlaa_mozgas.szamla_kelt>= @datumtol" + Environment.NewLine;
            Sql += "and ptgszlaa_mozgas.szamla_kelt<= @datumig" + Environment.NewLine;
            Sql += "and ptgszlaa_mozgas.szamla_kelt>=ptgszlaa_conto.kezd_dat" + Environment.NewLine;
            Sql += "and ptgszlaa_mozgas.szerz_tip='I')" + Environment.NewLine;
            return Sql;
        }

        /// <summary>
        /// Repeats the sheet's cells once per PTGSZLAA record for each day, numbering the generated
        /// rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DinamikusoldalkiertekelPTGSZLAA(webkalmarEntities _wkdc, XmlDocument doc, XmlNode mezok, string nyomtnev, string lap, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {
            List<nav_nyo> q = NavBevallasLapCellai(_wkdc, nyomtnev, lap);
            // Nothing is written when the sheet has no cells or there are no records.
            bool run = q.Count() > 0 && vseged.PTGSZLAAadatok.Count() > 0;
            if (!run) return;
            // soridx is not reset per day, so row numbers keep rising across all days.
            int soridx = 1;
            foreach (DateTime Napid in vseged.PTGSZLAAhetnapjai)
            {
                // Each day restarts record loading by clearing PTGSZLAAinit, so PTGSZLAAfeltolt
                // runs again for that day.
                vseged.napidatum = Napid;
                vseged.PTGSZLAAinit = false;
                run = true;
                while (run)
                {
                    foreach (nav_nyo qval in q)
                    {
                        string Excombox = qval.keplet;
                        XElement plication_xml = XElement.Parse(Excombox);
                        Excombox = plication_xml.Value;
                        XAttribute Excomn_30_txt = plication_xml.Attribute("f");
                        string Excomn_30 = Excomn_30_txt.Value;

                        switch (Excomn_30)
                        {
                            case "PTGSZLAA-001":
                                // The PTGSZLAA-001 cell loads the first record on the first pass
                                // and advances one record on each later pass. Cells sorted before
                                // it in a pass are evaluated with the previous record's data.
                                if (vseged.PTGSZLAAinit == false)
                                {
                                    vseged.PTGSZLAAfeltolt();
                                }
                                else
                                {
                                    vseged.NextPTGSZLAAadat();
                                    // Reaching the end only clears run; the remaining cells of
                                    // this pass are still evaluated and written, and the while
                                    // test is checked afterwards.
                                    run = !vseged.PTGSZLAAend;
                                }
                                break;
                        }

                        string txterdkif = Tobbvaltozoerteke(_wkdc, Excombox, vseged, kiertekelo);
                        XmlNode Mezo = doc.CreateElement("M");
                        txterdkif = MezoertekVag(txterdkif, qval);
                        if (!String.IsNullOrEmpty(txterdkif)) Mezo.InnerText = txterdkif;
                        XmlAttribute Attrsor = doc.CreateAttribute("e");
                        // The [0001] placeholder in the key is replaced with soridx passed through
                        // strzero with width 4, so each pass writes its own row of keys.
                        Attrsor.Value = qval.eazon.Trim().Replace("[0001]", obratiacommon.StringExtensions.strzero(soridx.ToString(), 4));
                        Mezo.Attributes.Append(Attrsor);
                        mezok.AppendChild(Mezo);
                    }
                    soridx += 1;
                    run = !vseged.PTGSZLAAend;
                }
            }
        }
    }
}
