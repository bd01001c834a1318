/*
 * Collects the split lines of a document and reconciles them to a given total. TBizKontirozas.Add
 * merges each incoming amount into a matching TKontElem in atl, or appends a new one. Atszamol
 * then recomputes every line's tax and gross amounts, sums them into hufvegb and devvegb, and
 * pushes any difference from the expected total onto the line with the largest gross. These sums
 * only grow, so Init has to run before each new round of Add and Atszamol calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using obratiacommon;

namespace obratia
{
    /// <summary>
    /// One split line. Atszamol later recomputes its gross and tax fields from the net amounts and
    /// afakulcs.
    /// </summary>
    public class TKontElem
    {
        public string T;         // alszamla
        public string K;         // kontod
        public string A;         // gyujto
        public double hufb;      // forint brutto
        public double hufn;      // forint nett
        public double hufa;      // forint afa
        public double devb;      // deviza brutto
        public double devn;      // deviza nett
        public double afakulcs;  // afa kulcs
        public double devafa;    // deviza afa
        public string dev;       // deviza
        public int afatipid;
        public string afanev;
        public string megj;
        public double arfolyam;

        public TKontElem()
        {
            T = String.Empty;
            K = String.Empty;
            A = String.Empty;
            hufb = 0;
            hufn = 0;
            hufa = 0;
            devb = 0;
            devn = 0;
            afakulcs = 0;
            devafa = 0;
            dev = String.Empty;
            afatipid = 0;
            afanev = String.Empty;
            megj = String.Empty;
            arfolyam = 0;
        }
    }

    /// <summary>
    /// Keeps the lines in atl and the gross totals that Atszamol adds into hufvegb and devvegb.
    /// </summary>
    public class TBizKontirozas
    {
        public List<TKontElem> atl;
        public double hufvegb, devvegb;
        public double arf, mnbarf;

        public TBizKontirozas()
        {
            atl = new List<TKontElem>();
            hufvegb = 0;
            devvegb = 0;
            arf = 0;
            mnbarf = 0; 
        }

        /// <summary>
        /// Clears the lines and totals but leaves arf as it is.
        /// </summary>
        public void Init()
        {
            atl.Clear();
            hufvegb = 0;
            devvegb = 0;
            mnbarf = 0; 
        }

        /// <summary>
        /// On a match only the four amount fields are summed. dev, afakulcs, afanev and megj keep
        /// the values from the call that created the line.
        /// </summary>
        public void Add(string T, string K, string A, string dev, double hufb, double hufn, double hufa, double devn, double afakulcs, string M01, double M02, int afatipid, string afanev, double arfo, string megj)
        {
            bool m = false;
            foreach (TKontElem kelem in atl)
            {
                // The rate is part of the key, so the same accounts with different arfo values
                // stay as separate lines.
                if (kelem.afatipid == afatipid && kelem.K == K && kelem.T == T && kelem.A == A && kelem.arfolyam == arfo)
                {
                    m = true;
                    kelem.hufb += hufb;
                    kelem.hufn += hufn;
                    kelem.hufa += hufa;
                    kelem.devn += devn;
                }
            }
            if (!m)
            {
                TKontElem k = new TKontElem();
                k.T = T;
                k.K = K;
                k.A = A;
                k.dev = dev;
                k.afakulcs = afakulcs;
                k.afatipid = afatipid;
                k.afanev = afanev;
                k.hufb += hufb;
                k.hufn += hufn;
                k.hufa += hufa;
                k.devn += devn;
                k.arfolyam = arfo;
                k.megj = megj;
                atl.Add(k);
            }
        }

        /// <summary>
        /// vo is the expected forint total and devvo the expected foreign total. The last line's
        /// currency decides which one is used.
        /// </summary>
        public void Atszamol(double vo, double devvo)
        {
            string dev = string.Empty;
            double m=0, mx;
            TKontElem k=null;

            foreach (TKontElem kelem0 in atl)
            {
                
                // After the loop, dev holds the currency of the last line. An empty atl leaves dev
                // empty and leads to the forint branch, where no line is adjusted.
                dev = kelem0.dev;

                if (string.IsNullOrEmpty(kelem0.dev))
                {
                    kelem0.hufn = strproc.mker(kelem0.hufn, 0);

                    kelem0.hufa = strproc.mker(kelem0.hufn * (kelem0.afakulcs / 100.0), 0) ;
                }
                else
                {
                    
                    kelem0.hufa = strproc.mker(kelem0.hufn * (kelem0.afakulcs / 100.0), 0) ;
                    kelem0.devafa = strproc.mker(kelem0.devn * (kelem0.afakulcs / 100.0), 2);

                    // With a nonzero rate, the forint values are derived from the foreign ones and
                    // replace the hufa computed just above. With a rate of 0, hufn stays as it was
                    // added.
                    if (kelem0.arfolyam!=0)
                    {
                        kelem0.hufa  = strproc.mker(kelem0.devafa * kelem0.arfolyam, 0);
                        kelem0.hufn = strproc.mker(kelem0.devn * kelem0.arfolyam, 0);

                    }

                    
                }
                // Gross is rebuilt as net plus tax after the mker calls.
                kelem0.hufb = kelem0.hufn + kelem0.hufa;
                kelem0.devb = kelem0.devn + kelem0.devafa;

                hufvegb += kelem0.hufb;
                devvegb += kelem0.devb;
            }

            m = 0;
            mx = 0;
            
            k = null;
            if (String.IsNullOrEmpty(dev))
            {
                // Example: vo of 1000 against a hufvegb of 999 gives m = 1. The line with the
                // largest hufb, say 600, becomes 601, and its hufn takes the extra unit while hufa
                // stays unchanged.
                if (vo != hufvegb)
                {
                    mx = 0;

                    m = vo - hufvegb;

                    foreach (TKontElem kelem in atl)
                    {
                        // Only a strictly positive gross can win, and among equal maxima the first
                        // one is kept. If every line is zero or negative, no line takes the
                        // difference.
                        if (kelem.hufb > mx)
                        {
                            mx = kelem.hufb;
                            k = kelem;
                        }
                    }

                    if (k != null)
                    {
                        k.hufb = k.hufb + m;
                        k.hufn = k.hufb - k.hufa;
                        
                    }
                }
            }
            else
            {
                // Example: devvo of 250.00 against a devvegb of 249.99 adds 0.01 to the largest
                // devb and to its devn.
                if (devvo != devvegb)
                {
                    mx = 0;
                    m = devvo - devvegb;

                    foreach (TKontElem kelem in atl)
                    {
                        if (kelem.devb > mx)
                        {
                            mx = kelem.devb;
                            k = kelem;
                        }
                    }

                    if (k != null)
                    {
                        k.devb = k.devb + m;
                        k.devn = k.devb - k.devafa;
                    }

                    // Forint amounts are rebuilt from devn and devafa times each line's rate for
                    // every line with a nonzero rate.
                    foreach (TKontElem kelem in atl)
                    {
                        if (kelem.arfolyam == 0)
                            continue;
                        kelem.hufa = strproc.mker(kelem.devafa * kelem.arfolyam, 0);
                        kelem.hufn = strproc.mker(kelem.devn * kelem.arfolyam, 0);
                        kelem.hufb = kelem.hufn + kelem.hufa;
                    }
                }
                
                
            }
        }
        

    }

}
