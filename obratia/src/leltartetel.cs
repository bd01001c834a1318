using System;

namespace obratia
{
    /// <summary>
    /// leltartetel osztaly
    /// </summary>
    public class leltartetel
    {
        /// <summary>
        ///Get Set leltarId 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int leltaridField;

        /// <summary>
        ///Get Set termekId 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int termekidField;

        /// <summary>
        ///Get Set mennyiseg 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal mennyisegField;

        /// <summary>
        ///Get Set leltarId 
        /// </summary>
        public int leltarid
        {
            get
            {
                return this.leltaridField;
            }
            set
            {
                this.leltaridField = value;
            }
        }

        /// <summary>
        ///Get Set termekId 
        /// </summary>
        public int termekid
        {
            get
            {
                return this.termekidField;
            }
            set
            {
                this.termekidField = value;
            }
        }

        /// <summary>
        ///Get Set mennyiseg 
        /// </summary>
        public decimal mennyiseg
        {
            get
            {
                return this.mennyisegField;
            }
            set
            {
                this.mennyisegField = value;
            }
        }

    }
}
