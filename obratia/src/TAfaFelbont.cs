/*
 * Sums a document's item net values into one row per key and, once all items are in, derives each
 * row's VAT and gross in both currencies. Callers Init to empty the list, Add each item, then call
 * Atszamol before reading rows through the indexed accessors. Rows keep the order in which each
 * key was first added, and the names stay empty until AfanevModi or AfaidegennevModi set them.
 */
using System;
using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// ÁFA bontás: a bizonylat tételeinek nettó értékei áfakulcsonként (afakey = afatipid) összegezve,
    /// Atszamol után áfával és bruttóval. devizae 0: csak forint; 1: a forint az alap, a deviza mellette;
    /// 2: a deviza az alap, a forint értékek a devizából árfolyammal számolódnak.
    /// </summary>
    public class TAfaFelbont
    {
        /// <summary>
        /// One row per key; netto and devnetto hold running sums until Atszamol replaces them with
        /// rounded values.
        /// </summary>
        private class Afasor
        {
            public int afakey;
            public double afakulcs;
            public double arfolyam;
            public double netto, afa, brutto;
            public double devnetto, devafa, devbrutto;
            public string afanev = string.Empty;
            public string afaidegennev = string.Empty;
        }

        private List<Afasor> sorok = new List<Afasor>();

        public int Count
        {
            get { return sorok.Count; }
        }

        public void Init()
        {
            sorok.Clear();
        }

        // Azonos afakey-ű sorok összeadódnak; az áfát csak Atszamol számolja.
        public void Add(double netto, double afakulcs, double devnetto, double arfolyam, int afakey)
        {
            Afasor s = sorok.Find(x => x.afakey == afakey);
            if (s == null)
            {
                s = new Afasor();
                s.afakey = afakey;
                // Only the first Add of a key sets the rate; a later Add with another afakulcs for
                // the same key keeps the first one.
                s.afakulcs = afakulcs;
                sorok.Add(s);
            }
            // Every Add overwrites the rate of exchange, so Atszamol uses the last item's
            // arfolyam.
            s.arfolyam = arfolyam;
            s.netto += netto;
            s.devnetto += devnetto;
        }

        public void Atszamol(short devizae)
        {
            foreach (Afasor s in sorok)
            {
                s.devnetto = Kerekit(s.devnetto);
                // VAT comes from the already rounded net: devnetto 100 at 27 gives devafa 27 and
                // devbrutto 127.
                s.devafa = Kerekit(s.devnetto * s.afakulcs / 100.0);
                s.devbrutto = s.devnetto + s.devafa;
                if (devizae == 2)
                {
                    // With arfolyam 390.5 the same row gets netto 39050 and afa 10543.5, which
                    // replaces the forint sums collected by Add.
                    s.netto = Kerekit(s.devnetto * s.arfolyam);
                    s.afa = Kerekit(s.devafa * s.arfolyam);
                }
                else
                {
                    s.netto = Kerekit(s.netto);
                    s.afa = Kerekit(s.netto * s.afakulcs / 100.0);
                }
                s.brutto = s.netto + s.afa;
            }
        }

        /// <summary>
        /// Rounds to two decimals, with midpoints going away from zero rather than to even.
        /// </summary>
        private static double Kerekit(double x)
        {
            return Math.Round(x, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The accessors take i from 0 to Count-1; outside that range the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public double NettoErtek(int i) { return sorok[i].netto; }
        public double AfaErtek(int i) { return sorok[i].afa; }
        public double BruttoErtek(int i) { return sorok[i].brutto; }
        public double DevNettoErtek(int i) { return sorok[i].devnetto; }
        public double DevAfaErtek(int i) { return sorok[i].devafa; }
        public double DevBruttoErtek(int i) { return sorok[i].devbrutto; }
        public double AfaKulcs(int i) { return sorok[i].afakulcs; }
        public int Afakey(int i) { return sorok[i].afakey; }
        public string Afanev(int i) { return sorok[i].afanev; }
        public string Afaidegennev(int i) { return sorok[i].afaidegennev; }
        public void AfanevModi(int i, string nev) { sorok[i].afanev = nev; }
        public void AfaidegennevModi(int i, string nev) { sorok[i].afaidegennev = nev; }
    }
}
