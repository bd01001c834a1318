/*
 * Holds one record as public fields and has no logic beyond setting defaults. The constructor
 * zeroes the numbers, makes the strings empty and stamps most dates with the current local time.
 * alapraallit resets most fields for reuse under a given ev, biztipid and bszam. Every field is
 * public, so any code can write any value here without a check.
 */
using System;

namespace obratia
{
    public class tarcpenzadat
    {
        /// <summary>
        /// This is Int16, matching alapraallit's evi parameter, while tbizsorszadat.ev is Int32, so
        /// copying from there needs a narrowing cast.
        /// </summary>
        public Int16 ev;
        public Int32 biztipid;
        public Int32 bszam;
        public Int32 fizmodid;
        public Int32 partnerid;
        public string partnerkid;
        public Int32 telephelyid;
        public DateTime bizkelt;
        public DateTime teljdat;
        public DateTime fizhat;
        public DateTime afateljdat;
        public string megjbiz;
        public string megjnobiz;
        public string bszamstr;
        public Int16 storno;
        public Int16 kerekit;
        public double arfolyam;
        public double mnbarfolyam;
        public DateTime feladva;
        public string szerzszam;
        public Int16 nyomtatva;
        public Int16 devizae;
        public Int16 arftip;
        public Int16 eutip;
        public string iktatoszam;
        public Int32 artipid;
        public string printdll;
        public Int16 osszevon;
        public DateTime modidate;
        public Int32 kruserid;
        /// <summary>
        /// Nothing here computes these four totals or keeps them consistent with each other or with
        /// arfolyam, and they stay 0 until assigned.
        /// </summary>
        public double nettovegosszeg;
        public double bruttovegosszeg;
        public double devizanettovegosszeg;
        public double devizabruttovegosszeg;
        public Int32 felelosid;
        public string devrovnev;
        public Int32 bankid;
        public Int32 nyelvid;
        public Int16 kipont;
        public Int16 felhasznalva;
        public int kapcsolat1;
        public string belsokod;
        public Int32 tranid;
        public string ipcim;
        public Int16 tipus;
        /// <summary>
        /// Neither the constructor nor alapraallit assigns this, so it stays default(DateTime),
        /// which is DateTime.MinValue, until a caller sets it.
        /// </summary>
        public DateTime generalva;
        /// <summary>
        /// Unlike the constructor, this sets fizhat and afateljdat to DateTime.MinValue. It also
        /// leaves modidate, kruserid, felhasznalva, kapcsolat1, belsokod, tranid and generalva
        /// untouched, so a reused object keeps their previous values.
        /// </summary>
        public void alapraallit(Int16 evi, Int32 biztip, Int32 bsz)
        {
            this.ev = evi;
            this.biztipid = biztip;
            this.bszam = bsz;
            this.fizmodid = 0;
            this.partnerid = 0;
            this.partnerkid = "";
            this.telephelyid = 0;
            // bizkelt and teljdat each read the clock separately, so the two values can differ by
            // a few ticks.
            this.bizkelt = System.DateTime.Now;
            this.teljdat = System.DateTime.Now;
            this.fizhat = DateTime.MinValue;
            this.afateljdat = DateTime.MinValue;
            this.megjbiz = String.Empty;
            this.megjnobiz = String.Empty;
            this.bszamstr = "";
            this.storno = 0;
            this.kerekit = 0;
            this.arfolyam = 0;
            this.mnbarfolyam = 0;
            feladva = DateTime.MinValue;
            szerzszam = "";
            nyomtatva = 0;
            devizae = 0;
            arftip = 0;
            eutip = 0;
            iktatoszam = "";
            artipid = 0;
            printdll = "";
            osszevon = 0;
            nettovegosszeg = 0;
            bruttovegosszeg = 0;
            devizanettovegosszeg = 0;
            devizabruttovegosszeg = 0;
            felelosid = 0;
            devrovnev = "";
            bankid = 0;
            nyelvid = 0;
            kipont = 0;
            ipcim = String.Empty;
            tipus = 0;

        }
        /// <summary>
        /// Five date fields get DateTime.Now, feladva gets DateTime.MinValue, and generalva is left
        /// at its default.
        /// </summary>
        public tarcpenzadat()
        {
            this.ev = 0;
            this.biztipid = 0;
            this.bszam = 0;
            this.fizmodid = 0;
            this.partnerid = 0;
            this.partnerkid = string.Empty;
            this.telephelyid = 0;
            this.bizkelt = DateTime.Now;
            this.teljdat = DateTime.Now;
            this.fizhat = DateTime.Now;
            this.afateljdat = DateTime.Now;
            this.megjbiz = string.Empty;
            this.megjnobiz = string.Empty;
            this.bszamstr = String.Empty;
            this.storno = 0;
            this.kerekit = 0;
            this.arfolyam = 0;
            this.mnbarfolyam = 0;
            feladva = DateTime.MinValue;
            szerzszam = String.Empty;
            nyomtatva = 0;
            devizae = 0;
            arftip = 0;
            eutip = 0;
            iktatoszam = String.Empty;
            artipid = 0;
            printdll = String.Empty;
            osszevon = 0;
            modidate = DateTime.Now;
            kruserid = 0;
            nettovegosszeg = 0;
            bruttovegosszeg = 0;
            devizanettovegosszeg = 0;
            devizabruttovegosszeg = 0;
            felelosid = 0;
            devrovnev = String.Empty;
            bankid = 0;
            nyelvid = 0;
            kipont = 0;
            felhasznalva = 0;
            kapcsolat1 = 0;
            belsokod = string.Empty;
            tranid = 0;
            ipcim = String.Empty;
            tipus = 0;
        }

    }
}
