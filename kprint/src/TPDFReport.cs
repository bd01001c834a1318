/*
 * Builds paginated tabular reports as PDF through a native PDF library object, keeping a vertical
 * write position, Pos, that starts at the top margin line and moves down as rows, rules and
 * spacing are emitted. Callers fill a row definition (the internal rf for ts 0, otherwise one of
 * Rows) and call a row method. TablazatSorRajzol measures the row, breaks to a new page when the
 * row would cross the bottom margin, draws it and moves Pos. The Direkt variants draw at Pos and
 * leave moving Pos to the caller, after a sizing call such as TablazatSorMaxHeight has filled the
 * cell widths. When XML output is on, rules, images, copy labels and direct-drawn cells are also
 * recorded under the current page element, with coordinates divided by MmToPoints. After all
 * content, Veglegesit revisits every page for page numbers, rules and footer text, BizVeglegesit
 * stamps copy labels on a page range, and pdfSave produces the bytes, the file and the XML.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Xml;
using kalmarcs;


namespace kprint
{
    /// <summary>
    /// Holds one report's drawing state: the library object, margins, the write position, page
    /// counters, the shared font descriptor mf and the row definitions. Every drawing method reads
    /// and updates these fields, so all calls on one instance act on one shared state.
    /// </summary>
    public class TPDFReport
    {

        //==============================================
        //Peldanyvaltozok
        //===============================================

        public double MmToPoints; // milimeter aranyszam
        public string felsokep, alsokep, imageurl;
        /// <summary>
        /// Page type, kept at 0 or 1 by the Oldaltipus setter; it also picks the minimum that each
        /// margin setter enforces.
        /// </summary>
        private int Foldaltip;  //Also margok
        private int FFonttip; //Betutipus
        private bool FOldalszamkell; //Kell-e oldalszam
        private double felsom; //PDF oldalon felso margo alapertelmezett erteke
        private double alsom; //PDF oldalon also margo alapertelmezett erteke
        private double jobbm; //PDF oldalon jobb margo alapertelmezett erteke
        private double balm; //PDF oldalon bal margo alapertelmezett erteke
        /// <summary>
        /// Decreases as content is written: it starts at PageHeight - felsom, and the row methods
        /// compare it against alsom to decide whether a row still fits on the page.
        /// </summary>
        private double Pos; //PDF oldalon az aktualis aktualis iras belepesi pont
        private double pw; //PDF oldalon nyomtathato terulet szelessege
        private double ph; //PDF oldalon nyomtathato terulet magassaga
        /// <summary>
        /// Counter read only by OldalszamRajzol for the printed page number; it starts at 1 and
        /// rises each time a number is drawn, so Veglegesit's single pass labels the pages 1, 2, 3
        /// in order.
        /// </summary>
        private int oldal; //Az aktualis oldal szama, ami kerul a lapra
        /// <summary>
        /// Raised by Ujoldal together with outoldal and exposed read-only through
        /// AktualisOldalszam.
        /// </summary>
        private int aoldal; //Az aktualis oldal szama, ami kerul a lapra, ez vegleges ertelmu
        /// <summary>
        /// Shared font descriptor: the Fonttipus setter resets it to the family default and
        /// CellaFontSelect overwrites its size and style per cell, so after any row call it holds
        /// the last cell's font.
        /// </summary>
        private TMFont mf; //osszetevos font
        /// <summary>
        /// Internal row definition chosen whenever a row method receives ts 0; FoFejlecPrint builds
        /// its title lines in it.
        /// </summary>
        private TPdfRowDef rf;
        /// <summary>
        /// Page number written to each XML page's pagenr and used as the target page of outline
        /// entries; it starts at 1 and grows in Ujoldal.
        /// </summary>
        private int outoldal;

        /// <summary>
        /// When true, the drawing methods with an XML branch also append elements to xmlpage, and
        /// pdfSave writes doc next to the PDF.
        /// </summary>
        public bool XmlEnabled;
        public ArrayList XmlEntries;
        /// <summary>
        /// doc holds the XML mirror; root is its list element, and xmlpage is the page element that
        /// new line, image and text elements go into, replaced on each XmlPageAdd.
        /// </summary>
        public System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        public System.Xml.XmlNode root;
        public System.Xml.XmlNode xmlpage;

        //==============================================
        //Publikus valtozok
        //===============================================

        public bool autoprint;
        /// <summary>
        /// When true, pdfSave encrypts the output before producing bytes or a file.
        /// </summary>
        public bool encrypt;
        /// <summary>
        /// When true, pdfSave also writes the PDF to fname, deleting an existing file of that name
        /// first.
        /// </summary>
        public bool kellsave;
        /// <summary>
        /// Library wrapper created in the constructor; nearly every member calls it, so it must
        /// have loaded before any property setter or drawing method is used.
        /// </summary>
        public DebenuPDFLibraryDLL1014.PDFLibrary PDF = null;
        public string fname;  //file nev will saved pdf
        public int Oldalszampos;    //Oldal felul: 0:balra, 1:jobbra, 2:kozepre, Oldal alul: 3:balra, 4:jobbra, 5:kozepre
        /// <summary>
        /// Row definitions addressed by ts; in the row methods here ts 0 selects rf, so Rows[0] is
        /// not reached through ts.
        /// </summary>
        public TPdfRowDef[] Rows;
        public TFoFejlecDef FoFejlec;
        /// <summary>
        /// Row index and column index whose non-empty body text TablazatSorRajzol turns into a
        /// bookmark entry; with both at 0, the first column of the rf row qualifies.
        /// </summary>
        public int OutLineRowSorszam;
        public int OutLineColSorszam;

        public string cegnev, PRGNEV, PRGVER, RegisteredUser;
        /// <summary>
        /// Set to true by the constructor when the library does not load; in that case no document,
        /// font, row object or XML root is created.
        /// </summary>
        public bool error;


        //===============================================
        //Publikus metodusok
        //===============================================
        public int Oldaltipus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.Foldaltip;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Only 0 and 1 are accepted; any other value falls back to 0, so 7 gives the first
                // page setup.
                if ((value >= 0) && (value <= 1))
                    this.Foldaltip = value;
                else
                    this.Foldaltip = 0;

                // Each page type sets its page size and fixed margins. With MmToPoints about
                // 2.8346, type 0 gives 42.52 top and bottom and 28.35 left and right, and type 1
                // gives 28.35 top and bottom and 38.27 left and right.
                if (this.Foldaltip == 0)
                {
                    PDF.SetPageSize("Tabloid_a3");
                    this.felsom = 15 * MmToPoints;
                    this.alsom = 15 * MmToPoints;
                    this.jobbm = 10 * MmToPoints;
                    this.balm = 10 * MmToPoints;
                }
                else
                {
                    PDF.SetPageSize("Letter_a4");
                    this.felsom = 10 * MmToPoints;
                    this.alsom = 10 * MmToPoints;
                    this.jobbm = 13.5 * MmToPoints;
                    this.balm = 13.5 * MmToPoints;
                }
                // Printable width, printable height and the write position are all recomputed from
                // the new page size, so setting this property also moves Pos back to the top
                // margin line.
                this.pw = PDF.PageWidth() - this.jobbm - this.balm;
                this.ph = PDF.PageHeight() - this.felsom - this.alsom;
                this.Pos = PDF.PageHeight() - this.felsom;
            }
        }

        public int Fonttipus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.FFonttip;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Values outside 0 to 3 fall back to 0, the first family in the switch below.
                if ((value >= 0) && (value <= 3))
                    this.FFonttip = value;
                else
                    this.FFonttip = 0;

                // mf must already exist here; the constructor creates it before its first
                // Fonttipus assignment.
                switch (this.FFonttip)	//Font valtas
                {
                    case 0:				//Courier
                        mf.Font_nev = "Courier New";
                        break;
                    case 1:
                        mf.Font_nev = "Arial";
                        break;
                    case 2:
                        mf.Font_nev = "Tahoma";
                        break;
                    case 3:
                        mf.Font_nev = "Times New Roman";
                        break;
                }

                // The descriptor is reset to 8 points, black and regular before selection, so any
                // size or style left over from an earlier cell is dropped.
                mf.Font_meret = 8;	//Alapertelmezett
                mf.Font_color = System.Drawing.Color.Black;
                mf.Font_stilus = 0;
                this.FontSelect(mf);	//Lehet 1 sor megis eleg sok helyen a program general...
            }
        }

        public bool Oldalszamkell
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.FOldalszamkell;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Read by OldalszamRajzol; when false, no page number is drawn, but that method
                // still reselects its 8-point black font.
                this.FOldalszamkell = value;
            }
        }

        public int AktualisOldalszam
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Value of aoldal, which Ujoldal raises by one for each new page.
                return this.aoldal;
            }
        }

        public double Felsomargo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.felsom;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // The new top margin cannot fall below the page type's fixed minimum. With type 0,
                // a value of 20 becomes 42.52 because 15 mm is about 42.52, while 60 stays 60.
                if (this.Foldaltip == 0)
                    this.felsom = Math.Max(15 * MmToPoints, value);
                else
                    this.felsom = Math.Max(10 * MmToPoints, value);

                // pw and ph follow the new margin, but Pos keeps its value, so a new top margin
                // takes effect at the next Ujoldal or Oldaltipus assignment.
                this.pw = PDF.PageWidth() - this.jobbm - this.balm;
                this.ph = PDF.PageHeight() - this.felsom - this.alsom;
            }
        }

        public double Alsomargo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.alsom;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Same floor rule as Felsomargo: at least 15 mm for page type 0 and 10 mm for type
                // 1, both scaled by MmToPoints.
                if (this.Foldaltip == 0)
                    this.alsom = Math.Max(15 * MmToPoints, value);
                else
                    this.alsom = Math.Max(10 * MmToPoints, value);

                this.pw = PDF.PageWidth() - this.jobbm - this.balm;
                this.ph = PDF.PageHeight() - this.felsom - this.alsom;
            }
        }

        public double Balmargo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.balm;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // The left margin floor is 10 mm for type 0 and 13.5 mm for type 1, so Balmargo =
                // 10 on type 0 ends up as 28.35.
                if (this.Foldaltip == 0)
                    this.balm = Math.Max(10 * MmToPoints, value);
                else
                    this.balm = Math.Max(13.5 * MmToPoints, value);

                this.pw = PDF.PageWidth() - this.jobbm - this.balm;
                this.ph = PDF.PageHeight() - this.felsom - this.alsom;
            }
        }

        public double Jobbmargo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.jobbm;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Same floor as the left margin: 10 mm for type 0 and 13.5 mm for type 1, scaled
                // by MmToPoints.
                if (this.Foldaltip == 0)
                    this.jobbm = Math.Max(10 * MmToPoints, value);
                else
                    this.jobbm = Math.Max(13.5 * MmToPoints, value);

                this.pw = PDF.PageWidth() - this.jobbm - this.balm;
                this.ph = PDF.PageHeight() - this.felsom - this.alsom;
            }
        }

        /// <summary>
        /// Direct access to the write position. Callers of the Direkt row methods move it
        /// themselves, because those methods draw at Pos without changing it.
        /// </summary>
        public double Position
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.Pos;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.Pos = value;
            }
        }



        //*******************************************************************
        public double Lapteteje
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The top margin line in page coordinates, the same value Ujoldal assigns to Pos.
                return PDF.PageHeight() - this.felsom;
            }
        }

        public double Lapalja
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The bottom margin, which is also the lowest value Pos may reach before
                // TablazatSorRajzol starts a new page.
                return this.alsom;
            }
        }

        public double PageRightEdge
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // x of the right margin line: the page width minus jobbm.
                return PDF.PageWidth() - this.jobbm;
            }
        }

        public double Lapbalszel
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.balm;
            }
        }

        //===============================================
        //Konstruktorok
        //===============================================



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TPDFReport(string dllname, bool xmlk)
        {
            // MmToPoints is 72 / 25.4, about 2.8346. Margins are given as millimetres times this
            // factor, and XML coordinates are divided by it, so 42.52 on the page becomes 15.00 in
            // the XML.
            MmToPoints = 72.0d / 25.4d; //milimeter aranyszam
            // Every field gets a default before the library is loaded, so a failed load still
            // leaves known values. Margins stay 0 here until Oldaltipus or a margin property is
            // assigned.
            felsokep = string.Empty;
            alsokep = string.Empty;
            imageurl = string.Empty;
            Foldaltip = 0;
            FFonttip = 0;
            FOldalszamkell = true;
            felsom = 0;
            alsom = 0;
            jobbm = 0;
            balm = 0;
            Pos = 0;
            pw = 0;
            ph = 0;
            oldal = 0;
            aoldal = 0;
            mf = null;
            rf = null;
            outoldal = 0;

            this.XmlEnabled = false;
            this.XmlEntries = null;
            doc = new System.Xml.XmlDocument();
            autoprint = false;
            encrypt = false;
            kellsave = false;
            PDF = null;
            fname = string.Empty;
            Oldalszampos = 0;
            Rows = new TPdfRowDef[10];
            FoFejlec = null;
            OutLineRowSorszam = 0;
            OutLineColSorszam = 0;
            cegnev = string.Empty;
            PRGNEV = string.Empty;
            PRGVER = string.Empty;
            RegisteredUser = string.Empty;
            error = false;


            // xmlk switches the XML mirror on; dllname is handed to the library wrapper so it can
            // load.
            this.XmlEnabled = xmlk;
            PDF = new DebenuPDFLibraryDLL1014.PDFLibrary(dllname);
            // Everything below needs the loaded library; on failure, only error is set.
            if (PDF.LibraryLoaded())
            {

				//8-as megnyitasi kulcs, ez nem alapertelmezett
				int nRes = PDF.UnlockKey("YOUR-PDF-LIBRARY-LICENSE-KEY");

                // Measurement units and font compression are set once for the whole document,
                // before NewDocument is called.
                PDF.SetMeasurementUnits(1);

                PDF.CompressFonts(1);

                PDF.NewDocument();
                // cegnev and RegisteredUser are still empty at this point; FoFejlecPrint copies
                // their current values into FoFejlec later.
                FoFejlec = new TFoFejlecDef(cegnev, RegisteredUser);
                // felsom is still 0 here, so Pos starts at the full page height until Oldaltipus
                // is assigned.
                this.Pos = PDF.PageHeight() - this.felsom; //Ha mar letezik oldal, akkor a poziciot cserelni kell
                oldal = 1;
                aoldal = 1;
                // Default output path: the executable's directory joined with a fixed file name.
                // Callers can overwrite fname before calling pdfSave.
                fname = System.IO.Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]) + "/" + "riportpdf01.pdf";
                mf = new TMFont();

                int i;
                // All ten slots get a row object, so any Rows entry can be filled without a null
                // check.
                for (i = 0; i < 10; i++)
                {
                    Rows[i] = new TPdfRowDef();
                }

                // Needs the mf created above; selects 8-point Arial as the starting font.
                Fonttipus = 1;
                rf = new TPdfRowDef();
                OutLineRowSorszam = 0;
                OutLineColSorszam = 0;
                outoldal = 1;

                // The XML mirror gets a declaration, a list root carrying an xmlns attribute and a
                // first page element numbered 1, so xmlpage is valid before any drawing.
                this.XmlEntries = new System.Collections.ArrayList();
                System.Xml.XmlNode node = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(node);
                root = doc.CreateElement("list");
                System.Xml.XmlAttribute att = doc.CreateAttribute("xmlns");
                att.Value = "fib:fibXMLItemList";
                root.Attributes.Append(att);
                doc.AppendChild(root);
                XmlPageAdd(aoldal);
            }
            else
                this.error = true;
        }


        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void XmlPageAdd(int old)
        {
            // Creates a page element numbered by old, appends it to root and makes it the target
            // of later XML drawing. root must exist, which the constructor ensures only after a
            // successful load.
            this.xmlpage = doc.CreateElement("page");
            System.Xml.XmlAttribute xmlpageatt = doc.CreateAttribute("pagenr");
            xmlpageatt.Value = old.ToString();
            xmlpage.Attributes.Append(xmlpageatt);
            root.AppendChild(xmlpage);
        }


        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool pdfSave(ref byte[] pdfstr)
        {
            bool pdfSave = true;

            // The document opens without a password; a random owner password keeps the
            // print-only permissions from being lifted.
            if (encrypt)
            {
                //csak nyomtatas engedelyezett
                int nRes = PDF.EncodePermissions(1, 0, 0, 0, 0, 0, 0, 1);
                PDF.Encrypt(Guid.NewGuid().ToString("N"), "", 1, nRes);
            }

            // Sets the document's open action to the print dialog.
            if (this.autoprint)
                PDF.SetOpenActionMenu("PrintDialog");

            //save the PDF to memory.
            if (pdfstr.Length > 1)
                pdfstr = PDF.SaveToString();

            // pdfstr must not be null. It is refilled from the library only when the caller passed
            // an array longer than one byte, so a one-byte array is kept and still counts as
            // success, while an empty array gives false.
            pdfSave = (pdfstr.Length != 0);

            //save the PDF to file
            if (kellsave)
            {
                // Any existing file is deleted first, and the result is ANDed with the library's
                // save status, which is 1 on success.
                if (File.Exists(fname))
                {
                    File.Delete(fname);
                }
                pdfSave &= (PDF.SaveToFile(fname) == 1);
            }

            if (this.XmlEnabled)
            {
                // The XML is saved beside the PDF with the extension swapped, so report.pdf gives
                // report.xml.
                string xwinfname = fname.Replace(System.IO.Path.GetExtension(fname), ".xml");
                doc.Save(xwinfname);
            }
            return pdfSave;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool pdfLoad(ref byte[] pdfstr, string fname, string szoveg)
        {
            bool pdfload = true;
            // Switches the current font to the first family at 8 points before the file is loaded.
            Fonttipus = 0;


            string winfname = fname.Replace(System.IO.Path.GetExtension(fname), ".xml");
            MemoryStream msXml = new MemoryStream();
            Int32 Length = Convert.ToInt32(msXml.Length + 1);
            byte[] barr = new byte[Length + 1];
            barr = msXml.GetBuffer();
            // File.ReadAllBytes throws when fname does not exist, so a missing file ends in an
            // exception rather than a false return.
            barr = File.ReadAllBytes(fname);


            // LoadFromFile returns 1 on success; the loaded document is then selected so that the
            // page calls below act on it.
            if (PDF.LoadFromFile(fname, null) == 1)
            {
                int doc = PDF.SelectedDocument();
                PDF.SelectDocument(doc);
                int c = PDF.PageCount();

                // These assignments go through the margin setters, so each value is raised to the
                // page type's floor. With type 0, the 15 for the top becomes 42.52, and the pw and
                // ph used by the watermark follow.
                Felsomargo = 15;
                Alsomargo = 15;
                Balmargo = 10;
                Jobbmargo = 10;

                for (int i = 0; i < c; i++)
                {
                    // The library numbers pages from 1, hence i + 1.
                    if (PDF.SelectPage(i + 1) == 1) // Check that we found a page with the correct number/
                    {
                        PDF.SetTransparency(50);//50% alaptranszparencia

                        // Each page gets the diagonal text szoveg at half transparency;
                        // LapkozepereszovegRajzol sets transparency back to 0 after drawing.
                        LapkozepereszovegRajzol(szoveg);
                    }
                }

                if (autoprint)
                    PDF.SetOpenActionMenu("PrintDialog");

                // Only the in-memory bytes are returned; the loaded file is not written back here.
                pdfstr = PDF.SaveToString();
            }
            else
            {
                // A failed load returns false and leaves pdfstr unchanged.
                pdfload = false;
            }
            return pdfload;

        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FontSelect_IntToStyleString(int iStyle)
        {
            // Maps the style code to the suffix the library font name needs: 1 gives Italic, 2
            // Bold and 3 BoldItalic, while 0 and any other value give an empty string.
            string res = String.Empty;
            if (iStyle == 0) { res = ""; } // do nothing
            if (iStyle == 2) { res = "Bold"; } // fontstyle.bold
            if (iStyle == 1) { res = "Italic"; } // fontstyle.italic
            if (iStyle == 3) { res = "BoldItalic"; } // fontstyle.bolditalic
            return res;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FontSelect(TMFont f)
        {
            int d, ic;
            string fontname;
            // The library font name is the family plus a comma and the style suffix, so Arial with
            // style 2 becomes Arial,Bold; style 0 uses the bare family name.
            string style = FontSelect_IntToStyleString(f.Font_stilus); //Ez allitja ossze a stilus(ok)at


            if (f.Font_stilus != 0)
                fontname = f.Font_nev.Trim() + "," + FontSelect_IntToStyleString(f.Font_stilus);
            else
                fontname = f.Font_nev.Trim();


            // Loaded fonts are searched by name, ignoring case, before a new one is added. With a
            // FontCount of 0 or 1, the search is skipped and the font is added directly.
            ic = PDF.FontCount();
            bool lep;
            if (ic > 1)
            {   //Van-e mar fontkeszlet
                lep = false;
                for (int i = 1; i <= ic; i++)
                {	//All-e mar rendelkezesre, lassu funkcio, csak paranoia miatt hasznalom...
                    PDF.SelectFont(PDF.GetFontID(i));
                    if (PDF.FontName().ToUpper() == fontname.ToUpper())
                    {
                        PDF.SelectFont(PDF.GetFontID(i));
                        lep = true;
                        i = ic;	//Hatha sikerul megtalálni, ne menjen tovabb
                    }
                }
                // No loaded font matched, so the requested font is added and font compression is
                // switched on again.
                if (!lep)
                {
                    PDF.AddTrueTypeFont(fontname, 0);
                    PDF.CompressFonts(1);
                }
            }
            else
            {
                PDF.AddTrueTypeFont(fontname, 0);
                PDF.CompressFonts(1);
            }

            PDF.SetTextSize(f.Font_meret);

            // Colour channels are converted from the 0 to 255 range to the 0 to 1 range the
            // library takes, so an R of 40 becomes about 0.157.
            double red = Convert.ToDouble(f.Font_color.R) / 255;
            double green = Convert.ToDouble(f.Font_color.G) / 255;
            double blue = Convert.ToDouble(f.Font_color.B) / 255;
            PDF.SetTextColor(red, green, blue);
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FontSelect(int Font_stilus, string Font_nev, int Font_meret)
        {

            // Same lookup as the descriptor version, but the colour is always black and nothing is
            // stored in mf.
            int d, ic;
            string fontname;
            string style = FontSelect_IntToStyleString(Font_stilus);	//Ez allitja ossze a stilus(ok)at

            if (Font_stilus != 0)
                fontname = Font_nev.Trim() + "," + FontSelect_IntToStyleString(Font_stilus);
            else
                fontname = Font_nev.Trim();


            ic = PDF.FontCount();
            bool lep;
            if (ic > 1)
            {   //Van-e mar fontkeszlet
                lep = false;
                for (int i = 1; i <= ic; i++)
                {	//All-e mar rendelkezesre, lassu funkcio, csak paranoia miatt hasznalom...
                    PDF.SelectFont(PDF.GetFontID(i));
                    if (PDF.FontName().ToUpper() == fontname.ToUpper())
                    {
                        PDF.SelectFont(PDF.GetFontID(i));
                        lep = true;
                        i = ic;	//Hatha sikerul megtalálni, ne menjen tovabb
                    }
                }
                if (!lep)
                {
                    PDF.AddTrueTypeFont(fontname, 0);
                    PDF.CompressFonts(1);
                }
            }
            else
            {
                PDF.AddTrueTypeFont(fontname, 0);
                PDF.CompressFonts(1);
            }

            PDF.SetTextSize(Font_meret);
            double red = Convert.ToDouble(Color.Black.R) / 255;
            double green = Convert.ToDouble(Color.Black.G) / 255;
            double blue = Convert.ToDouble(Color.Black.B) / 255;
            PDF.SetTextColor(red, green, blue);

        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OldalszamRajzol()
        {
            // The page number is drawn in 8-point black regular text; no family name is set on
            // logomf here.
            TMFont logomf = new TMFont();
            logomf.Font_meret = 8;	//Alapertelmezett
            logomf.Font_color = System.Drawing.Color.Black;
            logomf.Font_stilus = 0;
            FontSelect(logomf);	//Lehet 1 sor megis eleg sok helyen a program general...

            if (FOldalszamkell)
            {

                // The text is the running counter over the total page count, so on a three-page
                // document the pages read 1/3, 2/3 and 3/3 when Veglegesit visits them in order.
                // oldal is never reset in this class after the constructor.
                string oldalszam = oldal.ToString() + "/" + PDF.PageCount().ToString() + ". oldal";

                oldal++;
                double sor;
                // Positions 0 to 2 put the number one text height above the top margin line;
                // positions 3 to 5 put it on the bottom margin line.
                if (Oldalszampos < 3)
                {
                    sor = PDF.PageHeight();
                    sor -= felsom;
                    sor += PDF.GetTextHeight();
                }
                else
                {
                    sor = alsom;
                }
                // Left alignment starts at balm, right alignment ends at balm + pw, and centre
                // alignment sits at balm + pw/2. A position outside 0 to 5 draws nothing but still
                // advances oldal.
                switch (Oldalszampos)
                {
                    case 0:
                        PDF.SetTextAlign(0); //left
                        PDF.DrawText(balm, sor, oldalszam);
                        break;
                    case 1:
                        PDF.SetTextAlign(2); //right
                        PDF.DrawText(pw + balm, sor, oldalszam);
                        break;
                    case 2:
                        PDF.SetTextAlign(1); //center
                        PDF.DrawText(balm + (pw / 2), sor, oldalszam);
                        break;
                    case 3:
                        PDF.SetTextAlign(0); //left
                        PDF.DrawText(balm, sor, oldalszam);
                        break;
                    case 4:
                        PDF.SetTextAlign(2); //right
                        PDF.DrawText(pw + balm, sor, oldalszam);
                        break;
                    case 5:
                        PDF.SetTextAlign(1); //center
                        PDF.DrawText(balm + (pw / 2), sor, oldalszam);
                        break;
                }//switch//
            }//if
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Ujoldal()
        {
            // Adds a page, puts Pos back at the top margin line, raises both page counters and
            // gives the XML mirror a matching page element, so later XML entries are grouped under
            // the new page number.
            PDF.NewPage();
            Pos = PDF.PageHeight() - felsom; //Ha mar letezik oldal, akkor a poziciot cserelni kell

            this.outoldal += 1;

            aoldal += 1;

            XmlPageAdd(this.outoldal);
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CellaFontSelect(bool fejlec, TPdfRowDef Se, int i)
        {
            // Assigning Fonttipus to itself runs the setter, which resets mf to the family default
            // at 8 points, black and regular before the header size and style are applied.
            if (fejlec)
            {
                Fonttipus = FFonttip;
                mf.Font_meret = Se.fejfontsize;
                mf.Font_stilus = Se.fejfontstyle;
                FontSelect(mf);
                // A per-cell header override applies when its size is non-zero or its style is 0
                // to 3; -1, which SorAlapraallit sets, means no style override. With a row size of
                // 8 and a cfejfontsize[i] of 12, the cell is drawn at 12 points in the row's
                // style.
                if ((Se.cfejfontsize[i] != 0) || ((Se.cfejfontsstyle[i] >= 0) && (Se.cfejfontsstyle[i] <= 3)))
                {
                    if (Se.cfejfontsize[i] != 0)
                    {
                        mf.Font_meret = Se.cfejfontsize[i];
                    }
                    if ((Se.cfejfontsstyle[i] >= 0) && (Se.cfejfontsstyle[i] <= 3))
                    {
                        mf.Font_stilus = Se.cfejfontsstyle[i];
                    }
                    FontSelect(mf);
                }
            }
            else
            {
                // Body cells skip the family reset, so mf keeps the name and colour it already
                // holds and only its size and style change.
                mf.Font_meret = Se.fontsize;
                mf.Font_stilus = Se.fontstyle;
                FontSelect(mf);
                if ((Se.cfontsize[i] != 0) || ((Se.cfontsstyle[i] >= 0) && (Se.cfontsstyle[i] <= 3)))
                {
                    if (Se.cfontsize[i] != 0)
                    {
                        mf.Font_meret = Se.cfontsize[i];
                    }
                    if ((Se.cfontsstyle[i] >= 0) && (Se.cfontsstyle[i] <= 3))
                    {
                        mf.Font_stilus = Se.cfontsstyle[i];
                    }
                    FontSelect(mf);
                }
            }
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TablazatSorRajzol(int ts, bool f)
        {

            TPdfRowDef Se;
            int i;

            string h;
            double ebal;
            double FejHeight;
            double IncHeigh;

            // Works on a local copy of Pos; the field is updated only after a header or body has
            // been drawn.
            double sor = this.Pos;
            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];


            // Table width is the printable width less the row's own left margin, scaled by
            // tablaszelesseg percent. A printable width of 500, a balmargo of 20 and a
            // tablaszelesseg of 50 give 240.
            Se.tsz = (PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg / 100;

            IncHeigh = 0;
            FejHeight = 0;


            // With f set, the tallest wrapped header cell is measured first, so the page-break
            // test below covers header and body together.
            if (f)
            {   //fejlec
                for (i = 0; i < Se.oszlopokszama; i++)
                {
                    // Each column takes szelesseg[i] percent of the table width, less 0.5 for the
                    // gap that ebal adds between cells, so 25 percent of 500 gives 124.5.
                    Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
                    if (i < Se.oszlopokszama)
                        Se.sz[i] = Se.sz[i] - 0.5;
                    h = Se.fejlecadat[i];

                    PDF.SetTextAlign(Se.igazitas[i]);

                    CellaFontSelect(true, Se, i);

                    h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                    FejHeight = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i], h), FejHeight);
                }
            }



            //==========================
            //Miutan felsoroltuk, hogy mekkorak legyenek a cellak, esetleg meg kozuluk soremelest szamolgatunk

            for (i = 0; i < Se.oszlopokszama; i++)
            {
                // Body cells are measured in their own fonts, since CellaFontSelect can give each
                // cell a different size; IncHeigh ends as the height of the tallest wrapped cell.
                Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
                if (i < Se.oszlopokszama)
                    Se.sz[i] = Se.sz[i] - 0.5;
                h = Se.adat[i];

                PDF.SetTextAlign(Se.igazitas[i]);

                CellaFontSelect(false, Se, i);

                h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                IncHeigh = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i], h), IncHeigh);
            }


            // When header plus body would cross the bottom margin, the page break happens before
            // anything is drawn. At Pos 60 with alsom 42.52, a body 12 high and a header 10 high
            // leave 38, so the row moves to the next page.
            if ((sor - IncHeigh - FejHeight) < this.alsom)
            {
                Ujoldal();
                // mf is selected again after the page change, before the repeated header is
                // measured.
                FontSelect(this.mf);
                sor = Pos; //Ha mar letezik oldal, akkor a poziciot cserelni kell
     
                // The header is repeated on the new page when the row asks for it with
                // fejlecujoldalon, or when this call draws a header anyway.
                if (Se.fejlecujoldalon || f)
                {

                    ebal = Se.balmargo + this.balm;
                    for (i = 0; i < Se.oszlopokszama; i++)
                    {
                        Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
                        if (i < Se.oszlopokszama)
                            Se.sz[i] = Se.sz[i] - 0.5;
                        h = Se.fejlecadat[i];

                        PDF.SetTextAlign(Se.igazitas[i]);

                        CellaFontSelect(true, Se, i);

                        h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                        FejHeight = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i], h), FejHeight);
                    }

                    // Cells are laid out left to right from balm plus the row margin, each
                    // advancing by its width plus the 0.5 gap.
                    for (i = 0; i < Se.oszlopokszama; i++)
                    {
                        CellaFontSelect(true, Se, i);
                        h = Se.fejlecadat[i];
                        PDF.SetTextAlign(Se.igazitas[i]);
                        h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                        PDF.DrawWrappedText(ebal, sor, Se.sz[i], h);
                        ebal = ebal + Se.sz[i] + 0.5;
                    } //end T
                    sor = sor - FejHeight;
                    this.Pos = sor;

                    // The underline is placed from the updated Pos, just below the header that was
                    // written.
                    if (Se.fejlecalavonal)
                        Vonalrajzol(Se.balmargo, Se.tablaszelesseg);
                }//end if oldalt
            }
            else
            {
                // No page break: the header, if requested, is drawn at the current position and
                // Pos moves down by its height.
                if (f)
                {	//Fejlec
                    ebal = Se.balmargo + this.balm;
                    for (i = 0; i < Se.oszlopokszama; i++)
                    {
                        CellaFontSelect(true, Se, i);
                        h = Se.fejlecadat[i];
                        PDF.SetTextAlign(Se.igazitas[i]);
                        h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                        PDF.DrawWrappedText(ebal, sor, Se.sz[i], h);
                        ebal = ebal + Se.sz[i] + 0.5;
                    } //end T


                    sor = sor - FejHeight; //miutan irtunk valamit, visszaallitjuk a soron irasi pontot
                    this.Pos = sor;
                    if (f && Se.fejlecalavonal)
                        Vonalrajzol(Se.balmargo, Se.tablaszelesseg);
                }
            }//end else oldalt

            /////////////////////////////////////////////
            // Alapszoveg irasa
            ////////////////////////////////////////////
            ebal = Se.balmargo + this.balm;
            // Body cells are drawn at sor, which is the original position, the position under the
            // header, or the top of a new page.
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                CellaFontSelect(false, Se, i);
                h = Se.adat[i];
                PDF.SetTextAlign(Se.igazitas[i]);

                h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);

                PDF.DrawWrappedText(ebal, sor, Se.sz[i], h);
                // A non-empty cell at the configured outline row and column adds a top-level
                // bookmark to page outoldal, pointing at the top of this row.
                if ((ts == this.OutLineRowSorszam) && (i == this.OutLineColSorszam) && (h.Trim() != ""))
                        PDF.NewOutline(0, h, this.outoldal, sor + IncHeigh);

                ebal = ebal + Se.sz[i] + 0.5;
            } //end T
            // Pos ends one body height lower, which is where the next row starts.
            sor = sor - IncHeigh; //miutan irtunk valamit, visszaallitjuk a soron irasi pontot
            this.Pos = sor;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Vonalrajzol(double bal, double width)
        {
            // Draws a thin black rule across width percent of the space to the right of bal, using
            // the same width rule as the table rows.
            Color ca = new Color();
            double red, green, blue;
            // The rule sits near the current text line: Pos plus the current font's text height,
            // less GetTextBound(2) divided by 3.5. If that would land above the top margin line,
            // it is pinned 8 above that line instead.
            double Y = this.Pos + PDF.GetTextHeight() - (PDF.GetTextBound(2) / 3.5);
            if (Y > PDF.PageHeight() - this.felsom)
                Y = PDF.PageHeight() - this.felsom + 8;

            double LineWidth = 0.05;		
            // bal 0 and width 100 span the whole printable width, from balm to the right margin
            // line.
            double tsz = (PDF.PageWidth() - this.jobbm - this.balm - bal) * width / 100;


            ca = System.Drawing.Color.Black;
            red = ca.R / 255;
            green = ca.G / 255;
            blue = ca.B / 255;
            PDF.SetLineColor(red, green, blue);

            PDF.SetLineWidth(LineWidth);
            PDF.DrawLine(this.balm + bal, Y, this.balm + bal + tsz, Y); //YMargo

        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void VizVonalrajzolPozicioba(double p, double bal, double jobb)
        {
            // Draws a thin horizontal rule between the absolute x positions bal and jobb, 2 below
            // p, and mirrors it in the XML when that is enabled.
            Color ca = new Color();
            double red, green, blue;

            double LineWidth = 0.05;

            ca = System.Drawing.Color.Black;	//Sima fekete vonal
            red = ca.R / 255;
            green = ca.G / 255;
            blue = ca.B / 255;
            PDF.SetLineColor(red, green, blue);

            PDF.SetLineWidth(LineWidth);
            // The 2-unit drop happens before both the drawing and the XML entry, so both use the
            // same y.
            p -= 2;
            PDF.DrawLine(bal, p, jobb, p);  //YMargo

            // XML coordinates are divided by MmToPoints, so a line from 28.35 to 311.81 records an
            // x1 of 10.00 and a width of 100.00. The recorded stroke width is 0.3, while the page
            // line is 0.05.
            if (this.XmlEnabled)
            {
                System.Xml.XmlNode xmlline = doc.CreateElement("line");
                System.Xml.XmlAttribute lineattx = doc.CreateAttribute("strokewidth");
                lineattx.Value = strproc.FibFormatFloat("0.00", 0.3);
                xmlline.Attributes.Append(lineattx);
                System.Xml.XmlAttribute lineattatx = doc.CreateAttribute("x1");
                lineattatx.Value = strproc.FibFormatFloat("0.00", bal / MmToPoints);
                xmlline.Attributes.Append(lineattatx);
                System.Xml.XmlAttribute lineattay = doc.CreateAttribute("y1");
                lineattay.Value = strproc.FibFormatFloat("0.00", p / MmToPoints);
                xmlline.Attributes.Append(lineattay);
                System.Xml.XmlAttribute lineattb = doc.CreateAttribute("width");
                lineattb.Value = strproc.FibFormatFloat("0.00", (jobb - bal) / MmToPoints);
                xmlline.Attributes.Append(lineattb);
                System.Xml.XmlAttribute lineatt = doc.CreateAttribute("color");
                lineatt.Value = "#000000";
                xmlline.Attributes.Append(lineatt);

                xmlpage.AppendChild(xmlline);
            }

        }
        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void VastagVizVonalrajzolPozicioba(double p, double bal, double jobb)
        {
            // Thicker variant with a line width of 0.3. The page line is drawn 2 below p, the XML
            // y1 is p in millimetres minus 1, and the recorded stroke width is 0.5.
            Color ca = new Color();
            double red, green, blue;

            double LineWidth = 0.3;

            ca = System.Drawing.Color.Black;	//vastag fekete vonal
            red = ca.R / 255;
            green = ca.G / 255;
            blue = ca.B / 255;
            PDF.SetLineColor(red, green, blue);
            PDF.SetLineWidth(LineWidth);
            PDF.DrawLine(bal, p - 2, jobb, p - 2);  //YMargo

            if (this.XmlEnabled)
            {
                System.Xml.XmlNode xmlline = doc.CreateElement("line");
                System.Xml.XmlAttribute lineattx = doc.CreateAttribute("strokewidth");
                lineattx.Value = strproc.FibFormatFloat("0.00", 0.5);
                xmlline.Attributes.Append(lineattx);
                System.Xml.XmlAttribute lineattatx = doc.CreateAttribute("x1");
                lineattatx.Value = strproc.FibFormatFloat("0.00", bal / MmToPoints);
                xmlline.Attributes.Append(lineattatx);
                System.Xml.XmlAttribute lineattay = doc.CreateAttribute("y1");
                lineattay.Value = strproc.FibFormatFloat("0.00", p / MmToPoints - 1);
                xmlline.Attributes.Append(lineattay);
                System.Xml.XmlAttribute lineattb = doc.CreateAttribute("width");
                lineattb.Value = strproc.FibFormatFloat("0.00", (jobb - bal) / MmToPoints);
                xmlline.Attributes.Append(lineattb);
                System.Xml.XmlAttribute lineatt = doc.CreateAttribute("color");
                lineatt.Value = "#000000";
                xmlline.Attributes.Append(lineatt);

                xmlpage.AppendChild(xmlline);
            }
        }
        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FuggVonalrajzolPozicioba(double y0, double y1, double x)
        {
            // Vertical rule at x from y0 to y1; both ends are lowered by 2 before drawing and
            // recording.
            Color ca = new Color();
            double red, green, blue;

            double LineWidth = 0.05;

            ca = System.Drawing.Color.Black;	//Sima fekete vonal
            red = ca.R / 255;
            green = ca.G / 255;
            blue = ca.B / 255;
            PDF.SetLineColor(red, green, blue);
            PDF.SetLineWidth(LineWidth);
            y0 -= 2; y1 -= 2;
            PDF.DrawLine(x, y0, x, y1);

            // The XML stores the vertical run in the width attribute as (y1 - y0) in millimetres,
            // which is negative when y1 is below y0.
            if (this.XmlEnabled)
            {
                System.Xml.XmlNode xmlline = doc.CreateElement("line");
                System.Xml.XmlAttribute lineattx = doc.CreateAttribute("strokewidth");
                lineattx.Value = strproc.FibFormatFloat("0.00", 0.3);
                xmlline.Attributes.Append(lineattx);
                System.Xml.XmlAttribute lineattatx = doc.CreateAttribute("x1");
                lineattatx.Value = strproc.FibFormatFloat("0.00", x / MmToPoints);
                xmlline.Attributes.Append(lineattatx);
                System.Xml.XmlAttribute lineattay = doc.CreateAttribute("y1");
                lineattay.Value = strproc.FibFormatFloat("0.00", y0 / MmToPoints);
                xmlline.Attributes.Append(lineattay);
                System.Xml.XmlAttribute lineattb = doc.CreateAttribute("width");
                lineattb.Value = strproc.FibFormatFloat("0.00", (y1 - y0) / MmToPoints);
                xmlline.Attributes.Append(lineattb);
                System.Xml.XmlAttribute lineatt = doc.CreateAttribute("color");
                lineatt.Value = "#000000";
                xmlline.Attributes.Append(lineatt);

                xmlpage.AppendChild(xmlline);
            }
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FoFejlecPrint()
        {
            // Prints the report's title block at the current position: an opening rule, two info
            // lines, the list title, any filter lines and a closing rule. Each line is drawn as a
            // header row of rf through TablazatSorRajzol, so any of them can trigger a page break.
            this.Pos--;
            int i;
            // The current date and time lose their last three characters; a time ending in
            // seconds, such as 14:05:09, becomes 14:05.
            string nap = System.DateTime.Now.ToString();
            nap = nap.Substring(0, nap.Length - 3);

            FoFejlec.datum = nap;
            FoFejlec.cegnev = cegnev;
            FoFejlec.regfelh = RegisteredUser;

            // Pos is raised by 5 for the opening rule and lowered back, so the rule appears above
            // the block without moving the write position.
            this.Pos += 5;
            Vonalrajzol(0, 100);
            this.Pos -= 5;
            this.Pos--;
            //===Fejlec Kezdete

            rf.fejfontsize = 8;
            // Style 1 maps to Italic in FontSelect_IntToStyleString, so the info lines are set in
            // 8-point italic.
            rf.fejfontstyle = 1;
            rf.tablaszelesseg = 100;
            rf.balmargo = 0;
            rf.fejlecalavonal = false;
            rf.oszlopokszama = 3;
            // Three columns of 33.3 percent fill 99.9 percent of the width. igazitas 1 centres the
            // middle cell and 2 right-aligns the last, while column 0 keeps whatever alignment rf
            // already has.
            rf.szelesseg[0] = 33.3;
            rf.szelesseg[1] = 33.3;
            rf.szelesseg[2] = 33.3;
            rf.igazitas[1] = 1;
            rf.igazitas[2] = 2;
            rf.fejlecadat[0] = "Tablák een belüli számossága: " + FoFejlec.tablak;
            rf.fejlecadat[1] = "Dátum: " + FoFejlec.datum;
            rf.fejlecadat[2] = this.PRGNEV + " " + this.PRGVER;
            // Draws the three texts as one header row and lowers Pos by the tallest of them.
            TablazatSorRajzol(0, true);

            rf.fejfontstyle = 1;
            // Only two columns are drawn now, so the third fejlecadat entry set below is not
            // printed.
            rf.oszlopokszama = 2;
            rf.szelesseg[0] = 50;
            rf.szelesseg[1] = 50;
            rf.igazitas[1] = 2;
            rf.fejlecadat[0] = "Cég neve: " + FoFejlec.cegnev;
            rf.fejlecadat[1] = "Regisztracios felhasználónév: " + FoFejlec.regfelh;
            rf.fejlecadat[2] = this.PRGNEV + " " + this.PRGVER;

            TablazatSorRajzol(0, true);

            this.Pos -= 2;

            // The list title is a single full-width, centred, 14-point bold cell; igazitas[0]
            // stays 1 for later uses of rf.
            rf.fejfontsize = 14;
            rf.fejfontstyle = 2;
            rf.oszlopokszama = 1;
            rf.szelesseg[0] = 100;
            rf.igazitas[0] = 1;
            rf.fejlecadat[0] = FoFejlec.listanev;
            TablazatSorRajzol(0, true);

            rf.fejfontsize = 9;
            rf.fejfontstyle = 0;
            rf.fejlecadat[0] = "Szűrt mezők:";

            // The filter label is printed in italic only when there is at least one filter; each
            // filter then gets its own regular line.
            if (FoFejlec.szurok.Count > 0)
            {
                rf.fejfontstyle = 1;
                TablazatSorRajzol(0, true);
                rf.fejfontstyle = 0;
            }

            for (i = 0; i < FoFejlec.szurok.Count; i++)
            {
                rf.fejlecadat[0] = FoFejlec.szurok[i];
                TablazatSorRajzol(0, true);
            }


            // The closing rule sits just below the block, and Pos ends 2 lower, ready for the
            // table that follows.
            this.Pos--;
            Vonalrajzol(0, 100);
            this.Pos -= 2;
            //===Fejlec vege
        }
        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Veglegesit()
        {
            // Runs after all content: on each page it draws the page number, the margin rules and
            // the footer text. It overwrites Pos and advances oldal, which keeps counting across
            // calls.
            int i;
            double balm;
            string LLFN_Z = "Legális Lakossági JaltaVik szolgáltatás";

            // PageCount is read on each pass, so every page is numbered against the final total.
            for (i = 1; i <= PDF.PageCount(); i++)
            {
                PDF.SelectPage(i);
                OldalszamRajzol();

                if (i != 1) //Elso oldalon nem lesz dupla vonal
                {
                    // Pages after the first get a rule on the top margin line; every page gets one
                    // on the bottom margin line.
                    this.Pos = PDF.PageHeight() - this.felsom;
                    Vonalrajzol(0, 100);
                }

                this.Pos = this.alsom;
                Vonalrajzol(0, 100);

                // Position 5 left-aligns the footer text and every other position centres it; in
                // both cases the box starts at balm and spans the printable width.
                if (Oldalszampos == 5)
                {
                    balm = this.balm;
                    PDF.SetTextAlign(0);
                }
                else
                {
                    PDF.SetTextAlign(1);
                    balm = this.balm;
                }

                // The last page gets an empty footer, so the fixed footer text appears on every
                // page except the last.
                if (i == PDF.PageCount())	//Ha utolso oldalon vagyunk
                {
                    LLFN_Z = "";
                    PDF.DrawWrappedText(balm, this.alsom, PDF.PageWidth() - this.jobbm - this.balm, LLFN_Z);
                }
                else
                {
                    PDF.DrawWrappedText(balm, this.alsom, PDF.PageWidth() - this.jobbm - this.balm, LLFN_Z);
                }
            } //Oldal
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BizVeglegesit(int o1, int o2, int peldany, string ps, string os)
        {   //(elso oldal, utolso oldal, peldanyszam, peldany szoveg, oldalankenti szoveg)
            // Stamps two copy labels in the top-right area of pages o1 to o2, using the current
            // family at 8 points, black and regular, and mirrors each label into the matching XML
            // page.
            int i, j;
            double sor, sz;
            String os2;

            TMFont bf = new TMFont();
            bf.Font_meret = 8;	//Alapertelmezett
            bf.Font_color = System.Drawing.Color.Black;
            bf.Font_stilus = 0;

            switch (this.FFonttip)	//Font valtas
            {
                case 0:				//Courier
                    bf.Font_nev = "Courier New";
                    break;
                case 1:
                    bf.Font_nev = "Arial";
                    break;
                case 2:
                    bf.Font_nev = "Tahoma";
                    break;
                case 3:
                    bf.Font_nev = "Times New Roman";
                    break;
            }

            switch (this.FFonttip)	//Font valtas
            {
                case 0:				//Courier
                    bf.Font_nev = "Courier New";
                    break;
                case 1:
                    bf.Font_nev = "Arial";
                    break;
                case 2:
                    bf.Font_nev = "Tahoma";
                    break;
                case 3:
                    bf.Font_nev = "Times New Roman";
                    break;
            }


            FontSelect(bf);	//Lehet 1 sor megis eleg sok helyen a program general...

            os2 = peldany.ToString() + ". példány " + ps;

            for (i = o1; i <= o2; i++)
            {
                // The label font is selected again on each page before the right-aligned text is
                // drawn 1 unit inside the right margin line.
                PDF.SelectPage(i);
                PDF.SetTextAlign(2);//TAJustification.pdftaJustifyRight
                FontSelect(bf);	//Lehet 1 sor megis eleg sok helyen a program general...

                // The first label sits one text height below the top margin line.
                sor = PDF.PageHeight() - this.felsom - PDF.GetTextHeight();
                os2 = peldany.ToString() + ". példány " + ps;
                PDF.DrawText(pw + balm - 1, sor, os2);

                // The XML page is found by its pagenr, which comes from outoldal; a page with no
                // matching element gets no XML text.
                System.Xml.XmlNode logosXmlnodepage = doc.SelectSingleNode("/list/page[@pagenr='" + i.ToString() + "']");
                if (this.XmlEnabled && (logosXmlnodepage != null))
                {
                    // The recorded width is the text width plus 5, and x is the right edge minus
                    // that width, both divided by MmToPoints.
                    sz = PDF.GetTextWidth(os2) + 5;
                    System.Xml.XmlNode logosXmlnode = doc.CreateElement("text");
                    System.Xml.XmlAttribute logosXmlnodehalign = doc.CreateAttribute("halign");
                    logosXmlnodehalign.Value = "right";
                    logosXmlnode.Attributes.Append(logosXmlnodehalign);
                    System.Xml.XmlAttribute logosXmlnodevalign = doc.CreateAttribute("valign");
                    logosXmlnodevalign.Value = "baseline";
                    logosXmlnode.Attributes.Append(logosXmlnodevalign);
                    System.Xml.XmlAttribute logosXmlnodeatt = doc.CreateAttribute("x");
                    logosXmlnodeatt.Value = strproc.FibFormatFloat("f2", (pw + balm - 1 - sz) / MmToPoints);
                    logosXmlnode.Attributes.Append(logosXmlnodeatt);
                    System.Xml.XmlAttribute logosXmlnodeatty = doc.CreateAttribute("y");
                    logosXmlnodeatty.Value = strproc.FibFormatFloat("f2", (sor / MmToPoints));
                    logosXmlnode.Attributes.Append(logosXmlnodeatty);
                    System.Xml.XmlAttribute logosXmlnodeattseg = doc.CreateAttribute("width");
                    logosXmlnodeattseg.Value = strproc.FibFormatFloat("f2", (sz) / MmToPoints);
                    logosXmlnode.Attributes.Append(logosXmlnodeattseg);
                    System.Xml.XmlAttribute logosXmlnodeattmag = doc.CreateAttribute("height");
                    logosXmlnodeattmag.Value = strproc.FibFormatFloat("f2", (PDF.GetTextHeight()) / MmToPoints);
                    logosXmlnode.Attributes.Append(logosXmlnodeattmag);
                    logosXmlnode.InnerText = os2;
                    logosXmlnodepage.AppendChild(logosXmlnode);
                }


                // The second label goes one text height lower.
                sor -= PDF.GetTextHeight();

                // The second label counts this page within the range: for an o1 of 3 and an o2 of
                // 5, page 4 gives a j of 2 and the text starts with 3/2.
                j = i - o1 + 1;
                os2 = (o2 - o1 + 1).ToString() + "/" + j.ToString() + ". " + "példány " + os;



                PDF.DrawText(pw + balm - 1, sor, os2);
                if (this.XmlEnabled && (logosXmlnodepage != null))
                {
                    sz = PDF.GetTextWidth(os2) + 5;
                    System.Xml.XmlNode logoXmlnode = doc.CreateElement("text");
                    System.Xml.XmlAttribute logoXmlnodehalign = doc.CreateAttribute("halign");
                    logoXmlnodehalign.Value = "right";
                    logoXmlnode.Attributes.Append(logoXmlnodehalign);
                    System.Xml.XmlAttribute logoXmlnodevalign = doc.CreateAttribute("valign");
                    logoXmlnodevalign.Value = "baseline";
                    logoXmlnode.Attributes.Append(logoXmlnodevalign);
                    System.Xml.XmlAttribute logoXmlnodeatt = doc.CreateAttribute("x");
                    logoXmlnodeatt.Value = strproc.FibFormatFloat("f2", (pw + balm - 1 - sz) / MmToPoints);
                    logoXmlnode.Attributes.Append(logoXmlnodeatt);
                    System.Xml.XmlAttribute logoXmlnodeatty = doc.CreateAttribute("y");
                    logoXmlnodeatty.Value = strproc.FibFormatFloat("f2", (sor / MmToPoints));
                    logoXmlnode.Attributes.Append(logoXmlnodeatty);
                    System.Xml.XmlAttribute logoXmlnodeattseg = doc.CreateAttribute("width");
                    logoXmlnodeattseg.Value = strproc.FibFormatFloat("f2", (sz) / MmToPoints);
                    logoXmlnode.Attributes.Append(logoXmlnodeattseg);
                    System.Xml.XmlAttribute logoXmlnodeattmag = doc.CreateAttribute("height");
                    logoXmlnodeattmag.Value = strproc.FibFormatFloat("f2", (PDF.GetTextHeight()) / MmToPoints);
                    logoXmlnode.Attributes.Append(logoXmlnodeattmag);
                    logoXmlnode.InnerText = os2;
                    logosXmlnodepage.AppendChild(logoXmlnode);
                }
            }
        }

        //===============================================
        //***********************************************
        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Soremeles(double mm)
        {
            double tav;

            // A zero or negative step falls back to 1.5. The step is subtracted from Pos as given,
            // without MmToPoints scaling.
            if (mm <= 0)
                tav = 1.5;
            else
                tav = mm;


            double sz = Pos;
            // A step that would cross the bottom margin is ignored rather than starting a new
            // page: at Pos 50 with alsom 42.52, a step of 10 leaves Pos at 50.
            if ((sz - tav) < this.alsom)
            {
                return; //Ne csinaljon semmit, ha nem fer ki
            }
            else
                this.Pos -= tav;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LapkozepereszovegRajzol(string s)
        {

            // The watermark uses the current family in 35-point bold, dark grey (40, 40, 40).
            TMFont df = new TMFont();
            df.Font_meret = 35;
            df.Font_color = System.Drawing.Color.FromArgb(40, 40, 40);
            df.Font_stilus = 2;	//Bold
            switch (this.FFonttip)	//Font valtas
            {
                case 0:				//Courier
                    df.Font_nev = "Courier New";
                    break;
                case 1:
                    df.Font_nev = "Arial";
                    break;
                case 2:
                    df.Font_nev = "Tahoma";
                    break;
                case 3:
                    df.Font_nev = "Times New Roman";
                    break;
            }

            switch (this.FFonttip)	//Font valtas
            {
                case 0:				//Courier
                    df.Font_nev = "Courier New";
                    break;
                case 1:
                    df.Font_nev = "Arial";
                    break;
                case 2:
                    df.Font_nev = "Tahoma";
                    break;
                case 3:
                    df.Font_nev = "Times New Roman";
                    break;
            }

            FontSelect(df);	//Lehet 1 sor megis eleg sok helyen a program general...

            // Const converts radians to degrees for DrawRotatedText.
            double Const = 180 / Math.PI;
            double beta, pw2, ph2;

            // beta is the angle of the printable area's diagonal: for a pw of 500 and a ph of 700,
            // the diagonal is about 860.2 and beta is about 54.5 degrees.
            pw2 = Math.Sqrt(pw * pw + ph * ph);	//Atlo hossza
            beta = Math.Asin(ph / pw2);	//Szogmeghatarozas
            double gamma = beta * Const;

            double x, x1, x2;
            // To centre the text on the diagonal, the start point lies half the leftover diagonal
            // length along it and half a text height off it. For text 400 wide and 30 high, that
            // is 230.1 along and 15 off, a distance of about 230.6 at 3.7 degrees.
            double y = PDF.GetTextHeight() / 2;
            x = (pw2 - PDF.GetTextWidth(s)) / 2;
            pw2 = Math.Sqrt(y * y + x * x);
            double beta2 = Math.Asin(y / pw2);	//Szogmeghatarozas
            // Turning that offset by beta minus the small angle gives the start point from balm
            // and alsom: about 146.0 across and 178.5 up in the example.
            double tet = beta - beta2;	//Szogkulonbseg...
            y = Math.Sin(tet) * pw2;
            x = Math.Sqrt(pw2 * pw2 - y * y);	//Oldalak, ahonnen indulni kell


            // Transparency is raised only for this text and set back to 0 afterwards.
            PDF.SetTransparency(50);//50% alaptranszparencia
            PDF.DrawRotatedText(balm + x, alsom + y, gamma, s);
            PDF.SetTransparency(0);//0% alaptranszparencia, vissza
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TablazatSorRajzolDirekt(int ts)
        {
            // Draws the body cells of row ts at Pos without measuring, breaking pages or moving
            // Pos. The cell widths in sz must already be set, for example by TablazatSorMaxHeight;
            // cells with zero width are skipped and take no space.
            TPdfRowDef Se;
            int i;
            string h;
            double ebal;
            double sor = this.Pos;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];

            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            ebal = Se.balmargo + this.balm;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                if (Se.sz[i] > 0)
                {
                    CellaFontSelect(false, Se, i);
                    h = Se.adat[i];
                    PDF.SetTextAlign(Se.igazitas[i]);
                    h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                    PDF.DrawWrappedText(ebal, sor, Se.sz[i], h);
                    ebal = ebal + Se.sz[i] + 0.5;
                }
            }
            // With XML enabled, the same cells are recorded at the same Pos.
            if (this.XmlEnabled)
            {
                TablazatSorRajzolDirektXml(ts, 0);
            }
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TablazatSorRajzolDirektXml(int ts, double tol)
        {
            // Records the body cells of row ts as XML text elements on the current page, shifted
            // right by tol; it draws nothing on the PDF page.
            TPdfRowDef Se;
            int i;
            string h;
            double ebal;
            double sor = this.Pos;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];

            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            //=====
            double Hmax = TablazatSorMaxHeight(ts);

            // Hmax comes from TablazatSorMaxHeight, which also recomputes sz, so every element in
            // the row gets the height of the tallest cell.
            ebal = Se.balmargo + this.balm + tol;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                if (Se.sz[i] > 0)
                {
                    System.Xml.XmlNode ct = doc.CreateElement("text");
                    System.Xml.XmlAttribute ctatt = doc.CreateAttribute("size");

                    int ms;
                    CellaFontSelect(false, Se, i);
                    // Size and style follow the same override rule as CellaFontSelect: a non-zero
                    // cell size wins over the row size, and a cell style of 0 to 3 wins over the
                    // row style.
                    if (Se.cfontsize[i] != 0)
                        ms = Se.cfontsize[i];
                    else
                        ms = Se.fontsize;
                    ctatt.Value = ms.ToString();
                    ct.Attributes.Append(ctatt);


                    int sfs;
                    if ((Se.cfontsstyle[i] >= 0) && (Se.cfontsstyle[i] <= 3))
                        sfs = Se.cfontsstyle[i];
                    else
                        sfs = Se.fontstyle;

                    // Style 1 or 3 adds italic and style 2 or 3 adds bold, so style 3 writes both
                    // attributes.
                    ArrayList arsfs = new ArrayList(new int[] { 1, 3 });
                    if (arsfs.Contains(sfs))
                    {
                        System.Xml.XmlAttribute ctatti = doc.CreateAttribute("italic");
                        ctatti.Value = "true";
                        ct.Attributes.Append(ctatti);
                    }
                    arsfs = new ArrayList(new int[] { 2, 3 });
                    if (arsfs.Contains(sfs))
                    {
                        System.Xml.XmlAttribute ctattb = doc.CreateAttribute("bold");
                        ctattb.Value = "true";
                        ct.Attributes.Append(ctattb);
                    }

                    System.Xml.XmlAttribute ctatth = doc.CreateAttribute("halign");
                    // halign records the library alignment code as a number: 0 for left, 1 for
                    // centre, 2 for right.
                    ctatth.Value = Se.igazitas[i].ToString();
                    ct.Attributes.Append(ctatth);

                    h = Se.adat[i];
                    h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);

                    System.Xml.XmlAttribute ctattx = doc.CreateAttribute("x");
                    // Position, width and height are converted by dividing by MmToPoints.
                    ctattx.Value = strproc.FibFormatFloat("f7", ebal / MmToPoints);

                    ct.Attributes.Append(ctattx);
                    System.Xml.XmlAttribute ctatty = doc.CreateAttribute("y");
                    ctatty.Value = strproc.FibFormatFloat("f7", sor / MmToPoints);

                    ct.Attributes.Append(ctatty);
                    System.Xml.XmlAttribute ctattseg = doc.CreateAttribute("width");
                    ctattseg.Value = strproc.FibFormatFloat("f7", (Se.sz[i] / MmToPoints));
                    ct.Attributes.Append(ctattseg);
                    System.Xml.XmlAttribute ctattmag = doc.CreateAttribute("height");
                    ctattmag.Value = strproc.FibFormatFloat("f7", Hmax / MmToPoints);
                    ct.Attributes.Append(ctattmag);

                    ct.InnerText = h;
                    // Cells whose wrapped text is empty are left out, but ebal still advances, so
                    // later cells keep their x.
                    if (h != string.Empty)
                        this.xmlpage.AppendChild(ct);

                    ebal = ebal + Se.sz[i] + 0.5;

                }
            }
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TablazatSorRajzolDirektHTML(int ts)
        {
            // Draws each sized body cell as an HTML text box 40 high at Pos. It sets no alignment,
            // breaks no page, leaves Pos unchanged and writes no XML.
            TPdfRowDef Se;
            int i;
            string h;
            double ebal;
            double sor = this.Pos;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];
            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            ebal = Se.balmargo + this.balm;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                if (Se.sz[i] > 0)
                {
                    CellaFontSelect(false, Se, i);
                    h = Se.adat[i];
                    PDF.DrawHTMLTextBox(ebal, sor, Se.sz[i], 40, h);
                    ebal = ebal + Se.sz[i] + 0.5;
                }
            }
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TablazatSorRajzolDirekt_PluszEltol(int ts, double tol)
        {
            // Same as TablazatSorRajzolDirekt, except that every cell starts tol further right and
            // the XML mirror gets the same shift.
            TPdfRowDef Se;
            int i;
            string h;
            double ebal;
            double sor = this.Pos;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];

            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            ebal = Se.balmargo + this.balm + tol;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                if (Se.sz[i] > 0)
                {
                    CellaFontSelect(false, Se, i);
                    h = Se.adat[i];
                    PDF.SetTextAlign(Se.igazitas[i]);
                    h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                    PDF.DrawWrappedText(ebal, sor, Se.sz[i], h);
                    ebal = ebal + Se.sz[i] + 0.5;
                }

            }
            if (this.XmlEnabled)
            {
                TablazatSorRajzolDirektXml(ts, tol);
            }
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CellakatAlahuz(int ts)
        {
            // Underlines each sized cell of row ts, leaving 0.25 at both ends of every cell, and
            // moves Pos down.
            TPdfRowDef Se;
            int i;

            // The rule goes 1 below Pos here, and VizVonalrajzolPozicioba lowers it 2 more. From
            // Pos 300, the line is drawn at 297 and Pos ends at 298.5.
            double sor = this.Pos - 1;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];
            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            double ebal = Se.balmargo + this.balm;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                if (Se.sz[i] > 0)
                {
                    VizVonalrajzolPozicioba(sor, ebal + 0.25, ebal + Se.sz[i] - 0.25);
                    ebal = ebal + Se.sz[i] + 0.5;
                }
            }

            this.Pos = sor - 0.5;

        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CellakatAlahuz_PluszEltol(int ts, double tol)
        {
            // Same as CellakatAlahuz, with every underline shifted right by tol.
            TPdfRowDef Se;
            int i;
            double sor = this.Pos - 1;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];
            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            double ebal = Se.balmargo + this.balm + tol;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                if (Se.sz[i] > 0)
                {
                    VizVonalrajzolPozicioba(sor, ebal + 0.25, ebal + Se.sz[i] - 0.25);
                    ebal = ebal + Se.sz[i] + 0.5;
                }
            }
            this.Pos = sor - 0.5;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double TablazatSorMaxHeight(int ts)
        {
            // Sets the library's text spacing to 0.1, which stays in effect for later drawing,
            // then sizes and measures every cell of row ts.
            PDF.SetTextSpacing(0.1);
            TPdfRowDef Se;
            double Hmax;

            int i;
            string h;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];
            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            Hmax = 0;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                // Column widths are stored back into sz, reduced by the 0.5 gap only when wider
                // than 0.5, so a 0-percent column stays 0 and the Direkt methods skip it.
                Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
                if (i < Se.oszlopokszama)
                {
                    if (Se.sz[i] > 0.5)
                    {
                        Se.sz[i] = Se.sz[i] - 0.5;
                    }
                }
                h = Se.adat[i];
                PDF.SetTextAlign(Se.igazitas[i]);

                CellaFontSelect(false, Se, i);


                h = PDF.GetWrappedTextBreakString(Se.sz[i], " ", h);
                // The result is the tallest wrapped cell, with each cell measured in its own font.
                Hmax = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i], h), Hmax);
            }
            return Hmax;
        }
        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double TablazatSorMaxHeightEgysor(int ts)
        {
            // Sizes the cells like TablazatSorMaxHeight, but returns the tallest single-line text
            // height among the cells' fonts, regardless of content or wrapping.
            TPdfRowDef Se;
            double Hmax;

            int i;
            string h;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];
            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            Hmax = 0;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
                if (i < Se.oszlopokszama)
                {
                    if (Se.sz[i] > 0.5)
                    {
                        Se.sz[i] = Se.sz[i] - 0.5;
                    }
                }
                h = Se.adat[i];
                PDF.SetTextAlign(Se.igazitas[i]);

                CellaFontSelect(false, Se, i);

                Hmax = Math.Max(PDF.GetTextHeight(), Hmax);
            }
            return Hmax;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double TablazatSorMaxHeightHtml(int ts)
        {
            // Sizes the cells and returns the tallest HTML text height at each cell's width, for
            // rows drawn by TablazatSorRajzolDirektHTML.
            TPdfRowDef Se;
            double Hmax;

            int i;
            string h;

            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];
            Se.tsz = ((PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg) / 100;

            Hmax = 0;
            for (i = 0; i < Se.oszlopokszama; i++)
            {
                Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
                if (i < Se.oszlopokszama)
                {
                    if (Se.sz[i] > 0.5)
                    {
                        Se.sz[i] = Se.sz[i] - 0.5;
                    }
                }
                h = Se.adat[i];

                CellaFontSelect(false, Se, i);

                Hmax = Math.Max(PDF.GetHTMLTextHeight(Se.sz[i], h), Hmax);
            }
            return Hmax;
        }


        //===============================================
        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SorAlapraallit(int ts)
        {
            // Resets row ts to defaults: 20 cell slots are cleared, body and header are set to 8
            // points regular, full width, no left margin, no header repeat and no header
            // underline. The row's arrays must hold at least 20 entries, and oszlopokszama is left
            // unchanged.
            int i;
            TPdfRowDef Se;
            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];

            for (i = 0; i < 20; i++)
            {
                Se.igazitas[i] = 0;
                Se.szelesseg[i] = 0;
                Se.adat[i] = "";
                Se.cfontsize[i] = 0;
                // -1 marks no per-cell style override, which CellaFontSelect and the XML writer
                // recognise through their 0 to 3 test.
                Se.cfontsstyle[i] = -1;
                Se.cfejfontsize[i] = 0;
                Se.cfejfontsstyle[i] = -1;
                Se.sz[i] = 0;
            }
            Se.tsz = 0;
            Se.fontsize = 8;
            Se.fontstyle = 0;
            Se.fejfontsize = 8;
            Se.fejfontstyle = 0;
            Se.tablaszelesseg = 100;
            Se.balmargo = 0;
            Se.fejlecujoldalon = false;
            Se.fejlecalavonal = false;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double SzovegSzelesseg(int ts, int cella, string s)
        {
            // Returns the column width, as a percentage of the table width, that s needs in the
            // cell's font, including 3 units of padding.
            TPdfRowDef Se;
            double ret;
            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];

            double tsz = (PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg / 100;

            CellaFontSelect(false, Se, cella);

            double sz = PDF.GetTextWidth(s) + 3;
            // Math.Round rounds halves to the even neighbour. In a table 500 wide, text 59.5 wide
            // needs 62.5, which is 12.5 percent and rounds to 12.
            ret = System.Math.Round(100 * sz / tsz);
            return ret;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double SzovegSzelesseg_mm(int ts, int cella, string s)
        {
            // Returns the plain text width of s in the cell's font, without padding or MmToPoints
            // scaling.
            TPdfRowDef Se;
            double ret;
            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];

            CellaFontSelect(false, Se, cella);
            double sz = PDF.GetTextWidth(s);
            ret = sz;
            return ret;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double JobbraIgazit(int ts)
        {
            // Returns the table width left after all columns, using widths without the 0.5 gap, so
            // a 500-wide table with three 30-percent columns leaves 50. sz is overwritten with
            // these unreduced widths, which later Direkt calls then use.
            double ret;
            TPdfRowDef Se;
            if (ts == 0)
                Se = this.rf;
            else
                Se = Rows[ts];

            Se.tsz = (PDF.PageWidth() - this.jobbm - this.balm - Se.balmargo) * Se.tablaszelesseg / 100;

            ret = 0;
            for (int i = 0; i < Se.oszlopokszama; i++)
            {
                Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
                ret += Se.sz[i];
            }
            ret = Se.tsz - ret;
            return ret;
        }

        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int AddImageReadID(string kep)
        {
            // Returns the library's ID for the image loaded from kep; DrawImageAt takes it as
            // kepid.
            return PDF.AddImageFromFile(kep, 0);
        }
        //===============================================

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DrawImageAt(double x, double y, double dx, double dy, int kepid, bool felso)
        {

            // Draws image kepid at x, y with size dx by dy. With XML enabled, it records the image
            // in millimetres, tagged foreground when felso is true and background otherwise.
            PDF.SelectImage(kepid);
            PDF.DrawImage(x, y, dx, dy);

            if (this.XmlEnabled)
            {
                System.Xml.XmlNode xmlimage = doc.CreateElement("image");
                System.Xml.XmlAttribute imagettz = doc.CreateAttribute("strokewidth");
                imagettz.Value = strproc.FibFormatFloat("0.000000", 1);
                xmlimage.Attributes.Append(imagettz);

                System.Xml.XmlAttribute imageatt = doc.CreateAttribute("x");
                imageatt.Value = strproc.FibFormatFloat("0.000000", x / MmToPoints);
                xmlimage.Attributes.Append(imageatt);
                System.Xml.XmlAttribute imageatty = doc.CreateAttribute("y");
                imageatty.Value = strproc.FibFormatFloat("0.000000", y / MmToPoints);
                xmlimage.Attributes.Append(imageatty);
                System.Xml.XmlAttribute imageattseg = doc.CreateAttribute("width");
                imageattseg.Value = strproc.FibFormatFloat("0.000000", dx / MmToPoints);
                xmlimage.Attributes.Append(imageattseg);
                System.Xml.XmlAttribute imageattmag = doc.CreateAttribute("height");
                imageattmag.Value = strproc.FibFormatFloat("0.000000", dy / MmToPoints);
                xmlimage.Attributes.Append(imageattmag);
                System.Xml.XmlAttribute imagecolor = doc.CreateAttribute("color");
                imagecolor.Value = "#000000";
                xmlimage.Attributes.Append(imagecolor);
                string sdg = "foreground";
                if (!felso) sdg = "background";
                xmlimage.InnerText = sdg;
                this.xmlpage.AppendChild(xmlimage);
            }

        }
        //===============================================

    }//End of TPDFReport

    //
    //************************************************************* 
}//namespace kprint
