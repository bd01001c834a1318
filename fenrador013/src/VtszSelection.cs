namespace fenrador
{
    /// <summary>
    /// A VTSZ code of the grid and whether it is ticked for the data file.
    /// </summary>
    public class VtszSelection
    {
        public string vtszkival { get; set; }
        public bool jel { get; set; }
    }

    /// <summary>
    /// Quantity (kb) and net value totals of one VTSZ code within one document.
    /// </summary>
    public class TempVtszTotal
    {
        public string vtsz { get; set; }
        public decimal kb { get; set; }
        public decimal netto { get; set; }
    }
}
