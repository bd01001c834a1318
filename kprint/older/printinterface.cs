/*
 * Defines a stateless class whose empty constructor is kept from inlining.
 */
using System.Runtime.CompilerServices;

namespace kprint
{
    public class printinterface
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public printinterface()
        {
        }
    }
}
