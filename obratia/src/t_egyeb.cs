using System;
using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// eredeti információk a termékről
    /// </summary>
    public class tka
    {
        /// <summary>
        /// adott termék egyedi sorszáma (PK)
        /// </summary>
        public int termekid;

        /// <summary>
        /// kapcsolatos mennyiségi egységnek a sorszáma
        /// </summary>
        public int kegysegid;

        /// <summary>
        /// Starts at zero unless set; consumers get zero, not an absent value, when nothing was
        /// assigned.
        /// </summary>
        public int afakeyert = 0;
    }

    /// <summary>
    /// Biz rögzítéséhez szükséges lehetőségek
    /// </summary>
    public class bizrogzitseged
    {
        /// <summary>
        /// Set by the caller; it has no initializer, unlike rogzbiztips, and most lists here also
        /// start as null.
        /// </summary>
        public UserParams up;
        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<tbiztipadat> rogzbiztips = new List<tbiztipadat>();

        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<fizmoddispl> rogzfizmods;
        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<artip> rogzartips;
        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<nyelv> rogznyelvs;
        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<banktipdispl> rogzbanks;
        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<devizatipdispl> rogzdevizatips;
        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<tcsoptip> tcsoptip;
        /// <summary>
        /// a listában tárolt adatok helyi adatok
        /// </summary>
        public List<raktar> rogzraktars;
        /// <summary>
        /// Áfatípusok
        /// </summary>
        public List<afatip> rogzafatip;


    }

    /// <summary>
    /// EHIVA típusú tételek hozzáadásánál listázandó tételek adatai
    /// </summary>
    public class ehivarcpenzadat
    {
        /// <summary>
        /// Year of the document; with biztipid and bszam it forms the document's identifying key.
        /// </summary>
        public short ev { get; set; }
        /// <summary>
        /// A bizonylattípus (biz_tip) tábla kapcsolati kulcsa
        /// </summary>
        public int biztipid { get; set; }
        /// <summary>
        /// Sorszáma az adott típuson belül (bizonylatszám)
        /// </summary>
        public int bszam { get; set; }
        /// <summary>
        /// Year of the referenced document; together with hivbiztipid and hivbszam it names the
        /// document whose items are taken over.
        /// </summary>
        public short hivev { get; set; }
        /// <summary>
        /// Átveendő tétel(ek) adata
        /// </summary>
        public int hivbiztipid { get; set; }
        /// <summary>
        /// Átveendő tétel(ek) adata
        /// </summary>
        public int hivbszam { get; set; }
        /// <summary>
        /// Átveendő tétel(ek) adata
        /// </summary>
        public string hivbiznev { get; set; }
        /// <summary>
        /// Stored as a short; the same field appears on BetoltBizAdat.
        /// </summary>
        public short besorolas { get; set; }
        /// <summary>
        /// Formatted document number for display, kept beside the numeric bszam.
        /// </summary>
        public string bszamstr { get; set; }

    }

    /// <summary>
    /// Érték felvitelnél vagy tétel hozzáadásnál a szállító és a módosítandó értékkel kapcsolatos kezdő adatok
    /// </summary>
    public class szallitohivadat
    {
        /// <summary>
        /// Text fields start as empty strings rather than null, so callers can read or concatenate
        /// them before any data is loaded.
        /// </summary>
        public string bszamstr = string.Empty;
        /// <summary>
        /// The issue date defaults to the local clock reading taken when the instance is created,
        /// not when it is later used, so a long-lived instance keeps an old time until it is
        /// overwritten.
        /// </summary>
        public DateTime bizkelt = DateTime.Now;
        public string nev = string.Empty;
        /// <summary>
        /// Zero is the default type key; code reading this holder cannot tell an unset type from a
        /// stored zero.
        /// </summary>
        public int biztipid = 0;
    }

    /// <summary>
    /// Rögzíteshez szükséges kis mozzanat, ahol a termek id tulajdonság int formájú
    /// </summary>
    public class kegysegrogziteshez
    {
        public string nev { get; set; }
        /// <summary>
        /// A termékadat a mennyiségi egység azonosítója
        /// </summary>
        public int kegysegid { get; set; }
        public short alap { get; set; }
        /// <summary>
        /// Price fields are doubles; rounding for display or storage happens outside this holder.
        /// </summary>
        public double netto { get; set; }
        public double dnetto { get; set; }
        public double nnetto { get; set; }
        /// <summary>
        /// Ratio of this unit, stored with the other unit fields; alap is kept alongside it as a
        /// short.
        /// </summary>
        public double viszony { get; set; }
    }
    
    /// <summary>
    /// Újtetel hozzáadásnál szükséges segédadatok, 2017. 11. 29.
    /// </summary>
    public class ujtetelsegedadat
    {
        /// <summary>
        /// Alapértékek
        /// </summary>
        public ttermekadat t = new ttermekadat();
        /// <summary>
        /// Termék összes regisztrált mennyisége
        /// </summary>
        public List<kegysegrogziteshez> allkegyseg = new List<kegysegrogziteshez>();
        /// <summary>
        /// Áfa típus
        /// </summary>
        public afatip afa = new afatip();
        /// <summary>
        /// Tétel adataival kapcsolatos segédadatok
        /// </summary>
        public tteteladat tte = new tteteladat();
        /// <summary>
        /// Tétel árával kapcsolatos számolásnál szükséges áffal korrigált osztószám
        /// </summary>
        public double engi = 0.0;

        /// <summary>
        /// Gyári szám szükségessége
        /// </summary>
        public bool gyariszamszukseges = false;
    }

    /// <summary>
    /// Betöltendő bizonylathoz kapcsolódó alap adatok gyűjtménye
    /// </summary>
    public class BetoltBizAdat
    {
        /// <summary>
        /// Year, type key and number together identify the document to load.
        /// </summary>
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public DateTime bizkelt { get; set; }
        public string biznev { get; set; }
        public string bszamstr { get; set; }
        /// <summary>
        /// Gross totals are held as double, so sums may carry binary rounding error.
        /// </summary>
        public double bruttovegosszeg { get; set; }
        public double devizabruttovegosszeg { get; set; }
        public string devrovnev { get; set; }
        public short besorolas { get; set; }
    }

    /// <summary>
    /// Betöltendő bizonylatokhoz tartozó tételek gyűjteménye
    /// </summary>
    public class BetoltBizTetelAdat
    {
        /// <summary>
        /// Year part of the document key shared with biztipid and bszam.
        /// </summary>
        public short ev { get; set; }
        /// <summary>
        /// A bizonylattípus (biz_tip) tábla kapcsolati kulcsa
        /// </summary>
        public int biztipid { get; set; }
        /// <summary>
        /// Sorszáma az adott típuson belül (bizonylatszám)
        /// </summary>
        public int bszam { get; set; }
        /// <summary>
        /// Tételnek az azonosítója
        /// </summary>
        public int tetelid { get; set; }
        public string biznev { get; set; }
        public string bszamstr { get; set; }
        public string nev { get; set; }
        public string knev { get; set; }
        /// <summary>
        /// A tételhez tartozó darabszám
        /// </summary>
        public double db { get; set; }
        /// <summary>
        /// Held as text even though the other keys here are integers, so it must be converted
        /// before comparing with numeric keys.
        /// </summary>
        public string raktid { get; set; }
        /// <summary>
        /// A termék egyedi kulcsa
        /// </summary>
        public int termekid { get; set; }
        /// <summary>
        /// Displayhez használatos mennyiség
        /// </summary>
        public string displaymennyiseg { get; set; }
        /// <summary>
        /// A text field distinct from the integer termekid above; the two must not be used
        /// interchangeably.
        /// </summary>
        public string termekkid { get; set; }
        /// <summary>
        /// Item key on the referenced document, paired with tetelid, which identifies this item
        /// itself.
        /// </summary>
        public int hivtetelid { get; set; }
        /// <summary>
        /// Formatted number of the referenced document, kept as text beside the numeric keys.
        /// </summary>
        public string hivbszamstr { get; set; }

    }
}
