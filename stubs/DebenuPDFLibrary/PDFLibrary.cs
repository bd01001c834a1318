// Stand-in for Debenu Quick PDF Library 10.14 (DLL edition, class DebenuPDFLibraryDLL1014.PDFLibrary),
// which is not served. Only the members kprint calls; the work is handed on to PDFsharp 6.2.4.
// Like the original: origin at the bottom left, units set by SetMeasurementUnits (1 = millimetres),
// font sizes in points, a new document has one page, ids start at 1. Licence: UnlockKey always
// answers 0 (not unlocked).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DebenuPDFLibraryDLL1014
{
    public class PDFLibrary
    {
        private readonly List<PdfDocument> docs = new List<PdfDocument>();
        private readonly List<byte[]> saved = new List<byte[]>();
        private readonly List<string> fontnames = new List<string>();
        private readonly List<XImage> images = new List<XImage>();
        private int docid, pageno = 1, fontid, imageid, align;
        private double unit = 1, textsize = 12, linewidth = 1;
        private XColor textcolor = XColors.Black, linecolor = XColors.Black, fillcolor = XColors.Black;
        private double alpha = 1;
        private XGraphics gfx;
        private XFont font;

        public PDFLibrary(string dllname)
        {
            DejaVuFontResolver.Install();
            NewDocument();
        }

        public bool LibraryLoaded() { return true; }

        /// <summary>No key is made or checked here: the library is never unlocked.</summary>
        public int UnlockKey(string key) { return 0; }

        /// <summary>0 points, 1 millimetres, 2 inches.</summary>
        public int SetMeasurementUnits(int units)
        {
            unit = units == 1 ? 72 / 25.4 : units == 2 ? 72 : 1;
            return 1;
        }

        public int CompressFonts(int compress)
        {
            Doc.Options.CompressContentStreams = compress != 0;
            return 1;
        }

        private PdfDocument Doc { get { return docs[docid - 1]; } }
        private PdfPage Page { get { return Doc.Pages[pageno - 1]; } }

        public int NewDocument()
        {
            var d = new PdfDocument();
            d.AddPage().Size = PageSize.A4;
            docs.Add(d);
            saved.Add(null);
            return SelectDocument(docs.Count) == 1 ? docs.Count : 0;
        }

        public int SelectedDocument() { return docid; }

        public int SelectDocument(int id)
        {
            if (id < 1 || id > docs.Count) return 0;
            EndGraphics();
            docid = id;
            pageno = Doc.PageCount;
            return 1;
        }

        public int LoadFromFile(string fname, string password)
        {
            try
            {
                var d = string.IsNullOrEmpty(password) ? PdfReader.Open(fname, PdfDocumentOpenMode.Modify)
                    : PdfReader.Open(fname, password, PdfDocumentOpenMode.Modify);
                docs.Add(d);
                saved.Add(null);
                SelectDocument(docs.Count);
                pageno = 1;
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>A name as "Tabloid_a3": the part after '_' gives the ISO size drawn.</summary>
        public int SetPageSize(string name)
        {
            PageSize ps;
            string n = name.Substring(name.LastIndexOf('_') + 1);
            if (!Enum.TryParse(n, true, out ps)) return 0;
            EndGraphics();
            Page.Size = ps;
            return 1;
        }

        /// <summary>Width and height of the current page in the measurement units.</summary>
        public int SetPageDimensions(double width, double height)
        {
            EndGraphics();
            Page.Width = XUnit.FromPoint(width * unit);
            Page.Height = XUnit.FromPoint(height * unit);
            return 1;
        }

        public double PageWidth() { return Page.Width.Point / unit; }
        public double PageHeight() { return Page.Height.Point / unit; }
        public int PageCount() { return Doc.PageCount; }

        public int NewPage()
        {
            EndGraphics();
            PdfPage p = Doc.AddPage();
            p.Width = Page.Width;
            p.Height = Page.Height;
            pageno = Doc.PageCount;
            return pageno;
        }

        public int SelectPage(int n)
        {
            if (n < 1 || n > Doc.PageCount) return 0;
            EndGraphics();
            pageno = n;
            return 1;
        }

        //===== fonts and text

        /// <summary>"Name" or "Name,Bold|Italic|BoldItalic"; the font is added and selected.</summary>
        public int AddTrueTypeFont(string name, int embed)
        {
            fontnames.Add(name);
            return SelectFont(fontnames.Count);
        }

        public int FontCount() { return fontnames.Count; }
        public int GetFontID(int index) { return index >= 1 && index <= fontnames.Count ? index : 0; }
        public string FontName() { return fontid > 0 ? fontnames[fontid - 1] : string.Empty; }

        public int SelectFont(int id)
        {
            if (id < 1 || id > fontnames.Count) return 0;
            fontid = id;
            font = null;
            return 1;
        }

        public int SetTextSize(double size) { textsize = size; font = null; return 1; }
        public int SetTextColor(double r, double g, double b) { textcolor = XColor.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255)); return 1; }

        /// <summary>0 left, 1 centre, 2 right.</summary>
        public int SetTextAlign(int a) { align = a; return 1; }

        /// <summary>Kept only: PDFsharp draws no extra character spacing.</summary>
        public int SetTextSpacing(double spacing) { return 1; }

        /// <summary>0 opaque … 100 invisible, for what is drawn after it.</summary>
        public int SetTransparency(int t) { alpha = (100 - Math.Max(0, Math.Min(100, t))) / 100.0; return 1; }

        private XFont Font
        {
            get
            {
                if (font == null)
                {
                    string[] f = (fontid > 0 ? fontnames[fontid - 1] : "Arial").Split(',');
                    string st = f.Length > 1 ? f[1].Trim().ToLowerInvariant() : "";
                    XFontStyleEx s = (st.Contains("bold") ? XFontStyleEx.Bold : 0) | (st.Contains("italic") ? XFontStyleEx.Italic : 0);
                    font = new XFont(f[0].Trim(), textsize, s);
                }
                return font;
            }
        }

        private XGraphics G
        {
            get
            {
                if (gfx == null) gfx = XGraphics.FromPdfPage(Page, XGraphicsPdfPageOptions.Append);
                return gfx;
            }
        }

        private void EndGraphics()
        {
            if (gfx != null) gfx.Dispose();
            gfx = null;
        }

        private double Y(double y) { return Page.Height.Point - y * unit; }
        private XBrush TextBrush { get { return new XSolidBrush(XColor.FromArgb((int)(alpha * 255), textcolor)); } }

        public double GetTextHeight() { return Font.GetHeight() / unit; }
        public double GetTextWidth(string s) { return G.MeasureString(s ?? "", Font).Width / unit; }

        /// <summary>Edge 2 is the top (ascent above the baseline), 4 the bottom (descent, negative).</summary>
        public double GetTextBound(int edge)
        {
            double em = textsize / Font.FontFamily.GetEmHeight(Font.Style);
            if (edge == 2) return Font.FontFamily.GetCellAscent(Font.Style) * em / unit;
            if (edge == 4) return -Font.FontFamily.GetCellDescent(Font.Style) * em / unit;
            return 0;
        }

        /// <summary>The baseline starts at (x, y); x is the left, centre or right end by SetTextAlign.</summary>
        public int DrawText(double x, double y, string s)
        {
            double w = align == 1 ? GetTextWidth(s) / 2 : align == 2 ? GetTextWidth(s) : 0;
            G.DrawString(s ?? "", Font, TextBrush, (x - w) * unit, Y(y), XStringFormats.BaseLineLeft);
            return 1;
        }

        public int DrawRotatedText(double x, double y, double angle, string s)
        {
            XGraphicsState st = G.Save();
            G.RotateAtTransform(-angle, new XPoint(x * unit, Y(y)));
            G.DrawString(s ?? "", Font, TextBrush, x * unit, Y(y), XStringFormats.BaseLineLeft);
            G.Restore(st);
            return 1;
        }

        /// <summary>The lines the text breaks into in a column of width w (CR LF between them).</summary>
        public string GetWrappedTextBreakString(double w, string delimiter, string s)
        {
            return string.Join("\r\n", Wrap(w, delimiter, s).ToArray());
        }

        public double GetWrappedTextHeight(double w, string s) { return Wrap(w, " ", s).Count * GetTextHeight(); }

        /// <summary>Wrapped lines drawn downwards from the top at y, aligned inside the column.</summary>
        public int DrawWrappedText(double x, double y, double w, string s)
        {
            double top = y - GetTextBound(2);
            foreach (string line in Wrap(w, " ", s))
            {
                DrawText(align == 1 ? x + w / 2 : align == 2 ? x + w : x, top, line);
                top -= GetTextHeight();
            }
            return 1;
        }

        /// <summary>HTML is drawn as its plain text (tags dropped, br as a line break).</summary>
        public int DrawHTMLTextBox(double left, double top, double width, double height, string s)
        {
            int a = align;
            align = 0;
            List<string> lines = Wrap(width, " ", Plain(s));
            for (int i = 0; i < lines.Count && (i + 1) * GetTextHeight() <= height; i++)
                DrawText(left, top - GetTextBound(2) - i * GetTextHeight(), lines[i]);
            align = a;
            return 1;
        }

        /// <summary>Wrapped text in the box whose top left corner is (left, top); options 1 middle, 2 top, 3 bottom (vertical).</summary>
        public int DrawTextBox(double left, double top, double width, double height, string s, int options)
        {
            double th = GetWrappedTextHeight(width, s);
            double t = options == 1 ? top - (height - th) / 2 : options == 3 ? top - height + th : top;
            return DrawWrappedText(left, t, width, s);
        }

        public double GetHTMLTextHeight(double width, string s) { return GetWrappedTextHeight(width, Plain(s)); }

        private static string Plain(string s)
        {
            s = Regex.Replace(s ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            return System.Net.WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", ""));
        }

        private List<string> Wrap(double w, string delimiter, string s)
        {
            var lines = new List<string>();
            foreach (string para in (s ?? "").Replace("\r\n", "\n").Split('\n'))
            {
                // A column of width 0 or less (a hidden one) leaves its text unbroken.
                if (w <= 0) { lines.Add(para); continue; }
                string line = null;
                foreach (string word in para.Split(new[] { delimiter }, StringSplitOptions.None))
                {
                    string t = line == null ? word : line + delimiter + word;
                    if (line == null || GetTextWidth(t) <= w) line = t;
                    else { lines.Add(line); line = word; }
                    // A word wider than the column is broken between characters.
                    while (line.Length > 1 && GetTextWidth(line) > w)
                    {
                        int n = line.Length - 1;
                        while (n > 1 && GetTextWidth(line.Substring(0, n)) > w) n--;
                        lines.Add(line.Substring(0, n));
                        line = line.Substring(n);
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        //===== lines, images, outlines

        public int SetLineColor(double r, double g, double b) { linecolor = XColor.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255)); return 1; }
        public int SetLineWidth(double w) { linewidth = w; return 1; }
        public int SetFillColor(double r, double g, double b) { fillcolor = XColor.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255)); return 1; }

        /// <summary>(left, top) is the top left corner; options 0 outline, 1 fill, 2 fill and outline.</summary>
        public int DrawBox(double left, double top, double width, double height, int options)
        {
            XPen pen = options == 1 ? null : new XPen(XColor.FromArgb((int)(alpha * 255), linecolor), linewidth * unit);
            XBrush brush = options == 0 ? null : new XSolidBrush(XColor.FromArgb((int)(alpha * 255), fillcolor));
            G.DrawRectangle(pen, brush, left * unit, Y(top), width * unit, height * unit);
            return 1;
        }

        public int DrawLine(double x1, double y1, double x2, double y2)
        {
            G.DrawLine(new XPen(XColor.FromArgb((int)(alpha * 255), linecolor), linewidth * unit), x1 * unit, Y(y1), x2 * unit, Y(y2));
            return 1;
        }

        // EAN-13 module patterns: L (odd) codes of the digits; G is L reversed and inverted,
        // R is L inverted. The first digit picks the L/G order of the left half.
        private static readonly string[] EanL = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
        private static readonly string[] EanParity = { "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL" };

        /// <summary>The 95 modules (1 = bar) of a 13-digit EAN-13 code.</summary>
        private static string Ean13Modules(string d)
        {
            var m = new StringBuilder("101");
            for (int i = 1; i <= 12; i++)
            {
                string l = EanL[d[i] - '0'];
                string inv = l.Replace('0', 'x').Replace('1', '0').Replace('x', '1');
                if (i == 7) m.Append("01010");
                m.Append(i > 6 ? inv : EanParity[d[0] - '0'][i - 1] == 'L' ? l : new string(inv.Reverse().ToArray()));
            }
            return m.Append("101").ToString();
        }

        /// <summary>
        /// (left, top) is the top left corner; barcode 2 is EAN-13 (13 digits), drawn as filled
        /// bars over the width in the line colour. Other barcode types are not drawn (0).
        /// </summary>
        public int DrawBarcode(double left, double top, double width, double height, string text, int barcode, int options)
        {
            if (barcode != 2 || text == null || text.Length != 13 || !text.All(char.IsDigit)) return 0;
            string m = Ean13Modules(text);
            double w = width / m.Length;
            XBrush brush = new XSolidBrush(XColor.FromArgb((int)(alpha * 255), linecolor));
            for (int i = 0; i < m.Length; i++)
            {
                if (m[i] != '1') continue;
                int n = 1;
                while (i + n < m.Length && m[i + n] == '1') n++;
                G.DrawRectangle(brush, (left + i * w) * unit, Y(top), n * w * unit, height * unit);
                i += n - 1;
            }
            return 1;
        }

        public int AddImageFromFile(string fname, int options)
        {
            try
            {
                images.Add(XImage.FromFile(fname));
            }
            catch (Exception)
            {
                return 0;
            }
            imageid = images.Count;
            return imageid;
        }

        public int SelectImage(int id)
        {
            if (id < 1 || id > images.Count) return 0;
            imageid = id;
            return 1;
        }

        /// <summary>(left, top) is the top left corner of the image.</summary>
        public int DrawImage(double left, double top, double width, double height)
        {
            if (imageid == 0) return 0;
            G.DrawImage(images[imageid - 1], left * unit, Y(top), width * unit, height * unit);
            return 1;
        }

        public int NewOutline(int parent, string title, int page, double position)
        {
            if (page < 1 || page > Doc.PageCount) return 0;
            PdfOutline o = Doc.Outlines.Add(title, Doc.Pages[page - 1]);
            o.PageDestinationType = PdfPageDestinationType.FitH;
            o.Top = position * unit;
            return Doc.Outlines.Count;
        }

        public int EmbedFile(string title, string fname, string mimetype)
        {
            if (!File.Exists(fname)) return 0;
            Doc.AddEmbeddedFile(title, fname);
            return 1;
        }

        //===== security, open action, saving

        /// <summary>Each argument 1 allows: print, copy, change, annotate, fill forms, copy for access, assemble, full quality print.</summary>
        public int EncodePermissions(int print, int copy, int change, int annotate, int forms, int access, int assemble, int printfull)
        {
            int[] p = { print, copy, change, annotate, forms, access, assemble, printfull };
            int r = 0;
            for (int i = 0; i < p.Length; i++) if (p[i] != 0) r |= 1 << i;
            return r;
        }

        public int Encrypt(string owner, string user, int strength, int permissions)
        {
            var s = Doc.SecuritySettings;
            s.OwnerPassword = owner ?? "";
            s.UserPassword = user ?? "";
            s.PermitPrint = (permissions & 1) != 0;
            s.PermitExtractContent = (permissions & 2) != 0;
            s.PermitModifyDocument = (permissions & 4) != 0;
            s.PermitAnnotations = (permissions & 8) != 0;
            s.PermitFormsFill = (permissions & 16) != 0;
            s.PermitAssembleDocument = (permissions & 64) != 0;
            s.PermitFullQualityPrint = (permissions & 128) != 0;
            if (strength == 0) Doc.SecurityHandler.SetEncryptionToV1(); else Doc.SecurityHandler.SetEncryptionToV2With128Bits();
            return 1;
        }

        /// <summary>"PrintDialog" makes the viewer print when the document opens.</summary>
        public int SetOpenActionMenu(string menu)
        {
            if (menu != "PrintDialog") return 0;
            var a = new PdfDictionary(Doc);
            a.Elements.SetName("/S", "/Named");
            a.Elements.SetName("/N", "/Print");
            Doc.Internals.Catalog.Elements["/OpenAction"] = a;
            return 1;
        }

        /// <summary>PDFsharp saves a document once, so the bytes are kept for the next save.</summary>
        public byte[] SaveToString()
        {
            if (saved[docid - 1] == null)
            {
                EndGraphics();
                var ms = new MemoryStream();
                Doc.Save(ms, false);
                saved[docid - 1] = ms.ToArray();
            }
            return saved[docid - 1];
        }

        public int SaveToFile(string fname)
        {
            try
            {
                File.WriteAllBytes(fname, SaveToString());
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
