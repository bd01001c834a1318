using System;

namespace obratia
{
    /// <summary>
    /// Egy etikett (címke) lap beállítása: lap- és címkeméretek, margók, betű és vonalkód méretei.
    /// </summary>
    public class EtikettAdat
    {
        public int id;
        public string etikettnev = string.Empty;
        public int elapszelesseg;
        public int elapmagassag;
        public int ebalmargo;
        public int efelsomargo;
        public int eetikettbalmargo;
        public int eetikettmagassag;
        public int eetikettszelesseg;
        public string efontnev = string.Empty;
        public int efontmeret;
        public int efontstilus;
        public int evonalkodmagassag;
        public int evonalkodszelesseg;
    }

    /// <summary>
    /// Egy listára/etikettre kerülő adat (oszlop): b = kiválasztva, oid = sorrend, fsize = betűméret.
    /// </summary>
    public class EtikettListaAdat
    {
        // Properties, so that plistaadatPopup's tick boxes can bind to them.
        public bool b { get; set; }
        public int id { get; set; }
        public string nev = string.Empty;
        public string attnev = string.Empty;
        public string tnev = string.Empty;
        public int oid;
        public int fsize;
        public int sorrend;
        public int igazit;
        public string m1 = string.Empty;
        public string m2 = string.Empty;
    }

    /// <summary>
    /// Egy rendezési szempont a listához: b = kiválasztva, order = az ORDER BY oszlopszáma, oid = helye a sorrendben.
    /// </summary>
    public class EtikettListaSorrend
    {
        public bool b;
        public int id;
        public string nev = string.Empty;
        public int order;
        public int oid;
    }
}
