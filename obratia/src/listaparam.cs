using System;

namespace obratia
{
    /// <summary>
    /// listaparam osztaly
    /// </summary>
    public class listaparam
    {
        /// <summary>
        ///Get Set listaKod 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int listakodField;

        /// <summary>
        ///Get Set KrUserId 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int kruseridField;

        /// <summary>
        ///Get Set param 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string paramField;

        /// <summary>
        ///Get Set listaKod 
        /// </summary>
        public int listakod
        {
            get
            {
                return this.listakodField;
            }
            set
            {
                this.listakodField = value;
            }
        }

        /// <summary>
        ///Get Set KrUserId 
        /// </summary>
        public int kruserid
        {
            get
            {
                return this.kruseridField;
            }
            set
            {
                this.kruseridField = value;
            }
        }

        /// <summary>
        ///Get Set param 
        /// </summary>
        public string param
        {
            get
            {
                return this.paramField;
            }
            set
            {
                this.paramField = value;
            }
        }
    }  
}
