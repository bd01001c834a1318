/*
 * Maps list column field names to their Hungarian captions; lookups are case-sensitive, and a name
 * missing here has no caption.
 */
using System.Collections.Generic;

namespace obratia
{
    // Column captions of the lists.
    public static class ListaTooltips
    {
        public static Dictionary<string, string> TipsDict = new Dictionary<string, string>
        {
            { "kod", "Kód" },
            { "partnerkod", "Partnerkód" },
            { "partnernev", "Partnernév" },
            { "ertekisum", "Érték összesen" },
            { "cikknev", "Cikknév" },
            { "cikkkod", "Cikkkód" },
        };
    }
}
