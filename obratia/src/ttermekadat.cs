/*
 * Holds one record as public fields. The constructor and alapraallit each set defaults, but they
 * set different starting values for several fields.
 */
using System;

namespace obratia
{
    public class ttermekadat
    {
        public Int32 termekid;
        public string kid1;
        public string kid2;
        public string nev;
        public string idegennev;
        public Int16 tipus;
        public Int16 megjelenik;
        public DateTime kifutas;
        public string besorolas1;
        public string besorolas2;
        public Int16 engpartner;
        public Int16 engpartcsoport;
        public Int16 engforg;
        public string megjegyzes;
        public string leiras;
        public Int32 afakeybesz;
        public Int32 afakeyert;
        public DateTime modidate;
        public Int32 kruserid;
        public string param;
        /// <summary>
        /// Resets all twenty fields. Compared with the constructor, it sets megjelenik to 1, sets
        /// engpartner, engpartcsoport and engforg to 0, sets kifutas to DateTime.MaxValue and
        /// stamps modidate with the current time.
        /// </summary>
        public void alapraallit()
        {
            termekid = 0;
            kid1 = "";
            kid2 = "";
            nev = "";
            idegennev = "";
            tipus = 0;
            megjelenik = 1;
            kifutas = DateTime.MaxValue;
            besorolas1 = "";
            besorolas2 = "";
            engpartner = 0;
            engpartcsoport = 0;
            engforg = 0;
            megjegyzes = "";
            leiras = "";
            afakeybesz = 0;
            afakeyert = 0;
            modidate = DateTime.Now;
            kruserid = 0;
            param = "";
        }
        /// <summary>
        /// kifutas and modidate are not assigned here, so both start at DateTime.MinValue.
        /// engpartner, engpartcsoport and engforg start at 1 here but become 0 after alapraallit.
        /// </summary>
        public ttermekadat()
        {
            this.termekid = 0;
            this.kid1 = String.Empty;
            this.kid2 = String.Empty;
            this.nev = String.Empty;
            this.idegennev = String.Empty;
            this.tipus = 0;
            this.megjelenik = 0;
            this.besorolas1 = String.Empty;
            this.besorolas2 = String.Empty;
            this.engpartner = 1;
            this.engpartcsoport = 1;
            this.engforg = 1;
            this.megjegyzes = String.Empty;
            this.leiras = String.Empty;
            this.afakeybesz = 0;
            this.afakeyert = 0;
            this.kruserid = 0;
            this.param = String.Empty;
        }
    }
}
