namespace obratia
{
    /// <summary>
    /// A bizonylat rögzítésekor választható termék sora (a cikklista rácsához).
    /// </summary>
    public class CikkDisplayRogziteshez
    {
        public int termekid { get; set; }
        public termek termek { get; set; }
    }
}
