/*
 * Declares an internal class whose static method and two constructors all have empty bodies and
 * are marked NoInlining, so the JIT does not fold calls to them into the calling method.
 */
namespace Placeholders
{
    internal class InitGuard
    {
        private static bool initialized = false;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Warmup() { }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InitGuard() { }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static InitGuard() { }
    }
}
