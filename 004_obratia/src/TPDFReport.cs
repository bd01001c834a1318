using System;
using System.Collections.Generic;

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
        public new void TablazatSorRajzol(int ts, bool f)
        {
            if (ts > 0)
            {
                r[ts].aktualpagey1 = Position;
                r[ts].fejleckiirva |= f;
            }
            base.TablazatSorRajzol(ts, f);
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
        public void DrawTextBox(double left, double top, double width, double height, string s, int options) { pdf.DrawTextBox(left, top, width, height, s, options); }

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
