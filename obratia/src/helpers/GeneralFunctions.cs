/*
 * Screen helpers. KerLoad reads the current user's stored settings for a list and copies them onto
 * the user's KerParams. gettexts looks up a screen's caption array in the static Szovegek
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using obratiacommon;

namespace obratia
{
    public static class GeneralFunctions
    {
        // Captions of the screens' lists, by screen.
        public static Dictionary<string, string[]> Szovegek = new Dictionary<string, string[]>();

        /// <summary>
        /// Loads a saved query into up.KerParams: the user's listaparam row with list code
        /// kerloptid holds the filters as a profil XML; with kerlopttetid they stand under
        /// the element t{kerlopttetid}. Filters the XML lacks keep their value.
        /// </summary>
        public static void KerLoad(webkalmarEntities wkdc, ref UserParams up, int? kerloptid, int? kerlopttetid)
        {
            if (kerloptid == null) return;
            int uid = up.User.kruserid;
            int kod = kerloptid.Value;
            // Only the logged-in user's rows match, and when several rows match only the first is
            // read.
            listaparam lp = wkdc.listaparam.FirstOrDefault(c => c.kruserid == uid && c.listakod == kod);
            // With no kerloptid, no row or an empty param string, KerParams stays unchanged.
            if (lp == null || string.IsNullOrEmpty(lp.param)) return;
            string x = lp.param;
            // The prefix makes each name a path: kerlopttetid 3 looks up t3/Datumtol, while no
            // kerlopttetid looks up plain Datumtol.
            string e = kerlopttetid.HasValue ? "t" + kerlopttetid.Value.ToString() + "/" : "";
            KerParams k = up.KerParams;
            k.Datumtol = strproc.FindDateParam(x, e + "Datumtol", k.Datumtol);
            k.Datumig = strproc.FindDateParam(x, e + "Datumig", k.Datumig);
            k.Listakod = strproc.FindIntegerParam(x, e + "Listakod", k.Listakod);
            k.Penzcsopid = strproc.FindIntegerParam(x, e + "Penzcsopid", k.Penzcsopid);
            k.Vevokartya = strproc.FindStringParam(x, e + "Vevokartya", k.Vevokartya);
            k.Eutip = strproc.FindIntegerParam(x, e + "Eutip", k.Eutip);
            k.Gyariszam = strproc.FindStringParam(x, e + "Gyariszam", k.Gyariszam);
            k.Raktar = strproc.FindStringParam(x, e + "Raktar", k.Raktar);
            k.Cikkcsopid = strproc.FindIntegerParam(x, e + "Cikkcsopid", k.Cikkcsopid);
            k.Devizatip = strproc.FindStringParam(x, e + "Devizatip", k.Devizatip);
            k.Alaplistanev = strproc.FindStringParam(x, e + "Alaplistanev", k.Alaplistanev);
            k.Uzletkoto = strproc.FindIntegerParam(x, e + "Uzletkoto", k.Uzletkoto);
            k.Selejtkod = strproc.FindStringParam(x, e + "Selejtkod", k.Selejtkod);
            k.Selejtnev = strproc.FindStringParam(x, e + "Selejtnev", k.Selejtnev);
            k.Erfizmod = strproc.FindIntegerParam(x, e + "Erfizmod", k.Erfizmod);
        }

        public static string[] gettexts(string scr)
        {
            string[] t;
            // An unknown screen gives an empty array, never null, so callers can safely test
            // Length.
            return Szovegek.TryGetValue(scr, out t) ? t : new string[0];
        }

        public static string gettexts(string scr, int i)
        {
            string[] t = gettexts(scr);
            // An out-of-range i gives an empty string: with three captions, both i 3 and i -1
            // return it.
            return i >= 0 && i < t.Length ? t[i] : string.Empty;
        }
    }
}
