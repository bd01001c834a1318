using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace obratia
{
    /// <summary>
    /// A program listái ezen a néven használják a kprint PDF riportját: a sorok r[] néven
    /// (kprint: Rows), a regisztrált felhasználó regfelh néven (kprint: RegisteredUser) érhetők el.
    /// </summary>
    public class TPDFReport : kprint.TPDFReport
    {
        private readonly TPdfLap lap;

        // Sorkiiras sorszámlálója: az 1. sornál a táblázat fejléce is kiíródik.
        public int sorszamlalo = 1;

        public TPDFReport(string dllname, bool xmlk) : base(dllname, xmlk)
        {
            lap = new TPdfLap(base.PDF);
            // A 10. hely a SorKiir munkahelye: a 0. sorleírást a kprint riport nem rajzolja (ott az alapsor van).
            Rows = new TPdfRowDef[11];
            for (int i = 0; i < 10; i++)
                Rows[i] = new TPdfRowDef(this, i);
        }

        public TPdfRowDef[] r
        {
            get { return (TPdfRowDef[])Rows; }
        }

        public string regfelh
        {
            get { return RegisteredUser; }
            set { RegisteredUser = value; }
        }

        /// <summary>A PDF lap XY pozícióval dolgozó elérése (a kprint riport saját PDF-jén).</summary>
        public new TPdfLap PDF
        {
            get { return lap; }
        }

        public void FontSelect(int Font_stilus, string Font_nev, double Font_meret)
        {
            base.FontSelect(Font_stilus, Font_nev, (int)Font_meret);
            base.PDF.SetTextSize(Font_meret);
        }

        // A sor rajzolásakor a sor felső széle aktualpagey1-be kerül (Kitoltott ehhez igazodik), és megjegyzi, ha a fejléce kiíródott.
        // Hamisat ad, ha a PDF nem készülhet (a könyvtár hibája): a listák ekkor abbahagyják a sorokat.
        public new bool TablazatSorRajzol(int ts, bool f)
        {
            if (ts > 0 && r[ts].automatikus)
                r[ts].Oszlopok(f);
            if (ts > 0)
            {
                r[ts].aktualpagey1 = Position;
                r[ts].fejleckiirva |= f;
            }
            base.TablazatSorRajzol(ts, f);
            return !error;
        }

        /// <summary>Szöveg a PDF.SetXY-nal megadott pontra, a megadott igazítással.</summary>
        public void Esz(string s, TextAlign igazitas)
        {
            lap.SetTextAlign(igazitas);
            lap.Kiir(s);
        }

        /// <summary>A sor fejlecadat celláit (HTML) írja ki egy sorba, az 1. cellát fsize1/fontstyle1, a többit fsize2/fontstyle2 betűvel.</summary>
        public void SorKiir(TPdfRowDef Se)
        {
            int n = 0;
            double osszes = 0;
            for (int i = 0; i < kprint.pdfreport.MaxOszlop; i++)
                if (!string.IsNullOrEmpty(Se.fejlecadat[i]))
                {
                    n = i + 1;
                    osszes += Se.szelesseg[i];
                }
            for (int i = 0; i < n; i++)
            {
                Se.adat[i] = Se.fejlecadat[i] ?? "";
                // Szélesség nélküli sornál a cellák egyenlő részt kapnak.
                if (osszes == 0) Se.szelesseg[i] = 100.0 / n;
                Se.cfontsize[i] = i == 0 ? Se.fsize1 : Se.fsize2;
                Se.cfontsstyle[i] = i == 0 ? Se.fontstyle1 : Se.fontstyle2;
            }
            Se.oszlopokszama = n;
            Rows[10] = Se;
            double h = TablazatSorMaxHeightHtml(10);
            TablazatSorRajzolDirektHTML(10);
            Position -= h;
        }

        /// <summary>Az elemek egy sorban, a sor celláiként.</summary>
        public void SorKiir(ppPDFElemInfo FE, TPdfRowDef Se)
        {
            for (int i = 0; i < kprint.pdfreport.MaxOszlop; i++)
                Se.fejlecadat[i] = i < FE.Elemek.Count ? FE.Elemek[i] : "";
            SorKiir(Se);
        }

        /// <summary>
        /// Kiírja azokat a sorokat, amelyeknek adatsor-át kitöltötték (adatsor -> adat, majd törlés).
        /// bbreak jelzi, ha a PDF nem készülhet (a könyvtár hibája).
        /// </summary>
        public void Sorkiiras(ref bool bbreak)
        {
            for (int ts = 1; ts < 10; ts++)
            {
                TPdfRowDef Se = r[ts];
                if (Array.TrueForAll(Se.adatsor, string.IsNullOrEmpty)) continue;
                for (int i = 0; i < Se.adatsor.Length; i++)
                {
                    Se.adat[i] = Se.adatsor[i] ?? "";
                    Se.adatsor[i] = "";
                }
                TablazatSorRajzol(ts, sorszamlalo == 1);
                sorszamlalo++;
            }
            bbreak = bbreak || error;
        }

        public void UjsorTablazatbol(string ts, bool f)
        {
            TablazatSorRajzol(Convert.ToInt32(ts), f);
        }

        /// <summary>Üres alapsor (szabad sor) a 0. sorleírással.</summary>
        public void AlapSorRajzol(bool f)
        {
            SorAlapraallit(0);
            TablazatSorRajzol(0, f);
        }

        /// <summary>Halvány kitöltött sáv a ts. sor elejétől az oszlop-adik oszlop végéig, y-tól az aktuális pozícióig.</summary>
        public void Kitoltott(int oszlop, int ts, double y)
        {
            TPdfRowDef Se = r[ts];
            double bal = Lapbalszel + Se.balmargo;
            double w = 0;
            for (int i = 0; i <= oszlop && i < Se.oszlopokszama; i++)
                w += Se.sz[i] + 0.5;
            base.PDF.SetFillColor(0.85, 0.85, 0.85);
            base.PDF.SetTransparency(60);
            base.PDF.DrawBox(bal, y, w, y - Position, 1);
            base.PDF.SetTransparency(0);
        }

        public void Vonalrajzol_vekony(double bal, double width)
        {
            Vonalrajzol(bal, width);
        }

        //===== Levél (sablonból írt dokumentum) változatok

        public void FontSelectHtml()
        {
            Fonttipus = Fonttipus;
        }

        public void FoFejlecPrintLevel()
        {
            FoFejlecPrint();
        }

        public void TablazatSorRajzolHtml(int ts, bool f)
        {
            double h = TablazatSorMaxHeightHtml(ts);
            TablazatSorRajzolDirektHTML(ts);
            Position -= h;
        }

        public void VonalrajzolLevel(double bal, double width)
        {
            Vonalrajzol(bal, width);
        }

        public void VeglegesitLevel()
        {
            Veglegesit();
        }

        //===== A lista-dokumentum hívási formája (Listafej, Tablazatdefinicio, Tablazatcreate): ugyanez a riport

        public enum Lap { pdfalbvo = 0, pdffekvo = 1 }

        // Az álló betű (a kprint 1-es betűtípusa), az elsődleges szín és halvány párja (0xRRGGBB).
        public readonly string FONT_NAME_SANSERIF = "Arial";
        public int bl = 0x1F4E79, bllb = 0xDDEBF7;
        // true: a DokBejar új lapon kezd.
        public bool newpage;
        public TCegadatok Cegadatok = new TCegadatok();
        public TAlmintaParameter AlmintaParameter = new TAlmintaParameter();
        // Az első Tablazatdefinicio 1. sorának mezői.
        public List<TextMezok> m_tfMez0 = new List<TextMezok>();
        private int kovetkezosor = 1;
        private Lap lapirany;

        public TPDFReport() : this(obratiacommon.strproc.PdfDllPath(), false)
        {
        }

        public TPDFReport(ref BackgroundWorker bw, DoWorkEventArgs we) : this()
        {
        }

        public string filename
        {
            get { return fname; }
            set { fname = value; }
        }

        public Lap orientacio
        {
            get { return lapirany; }
            set { lapirany = value; Papirorientation(value == Lap.pdffekvo); }
        }

        /// <summary>A4 lap, fekvo-nél fekvő helyzetben; a pozíció a lap tetejére áll.</summary>
        public void Papirorientation(bool fekvo)
        {
            Oldaltipus = 1;
            if (fekvo)
            {
                base.PDF.SetPageDimensions(base.PDF.PageHeight(), base.PDF.PageWidth());
                Felsomargo = Felsomargo;
                Position = Lapteteje;
            }
        }

        /// <summary>A megnyitott cég és a regisztrált felhasználó (a lista fejlécéhez).</summary>
        public void Cegadatolvas()
        {
            Cegadatok.CegNev = prgvar.Cegnyitasbolcegadat.Nev;
            regfelh = prgvar.Regisztracio.Reg_ceg;
        }

        /// <summary>A dokumentum kezdete: a lista főfejléce a fej cégsorával és címével.</summary>
        public void DokBejar(Listafej fej)
        {
            if (newpage) Ujoldal();
            cegnev = fej.ceg;
            FoFejlec.listanev = fej.cim;
            FoFejlecPrint();
        }

        public void keszit(BackgroundWorker bw, DoWorkEventArgs we, string cim)
        {
            Cegadatolvas();
            DokBejar(new Listafej(Cegadatok.CegNev, cim));
        }

        /// <summary>A dokumentum lezárása: oldalszámok, keretvonalak, mentés a filename fájlba.</summary>
        public void Lezar()
        {
            Veglegesit();
            kellsave = true;
            byte[] pdf = new byte[0];
            pdfSave(ref pdf);
        }

        public void EndDokument()
        {
            Lezar();
        }

        /// <summary>A táblázat sorainak betűje (stílus: félkövér 2, dőlt 1) és a közvetlen szöveg betűje.</summary>
        public void Fbetu(string nev, int meret, bool felkover, bool dolt)
        {
            int stilus = (felkover ? 2 : 0) + (dolt ? 1 : 0);
            foreach (TPdfRowDef Se in r)
                if (Se != null)
                {
                    Se.fontsize = Se.fejfontsize = meret;
                    Se.fontstyle = stilus;
                    Se.fejfontstyle = 2;
                }
            FontSelect(stilus, nev, meret);
        }

        /// <summary>
        /// A "r:1,r:7" leírás sorait hozza létre; ezek oszlopait a kitöltött cellák adják (a legtöbb
        /// kitöltött cella, egyenlő szélességgel).
        /// </summary>
        public void Tablazatcreate(ref BackgroundWorker bw, DoWorkEventArgs we, string leiras)
        {
            foreach (string t in leiras.Split(','))
            {
                TPdfRowDef Se = Sor(Convert.ToInt32(t.Trim().Substring(2)));
                Se.oszlopokszama = 0;
                Se.automatikus = true;
                Se.fejlecujoldalon = true;
            }
        }

        // A ts. sorleírás (a tömb szükség szerint bővül).
        private TPdfRowDef Sor(int ts)
        {
            if (ts >= Rows.Length)
            {
                TPdfRowDef[] uj = new TPdfRowDef[ts + 1];
                Rows.CopyTo(uj, 0);
                for (int i = Rows.Length; i <= ts; i++) uj[i] = new TPdfRowDef(this, i);
                Rows = uj;
            }
            if (Rows[ts] == null) Rows[ts] = new TPdfRowDef(this, ts);
            return r[ts];
        }

        /// <summary>A sor adat-ba írt feliratai lesznek a fejléce (az 1. sorral íródik ki, és új lapon is).</summary>
        public void TablazatFejlecRajzol(int ts)
        {
            TPdfRowDef Se = Sor(ts);
            Array.Copy(Se.adat, Se.fejlecadat, Se.adat.Length);
            Se.fejlecalavonal = true;
            Se.fejlecujoldalon = true;
        }

        public void TablazatSorRajzol(int ts)
        {
            TablazatSorRajzol(ts, false);
        }

        /// <summary>
        /// A sorok (mindegyik: ennyi oszlop) és a mezők (sorban az oszlopok) a következő szabad
        /// sorleírásokba kerülnek. A számokat a hívók maguk formázzák.
        /// </summary>
        public void Tablazatdefinicio(int[] sorok, TextMezok[] mezok, string numberformat, string alcim, string[] fejlec)
        {
            if (!string.IsNullOrEmpty(alcim)) alcimsor(alcim);
            int m = 0;
            foreach (int n in sorok)
            {
                if (kovetkezosor == 1) m_tfMez0 = new List<TextMezok>(mezok.Skip(m).Take(n));
                TPdfRowDef Se = Sor(kovetkezosor++);
                Se.oszlopokszama = n;
                Se.fejlecalavonal = true;
                Se.fejlecujoldalon = true;
                for (int i = 0; i < n; i++, m++)
                {
                    Se.fejlecadat[i] = fejlec != null && m < fejlec.Length ? fejlec[m] : mezok[m].fejlec;
                    Se.szelesseg[i] = mezok[m].szelesseg;
                    Se.igazitas[i] = (int)mezok[m].horizontalAlign;
                }
            }
        }

        /// <summary>Alcím sor: kitöltött sáv a táblázat szélességében, benne a szöveg.</summary>
        public void alcimsor(string s)
        {
            double h = base.PDF.GetTextHeight();
            base.PDF.DrawBox(Lapbalszel, Position, PageRightEdge - Lapbalszel, h, 1);
            base.PDF.SetTextAlign(0);
            base.PDF.DrawText(Lapbalszel, Position - base.PDF.GetTextBound(2), s);
            Position -= h;
        }

        // Egy sor magassága a kiválasztott betűvel, és a számoszlopok jobb széle.
        public double SorMagassag
        {
            get { return base.PDF.GetTextHeight(); }
        }

        public double fSzamokVX
        {
            get { return PageRightEdge; }
        }

        /// <summary>
        /// Az m_tfMez0 mezői egy sorban a PDF.TranslateTransformation kezdőpontjától: p[0] a sor
        /// szélessége, p[1] a cella magassága; a cellák szövege a sor adat-a, a mező igazításával.
        /// </summary>
        public void CellaRajzol(ReportRows sor, double[] p)
        {
            double w = p[0] / Math.Max(1, m_tfMez0.Count);
            for (int i = 0; i < m_tfMez0.Count; i++)
            {
                TextMezok mezo = m_tfMez0[i];
                lap.SetTextAlign((TextAlign)(int)mezo.horizontalAlign);
                lap.DrawRectangle(i * w, 0, w, p[1]);
                lap.DrawTextBox(i * w, 0, w, p[1], i < sor.adat.Count ? sor.adat[i] : mezo.oldaladat, (int)mezo.verticalAlign);
            }
            lap.SetTextAlign(TextAlign.Left);
        }
    }

    /// <summary>A lista egy sorleírása a program kiegészítő mezőivel; a sort a saját riportja írja ki.</summary>
    public class TPdfRowDef : kalmarcs.TPdfRowDef
    {
        private readonly TPDFReport report;
        internal readonly int ts;
        private string[] fejlec;
        internal bool fejleckiirva;

        public string[] adatsor = new string[kprint.pdfreport.MaxOszlop];
        public int[] adatid = new int[kprint.pdfreport.MaxOszlop];
        // SorKiir betűi: 1. cella és a többi (-1 stílus: a sor saját betűje).
        public int fsize1, fsize2, fontstyle1 = -1, fontstyle2 = -1;
        public int szamlalonyomtatas;
        public string tiszta;
        public int alma;
        public string adat31;
        public double aktualpagey1;
        // Tablazatcreate sora: az oszlopokat a kitöltött cellák adják.
        internal bool automatikus;
        // A sor azon mezőinek (id) bitjei, amelyek telephelyi adatok.
        public long telepadt;

        public TPdfRowDef(TPDFReport report, int ts)
        {
            this.report = report;
            this.ts = ts;
            for (int i = 0; i < adatsor.Length; i++) adatsor[i] = "";
        }

        /// <summary>true: a fejlecadat-ba írt sorhoz félreteszi az oszlopfejléceket; false: visszaállítja őket.</summary>
        public void kiirsor(bool be)
        {
            if (be)
                fejlec = (string[])fejlecadat.Clone();
            else if (fejlec != null)
                Array.Copy(fejlec, fejlecadat, fejlec.Length);
        }

        /// <summary>Az i. cella törlése, a későbbiek eggyel előrébb lépnek.</summary>
        public void torol(int i)
        {
            Array.Copy(adat, i + 1, adat, i, adat.Length - i - 1);
            adat[adat.Length - 1] = "";
        }

        /// <summary>Az i. cellába írt minta ({0:N2} formában) megkapja az értéket.</summary>
        public void nm(int i, object ertek)
        {
            adat[i] = string.Format(adat[i], ertek);
        }

        // Az oszlopok száma a legtöbb kitöltött cella (fejlécben vagy adatban), egyenlő szélességgel.
        internal void Oszlopok(bool fejleccel)
        {
            for (int i = kprint.pdfreport.MaxOszlop; i > oszlopokszama; i--)
                if (!string.IsNullOrEmpty(adat[i - 1]) || fejleccel && !string.IsNullOrEmpty(fejlecadat[i - 1]))
                {
                    oszlopokszama = i;
                    break;
                }
            for (int i = 0; i < oszlopokszama; i++)
                szelesseg[i] = 100.0 / oszlopokszama;
        }

        /// <summary>A fejlecadat-ba írt sort írja ki; elsőre a félretett oszlopfejlécekkel.</summary>
        public void sorkiir()
        {
            Array.Copy(fejlecadat, adat, adat.Length);
            if (fejlec != null) Array.Copy(fejlec, fejlecadat, fejlec.Length);
            report.TablazatSorRajzol(ts, !fejleckiirva);
        }
    }

    /// <summary>Egy sorba kiírandó elemek gyűjtője (SorKiir).</summary>
    public class ppPDFElemInfo
    {
        public List<string> Elemek = new List<string>();

        public void Clear()
        {
            Elemek.Clear();
        }

        public void AddElem(string elem)
        {
            Elemek.Add(elem);
        }
    }

    public enum TextAlign { Left = 0, Center = 1, Right = 2 }

    public enum Measurement { Points = 0, Millimeters = 1, Inches = 2 }

    public enum EncodingType { Standard = 0, Unicode = 1 }

    public enum Mode { Normal = 0 }

    /// <summary>
    /// A riport PDF-je XY pozícióval (a lap tetejétől lefelé mérve): SetXY-ra ír az Esz és az
    /// InsertTextOutput; a betű a SetFitText* adatokra méretezhető.
    /// </summary>
    public class TPdfLap
    {
        private readonly DebenuPDFLibraryDLL1014.PDFLibrary pdf;
        private double x, y, fitmeret;

        public TPdfLap(DebenuPDFLibraryDLL1014.PDFLibrary pdf)
        {
            this.pdf = pdf;
        }

        public void SetTextAlign(TextAlign a) { pdf.SetTextAlign((int)a); }
        public void SetMeasurementUnits(Measurement m) { pdf.SetMeasurementUnits((int)m); }
        public void SetPageDimensions(double w, double h) { pdf.SetPageDimensions(w, h); }
        public void SetXY(double x, double y) { this.x = x; this.y = y; }
        public int GetTextWidth(string s) { return (int)Math.Round(pdf.GetTextWidth(s)); }
        public double GetTextHeight() { return pdf.GetTextHeight(); }
        public void SetTextSize(double size) { pdf.SetTextSize(size); }
        public void InsertPage() { pdf.NewPage(); }
        public void NewPage() { pdf.NewPage(); }
        public void DrawTextBox(double left, double top, double width, double height, string s, int options) { pdf.DrawTextBox(ox + left, oy + top, width, height, s, options); }

        /// <summary>A fájl nevével a TrueType betű (a kódolás mindig Unicode).</summary>
        public void SetFont(string path, EncodingType e)
        {
            pdf.AddTrueTypeFont(System.IO.Path.GetFileNameWithoutExtension(path), 1);
        }

        // Csak kitöltött (Normal) szövegírás van, ezt rajzolja a PDF mindig.
        public void SetFontMode(Mode m, int w) { }

        // A szöveg ekkora betűvel fér a szélességbe / magasságba; a kettő közül a kisebb marad.
        public void SetFitTextWidthData(double w, string s)
        {
            pdf.SetTextSize(1);
            Fit(w / pdf.GetTextWidth(s));
        }

        public void SetFitTextHeightData(double h, string s)
        {
            pdf.SetTextSize(1);
            Fit(h / pdf.GetTextHeight());
        }

        private void Fit(double meret)
        {
            fitmeret = fitmeret > 0 ? Math.Min(fitmeret, meret) : meret;
            pdf.SetTextSize(fitmeret);
        }

        public void InsertTextOutput(double x, double y, string s, int sorok)
        {
            SetXY(x, y);
            Kiir(s);
            fitmeret = 0;
        }

        internal void Kiir(string s)
        {
            pdf.DrawText(x, pdf.PageHeight() - y, s);
        }

        //===== A lap alulról mért (a könyvtár szerinti) koordinátái, a TranslateTransformation kezdőpontjától

        private double ox, oy;

        /// <summary>A betű neve (a kiválasztás sikere).</summary>
        public bool SelectFont(string nev)
        {
            return pdf.AddTrueTypeFont(nev, 1) != 0;
        }

        // Szín 0xRRGGBB egészként: előtér (szöveg, vonal) és kitöltés.
        public void SetForeground(int szin)
        {
            pdf.SetTextColor((szin >> 16 & 255) / 255.0, (szin >> 8 & 255) / 255.0, (szin & 255) / 255.0);
            pdf.SetLineColor((szin >> 16 & 255) / 255.0, (szin >> 8 & 255) / 255.0, (szin & 255) / 255.0);
        }

        public void SetFillColor(int szin)
        {
            pdf.SetFillColor((szin >> 16 & 255) / 255.0, (szin >> 8 & 255) / 255.0, (szin & 255) / 255.0);
        }

        /// <summary>A rajzolás kezdőpontja (x, y) + (oszlop, sor) * lepes; arany nincs használva (0).</summary>
        public void TranslateTransformation(double x, double y, int sor, int oszlop, double lepes, double arany)
        {
            ox = x + oszlop * lepes;
            oy = y + sor * lepes;
        }

        /// <summary>Keret; (x, y) a bal felső sarka.</summary>
        public void DrawRectangle(double x, double y, double width, double height)
        {
            pdf.DrawBox(ox + x, oy + y, width, height, 0);
        }

        /// <summary>EAN-13 vonalkód a szöveg számjegyeiből; (x, y) a bal felső sarka.</summary>
        public void DrawBarcode(double x, double y, double width, double height, string s, int tipus, int opciok)
        {
            pdf.DrawBarcode(ox + x, oy + y, width, height, obratiacommon.strproc.Ean13M(s), tipus, opciok);
        }

        /// <summary>n új lap; a lapok száma.</summary>
        public int AddPage(int n)
        {
            for (int i = 0; i < n; i++) pdf.NewPage();
            return pdf.PageCount();
        }

        public void SetCurrentPage(int n) { pdf.SelectPage(n); }
        public int GetPageCount() { return pdf.PageCount(); }
    }

    /// <summary>A lista fejléce: cégsor és cím.</summary>
    public class Listafej
    {
        public string ceg, cim;

        public Listafej(string ceg, string cim)
        {
            this.ceg = ceg;
            this.cim = cim;
        }
    }

    public class TCegadatok
    {
        public string CegNev = string.Empty, CegVaros = string.Empty, CegUtca = string.Empty, CegHazSzam = string.Empty;
    }

    public enum ALIGN_TEXT { LEFT = 0, CENTER = 1, RIGHT = 2 }

    // A DrawTextBox függőleges igazítása: közép 1, fent 2, lent 3.
    public enum ALIGN_VERTICAL { MIDDLE = 1, TOP = 2, BOTTOM = 3 }

    /// <summary>Egy táblázatoszlop (mező): felirat, szélesség (%), igazítás, a cellába írt szöveg.</summary>
    public class TextMezok
    {
        public string fejlec, oldaladat = string.Empty;
        public double szelesseg;
        public ALIGN_TEXT horizontalAlign;
        public ALIGN_VERTICAL verticalAlign = ALIGN_VERTICAL.TOP;

        public TextMezok(string fejlec, double szelesseg, ALIGN_TEXT horizontalAlign)
        {
            this.fejlec = fejlec;
            this.szelesseg = szelesseg;
            this.horizontalAlign = horizontalAlign;
        }
    }

    /// <summary>A CellaRajzol sora: a cellák szövege és a sor színe.</summary>
    public class ReportRows
    {
        public List<string> adat = new List<string>();
        public int[] sorszin;
    }

    /// <summary>Etikett lap beállítása (mm): lap, margók, címke, címkék közti rés, betű, vonalkód.</summary>
    public class TEtikettParameter
    {
        public double lapwidth = 210, lapheight = 297, lapbalramargo = 0, lapjobbramargo = 0, lapfelsoramargo = 0, lapalsoramargo = 0;
        public double etikettwidth = 70, etikettheight = 37, etikettbalmargo = 3;
        public double blokketseregbalmargo, blokketseregjobbmargo, blokketseregfelsomargo, blokketseregalsomargo;
        public int etikettoszlop = 3, etikettsor = 8;
        public int fontmeret = 10, fontstilus;
        public string fontnev = "Arial";
        public double barcodemagas = 12, barcodeszele = 40;
    }

    /// <summary>Az etikett listák lapbeállításai; az első a 3×8-as A4-es címkelap.</summary>
    public class TAlmintaParameter
    {
        public List<TEtikettParameter> Elliptikettparameter = new List<TEtikettParameter> { new TEtikettParameter() };
    }

    public static class TelepadtBit
    {
        // Az id. bit be van-e állítva.
        public static bool HasBit(this long bitek, int id)
        {
            return (bitek >> id & 1) != 0;
        }
    }

    public static class TFoFejlecDefSzuro
    {
        // Egy szűrési feltétel sora a lista főfejlécébe (FoFejlecPrint írja ki).
        public static void SzuroAdd(this kalmarcs.TFoFejlecDef fofejlec, string szuro)
        {
            fofejlec.szurok.Add(szuro);
        }
    }
}
