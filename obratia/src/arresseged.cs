namespace obratia
{
    /// <summary>
    /// Az árréslista egy sora: eladási és beszerzési érték, árrés és árrés%; hiba esetén hibastr az
    /// üzenet.
    /// </summary>
    public class arresseged
    {
        public int termekid { get; set; }
        public string termeknev { get; set; }
        public string knev { get; set; }
        public double mennyiseg { get; set; }
        public double ertekesites { get; set; }
        public double beszerzes { get; set; }
        public double arres { get; set; }
        public double arres_sz { get; set; }
        public bool hiba { get; set; }
        public string hibastr { get; set; }
    }
}
