/*
 * Holds one record of six values, an integer partnerid and five strings, in a mutable object. Each
 * property reads and writes its private backing field with no checks or conversion, and callers
 * fill it through the parameterless constructor and the setters.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace obratia
{
    public class partnerkulsoid
    {
        /// <summary>
        /// DebuggerBrowsableState.Never hides the backing fields from debugger variable views, so
        /// inspect the public properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _partnerid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _kulsoid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _szemely;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telfonszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _faxszam;

        /// <summary>
        /// partnerid is 0 until set, and any int is accepted.
        /// </summary>
        public int partnerid
        {
            // NoInlining makes each accessor a real call that the JIT does not inline.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _partnerid;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _partnerid = value;
        }

        /// <summary>
        /// The string properties start null and store null or empty values unchanged.
        /// </summary>
        public string kulsoid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _kulsoid;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _kulsoid = value;
        }

        public string szemely
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _szemely;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _szemely = value;
        }
        public string email
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _email;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _email = value;
        }
        public string telfonszam
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _telfonszam;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _telfonszam = value;
        }
        public string faxszam
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _faxszam;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _faxszam = value;
        }

        /// <summary>
        /// The constructor leaves every field at its default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public partnerkulsoid()
        {
        }
    }
}
