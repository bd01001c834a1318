/*
 * Loads the breakdown rows for one year, type id and number, resolving the project, cost-type and
 * place codes to their names, then sets a display amount on each row in memory.
 */
using System.Collections.Generic;
using System.Linq;

namespace obratia
{
    public partial class torzsadatok
    {
        public List<felbontasseged> GetAllFelbontas(short ev, int biztipid, int bszam)
        {
            // The three name lookups each search felbonttip by a different code column of the same
            // row, so all three codes share one id space.
            List<felbontasseged> felbontasnev = wkdc.felbontas.Where(x => x.ev == ev && x.biztipid == biztipid && x.bszam == bszam)
                 .Select(y => new felbontasseged
                 {
                     felbontasid = y.felbontasid,
                     ev = y.ev,
                     biztipid = y.biztipid,
                     bszam = y.bszam,
                     projektkod = y.projektkod,
                     knemkod = y.knemkod,
                     helykod = y.helykod,
                     szazalek = y.szazalek,
                     ertek =  y.ertek,
                     devertek = y.devertek,
                     devrovnev = y.devrovnev,
                     pnev = wkdc.felbonttip.Where(z => z.felbonttipid == y.projektkod).Select(t => new { fbontnev = t.fbontnev }).FirstOrDefault().fbontnev,
                     nnev = wkdc.felbonttip.Where(z => z.felbonttipid == y.knemkod).Select(t => new { fbontnev = t.fbontnev }).FirstOrDefault().fbontnev,
                     hnev = wkdc.felbonttip.Where(z => z.felbonttipid == y.helykod).Select(t => new { fbontnev = t.fbontnev }).FirstOrDefault().fbontnev
                 }
                 ).ToList();

            // Runs after ToList, over the already loaded list.
            foreach (felbontasseged fs in felbontasnev)
            {
                // An empty devrovnev means a forint amount, formatted with C2 plus " HUF".
                // Otherwise the foreign amount shows with its name, for example devertek 12.5 with
                // EUR gives "12.50 EUR" in a dot-decimal culture.
                fs.dbr = string.IsNullOrEmpty(fs.devrovnev) ? string.Format("{0:C2} HUF", fs.ertek) : string.Format("{0:N2} {1}", fs.devertek, fs.devrovnev);
            }

            return felbontasnev;
        }
    }
}
