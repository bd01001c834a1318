using System;

namespace obratia
{
    /// <summary>
    /// Row of the item lists read with Database.SqlQuery (sellable-item value, stock value and
    /// margin lists, torzsadatok.NzElabeKertekLista/ForgasKeszletertek/arres).
    /// </summary>
    public class elabe
    {
        public int termekid { get; set; }
        public int cikkid { get; set; }
        public string kid1 { get; set; }
        public string kid2 { get; set; }
        public string termeknev { get; set; }
        public string cikknev { get; set; }
        public string knev { get; set; }
        public string kargyakod { get; set; }
        public string polc { get; set; }
        public string mennyegys { get; set; }
        public double mennyi1 { get; set; }
        public double nyiker { get; set; }
        public double ertek { get; set; }
        public int hestet { get; set; }
        public int tnyilvant { get; set; }
        public double eladmenny { get; set; }
        public double eladmene { get; set; }
        public double bekerulesi { get; set; }
        public bool hibauzenet { get; set; }
        public string hibauzenetstr { get; set; }
    }

    /// <summary>
    /// Stock movement data that elabesegedfeltolt reads once for a period and Mennyiakeszletertek
    /// works from.
    /// </summary>
    public class elabeseged
    {
        public int termekid { get; set; }
        public DateTime datum { get; set; }
        // Signed by the document type's direction: incoming positive, outgoing negative.
        public decimal mennyiseg { get; set; }
        public decimal nyilvertek { get; set; }
        public decimal eladertek { get; set; }
    }

    /// <summary>
    /// Stock value of one product: termekid, fifo (valuation mode), the period, csekelabe and
    /// listakod go in; mennyiseg, ertek, elabeertek, eladertekintervallumban, egysar, hiba and
    /// hibastr come back from Mennyiakeszletertek.
    /// </summary>
    public class keszletertek
    {
        public int termekid { get; set; }
        public int fifo { get; set; }
        public DateTime datumtol { get; set; }
        public DateTime datumig { get; set; }
        public bool csekelabe { get; set; }
        public int listakod { get; set; }
        public double mennyiseg { get; set; }
        public double ertek { get; set; }
        public double elabeertek { get; set; }
        public double eladertekintervallumban { get; set; }
        public double egysar { get; set; }
        public bool hiba { get; set; }
        public string hibastr { get; set; }
    }

    /// <summary>
    /// Row of the stock-card and inventory lists (torzsadatok.KartonLeltarReszlet/LeltarFeladas/ForgasKeszletertek).
    /// </summary>
    public class kartonseged
    {
        public int termekid { get; set; }
        public string kid1 { get; set; }
        public string kid2 { get; set; }
        public string termeknev { get; set; }
        public string knev { get; set; }
        public string termekkod { get; set; }
        public short ev { get; set; }
        public DateTime datum { get; set; }
        public string ium { get; set; }
        public string ido { get; set; }
        public decimal mennyiseg { get; set; }
        public decimal fogkelt { get; set; }
    }

    /// <summary>
    /// Per-warehouse detail of one product on the inventory list: own stock, received and given
    /// out; the balance is sajat - bizad + bizkap.
    /// </summary>
    public class leltarseged_reszlet
    {
        public string raktid { get; set; }
        public decimal sajat { get; set; }
        public decimal bizkap { get; set; }
        public decimal bizad { get; set; }
    }
}
