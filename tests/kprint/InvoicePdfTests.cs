/*
 * Builds one invoice record in memory, prints it to a temporary PDF through tbiz2pdf.allnyomtat,
 * and reads the text back with PdfPig to check the header, partner, lines, VAT breakdown, amount
 * in words and copy label. Each test fills bizonylatok, sets kellsave, prints, then calls
 * tbiz2pdf_end before opening the file. The third test sets the constructor's second argument and
 * checks the XML written beside the PDF. The kprint types come through the invoice alias, while
 * strproc is taken from the global kprint.
 */
extern alias invoice;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using invoice::kprint;
using UglyToad.PdfPig;
using Xunit;

namespace obratia.Tests.kprint
{
    public class InvoicePdfTests
    {
        /// <summary>
        /// Makes an item line whose termekkid is the first three letters of the name in upper case,
        /// for example "Csavar" gives "CSA"; Substring throws on a name shorter than three
        /// characters.
        /// </summary>
        private static tteteladat Tetel(string nev, double menny, double ar, string afanev)
        {
            tteteladat t = new tteteladat();
            t.termekkid = nev.Substring(0, 3).ToUpper();
            t.termek.nev = nev;
            t.kegysegadat.knev = "db";
            t.mennyiseg = menny;
            t.nettoeladar = ar;
            t.afatipadat.afatipdat.afatetnev = afanev;
            return t;
        }

        private static tbizadat Szamla()
        {
            tbizadat b = new tbizadat();
            // These are the labels the printer reads from dlllang by element name; the first test
            // looks for several of them, and szoveg22 supplies the word that ends the copy label.
            b.dlllang = "<nyelvi_szovegek><szoveg1 szov=\"Eladó\"/><szoveg2 szov=\"Vevő\"/><szoveg5 szov=\"Megnevezés\"/>"
                + "<szoveg13 szov=\"ÁFA\"/><szoveg17 szov=\"Nettó\"/><szoveg18 szov=\"ÁFA érték\"/><szoveg19 szov=\"Bruttó\"/>"
                + "<szoveg20 szov=\"Fizetendő\"/><szoveg22 szov=\"eredeti\"/><szoveg26 szov=\"Sorszám:\"/><szoveg37 szov=\"Adószám: \"/></nyelvi_szovegek>";
            b.dllparam.param = "<Param><TERMEKKOD>1</TERMEKKOD></Param>";
            b.cegadat = "<Param><adoszam>11111111-2-08</adoszam><cszekhelycim1>9021 Győr, Fő tér 1.</cszekhelycim1></Param>";
            b.regcegnev = "Kalmár Kft";
            b.biztip.bt.nev = "SZÁMLA";
            b.biztip.bt.besorolas = 1;
            b.biztip.bs.peldany = 1;
            b.fejlec.tipus = 1;
            b.fejlec.bszamstr = "SZ-2024/00017";
            b.fejlec.bizkelt = b.fejlec.teljdat = b.fejlec.afateljdat = new DateTime(2024, 3, 5);
            b.fejlec.fizhat = new DateTime(2024, 3, 13);
            // The gross total matches the lines: 1000 net at 27% plus 1000 net at 5% gives 2000
            // net and 270 + 50 VAT, so 2320 gross. The test expects this as 2320.00 and in words.
            b.fejlec.bruttovegosszeg = 2320;
            b.partner.nev1 = "Árvíztűrő Bt";
            b.partner.irsz = "1011";
            b.partner.telepules = "Budapest";
            b.partner.adoszam = "22222222-1-41";
            // Two lines of 10 × 100 and 2 × 500, each 1000 net; 1000 at 5% gives 1050 gross, which
            // is the 1050.00 the first test looks for.
            b.tetelek.Add(Tetel("Csavar", 10, 100, "27%"));
            b.tetelek.Add(Tetel("Könyv", 2, 500, "5%"));
            // The VAT breakdown holds one row per rate with 1000 net each; Atszamol runs after
            // both rows are added and before AfanevModi names them by index 0 and 1.
            b.afabont.Add(1000, 27, 0, 1, 1);
            b.afabont.Add(1000, 5, 0, 1, 2);
            b.afabont.Atszamol(0);
            b.afabont.AfanevModi(0, "27%");
            b.afabont.AfanevModi(1, "5%");
            return b;
        }

