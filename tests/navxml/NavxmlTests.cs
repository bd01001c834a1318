/*
 * Builds invoices with navxmlclass, writes them with Veglegesit and checks the result with
 * navxmlclass.Validate. One test zips the output with SetZip, extracts the only entry and checks
 * its content. The other shows that validation catches an invoice with no items.
 */
using System;
using System.IO;
using System.Linq;
using navxml;
using Xunit;

namespace obratia.Tests.navxml
{
    public class NavxmlTests
    {
        /// <summary>
        /// Makes an invoice with tetelcount identical items, each 2 × 100 = 200 net, 54 VAT at 27%
        /// and 254 gross. The totals scale with the count, so 2 items give 400 net and 508 gross,
        /// the bruttoarossz the export test looks for.
        /// </summary>
        static szamla_tipus Szamla(navxmlclass nx, int tetelcount, string vevonev)
        {
            szamla_tipus sz = nx.NewSzamla_tipus(1, tetelcount);
            sz.szamlakibocsato.adoszam = "12345678-2-41";
            sz.szamlakibocsato.nev = "Elado Kft.";
            sz.vevo.nev = vevonev;
            sz.fejlec.szlasorszam = "SZ-2014/0001";
            sz.fejlec.szladatum = new DateTime(2014, 3, 5);
            sz.fejlec.teljdatum = new DateTime(2014, 3, 4);
            sz.szamlakibocsato.cim.iranyitoszam = "1011";
            sz.szamlakibocsato.cim.telepules = "Budapest";
            sz.vevo.cim.iranyitoszam = "6720";
            sz.vevo.cim.telepules = "Szeged";
            sz.vevo.cim.kozterulet_neve = "Kárász";
            foreach (termek_szolgaltatas_tetelek_tipus t in sz.termek_szolgaltatas_tetelek)
            {
                t.termeknev = "Csavar";
                t.menny = 2m;
                t.mertekegys = "db";
                t.nettoegysar = 100m;
                t.nettoar = 200m;
                t.adokulcs = 27m;
                t.adoertek = 54m;
                t.bruttoar = 254m;
            }
            sz.osszesites.afarovat[0].nettoar = 200m * tetelcount;
            sz.osszesites.vegosszeg.bruttoarossz = 254m * tetelcount;
            return sz;
        }

        [Fact]
        public void ExportOfTwoInvoicesIsZippedAndValid()
        {
            // GetTmpPath builds the folder with '\\' separators (Windows only), so a folder of its own.
            string work = Path.Combine(Path.GetTempPath(), "navxmltest" + Guid.NewGuid().ToString("N")) + "/";
            string tmp = work + "navxml/";
            Directory.CreateDirectory(tmp);
            var nx = new navxmlclass();
            // Two invoices, one with two items and one with a single item, so the export holds two
            // szamla elements.
            nx.szamlaaddd(Szamla(nx, 2, "Vevo Bt."));
            nx.szamlaaddd(Szamla(nx, 1, "Másik Vevő"));
            nx.filename = tmp + "szamlak.xml";
            Assert.True(nx.Veglegesit());
            string zip = work + "szamlak.zip";
            string err;
            // SetZip packs the tmp folder into zip; on failure err becomes the assertion message.
            Assert.True(navxmlclass.SetZip(tmp, zip, out err), err);

            using (var z = Ionic.Zip.ZipFile.Read(zip))
            {
                // Single requires the archive to hold exactly one entry, which is extracted into
                // the ki folder.
                z.Single().Extract(work + "ki");
            }
            var back = new navxmlclass();
            back.filename = work + "ki/szamlak.xml";
            // Validate returns false when the file passes and fills err otherwise, as the next
            // test shows, so false here means valid.
            Assert.False(back.Validate(), back.err);
            string xml = File.ReadAllText(back.filename);
            Assert.Contains("Másik Vevő", xml);
            Assert.Contains("<szladatum>2014-03-05</szladatum>", xml);
            Assert.Contains("<bruttoarossz>508</bruttoarossz>", xml);
            Assert.Equal(2, System.Xml.Linq.XDocument.Load(back.filename).Root.Elements().Count(e => e.Name.LocalName == "szamla"));
            Directory.Delete(work, true);
        }

        [Fact]
        public void InvoiceWithoutItemsFailsValidation()
        {
            var nx = new navxmlclass();
            nx.szamlaaddd(Szamla(nx, 0, "Vevo Bt."));
            // GetTempFileName creates an empty file, which Veglegesit then writes.
            nx.filename = Path.GetTempFileName();
            Assert.True(nx.Veglegesit());
            // With no items, validation reports a problem, and err names
            // termek_szolgaltatas_tetelek.
            Assert.True(nx.Validate());
            Assert.Contains("termek_szolgaltatas_tetelek", nx.err);
            File.Delete(nx.filename);
        }
    }
}
