namespace obratia
{
    /// <summary>
    /// Termék a bizonylat tételrögzítés keresőrácsához (vbiz): kód, név és típus szerint keres és
    /// rendez.
    /// </summary>
    public class CikkDisplayRogziteshez
    {
        public int termekid { get; set; }

        public Termekadat termek { get; set; }

        public class Termekadat
        {
            public string termekkod { get; set; }
            public string nev { get; set; }
            /// <summary>0: készletes termék, más: szolgáltatás.</summary>
            public short tipus { get; set; }
        }
    }
}
