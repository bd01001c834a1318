using System;

namespace obratia
{
    /// <summary>
    /// leltar osztaly
    /// </summary>
    public class leltar
    {
        /// <summary>
        ///Get Set leltarId 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int leltaridField;

        /// <summary>
        ///Get Set raktId 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string raktidField;

        /// <summary>
        ///Get Set leltarDate 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime leltardateField;

        /// <summary>
        ///Get Set leltarNev 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string leltarnevField;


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
        ///Get Set raktId 
        /// </summary>
        public string raktid
        {
            get
            {
                return this.raktidField;
            }
            set
            {
                this.raktidField = value;
            }
        }

        /// <summary>
        ///Get Set leltarDate 
        /// </summary>
        public DateTime leltardate
        {
            get
            {
                return this.leltardateField;
            }
            set
            {
                this.leltardateField = value;
            }
        }

        /// <summary>
        ///Get Set leltarNev 
        /// </summary>
        public string leltarnev
        {
            get
            {
                return this.leltarnevField;
            }
            set
            {
                this.leltarnevField = value;
            }
        }

    }
}
