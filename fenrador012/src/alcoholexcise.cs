/*
 * Holds plain data shapes for the stock ledger and incoming-line queries, and for the running
 * totals built from them. Each class has only settable properties and no logic. Nothing is checked
 * on assignment, so an unset decimal reads as 0, an unset DateTime as DateTime.MinValue and an
 * unset string as null.
 */
using System;

namespace alcoholexcise
{
    /// <summary>
    /// One movement line of the stock ledger query (Listasql(0)), with the partner's group counts.
    /// </summary>
    public class Jovlistaresultclass
    {
        public string raktid { get; set; }
        public int termekid { get; set; }
        public string nev { get; set; }
        public string kid1 { get; set; }
        public string kid2 { get; set; }
        public string knev { get; set; }
        public string besorolas1 { get; set; }
        public decimal hufarnetto { get; set; }
        /// <summary>
        /// bizkelt is a non-nullable DateTime, so every row carries a date; a row whose date was
        /// never assigned reads as DateTime.MinValue.
        /// </summary>
        public DateTime bizkelt { get; set; }
        public string nev1 { get; set; }
        public string nev2 { get; set; }
        public string jovengszam { get; set; }
        public string mukengszam { get; set; }
        public string bszamstr { get; set; }
        public short besorolas { get; set; }
        public decimal mennyiseg { get; set; }
        /// <summary>
        /// mennyiseg and viszony are both decimal, so arithmetic between them stays exact in base
        /// 10 rather than in binary floating point.
        /// </summary>
        public decimal viszony { get; set; }
        public short eutip { get; set; }
        public int adorakt { get; set; }
        public int nker { get; set; }
        public int kker { get; set; }
    }

    /// <summary>
    /// Running totals of one warehouse and product block of the stock ledger.
    /// </summary>
    public class listavegosszeg
    {
        /// <summary>
        /// Every total starts at 0 in a new instance, so one fresh instance per warehouse and
        /// product block can be added to directly without setting anything first.
        /// </summary>
        public decimal egyenleg { get; set; }
        public decimal nyito { get; set; }
        public decimal belfbesz { get; set; }
        public decimal tagbesz { get; set; }
        public decimal impbesz { get; set; }
        public decimal visszaru { get; set; }
        public decimal belfert { get; set; }
        public decimal skisker { get; set; }
        public decimal tagert { get; set; }
        public decimal expert { get; set; }
        public decimal selejt { get; set; }
    }

    /// <summary>
    /// A product row of the "Termékek" grid with the packaging values kept in termek.param.
    /// </summary>
    public class cikwidthkiszereles
    {
        public int termekid { get; set; }
        public string kid1 { get; set; }
        public string kid2 { get; set; }
        public string nev { get; set; }
        public short tipus { get; set; }
        public string vpopmennyisegiegyseg { get; set; }
        public string kiszerelestipus { get; set; }
        /// <summary>
        /// alkoholfok is kept as a string, like the other packaging values here, so a caller must
        /// parse it before computing with it; a missing value stays null or empty rather than
        /// becoming 0.
        /// </summary>
        public string alkoholfok { get; set; }
        public bool Szolgaltatas { get; set; }
    }

    /// <summary>
    /// One incoming line of the "Bevételezési sorok" query (Listasql(1)).
    /// </summary>
    public class Vevolistaresultclass
    {
        public int partnerid { get; set; }
        public string nev1 { get; set; }
        public string nev2 { get; set; }
        public string adoszam { get; set; }
        public string mukengszam { get; set; }
        public string irsz { get; set; }
        public string telepules { get; set; }
        public string utca { get; set; }
        public string hazszam { get; set; }
        public string epulet { get; set; }
        public string lepcsohaz { get; set; }
        public string emelet { get; set; }
        public string ajto { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so every incoming line carries bizkelt and teljdat, and
        /// code that orders or filters by date has to choose which one it uses.
        /// </summary>
        public DateTime bizkelt { get; set; }
        public DateTime teljdat { get; set; }
        public string bszamstr { get; set; }
        public short eutip { get; set; }
        public decimal mennyiseg { get; set; }
        public decimal br { get; set; }
        public string nev { get; set; }
        /// <summary>
        /// param holds one unparsed string; any value inside it has to be pulled out by the code
        /// that reads the row.
        /// </summary>
        public string param { get; set; }
        public string besorolas1 { get; set; }
        public string knev { get; set; }
    }
}
