using System;
using System.Diagnostics;

namespace obratia
{
    /// <summary>
    /// Cost split of a document (felbontas) with the names of its project, cost type and cost
    /// centre; dbr is the amount as displayed.
    /// </summary>
    public class felbontasseged
    {
        public int felbontasid { get; set; }
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public Nullable<int> projektkod { get; set; }
        public Nullable<int> knemkod { get; set; }
        public Nullable<int> helykod { get; set; }
        public Nullable<decimal> szazalek { get; set; }
        public decimal ertek { get; set; }
        public Nullable<decimal> devertek { get; set; }
        public string devrovnev { get; set; }
        public string pnev { get; set; }
        public string nnev { get; set; }
        public string hnev { get; set; }
        public string dbr { get; set; }
    }

    /// <summary>
    /// Detail row of the document list (Reszletessqlosszeallit), printed by reszletessorek.
    /// </summary>
    public class reszletesmaster
    {
        public string bizkod3 { get; set; }
        public string vevotetmegj { get; set; }
        public string tkcikkszam { get; set; }
        public string tetelcikkszam { get; set; }
        public string tetelcikkmegj { get; set; }
        public decimal tetelmennyi { get; set; }
        public string tetelcikkkod { get; set; }
        public string bszintartip { get; set; }
        public string tetelgyariszam { get; set; }
        public string catMegj { get; set; }
    }

    /// <summary>
    /// A pair of values (e.g. page and its dinamikus flag of a NAV form).
    /// </summary>
    public class LapDinamikus<T1, T2>
    {
        public T1 lap { get; set; }
        public T2 dinamikus { get; set; }

        public LapDinamikus(T1 lap, T2 dinamikus)
        {
            this.lap = lap;
            this.dinamikus = dinamikus;
        }
    }

    /// <summary>
    /// Progress timer of a list run: Start(n) for n rows, Inc() after each row; gives the elapsed
    /// and the estimated remaining time and the share done in percent.
    /// </summary>
    public class Average
    {
        private readonly Stopwatch sw = new Stopwatch();
        private int db;
        private int kesz;

        /// <summary>Milliseconds from Start to the last Inc.</summary>
        public long LastMilisec { get; private set; }

        public void Start(int db)
        {
            this.db = db;
            kesz = 0;
            LastMilisec = 0;
            sw.Restart();
        }

        public void Inc()
        {
            kesz++;
            LastMilisec = sw.ElapsedMilliseconds;
        }

        public string Elapsed()
        {
            return Idostr(sw.ElapsedMilliseconds);
        }

        /// <summary>Average time of the rows done so far times the rows left.</summary>
        public string EstimateRemain()
        {
            if (kesz == 0) return Idostr(0);
            return Idostr(LastMilisec / kesz * Math.Max(db - kesz, 0));
        }

        public double ProsseccingArany()
        {
            return db > 0 ? Math.Min(100.0, 100.0 * kesz / db) : 0;
        }

        private static string Idostr(long ms)
        {
            return TimeSpan.FromMilliseconds(ms).ToString(@"hh\:mm\:ss");
        }
    }
}
