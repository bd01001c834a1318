/*
 * Defines four related data classes. tbiztipadat wraps private fields in pass-through properties,
 * and tbiztipadat_regi carries the same members as public fields but stores van as Int32 instead
 * of bool. tbizsorszadat holds a separate set of values keyed by ev, biztipid and bszam.
 * tbiztipalladat pairs one instance of tbiztipadat with one of tbizsorszadat.
 */
using System;

namespace obratia
{
    public class tbiztipadat
    {
        /// <summary>
        /// Each property below reads or writes its backing field unchanged, with no validation.
        /// </summary>
        private System.Int32 _biztipid;
        private System.Int16 _iranya;
        private System.Int16 _besorolas;
        private string _nev;
        private string _idegennev;
        private System.Int16 _mozog;
        private string _bestip;
        private bool _van;
        public System.Int32 biztipid
        {
            get
            {
                return this._biztipid;
            }
            set
            {
                this._biztipid = value;
            }
        }
        public System.Int16 iranya
        {
            get
            {
                return this._iranya;
            }
            set
            {
                this._iranya = value;
            }
        }
        public System.Int16 besorolas
        {
            get
            {
                return this._besorolas;
            }
            set
            {
                this._besorolas = value;
            }
        }
        public string nev
        {
            get
            {
                return this._nev;
            }
            set
            {
                this._nev = value;
            }
        }
        public string idegennev
        {
            get
            {
                return this._idegennev;
            }
            set
            {
                this._idegennev = value;
            }
        }
        public System.Int16 mozog
        {
            get
            {
                return this._mozog;
            }
            set
            {
                this._mozog = value;
            }
        }
        public string bestip
        {
            get
            {
                return this._bestip;
            }
            set
            {
                this._bestip = value;
            }
        }
        public bool van
        {
            get
            {
                return this._van;
            }
            set
            {
                this._van = value;
            }
        }
        /// <summary>
        /// With this empty constructor, nev, idegennev and bestip start as null, the numbers start
        /// at 0 and van starts false. tbiztipadat_regi instead sets its strings to empty.
        /// </summary>
        public tbiztipadat() { }
    }

    public class tbiztipadat_regi
    {
        public Int32 biztipid;
        public Int16 iranya;
        public Int16 besorolas;
        public string nev;
        public string idegennev;
        public Int16 mozog;
        public string bestip;
        /// <summary>
        /// Because van is Int32 here but bool in tbiztipadat, and the two classes share no
        /// conversion, moving data between them needs an explicit mapping of van.
        /// </summary>
        public Int32 van;
        public tbiztipadat_regi()//konstruktor
        {
            this.biztipid = 0;
            this.iranya = 0;
            this.besorolas = 0;
            this.nev = string.Empty;
            this.idegennev = string.Empty;
            this.mozog = 0;
            this.bestip = string.Empty;
            this.van = 0;
        }
    }
    public class tbizsorszadat
    {
        /// <summary>
        /// This is Int32, while tarcpenzadat.ev is Int16, so a value over 32767 here cannot be
        /// copied there unchanged.
        /// </summary>
        public Int32 ev;
        public Int32 biztipid;
        public Int32 bszam;
        public Int16 felad;
        public string megj;
        public string kozlemeny;
        public string idegenkozlemeny;
        public string printdll;
        public Int16 peldany;
        public string betujel;
        public Int16 prevagypost;
        public Int16 printmetod;
        public tbizsorszadat()
        {
            this.ev = 0;
            this.biztipid = 0;
            this.bszam = 0;
            this.felad = 0;
            this.megj = String.Empty;
            this.kozlemeny = String.Empty;
            this.idegenkozlemeny = String.Empty;
            this.printdll = String.Empty;
            this.peldany = 0;
            this.betujel = String.Empty;
            this.prevagypost = 0;
            this.printmetod = 0;
        }
    }

    public class tbiztipalladat
    {
        public tbiztipadat bt;
        public tbizsorszadat bs;
        /// <summary>
        /// bt and bs are never null after construction, but bt's string properties still start
        /// null. bt.biztipid and bs.biztipid are separate values that nothing here keeps equal.
        /// </summary>
        public tbiztipalladat()
        {
            this.bt = new tbiztipadat();
            this.bs = new tbizsorszadat();
        }
    }
}
