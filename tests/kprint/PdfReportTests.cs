/*
 * Builds kprint TPDFReport lists and reads the saved PDFs back with PdfPig, and once with
 * PdfSharp, checking text, page count, encryption and stamping. Lista sets up one report in this
 * order: page type and file, then the main header with a list name and one filter printed by
 * FoFejlecPrint. Row 1's two columns are reset by SorAlapraallit, filled, and drawn once per data
 * row, with Veglegesit last. The tests then save or load through ref byte arrays that the report
 * fills.
 */
using System.IO;
using System.Linq;
using kprint;
using UglyToad.PdfPig;
using Xunit;

namespace obratia.Tests.kprint
{
    public class PdfReportTests
    {
        /// <summary>
        /// Draws sorok rows, passing true only for the first; i is formatted as 000, so with 120
        /// rows the codes run P001 to P120.
        /// </summary>
        private static TPDFReport Lista(string fname, int sorok)
        {
            TPDFReport r = new TPDFReport(string.Empty, false);
            r.Oldaltipus = 1;
            r.fname = fname;
            // kellsave is set here, and the first test expects pdfSave to write fname as well.
            r.kellsave = true;
            r.FoFejlec.listanev = "Partnerlista";
            r.FoFejlec.szurok.Add("Város: Győr");
            r.FoFejlecPrint();
            r.SorAlapraallit(1);
            r.Rows[1].oszlopokszama = 2;
            r.Rows[1].szelesseg[0] = 30;
            r.Rows[1].szelesseg[1] = 70;
            r.Rows[1].fejlecadat[0] = "Kód";
            r.Rows[1].fejlecadat[1] = "Név";
            // fejlecujoldalon is set so the column headers are expected again on later pages,
            // which the first test checks with Kód on the last page.
            r.Rows[1].fejlecujoldalon = true;
            for (int i = 1; i <= sorok; i++)
            {
                r.Rows[1].adat[0] = "P" + i.ToString("000");
                r.Rows[1].adat[1] = "Árvíztűrő Kft " + i;
                r.TablazatSorRajzol(1, i == 1);
            }
            r.Veglegesit();
            return r;
        }

        [Fact]
        public void ListIsWrittenOverSeveralPagesWithHeaderAndPageNumbers()
        {
            string fn = Path.Combine(Path.GetTempPath(), "kprint_lista.pdf");
            TPDFReport r = Lista(fn, 120);
            byte[] pdf = new byte[2];
            // pdfSave gives the document back through ref, replacing this array, which must then
            // match the file at fn byte for byte.
            Assert.True(r.pdfSave(ref pdf));
            Assert.Equal(pdf, File.ReadAllBytes(fn));
            using (PdfDocument d = PdfDocument.Open(pdf))
            {
                // 120 rows are expected to overflow one page.
                Assert.True(d.NumberOfPages > 1);
                string p1 = string.Join(" ", d.GetPage(1).GetWords().Select(w => w.Text));
                string last = string.Join(" ", d.GetPage(d.NumberOfPages).GetWords().Select(w => w.Text));
                Assert.Contains("Partnerlista", p1);
                Assert.Contains("Győr", p1);
                Assert.Contains("P001", p1);
                Assert.Contains("Kód", last);
                Assert.Contains("P120", last);
                // Page numbers read current/total followed by a dot, so a 3-page list shows 3/3.
                // on its last page.
                Assert.Contains(d.NumberOfPages + "/" + d.NumberOfPages + ".", last);
            }
        }

        [Fact]
        public void EncryptedListOpensWithoutPasswordButOnlyTheOwnerMayChangeIt()
        {
            TPDFReport r = Lista(Path.Combine(Path.GetTempPath(), "kprint_titkos.pdf"), 1);
            // Lista has already called Veglegesit, so encryption is set only before pdfSave and
            // must take effect at save time.
            r.encrypt = true;
            byte[] pdf = new byte[2];
            Assert.True(r.pdfSave(ref pdf));
            using (PdfDocument d = PdfDocument.Open(pdf))
                Assert.Contains("P001", d.GetPage(1).Text);
            // PdfPig opened it with no password, while PdfSharp's Modify mode with an empty
            // password must throw: reading is open, changing is not.
            Assert.ThrowsAny<System.Exception>(() => PdfSharp.Pdf.IO.PdfReader.Open(new MemoryStream(pdf), "", PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify));
        }

        [Fact]
        public void TextIsStampedOntoEveryPageOfAnExistingPdf()
        {
            string fn = Path.Combine(Path.GetTempPath(), "kprint_stamp.pdf");
            byte[] pdf = new byte[2];
            // The unstamped 120-row list is kept in pdf and written to fn, which pdfLoad reads
            // next.
            Lista(fn, 120).pdfSave(ref pdf);
            TPDFReport s = new TPDFReport(string.Empty, false);
            byte[] stamped = new byte[0];
            // pdfLoad reads the file at fn, writes MASOLAT onto its pages and returns the result
            // through ref, and the page count must stay the same.
            Assert.True(s.pdfLoad(ref stamped, fn, "MASOLAT"));
            using (PdfDocument e = PdfDocument.Open(pdf))
            using (PdfDocument d = PdfDocument.Open(stamped))
            {
                Assert.Equal(e.NumberOfPages, d.NumberOfPages);
                Assert.All(d.GetPages(), p => Assert.Contains("MASOLAT", p.Text));
            }
        }

        [Fact]
        public void RowHeightLeavesHiddenColumnsUnbrokenAndBreaksEveryLineToItsColumn()
        {
            TPDFReport r = new TPDFReport(string.Empty, false);
            r.Oldaltipus = 1;
            r.FoFejlecPrint();
            r.SorAlapraallit(1);
            r.Rows[1].oszlopokszama = 2;
            // Only column 1 gets a width, 5, so a 40-character word cannot fit on one of its
            // lines.
            r.Rows[1].szelesseg[1] = 5;
            // magas sets both cells and measures with the plain measure, so comparing two calls
            // isolates the effect of the hidden column's text.
            System.Func<string, string, double> magas = (rejtett, lathato) =>
            {
                r.Rows[1].adat[0] = rejtett;
                r.Rows[1].adat[1] = lathato;
                return r.TablazatSorMaxHeight(1);
            };
            string szo = new string('W', 40);

            // Column 0 has width 0 (hidden): its text adds no lines.
            Assert.Equal(magas("", "x"), magas("Rejtett szöveg", "x"));
            // A word wider than the column is broken whether or not it ends the paragraph (an
            // HTML cell is wrapped once).
            r.Rows[1].adat[0] = "";
            r.Rows[1].adat[1] = szo;
            double egyszo = r.TablazatSorMaxHeightHtml(1);
            r.Rows[1].adat[1] = szo + " " + szo;
            // If one word breaks into k lines, two words must give exactly 2k, so the last word of
            // the paragraph is broken like the first.
            Assert.Equal(2 * egyszo, r.TablazatSorMaxHeightHtml(1));
        }
    }
}
