using System;

namespace obratia
{
    /// <summary>
    /// minkeszl osztaly
    /// </summary>
    public class minkeszl
    {
        /// <summary>
        ///Get Set termekId 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int termekidField;

        /// <summary>
        ///Get Set ervKezd 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime ervkezdField;

        /// <summary>
        ///Get Set minimum 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal minimumField;

        /// <summary>
        ///Get Set maximum 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<decimal> maximumField;

        /// <summary>
        ///Get Set szmin 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<decimal> szminField;

        /// <summary>
        ///Get Set szmax 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<decimal> szmaxField;

        /// <summary>
        ///Get Set optimum 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<decimal> optimumField;

        /// <summary>
        ///Get Set maxrend 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<decimal> maxrendField;

        /// <summary>
        ///Get Set partnerId 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<int> partneridField;

        /// <summary>
        ///Get Set beszerzesiIdo 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<short> beszerzesiidoField;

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
        ///Get Set ervKezd 
        /// </summary>
        public DateTime ervkezd
        {
            get
            {
                return this.ervkezdField;
            }
            set
            {
                this.ervkezdField = value;
            }
        }

        /// <summary>
        ///Get Set minimum 
        /// </summary>
        public decimal minimum
        {
            get
            {
                return this.minimumField;
            }
            set
            {
                this.minimumField = value;
            }
        }

        /// <summary>
        ///Get Set maximum 
        /// </summary>
        public Nullable<decimal> maximum
        {
            get
            {
                return this.maximumField;
            }
            set
            {
                this.maximumField = value;
            }
        }

        /// <summary>
        ///Get Set szmin 
        /// </summary>
        public Nullable<decimal> szmin
        {
            get
            {
                return this.szminField;
            }
            set
            {
                this.szminField = value;
            }
        }

        /// <summary>
        ///Get Set szmax 
        /// </summary>
        public Nullable<decimal> szmax
        {
            get
            {
                return this.szmaxField;
            }
            set
            {
                this.szmaxField = value;
            }
        }

        /// <summary>
        ///Get Set optimum 
        /// </summary>
        public Nullable<decimal> optimum
        {
            get
            {
                return this.optimumField;
            }
            set
            {
                this.optimumField = value;
            }
        }

        /// <summary>
        ///Get Set maxrend 
        /// </summary>
        public Nullable<decimal> maxrend
        {
            get
            {
                return this.maxrendField;
            }
            set
            {
                this.maxrendField = value;
            }
        }

        /// <summary>
        ///Get Set partnerId 
        /// </summary>
        public Nullable<int> partnerid
        {
            get
            {
                return this.partneridField;
            }
            set
            {
                this.partneridField = value;
            }
        }

        /// <summary>
        ///Get Set beszerzesiIdo 
        /// </summary>
        public Nullable<short> beszerzesiido
        {
            get
            {
                return this.beszerzesiidoField;
            }
            set
            {
                this.beszerzesiidoField = value;
            }
        }
    }
}
