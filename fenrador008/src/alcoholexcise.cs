using System;
using System.Collections.Generic;

namespace alcoholexcise
{
    /// <summary>
    /// Partner address parts of a customer list row (Partnercim joins them).
    /// </summary>
    public class Vevolistaresultclass
    {
        public string utca { get; set; }
        public string hazszam { get; set; }
        public string epulet { get; set; }
        public string lepcsohaz { get; set; }
        public string emelet { get; set; }
        public string ajto { get; set; }
    }

    /// <summary>
    /// One value of the daily and the per-partner turnover queries.
    /// </summary>
    public class napiclass
    {
        public decimal ert { get; set; }
    }

    /// <summary>
    /// One row of the manufacturer list query: a partner and its summed quantity.
    /// </summary>
    public class gyariclass
    {
        public decimal ert { get; set; }
        public int partnerid { get; set; }
    }

    /// <summary>
    /// One partner line of the per-partner turnover list: one value per product group in csops
    /// and their sum in ossz.
    /// </summary>
    public class Ptoplistseged
    {
        public int srsz { get; set; }
        public string nev { get; set; }
        public decimal ossz { get; set; }
        public List<decimal> csops { get; set; } = new List<decimal>();
    }

    /// <summary>
    /// One invoice line of the invoice list query.
    /// </summary>
    public class szamlalistaseged
    {
        public string bszamstr { get; set; }
        public DateTime teljdat { get; set; }
        public DateTime fizhat { get; set; }
        public string nev { get; set; }
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public string termekkid { get; set; }
        public string tnev { get; set; }
        public decimal mennyi { get; set; }
        public string knev { get; set; }
        public decimal nettoeladar { get; set; }
        public decimal engedmeny { get; set; }
        public decimal afa { get; set; }
        public decimal bruttovegosszeg { get; set; }
    }

    /// <summary>
    /// One delivery note of the "Szállítólevelek" grid, with the columns its query selects.
    /// </summary>
    public class BetoltBizAdatRenravio
    {
        public DateTime bizkeletkezes { get; set; }
        public string biztipmegn { get; set; }
        public string biztipid { get; set; }
        public int bszam { get; set; }
        public DateTime induldat { get; set; }
        public int enid { get; set; }
        public DateTime fizhat { get; set; }
        public string szallsz { get; set; }
        public DateTime keletkezett { get; set; }
        public string vnev { get; set; }
        public string vutotag { get; set; }
        public string eut { get; set; }
        public string vhsz { get; set; }
        public string vhazszam { get; set; }
        public string vepulet { get; set; }
        public string vlepcsohaz { get; set; }
        public string velevelet { get; set; }
        public string vemelet { get; set; }
        public string vajto { get; set; }
        public string deviza { get; set; }
        public string nev1 { get; set; }
    }
}