        [Fact]
        public void InvoiceIsPrintedWithHeaderPartnerLinesAndVatBreakdown()
        {
            string fn = Path.Combine(Path.GetTempPath(), "kprint_szamla.pdf");
            tbiz2pdf p = new tbiz2pdf(string.Empty, false, string.Empty);
            p.bizonylatok.Add(Szamla());
            p.kellsave = true;
            Assert.True(p.allnyomtat(fn, DateTime.Today));
            p.tbiz2pdf_end();

            using (PdfDocument d = PdfDocument.Open(File.ReadAllBytes(fn)))
            {
                // The words of page 1 are joined with spaces so that multi-word values such as "1.
                // példány eredeti" can be found as substrings.
                string s = string.Join(" ", d.GetPage(1).GetWords().Select(w => w.Text));
                foreach (string v in new[] { "Eladó", "Vevő", "Kalmár", "11111111-2-08", "Árvíztűrő", "22222222-1-41",
                    "SZÁMLA", "SZ-2024/00017", "Megnevezés", "Csavar", "Könyv",
                    "Nettó", "270.00", "1050.00", "2000.00", "2320.00", "kétezer-háromszázhúsz", "1. példány eredeti" })
                    Assert.Contains(v, s);
            }
        }

        [Fact]
        public void ReprintedInvoiceCarriesTheCopyLabel()
        {
            string fn = Path.Combine(Path.GetTempPath(), "kprint_szamla_masodlat.pdf");
            tbiz2pdf p = new tbiz2pdf(string.Empty, false, string.Empty);
            tbizadat b = Szamla();
            // Setting nyomtatva to 1 is the only difference from the first test, and page 1 must
            // then carry the label given below in hex.
            b.fejlec.nyomtatva = 1;
            p.bizonylatok.Add(b);
            p.kellsave = true;
            Assert.True(p.allnyomtat(fn, DateTime.Today));
            p.tbiz2pdf_end();

            using (PdfDocument d = PdfDocument.Open(File.ReadAllBytes(fn)))
                Assert.Contains(global::kprint.strproc.unicode2String("41006C007000E90070007000E90072007400E9006B"), string.Concat(d.GetPage(1).Letters.Select(l => l.Value)));
        }

        [Fact]
        public void InvoiceXmlHoldsTheCopyLabelAndNumericCoordinates()
        {
            string fn = Path.Combine(Path.GetTempPath(), "kprint_szamla_xml.pdf");
            // The second constructor argument is true here, and allnyomtat then also writes an XML
            // file with the PDF's name and the .xml extension.
            tbiz2pdf p = new tbiz2pdf(string.Empty, true, string.Empty);
            p.bizonylatok.Add(Szamla());
            p.kellsave = true;
            Assert.True(p.allnyomtat(fn, DateTime.Today));
            p.tbiz2pdf_end();

            XDocument x = XDocument.Load(Path.ChangeExtension(fn, ".xml"));
            // The copy label must appear as the value of a text element.
            Assert.Contains(x.Descendants().Where(e => e.Name.LocalName == "text"), e => e.Value == "1. példány eredeti");
            // Every position and size attribute in the XML must parse as a number under the
            // invariant culture, so a value written with a decimal comma fails, with the attribute
            // named in the message. At least one x1 must exist so that the check is not empty.
            var koord = x.Descendants().Attributes().Where(a => new[] { "x", "y", "x1", "y1", "width", "height" }.Contains(a.Name.LocalName)).ToList();
            Assert.Contains(koord, a => a.Name.LocalName == "x1");
            double d;
            Assert.All(koord, a => Assert.True(double.TryParse(a.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d), a.Name + "=" + a.Value));
        }
    }
}
