using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// Cikk Egyéb ablakának feltöltését segítő adatszerkezet
    /// </summary>
    public class CikkEgyebDisplay
    {
        /// <summary>
        /// Neither list is created here, so both stay null until the caller assigns them.
        /// </summary>
        public List<CikkCsoportDisplay> pcs;
        public List<kegyseg> k;

        /// <summary>
        /// Inicializálás
        /// </summary>
        public CikkEgyebDisplay()
        {
        }
    }

    /// <summary>
    /// Termékcsoport a cikk egyéb ablakának listájához.
    /// </summary>
    public class CikkCsoportDisplay : tcsoptip
    {
    }
}
