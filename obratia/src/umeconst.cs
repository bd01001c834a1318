using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// Az etikett-, partner- és cikklisták választható oszlopainak és rendezési szempontjainak
    /// mintalistái. A listabeállítás (PartnerListaParamsKiolvas, CikkListaParamsKiolvas) ezek
    /// másolatain jelöli be a mentett választásokat: a mentett számok a listabeli helyek, ezért
    /// id = oid = a sor helye. A mentés csak bekapcsol (b), így alapból bekapcsolt csak az lehet,
    /// amit a programban semmi sem állít: a partner- és etikettlista rendezése és az etikett mezői.
    /// </summary>
    public class umeconst
    {
        // Partner- és etikettlista rendezése (Etikettsqlosszeallit, Partnerlistasqlosszeallit):
        // order = a lekérdezés rögzített oszlopainak sorszáma (ORDER BY n).
        public List<EtikettListaSorrend> EListaSorrend = new List<EtikettListaSorrend>
        {
            S(0, "Név", 3, true), S(1, "Kód", 1), S(2, "Irányítószám", 7), S(3, "Város", 8)
        };

        // Etikett mezői (etikett_lista): id = a Mezostrir ága, a 6-os vonalkód. attnev a lekérdezéshez
        // fűzött oszlop, tnev a kapcsolat, amit kér ("anev" azonosito, "tnev" rendelethiv,
        // "kellalos" partnercimseg).
        public List<EtikettListaAdat> EListaAdat = Partnermezok(false);

        // Partnerlista oszlopai (partner_lista): mint az etikett mezői, de az 5-ös a megjegyzés.
        public List<EtikettListaAdat> PListaAdat = Partnermezok(true);

        // Telephelyek (Mezostrir_telephely) és vevőkártyák (Mezostrir_vevokartya) oszlopai.
        public List<EtikettListaAdat> PListaAdatTelephely = new List<EtikettListaAdat>
        {
            A(0, "Irsz."), A(1, "Irsz., város"), A(2, "Telephely címe")
        };
        public List<EtikettListaAdat> PListaAdatVevokartya = new List<EtikettListaAdat>
        {
            A(0, "Bankszámla 1"), A(1, "Bankszámla 2")
        };

        // Cikklista rendezése (Cikklistasqlosszeallit): a választott oszlopok állnak elöl.
        public List<EtikettListaSorrend> CikkSorrend = new List<EtikettListaSorrend>
        {
            S(0, "Azonosító", 1), S(1, "Törzsszám", 2), S(2, "Megnevezés", 3)
        };

        // Cikk etikett mezői és a mennyiségi egységek oszlopai: id = a CikkMezostrir_kegyseg ága.
        public List<EtikettListaAdat> CikkEtikettAdatok = Kegysegmezok();

        // Cikklista oszlopai (cikk_lista, csomagolo_lista): id = a CikkMezostrir ága.
        public List<EtikettListaAdat> CikkListaAdatok = new List<EtikettListaAdat>
        {
            A(0, "Azonosító", "a.cikkid"), A(1, "Törzsszám", "a.storzsszam"), A(2, "Megnevezés", "a.cikknev"),
            A(3, "Gyártói szám", "a.gyartostorzsszam"), A(4, "ÁFA", "a.afakulcs_tipus"), A(5, "Me.", "a.me_nev"),
            A(6, "Cikkcsoport", "a.cikkcsop_nev"), A(7, "Cikkcsoport rövid neve", "a.cikkcsop_rt"),
            A(8, "Elavulás", "a.elavulas_ido"), A(9, "Csomag", "a.topsp_csomag")
        };

        public List<EtikettListaAdat> CikkKegysegAdatok = Kegysegmezok();

        static List<EtikettListaAdat> Partnermezok(bool partnerlista)
        {
            return new List<EtikettListaAdat>
            {
                A(0, "Kód", "pt.partnerkod"), A(1, "Név", "az.nev as anev", "anev", !partnerlista),
                A(2, "Adószám", "pt.adoszam"), A(3, "Cím", "geo.leker"), A(4, "Teljes cím", "geo.leker", "tnev"),
                partnerlista ? A(5, "Megjegyzés", "pt.megjegyzes") : A(5, "Lekérés", "geo.leker"),
                A(6, partnerlista ? "Lekérés" : "Vonalkód", "geo.leker"),
                A(7, "Utca", "geo.cim", "", !partnerlista), A(8, "Irsz.", "geo.irsz", "", !partnerlista),
                A(9, "Város", "geo.ort", "tnev", !partnerlista), A(10, "Adatok", "rt.nev as orszag", "tnev"),
                A(11, "Ország", "rt.nev as orszag", "tnev"), A(12, "Ország, rendelet", "rt.nev as orszag", "tnev"),
                A(13, "Egyéb", "rt.log as rendeletetusszam", "kellalos")
            };
        }

        static List<EtikettListaAdat> Kegysegmezok()
        {
            return new List<EtikettListaAdat>
            {
                A(0, "Kód"), A(1, "Egység"), A(2, "Váltószám"), A(3, "NAV kód"), A(4, "Polc"),
                A(5, "Nettó ár"), A(6, "Bruttó ár"), A(7, "Nettó tömeg"), A(8, "Bruttó tömeg")
            };
        }

        static EtikettListaAdat A(int id, string nev, string attnev = "", string tnev = "", bool b = false)
        {
            return new EtikettListaAdat { id = id, oid = id, nev = nev, attnev = attnev, tnev = tnev, b = b };
        }

        static EtikettListaSorrend S(int id, string nev, int order, bool b = false)
        {
            return new EtikettListaSorrend { id = id, oid = id, nev = nev, order = order, b = b };
        }
    }
}
