using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// Az etikett-, partner- és cikklisták választható oszlopainak és rendezési szempontjainak
    /// mintalistái. A listabeállítás (Listaparamload) ezek másolatain jelöli be a mentett
    /// választásokat. A mintasorok tartalma nincs meg a tárolóban, ezért a listák üresen indulnak.
    /// </summary>
    public class umeconst
    {
        public List<EtikettListaSorrend> EListaSorrend = new List<EtikettListaSorrend>();
        public List<EtikettListaAdat> EListaAdat = new List<EtikettListaAdat>();
        public List<EtikettListaAdat> PListaAdat = new List<EtikettListaAdat>();
        public List<EtikettListaAdat> PListaAdatTelephely = new List<EtikettListaAdat>();
        public List<EtikettListaAdat> PListaAdatVevokartya = new List<EtikettListaAdat>();
        public List<EtikettListaSorrend> CikkSorrend = new List<EtikettListaSorrend>();
        public List<EtikettListaAdat> CikkEtikettAdatok = new List<EtikettListaAdat>();
        public List<EtikettListaAdat> CikkListaAdatok = new List<EtikettListaAdat>();
        public List<EtikettListaAdat> CikkKegysegAdatok = new List<EtikettListaAdat>();
    }
}
