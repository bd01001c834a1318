using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace obratia
{
    /// <summary>
    /// Builds a list as CSV: cells of the current row are set by column index, Write adds the
    /// row, Save writes the file (UTF-8 with BOM, ';' separated, as Excel opens it).
    /// </summary>
    public class csvcreate : IDisposable
    {
        public int Listakod;
        // The writer always makes CSV.
        public bool csv = true;
        public string Elvalaszto = ";";
        private string fnev;
        private readonly SortedDictionary<int, string> aktsor = new SortedDictionary<int, string>();
        private bool csoportkezd;
        private readonly List<SortedDictionary<int, string>> sorok = new List<SortedDictionary<int, string>>();
        // Rows added by Write; sorok runs further when a formula was set in a row not yet written.
        private int irtsorok;

        public csvcreate()
        {
        }

        public csvcreate(string[] fejlec, string elvalaszto)
        {
            Elvalaszto = elvalaszto;
            for (int i = 0; i < fejlec.Length; i++) Cellamodi(i, fejlec[i], csvCellState.texString);
            Write(true);
            clearrow();
        }

        // A list under its title: the file takes the title's name (an empty title keeps the
        // default name).
        public csvcreate(string cim)
        {
            if (!string.IsNullOrEmpty(cim)) fnev = Path.Combine(Path.GetTempPath(), cim + ".csv");
        }

        // A list with the header texts of the screen scr (already read into fejlec), saved
        // under the list's name when it has one.
        public csvcreate(string scr, string[] fejlec, string listanev) : this(fejlec, ";")
        {
            if (!string.IsNullOrEmpty(listanev)) fnev = Path.Combine(Path.GetTempPath(), listanev + ".csv");
        }

        // The file's name; unless set, a file of the list code in the temp folder.
        public string filename
        {
            get { return fnev ?? (fnev = Path.Combine(Path.GetTempPath(), "lista" + Listakod.ToString() + ".csv")); }
            set { fnev = value; }
        }

        public void Cellamodi(int idx, string ertek, csvCellState allapot)
        {
            if ((allapot & csvCellState.startgroup) != 0) csoportkezd = true;
            aktsor[idx] = Cellaszoveg(ertek, (csvCellState)((int)allapot & 0xFF));
        }

        // CSV has no formatting: a formatted cell is written as any other.
        public void Cellamodi(int idx, string ertek, csvCellState allapot, bool formazott)
        {
            Cellamodi(idx, ertek, allapot);
        }

        // A number cell; an empty value leaves the cell empty.
        public void Cellamodi(int idx, decimal? ertek)
        {
            SetValue(idx, ertek);
        }

        public void Cellamodi(int idx, DateTime ertek)
        {
            SetValue(idx, ertek);
        }

        public void Cella(int idx, string ertek)
        {
            Cellamodi(idx, ertek, csvCellState.texString);
        }

        public void Fcella(int idx, double ertek, string format)
        {
            Cellamodi(idx, ertek.ToString(format), csvCellState.texFloat);
        }

        public void CellAdd(ref int idx, string ertek, csvCellState allapot)
        {
            Cellamodi(idx++, ertek, allapot);
        }

        public void SetValueT(int idx, string ertek)
        {
            Cellamodi(idx, ertek, csvCellState.texString);
        }

        public void SetValue(int idx, object ertek)
        {
            if (ertek == null || ertek == DBNull.Value) Cellamodi(idx, "", csvCellState.texNotUsed);
            else if (ertek is string) Cellamodi(idx, (string)ertek, csvCellState.texString);
            else if (ertek is DateTime) Cellamodi(idx, ((DateTime)ertek).ToString("yyyy.MM.dd"), csvCellState.texDate);
            else Cellamodi(idx, Convert.ToString(ertek, CultureInfo.CurrentCulture), csvCellState.texFloat);
        }

        // A formula cell (row and column counted from 1); a row not yet written gets it when it is.
        public void writesumformula(int sor, int oszlop, string formula)
        {
            while (sorok.Count < sor) sorok.Add(new SortedDictionary<int, string>());
            sorok[sor - 1][oszlop] = Cellaszoveg("=" + formula, csvCellState.texFloat);
        }

        // Adds the current row; the cells stay until clearrow/NewRow. A header row is written
        // the same way: CSV has no formatting.
        public void Write(bool fejlec)
        {
            if (csoportkezd && irtsorok > 0) Sorir(new SortedDictionary<int, string>());
            csoportkezd = false;
            Sorir(new SortedDictionary<int, string>(aktsor));
        }

        private void Sorir(SortedDictionary<int, string> sor)
        {
            if (irtsorok < sorok.Count)
            {
                foreach (KeyValuePair<int, string> keplet in sorok[irtsorok]) sor[keplet.Key] = keplet.Value;
                sorok[irtsorok] = sor;
            }
            else sorok.Add(sor);
            irtsorok++;
        }

        // The list's title as a row of its own.
        public void Fejlec(string cim)
        {
            clearrow();
            Cellamodi(1, cim, csvCellState.texString);
            Write(true);
            clearrow();
        }

        public void Write()
        {
            Write(false);
        }

        public void Writeempty()
        {
            Sorir(new SortedDictionary<int, string>());
        }

        public void NewRow()
        {
            clearrow();
        }

        public void clearrow()
        {
            aktsor.Clear();
            csoportkezd = false;
        }

        private string Szoveg()
        {
            int min = sorok.Where(s => s.Count > 0).Select(s => s.Keys.First()).DefaultIfEmpty(0).Min();
            StringBuilder sb = new StringBuilder();
            foreach (SortedDictionary<int, string> s in sorok)
            {
                if (s.Count > 0)
                {
                    int max = s.Keys.Last();
                    string v;
                    sb.Append(string.Join(Elvalaszto, Enumerable.Range(min, max - min + 1).Select(i => s.TryGetValue(i, out v) ? v : "")));
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        public void Save()
        {
            string dir = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(filename, Szoveg(), new UTF8Encoding(true));
        }

        public void Dispose()
        {
            sorok.Clear();
            irtsorok = 0;
            aktsor.Clear();
        }

        private string Cellaszoveg(string ertek, csvCellState allapot)
        {
            if (ertek == null || allapot == csvCellState.texNotUsed) return "";
            if (allapot == csvCellState.numString) return "=\"" + ertek.Replace("\"", "\"\"") + "\"";
            bool idezni = ertek.IndexOf(Elvalaszto, StringComparison.Ordinal) >= 0 || ertek.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0;
            return idezni ? "\"" + ertek.Replace("\"", "\"\"") + "\"" : ertek;
        }
    }
}
