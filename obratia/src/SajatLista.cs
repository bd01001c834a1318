/*
 * Plain data carriers for list and report screens, with no database or UI code of their own. Most
 * classes are property or field bags filled and read elsewhere. The classes with constructors set
 * defaults so those members start non-null. TOsszesen also has a small per-day value calculation.
 * PartnerListaParams gathers the label and partner list settings, and partnerlistadisplayseged
 * carries one of those objects together with place-name lists.
 */
using System;
using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// One item row of a document, holding the document's ev, biztipid and bszam alongside the
    /// item's quantity, unit, prices, discount and VAT; it has no logic, so each value is only what
    /// the filler set.
    /// </summary>
    public class Vevoszallitolistadetail
    {
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public string raktid { get; set; }
        public int termekid { get; set; }
        public string termekkid { get; set; }
        public string termeknev { get; set; }
        public decimal mennyiseg { get; set; }
        public int kegysegid { get; set; }
        public string kegysegnev { get; set; }
        public decimal nettoeladar { get; set; }
        public decimal engedmeny { get; set; }
        public decimal nettodevizaeladar { get; set; }
        public int tetelid { get; set; }
        public decimal afa { get; set; }
        public string megjbiz { get; set; }
    }
    /// <summary>
    /// Public fields rather than properties; the constructor gives an id of 0 and an empty name, so
    /// a new instance never has a null krusernev.
    /// </summary>
    public class KruserLista
    {
        public int kruserid;
        public string krusernev;

        public KruserLista()
        {
            kruserid = 0;
            krusernev = string.Empty;
        }
    }

    /// <summary>
    /// A price type as an id and name pair; the string starts null because there is no constructor.
    /// </summary>
    public class ArtipLista
    {
        public int artipid { get; set; }
        public string artipnev { get; set; }
    }
    /// <summary>
    /// One class serves two row shapes, the VAT buckets and the top list rows; a given instance
    /// uses only the members of its shape and leaves the rest at their defaults.
    /// </summary>
    public class TOsszesen
    {
        public string devizanem;
        public double osszeg;
        // Per-VAT-rate buckets of the item lists (torzsadatok.NzElabeKertekLista): nev names the bucket, q counts
        // its rows, the others sum the row values.
        public int q;
        public string nev;
        public double afa;
        public double nyiker;
        public double verzio;
        public double polc;
        public double ossz;
        // A row of the top list (torzsadatok.CtopLista): kor* and Cg1..Cg4 are its printed texts, kr2 and
        // SzurtMezo the site id, OrderFieldValue the value of the chosen order field.
        public int rid;
        public string kor, kor2, kor2l, kor4, kor4l, kor7, kor8, val;
        public string Cg1, Cg2, Cg3, Cg4;
        public int kr1, kr2;
        public double Mennyiseg;
        public double Osszertek;
        public DateTime Frissit;
        public string SzurtMezo;
        public string OrderFieldValue;

        /// <summary>
        /// Only devizanem and osszeg are set here; kor, kor2, Cg1 to Cg4, val, nev, SzurtMezo and
        /// OrderFieldValue stay null, so readers of those strings must allow for null.
        /// </summary>
        public TOsszesen()
        {
            devizanem = string.Empty;
            osszeg = 0;
        }

        /// <summary>
        /// this() runs first, so for example new TOsszesen(5) has devizanem empty, osszeg 0 and kr2
        /// 5.
        /// </summary>
        public TOsszesen(int id) : this()
        {
            kr2 = id;
        }

        /// <summary>
        /// The value the row gives over the days from tol to ig: Osszertek is its value per day.
        /// </summary>
        public double naperteke(DateTime tol, DateTime ig)
        {
            // Taking .Date drops the times, so only whole calendar days count: from day 1 at 23:00
            // to day 3 at 01:00 is 2 days, and Osszertek 10 gives 20; the same day gives 0, and ig
            // before tol gives a negative result.
            return Osszertek * (ig.Date - tol.Date).Days;
        }
    }

    /// <summary>
    /// The master row of the rounding list, with fields for the document header, one item line, the
    /// old and rounded price and value, and the rounding details.
    /// </summary>
    public class Kerekiteslistamaster
    {
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public string biztipnev { get; set; }
        public int fizmodid { get; set; }
        public string fiznev { get; set; }
        public string bszamstr { get; set; }
        /// <summary>
        /// Nullable, like teljdat and fizhat, so a row may carry no issue, completion or payment
        /// date; code formatting them must check HasValue.
        /// </summary>
        public DateTime? bizkelt { get; set; }
        public string nev1 { get; set; }
        public decimal bruttovegosszeg { get; set; }
        public DateTime? teljdat { get; set; }
        public DateTime? fizhat { get; set; }
        public int termekid { get; set; }
        public string termeknev { get; set; }
        // The document's price type and the line's unit: the rounded price is written back to that price.
        public int artipid { get; set; }
        public int kegysegid { get; set; }
        public short devizae { get; set; }
        public decimal eladar { get; set; }
        public decimal devizaeladar { get; set; }
        public decimal nettoeladar { get; set; }
        public decimal bruttoeladar { get; set; }
        public decimal nettodevizaeladar { get; set; }
        public decimal bruttodevizaeladar { get; set; }
        public decimal bruttototnetto { get; set; }
        /// <summary>
        /// A kerekítés tizedesjegyeinek száma; ujeladar, ujertek és ujdevizaertek a kerekített
        /// ár és érték, arertek és devizaarertek a régi értékek.
        /// </summary>
        public int kerekites { get; set; }
        public decimal ujeladar { get; set; }
        public decimal ujertek { get; set; }
        public decimal ujdevizaertek { get; set; }
        public decimal arertek { get; set; }
        public decimal devizaarertek { get; set; }
        public int storno { get; set; }
        public int kruserid { get; set; }
        public string megjbiz { get; set; }
        public string megjnobiz { get; set; }
        // The rounding list's row (torzsadatok.VevoszallitoKerekitesLista): biztip2 and tetelcikkszam select its items.
        public string alcsoportkod { get; set; }
        public string vevomegj { get; set; }
        public string devizanem { get; set; }
        public string caneminnernev { get; set; }
        public decimal m { get; set; }
        public decimal tulmennyi { get; set; }
        public int biztip2 { get; set; }
        public string tetelcikkszam { get; set; }
    }

    public class PartnerListaParams
    {
        /// <summary>
        /// Two lists of the same EtikettListaSorrend type keep the label order and partner order
        /// apart; each field has a matching string pair for the chosen columns and their order.
        /// </summary>
        public List<EtikettListaSorrend> EtikettListaSorrend;
        public List<EtikettListaSorrend> PartnerListaSorrend;
        public List<EtikettAdat> Etikettek;
        public string EtikettListaSorrendOszlopok;
        public string EtikettListaSorrendOszlopokSorrend;
        public List<EtikettListaAdat> EtikettListaAdat;
        public string Etikettkivalasztott;
        public string Etikettsorrend;
        public string Etikettsorrendfontmeret;
        public List<EtikettListaAdat> PartnerListaAdat;
        public List<EtikettListaAdat> PartnerListaAdattelephely;
        public List<EtikettListaAdat> PartnerListaAdatvevokartya;
        public string Listarakerulopartneradat;
        public string Listarakerulotelephelyadat;
        public string Listarakerulovevokartyaadat;
        public string Listarakerulopartneradatsorrend;
        public string Listarakerulotelephelyadatsorrend;
        public string Listarakerulovevokartyaadatsorrend;
        public string PartnerListaSorrendOszlopok;
        public string PartnerListaSorrendOszlopokSorrend;
        public int listakod;
        /// <summary>
        /// A lista fajtája (a címhez): 0 partner, 1 megrendelő, 2 vevő, 3 és 4 szállítás, 5 kegyelet.
        /// </summary>
        public int PartnerListaTipus;

        /// <summary>
        /// Every list and string is created non-null, so callers can add to or append to any of
        /// them without checking.
        /// </summary>
        public PartnerListaParams()
        {
            EtikettListaSorrend = new List<EtikettListaSorrend>();
            PartnerListaSorrend = new List<EtikettListaSorrend>();
            Etikettek = new List<EtikettAdat>();
            EtikettListaSorrendOszlopok = string.Empty;
            EtikettListaSorrendOszlopokSorrend = string.Empty;
            EtikettListaAdat = new List<EtikettListaAdat>();
            Etikettkivalasztott = string.Empty;
            Etikettsorrend = string.Empty;
            Etikettsorrendfontmeret = string.Empty;
            PartnerListaAdat = new List<EtikettListaAdat>();
            PartnerListaAdattelephely = new List<EtikettListaAdat>();
            PartnerListaAdatvevokartya = new List<EtikettListaAdat>();
            Listarakerulopartneradat = string.Empty;
            Listarakerulotelephelyadat = string.Empty;
            Listarakerulovevokartyaadat = string.Empty;
            Listarakerulopartneradatsorrend = string.Empty;
            Listarakerulotelephelyadatsorrend = string.Empty;
            Listarakerulovevokartyaadatsorrend = string.Empty;
            PartnerListaSorrendOszlopok = string.Empty;
            PartnerListaSorrendOszlopokSorrend = string.Empty;
            // listakod starts at 301 unless the caller sets another value; PartnerListaTipus is
            // not set here, so it starts at 0, the partner kind in its summary.
            listakod = 301;
        }
    }

    /// <summary>
    /// A bundle of partner list settings and place-name lists handed to a display.
    /// </summary>
    public class partnerlistadisplayseged
    {
        public List<tcsoptip> tcsoptip;
        public List<string> telepules;
        public List<string> ttelepules;
        public PartnerListaParams ppar;

        /// <summary>
        /// Only the two place-name lists are created; tcsoptip and ppar stay null until assigned,
        /// so a display reading them must check or fill them first.
        /// </summary>
        public partnerlistadisplayseged()
        {
            telepules = new List<string>();
            ttelepules = new List<string>();
        }
    }
    /// <summary>
    /// The totals of a document, with each net and gross amount held both in base currency and in
    /// the deviza fields, and devizae alongside them.
    /// </summary>
    public class helyesbitetteadat
    {
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        /// <summary>
        /// Not nullable, unlike the dates in Kerekiteslistamaster, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime bizkelt { get; set; }
        public string bszamstr { get; set; }
        public decimal bruttovegosszeg { get; set; }
        public decimal devizabruttovegosszeg { get; set; }
        public short devizae { get; set; }
        public decimal nettovegosszeg { get; set; }
        public decimal devizanettovegosszeg { get; set; }
    }

}
