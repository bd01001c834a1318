/*
 * Renders small reports through TPDFReport and reads the output back with PdfPig to check words,
 * positions, page size and drawn shapes. The first test prints a list with a header and a totals
 * row, the second places plain and fitted text at millimetre coordinates, and the third draws a
 * landscape table form with an EAN-13 barcode. Positions are compared in PDF points, 72 to the
 * inch, which is why the tests use a 72 / 25.4 factor per millimetre.
 */
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using Xunit;

namespace obratia.Tests.obratia
{
    public class TPDFReportTests
    {
        /// <summary>
        /// Opens the PDF from its bytes, returns the page count through oldalak, and returns the
        /// text of every word, page by page.
        /// </summary>
        private static string[] Szavak(byte[] pdf, out int oldalak)
        {
            using (PdfDocument d = PdfDocument.Open(pdf))
            {
                oldalak = d.NumberOfPages;
                return d.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text).ToArray();
            }
        }

        [Fact]
        public void ListRowsWrittenThroughAdatsorAndSorkiirComeOutWithTheirHeaderOnce()
        {
            var r = new global::obratia.TPDFReport(string.Empty, false);
            r.Oldaltipus = 1;
            r.fname = Path.Combine(Path.GetTempPath(), "obratia_lista.pdf");
            r.FoFejlec.listanev = "Karbantartás";
            r.FoFejlec.SzuroAdd("Telephely: Pécs");
            r.FoFejlecPrint();
            r.r[1].oszlopokszama = 2;
            r.r[1].szelesseg[0] = 30;
            r.r[1].szelesseg[1] = 70;
            r.r[1].fejlecadat[0] = "Kód";
            r.r[1].fejlecadat[1] = "Név";
            bool bbreak = false;
            for (int i = 1; i <= 3; i++)
            {
                r.r[1].adatsor[0] = "T" + i;
                r.r[1].adatsor[1] = "Telep" + i;
                // Sorkiiras prints the row held in adatsor, and bbreak must stay false across all
                // three rows.
                r.Sorkiiras(ref bbreak);
            }
            r.r[1].kiirsor(true);
            // The header cells are reused to hold the totals row, which sorkiir prints between the
            // two kiirsor calls. The last assert requires Kód to be back in the first header cell
            // afterwards.
            r.r[1].fejlecadat[0] = "Összesen:";
            r.r[1].fejlecadat[1] = "3";
            r.r[1].sorkiir();
            r.r[1].kiirsor(false);
            r.Veglegesit();
            r.kellsave = true;
            byte[] pdf = new byte[1];
            // Because kellsave is true, pdfSave writes to fname, and the file is then read back
            // from disk.
            Assert.True(r.pdfSave(ref pdf));
            int oldalak;
            string[] w = Szavak(File.ReadAllBytes(r.fname), out oldalak);
            Assert.False(bbreak);
            // The three data rows plus the totals row make a sorszamlalo of 4.
            Assert.Equal(4, r.sorszamlalo);
            Assert.Contains("Karbantartás", w);
            Assert.Contains("Pécs", w);
            Assert.Equal(1, w.Count(x => x == "Kód"));
            // && binds tighter than ||, so this keeps the two-character words starting with T and
            // the totals label, in page order.
            Assert.Equal(new[] { "T1", "T2", "T3", "Összesen:" }, w.Where(x => x.StartsWith("T") && x.Length == 2 || x == "Összesen:"));
            Assert.Equal("Kód", r.r[1].fejlecadat[0]);
        }

        [Fact]
        public void LabelTextGoesToTheXYPointAndFitsTheGivenWidth()
        {
            var r = new global::obratia.TPDFReport(string.Empty, false);
            r.Oldaltipus = 0;
            r.FontSelect(0, "Arial", 10.0);
            r.PDF.SetMeasurementUnits(global::obratia.Measurement.Millimeters);
            r.PDF.SetPageDimensions(210, 297);
            r.PDF.SetXY(20, 30);
            r.Esz("Győr", global::obratia.TextAlign.Left);
            r.PDF.SetFitTextWidthData(60, "5995000123");
            r.PDF.SetFitTextHeightData(30, "5995000123");
            // This is the text fitted by the SetFitTextWidthData call above; its width is checked
            // below to be between 55 and 61 mm.
            r.PDF.InsertTextOutput(20, 80, "5995000123", 1);
            r.kellsave = false;
            byte[] pdf = new byte[2];
            r.pdfSave(ref pdf);
            using (PdfDocument d = PdfDocument.Open(pdf))
            {
                var p = d.GetPage(1);
                // This is points per millimetre. PDF y grows upward, so a 30 mm offset from the
                // top becomes 297 − 30 mm from the bottom of the page.
                double mm = 72 / 25.4;
                Assert.Equal(210 * mm, p.Width, 0);
                var gyor = p.GetWords().Single(x => x.Text == "Győr");
                Assert.Equal(20 * mm, gyor.BoundingBox.Left, 0);
                Assert.Equal((297 - 30) * mm, gyor.BoundingBox.Bottom, 0);
                var kod = p.GetWords().Single(x => x.Text == "5995000123");
                Assert.InRange(kod.BoundingBox.Width / mm, 55, 61);
            }
        }
            [Fact]
        public void ListDocumentFormDrawsItsTableAndAnEan13WithThirtyBars()
        {
            var r = new global::obratia.TPDFReport();
            r.filename = Path.Combine(Path.GetTempPath(), "obratia_dok.pdf");
            // true gives landscape, checked below as width greater than height.
            r.Papirorientation(true);
            r.DokBejar(new global::obratia.Listafej("Kft", "Kerekítés"));
            r.Tablazatdefinicio(new[] { 2 }, new[] { new global::obratia.TextMezok("Számlaszám", 50, global::obratia.ALIGN_TEXT.LEFT),
                new global::obratia.TextMezok("Kerekítés", 50, global::obratia.ALIGN_TEXT.RIGHT) }, "N0", string.Empty, null);
            r.alcimsor(" Adatok:");
            r.r[1].adat[0] = "SZ-1";
            r.r[1].adat[1] = "-2";
            r.TablazatSorRajzol(1, true);
            r.PDF.SetForeground(0);
            r.PDF.DrawBarcode(20, 100, 38, 12, "599500012345", 2, 2);
            r.EndDokument();
            using (PdfDocument d = PdfDocument.Open(File.ReadAllBytes(r.filename)))
            {
                var p = d.GetPage(1);
                Assert.Equal(1, d.NumberOfPages);
                Assert.True(p.Width > p.Height);
                string[] w = p.GetWords().Select(x => x.Text).ToArray();
                Assert.Contains("Számlaszám", w);
                Assert.Contains("SZ-1", w);
                Assert.Contains("Adatok:", w);
                // The 0.1-point tolerance on a 12 mm height keeps filled shapes of other sizes out
                // of the bar count.
                double mm = 72 / 25.4;
                // 12 digits × 2 bars + 3 guards × 2 bars, each 12 mm high.
                Assert.Equal(30, p.ExperimentalAccess.Paths.Count(x => x.IsFilled && System.Math.Abs(x.GetBoundingRectangle().Value.Height - 12 * mm) < 0.1));
            }
        }
    }
}
