// Stand-in for daldalix (language texts): the texts of the expressions the program asks for, in
// Hungarian.
using System.Collections.Generic;

namespace daldalix
{
    /// <summary>
    /// Nyelv.Instance looks each expression up in a fixed table of Hungarian texts; every enum
    /// member has an entry, and a value outside the table would make the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public enum NyelviKifejezesek
    {
        ESZAMLA_ID_SIKERTELEN,
        ESZAMLA_ID_SIKERES,
        E_ID_HIANYZIK,
        UZENETTITEL,
        SEARCH_E_ID_ERROR,
        SEARCH_RESULT_IS_EMPTY_E_ID,
        REGISTER_E_PARTNER,
        COMPANY_NAME,
        COMPANY_ADOSZAM,
        COMPANY_EMAIL,
        QUESTION
    }

    public class Nyelv
    {
        public static readonly Nyelv Instance = new Nyelv();

        private readonly Dictionary<NyelviKifejezesek, string> szovegek = new Dictionary<NyelviKifejezesek, string>
        {
            { NyelviKifejezesek.ESZAMLA_ID_SIKERTELEN, "Az e-számla azonosító mentése nem sikerült!" },
            { NyelviKifejezesek.ESZAMLA_ID_SIKERES, "Az e-számla azonosító mentése sikerült." },
            { NyelviKifejezesek.E_ID_HIANYZIK, "Hiányzik az e-számla azonosító!" },
            { NyelviKifejezesek.UZENETTITEL, "Hiba" },
            { NyelviKifejezesek.SEARCH_E_ID_ERROR, "Hiba az e-számla azonosító keresésekor: " },
            { NyelviKifejezesek.SEARCH_RESULT_IS_EMPTY_E_ID, "A keresés nem talált e-számla azonosítót." },
            { NyelviKifejezesek.REGISTER_E_PARTNER, "Regisztrálja a partnert az e-számla szolgáltatásba?" },
            { NyelviKifejezesek.COMPANY_NAME, "Cégnév: " },
            { NyelviKifejezesek.COMPANY_ADOSZAM, "Adószám: " },
            { NyelviKifejezesek.COMPANY_EMAIL, "E-mail: " },
            { NyelviKifejezesek.QUESTION, "Kérdés" }
        };

        public string NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek kifejezes)
        {
            return szovegek[kifejezes];
        }
    }
}
