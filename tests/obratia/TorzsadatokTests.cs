/*
 * Exercises torzsadatok without a database, building and checking text rather than running it.
 * Most tests build the SQL of the list reports and test it as text: balanced parentheses, bound
 * parameters, joins, grouping and ordering. Other tests merge settings XML, split a company
 * connection string, and export one invoice to the NAV 2013 XML and validate it. Others read the
 * company list from an App_Data file and check that the document check fails with a reason. Each
 * test makes its own torzsadatok(false), while the static prgvar.ConnectionString set in the
 * constructor is shared by every test in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using navxml;
using Xunit;

namespace obratia.Tests.obratia
{
    // torzsadatok as the program creates it; the connection string points at this machine, and
    // none of these jobs opens it.
    public class TorzsadatokTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test, but it writes
        /// a static that all tests see.
        /// </summary>
        public TorzsadatokTests()
        {
            prgvar.ConnectionString = "Data Source=127.0.0.1;Initial Catalog=webkalmar;Integrated Security=True";
        }

        [Fact]
        public void SettingsXmlIsMergedNewValuesWin()
        {
            // The second argument's values win and its new elements are added: with a=1 first and
            // a=2, b=3 second, the result holds a=2 and gains b=3.
            string r = new torzsadatok(false).XmlCompare("<kalmar><a>1</a></kalmar>", "<kalmar><a>2</a><b>3</b></kalmar>");
            Assert.Contains("<a>2</a>", r);
            Assert.Contains("<b>3</b>", r);
        }

        [Fact]
        public void CompanyConnectionStringIsSplit()
        {
            var c = new CegadatokXmlbol { connectionString = "Data Source=s;Initial Catalog=c;User ID=u;Password=p;Integrated Security=True" };
            // The split fills the fields through ref on c; paswword is the field's own spelling,
            // and Integrated Security=True must become a true flag.
            new torzsadatok(false).ConnectionStringszetszed(ref c);
            Assert.Equal("u", c.userid);
            Assert.Equal("p", c.paswword);
            Assert.True(c.IntegratedSecurity);
        }

        [Fact]
        public void ListSqlBuildersBindTheirParameters()
        {
            var t = new torzsadatok(false);
            // The first debt list query must name both of its positional parameters, @p0 and @p1.
            string s = t.Tartozasoklistasql1();
            Assert.Contains("@p0", s);
            Assert.Contains("@p1", s);
            // tipus 1 passes only partnerid: one SELECT binding @p0.
            s = t.Tartozasoklistasql2();
            Assert.Contains("t2.ptrid=@p0", s);
            // biztosok is read by exactly one FROM, and the text may hold no doubled "select
            // select" and no parameter name ending in an underscore.
            Assert.Single(Regex.Matches(s, @"\bFROM biztosok\b"));
            Assert.DoesNotMatch(@"(?i)select\s+select|@\w*_\b", s);
            var p = new Listaparams { vevok = true };
            // With default parameters the partner-group filter is absent; only after pcsopid is
            // set to 3 does @csoportid appear.
            Assert.DoesNotContain("@csoportid", t.KiegyenlitespartnerListasqlosszeallit(p));
            p.pcsopid = 3;
            Assert.Contains("@csoportid", t.KiegyenlitespartnerListasqlosszeallit(p));
        }

        [Fact]
        public void StockTakingSqlIsWellFormed()
        {
            var t = new torzsadatok(false);
            // With these three options the text must balance its parentheses, hold exactly four ?
            // placeholders and not end in a dangling comma.
            string s = t.LeltarListasqlosszeallit(new Listaparams { csaka0tolelteroek = true, cikkcsopid = 5, sorrend = 1 });
            Assert.Equal(s.Count(c => c == '('), s.Count(c => c == ')'));
            Assert.Equal(4, s.Count(c => c == '?'));
            Assert.DoesNotMatch(@",\s*$", s);
            s = t.LeltarListasqlosszeallit(new Listaparams { kivcikk = true });
            // With kivcikk set, only one WHERE may appear, so further conditions must be joined to
            // it.
            Assert.Single(Regex.Matches(s, @"\bwhere\b", RegexOptions.IgnoreCase));
        }

        [Fact]
        public void ProjectListLevelsFollowTheChosenOrder()
        {
            var t = new torzsadatok(false);
            var p = new Listaparams { felbontprojekt = true, szintprojekt = 2, felbontkoltsegnem = true, szintkoltsegnem = 1, kivkoltsegnem = true };
            // Project is level 2 and cost type level 1, so cost type fills the first column,
            // project the second, and there is no third level.
            var x = t.projeklistasegedfeltolt(p);
            Assert.Equal("koltsegnem_azon", x.oszlop1);
            Assert.Equal("proj_azon", x.oszlop2);
            Assert.False(x.harmadikszintvan);
            // The query groups first by the cost type, the level-1 column.
            Assert.Contains("GROUP BY p.koltsegnem_azon", t.projektListasqlosszeallit(p, x));
        }

        [Fact]
        public void Nav2013ExportOfOneInvoiceValidates()
        {
            var b = new tbizadat();
            // The number carries surrounding spaces, which the export must trim, as the check on
            // szlasorszam shows.
            b.fejlec.bszamstr = " SZ-2014/0007 "; b.fejlec.bizkelt = new DateTime(2014, 3, 5); b.fejlec.teljdat = new DateTime(2014, 3, 4);
            // One line of 2 × 500 gives the net 1000; at 27% VAT the gross is 1270, the value
            // expected in bruttoar.
            b.fejlec.nettovegosszeg = 1000; b.fejlec.bruttovegosszeg = 1270;
            b.cegadat = "<profil><adoszam>12345678-2-41</adoszam></profil>"; b.regcegnev = "Elado Kft.";
            b.partner = new partner { nev1 = "Vevo", nev2 = "Bt.", adoszam = "87654321-1-06", irsz = "6720", telepules = "Szeged", utca = "" };
            b.afabont.Add(1000, 27, 0, 1, 1);
            b.tetelek.Add(new tteteladat { termekid = 1, mennyiseg = 2, nettoeladar = 500, afa = 27, termek = new ttermekadat { nev = "Csavar" }, kegysegadat = new tkegysegadat { knev = "db" } });
            b.tetelek.Add(new tteteladat { termekid = 2, mennyiseg = 1, nettoeladar = 10, afa = 27, termek = new ttermekadat { nev = "Anya" }, kegysegadat = new tkegysegadat { knev = "db" } });
            var ceg = new Tavnyomtatasparameter { irsz = "1011", telepules = "Budapest" };
            var nx = new navxmlclass();
            var td = new torzsadatok(false);
            // The list argument decides whether an invoice is produced: with 3 the result is null,
            // with 1 it is added to the export.
            Assert.Null(td.NavXmlSzamla(nx, b, ceg, new List<int> { 3 }));
            nx.szamlaaddd(td.NavXmlSzamla(nx, b, ceg, new List<int> { 1 }));
            nx.filename = Path.GetTempFileName();
            Assert.True(nx.Veglegesit());
            // Validate returns false when the file is valid, and nx.err is shown as the failure
            // message otherwise.
            Assert.False(nx.Validate(), nx.err);
            string xml = File.ReadAllText(nx.filename);
            Assert.Contains("<szlasorszam>SZ-2014/0007</szlasorszam>", xml);
            Assert.Contains("<bruttoar>1270</bruttoar>", xml);
            // The second item, Anya, must not be written to the export.
            Assert.DoesNotContain("Anya", xml);
            File.Delete(nx.filename);
        }

        [Fact]
        public void DocumentCheckThatBreaksOffSaysWhy()
        {
            // The context has no connection string here, so it throws: the check ends false and says why.
            string w = "", e = "";
            // Warnings and errors come back through the two ref strings, and the error text must
            // not stay empty.
            Assert.False(new torzsadatok(false).Mindcheck(new tbizadat(), ref w, ref e, 0, false));
            Assert.NotEmpty(e);
        }

        [Fact]
        public void PartnerAndLabelListsTakeTheirColumnsFromTheCatalogue()
        {
            // No database: the saved settings read as empty, so the catalogue's own choices stand.
            var t = new torzsadatok(false);
            // The partner list parameters for catalogue 301, on which both the partner and the
            // label queries are built.
            PartnerListaParams pp = t.PartnerListaParamsKiolvas(301);
            // Turning on the third catalogue entry adds pt.adoszam as the last selected column.
            pp.PartnerListaAdat[2].b = true;
            string s = t.Partnerlistasqlosszeallit(new Listaparams(), pp);
            Assert.Contains("pt.adoszam from partner pt", s);
            Assert.EndsWith("ORDER BY 3", s);
            // The label query is built from the same parameters and must still select the address
            // fields and join the identifier table.
            s = t.Etikettsqlosszeallit(new Listaparams(), pp);
            Assert.Contains("az.nev as anev,geo.cim,geo.irsz,geo.ort from partner pt", s);
            Assert.Contains("join azonosito as az", s);
        }

        [Fact]
        public void PartnerAndLabelListsAreWellFormed()
        {
            var t = new torzsadatok(false);
            PartnerListaParams pp = t.PartnerListaParamsKiolvas(301);
            pp.PartnerListaAdat[2].b = true;
            // The tax number follows the postal address column directly before the FROM.
            Assert.Contains("as postacim,pt.adoszam from partner pt", t.Partnerlistasqlosszeallit(new Listaparams(), pp));
            // The label's fixed columns read rt, pcs and pk whatever columns are chosen.
            string s = t.Etikettsqlosszeallit(new Listaparams(), pp);
            Assert.Contains("as pkod,az.nev as anev", s);
            Assert.Contains("join rendelethiv as rt", s);
            Assert.Contains("join partnercimseg as pcs", s);
            Assert.Contains("join pozicio as pk", s);
        }

        [Fact]
        public void SalesListConditionsAreJoined()
        {
            string s = new torzsadatok(false).Felhsqlosszeallit(new Listaparams());
            // Default parameters still filter out cancelled documents and join the date and
            // document type conditions with and.
            Assert.Contains("and bizonylatok.sztorno=false", s);
            Assert.Contains(")and (((bizonylatok.teljdatum", s);
            Assert.Contains("(bizonylatok.biztipid = 2)))", s);
        }

        [Fact]
        public void PaymentListOrderWithoutPartner()
        {
            string s = new torzsadatok(false).PtopListasqlosszeallit(new Listaparams());
            Assert.Contains("GROUP BY", s);
            // Without a partner the payments are ordered by payment date and then work number.
            Assert.EndsWith("ORDER BY tptpts.fizodat,tptpts.munkaszam", s);
            // The detailed query's closing ") as t1" has its opening parenthesis.
            s = new torzsadatok(false).PtopListasqlosszeallit_reszletes(new Listaparams());
            Assert.Equal(s.Count(c => c == '('), s.Count(c => c == ')'));
            // Each partner's detail rows are read by its code in @bizid, not every partner's.
            Assert.Contains("angol.PARTNEROK.partner_konyvelesikod = @bizid", s);
            // Its rows come partner by partner, as the partner sums take them.
            Assert.EndsWith("order by kodd", s.Trim());
        }

        [Fact]
        public void ItemTopListSqlReadsTheDocumentTables()
        {
            // The summary closes every parenthesis and reads os joined to its header fejbe.
            string s = new torzsadatok(false).CtopListasqlosszeallit(new Listaparams());
            Assert.Equal(s.Count(c => c == '('), s.Count(c => c == ')'));
            Assert.Contains("from fejbe INNER JOIN os", s);
            // The detailed rows are a derived table t1 over the same join.
            s = new torzsadatok(false).CtopListasqlosszeallit_reszletes(new Listaparams());
            Assert.StartsWith("SELECT * FROM (SELECT", s.Trim());
            Assert.Contains("from fejbe INNER JOIN os", s);
        }

        [Fact]
        public void ProductListKeepsEveryFilter()
        {
            // Group 5 with deleted products hidden: both conditions must hold.
            string sql = new torzsadatok(false).Cikklistasqlosszeallit(new Listaparams { cikkcsopid = 5 }, new PartnerListaParams());
            // Whitespace is collapsed first so line breaks in the SQL do not matter; the group id
            // and the deleted filter must be joined by and.
            Assert.Contains("= 5 and (a.torolt is null or a.torolt<>1)", Regex.Replace(sql, @"\s+", " "));
        }

        [Fact]
        public void KartonListGroupsItsSums()
        {
            // The stock card sums are grouped first by warehouse.
            Assert.Contains(" group by k.raktid,", new torzsadatok(false).KartonListasqlosszeallit(new Listaparams()));
        }

        [Fact]
        public void ConsignmentListSqlClosesEveryParenthesis()
        {
            string sql = new torzsadatok(false).BizelszListasqlosszeallit(new Listaparams());
            Assert.Equal(sql.Count(c => c == '('), sql.Count(c => c == ')'));
            // bizad (on by default) filters on kezdido and zaro, so tab_2 selects them.
            Assert.Contains("kezdido", sql.Substring(0, sql.IndexOf(") tab_2")));
        }

        [Fact]
        public void SelectedItemsValueListsJoinTheItemQuantities()
        {
            // With selected items the value is pcikk.mennyi times the price, so pcikk is in the FROM.
            var p = new Listaparams { kivcikk = true };
            Assert.Contains("join webkalmar_teszt.dbo.pcikk on", new torzsadatok(false).ElabeListasqlosszeallit(p, true));
            Assert.Contains("join webkalmar_teszt.dbo.pcikk on", new torzsadatok(false).KertekListasqlosszeallit(p));
        }

        [Fact]
        public void ItemGroupValueListsReadTheGroupListInsideExists()
        {
            // prglist is not in the FROM, so an item group is looked up in it only inside EXISTS.
            var p = new Listaparams { cikkcsopid = 5 };
            foreach (string sql in new[] { new torzsadatok(false).ElabeListasqlosszeallit(p, true), new torzsadatok(false).KertekListasqlosszeallit(p) })
                Assert.DoesNotContain("prglist", Regex.Replace(sql, @"EXISTS\([^()]*\)", ""));
        }

        [Fact]
        public void KorositottListBindsThePartnerGroup()
        {
            // The partner group of pcsopid 3 is compared through the bound parameter @p1.
            Assert.Contains("tipus.tertipcsop=@p1", new torzsadatok(false).KorositottListasqlosszeallit(new Listaparams { pcsopid = 3 }));
            // No comparison of the detailed list is left without its right-hand value.
            Assert.DoesNotMatch(@"(?m)=\s*$", new torzsadatok(false).KorositottListasqlosszeallitReszletes());
        }

        [Fact]
        public void CompanyListHoldsEachCompanyOnce()
        {
            // The file where CegekRead looks for it.
            string dir = prgvar.AbsPath() + "App_Data", f = dir + "/dbcegek.xml";
            // made records whether the folder was missing, so the finally block removes only a
            // folder this test created.
            bool made = !Directory.Exists(dir);
            Directory.CreateDirectory(dir);
            File.WriteAllText(f, "<kalmar><cegek><ceg><id>1</id><CegNev>Egy Kft.</CegNev></ceg><ceg><id>2</id><CegNev>Ketto Bt.</CegNev></ceg></cegek></kalmar>");
            try
            {
                var x = XDocument.Parse(new torzsadatok(false).CegekRead());
                // Both ids must come back exactly once each and in file order.
                Assert.Equal(new[] { "1", "2" }, x.Descendants("id").Select(i => i.Value));
            }
            finally
            {
                File.Delete(f);
                if (made) Directory.Delete(dir);
            }
        }
    }
}
