/*
 * Tests the torzsadatok document and list routines in memory: document totals with a VAT breakdown
 * and advance deduction, partner and group discounts, per-currency list totals, the SQL text and
 * parameters of the rounding-deviation and detailed lists, list table layouts, CSV detail export,
 * CRM XML lookups and PDF saving. Each test builds its own torzsadatok(false) and tbizadat and
 * sets only the fields the routine reads. It then checks the return value or the fields written
 * back onto the document, passed by ref.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace obratia.Tests.obratia
{
    // torzsadatok jobs that run without SQL Server: the context they are given is null, fiok 0
    // writes nothing back.
    public class TorzsadatokTotalsAndListsTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so the shared static connection string is
        /// set again before each test runs.
        /// </summary>
        public TorzsadatokTotalsAndListsTests()
        {
            prgvar.ConnectionString = "Data Source=127.0.0.1;Initial Catalog=webkalmar;Integrated Security=True";
        }

        /// <summary>
        /// Builds one item from quantity, net unit price, VAT percent and VAT type id; the discount
        /// defaults to 0, and the tests pass a negative value such as -10 for a 10% reduction.
        /// </summary>
        static tteteladat Tetel(double mennyiseg, double ar, double afa, int afatipid, double engedmeny = 0)
        {
            return new tteteladat { mennyiseg = mennyiseg, nettoeladar = ar, afa = afa, afatipid = afatipid, engedmeny = engedmeny };
        }

        [Fact]
        public void DocumentTotalsRoundTheGrossAndKeepTheVat()
        {
            // 2 × 500 less 10% and 1 × 72 at 27%: net 972, VAT 262.44; KERPENDEZ 2 rounds the
            // gross to whole forints and the net takes the difference.
            var b = new tbizadat();
            b.altpar = "<profil><KERPENDEZ>2</KERPENDEZ></profil>";
            // The -10 discount turns 2 × 500 = 1000 into 900, which with the 72 item below gives
            // the 972 net.
            b.tetelek.Add(Tetel(2, 500, 27, 5, -10));
            b.tetelek.Add(Tetel(1, 72, 27, 5));
            Assert.True(new torzsadatok(false).Vegosszegszamolo(null, ref b, 0));
            // Both items have VAT type 5 at 27%, so they share a single VAT row.
            Assert.Equal(1, b.afabont.Count);
            Assert.Equal(262.44, b.afabont.AfaErtek(0), 2);
            // 972 + 262.44 = 1234.44 rounds to 1234, and the net is then 1234 − 262.44 = 971.56,
            // so the VAT amount is left unchanged.
            Assert.Equal(1234, b.fejlec.bruttovegosszeg, 2);
            Assert.Equal(971.56, b.fejlec.nettovegosszeg, 2);
        }

        [Fact]
        public void AdvanceOf2011At25PercentIsDeductedFromThe27PercentRow()
        {
            var t = new torzsadatok(false);
            // The same document is totalled twice, and only the year of the advance invoice
            // changes between runs.
            foreach (short hivev in new short[] { 2011, 2012 })
            {
                var b = new tbizadat();
                b.fejlec.bizkelt = new DateTime(2012, 2, 1);
                b.tetelek.Add(Tetel(1, 1000, 27, 5));
                b.eloleg.szamlak.Add(new thivarcpenzadat { hivev = hivev });
                // Adds the advance as a 400 net row at 25%.
                b.eloleg.afafelbont.Add(400, 25, 0, 1, 3);
                Assert.True(t.Vegosszegszamolo(null, ref b, 0));
                if (hivev == 2011)
                {
                    Assert.Equal(1, b.afabont.Count);
                    // The 2011 advance is folded into the 27% row: 1000 − 400 = 600 net, and 600 ×
                    // 1.27 = 762 gross.
                    Assert.Equal(762, b.fejlec.bruttovegosszeg, 2);
                }
                else
                {
                    // A 2012 advance keeps its own 25% row.
                    Assert.Equal(2, b.afabont.Count);
                    // The advance keeps its 25% gross of 400 × 1.25 = 500, which is taken off the
                    // item's 1000 × 1.27 = 1270.
                    Assert.Equal(1270 - 500, b.fejlec.bruttovegosszeg, 2);
                }
                // The net is 600 in both years; only the VAT rows and the gross differ.
                Assert.Equal(600, b.fejlec.nettovegosszeg, 2);
            }
        }

        [Fact]
        public void PartnerAndGroupDiscountCombineByEngviszony()
        {
            // Partner (slot 0) and group (slot 2) sources on, as ENGTIPOK 24 sets them; no
            // turnover source, so no query runs.
            var t = new torzsadatok(false);
            t.engitips[0, 0] = true;
            t.engitips[2, 2] = true;
            var b = new tbizadat();
            b.fejlec.partnerid = 7;
            b.partner.engi = -5; b.partner.engpartcsoport = 1;
            b.pcsop.engi = -3; b.pcsop.engpartner = 1;
            var r = new List<double>();
            // ENGVISZONY 0 takes the partner rate and 1 takes the group rate, while 2 adds them:
            // −5 + −3 = −8.
            for (int v = 0; v < 3; v++)
            {
                b.ENGVISZONY = v;
                r.Add(t.partengikiszamol(null, ref b));
            }
            Assert.Equal(new double[] { -5, -3, -8 }, r);
            // After these calls the document's termekengilehet flag is expected to be false.
            Assert.False(b.termekengilehet);

            // A partner that may not be combined with its group keeps only its own rate.
            b.partner.engpartcsoport = 0;
            b.ENGVISZONY = 2;
            Assert.Equal(-5, t.partengikiszamol(null, ref b));

            // A document with partner id 0 gets no discount, whatever sources are on.
            b.fejlec.partnerid = 0;
            Assert.Equal(0, t.partengikiszamol(null, ref b));
        }

        [Fact]
        public void ListTotalsAreKeptPerCurrency()
        {
            var o = new List<TOsszesen>();
            var t = new torzsadatok(false);
            // An amount goes to the entry with the same currency code, and a new code appends an
            // entry, so the order is first appearance: HUF 100 + 50.5 = 150.5 and EUR 5.
            t.Osszesenadd("HUF", 100, ref o);
            t.Osszesenadd("EUR", 5, ref o);
            t.Osszesenadd("HUF", 50.5, ref o);
            Assert.Equal(new[] { "HUF", "EUR" }, o.Select(x => x.devizanem));
            Assert.Equal(new[] { 150.5, 5 }, o.Select(x => x.osszeg));
        }

        [Fact]
        public void RoundingDeviationListKeepsOnlyChangedPrices()
        {
            var t = new torzsadatok(false);
            var p = new Listaparams { biztips = "1, 2" };
            // The list "1, 2" becomes the numbered parameters @p11 and @p12, and listaszuroertekek
            // returns their values as longs in the same order.
            string sql = t.kerekitesistablaosszeallit(p, new UserParams());
            Assert.Contains("a.biztipid IN (@p11,@p12)", sql);
            Assert.Equal(new object[] { 1L, 2L }, t.listaszuroertekek(p));
            Assert.DoesNotContain("<> ROUND(", sql);
            // The comparison against ROUND( is added only when kerloptid is KEREKITESIELTERES.
            p.kerloptid = torzsadatok.KEREKITESIELTERES;
            Assert.Contains("<> ROUND(", t.kerekitesistablaosszeallit(p, new UserParams()));
        }

        [Fact]
        public void EveryCurrencyChoiceAddsNoCurrencyFilter()
        {
            // "minden deviza" gives devizatip "összes": documents of every currency are listed.
            var t = new torzsadatok(false);
            var p = new Listaparams { devizatip = "összes" };
            // With "összes", neither the detailed SQL nor the rounding list SQL gets a currency
            // condition.
            Assert.DoesNotContain("devizanem", t.Reszletessqlosszeallit(p, 2024, 1, 1));
            Assert.DoesNotContain("a.devizae =", t.kerekitesistablaosszeallit(p, new UserParams()));
        }

        [Fact]
        public void ListTableLayoutsHaveAFieldForEveryColumn()
        {
            var layouts = new[]
            {
                Tuple.Create(TablazatLista.sorok_1, TablazatLista.mezok_1), Tuple.Create(TablazatLista.sorok_wn, TablazatLista.mezok_wn),
                Tuple.Create(TablazatLista.sorok_szcikk, TablazatLista.mezok_szcikk), Tuple.Create(TablazatLista.sorok_telephelyek, TablazatLista.mezok_telephelyek),
                Tuple.Create(TablazatLista.sorok_vevokartya, TablazatLista.mezok_vevokartya), Tuple.Create(TablazatLista.sor_szcikk, TablazatLista.mezo_szcikk),
                Tuple.Create(TablazatLista.sor_sdoboz, TablazatLista.mezo_sdoboz),
            };
            foreach (var l in layouts)
            {
                // Each sorok entry is the number of fields in one row, so the counts must add up
                // to the length of the field array.
                Assert.Equal(l.Item1.Sum(), l.Item2.Length);
                int m = 0;
                foreach (int n in l.Item1)
                {
                    // The fields of each row are taken in order, and their widths must add up to
                    // 100.
                    Assert.Equal(100, l.Item2.Skip(m).Take(n).Sum(x => x.szelesseg));
                    m += n;
                }
            }
        }

        [Fact]
        public void DetailLinesGoToCsvOneRowPerItem()
        {
            // Uses a temp file so the CSV output can be read back and then deleted.
            var csv = new csvcreate { filename = Path.GetTempFileName() };
            TPDFReport pdf = null;
            int n = 0;
            var sorok = new List<reszletesmaster>
            {
                new reszletesmaster { catMegj = "A1", tkcikkszam = "T1", tetelcikkszam = "C1", tetelcikkmegj = "Csavar", tetelmennyi = 2, bszintartip = "10", vevotetmegj = "sürgős", tetelgyariszam = "GY1" },
                new reszletesmaster { tetelcikkszam = "C2", tetelmennyi = 1 },
            };
            // Each reszletesmaster becomes one semicolon-separated line, and n is increased once
            // for each line written.
            torzsadatok.reszletessorek(ref pdf, sorok, 1, ref csv, true, false, "", "GY", ref n);
            csv.Save();
            Assert.Equal(2, n);
            // Unset fields come out as empty columns, so the second row still has all eleven
            // columns, in the order catMegj, tkcikkszam, tetelcikkszam, blank, tetelcikkmegj,
            // tetelmennyi, two blanks, bszintartip, vevotetmegj, tetelgyariszam.
            Assert.Equal(new[] { "A1;T1;C1;;Csavar;2;;;10;sürgős;GY1", ";;C2;;;1;;;;;" }, File.ReadAllLines(csv.filename));
            File.Delete(csv.filename);
        }

        [Fact]
        public void SavedCrmSearchAndObjectFieldsAreReadBack()
        {
            var t = new torzsadatok(false);
            // As crmlista_newormodi writes a saved search and reads it back.
            string wherset = "<wherset><m metaid=\"nevobject\" eqhu=\"abc\" tipus=\"string\" /><m metaid=\"m7\" eqhu=\"1.5\" tipus=\"9\" /></wherset>";
            // ExistsCrmString matches an m element by its metaid, and an empty string finds
            // nothing instead of failing.
            Assert.True(t.ExistsCrmString(wherset, "nevobject"));
            Assert.False(t.ExistsCrmString(wherset, "partner"));
            Assert.False(t.ExistsCrmString("", "partner"));
            // GetCrmString returns the named attribute of the matching m element, or null when no
            // element has that metaid.
            Assert.Equal("abc", t.GetCrmString(wherset, "nevobject", "eqhu"));
            Assert.Equal("9", t.GetCrmString(wherset, "m7", "tipus"));
            Assert.Null(t.GetCrmString(wherset, "partner", "eqhu"));
            // As crmobject_newormodi stores the fields of a CRM object (controls named meta + id).
            string meta = "<adatok><meta12>szöveg</meta12><meta3>True</meta3></adatok>";
            // GetCrmStringObject reads the element named "meta" followed by the id; a missing
            // element or null XML gives null.
            Assert.Equal("szöveg", t.GetCrmStringObject(meta, "12"));
            Assert.Null(t.GetCrmStringObject(meta, "4"));
            Assert.Null(t.GetCrmStringObject(null, "4"));
        }

        [Fact]
        public void NoPdfWithoutThePrinterPlugin()
        {
            var b = new tbizadat();
            b.fejlec.ev = 2024; b.fejlec.biztipid = 1; b.fejlec.bszam = 7;
            string f = Path.Combine(Path.GetTempPath(), "nincs_plugin.pdf");
            // The save is expected to return false and leave nothing at the target path.
            Assert.False(new torzsadatok(false).BizonylatPdfSave(b, 1, f));
            Assert.False(File.Exists(f));
        }

        [Fact]
        public void GroupRateStaysOutWhenOnlyThePartnerSourceIsOn()
        {
            // ENGTIPOK 2: partner source only; the partner's group has its own rate.
            var t = new torzsadatok(false);
            t.engitips[0, 0] = true;
            var b = new tbizadat();
            b.fejlec.partnerid = 7;
            b.partner.engi = -5;
            b.pcsop.engi = -10;
            // Only slot 0 is on, so the group's −10 is left out for ENGVISZONY 0 and also for 2,
            // where both rates are otherwise added together.
            foreach (int v in new[] { 0, 2 })
            {
                b.ENGVISZONY = v;
                Assert.Equal(-5, t.partengikiszamol(null, ref b));
            }
        }
    }
}
