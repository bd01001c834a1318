/*
 * Exposes two integer and two double constants; instances hold no state and the constructor does
 * nothing.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

namespace kprint
{
    public class pdfreport
    {
        public const int MaxOszlop = 20;
        public const int MAXSZINT = 10;
        public const double C_SPACE = 0.5;
        public const double R_SPACE = 1.5;

        /// <summary>
        /// Keeps the empty constructor from being inlined at its call sites.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public pdfreport()
        {
        }
    }

}
