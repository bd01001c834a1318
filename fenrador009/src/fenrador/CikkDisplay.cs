namespace fenrador
{
    /// <summary>
    /// A product row of the "Termékek" grid.
    /// </summary>
    public class CikkDisplay
    {
        public int termekid { get; set; }
        public string nev { get; set; }
        public string kid1 { get; set; }
        public string kid2 { get; set; }
        public string egyeb { get; set; }
        public bool Szolgaltatas { get; set; }
    }
}
