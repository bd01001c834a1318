/*
 * Two data classes hold their values as public fields. The constructors set numbers to zero and
 * strings to empty so that neither starts null.
 */
using System;

namespace obratia
{
    public class tkegysegadat
    {
        public Int32 termekid;
        public Int32 kegysegid;
        public string kid1;
        public string knev;
        public string idegenknev;
        public Int16 alap;
        public double viszony;
        public double nettotomeg;
        public double bruttotomeg;
        public double terfogat;
        public double pack;
        public string polc;
        public Int16 szortie;
        public Int16 megjelenik;
        public Int16 szortibiz;
        public DateTime modidate;
        public Int32 kruserid;
        public string navkod;

        /// <summary>
        /// modidate is not assigned here, so it starts at DateTime.MinValue.
        /// </summary>
        public tkegysegadat()
        {
            this.termekid = 0;
            this.kegysegid = 0;
            this.kid1 = String.Empty;
            this.knev = String.Empty;
            this.idegenknev = "";
            this.alap = 0;
            this.viszony = 0;
            this.nettotomeg = 0;
            this.bruttotomeg = 0;
            this.terfogat = 0;
            this.pack = 0;
            this.polc = String.Empty;
            this.szortie = 0;
            this.megjelenik = 0;
            this.szortibiz = 0;
            this.kruserid = 0;
            this.navkod = String.Empty;
        }
    }
    public class ttermekaradat
    {
        public Int32 termekid;
        public Int32 kegysegid;
        public Int32 artipid;
        public DateTime ervkezd;
        public String raktid;
        public double hufarnetto;
        public double eurarnetto;
        public Int32 kruserid;
        public DateTime modidate;
        /// <summary>
        /// ervkezd and modidate are not assigned here, so both start at DateTime.MinValue.
        /// </summary>
        public ttermekaradat()
        {
            this.termekid = 0;
            this.kegysegid = 0;
            this.artipid = 0;
            this.raktid = string.Empty;
            this.hufarnetto = 0;
            this.eurarnetto = 0;
            this.kruserid = 0;
        }
    }
}
