/*
 * Holds one short value and two strings as a plain mutable object, each exposed through a get/set
 * property that reads or writes its own private field with no checks or side effects.
 */
namespace obratia
{
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Timers;
    using System.Runtime.Serialization.Json;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;
    /// <summary>
    /// A new instance has fiok at zero and both strings null until they are set, and nothing keeps
    /// the three values consistent with each other.
    /// </summary>
    public class afafigyudisplay
    {
        private short _fiok;
        private string _nev;
        private string _naplo;
        public short fiok
        {
            // NoInlining stops the JIT from folding the accessor into its caller, so each get or
            // set stays a real call; all six accessors carry it.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _fiok;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Any short is stored as given, negatives included.
                _fiok = value;
            }
        }
        public string nev
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _nev;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Null and empty strings are stored unchanged.
                _nev = value;
            }
        }
        public string naplo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _naplo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _naplo = value;
            }
        }
    }
}
