using System;
using System.Collections.Generic;
using System.Globalization;

namespace WordsMatching
{
    /// <summary>
    /// How alike two texts are, word by word, from 0 to 1. Each word is paired with at most one
    /// word of the other text, the most alike pairs first; Score is twice the sum of the pair
    /// similarities over the number of words on both sides, so word order does not count and an
    /// unpaired word lowers the score.
    /// </summary>
    public class MatchsMaker
    {
        private readonly string[] bal;
        private readonly string[] jobb;
        private readonly Similarity szoHasonlosag = new Leven().GetSimilarity;

        public MatchsMaker(string left, string right)
        {
            bal = Szavak(left);
            jobb = Szavak(right);
        }

        public float Score
        {
            get
            {
                if (bal.Length + jobb.Length == 0) return 0f;
                List<Tuple<float, int, int>> parok = new List<Tuple<float, int, int>>();
                for (int i = 0; i < bal.Length; i++)
                    for (int j = 0; j < jobb.Length; j++)
                        parok.Add(Tuple.Create(szoHasonlosag(bal[i], jobb[j]), i, j));
                parok.Sort((a, b) => b.Item1.CompareTo(a.Item1));
                bool[] balfoglalt = new bool[bal.Length];
                bool[] jobbfoglalt = new bool[jobb.Length];
                float sum = 0f;
                foreach (var p in parok)
                {
                    if (balfoglalt[p.Item2] || jobbfoglalt[p.Item3]) continue;
                    balfoglalt[p.Item2] = true;
                    jobbfoglalt[p.Item3] = true;
                    sum += p.Item1;
                }
                return 2f * sum / (bal.Length + jobb.Length);
            }
        }

        private static string[] Szavak(string s)
        {
            List<string> szavak = new List<string>();
            foreach (string w in (s ?? string.Empty).ToLower(CultureInfo.InvariantCulture).Split(new[] { ' ', '\t', '\r', '\n', '.', ',', ';', '-', '/', '(', ')', '"', '\'' }, StringSplitOptions.RemoveEmptyEntries))
                szavak.Add(w);
            return szavak.ToArray();
        }
    }

    /// <summary>
    /// Word similarity from the edit (Levenshtein) distance: 1 - distance / length of the longer word.
    /// </summary>
    internal class Leven : ISimilarity
    {
        public float GetSimilarity(string string1, string string2)
        {
            int n = string1.Length, m = string2.Length;
            if (Math.Max(n, m) == 0) return 1f;
            int[] elozo = new int[m + 1], aktualis = new int[m + 1];
            for (int j = 0; j <= m; j++) elozo[j] = j;
            for (int i = 1; i <= n; i++)
            {
                aktualis[0] = i;
                for (int j = 1; j <= m; j++)
                    aktualis[j] = Math.Min(Math.Min(aktualis[j - 1] + 1, elozo[j] + 1), elozo[j - 1] + (string1[i - 1] == string2[j - 1] ? 0 : 1));
                int[] t = elozo; elozo = aktualis; aktualis = t;
            }
            return 1f - (float)elozo[m] / Math.Max(n, m);
        }
    }
}
